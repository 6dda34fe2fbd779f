/*
 * Tracks a stamina value stored in GameControll. It fetches the current time from a server,
 * credits regeneration for the seconds since GameControll.getSP_timestamp, and then keeps
 * regenerating from Time.time while the connection is marked good. Spending goes through useSP,
 * which clears MainObject.isSPOK and opens a confirm, shortage or offline dialog. isSPOK is set
 * again only after a fresh fetch confirms there are enough points. The connecting flag prevents
 * overlapping fetches, and the spend and ad coroutines poll it to wait for a fetch to finish;
 * IsWait stays true until every dialog is closed and no spend or ad coroutine is running.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
public class SPController : MonoBehaviour {
	[SerializeField]
	private MainObject MainObject;
	/// <summary>
	/// Set by useSP and cleared by useSPEND_Coroutine; OnEnable restarts that coroutine while this
	/// is still true, so the wait resumes after re-enabling.
	/// </summary>
	public bool IsWait = false;

	private string AppCode = "AppCode";

	/// <summary>
	/// True while get_date_server is running; a second fetch started meanwhile returns at once, and
	/// the waiting coroutines poll this flag.
	/// </summary>
	private bool connecting = false;
	/// <summary>
	/// Shared with check_timeout, which sets it when the limit passes; get_date_server resets it
	/// before each request.
	/// </summary>
	private bool time_out = false;
	/// <summary>
	/// Server time in whole seconds; only its difference from getSP_timestamp is used.
	/// </summary>
	private long timestamp;

	[SerializeField]
	private RectTransform Guage;
	/// <summary>
	/// Full gauge width captured in Start; the drawn width is this times floor(SP)/SP_max.
	/// </summary>
	private float Guage_size_x;
	[SerializeField]
	private Text GuageText_Text;//SP、現在数値、最大数値
	[SerializeField]
	private Text GuageText_Time;//回復の所要時間
	[SerializeField]
	private Text Guage_ErrorText;//ゲージの代わりに出るやつ

	[SerializeField]
	private MenuController MenuControllerScript;

	//ウィジェットで起動した場合true
	private bool get_date_at_Widget = false;

	private float UnityTime_at_server;//時間を取得したタイミングのUnityのTime.time

	//リワード広告自然回復
	[SerializeField]
	private GameObject Ads_Button_obj;

	//リワード広告管理クラス
	[SerializeField]
	private AdMobManager AdMobManager;

	//Updateでの前フレーム終了時間
	private float UnityTime_old;
	/// <summary>
	/// Fractional seconds carried between frames, so getSP_timestamp advances in whole seconds.
	/// </summary>
	private float timestamp_plus;

	//use_SP_Coroutine起動状態
	private bool use_SP_Coroutine_on = false;

	//ダイアログ管理
	public GameObject Dialog;
	public GameObject Dialog_alsp;
	public GameObject Dialog_SP;

	//ダイアログ中のゲージ
	[SerializeField]
	private Text Dialog_SP_message;
	[SerializeField]
	private Text Dialog_SP_GuageText_Text;
	[SerializeField]
	private Text Dialog_SP_GuageText_Time;
	[SerializeField]
	private RectTransform Dialog_SP_Guage;
	private float Dialog_SP_Guage_size_x;
	//ダイアログで消費SP表示
	public int SP_use = 0;
	[SerializeField]
	private GameObject button_a;//選択肢か問い直し
	[SerializeField]
	private GameObject button_b;//強制OK

	//Ad広告での回復処理起動中
	private bool Ads_coroutine_on = false;

	//リワード広告再生用
	[SerializeField]
	private AdsScript AdsScript;


	/// <summary>
	/// Gets its result through MainObject.isSPOK: it is cleared first so a choice made while a
	/// dialog is open does not proceed, and with n&lt;=0 it is set at once. For n&gt;0, the dialog
	/// depends on the connection and on SP; for example, SP 3.7 with n 5 shows the shortage text
	/// with only the forced-OK button. Infinite SP bypasses everything.
	/// </summary>
	public void useSP(int n){//0以下を指定するとダイアログ出さない
		//無限AP
		if(GameControll.SP_Inf){
			this.MainObject.isSPOK = true;
			return;
		}

		// Only the first call starts the waiting coroutine; later calls while IsWait is true reuse
		// it.
		if(IsWait == false){
			IsWait = true;//create
			this.MainObject.isSPOK = false;//選択肢に入っても動かないように
			StartCoroutine(useSPEND_Coroutine());//create
		}

		if(n > 0){
			SP_use = n;
			if(GameControll.is_success_connecting == false){//接続できてない場合
				open_dialog_alsp();
				close_dialog_SP();
			}else if(GameControll.SP < n){//SPが足りない場合
				Dialog_SP_message.text = n + " 消費\n体力が足りません。";
				button_a.SetActive(false);
				button_b.SetActive(true);
				open_dialog_SP();
			}else{
				Dialog_SP_message.text = n + " 消費します。";
				button_a.SetActive(true);
				button_b.SetActive(false);
				open_dialog_SP();
			}
		}else{
			this.MainObject.isSPOK = true;
		}
	}

	//SP処理終了でIsWait=falseにする
	private IEnumerator useSPEND_Coroutine(){
		// Skips one frame, so the dialogs useSP opens after starting this coroutine are already
		// active when the loop first checks them; otherwise IsWait would clear at once.
		yield return true;
		while(Dialog.activeSelf || Dialog_alsp.activeSelf || Dialog_SP.activeSelf || use_SP_Coroutine_on || Ads_coroutine_on){
			yield return null;
		}
		IsWait = false;
	}

	/// <summary>
	/// Awake runs before OnEnable's fetch: it marks the connection as not confirmed, hides the
	/// offline dialog and sets SP_max.
	/// </summary>
	void Awake(){

		GameControll.is_success_connecting = false;
		Dialog.SetActive(false);

		GameControll.set_SP_max();

	}

	// Use this for initialization
	void Start () {
		Guage_size_x = Guage.sizeDelta.x;

		Dialog_SP_Guage_size_x = Dialog_SP_Guage.sizeDelta.x;

		// Shows the error state until a fetch succeeds.
		SP_UI_cont(false);

	}
	
	// Update is called once per frame
	void Update () {
		SP_Update();

		//通信中はエラーボタンとかで通信キャンセルされたくないので・・・
		if(connecting == false){
			// Passing the connection state keeps the gauge hidden and the error text visible until
			// a fetch has succeeded.
			SP_UI_cont(GameControll.is_success_connecting);
		}

		Ads_Button_cont();

	}

	/// <summary>
	/// The number and width use floor(SP). The time to full is (SP_max - SP) * SP_base seconds,
	/// split into hh:mm:ss; for example, 5.5 missing points at SP_base 300 gives 1650 s, shown as
	/// 00:27:30. The dialog gauge is then copied from these values. With false, the gauge is hidden
	/// and dashes are shown.
	/// </summary>
	private void SP_UI_cont(bool success = true){
		if(success){
			Guage.gameObject.SetActive(true);
			Guage_ErrorText.gameObject.SetActive(false);
			Guage.sizeDelta = new Vector2(Guage_size_x * (Mathf.Floor(GameControll.SP) / GameControll.SP_max), Guage.sizeDelta.y);
			GuageText_Text.text = (int)GameControll.SP + "/" + GameControll.SP_max;
			if(GameControll.SP == GameControll.SP_max){
				GuageText_Time.text = "全快まであと 00:00:00";
			}else{
				int tmpSPmaxtime = Mathf.FloorToInt((GameControll.SP_max - GameControll.SP) * ApkConfig.SP_base);
				GuageText_Time.text = "全快まであと " + (tmpSPmaxtime/3600).ToString("D2") + ":"+ (tmpSPmaxtime/60%60).ToString("D2") + ":" + (tmpSPmaxtime%60).ToString("D2");
			}

			Update_Dialog_Guage();
		}else{
			Guage.gameObject.SetActive(false);
			Guage_ErrorText.gameObject.SetActive(true);
			GuageText_Text.text = "--/--";
			GuageText_Time.text = "全快まであと " + "--" + ":" + "--" + ":" + "--";
		}

	}

	/// <summary>
	/// Negative amounts spend points, as use_SP_Coroutine does.
	/// </summary>
	public void SP_plus(float f){//正負両方使う

		GameControll.SP_plus(f);
	}

	/// <summary>
	/// Clamps the value to 0..SP_max and redraws at once instead of waiting for Update.
	/// </summary>
	public void SP_set(float f){
		GameControll.SP = f;
		if(GameControll.SP > GameControll.SP_max){
			GameControll.SP = GameControll.SP_max;
		}else if(GameControll.SP < 0){
			GameControll.SP = 0;
		}
		SP_UI_cont();
	}

	/// <summary>
	/// A gauge tap while offline retries the fetch and marks it, so a failure opens the offline
	/// dialog; while online, and with SP not infinite, it opens billing instead.
	/// </summary>
	public void push_Widget(){
		if(GameControll.is_success_connecting == false){
			get_date_at_Widget = true;
			get_date();
		}else if(GameControll.SP_Inf == false){
			MenuControllerScript.Open_DialogBilling();
		}
	}

	//サーバから時刻取得
	public void get_date(){
		StartCoroutine(get_date_server());
	}


	/// <summary>
	/// Sends a request with a 3-second limit watched by check_timeout. Only a reply parsing as
	/// yyyy-MM-dd HH:mm:ss succeeds: it sets timestamp, credits regeneration, marks the connection
	/// good and sets the alarm. A timeout, an error or any other text goes to get_date_false.
	/// </summary>
	private IEnumerator get_date_server(){
		//連打等防止
		if(connecting == false){
			Debug.Log("Start:get_date_server");

			connecting = true;
			// Cleared before the request, so SP_Update stops regenerating and the connection stays
			// marked not confirmed unless this fetch succeeds.
			GameControll.is_success_connecting = false;

			Guage_ErrorText.text = "通信中・・・";
			Guage.gameObject.SetActive(false);
			Guage_ErrorText.gameObject.SetActive(true);

			string url = "http://time-server.example/link/get_date.php?code=" + AppCode;
			WWW www = new WWW(url);

			time_out = false;
			StartCoroutine(check_timeout(www, 3f));
			while (!www.isDone && !time_out) {
				yield return null;
			}

			if(time_out == true){
				get_date_false();
			}else if(www.error != null){
				Debug.LogError(www.error);
				get_date_false();
			}else if(www.isDone && DateTime.TryParseExact(www.text, "yyyy-MM-dd HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out DateTime date)){
				Debug.Log(www.text);
				// The parsed DateTime has no kind, so ToBinary equals its ticks; dividing by
				// 10,000,000 ticks per second gives seconds.
				timestamp = date.ToBinary() / 10000000;
				// Credits the offline time and resets UnityTime_old, so per-frame regeneration
				// starts from this moment.
				SP_Update_after_getdate();

				GameControll.is_success_connecting = true;
				SetAlarm();
			}else{//ここは、よくわからんエラー時
				get_date_false();
			}

			connecting = false;

			//ウィジェット起動の場合フラグを下ろす
			get_date_at_Widget = false;
			// Replaces the in-progress text, so the next time the error text shows it offers a
			// retry.
			Guage_ErrorText.text = "【通信エラー】タップでリトライします";

			Debug.Log("End:get_date_server");

		}

	}

	/// <summary>
	/// Measured with realtimeSinceStartup, so Time.timeScale does not affect the limit; the check
	/// ends early once the request is done.
	/// </summary>
	private IEnumerator check_timeout(WWW www, float timeout){
		//www.timeだと正しい結果が出ない
		float request_time = Time.realtimeSinceStartup;

		while (!www.isDone && !time_out) {
			if (Time.realtimeSinceStartup - request_time >= timeout) {
				time_out = true;

				Debug.LogWarning("TimeOut");
				break;
			}
			yield return null;
		}

	}


	//通信取得失敗時の処理
	private void get_date_false(){
		SP_UI_cont(false);//取得できなかったらエラー表示に
		//ウィジェットで起動の場合ダイアログ出す
		if(get_date_at_Widget){
			// Only fetches started from a gauge tap open the offline dialog; other fetches just
			// show the error state.
			Dialog.SetActive(true);
		}
	}

	//取得後のSP回復
	private void SP_Update_after_getdate(){

		//はじめての起動の場合(getSP_timestampがセットされていない場合)
		if(GameControll.getSP_timestamp == 0){
			// With no stored timestamp, SP is filled to max and the ad cooldown is reduced by
			// Ads_wt_def.
			SP_plus(GameControll.SP_max);
			Ads_wt_mi(ApkConfig.Ads_wt_def);
		}else{
			// Seconds since the last recorded time; for example, 900 s at SP_base 300 restores 3
			// points and cuts the ad cooldown by 900.
			float tmptimestamp_Dif = timestamp - GameControll.getSP_timestamp;//差
			if(tmptimestamp_Dif > 0){
				SP_plus(tmptimestamp_Dif / ApkConfig.SP_base);
				Ads_wt_mi(tmptimestamp_Dif);
			}else{//なんか差が変になったとき
				// A zero or negative gap restores nothing and only redraws.
				SP_UI_cont();//SP回復はできない！
			}
		}

		UnityTime_old = Time.time;
		// Stored so the next fetch counts only the time after this one.
		GameControll.getSP_timestamp = timestamp;
	}

	/// <summary>
	/// Counts the ad cooldown down by f seconds and never below 0; a non-positive f leaves it
	/// unchanged.
	/// </summary>
	private void Ads_wt_mi(float f){
		if(f > 0){
			GameControll.Ads_wt = GameControll.Ads_wt - f;
			if(GameControll.Ads_wt < 0) GameControll.Ads_wt = 0;
			Ads_Button_cont();
		}
	}

	//GameControll.Ads_wtに応じて広告ボタンを表示したり消したり
	private void Ads_Button_cont(){
		//Ads_wtが0以上、またはAdMobが動いていない場合
		if(GameControll.Ads_wt > 0 || AdMobManager.RewardVideo_IsLoaded() == false){
			// The button shows only when the cooldown is at 0 and a reward video is loaded;
			// checking activeSelf first avoids setting the same state every frame.
			if(Ads_Button_obj.activeSelf == true) Ads_Button_obj.SetActive(false);
		}else{
			if(Ads_Button_obj.activeSelf == false) Ads_Button_obj.SetActive(true);
		}
	}

	/// <summary>
	/// Regenerates by the Time.time elapsed since the last call, but only while online with no
	/// fetch running. Time passed offline is credited by the next fetch instead.
	/// </summary>
	private void SP_Update(){
		//何らかの原因で接続できてない場合timestamp進めないためにこれ付きで
		if(GameControll.is_success_connecting == true && connecting == false){//通信中は通信中に回復しないように
			float tmpUnityTime = Time.time - UnityTime_old;
			if(tmpUnityTime > 0){
				SP_plus(tmpUnityTime / ApkConfig.SP_base);
				Ads_wt_mi(tmpUnityTime);

				// Keeps getSP_timestamp following the server clock between fetches; for example,
				// three 0.4 s frames add 1 on the third frame and leave 0.2.
				timestamp_plus = timestamp_plus + tmpUnityTime;
				if(timestamp_plus >= 1){
					GameControll.getSP_timestamp++;
					timestamp_plus = timestamp_plus - 1;
				}
				
			}
			UnityTime_old = Time.time;
		}
	}

	//ダイアログ後のSP使用処理
	private IEnumerator use_SP_Coroutine(){
		// Runs after the player confirms. It refetches the time, and only if that fetch succeeds
		// and SP still covers SP_use does it spend, set the alarm, save and set isSPOK. Otherwise
		// it reopens the shortage or offline dialog with isSPOK false. The flag keeps
		// useSPEND_Coroutine waiting until this finishes.
		use_SP_Coroutine_on = true;

		if(SP_use > 0){

			// Cleared before the fetch, so the check after the wait reflects this fetch or one
			// already running.
			GameControll.is_success_connecting = false;
			StartCoroutine(get_date_server());

			//処理終わるまで待機
			while(connecting){
				yield return null;
			}
			
			//前提が崩れていないか確認
			if(GameControll.is_success_connecting == true){
				
				if(GameControll.SP >= SP_use){
					SP_plus(-SP_use);
					SetAlarm();
					
					GameControll.Data_Save();
					
					this.MainObject.isSPOK = true;
				}else{
					//これはuseSPで入れるのが前提なんだよな・・・
					Dialog_SP_message.text = SP_use + " 消費\n体力が足りません。";
					button_a.SetActive(false);
					button_b.SetActive(true);
					open_dialog_SP();
					
					this.MainObject.isSPOK = false;
				}
			}else{//接続できなかった場合
				Dialog.SetActive(true);
				
				this.MainObject.isSPOK = false;
			}
			
			// Reset, so useSP_submit_button ignores further presses until useSP sets a new cost.
			SP_use = 0;
		}
		
		SP_Update();
		yield return null;
		
		use_SP_Coroutine_on = false;
	}

	private IEnumerator use_SP_Coroutine(int n){
		// Retry path from the offline dialog: it refetches the time and, on success, calls useSP
		// again with the same cost, so the normal confirm or shortage dialog appears.
		use_SP_Coroutine_on = true;

		GameControll.is_success_connecting = false;
		StartCoroutine(get_date_server());
		
		//処理終わるまで待機
		while(connecting){
			yield return null;
		}

		//待機後
		if(GameControll.is_success_connecting == true){
			useSP(n);
		}else{//接続できなかった場合
			Dialog.SetActive(true);
			this.MainObject.isSPOK = false;//選択肢のあとに動かないように
			yield return null;
		}

		use_SP_Coroutine_on = false;
	}
	
	/// <summary>
	/// With no cost pending, this only closes the dialog.
	/// </summary>
	public void useSP_submit_button(){//ダイアログでOkしたとき
		if(SP_use > 0){
			StartCoroutine(use_SP_Coroutine());
		}
		close_dialog_SP();
	}

	public void open_dialog(){
		if(Dialog.activeSelf == false){
			Dialog.SetActive(true);
		}
	}
	public void open_dialog_alsp(){
		if(Dialog_alsp.activeSelf == false){
			Dialog_alsp.SetActive(true);
		}
	}
	public void open_dialog_SP(){
		if(Dialog_SP.activeSelf == false){
			// Syncs the dialog gauge before showing it.
			Update_Dialog_Guage();
			Dialog_SP.SetActive(true);
		}
	}
	public void close_dialog(){
		if(Dialog.activeSelf == true){
			Dialog.SetActive(false);
		}
	}
	public void close_dialog_alsp(){
		if(Dialog_alsp.activeSelf == true){
			Dialog_alsp.SetActive(false);
		}
	}
	public void close_dialog_SP(){
		if(Dialog_SP.activeSelf == true){
			Dialog_SP.SetActive(false);
		}
	}

	public void close_all_dialog(){
		close_dialog();
		close_dialog_alsp();
		close_dialog_SP();
	}

	public void submit_dialog_alsp(){
		// Uses the SP_use that useSP stored when it opened the offline dialog.
		StartCoroutine(use_SP_Coroutine(SP_use));
	}
	//広告再生
	public void Ads_button(){
		// Ignored while the cooldown is still running or an ad coroutine is active.
		if(GameControll.Ads_wt <= 0 && Ads_coroutine_on == false){
			StartCoroutine(Ads_cor());
		}
	}

	private IEnumerator Ads_cor(){
		//使用中のメソッドが重複して処理しないように
		Ads_coroutine_on = true;

		// Refreshes the server time so the connection state is current before an ad is shown.
		StartCoroutine(get_date_server());

		yield return null;

		while(connecting){
			yield return null;
		}

		//前提崩れていないか確認
		if(GameControll.is_success_connecting == true){
			this.AdsScript.show_Ads();
		}else{
			open_dialog();
			close_dialog_SP();
		}

		Ads_coroutine_on = false;

	}

	//ダイアログのゲージ
	private void Update_Dialog_Guage(){

		//値の流用
		Dialog_SP_GuageText_Text.text = GuageText_Text.text;
		Dialog_SP_GuageText_Time.text = GuageText_Time.text;
		// The main gauge's visibility decides the dialog gauge's, so the dialog also mirrors the
		// error state.
		if(Guage.gameObject.activeSelf == true){

			Dialog_SP_Guage.gameObject.SetActive(true);

			Dialog_SP_Guage.sizeDelta = new Vector2(Dialog_SP_Guage_size_x * (Mathf.Floor(GameControll.SP) / GameControll.SP_max), Dialog_SP_Guage.sizeDelta.y);
		}else{//エラーの場合
			Dialog_SP_Guage.gameObject.SetActive(false);
		}

	}

	public void SetAlarm(){
		GameControll.SetAlarm();
	}

	public void CancelAlarm(){
		GameControll.CancelAlarm();
	}

	private float Get_Time_SPMax(){
		return GameControll.Get_Time_SPMax();
	}

	/// <summary>
	/// Clears the busy flags, so get_date, Ads_button and useSPEND_Coroutine are not blocked after
	/// re-enabling.
	/// </summary>
	void OnDisable(){
		if(connecting == true){
			connecting = false;
		}
		if(use_SP_Coroutine_on == true){
			use_SP_Coroutine_on = false;
		}
		if(Ads_coroutine_on == true){
			Ads_coroutine_on = false;
		}
	}
	/// <summary>
	/// Every enable starts a fresh fetch and resumes a pending spend wait.
	/// </summary>
	void OnEnable(){
		get_date();
		if(IsWait == true){
			StartCoroutine(useSPEND_Coroutine());
		}

	}
	void OnApplicationPause(bool pause) {
		if(pause){
		}else{
			//復帰時にget_date呼ぶ
			get_date();
		}
	}
}
