/*
 * Receives script commands from the Utage scenario engine and carries each one out. It acts on the
 * scene, the main camera, the static game state in GameControll and a set of helper components
 * wired in the Inspector. OnDoCommand switches on the command name and reads its string arguments
 * from Arg2 onward. OnWait is then asked about the same command and reports through IsWait whether
 * the scenario must keep waiting; for several commands it defers to the helper's own IsWait.
 * Object fades run through iTween, which calls back into the AlphaChange and complete methods by
 * name, so the target of each fade is kept in fields between calls.
 */
using UnityEngine;
using Utage;
using UnityEngine.UI;
using LitJson;
using UnityEngine.SocialPlatforms;
using UnityEngine.Serialization;
using System.Globalization;

public class MesFromUtage : MonoBehaviour
{
	/// <summary>
	/// Main camera object and its MainObject component, both taken in Start; every camera command
	/// and every isSPOK command depends on Start having run first.
	/// </summary>
	GameObject CameraM;
	MainObject MainScript;
	public AdvEngine engine;
	/// <summary>
	/// Target of the last MovePos command.
	/// </summary>
	GameObject GObjTmp;			//位置設定のオブジェクト用

	/// <summary>
	/// The targets of fades started by SetActive, SetNonActive and SetDelete are held here so the
	/// iTween callbacks can reach them after OnDoCommand returns. A second command of the same
	/// kind, issued before the 0.5 s fade ends, points the callbacks at the new object.
	/// </summary>
	GameObject GObjTmp_setactive;
	GameObject GObjTmp_setnonactive;
	GameObject GObjTmp_setdelete;

	/// <summary>
	/// Sprites that changeWindowImage puts on TextWindow.
	/// </summary>
	public Image TextWindow;
	public Sprite window_1;
	public Sprite window_1n;
	public Sprite window_2;
	public Sprite window_2n;
	/// <summary>
	/// Four markers; changeWindowDirection leaves at most one of them active.
	/// </summary>
	public GameObject Textdirection_top;
	public GameObject Textdirection_bottom;
	public GameObject Textdirection_left;
	public GameObject Textdirection_right;

	/// <summary>
	/// startMesOnCall and endMesOnCall always leave these two in opposite states.
	/// </summary>
	public GameObject load_mes;
	public GameObject wait_mes;

	string url;

	#region Inspecter
	[SerializeField]
	private SPController SPControll;
	[SerializeField]
	private ChangeFace ChangeFace;
	[SerializeField]
	private SoundControll SoundControll;
	[SerializeField]
	private InputText InputText;
	[SerializeField]
	private SNS SNS;
	[SerializeField]
	private GimmickMain GimmickMain;
	[SerializeField]
	private ClearDialog ClearDialog;
	[SerializeField]
	private AdvPart AdvPart;
    [SerializeField]
    private Excape_UI_controll Excape_UI_controll;
    #endregion
    /// <summary>
    /// Sprite renderers of the three fade targets, read on every tween update.
    /// </summary>
    SpriteRenderer SR_active;
	SpriteRenderer SR_nonactive;
	SpriteRenderer SR_delete;

	void Start ()
	{
		// Camera.main needs a camera tagged MainCamera, and GetComponent returns null if that
		// camera has no MainObject, in which case the isSPOK commands would throw.
		CameraM = Camera.main.gameObject;
		MainScript = CameraM.GetComponent<MainObject> (); 
	}

	void Update(){

	}

