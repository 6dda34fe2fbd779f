/*
 * Runs rewarded video ads in a minigame scene through the static AdMobManager. Awake loads an ad
 * unless SP is infinite, and show_RewardVideo either shows a loaded ad after pausing the BGM or
 * requests a new load. Update watches AdMobManager's close flag, applies the reward through
 * SPController and then loads the next ad.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class AdsScript_mini : MonoBehaviour
{
	[SerializeField] private SPControll_mini SPController;
	private AdRequest request;
	[SerializeField] private MinigameBGM MinigameBGM;

	public string Android_Reward;
	public string ios_Reward;

	void Awake()
	{
		if (!GameControll.SP_Inf)
		{
			AdColony.OnVideoFinished = OnVideoFinished;
			AdColony.Configure("1.0","YOUR_ADCOLONY_APP_ID", new string[]{ "YOUR_ADCOLONY_ZONE_ID"});

			//広告読み込み（ロード）
			RequestRewardVideo();
		}
	}

	void Update()
	{
		if( AdMobManager.is_RewardAdClosed)
		{
			// Clearing the shared flag straight away means each close starts the reward coroutine
			// only once.
			AdMobManager.is_RewardAdClosed = false;
			StartCoroutine(RewardClosed_mini());
		}
	}
	
	public void show_Ads()
	{
	}

	public void OnVideoFinished(bool ad_was_shown)
	{
		Debug.Log("AdColony_OnVideoFinished : "+ad_was_shown);
	}

	
	public bool RewardVideo_IsLoaded()
	{
		if( AdMobManager.RewardVideoAd != null )
		{
			return AdMobManager.RewardVideoAd.IsLoaded();
		}
		return false;
	}
	
	public void show_RewardVideo()
	{
		if (AdMobManager.RewardVideoAd != null && !GameControll.SP_Inf)
		{
			if (AdMobManager.RewardVideoAd.IsLoaded())
			{
				StartCoroutine(show_RewardVideo_cor());
			}
			else
			{
				RequestRewardVideo();
			}
		}
	}
	/// <summary>
	/// The BGM is paused, then two frames pass before the ad is shown.
	/// </summary>
	IEnumerator show_RewardVideo_cor()
	{
		MinigameBGM.PauseBGM();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		AdMobManager.RewardVideoAd.Show();
	}
	public void RequestRewardVideo()
	{
		string ad_id=Android_Reward;
		AdMobManager.RequestRewardVideo_static(ad_id);
	}
	/// <summary>
	/// Two frames after the close, spends SP_use through SPController when one is assigned, then
	/// loads the next video.
	/// </summary>
	IEnumerator RewardClosed_mini()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if (SPController != null)
		{
			SPController.useSP(SPController.SP_use);
		}
		RequestRewardVideo();
	}
}
