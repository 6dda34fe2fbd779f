/*
 * Checks the ad code against the ad SDK types: the manager's banner, rectangle, interstitial and
 * reward video, the room's ad button and its wait, and the reward video around minigame 2. Each
 * test builds its objects in the host, moves frames with Host.Step, Host.Run and Host.RunUntil,
 * and asserts on the ads' flags and counters and on the statics in GameControll and AdMobManager.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdsTests : RoomTest
{
	[Fact]
	public void AdMobManagerShowsClosesAndDestroysItsAdsAndReportsAClosedRewardVideo()
	{
		AdMobManager ads = Make<AdMobManager>();
		BannerView banner = Get<BannerView>(ads, "bannerView"), rectangle = Get<BannerView>(ads, "rectangleView");
		ads.ShowBanner();
		Assert.True(banner.Shown);
		ads.CloseBanner();
		Assert.False(banner.Shown);
		ads.DestroyBanner();
		Assert.True(banner.Destroyed);
		ads.ShowRectangle();
		Assert.True(rectangle.Shown && ads.RectangleBG.activeSelf);
		Assert.Equal(AdPosition.center, rectangle.Position);
		ads.CloseRectangle();
		Assert.False(rectangle.Shown || ads.RectangleBG.activeSelf);

		// The field is read again after showing, so the test expects it to hold a loaded
		// interstitial afterwards, whether it is the same object or a new one.
		InterstitialAd first = Get<InterstitialAd>(ads, "interstitial");
		ads.show_Interstitial();
		Assert.Equal(1, first.ShowCount);
		Assert.True(Get<InterstitialAd>(ads, "interstitial").IsLoaded());

		Assert.True(ads.RewardVideo_IsLoaded());
		// No frame is stepped between Show and the asserts, so the closed flag and a loaded video
		// must both be in place as soon as Show returns.
		AdMobManager.RewardVideoAd.Show();
		Assert.True(AdMobManager.is_RewardAdClosed);
		Assert.True(ads.RewardVideo_IsLoaded());

		AdmobMediation mediation = Make<AdmobMediation>();
		mediation.BannerOn();
		mediation.BannerOff();
		// Mediation is checked only by asking AndroidDevice whether BannerOn and BannerOff were
		// called.
		Assert.True(AndroidDevice.Called("BannerOn") && AndroidDevice.Called("BannerOff"));
	}

	[Fact]
	public void RoomAdButtonAppearsWhenTheWaitIsOverAndShowsTheRewardVideoAfterReconnecting()
	{
		OpenRoom();
		// The button is checked only after the room reports a successful connection.
		Assert.True(Host.RunUntil(() => GameControll.is_success_connecting));
		SPController sp = Room.Part<SPController>();
		GameObject button = Get<GameObject>(sp, "Ads_Button_obj");
		// One frame after connecting, the button shows while Ads_wt is 0. Setting a wait of 100
		// hides it on the next frame, so the button follows Ads_wt each frame.
		Host.Step();
		Assert.True(button.activeSelf);
		GameControll.Ads_wt = 100f;
		Host.Step();
		Assert.False(button.activeSelf);

		// The video is kept before the button is pressed so that the count of the ad actually
		// shown can be read, even if the static is replaced afterwards.
		GameControll.Ads_wt = 0f;
		RewardedAd video = AdMobManager.RewardVideoAd;
		sp.Ads_button();
		Assert.True(Host.RunUntil(() => AdMobManager.is_RewardAdClosed));
		Assert.Equal(1, video.ShowCount);
		Host.Step();
		Assert.False(button.activeSelf);
		// The reloaded wait must lie between Ads_wt_def minus 1 and Ads_wt_def. Watching the video
		// therefore restarts the wait at the default and saves it.
		GameControll.Data_Load();
		Assert.InRange(GameControll.Ads_wt, ApkConfig.Ads_wt_def - 1, ApkConfig.Ads_wt_def);
		// Once the restarted wait has run out, the button shows again.
		Assert.True(Host.RunUntil(() => button.activeSelf, 10f, ApkConfig.Ads_wt_def));
	}

	[Fact]
	public void AVideoClosedBeforeTheMinigameDoesNotStartItsRound()
	{
		// The video is shown and closed before the scene loads. Five frames after connecting, the
		// round is still at start, so that earlier close does not count as a reward.
		Make<AdMobManager>();
		AdMobManager.RewardVideoAd.Show();
		Minigames.Register();
		Host.LoadScene("minigame_2");
		Assert.True(Host.RunUntil(() => GameControll.is_success_connecting));
		Host.Run(5);
		Assert.Equal("start", Camera.main.GetComponent<minigame_2_main>().nowState);
	}

	[Fact]
	public void MinigameRewardVideoPausesTheMusicThenStartsTheGameAndLoadsTheNextVideo()
	{
		Minigames.Register();
		GameControll.minigame_isYarikomi = true;
		Host.LoadScene("minigame_2");
		// Loading the scene must configure AdColony with this app id and a reward ad with the
		// minigame unit id.
		Assert.Equal("YOUR_ADCOLONY_APP_ID", AdColony.AppId);
		RewardedAd video = AdMobManager.RewardVideoAd;
		Assert.Equal("reward-mini", video.AdUnitId);
		Assert.True(Host.RunUntil(() => GameControll.is_success_connecting));
		SPControll_mini mini = Object.FindObjectOfType<SPControll_mini>();
		Host.Step();
		Assert.True(Get<GameObject>(mini, "Ads_Button_obj").activeSelf);

		mini.Ads_button();
		Assert.True(Host.RunUntil(() => video.ShowCount == 1));
		// Once the video has been shown once, the minigame music source's volume must equal the
		// BGM_Volume setting.
		Assert.Equal(GameControll.BGM_Volume, Get<AudioSource>(Object.FindObjectOfType<MinigameBGM>(), "AudioSource").volume);
		Assert.True(Host.RunUntil(() => Camera.main.GetComponent<minigame_2_main>().nowState != "start"));
		// After the reward, the manager must hold a new, loaded video in place of the one shown.
		Assert.NotSame(video, AdMobManager.RewardVideoAd);
		Assert.True(AdMobManager.RewardVideoAd.IsLoaded());
	}
}
