/*
 * Plays scenario labels on the AdvEngine while pausing the game through MainObject. A label starts
 * only when GameStop is false; the skip button is shown, and the coroutine waits until the engine
 * reports the scenario ended. It then resumes the game, hides the skip button, resets its toggle
 * and saves. Plain talks show a rectangle ad every fifth time, and item scenarios open the list
 * chosen earlier through SetMenuKind.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utage;

public class StartAdv : MonoBehaviour {
	
	public AdvEngine engine;
	private string scenarioLabel;
	
	//カメラ操作チェック用
	[SerializeField]
	private MainObject  MainScript;

	public GameObject ButtonSkip;
	public UnityEngine.UI.Toggle ButtonSkipToggle;

	//学園物語背景調整
	public AdvConfig advconfig;

	//admob
	[SerializeField]
	private AdMobManager AdMobManager;

	//会話回数
	private int talk_cnt = 0;

	//アイテムゲット演出用
	[SerializeField]
	private Excape_UI_controll escape_ui_controll;

	//escape_ui_controll
	private Excape_UI_controll escapeUI_Script;

	//アイテム0or記憶1
	private string menuKind;

	private static Dictionary<string, int> vd;

	// Use this for initialization
	void Start () {
		//学園物語だけ背景に画像を设定してるので
		//透明度调整
		advconfig.MessageWindowTransparency = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//セリフ演出
	public void StartAdvTextSendLabel(string tmpL){
		// GameStop is set synchronously in CoTalk, so a second call cannot start a scenario while
		// one is running.
		if(MainScript.GameStop == false){
			scenarioLabel = tmpL;
			StartCoroutine(CoTalk());
		}
	}
	
	private IEnumerator CoTalk(){
		engine.JumpScenario(scenarioLabel);
		MainScript.setStop ();
		MainScript.GameStop = true;
		ButtonSkip.SetActive(true);
		
		//演出が終わるまで待つ
		while(!engine.IsEndScenario)
		{
			yield return 0;
		}
		//終わったら
		MainScript.setStart ();
		MainScript.GameStop = false;
		ButtonSkipToggle.isOn = false;
		ButtonSkip.SetActive(false);
		GameControll.Data_Save ();
		Resources.UnloadUnusedAssets();

		// The 5th, 10th, 15th… completed talk shows the ad.
		talk_cnt++;
		if(talk_cnt >= 5){
			talk_cnt = 0;
			
			AdMobManager.ShowRectangle ();
		}
	
	
	}

	//アイテム表示演出ようメニュー別に使いまわす
	public void SetMenuKind(string tmpK){
		// Must be called before StartAdvItemSendLabel; CoTalkItem reads it after the scenario ends
		// and expects "Item" or "Memory".
		menuKind = tmpK;
	}

	public void StartAdvItemSendLabel(string tmpL){
		if(MainScript.GameStop == false){
			scenarioLabel = tmpL;
			escapeUI_Script = escape_ui_controll.GetComponent<Excape_UI_controll>();
			StartCoroutine(CoTalkItem());
		}
	}
	
	private IEnumerator CoTalkItem(){
		engine.JumpScenario(scenarioLabel);
		MainScript.setStop ();
		MainScript.GameStop = true;
		ButtonSkip.SetActive(true);
		
		//演出が終わるまで待つ
		while(!engine.IsEndScenario)
		{
			yield return 0;
		}
		//終わったら
		MainScript.setStart ();
		MainScript.GameStop = false;
		ButtonSkipToggle.isOn = false;
		ButtonSkip.SetActive(false);

		switch(menuKind){
		case "Item":
			escapeUI_Script.OpenItemList();
			break;
		case "Memory":
			escapeUI_Script.OpenMemoryList();
			break;
		default:
			Debug.Log("menu種類の指定まちがい");
			break;
		}

		GameControll.Data_Save ();

	}
}