	/// <summary>
	/// Numeric arguments go through int.Parse or float.Parse, which throw on empty or non-numeric
	/// text. An index into a GameControll array throws when it is out of range.
	/// </summary>
	void OnDoCommand (AdvCommandSendMessage command)
	{
		switch (command.Name) {
		case "startMesOnCall":
			// The activeSelf checks skip SetActive calls that would not change anything.
			if (load_mes.activeSelf == true) {
				load_mes.SetActive (false);
			}
			if (wait_mes.activeSelf == false) {
				wait_mes.SetActive (true);
			}
			break;
		case "endMesOnCall":
			if (load_mes.activeSelf == false) {
				load_mes.SetActive (true);
			}
			if (wait_mes.activeSelf == true) {
				wait_mes.SetActive (false);
			}
			break;
		case "changeWindowImage":
			// An unrecognised or empty Arg2 falls back to window_1, the same as "1".
			switch (command.Arg2) {
			case "1":
				TextWindow.sprite = window_1;
				break;
			case "1n":
				TextWindow.sprite = window_1n;
				break;
			case "2":
				TextWindow.sprite = window_2;
				break;
			case "2n":
				TextWindow.sprite = window_2n;
				break;
			default:
				TextWindow.sprite = window_1;
				break;
			}
			break;
		case "changeWindowDirection":
			// Each direction activates its own marker and hides the other three; any other value
			// hides all four.
			switch (command.Arg2) {
			case "top":
				if (Textdirection_top.activeSelf == false) {
					Textdirection_top.SetActive (true);
				}
				if (Textdirection_bottom.activeSelf == true) {
					Textdirection_bottom.SetActive (false);
				}
				if (Textdirection_left.activeSelf == true) {
					Textdirection_left.SetActive (false);
				}
				if (Textdirection_right.activeSelf == true) {
					Textdirection_right.SetActive (false);
				}
				break;
			case "bottom":
				if (Textdirection_bottom.activeSelf == false) {
					Textdirection_bottom.SetActive (true);
				}
				if (Textdirection_top.activeSelf == true) {
					Textdirection_top.SetActive (false);
				}
				if (Textdirection_left.activeSelf == true) {
					Textdirection_left.SetActive (false);
				}
				if (Textdirection_right.activeSelf == true) {
					Textdirection_right.SetActive (false);
				}
				break;
			case "left":
				if (Textdirection_left.activeSelf == false) {
					Textdirection_left.SetActive (true);
				}
				if (Textdirection_top.activeSelf == true) {
					Textdirection_top.SetActive (false);
				}
				if (Textdirection_bottom.activeSelf == true) {
					Textdirection_bottom.SetActive (false);
				}
				if (Textdirection_right.activeSelf == true) {
					Textdirection_right.SetActive (false);
				}
				break;
			case "right":
				if (Textdirection_right.activeSelf == false) {
					Textdirection_right.SetActive (true);
				}
				if (Textdirection_top.activeSelf == true) {
					Textdirection_top.SetActive (false);
				}
				if (Textdirection_bottom.activeSelf == true) {
					Textdirection_bottom.SetActive (false);
				}
				if (Textdirection_left.activeSelf == true) {
					Textdirection_left.SetActive (false);
				}
				break;
			default:
				if (Textdirection_top.activeSelf == true) {
					Textdirection_top.SetActive (false);
				}
				if (Textdirection_bottom.activeSelf == true) {
					Textdirection_bottom.SetActive (false);
				}
				if (Textdirection_left.activeSelf == true) {
					Textdirection_left.SetActive (false);
				}
				if (Textdirection_right.activeSelf == true) {
					Textdirection_right.SetActive (false);
				}
				break;
			}
			break;
		case "movecameraUP":
            // Rotates the camera to an x angle of -10 degrees over 1.2 s; movecameraDOWN returns x
            // to 0 over 1.8 s.
            iTween.RotateTo(CameraM, iTween.Hash("x", -10, "time", 1.2f));
            break;
		case "movecameraDOWN":
            iTween.RotateTo(CameraM, iTween.Hash("x", 0, "time", 1.8f));
            break;
		case "movecamera":
            // Arg2 is used directly as the iTween key, so it names the axis; Arg3 must be a whole
            // number and Arg4 is the time in seconds. Example: "y", "30", "1.5" rotates to y = 30
            // over 1.5 s, while "30.5" in Arg3 throws. InvariantCulture makes "1.5" parse the same
            // on devices whose locale uses a comma as the decimal separator.
            iTween.RotateTo(CameraM, iTween.Hash(command.Arg2, int.Parse(command.Arg3), "time", float.Parse(command.Arg4, CultureInfo.InvariantCulture)));
            break;
		case "lookat":
            // Arg2 names a scene object; GameObject.Find returns null if no active object has that
            // name, and .transform then throws. The turn takes 1 s.
            iTween.LookTo (CameraM, GameObject.Find (command.Arg2).transform.position, 1.0f);
            break;
		case "setcamera":
            // Sets the local rotation instantly from three Euler angles, Arg2 to Arg4 as x, y, z;
            // all three are required.
            CameraM.transform.localRotation = Quaternion.Euler(float.Parse(command.Arg2, CultureInfo.InvariantCulture), float.Parse(command.Arg3, CultureInfo.InvariantCulture), float.Parse(command.Arg4, CultureInfo.InvariantCulture));
            break;
		case "setcameraPos":
			float tmp_cameraX, tmp_cameraY, tmp_cameraZ;
			// An empty argument keeps that axis at its current local position. Example: Arg2 "",
			// Arg3 "2", Arg4 "" moves the camera only in y, to 2.
			if (command.Arg2 == string.Empty) {
				tmp_cameraX = CameraM.transform.localPosition.x;
			} else {
				tmp_cameraX = float.Parse (command.Arg2, CultureInfo.InvariantCulture);
			}
			if (command.Arg3 == string.Empty) {
				tmp_cameraY = CameraM.transform.localPosition.y;
			} else {
				tmp_cameraY = float.Parse (command.Arg3, CultureInfo.InvariantCulture);
			}
			if (command.Arg4 == string.Empty) {
				tmp_cameraZ = CameraM.transform.localPosition.z;
			} else {
				tmp_cameraZ = float.Parse (command.Arg4, CultureInfo.InvariantCulture);
			}
			CameraM.transform.localPosition = new Vector3 (tmp_cameraX, tmp_cameraY, tmp_cameraZ);
			break;
		case "shake":
            // Shakes the camera on x with amplitude 0.2 for 0.3 s; shakeobj applies the same shake
            // to a named object.
            iTween.ShakePosition(CameraM, iTween.Hash("x", -0.2, "time", 0.3f));
            break;

		//ミニゲームの失敗カウントプラス
		case "MGFailedCountPlus1":
			// These counters only grow here; GetFailedCount1 to 3 copy them into scenario
			// variables.
			GameControll.cntMinigame1_1++;
			break;
		case "MGFailedCountPlus2":
			GameControll.cntMinigame1_2++;
			break;
		case "MGFailedCountPlus3":
			GameControll.cntMinigame2++;
			break;
		//ミニゲームの失敗カウントを[Arg2]に
		case "GetFailedCount1":
			// TrySetParameter writes into the Utage parameter named by Arg2 so the scenario can
			// branch on the value; its return value is not checked here.
			engine.Param.TrySetParameter (command.Arg2, GameControll.cntMinigame1_1); 
			break;
		case "GetFailedCount2":
			engine.Param.TrySetParameter (command.Arg2, GameControll.cntMinigame1_2); 
			break;
		case "GetFailedCount3":
			engine.Param.TrySetParameter (command.Arg2, GameControll.cntMinigame2); 
			break;
		
        //フリーSPフラグを[Arg2]に
        case "GetFreeFlg":
			engine.Param.TrySetParameter (command.Arg2, GameControll.SP_Inf);
			break;

		//フラグテキスト番号[Arg2]番目に[Arg3]の値をセット
		case "FlagText":
			// Arg2 gives the index and Arg3 the text to store; index 1 is what the Tweet case
			// reads to choose its wording.
			GameControll.flagString [int.Parse (command.Arg2)] = command.Arg3;
			break;
		//シナリオフラグ番号[Arg2]をtrueに
		case "SFlagON":
			GameControll.ScenarioFlag [int.Parse (command.Arg2)] = true;
			break;
		//シナリオフラグ番号[Arg2]をfalseに
		case "SFlagOFF":
			GameControll.ScenarioFlag [int.Parse (command.Arg2)] = false;
			break;
		//シナリオフラグ番号[Arg3]の値を[Arg2]に
		case "GetSFlag":
			// The Get cases take the scenario variable name in Arg2 and the array index in Arg3,
			// the reverse of the setters, which take the index in Arg2.
			engine.Param.TrySetParameter (command.Arg2, GameControll.ScenarioFlag [int.Parse (command.Arg3)]);
			break;
		//アイテム番号[Arg2]のフラグをtrueに
		case "ItemFlagON":
			GameControll.ItemGetFlag [int.Parse (command.Arg2)] = true;
			break;
		//アイテム番号[Arg2]のフラグをfalseに
		//フラグと同時に現在のアイテムを-1（何も持っていない）状態にする
        case "ItemFlagOFF":
            GameControll.ItemGetFlag[int.Parse(command.Arg2)] = false;
            // Turning an item flag off also sets the held item to -1 and asks Excape_UI_controll
            // to refresh its item button.
            GameControll.ItemNow = -1;
            this.Excape_UI_controll.SetButtonItem();
            break;

        //[MainObject]のisSPOKを[Arg2]に
        case "GetFlagSP":
			engine.Param.TrySetParameter (command.Arg2, MainScript.isSPOK);
			break;

		//[MainObject]のisSPOKをtrueに
		case "FlagSPON":
			MainScript.isSPOK = true;    
			break;
		//[MainObject]のisSPOKをfalseに
		case "FlagSPOFF":
			MainScript.isSPOK = false;  
			break;

		//メモリフラグ番号[Arg3]の値を[Arg2]に
		case "GetFlagMemory":
			engine.Param.TrySetParameter (command.Arg2, GameControll.MemoryGetFlag [int.Parse (command.Arg3)]);
			break;

		//フラグテキスト番号[Arg3]の値を[Arg2]に
		case "GetFlagString":
			engine.Param.TrySetParameter (command.Arg2, GameControll.flagString [int.Parse (command.Arg3)]);
			break;
		//アイテムフラグ番号[Arg3]の値を[Arg2]に
		case "GetItemFlag":
			engine.Param.TrySetParameter (command.Arg2, GameControll.ItemGetFlag [int.Parse (command.Arg3)]);
			break;
		//現在のアイテム番号を[Arg2]に
		case "GetItemNow":
			engine.Param.TrySetParameter (command.Arg2, GameControll.ItemNow);
			break;
		//パズル成功フラグを[Arg2]に
		case "GetPuzzleIsSuccess":
			engine.Param.TrySetParameter (command.Arg2, GameControll.Puzzle_isSuccess);
			break;

        //メモリフラグ番号[Arg2]をtrueに
        case "MemoryFlagON":
            GameControll.MemoryGetFlag[int.Parse(command.Arg2)] = true;
            break;
		//メモリフラグ番号[Arg2]をfalseに
		case "MemoryFlagOFF":
			GameControll.MemoryGetFlag [int.Parse (command.Arg2)] = false;
			break;

		//エンドリスト番号[Arg2]のフラグをtrueに
		case "EndListON":
			GameControll.isOpen_ED [int.Parse (command.Arg2)] = true;
			break;

		//リストフラグ番号[Arg2]をtrueに
		case "GetListFlagON":
			// After setting the flag, the loop scans entries 0 to 39. The achievement is requested
			// only when every one is open, and again on each later call that finds them all open.
			GameControll.list_isOpen [int.Parse (command.Arg2)] = true;
			//全リストが開放済みなら実績解除
			bool completeList = true;
			for (int i = 0; i < 40; i++) {
				if (GameControll.list_isOpen [i] == false) {
					completeList = false;
					break;
				}
			}
			if (completeList == true) {
				Debug.Log ("comp");
				GameControll.openAchievement ("ACHIEVEMENT_ID_LIST_COMPLETE");
			}
			break;

		//リストフラグ番号[Arg3]の値を[Arg2]に
		case "GetFlagList":
			engine.Param.TrySetParameter (command.Arg2, GameControll.list_isOpen [int.Parse (command.Arg3)]);
			break;

		//初回クリアフラグを[Arg2]に
		case "GetFlagFirstClear":
			engine.Param.TrySetParameter (command.Arg2, GameControll.isFirstClear);
			break;

		//オブジェクト条件フラグ番号[Arg2]をtrueに
		case "ConFlagON":
			GameControll.ObjConFlag [int.Parse (command.Arg2)] = true;
			break;
		//オブジェクト条件フラグ番号[Arg2]をfalseに
		case "ConFlagOFF":
			GameControll.ObjConFlag [int.Parse (command.Arg2)] = false;
			break;

		//オブジェクト条件フラグ番号[Arg3]の値を[Arg2]に
		case "GetConFlag":
			engine.Param.TrySetParameter (command.Arg2, GameControll.ObjConFlag [int.Parse (command.Arg3)]);
			break;

		//アクティブをfalseに
		case "SetNonActive":
			// Arg2 names the object; it must exist and carry a SpriteRenderer, or the calls below
			// throw.
			GObjTmp_setnonactive = GameObject.Find (command.Arg2);
			BoxCollider tmpbox1 = GObjTmp_setnonactive.GetComponent<BoxCollider> ();
			// Runs only when the object's own BoxCollider exists and is enabled, so repeating the
			// command on an already disabled object does nothing. Colliders are switched off at
			// once, including those on direct children but not on deeper descendants. The sprite
			// then fades from alpha 1 to 0 over 0.5 s, and the GameObject itself stays active.
			if (tmpbox1 != null && tmpbox1.enabled == true) {
				tmpbox1.enabled = false;
				//アクティブ設定するオブジェクトの下にあるオブジェクトのあたり判定をfalse
				foreach (Transform child in GObjTmp_setnonactive.transform) {
					if(child.GetComponent<BoxCollider>()!=null){
						child.GetComponent<BoxCollider>().enabled = false;
					}
				}
				SR_nonactive = GObjTmp_setnonactive.GetComponent<SpriteRenderer> ();
				SR_nonactive.color = new Color (SR_nonactive.color.r, SR_nonactive.color.g, SR_nonactive.color.b, 1);
				// iTween animates a value on this component and sends it by method name to
				// AlphaChange_nonactive on each update, so renaming those methods breaks the fade.
				iTween.ValueTo (gameObject, iTween.Hash ("from", 1, "to", 0, "time", 0.5f, "onupdate", "AlphaChange_nonactive", "oncomplete", "completeSetNonActive"));
			} 
			break;

			//アクティブをtrueに
		case "SetActive":
			GObjTmp_setactive = GameObject.Find (command.Arg2);
			BoxCollider tmpbox2 = GObjTmp_setactive.GetComponent<BoxCollider> ();
			// Mirror of SetNonActive: it runs only when the collider exists and is disabled,
			// re-enables it and the direct children's colliders, then fades alpha from 0 to 1.
			if (tmpbox2 != null && tmpbox2.enabled == false) {
				tmpbox2.enabled = true;
				//アクティブ設定するオブジェクトの下にあるオブジェクトのあたり判定をtrue
				foreach (Transform child in GObjTmp_setactive.transform) {
					if(child.GetComponent<BoxCollider>()!=null){
						child.GetComponent<BoxCollider>().enabled = true;
					}
				}
				SR_active = GObjTmp_setactive.GetComponent<SpriteRenderer> ();
				SR_active.color = new Color (SR_active.color.r, SR_active.color.g, SR_active.color.b, 0);
				iTween.ValueTo (gameObject, iTween.Hash ("from", 0, "to", 1, "time", 0.5f, "onupdate", "AlphaChange_active", "oncomplete", "completeSetActive"));
			}
			break;

		case "SetDelete":
			// Fades any named object regardless of its colliders; completeDelete destroys it once
			// the 0.5 s tween ends.
			GObjTmp_setdelete = GameObject.Find (command.Arg2);
			SR_delete = GObjTmp_setdelete.GetComponent<SpriteRenderer> ();
			iTween.ValueTo (gameObject, iTween.Hash ("from", 1, "to", 0, "time", 0.5f, "onupdate", "AlphaChange", "oncomplete", "completeDelete"));
			break;

		case "shakeobj":
            iTween.ShakePosition(GameObject.Find(command.Arg2), iTween.Hash("x", -0.2, "time", 0.3f));
            break;
		
		//Tweet文字列を渡して投稿準備
		//	＠「オレ」「ボク」「私」「自分」「わたし」を置換
		//		＠「オレ」=「オレ」「だ」「するぜ」
		//		＠「ボク」=「ボク」「だよ」「するぞ」
		//		＠「私」「自分」「わたし」=「わたし」「です」「します」
		//		＠「拙者」=「拙者」「でござる」「するでござる」
		//		＠「あたし」=「あたし」「なの」「しちゃう」
		//		＠「ウチ」=「ウチ」「やねん」「するねん」
		//		＠「わらわ」=「わらわ」「じゃ」「するのじゃ」
        case "Tweet":
            // Arg2 carries the post text with placeholder tokens, and flagString[1] selects which
            // set of words fills them. Each case replaces the same five tokens, and an unlisted
            // value gets the same words as "オレ". Example: with "ボク", ［語尾過去］ becomes んだ; with "オレ"
            // or an unknown value it is removed.
            string targetString = command.Arg2;
            Debug.Log(GameControll.flagString[1]);
            //置換
            switch (GameControll.flagString[1])
            {
                case "オレ":
                    targetString = targetString.Replace("［TWI02］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［一人称］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［語尾］", "だ");
                    targetString = targetString.Replace("［語尾過去］", string.Empty);
                    targetString = targetString.Replace("［語尾動詞］", "するぜ");
                    break;
                case "ボク":
                    targetString = targetString.Replace("［TWI02］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［一人称］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［語尾］", "だよ");
                    targetString = targetString.Replace("［語尾過去］", "んだ");
                    targetString = targetString.Replace("［語尾動詞］", "するぞ");
                    break;
                case "私":
                case "自分":
                case "わたし":
                    targetString = targetString.Replace("［TWI02］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［一人称］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［語尾］", "です");
                    targetString = targetString.Replace("［語尾過去］", "んです");
                    targetString = targetString.Replace("［語尾動詞］", "します");
                    break;
                case "拙者":
                    targetString = targetString.Replace("［TWI02］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［一人称］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［語尾］", "でござる");
                    targetString = targetString.Replace("［語尾過去］", "でござる");
                    targetString = targetString.Replace("［語尾動詞］", "するでござる");
                    break;
                case "あたし":
                    targetString = targetString.Replace("［TWI02］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［一人称］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［語尾］", "なの");
                    targetString = targetString.Replace("［語尾過去］", "の");
                    targetString = targetString.Replace("［語尾動詞］", "しちゃう");
                    break;
                case "ウチ":

                    targetString = targetString.Replace("［TWI02］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［一人称］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［語尾］", "やねん");
                    targetString = targetString.Replace("［語尾過去］", "ねん");
                    targetString = targetString.Replace("［語尾動詞］", "するねん");
                    break;
                case "わらわ":
                    targetString = targetString.Replace("［TWI02］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［一人称］", GameControll.flagString[1]);
                    targetString = targetString.Replace("［語尾］", "じゃ");
                    targetString = targetString.Replace("［語尾過去］", "のじゃ");
                    targetString = targetString.Replace("［語尾動詞］", "するのじゃ");
                    break;
                default:
                    targetString = targetString.Replace("［TWI02］", "オレ");
                    targetString = targetString.Replace("［一人称］", "オレ");
                    targetString = targetString.Replace("［語尾］", "だ");
                    targetString = targetString.Replace("［語尾過去］", string.Empty);
                    targetString = targetString.Replace("［語尾動詞］", "するぜ");
                    break;
            }
            
            // OnTapSkip(false) is called before the posting dialog opens, as inputText and Gimmick
            // do before their own screens. OnWait then holds the scenario on SNS.IsWait.
            this.Excape_UI_controll.OnTapSkip(false);
            SNS.set_TWText(targetString);
			SNS.TwitterDialog_FromUtage();
			break;
		
		//オブジェクトを移動		オブジェクトの名前,x,y,z（文字が入ってなければ，現在の値のまま）
		case "MovePos":
			// Arg2 names the object and Arg3 to Arg5 give local x, y, z; an empty one keeps the
			// current value. This is the same rule as setcameraPos, which reads Arg2 to Arg4
			// instead.
			GObjTmp = GameObject.Find(command.Arg2);
			float tmpX, tmpY, tmpZ;
			if (command.Arg3 == string.Empty) {
				tmpX = GObjTmp.transform.localPosition.x;
			} else {
				tmpX = float.Parse(command.Arg3, CultureInfo.InvariantCulture);
			}
			if (command.Arg4 == string.Empty) {
				tmpY = GObjTmp.transform.localPosition.y;
			} else {
				tmpY = float.Parse(command.Arg4, CultureInfo.InvariantCulture);
			}
			if (command.Arg5 == string.Empty) {
				tmpZ = GObjTmp.transform.localPosition.z;
			} else {
				tmpZ = float.Parse(command.Arg5, CultureInfo.InvariantCulture);
			}
			GObjTmp.transform.localPosition = new Vector3 (tmpX, tmpY, tmpZ);
			//ドアの座標をGameControllに記録
			if (command.Arg2.Equals ("H02")) {
				GameControll.H2_PosX = tmpX;
				GameControll.H2_PosY = tmpY;
				GameControll.H2_PosZ = tmpZ;
			} else if (command.Arg2.Equals ("H09")) {
				GameControll.H9_PosX = tmpX;
				GameControll.H9_PosY = tmpY;
				GameControll.H9_PosZ = tmpZ;
			}
			break;


		//ミニゲームロード(ロードする番号)
		case "StartMiniGame":
			// The number is stored even when out of range, but only 1, 2 and 3 start a load: 3
			// loads minigame_2, and 1 or 2 load minigame_1. The target goes into loadTargetName,
			// then a 1 s fade leads into the loading scene. Raycasts on EscapeUI are disabled
			// first, so its UI stops taking input. Minigame.gotoMinigame does the same without
			// that step.
			GameControll.Play_minigame_N = int.Parse (command.Arg2);
			if (GameControll.Play_minigame_N == 1 || GameControll.Play_minigame_N == 2 || GameControll.Play_minigame_N == 3) {
				//UIを無効化
				GameObject.Find ("EscapeUI").GetComponent<GraphicRaycaster> ().enabled = false;
				string tmp_loadSceneName;
				if (GameControll.Play_minigame_N == 3) {
					tmp_loadSceneName = "minigame_2";
				} else {
					tmp_loadSceneName = "minigame_1";
				}
				GameControll.minigame_isYarikomi = false;
				GameControll.loadTargetName = tmp_loadSceneName;
				FadeManager.Instance.LoadLevel ("loading", 1f);
			}
			break;
		
		//Save
		case "Save":
			GameControll.Data_Save ();
			break;
		
		//SPを消費する
		case "useSP":
            // Spends the SP amount given in Arg2; OnWait waits on SPControll.IsWait.
            SPControll.useSP(int.Parse(command.Arg2));
            break;

		//表情変更		対象キャラクター,差分ファイル
		case "changeFace":
			// Arg2 to Arg4 pass through unchanged to ChangeFace.ChFace.
			ChangeFace.ChFace (command.Arg2,command.Arg3, command.Arg4);
            break;

		//BGM切り替え（number）
		//number==-1はBGM停止
		case "changeBgm":
			SoundControll.ChBGM(int.Parse(command.Arg2));
			break;

		//効果音再生（number）
		case "playSE":
			SoundControll.PlaySE(int.Parse(command.Arg2));
			break;

		//inputText起動
		case "inputText":
			Excape_UI_controll.OnTapSkip(false);
			InputText.inputTextB();
			break;

		//実績解除（実績文字列）
		case "openAchievement":
			GameControll.openAchievement (command.Arg2);
			break;

		//ギミック起動(対象番号,配置番号)
		case "Gimmick":
			Excape_UI_controll.OnTapSkip(false);
			GimmickMain.open_Gimmick (command.Arg2, command.Arg3);
			break;

		//タイトルへ
		case "goTitle":
			ClearDialog.gotoTitle ();
			break;

		//ゲームクリア
		//最初のクリアフラグをtrueに [Save]
		//SP最大値を検知し、最大値まで [Save]
		case "gameClear":
			// On a repeat clear this goes straight to the title. On the first clear, the flag is
			// set before Data_Save so the save records it, the SP maximum is raised and 50 SP is
			// added. Dialog 1 or 2 then opens depending on SP_Inf. OnWait holds the scenario on
			// this command in either branch.
			if (GameControll.isFirstClear) {
				ClearDialog.gotoTitle ();
			} else {
				GameControll.isFirstClear = true;
				GameControll.set_SP_max ();
				SPControll.SP_plus (50f);
				GameControll.Data_Save ();
				//1周か2周かで違うCGを出す
				if (!GameControll.SP_Inf) {
					ClearDialog.Open_ClearDialog1 ();
				} else {
					ClearDialog.Open_ClearDialog2 ();
				}
			}
			break;

		// 序盤のADVパート
		// 背景変更      
		case "AdvChangeBG":
			AdvPart.setBG (command.Arg2);
			break;
		// キャラクターフェードイン
		case "AdvCharaFadeIn":
			// Fade in and fade out both last 0.5 s.
			AdvPart.CharaSetActive (true, 0.5f);
			break;
		// キャラクターフェードアウト
		case "AdvCharaFadeOut":
			AdvPart.CharaSetActive (false, 0.5f);
			break;
		// キャラクター表情変更		キャラクター,色,表情
		case "AdvChangeFace":
			AdvPart.ChFace (command.Arg2, command.Arg3, command.Arg4);
			break;

        // ミニゲーム1開始処置[(int)HintN]
        case "OpenMinigame1":
            GameControll.OpenMinigame1(int.Parse(command.Arg2));
            break;

        // ミニゲーム2開始処置()
        case "OpenMinigame2":
            GameControll.OpenMinigame2();
            break;

        // 脱出処置()
        case "OpenOtherside":
            GameControll.OpenOtherside();
            break;

        // BGM再生マネジメント特殊処置
        case "setBGMData":
            // Arg2 is only stored; nothing here starts playback.
            GameControll.BGM_num = int.Parse(command.Arg2);
            break;

		default:
			// Unknown names are only logged, and OnWait then reports no wait, so the scenario
			// moves on.
			Debug.Log ("Unknown Message:" + command.Name);
			break;
		}
	}

