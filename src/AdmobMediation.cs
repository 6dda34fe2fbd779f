/*
 * Forwards banner show and hide requests to the current Android activity, calling its BannerOn or
 * BannerOff method; each call opens the Java handles it needs and disposes them when it is done.
 */
using UnityEngine;

public class AdmobMediation : MonoBehaviour {

	public void BannerOn()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				context.Call("BannerOn", new object[] {});
			}
		}
	}

	public void BannerOff()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				context.Call("BannerOff", new object[] {});
			}
		}
	}
}
