/// <summary>
/// Holds game state as public fields with default values, with no methods of its own. Arrays
/// declared without an initializer stay null until something assigns them. The initialized arrays
/// start with the fixed lengths given here.
/// </summary>
public class GameData {

	public bool isFirstEnd = false;

	public bool[] minigame_isOpen;


	public bool[] MemoryGetFlag;

	public string[] flagString;

	public bool[] list_isOpen;

	public bool isStartGame = false;

	public bool[] ScenarioFlag;

	public bool[] ItemGetFlag;
	/// <summary>
	/// Starts at -1, which lies outside every array index.
	/// </summary>
	public int ItemNow = -1;

	public float memCameraRotationX;
	public float memCameraRotationY;
	public float memCameraRotationZ;

	public bool[] ObjConFlag = new bool[4] {
		true,
		true,
		true,
		true
	};

	public bool isFirstClear = false;

	public float SP = 0;
	public bool SP_Inf = true;
	public long getSP_timestamp = 0;
	public float Ads_wt = 0;

	//2019.10.14 HighScore
	public int[] mGame1_highScore = new int[3] {
		0,
		0,
		0
	};
	public int mGame2_highScore = 0;

	//2019.10.14 Option
	public int BGM_num = 0;
	public float BGM_Volume = 0.5f;
	public float SE_Volume = 0.5f;
	public bool Alarm_on = true;

	/// <summary>
	/// Has the same length, three, as mGame1_highScore.
	/// </summary>
	public bool[] isOpen_minigame1 = new bool[3] {false, false, false};
	public bool isOpen_minigame2 = false;
	public bool isOpen_otherside = false;

	public bool[] isOpen_ED = new bool[7] {false, false, false, false, false, false, false};

	public int  cntMinigame1_1 =0;
	public int  cntMinigame1_2 =0;
	public int  cntMinigame2 =0;

	/// <summary>
	/// Each position is kept as three separate floats, one per axis, rather than as a single vector
	/// value.
	/// </summary>
	public float H2_PosX = 2.88f;
	public float H2_PosY = 0.4f;
	public float H2_PosZ = 3.26f;
	public float H9_PosX = 0.411f;
	public float H9_PosY = 0.4f;
	public float H9_PosZ = 2.009f;

	public string Face_eye = "";
	public string Face_mouth = "";
	public string Face_cheek = "";
}
