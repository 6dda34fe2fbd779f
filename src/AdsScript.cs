using UnityEngine;

/// <summary>
/// Shows the rewarded video that AdMobManager has loaded.
/// </summary>
public class AdsScript : MonoBehaviour
{
	public void show_Ads()
	{
		if (AdMobManager.RewardVideoAd != null && AdMobManager.RewardVideoAd.IsLoaded())
		{
			AdMobManager.RewardVideoAd.Show();
		}
	}
}
