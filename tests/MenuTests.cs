/*
 * Opens the saved-game room through RoomTest and drives MenuController by its public handlers and
 * simulated Escape presses, then checks which layers are active, the state of the banner and
 * interstitial, the page scroll and the save file. Open must run first, because it sets menu,
 * which every helper reads. Escape presses the key and steps one frame so that the controllers'
 * Update sees it.
 */
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : RoomTest
{
	MenuController menu;
	T Field<T>(string name) { return Get<T>(menu, name); }
	GameObject Layer(string name) { return Field<GameObject>(name); }
	/// <summary>
	/// Read on each use because the banner object is replaced or destroyed by the calls under test.
	/// </summary>
	BannerView Banner { get { return Get<BannerView>(Room.Part<AdMobManager>(), "bannerView"); } }

	void Open()
	{
		OpenRoom();
		menu = Room.Part<MenuController>();
		// One frame so the menu's start-time setup runs before the test acts.
		Host.Step();
	}

	static void Escape()
	{
		Input.PressKey(KeyCode.Escape);
		Host.Step();
	}

	[Fact]
	public void EscapeOpensTheMenuOnlyInPlayAndOtherwiseClosesTheTopmostLayerInOrder()
	{
		Open();
		GimmickMain puzzles = Get<GimmickMain>(menu, "GimmickMain");
		// While a puzzle is open, Escape closes the puzzle instead of opening the menu.
		puzzles.open_Gimmick("3");
		Escape();
		Assert.False(Layer("Menu_obj").activeSelf);
		Assert.Null(GameObject.Find("Gimmick3"));
		// GameStop blocks Escape from opening the menu.
		Room.Main.GameStop = true;
		Escape();
		Assert.False(Layer("Menu_obj").activeSelf);
		Room.Main.GameStop = false;
		Escape();
		Assert.True(Layer("Menu_obj").activeSelf);
		Assert.True(Banner.Shown);

		SNS sns = Room.Part<SNS>();
		SPController sp = Room.Part<SPController>();
		// Listed in the order Escape closes them: each press closes the first still-active layer,
		// so afterwards exactly the layers after it stay open.
		GameObject[] layers = { Layer("DialogBilling"), Layer("Dialog_requestRestore"), sns.TwitterDialog, Layer("DialogYN"),
			Room.Part<InputText>().input_dialog_obj, sp.Dialog_SP, sp.Dialog_alsp, sns.errorDialog, sp.Dialog, Layer("EndList"), Layer("EventList") };
		foreach (GameObject layer in layers) layer.SetActive(true);
		menu.push_credit_button();
		Host.Step();
		// While the rectangle ad shows, Escape closes nothing.
		Room.Part<AdMobManager>().ShowRectangle();
		Escape();
		Assert.True(layers.All(l => l.activeSelf));
		Room.Part<AdMobManager>().CloseRectangle();
		foreach (GameObject layer in layers)
		{
			Escape();
			Assert.False(layer.activeSelf);
			Assert.Equal(layers.SkipWhile(l => l != layer).Skip(1), layers.Where(l => l.activeSelf));
		}
		// After the layers, Escape drops the web view opened by the credit button but keeps the
		// menu.
		Escape();
		Assert.True(Room.Part<WV_test>().wv == null);
		Assert.True(Layer("Menu_obj").activeSelf);
		// The count is read on this instance, fetched before the closing Escape.
		InterstitialAd interstitial = Get<InterstitialAd>(Room.Part<AdMobManager>(), "interstitial");
		Escape();
		Assert.False(Layer("Menu_obj").activeSelf);
		Assert.Equal(1, interstitial.ShowCount);
	}

	[Fact]
	public void ClosingCountsTowardsAnInterstitialAndListsAndDialogsSwapTheBanner()
	{
		Open();
		AdMobManager ads = Room.Part<AdMobManager>();
		int shown = 0;
		// Four closes show the interstitial on the first and the fourth, two in total.
		foreach (bool expected in new[] { true, false, false, true })
		{
			InterstitialAd interstitial = Get<InterstitialAd>(ads, "interstitial");
			menu.Open_Menu();
			menu.Close_Menu(true);
			Assert.Equal(expected, interstitial.ShowCount == 1);
			shown += interstitial.ShowCount;
		}
		menu.Open_Menu();
		menu.Close_Menu(false);
		Assert.False(Banner.Shown);
		Assert.Equal(2, shown);

		menu.Open_EventList();
		Assert.True(Layer("EventList").activeSelf && !Layer("MenuMain").activeSelf && !Banner.Shown);
		menu.Close_EventList();
		Assert.True(!Layer("EventList").activeSelf && Layer("MenuMain").activeSelf && Banner.Shown);
		menu.Open_EndList();
		Assert.True(Layer("EndList").activeSelf && !Banner.Shown);
		menu.Close_EndList();
		Assert.True(!Layer("EndList").activeSelf && Banner.Shown);
		menu.Open_DialogBilling();
		menu.Open_Dialog_requestRestore();
		Assert.True(Layer("DialogBilling").activeSelf && Layer("Dialog_requestRestore").activeSelf);
		menu.Close_DialogBilling();
		menu.Close_Dialog_requestRestore();
		Assert.False(Layer("DialogBilling").activeSelf || Layer("Dialog_requestRestore").activeSelf);

		// Dialog 0 asks to return to the title; confirming destroys the banner, disables UI
		// raycasts and loads the start scene.
		menu.Open_DialogYN(0);
		Assert.Equal("タイトル画面に戻ります。\nよろしいですか？", Field<Text>("DialogYN_Text").text);
		menu.Dialog_Ybutton();
		Assert.True(Banner.Destroyed);
		Assert.False(Room.UI.GetComponent<GraphicRaycaster>().enabled);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "start"));
	}

	[Fact]
	public void PagesEaseToTheTargetSnapAndADragTurnsThePagePastATenth()
	{
		Open();
		ScrollRect scroll = Field<ScrollRect>("MENU_ScrollRect");
		// Three pages sit at 0, 0.5 and 1; Open_page jumps to the target without easing.
		menu.Open_page(2);
		Assert.Equal(1f, scroll.horizontalNormalizedPosition);
		menu.Scroll_page_mi();
		Host.Step();
		// One frame covers a quarter of the gap, from 1 toward 0.5, which gives 0.875; ten frames
		// reach 0.5 and move PushedButton to page button 1 at x 100.
		Assert.Equal(0.875f, scroll.horizontalNormalizedPosition);
		Host.Run(10);
		Assert.Equal(0.5f, scroll.horizontalNormalizedPosition);
		Assert.Equal(new Vector3(100, 0, 0), Layer("PushedButton").transform.localPosition);
		menu.Scroll_page_plus();
		menu.Scroll_page_plus();
		Host.Run(15);
		Assert.Equal(1f, scroll.horizontalNormalizedPosition);

		menu.Scroll_page(1);
		Host.Run(15);
		menu.MenuPointerBeginDrag();
		// From page 1 at 0.5, a drag ending 0.04 away snaps back, while one ending 0.06 away turns
		// to page 2.
		scroll.horizontalNormalizedPosition = 0.54f;
		Host.Step();
		menu.MenuPointerEndDrag();
		Host.Run(15);
		Assert.Equal(0.5f, scroll.horizontalNormalizedPosition);
		menu.MenuPointerBeginDrag();
		scroll.horizontalNormalizedPosition = 0.56f;
		menu.MenuPointerEndDrag();
		Host.Run(15);
		Assert.Equal(1f, scroll.horizontalNormalizedPosition);
		menu.MenuPointerBeginDrag();
		// Overscrolling past the last page still settles at 1.
		scroll.horizontalNormalizedPosition = 1.3f;
		menu.MenuPointerEndDrag();
		Host.Run(15);
		Assert.Equal(1f, scroll.horizontalNormalizedPosition);
	}

	[Fact]
	public void SettingsApplyAtOnceAndSaveOnReleaseAndTheMenuShowsVersionStoreAndAchievements()
	{
		AndroidDevice.VersionName = "2.3.4";
		Open();
		Assert.Equal("2.3.4", Field<Text>("versionName_Text").text);
		// The slider value shown as a whole percentage: 0.5 gives 50, and 0.657 gives 65,
		// truncated.
		Assert.Equal("50", Field<Text>("BGM_value").text);
		SoundControll sound = Room.Part<SoundControll>();
		sound.ChBGM(1);
		Field<Slider>("BGM_Slider").value = 0.657f;
		menu.Update_BGM_value();
		Assert.Equal("65", Field<Text>("BGM_value").text);
		// Volume applies while dragging, but the save file is written only on release.
		Assert.Equal(0.657f, Get<AudioSource>(sound, "BGM").volume);
		Assert.False(File.Exists(SaveFile));
		menu.Slider_PointerUp_BGM();
		Assert.True(File.Exists(SaveFile));
		Field<Slider>("SE_Slider").value = 0.3f;
		// Releasing the SE slider also plays a sample at the new volume, hence the one-shot
		// object.
		menu.Slider_PointerUp_SE();
		Assert.Equal("30", Field<Text>("SE_value").text);
		Assert.Equal(0.3f, GameControll.SE_Volume);
		Assert.NotNull(GameObject.Find("One shot audio"));

		menu.Push_AlarmButton();
		Assert.False(GameControll.Alarm_on);
		Assert.Equal("alarm_off", Field<Image>("Alarm_Image").sprite.name);
		// Turning the alarm off calls cancelAlarm on the device.
		Assert.True(AndroidDevice.Called("cancelAlarm"));
		menu.Push_AlarmButton();
		Assert.True(GameControll.Alarm_on);
		Assert.Equal("alarm_on", Field<Image>("Alarm_Image").sprite.name);

		// The basic build opens no store page; the premium one does.
		menu.ReviewButton();
		Assert.Empty(Application.OpenedURLs);
		ApkConfig.apk_type = ApkConfig.ApkType.premium;
		menu.ReviewButton();
		menu.ShowAchievementsUI();
		Assert.Equal("market://details?id=priritec.escapefutaripremium", Assert.Single(Application.OpenedURLs));
		Assert.Contains("ShowAchievementsUI", Host.Log);
	}

	[Fact]
	public void HelpAndCreditPagesOpenInAWebViewBehindACoverThatClosingDrops()
	{
		Open();
		WV_test web = Room.Part<WV_test>();
		GameObject cover = Get<GameObject>(web, "notTouch");
		menu.Open_Menu();
		// Help hides the banner, covers the room, writes help.html into the save folder and shows
		// the page.
		menu.push_help_button();
		Assert.False(Banner.Shown);
		Assert.True(cover.activeSelf);
		Assert.Contains("<h1>ヘルプ</h1>", web.wv.Page);
		Assert.True(File.Exists(Path.Combine(SaveDir, "help.html")));
		Assert.True(web.wv.Visible);
		menu.close_wv_button();
		// The web view is null one frame after closing.
		Host.Step();
		Assert.True(Banner.Shown);
		Assert.False(cover.activeSelf);
		Assert.True(web.wv == null);

		menu.push_credit_button();
		Assert.Contains("<h1>クレジット</h1>", web.wv.Page);
	}
}
