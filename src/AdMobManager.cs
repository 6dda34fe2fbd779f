using UnityEngine;
using System;
using GoogleMobileAds.Api;

/// <summary>
/// AdMob ads: the banner, a medium rectangle over RectangleBG, interstitials and rewarded videos.
/// Unit IDs are set in the inspector; the rewarded video is shared through statics so the
/// minigame scenes can use it too.
/// </summary>
public class AdMobManager : MonoBehaviour
{
	public string Android_Banner;
	public string Android_Rectangle;
	public string Android_Interstitial;
	public string Android_Reward;

	//レクタングル広告の背景（閉じるボタンで非表示）
	public GameObject RectangleBG;

	private BannerView bannerView;
	private BannerView rectangleView;
	private InterstitialAd interstitial;

	public static RewardedAd RewardVideoAd;
	//リワード広告が閉じられたらtrue（AdsScript_miniが拾う）
	public static bool is_RewardAdClosed = false;

	void Awake()
	{
		bannerView = new BannerView(Android_Banner, AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd(new AdRequest.Builder().Build());
		bannerView.Hide();

		rectangleView = new BannerView(Android_Rectangle, AdSize.MediumRectangle, AdPosition.center);
		rectangleView.LoadAd(new AdRequest.Builder().Build());
		rectangleView.Hide();

		RequestInterstitial();
		RequestRewardVideo_static(Android_Reward);
	}

	public void ShowBanner()
	{
		bannerView.Show();
	}

	public void CloseBanner()
	{
		bannerView.Hide();
	}

	public void DestroyBanner()
	{
		bannerView.Destroy();
	}

	public void ShowRectangle()
	{
		RectangleBG.SetActive(true);
		rectangleView.Show();
	}

	//RectangleBGの閉じるボタン
	public void CloseRectangle()
	{
		rectangleView.Hide();
		RectangleBG.SetActive(false);
	}

	void RequestInterstitial()
	{
		interstitial = new InterstitialAd(Android_Interstitial);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public void show_Interstitial()
	{
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
		}
		RequestInterstitial();
	}

	public bool RewardVideo_IsLoaded()
	{
		return RewardVideoAd != null && RewardVideoAd.IsLoaded();
	}

	//閉じた後に次を読み込むID
	static string reward_id;

	public static void RequestRewardVideo_static(string ad_id)
	{
		//前の動画の閉じたフラグは持ち越さない
		is_RewardAdClosed = false;
		reward_id = ad_id;
		RewardVideoAd = new RewardedAd(ad_id);
		RewardVideoAd.OnAdClosed += HandleRewardVideoClosed;
		RewardVideoAd.LoadAd(new AdRequest.Builder().Build());
	}

	static void HandleRewardVideoClosed(object sender, EventArgs args)
	{
		//広告待ち時間開始（セーブしないとタイトルのData_Loadで0に戻る）
		GameControll.Ads_wt = ApkConfig.Ads_wt_def;
		GameControll.Data_Save();
		RequestRewardVideo_static(reward_id);
		is_RewardAdClosed = true;
	}
}
