/*
 * Drives the in-game menu: a paged horizontal ScrollRect, volume sliders, an alarm toggle,
 * sub-lists, web view pages and yes/no and billing dialogs. Each frame it eases the scroll
 * position toward the target page ToPage and moves the highlight marker to the nearest page. The
 * Escape key is routed through a priority chain that closes the topmost open panel, or opens the
 * menu when nothing is open. Settings are written to GameControll statics and persisted with
 * Data_Save. The ad banner is hidden while full-screen panels cover the menu and shown again when
 * they close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {

	[SerializeField] private SNS SNS;
	[SerializeField] private InputText InputText;
	[SerializeField] private WV_test WV_script;
	[SerializeField] private AdMobManager AdMobManager_script;
	[SerializeField] private GimmickMain GimmickMain;
    [SerializeField] private MainObject MainScript;

    [SerializeField] private GameObject Menu_obj;
	[SerializeField] private GameObject MenuMain;
	[SerializeField] private GameObject[] pages;
	private int ToPage;
	/// <summary>
	/// Starting at 2 means the first counted menu close triggers an interstitial (2→3, then reset
	/// to 0); after that, every third counted close does.
	/// </summary>
	private int closeMenuCnt = 2;

	[SerializeField] private Image Alarm_Image;
	[SerializeField] private Sprite Alarm_on_sprite;
	[SerializeField] private Sprite Alarm_off_sprite;

	[SerializeField] private SPController SPController;

	[SerializeField] private GameObject EventList;
	[SerializeField] private GameObject EndList;

	[SerializeField] private Text BGM_value;
	[SerializeField] private Slider BGM_Slider;
	[SerializeField] private SoundControll SoundControll;
	private bool Volume_changing;
	private bool Volume_change;

	[SerializeField] private Text SE_value;
	[SerializeField] private Slider SE_Slider;

	[SerializeField] private GameObject DialogYN;
	[SerializeField] private Text DialogYN_Text;
	private string[] DialogYN_Texts = new string[]{
		"タイトル画面に戻ります。\nよろしいですか？",
	};
	private int DialogNum;

	[SerializeField] private GameObject DialogBilling;
	[SerializeField] private GameObject Dialog_requestRestore;

	[SerializeField] private ScrollRect MENU_ScrollRect;
	[SerializeField] private GameObject PushedButton;
	[SerializeField] private GameObject[] PageButtons;
	private bool MenuDragging;
	private float Scroll_speed = 0.25f;
	private float d_sw = 0.1f;

	[SerializeField] private Text versionName_Text;
	string default_version_name = "0.0.2g";
	string default_version_name_ios = "0.0.1";

	void Start () {
		setDefault ();
	}
	
	// Update is called once per frame
	void Update () {
		PushedButtonUpdate ();
		MenuUpdate ();
		if (Input.GetKeyDown (KeyCode.Escape)) {
			pushEscape ();
		}


	}

	/// <summary>
	/// The order of checks decides which panel Escape closes first. While RectangleBG is active,
	/// Escape does nothing.
	/// </summary>
	void pushEscape(){
		if (AdMobManager_script.RectangleBG.activeSelf) {
		}else if (DialogBilling.activeSelf) {
			Close_DialogBilling ();
		} else if (Dialog_requestRestore.activeSelf) {
			Close_Dialog_requestRestore ();
		} else if (SNS.TwitterDialog.activeSelf) {
			SNS.Close_TwitterDialog ();
		}else if (DialogYN.activeSelf){
			Close_DialogYN ();
		} else if (InputText.input_dialog_obj.activeSelf) {
			InputText.close_input_dialog ();
		} else if (SPController.Dialog_SP.activeSelf) {
			SPController.close_dialog_SP ();
		} else if (SPController.Dialog_alsp.activeSelf) {
			SPController.close_dialog_alsp ();
		} else if (SNS.errorDialog.activeSelf) {
			SNS.Close_errorDialog ();
		} else if (SPController.Dialog.activeSelf) {
			SPController.close_dialog ();
        } else if (EndList.activeSelf) {
			Close_EndList ();
		} else if (EventList.activeSelf) {
			Close_EventList ();
		} else if (WV_script.wv != null) {
			close_wv_button ();
		} else if (Menu_obj.activeSelf) {
			Close_Menu (true);
		} else if (!GimmickMain.close_Gimmick() && !MainScript.GameStop) {
            Open_Menu ();
		}
	}

	public void Open_Menu(){
		setDefault ();
		Menu_obj.SetActive (true);
		AdMobManager_script.ShowBanner ();
	}

	public void Close_Menu(bool cnt_on){
		Menu_obj.SetActive (false);
		AdMobManager_script.CloseBanner ();
		if (cnt_on) {
			closeMenuCnt++;
			if (closeMenuCnt >= 3) {
				closeMenuCnt = 0;
				AdMobManager_script.show_Interstitial ();
			}
		}
	}

	/// <summary>
	/// Resets to page 0 and reloads the sliders from the stored volumes. Update_BGM_value then also
	/// pushes the BGM volume to SoundControll.
	/// </summary>
	void setDefault(){
		Open_page (0);
		BGM_Slider.value = GameControll.BGM_Volume;
		SE_Slider.value = GameControll.SE_Volume;
		Update_BGM_value ();
		Update_SE_value ();
		setDef_Alarm ();
		setText_versionName ();
	}

	public void Open_page(int num){
		ToPage = num;

		if (pages.Length > 1) {
			// Page index maps linearly onto 0–1. For example, with 3 pages, page 1 gives 1/2 =
			// 0.5.
			MENU_ScrollRect.horizontalNormalizedPosition = num / (float)(pages.Length - 1);
		} else {
			MENU_ScrollRect.horizontalNormalizedPosition = 0;
		}
	}
	public void Scroll_page(int num){
		ToPage = num;
	}
	public void Scroll_page_plus(){
		if (ToPage < pages.Length - 1) {
			ToPage++;
		}
	}
	public void Scroll_page_mi(){
		if (ToPage > 0) {
			ToPage--;
		}
	}
	/// <summary>
	/// Skipped while the user is dragging, so a drag is never fought by the easing.
	/// </summary>
	void MenuUpdate(){
		if (pages.Length > 1 && !MenuDragging) {
			float ToValue = ToPage / (float)(pages.Length - 1);
			if (MENU_ScrollRect.horizontalNormalizedPosition != ToValue) {
				// Each frame moves 25% of the remaining gap and snaps once the gap falls below
				// 0.25*0.35/(pages-1). With 3 pages that is 0.04375, so easing from 0 to 0.5 goes
				// 0.125, 0.21875, and so on until it snaps.
				if (Mathf.Abs (ToValue - MENU_ScrollRect.horizontalNormalizedPosition) > Scroll_speed*0.35f/(pages.Length - 1)) {
					MENU_ScrollRect.horizontalNormalizedPosition += (ToValue - MENU_ScrollRect.horizontalNormalizedPosition) * Scroll_speed;
				} else {
					MENU_ScrollRect.horizontalNormalizedPosition = ToValue;
				}
			}
		}
	}

	/// <summary>
	/// Toggles between Alarm_ON and Alarm_OFF, which each set the flag, swap the sprite, schedule
	/// or cancel through SPController and save.
	/// </summary>
	public void Push_AlarmButton(){
		if (GameControll.Alarm_on) {
			Alarm_OFF ();
		} else {
			Alarm_ON ();
		}
	}

	public void Alarm_ON(){
		GameControll.Alarm_on = true;
		Alarm_Image.sprite = Alarm_on_sprite;
		SPController.SetAlarm ();
		GameControll.Data_Save ();
	}

	public void Alarm_OFF(){
		GameControll.Alarm_on = false;
		Alarm_Image.sprite = Alarm_off_sprite;
		SPController.CancelAlarm ();
		GameControll.Data_Save ();
	}

	void setDef_Alarm(){
		if (GameControll.Alarm_on) {
			Alarm_Image.sprite = Alarm_on_sprite;
		} else {
			Alarm_Image.sprite = Alarm_off_sprite;
		}
	}

	/// <summary>
	/// The event list replaces MenuMain and hides the banner; Close_EventList restores both. The
	/// end list works the same way.
	/// </summary>
	public void Open_EventList(){
		EventList.SetActive (true);
		MenuMain.SetActive (false);
		AdMobManager_script.CloseBanner ();
	}
	public void Close_EventList(){
		EventList.SetActive (false);
		MenuMain.SetActive (true);
		AdMobManager_script.ShowBanner ();
	}
	public void Open_EndList(){
		EndList.SetActive (true);
		MenuMain.SetActive (false);
		AdMobManager_script.CloseBanner ();
	}
	public void Close_EndList(){
		EndList.SetActive (false);
		MenuMain.SetActive (true);
		AdMobManager_script.ShowBanner ();
	}

	public void ReviewButton(){
		// The premium and free builds open different store pages; the priritec build does nothing.
		switch (ApkConfig.apk_type) {
		case ApkConfig.ApkType.free:
			Application.OpenURL ("market://details?id=priritec.escapefutari");
			break;
		case ApkConfig.ApkType.premium:
			Application.OpenURL ("market://details?id=priritec.escapefutaripremium");
			break;
		case ApkConfig.ApkType.priritec:
			break;
		}
	}

	public void OpenURL(string url){
		Application.OpenURL (url);
	}

	public void Update_BGM_value(){
		// The label shows the slider as a floored percentage, so 0.756 shows 75.
		BGM_value.text = Mathf.FloorToInt (BGM_Slider.value * 100).ToString ();
		GameControll.BGM_Volume = BGM_Slider.value;
		SoundControll.ChBGM_Volume ();
	}
	public void Update_SE_value(){
		SE_value.text = Mathf.FloorToInt (SE_Slider.value * 100).ToString ();
		GameControll.SE_Volume = SE_Slider.value;
	}
	/// <summary>
	/// Saving happens only on pointer up, not on every slider change.
	/// </summary>
	public void Slider_PointerUp_BGM(){
		Update_BGM_value ();
		GameControll.Data_Save ();
	}
	public void Slider_PointerUp_SE(){
		// Plays a sample sound so the new SE level can be heard when the slider is released.
		SoundControll.PlaySE_byName ("se004");
		Update_SE_value ();
		GameControll.Data_Save ();
	}

	public void Open_DialogYN(int n){
		DialogNum = n;

		// Only dialog 0 sets text; any other number shows the dialog with whatever text it already
		// had.
		switch (DialogNum) {
		case 0:
			DialogYN_Text.text = DialogYN_Texts [DialogNum];
			break;
		}
		DialogYN.SetActive (true);
	}
	public void Close_DialogYN(){
		DialogYN.SetActive (false);
	}
	public void Dialog_Ybutton(){
		switch (DialogNum) {
		case 0:
			AdMobManager_script.CloseBanner ();
			AdMobManager_script.DestroyBanner ();
			// Disabling the EscapeUI raycaster blocks further clicks during the 0.5-second fade to
			// the "start" scene.
			GameObject.Find ("EscapeUI").GetComponent<GraphicRaycaster> ().enabled = false;
			FadeManager.Instance.LoadLevel ("start", 0.5f);
			break;
		default:
			Close_DialogYN ();
			break;
		}
	}

	public void Open_DialogBilling(){
		DialogBilling.SetActive (true);
	}
	public void Close_DialogBilling(){
		DialogBilling.SetActive (false);
	}

	public void Open_Dialog_requestRestore(){
		Dialog_requestRestore.SetActive (true);
	}
	public void Close_Dialog_requestRestore(){
		Dialog_requestRestore.SetActive (false);
	}

	void PushedButtonChange(int page_num){
		PushedButton.transform.localPosition = PageButtons [page_num].transform.localPosition;
	}
	void PushedButtonUpdate(){
		// Rounds the current scroll position to the nearest page. With 3 pages, 0.3 × 2 = 0.6
		// rounds to page 1. Clamp01 keeps overscroll from indexing past PageButtons.
		int curPage = Mathf.RoundToInt (Mathf.Clamp01 (MENU_ScrollRect.horizontalNormalizedPosition) * (pages.Length - 1));
		PushedButtonChange (curPage);
	}
	public void MenuPointerBeginDrag(){
		MenuDragging = true;
	}
	public void MenuPointerEndDrag(){
		if (MenuDragging) {
			MenuDragging = false;

			//move page when drag end
			float curPage = Mathf.Clamp01 (MENU_ScrollRect.horizontalNormalizedPosition) * (pages.Length - 1);
			Debug.Log ("Drag:" + curPage);
			// A drag of more than 0.1 page from ToPage snaps toward the drag direction with a 0.4
			// bias. For example, with ToPage 0 and curPage 0.15, Round(0.55) gives 1. Smaller
			// drags leave ToPage unchanged, so MenuUpdate eases back.
			if (Mathf.Abs (curPage - ToPage) > d_sw) {
				if (curPage - ToPage > 0) {
					ToPage = Mathf.RoundToInt (curPage + (0.5f - d_sw));	
				} else {
					ToPage = Mathf.RoundToInt (curPage - (0.5f - d_sw));
				}
			}
		}
	}
	void setText_versionName(){
		versionName_Text.text = GetAppVersionName();
	}

	/// <summary>
	/// The banner is hidden while the help or credit web view is open; close_wv_button shows it
	/// again.
	/// </summary>
	public void push_help_button(){
		AdMobManager_script.CloseBanner ();
		WV_script.open_wv_button (ApkConfig.get_fName_help ());
	}
	public void push_credit_button(){
		AdMobManager_script.CloseBanner ();
		WV_script.open_wv_button (ApkConfig.fName_credit);
	}
	public void close_wv_button(){
		AdMobManager_script.ShowBanner ();
		WV_script.close_wv ();
	}

	public void ShowAchievementsUI(){
		GameControll.ShowAchievementsUI();
	}

	string GetAppVersionName()
	{
		return GetPackageInfo().Get<string>("versionName");
	}

	/// <summary>
	/// Walks the Android Java bridge from UnityPlayer.currentActivity to the application context,
	/// then the PackageManager, then getPackageInfo for this package. It therefore needs the
	/// Android player; GetAppVersionName reads the versionName field from the result.
	/// </summary>
	AndroidJavaObject GetPackageInfo()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
		AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");

		// getPackageInfo
		return packageManager.Call<AndroidJavaObject>("getPackageInfo",
			context.Call<string>("getPackageName") ,
			packageManager.GetStatic<int>("GET_ACTIVITIES"));
	}
}
