/// <summary>
/// Settings of the build: which flavour this APK is, stamina timing, and the Resources paths and
/// IDs the scripts look up.
/// </summary>
public static class ApkConfig
{
	//ビルドの種類（priritec版は課金チェックあり）
	public enum ApkType
	{
		free,
		basic,
		premium,
		priritec
	}
	public static ApkType apk_type = ApkType.priritec;

	//体力1回復にかかる秒数
	public static float SP_base = 180f;
	//動画広告の待ち時間（秒）
	public static float Ads_wt_def = 1800f;
	//ミニゲーム1回に使う体力
	public static int useSP_mini = 10;

	//Resources内のパス
	public static string BGM_path = "sound/bgm/";
	public static string SE_path = "sound/se/";
	public static string face_path = "images_esc/face/";
	public static string bg_path = "images_esc/bg/";

	//StreamingAssets内のページ
	public static string fName_credit = "credit.html";

	public static string get_fName_help()
	{
		return "help.html";
	}

	/// <summary>
	/// Leaderboard ID of a minigame stage, e.g. 1, 2 gives "LEADERBOARD_ID_MINIGAME1_2".
	/// </summary>
	public static string get_LB_ID(int num, int stage)
	{
		return "LEADERBOARD_ID_MINIGAME" + num + "_" + stage;
	}
}
