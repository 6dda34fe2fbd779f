using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class SPControll_mini : MonoBehaviour {
	[SerializeField] int minigame_N;
	[SerializeField] minigame_1_main minigame_1_main;
	[SerializeField] minigame_2_main minigame_2_main;

	#region SP使用時キラキラ
	/// <summary>
	/// スタミナ消費1回につき、ミニゲーム1回
	/// </summary>
	/// <param name="n">消費する体力</param>
	public void useSP(int n){
		#if UNITY_EDITOR
		print ("SP_Inf : "+GameControll.SP_Inf);
		#endif
		if (GameControll.SP_Inf) {
			minigame_Start();
		} else if(n>0) {
			SP_use = n;
			if (GameControll.is_success_connecting) {
				if (GameControll.SP < n) {
					Dialog_SP_message.text = n + " 消費\n体力が足りません。";
					button_a.SetActive(false);
					button_b.SetActive (true);
				} else {
					Dialog_SP_message.text = n + " 消費します。";
					button_a.SetActive(true);
					button_b.SetActive (false);
				}
				open_dialog_SP ();
			} else {
				open_dialog_alsp ();
				close_dialog_SP ();
			}
		}else{
			minigame_Start();
		}
	}

	/// <summary>
	/// ミニゲーム番号に応じたスタートメソッドを呼び出す
	/// </summary>
	void minigame_Start(){
		switch (minigame_N) {
			case 1: // ミニゲーム１
				minigame_1_main.Start_stage();
				break;
			case 2: // ミニゲーム２
				minigame_2_main.gameStart();
				break;
			default:
				break;
		}
	}
	#endregion

	#region SP管理
	// スタミナ管理
	// 取得ミニゲーム数 / 要求ミニゲーム数
	// を子画面に表記

	/// <summary>
	/// ゲーム最初起動時
	/// </summary>
	void Awake(){
		/// getdateがされていないので、 連携切れ状態で起動
		GameControll.is_success_connecting = false;
		/// 呼びかけ子画面を閉じる（ナビゲーションで子画面開いてたり。）
		Dialog.SetActive (false);
		/// SPの最大値をセット（ステージ取得状況による）
		GameControll.set_SP_max ();
	}

	/// <summary>
	/// スクリプトアタッチ時１回呼ばれる
	/// シーンスタート時
	/// </summary>
	void Start () {
		Guage_size_x = Guage.sizeDelta.x;
		Dialog_SP_Guage_size_x = Dialog_SP_Guage.sizeDelta.x;
		SP_UI_cont (false);
	}

	bool connecting;
	void Update(){
		SP_Update();
		if (!connecting) {
			SP_UI_cont (GameControll.is_success_connecting);
		}
		Ads_Button_cont ();
	}

	bool time_out;
	long timestamp;
	[SerializeField] RectTransform Guage;
	float Guage_size_x;
	[SerializeField] Text GuageText_Text;
	[SerializeField] Text GuageText_Time;
	[SerializeField] Text Guage_ErrorText;
	bool get_date_at_Widget;
	[SerializeField] Text unity_Ads_button_Text;
	[SerializeField] GameObject Ads_Button_obj;
	void SP_UI_cont(bool success = true){
		// スタミナゲージ
		// success = false if(無保存||!connected||disconnect_error)
		if (success) {
			Guage.gameObject.SetActive (true);
			Guage_ErrorText.gameObject.SetActive (false);
			Guage.sizeDelta = new Vector2(Guage_size_x * ( Mathf.Floor(GameControll.SP) / GameControll.SP_max), Guage.sizeDelta.y);
			GuageText_Text.text = ((int)GameControll.SP) + "/" + GameControll.SP_max;
			if(GameControll.SP == GameControll.SP_max){
				GuageText_Time.text = "全快まであと " + "00" + ":" + "00" + ":" + "00";
			}else{
				int wt_second = Mathf.FloorToInt((GameControll.SP_max - GameControll.SP)*ApkConfig.SP_base);
				GuageText_Time.text = "全快まであと " + (wt_second/60/60).ToString("D2") + ":" + (wt_second/60%60).ToString("D2") + ":" + (wt_second%60).ToString("D2");
			}
			Update_Dialog_Guage();
		} else {
			Guage.gameObject.SetActive(false);
			Guage_ErrorText.gameObject.SetActive (true);
			GuageText_Text.text = "--/--";
			GuageText_Time.text = "全快まであと " + "--" + ":" + "--" + ":" + "--";
		}
	}

	/// <summary>
	/// スタミナ増加
	/// 連携して加算する
	/// </summary>
	/// <param name="f">プラスする体力</param>
	public void SP_plus(float f){
		GameControll.SP_plus (f);
	}

	/// <summary>
	/// スタミナ直接代入
	/// 主にリスタート時の計算用
	/// </summary>
	/// <param name="f">代入する体力</param>
	public void SP_set(float f){
		GameControll.SP = f;
		if (GameControll.SP > GameControll.SP_max) {
			GameControll.SP = GameControll.SP_max;
		} else if (GameControll.SP < 0) {
			GameControll.SP = 0;
		}
		SP_UI_cont ();
	}

	public void push_Widget(){
		if(!GameControll.is_success_connecting){
			get_date_at_Widget = true;
			get_date();
		}else{
			Open_DialogBilling();
		}
	}

	/// <summary>
	/// 時刻同期
	/// リトライボタン
	/// </summary>
	public void get_date(){
		StartCoroutine (get_date_server());
	}

	string AppCode = "AppCode";

	/// <summary>
	/// 時刻を非同期に取得（utf-8）
	/// タイムアウトを独自実装
	/// ※pause時発火
	/// </summary>
	/// <returns>The date server.</returns>
	IEnumerator get_date_server() {
		if (!connecting) {
			Debug.Log ("Start:get_date_server");
			connecting = true;
			GameControll.is_success_connecting = false;
			string url = "http://time.example/link/get_date.php?code="+AppCode;

			WWW www = new WWW(url);
			
			time_out = false;
			
			StartCoroutine(check_timeout( www, 3 ));
			
			// データ受信待機
			while( !www.isDone && !time_out ){
				yield return null;
			}
			if(time_out){
				get_date_false();
			}else if( www.error != null )
			{
				Debug.LogError( www.error );
				get_date_false();
			}else if (www.isDone && DateTime.TryParseExact(www.text, "yyyy-MM-dd HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out DateTime date)) {
				Debug.Log(www.text);
				// yyyy-MM-dd HH:mm:ss
				timestamp = date.ToBinary()/10000000;

				SP_Update_after_getdate();
				GameControll.is_success_connecting = true;

				SetAlarm ();
			} else {
				get_date_false ();
			}
			connecting = false;
			get_date_at_Widget = false;
			Guage_ErrorText.text = "【通信エラー】タップでリトライします";
			Debug.Log("End:get_date_server");
		}
	}

	/// <summary>
	/// タイムアウトを自分で実装
	/// </summary>
	/// <returns>The timeout.</returns>
	/// <param name="www">Www.</param>
	/// <param name="timeout">Timeout.</param>
	IEnumerator check_timeout( WWW www, float timeout ){
		float request_time = Time.realtimeSinceStartup;
		while( !www.isDone && !time_out ){
			if( (Time.realtimeSinceStartup - request_time) >= timeout ){
				time_out = true;
				Debug.LogWarning( "TimeOut" );
				break;
			}
			
			yield return null;
		}
	}

	public GameObject Dialog; // 時刻取得失敗時の呼びかけ用子画面
	/// <summary>
	/// 取得失敗時
	/// </summary>
	void get_date_false(){
		/// UI処理
		SP_UI_cont (false);
		/// ダイアログ表示
		if (get_date_at_Widget) {
			Dialog.SetActive (true);
		}
	}

	/// <summary>
	/// タイムスタンプマイナス（pause中の回復処理）
	/// </summary>
	private void SP_Update_after_getdate(){
		if (GameControll.getSP_timestamp == 0) {/// はじめて
			SP_plus (GameControll.SP_max);
			Ads_wt_mi (ApkConfig.Ads_wt_def);
		} else {
			float diff = timestamp - GameControll.getSP_timestamp;
			if (diff > 0) {
				SP_plus(diff / ApkConfig.SP_base);// baseが１のとき、実質：getDate
				Ads_wt_mi(diff);
			}else{
				SP_UI_cont ();
			}
		}
		UnityTime_old = Time.time;
		GameControll.getSP_timestamp = timestamp;
	}
	#endregion

	/// <summary>
	/// 広告待ち時間減産
	/// </summary>
	/// <param name="f">マイナスする広告待ち時間</param>
	void Ads_wt_mi(float f){
		if (f > 0) {
			GameControll.Ads_wt -= f;
			if(GameControll.Ads_wt<0){
				GameControll.Ads_wt = 0;
				unity_Ads_button_Text.text = "動画広告";
			}else{
				int wt_second = Mathf.FloorToInt(GameControll.Ads_wt+1);
				unity_Ads_button_Text.text = "動画広告" +"\n" +
					"あと " + (wt_second/60).ToString("D2") + ":" + (wt_second%60).ToString("D2");
			}
			Ads_Button_cont();
		}
	}

	/// <summary>
	/// 広告ボタンコントロール
	/// </summary>
	void Ads_Button_cont(){
		// もし、　広告読み込まれてない　または　広告待ち時間経過待ちじゃない
		// ⇒　広告ボタンセット
		if(GameControll.Ads_wt <= 0 && this.AdsScript.RewardVideo_IsLoaded()){
			if(!Ads_Button_obj.activeSelf){
				Ads_Button_obj.SetActive(true);
			}
		}else{
			if(Ads_Button_obj.activeSelf){
				Ads_Button_obj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// エンドレスに入る前に、SPの量を計算する。
	/// 使う分を消費する。
	/// GameControll.is_success_connect だったら
	/// </summary>
	[SerializeField] GameObject SP_window_obj;
	private float UnityTime_old;
	private float timestamp_plus;
	private void SP_Update(){
		if (GameControll.SP_Inf) {
			if(SP_window_obj.activeSelf){
				SP_window_obj.SetActive(false);
			}
		} else {
			// 連携成功時のみ
			if (GameControll.is_success_connecting && !connecting) {
				/// １秒に一度計算する
				float wt = Time.time - UnityTime_old;
				if(wt > 0){
					SP_plus(wt / ApkConfig.SP_base);	// baseが１のとき、実質：getDate
					Ads_wt_mi(wt);
					
					/// connect時間の調整
					timestamp_plus = timestamp_plus + wt;
					if(timestamp_plus>=1){
						GameControll.getSP_timestamp++;
						timestamp_plus = timestamp_plus - 1;
					}
				}
				UnityTime_old = Time.time;
			}
		}
	}

	[SerializeField] Text Dialog_SP_message;
	[SerializeField] Text Dialog_SP_GuageText_Text;
	[SerializeField] Text Dialog_SP_GuageText_Time;
	[SerializeField] RectTransform Dialog_SP_Guage;
	float Dialog_SP_Guage_size_x;

	bool use_SP_Coroutine_on;
	public int SP_use;
	/// <summary>
	/// スタミナを使うミニゲームボタン
	/// </summary>
	/// <returns>The SP_coroutine.</returns>

	private IEnumerator use_SP_Coroutine(){
		use_SP_Coroutine_on = true;
		// スタミナ消費１以上なら
		if (SP_use > 0) {

			GameControll.is_success_connecting = false;
			/// 時間を取得
			StartCoroutine (get_date_server());
			while(connecting){
				yield return null;
			}
			
			// 通信成功なら
			if (GameControll.is_success_connecting) {
				if (GameControll.SP >= SP_use) {
					SP_plus (-SP_use);
					SetAlarm ();
					GameControll.Data_Save ();
					minigame_Start();
				} else {
					Dialog_SP_message.text = SP_use + " 消費\n体力が足りません。";
					button_a.SetActive(false);
					button_b.SetActive(true);
					open_dialog_SP ();
					
				}
			}else{
				/// 失敗ならリトライ画面
				Dialog.SetActive(true);
			}
			SP_use = 0;
		}
		SP_Update ();
		yield return null;
		use_SP_Coroutine_on = false;
	}

	/// <summary>
	/// アイテム使用時
	/// </summary>
	/// <returns>The SP_coroutine.</returns>
	/// <param name="n">消費する体力</param>
	private IEnumerator use_SP_Coroutine(int n){
		use_SP_Coroutine_on = true;
		GameControll.is_success_connecting = false;
		/// 時間を取得
		StartCoroutine (get_date_server());
		while(connecting){
			yield return null;
		}
		
		// 通信成功なら
		if (GameControll.is_success_connecting) {
			useSP (n);
		} else {
			/// 失敗ならリトライ画面
			Dialog.SetActive (true);
			yield return null;
		}
		use_SP_Coroutine_on = false;
	}

	[SerializeField] GameObject button_a;
	[SerializeField] GameObject button_b;
	public void useSP_submit_button(){
		if (SP_use > 0) {
			StartCoroutine(use_SP_Coroutine());
		}
		close_dialog_SP ();
	}

	public void open_dialog(){
		if (!Dialog.activeSelf) {
			Dialog.SetActive (true);
		}
	}

	public GameObject Dialog_alsp;
	public void open_dialog_alsp(){
		if (!Dialog_alsp.activeSelf) {
			Dialog_alsp.SetActive (true);
		}
	}

	public GameObject Dialog_SP;
	public void open_dialog_SP(){
		if (!Dialog_SP.activeSelf) {
			Update_Dialog_Guage();
			Dialog_SP.SetActive (true);
		}
	}

	public void close_dialog(){
		if (Dialog.activeSelf) {
			Dialog.SetActive (false);
		}
	}

	public void close_dialog_alsp(){
		if (Dialog_alsp.activeSelf) {
			Dialog_alsp.SetActive (false);
		}
	}

	public void close_dialog_SP(){
		if (Dialog_SP.activeSelf) {
			Dialog_SP.SetActive (false);
		}
	}

	public void close_all_dialog(){
		close_dialog ();
		close_dialog_alsp ();
		close_dialog_SP ();
	}

	public void submit_dialog_alsp(){
		StartCoroutine (use_SP_Coroutine (SP_use));
	}

	bool Ads_coroutine_on;

	public void Ads_button(){
		if(GameControll.Ads_wt <= 0 && !Ads_coroutine_on){
			StartCoroutine(Ads_cor());
		}
	}

	/// <summary>
	/// AdsScript参照
	/// </summary>
	[SerializeField] AdsScript_mini AdsScript;

	private IEnumerator Ads_cor(){
		Ads_coroutine_on = true;
		StartCoroutine (get_date_server());
		yield return null;
		while(connecting){
			yield return null;
		}
		
		if (GameControll.is_success_connecting) {
			this.AdsScript.show_RewardVideo();
		} else {
			open_dialog ();
			close_dialog_SP ();
		}
		Ads_coroutine_on = false;
	}

	private void Update_Dialog_Guage(){

		Dialog_SP_GuageText_Text.text = GuageText_Text.text;
		Dialog_SP_GuageText_Time.text = GuageText_Time.text;
		if(Guage.gameObject.activeSelf){
			Dialog_SP_Guage.gameObject.SetActive(true);
			Dialog_SP_Guage.sizeDelta = new Vector2(Dialog_SP_Guage_size_x * ( Mathf.Floor(GameControll.SP) / GameControll.SP_max), Dialog_SP_Guage.sizeDelta.y);
		}else{
			Dialog_SP_Guage.gameObject.SetActive(false);
		}


	}

	void OnDisable(){
		if (connecting) {
			connecting = false;
		}
		if (use_SP_Coroutine_on) {
			use_SP_Coroutine_on = false;
		}
		if (Ads_coroutine_on) {
			Ads_coroutine_on = false;
		}
	}
	
	void OnEnable(){
		get_date ();
	}

	void OnApplicationPause( bool pause ){
		if (pause) {
			/// 一時停止
		} else {
			/// 再開
			get_date();
		}
	}

	public void SetAlarm(){
		GameControll.SetAlarm ();
	}

	public void CancelAlarm(){
		GameControll.CancelAlarm ();
	}

	float Get_Time_SPMax(){
		return GameControll.Get_Time_SPMax ();
	}

	#region 残高不足
	[SerializeField] GameObject DialogBilling;
	public void Open_DialogBilling(){
		DialogBilling.SetActive (true);
	}

	public void Close_DialogBilling(){
		DialogBilling.SetActive (false);
	}
	#endregion

	#region オブジェクトが表示されている場合のescape処理
	public bool push_escape(){
		bool flag = false;
		if (Dialog.activeSelf) {
			close_dialog ();
			flag = true;
		} else if (DialogBilling.activeSelf) {
			Close_DialogBilling ();
			flag = true;
		} else if (Dialog_alsp.activeSelf) {
			close_dialog_alsp ();
			flag = true;
		} else if (Dialog_SP.activeSelf) {
			close_dialog_SP ();
			flag = true;
		}
		return flag;
	}
	#endregion
}
