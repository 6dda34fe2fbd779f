using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class SNS : MonoBehaviour {
	[SerializeField] public GameObject errorDialog;
	[SerializeField] Text errorDialog_text;
	[SerializeField] public GameObject TwitterDialog;

	/// <summary>
	/// Utage
	/// </summary>
	public bool IsWait;
	public void TwitterDialog_FromUtage(){
		IsWait = true;
		Open_TwitterDialog ();
		StartCoroutine (UtageWait ());
	}
	private IEnumerator UtageWait(){
		if (IsWait) {
			while(TwitterDialog.activeSelf){
				yield return null;
			}
			IsWait = false;
		}
	}


	public void set_TWText(string text){
		twitter_text = text;
	}

	public void Open_TwitterDialog(){
		TwitterDialog.SetActive (true);
	}

	public void Close_TwitterDialog(){
		TwitterDialog.SetActive (false);
	}

	public void Open_errorDialog(string text = "エラーが発生しました。"){
		errorDialog_text.text = text;
		errorDialog.SetActive (true);
	}
	
	public void Close_errorDialog(){
		errorDialog.SetActive (false);
	}

	string twitter_text = string.Empty;
	string url = "http://share.example/link/sp_game.php?id=4969";

	public void Twitter_Button(){
		#if UNITY_ANDROID && !UNITY_EDITOR
		ActionSend(twitter_text+"【脱出　２人きりの部屋】HP→"+url, "text/plain", string.Empty, "com.twitter.android");
		#endif
	}

	public void FaceBook_Button(){
		#if UNITY_ANDROID && !UNITY_EDITOR
		ActionSend(url, "text/plain", string.Empty, "com.facebook.katana");
		#endif
	}

	void ActionSend( string text, string type, string textureUrl, string packageName )
	{

		if( CheckInstalledPackage (packageName)) {
			using (
				var unityClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (
					var activity = unityClass.GetStatic<AndroidJavaObject> ("currentActivity")) {
					using (
						var intent = new AndroidJavaObject ("android.content.Intent")) {
						intent.Call<AndroidJavaObject> ("setAction", "android.intent.action.SEND");
						intent.Call<AndroidJavaObject> ("setType", type);
						if (!string.IsNullOrEmpty (packageName)) {
							intent.Call<AndroidJavaObject> ("setPackage", packageName);
						}
						intent.Call<AndroidJavaObject> ("putExtra", "android.intent.extra.TEXT", text);
						if (!string.IsNullOrEmpty (textureUrl)) {
							var uriClass = new AndroidJavaClass ("android.net.Uri");
							var fileObject = new AndroidJavaObject ("java.io.File", textureUrl);
							var uriObject = uriClass.CallStatic<AndroidJavaObject> ("fromFile", fileObject);
							intent.Call<AndroidJavaObject> ("putExtra", "android.intent.extra.STREAM", uriObject);
						}
						using (
							var createChooserIntent = intent.CallStatic<AndroidJavaObject> ("createChooser", 
							
							intent, string.Empty
						)) {
							createChooserIntent.Call<AndroidJavaObject> ("putExtra", 
							                                              "android.intent.extra.EXTRA_INITIAL_INTENTS", 
							                                              intent);
							activity.Call ("startActivity", createChooserIntent);
						}
					}
				}
			}
		} else {
			if (packageName.Equals ("com.twitter.android")) {
				Open_errorDialog("Twitter公式アプリがインストールされていません。");
			} else if(packageName.Equals ("com.facebook.katana")){
				Open_errorDialog("FaceBook公式アプリがインストールされていません。");
			}
		}
	}
	
	bool CheckInstalledPackage(string packageName) 
	{
		bool isInstalled = false;
		AndroidJNI.AttachCurrentThread ();
		AndroidJNI.PushLocalFrame (0);
		
		try {
			using (AndroidJavaClass ajc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					using (AndroidJavaObject packageManager = activity.Call<AndroidJavaObject> ("getPackageManager")) {
						using (AndroidJavaObject joApplicationInfoList = packageManager.Call<AndroidJavaObject> ("getInstalledApplications", 0)) {
							int applicationSize = joApplicationInfoList.Call<int> ("size");
							for (int index = 0; index < applicationSize; index++) {
								string name = GetPackageName (joApplicationInfoList, index);
								if (!string.IsNullOrEmpty (name)) {
									if (packageName.Equals (name)) {
										isInstalled = true;
										break;
									}
								}
							}
						}
					}
				}
			}
		} catch (System.Exception ex) {
			Debug.Log (ex.Message);
		} finally {
			AndroidJNI.PopLocalFrame (System.IntPtr.Zero);
		}
		return isInstalled;
	}
	
	string GetPackageName(AndroidJavaObject joApplicationInfoList, int index) 
	{
		string packageName = string.Empty;
		AndroidJNI.AttachCurrentThread ();
		AndroidJNI.PushLocalFrame (0);
		try {
			using (AndroidJavaObject joApplicationInfo = joApplicationInfoList.Call<AndroidJavaObject> ("get", index)) {
				packageName = joApplicationInfo.Get<string> ("packageName");
			}
		} catch (System.Exception ex) {
			Debug.Log (ex.Message);
		} finally {
			AndroidJNI.PopLocalFrame (System.IntPtr.Zero);
		}
		return packageName;
	}
}
