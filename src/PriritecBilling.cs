/*
 * Unlocks SP_Inf by checking purchase entitlements through the current Android activity. The check
 * runs in Start and again in every Update until the flag becomes true. For the priritec build it
 * sets the flag only if the activity's entitled item list contains the expected ID; any other
 * build type sets it directly. requestBilling and requestRestore forward to activity methods by
 * name.
 */
using UnityEngine;

public class PriritecBilling : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Check_BillingItems();
	}

	// Update is called once per frame
	void Update () {
		Check_BillingItems();
	}

	void Check_BillingItems()
	{
		if (!GameControll.SP_Inf)
		{
			//AndroidOnly処理
			if (ApkConfig.apk_type == ApkConfig.ApkType.priritec)
			{
				setDefault_BillingItems();

				//アイテム所持情報取得
				string[] entitled = getEntitledItem();

				// A null list leaves SP_Inf false, so the query repeats on the next frame.
				if (entitled != null)
				{
					foreach (string str in entitled)
					{
						if (str.Equals("kemcoit01050000"))
						{
							GameControll.SP_Inf = true;
						}
					}
				}
			}
			//別アプリなのでSPok
			else
			{
				GameControll.SP_Inf = true;
			}
		}
	}

	void setDefault_BillingItems()
	{

	}

	public void requestBilling()
	{
		using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject joCurrentActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				joCurrentActivity.Call("requestBilling");
			}
		}
	}

	public void requestRestore()
	{
		using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject joCurrentActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				joCurrentActivity.Call("requestRestore");
			}
		}
	}

	/// <summary>
	/// Calls getEntitledItem on Unity's current activity through JNI and returns its string array
	/// as-is; AndroidJavaClass works only on Android.
	/// </summary>
	public string[] getEntitledItem()
	{
		string[] entitledItems=null;

		using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject joCurrentActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				entitledItems = joCurrentActivity.Call<string[]>("getEntitledItem");
			}
		}
		return entitledItems;
	}
}
