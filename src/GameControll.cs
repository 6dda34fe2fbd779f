/*
 * Holds the game's progress, settings and stamina (SP) in static fields that other scenes read and
 * write, and saves them to and loads them from one JSON file. It also runs the title screen. Start
 * loads the file and sets SP_max and the menu buttons. On the first start of the process it signs
 * in to Google Play Games, then GameStart chooses between a first-play jump into the escape scene
 * and the title menu. Static helpers clamp SP, schedule or cancel the native full-SP alarm, and
 * report scores and achievements. Instance methods switch scenes through the loading scene and
 * call the Android activity for ads, contact and exit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames;

public class GameControll : MonoBehaviour
{
	//ゲームに関わるメモリーを保存しておく
	public static bool isFirstEnd;
	/// <summary>
	/// These sizes are only defaults; Data_Load replaces each array with the one stored in the
	/// file, so lengths then come from the save.
	/// </summary>
	public static bool[] MemoryGetFlag = new bool[20];
	public static string[] flagString = new string[10];
	public static bool[] list_isOpen = new bool[50];
	public static bool isStartGame = true;
	public static bool[] ScenarioFlag = new bool[100];
	public static bool[] ItemGetFlag = new bool[20];
	public static int ItemNow=-1;
	public static float memCameraRotationX=370;
	public static float memCameraRotationY;
	public static float memCameraRotationZ;
	/// <summary>
	/// Stays null until Data_Load reads a save that holds it; Data_Save writes it back as it is.
	/// </summary>
	public static bool[] ObjConFlag;

	public static bool[] minigame_isOpen;
	public static bool isFirstClear;
	/// <summary>
	/// Stamina, kept within 0..SP_max by SP_plus; when SP_Inf is true, SetAlarm cancels the alarm
	/// and the reward ad paths do nothing.
	/// </summary>
	public static float SP;
	public static bool SP_Inf = false;
	public static long getSP_timestamp;
	public static float Ads_wt;
	public static int BGM_num=0;
	public static float BGM_Volume=0.5f;
	public static float SE_Volume=0.5f;
	public static bool Alarm_on=true;
	public static int[] mGame1_highScore;
	public static int mGame2_highScore;


	public static bool[] isOpen_minigame1 = new bool[5];
	public static bool isOpen_minigame2;
	public static bool isOpen_otherside;
	public static bool[] isOpen_ED = new bool[3];
	public static int cntMinigame1_1;
	public static int cntMinigame1_2;
	public static int cntMinigame2;
	public static float H2_PosX;
	public static float H2_PosY;
	public static float H2_PosZ;
	public static float H9_PosX;
	public static float H9_PosY;
	public static float H9_PosZ;
	public static string Face_eye = "0";
	public static string Face_mouth = "0";
	public static string Face_cheek = "FALSE";

	public static bool is_success_connecting;
	public static float SP_max;

	/// <summary>
	/// Scene name set by GameStart and the go* methods right before the "loading" scene is loaded.
	/// </summary>
	public static string loadTargetName;
	public static bool isOtherSide;
	public static bool minigame_isYarikomi = false;
	public static bool minigame_isSuccess;
	public static int Play_minigame_N = 0;

	public static bool fromMinigame = false;

	public static bool FadeInSkip = false;
	public static float FadeInDelay = 0;

	/// <summary>
	/// Static, so it survives reloads of this scene: only the first Start in the process takes the
	/// sign-in path, and later Starts call GameStart directly.
	/// </summary>
	public static bool is_first_Start = false;

	[SerializeField] GameObject minigame1_button;
	[SerializeField] GameObject minigame2_button;
	[SerializeField] GameObject otherside_button;
	[SerializeField] GameObject ButtonSaisyo;
	[SerializeField] GameObject DialogSaisyo;
	[SerializeField] GameObject ExitDialog;

	public static bool is_login = false;
	static float Login_wt;

	public static bool Puzzle_isSuccess = false;


	/// <summary>
	/// Set by Data_Load even when no file exists; Data_Save does nothing until then, so a save made
	/// before loading cannot overwrite the file with default values.
	/// </summary>
	static bool data_loaded = false;

	//セーブ場所
	static string strage_name = "SAVE";
	static string savedata_name = "SaveData.bin";

	/// <summary>
	/// The cap is 150 after the first clear and 100 otherwise; setDefault calls this after
	/// Data_Load, so isFirstClear is the loaded value.
	/// </summary>
	public static void set_SP_max()
	{
		if(isFirstClear)
		{
			SP_max = 150;
		}
		else
		{
			SP_max = 100;
		}
	}

	/// <summary>
	/// Adds f (negative to spend) and clamps the result to 0..SP_max. The alarm is cancelled only
	/// when this call pushes SP past the cap from below. With SP_max 100, SP 95 and f 10, SP
	/// becomes 105 and is cut to 100; SP_mem was 95, so CancelAlarm runs. A later add while SP is
	/// already 100 skips it.
	/// </summary>
	public static void SP_plus (float f)
	{
		float SP_mem = SP;

		GameControll.SP += f;

		if (SP > SP_max)
		{
			SP = SP_max;
			if(SP_mem != SP_max)
			{
				CancelAlarm();
			}
		}
		else if (SP < 0) 
		{
			GameControll.SP = 0;
		}
	}

	public static void CancelAlarm()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				context.Call("cancelAlarm", new object[]{});
			}
		}

	}

	/// <summary>
	/// Schedules the native alarm, passing two fixed strings and the whole number t. If alarms are
	/// off, SP is infinite, or t is 0 or less, any pending alarm is cancelled instead.
	/// </summary>
	public static void SetAlarm()
	{
		if(Alarm_on&&!SP_Inf)
		{
			// FloorToInt drops the fraction, so a remaining value under 1 gives 0 and takes the
			// cancel branch.
			int t = Mathf.FloorToInt(Get_Time_SPMax());
			if(t>0)
			{
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						context.Call("setAlarm", new object[]{"脱出　２人きりの部屋", "体力がＭＡＸになったみたいだ", t});
					}
				}
			}
			else
			{
				CancelAlarm();
			}
		}
		else
		{
			CancelAlarm();
		}
	}

	/// <summary>
	/// Missing SP times ApkConfig.SP_base: with SP_max 100 and SP 40 this gives 60 * SP_base. The
	/// result is 0 or negative when SP is at or above the cap.
	/// </summary>
	public static float Get_Time_SPMax()
	{
		float remain_SP = SP_max - SP;
		float remain_sec = remain_SP * ApkConfig.SP_base;

		//残り復活時間（界）
		return remain_sec;
	}

	/// <summary>
	/// Fixes the frame rate at 20 with vsync off. It also registers LitJson exporters and importers
	/// so floats are written as doubles and read back as floats, and int-sized JSON numbers can
	/// fill long members such as getSP_timestamp.
	/// </summary>
	void Awake()
	{
		//垂直同期を無効化
		QualitySettings.vSyncCount = 0;
		//ゲームのFPSを設定
		Application.targetFrameRate = 20;

 		JsonMapper.RegisterExporter<float>((obj, writer) => {
			writer.Write(Convert.ToDouble(obj));
		});
		JsonMapper.RegisterImporter<double, float>(input =>
			{
				return Convert.ToSingle(input);
		});

		JsonMapper.RegisterImporter<int, long>(input => {
			return Convert.ToInt64(input);
		});
	}

	void Start()
	{
		// Blocks canvas input; only GameStart's menu branch turns it back on.
		GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = false;

		// The order matters: setDefault reads isFirstClear and the unlock flags that Data_Load has
		// just restored.
		Data_Load();
		setDefault();

		if (!is_first_Start)
		{
			is_first_Start = true;
			// The screen goes black at once, so the menu stays hidden while sign-in runs.
			FadeManager.Instance.blackOut(0f);
			StartCoroutine(GS_Login_Start());
		}
		else
		{
			GameStart();
		}
	}

	void setDefault()
	{
		set_SP_max();
		setButtonActive();
	}

	void Update()
	{
		// On Android the back button arrives as Escape.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			open_ExitDialog();
		}

		// Runs every frame, so a button appears as soon as a flag is turned on anywhere.
		setButtonActive();
	}


	/// <summary>
	/// Waits one frame, then on basic or premium builds activates Play Games and signs in.
	/// GameStart runs on success and on failure alike; only is_login differs. Other builds go
	/// straight to GameStart.
	/// </summary>
	IEnumerator GS_Login_Start()
	{
		yield return null;

		if (ApkConfig.apk_type == ApkConfig.ApkType.basic || ApkConfig.apk_type == ApkConfig.ApkType.premium)
		{
			PlayGamesPlatform.Activate ();
			yield return null;
			Social.localUser.Authenticate ((bool success) => {
				// ログインが成功した時
				Debug.Log("login: " + success );
				is_login = success;
				if( success )
				{
					GameStart();
				}
				else
				{
					GameStart();
				}
			});
		}
		else
		{
			GameStart();
		}
	}

	/// <summary>
	/// Records the sign-in result and resets Login_wt to 0.
	/// </summary>
	public static void ProcessAuthentication( bool success )
	{
		Debug.Log("login: " + success );
		is_login = success;
		if( success )
		{
			Debug.Log("認証完了");
		}
		else
		{
			Debug.Log("認証失敗");
		}
		Login_wt = 0f;
	}

	void GameStart()
	{
		// isFirstEnd is false until it is set here. In that case the game goes through the loading
		// scene into testEscape with the fade-in skipped. Otherwise the title menu gets the native
		// ad, fades in over 1 and its canvas accepts input again.
		if(!isFirstEnd)
		{
			//初プレイ
			GameControll.isFirstEnd = true;
			GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = false;

			GameControll.loadTargetName = "testEscape";
			GameControll.FadeInSkip = true;
			FadeManager.Instance.black_on=true;
			FadeManager.Instance.blackIn(0.2f, false);
			SceneManager.LoadScene( "loading" );
		}
		else
		{
			//セーブデータあり
			adv_view(0,0);
			FadeManager.Instance.blackIn(1f);
			GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = true;
		}
	}

	///////////////////////////////////////
	//---Google Play Games 処理(start)---//
	///////////////////////////////////////
	public static void GPGS_Login()
	{
		if (ApkConfig.apk_type == ApkConfig.ApkType.basic || ApkConfig.apk_type == ApkConfig.ApkType.premium)
		{
			PlayGamesPlatform.Activate ();
			Social.localUser.Authenticate ((bool success) => {
				// ログインが成功した時
				Debug.Log("login: " + success );
				is_login = success;
				if( success )
				{

				
				}
			});
		}
	}

	/// <summary>
	/// The cast to PlayGamesPlatform needs an earlier PlayGamesPlatform.Activate call, which is
	/// what makes it Social.Active.
	/// </summary>
	public static void GPGS_Logout ()
	{
		if (ApkConfig.apk_type == ApkConfig.ApkType.basic || ApkConfig.apk_type == ApkConfig.ApkType.premium)
		{
			((PlayGamesPlatform)Social.Active).SignOut ();
			is_login = false;
		}
	}

	/// <summary>
	/// The board comes from ApkConfig.get_LB_ID for the minigame number and stage (the stage
	/// defaults to 1); the result of the report is only logged.
	/// </summary>
	public static void Leaderboard_upScore(int score, int minigame_num, int minigame_stage = 1)
	{
		if (ApkConfig.apk_type == ApkConfig.ApkType.basic || ApkConfig.apk_type == ApkConfig.ApkType.premium)
		{
			Debug.Log("Leaderboard_upScore:\n"+"score → "+score+"minigame_num → "+minigame_num+"minigame_stage → "+minigame_stage+"LeaderBoardID → "+ApkConfig.get_LB_ID(minigame_num, minigame_stage));
			
			Social.ReportScore(score, ApkConfig.get_LB_ID(minigame_num, minigame_stage), (bool success) => {					Debug.Log("Leaderboard_upScore : " + success);
				if( success )
				{
					
				}
			});
		}
	}

	/// <summary>
	/// Opens the all-leaderboards view, signing in first when is_login is false; if that sign-in
	/// fails, nothing is shown.
	/// </summary>
	public static void ShowLeaderboardUI()
	{
		if (ApkConfig.apk_type == ApkConfig.ApkType.basic || ApkConfig.apk_type == ApkConfig.ApkType.premium)
		{
			if (is_login) {
				Social.ShowLeaderboardUI ();
            } else {
				PlayGamesPlatform.Activate ();
				Social.localUser.Authenticate ((bool success) => {
					// ログインが成功した時
					Debug.Log ("login: " + success);
					is_login = success;
					if (success) {
						Social.ShowLeaderboardUI ();
					} 
					else {
						
					}
				});
			}
		}
	}

	/// <summary>
	/// Follows the same flow but opens the single board chosen by minigame and stage.
	/// </summary>
	public static void ShowLeaderboardUI(int minigame_num, int minigame_stage = 1)
	{
		if (ApkConfig.apk_type == ApkConfig.ApkType.basic || ApkConfig.apk_type == ApkConfig.ApkType.premium)
		{
			if (is_login) {
				((PlayGamesPlatform)Social.Active).ShowLeaderboardUI (ApkConfig.get_LB_ID(minigame_num, minigame_stage));
            } else {
				PlayGamesPlatform.Activate ();
				Social.localUser.Authenticate ((bool success) => {
					// ログインが成功した時
					Debug.Log ("login: " + success);
					is_login = success;
					if (success) {
						((PlayGamesPlatform)Social.Active).ShowLeaderboardUI (ApkConfig.get_LB_ID(minigame_num, minigame_stage));
					} 
					else {
						
					}
				});
			}
		}
	}

    /// <summary>
    /// Reporting 100 percent progress unlocks the achievement id. When not signed in the report is
    /// dropped, with no sign-in attempt.
    /// </summary>
    public static void openAchievement (string id)
    {
        if (ApkConfig.apk_type == ApkConfig.ApkType.basic || ApkConfig.apk_type == ApkConfig.ApkType.premium)
		{
            if (is_login) {
                Social.ReportProgress (id, 100f, (bool success) => {
                    if (success) {
                        Debug.Log ("OpenAchievement : " + id);
                    }
                    else
                    {
                        Debug.Log ("OpenAchievement : Failed");
                    }
                });
            } else {

            }
		}
    }

	/// <summary>
	/// Follows the same sign-in-then-show pattern as ShowLeaderboardUI, for the achievements view.
	/// </summary>
	public static void ShowAchievementsUI()
	{
		if (ApkConfig.apk_type == ApkConfig.ApkType.basic || ApkConfig.apk_type == ApkConfig.ApkType.premium)
		{
			if (is_login) {
				Social.ShowAchievementsUI ();
            } else {
				PlayGamesPlatform.Activate ();
				Social.localUser.Authenticate ((bool success) => {
					// ログインが成功した時
					Debug.Log ("login: " + success);
					is_login = success;
					if (success) {
						Social.ShowAchievementsUI ();
					} 
					else {
						
					}
				});
			}
		}
	}

	/// <summary>
	/// i is 1-based, so 1 unlocks index 0; values outside 1..array length are ignored.
	/// </summary>
	public static void OpenMinigame1(int i)
	{
		if (i > 0 && i <= isOpen_minigame1.Length)
		{
			isOpen_minigame1[i-1] = true;
		}
	}

	public static void OpenMinigame2()
	{
		isOpen_minigame2 = true;
	}
	
	public static void OpenOtherside()
	{
		isOpen_otherside = true;
	}

	/// <summary>
	/// n is a 0-based index into isOpen_ED, unlike the 1-based argument of OpenMinigame1.
	/// </summary>
	public static void OpenED(int n)
	{
		isOpen_ED[n] = true;
	}

	/// <summary>
	/// Only ever activates buttons and never hides them. minigame1_button appears once any stage of
	/// minigame 1 is open, and ButtonSaisyo once isFirstClear is set.
	/// </summary>
	void setButtonActive()
	{
		if (!minigame1_button.activeSelf)
		{
			for (int i = 0; i < isOpen_minigame1.Length; i++)
			{
				if (isOpen_minigame1[i])
				{
					minigame1_button.SetActive(true);
					break;
				}
			}
		}
		if (!minigame2_button.activeSelf && isOpen_minigame2)
		{
			minigame2_button.SetActive(true);
		}
		if (!otherside_button.activeSelf && isOpen_otherside)
		{
			otherside_button.SetActive(true);
		}
		if (!ButtonSaisyo.activeSelf && isFirstClear)
		{
			ButtonSaisyo.SetActive(true);
		}
	}

	/// <summary>
	/// Restarts the escape by replacing the scenario and item flags with fresh arrays and restoring
	/// the starting camera angles. Memories, unlocks, SP and settings are kept. The reset exists
	/// only in memory until a later Data_Save.
	/// </summary>
	public void pushButtonSaisyo()
	{
		isStartGame = true;

		//すべての仕掛けを戻す
		ScenarioFlag = new bool[100];
		ItemGetFlag = new bool[20];
		ItemNow=-1;
		memCameraRotationX = 370f;
		memCameraRotationY = 0f;
		memCameraRotationZ = 0f;
		FadeManager.Instance.black_on = true;

		goEsc();
	}

	public void open_DialogSaisyo()
	{
		DialogSaisyo.SetActive(true);
	}

	public void close_DialogSaisyo()
	{
		DialogSaisyo.SetActive(false);
	}

	/// <summary>
	/// Each go* method hides the native ad, turns off canvas input for the transition, sets
	/// loadTargetName and has FadeManager load the loading scene.
	/// </summary>
	public void goEsc()
	{
		adv_view_off();
		GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = false;
		GameControll.loadTargetName = "testEscape";
		FadeManager.Instance.LoadLevel( "loading", 1f );
	}

	/// <summary>
	/// Sets minigame_isYarikomi, as goMini2 and goOtherSide also do, and fades over 0.5 instead of
	/// goEsc's 1.
	/// </summary>
	public void goMini1()
	{
		adv_view_off();
		GameControll.minigame_isYarikomi = true;
		GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = false;
		GameControll.loadTargetName = "minigame_1";
		FadeManager.Instance.LoadLevel("loading", 0.5f);
	}

	public void goMini2()
	{
		adv_view_off();
		GameControll.minigame_isYarikomi = true;
		GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = false;
		GameControll.loadTargetName = "minigame_2";
		FadeManager.Instance.LoadLevel("loading", 0.5f);
	}

	/// <summary>
	/// Loads testEscape like goEsc does, but with isOtherSide set and the screen held black.
	/// </summary>
	public void goOtherSide()
	{
		adv_view_off();
		GameControll.minigame_isYarikomi = true;
		GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = false;
		FadeManager.Instance.black_on = true;
		GameControll.loadTargetName = "testEscape";
		GameControll.isOtherSide = true;
		FadeManager.Instance.LoadLevel("loading", 0.5f);
	}


	/// <summary>
	/// Copies every static field into a GameData, serializes it with JsonMapper and writes it to a
	/// temporary file, then copies that file over SaveData.bin. An exception while writing
	/// therefore leaves the old save in place. The camera angles are first refreshed from
	/// Camera.main, so a main camera must exist when this runs.
	/// </summary>
	public static void Data_Save()
	{
		if(data_loaded)
		{
			string dirPath = Application.persistentDataPath+"/"+strage_name;
			string savePath = dirPath+"/"+savedata_name;
			string tmpPath = dirPath+"/tmp_"+savedata_name;
			
			//フォルダ作成 & 読込
			DirectoryInfo dir = Directory.CreateDirectory(dirPath);
			FileStream fs = new FileStream(tmpPath, FileMode.Create, FileAccess.Write);
			BinaryWriter bin = new BinaryWriter(fs);
			
			GameData gamedata = new GameData();
			gamedata.isFirstEnd = isFirstEnd;
			gamedata.minigame_isOpen = minigame_isOpen;
			gamedata.MemoryGetFlag = MemoryGetFlag;
			gamedata.flagString = flagString;
			gamedata.list_isOpen = list_isOpen;
			gamedata.isStartGame = isStartGame;
			gamedata.ScenarioFlag = ScenarioFlag;
			gamedata.ItemGetFlag = ItemGetFlag;
			gamedata.ItemNow = ItemNow;
			memCameraRotationX = Camera.main.transform.eulerAngles.x;
			memCameraRotationY = Camera.main.transform.eulerAngles.y;
			memCameraRotationZ = Camera.main.transform.eulerAngles.z;
			gamedata.memCameraRotationX = memCameraRotationX;
			gamedata.memCameraRotationY = memCameraRotationY;
			gamedata.memCameraRotationZ = memCameraRotationZ;
			gamedata.ObjConFlag = ObjConFlag;
			gamedata.isFirstClear = isFirstClear;
			gamedata.SP = SP;
			gamedata.SP_Inf = SP_Inf;
			gamedata.getSP_timestamp = getSP_timestamp;
			gamedata.Ads_wt = Ads_wt;
			gamedata.mGame1_highScore = mGame1_highScore;
			gamedata.mGame2_highScore = mGame2_highScore;
			gamedata.BGM_num = BGM_num;
			gamedata.BGM_Volume = BGM_Volume;
			gamedata.SE_Volume = SE_Volume;
			gamedata.Alarm_on = Alarm_on;
			gamedata.isOpen_minigame1 = isOpen_minigame1;
			gamedata.isOpen_minigame2 = isOpen_minigame2;
			gamedata.isOpen_otherside = isOpen_otherside;
			gamedata.isOpen_ED = isOpen_ED;
			gamedata.cntMinigame1_1 = cntMinigame1_1;
			gamedata.cntMinigame1_2 = cntMinigame1_2;
			gamedata.cntMinigame2 = cntMinigame2;
			gamedata.H2_PosX = H2_PosX;
			gamedata.H2_PosY = H2_PosY;
			gamedata.H2_PosZ = H2_PosZ;
			gamedata.H9_PosX = H9_PosX;
			gamedata.H9_PosY = H9_PosY;
			gamedata.H9_PosZ = H9_PosZ;
			gamedata.Face_eye = Face_eye;
			gamedata.Face_mouth = Face_mouth;
			gamedata.Face_cheek = Face_cheek;
			
			string rawData = JsonMapper.ToJson(gamedata);
			// BinaryWriter.Write(string) adds a length prefix, and Data_Load's ReadString depends
			// on it.
			bin.Write(rawData);
			bin.Close();
			
			File.Copy(tmpPath, savePath, true);
		}
		
	}
	
	//ロード
	public static void Data_Load()
	{
		// Reads back the string written by Data_Save and copies each GameData member into the
		// statics; with no file, every field keeps its current value.
		string filePath = Application.persistentDataPath+"/"+strage_name+"/"+savedata_name;
		if( File.Exists(filePath) )
		{
			FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
			BinaryReader bin = new BinaryReader(fs);
			fs.Seek(0, SeekOrigin.Begin);
			string rawData = bin.ReadString();
			bin.Close();
			
			GameData gamedata = JsonMapper.ToObject<GameData>(rawData);
			isFirstEnd = gamedata.isFirstEnd;
			minigame_isOpen = gamedata.minigame_isOpen;
			isStartGame = gamedata.isStartGame;
			flagString = gamedata.flagString;
			list_isOpen = gamedata.list_isOpen;
			ScenarioFlag = gamedata.ScenarioFlag;
			ItemGetFlag = gamedata.ItemGetFlag;
			ItemNow = gamedata.ItemNow;
			MemoryGetFlag = gamedata.MemoryGetFlag;
			memCameraRotationX = gamedata.memCameraRotationX;
			memCameraRotationY = gamedata.memCameraRotationY;
			memCameraRotationZ = gamedata.memCameraRotationZ;
			// The angles are applied to the camera only in the testEscape scene; elsewhere only
			// the stored values change.
			if (SceneManager.GetActiveScene().name == "testEscape") {
				Camera.main.transform.eulerAngles = new Vector3(memCameraRotationX, memCameraRotationY, memCameraRotationZ);
			}
			ObjConFlag = gamedata.ObjConFlag;
			isFirstClear = gamedata.isFirstClear;
			SP = gamedata.SP;
			SP_Inf = gamedata.SP_Inf;
			getSP_timestamp = gamedata.getSP_timestamp;
			Ads_wt = gamedata.Ads_wt;
			mGame1_highScore = gamedata.mGame1_highScore;
			
			mGame2_highScore = gamedata.mGame2_highScore;
			BGM_num = gamedata.BGM_num;
			BGM_Volume = gamedata.BGM_Volume;
			SE_Volume = gamedata.SE_Volume;
			Alarm_on = gamedata.Alarm_on;
			isOpen_minigame1 = gamedata.isOpen_minigame1;
			isOpen_minigame2 = gamedata.isOpen_minigame2;
			isOpen_otherside = gamedata.isOpen_otherside;
			isOpen_ED = gamedata.isOpen_ED;
			cntMinigame1_1 = gamedata.cntMinigame1_1;
			cntMinigame1_2 = gamedata.cntMinigame1_2;
			cntMinigame2 = gamedata.cntMinigame2;
			H2_PosX = gamedata.H2_PosX;
			H2_PosY = gamedata.H2_PosY;
			H2_PosZ = gamedata.H2_PosZ;
			H9_PosX = gamedata.H9_PosX;
			H9_PosY = gamedata.H9_PosY;
			H9_PosZ = gamedata.H9_PosZ;
			Face_eye = gamedata.Face_eye;
			Face_mouth = gamedata.Face_mouth;
			Face_cheek = gamedata.Face_cheek;
		}
		
		// Set even when there was no file, which allows Data_Save from then on.
		data_loaded = true;
	}
	
	public void Data_Delete()
	{
		// Deletes only SaveData.bin. The values in memory are untouched, so a later Data_Save
		// writes them back.
		string filePath = Application.persistentDataPath + "/" + strage_name + "/" + savedata_name;
		if (File.Exists(filePath))
		{
			File.Delete (filePath);
			Debug.Log ("セーブデータを削除した！！");
		}
	}


	//アドバタイジング
	public void adv_view(int x, int y)
	{
		// Passes x and y to the activity's adv_view method; GameStart calls it with 0,0, and each
		// go* method hides the ad first through adv_view_off.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				context.Call("adv_view", new object[] {x, y});
			}
		}
	}

	public void adv_view_off()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				context.Call("adv_view_off", new object[] {});
			}
		}
	}

	public void otoiawase()
	{

		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				context.Call("otoiawase", new object[] {});
			}
		}

	}

	public void open_ExitDialog()
	{
		ExitDialog.SetActive(true);
	}
	
	public void close_ExitDialog()
	{
		ExitDialog.SetActive(false);
	}
	
	public void OKButton_ExitDialog()
	{
		// Exiting is left to the activity's appli_finish method; the dialog is not closed here.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				context.Call("appli_finish", new object[] {});
			}
		}
	}
}