	/// <summary>
	/// 全テキストが表示し終わるかどうか
	/// </summary> 
	void OnWait(AdvCommandSendMessage command)
	{
		// Commands backed by a helper defer to that helper's IsWait. StartMiniGame, goTitle and
		// gameClear are always held. Everything else, including any unknown name, continues at
		// once.
		switch (command.Name) {

		//useSPが終わったか
		case "useSP":
			command.IsWait = SPControll.IsWait;
			break;

		//inputTextが終わったか
		case "inputText":
			command.IsWait = InputText.IsWait;
			break;

		//ギミックシーンを終えたか
		case "Gimmick":
			command.IsWait = GimmickMain.IsWait;
			break;

		//ミニゲーム起動(ロードするか)
		case "StartMiniGame":
			command.IsWait = true;
			break;

		//タイトルへ
		case "goTitle":
			command.IsWait = true;
			break;

		//ゲームクリア
		case "gameClear":
			command.IsWait = true;
			break;

		//投稿が終わったか
		case "Tweet":
			command.IsWait = SNS.IsWait;
			break;

		default:
			command.IsWait = false;
			break;
		}
	}

	//事後処理

	//iTweenのアクティブを使う用
	void AlphaChange_active(float value){
		// Called by iTween with the tweened alpha; keeps the sprite's colour and replaces only its
		// alpha.
		SR_active.color = new Color (SR_active.color.r, SR_active.color.g, SR_active.color.b, value);
	}

	//iTweenのノンアクティブを使う用
	void AlphaChange_nonactive(float value){
		SR_nonactive.color = new Color (SR_nonactive.color.r, SR_nonactive.color.g, SR_nonactive.color.b, value);
	}

	//iTweenの削除を使う用
	void AlphaChange(float value){
		SR_delete.color = new Color (SR_delete.color.r, SR_delete.color.g, SR_delete.color.b, value);
	}

	//iTweenのアクティブを使った後の後始末
	void completeSetActive (){
	}

	//iTweenのノンアクティブを使った後の後始末
	void completeSetNonActive (){		
	}

	//iTweenの削除
	void completeDelete (){
		// Runs when the SetDelete tween ends and destroys whatever GObjTmp_setdelete holds at that
		// moment.
		Destroy (GObjTmp_setdelete);
	}
}
