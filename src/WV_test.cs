/*
 * Shows a text file from StreamingAssets in a web view overlay. open_wv_button turns on a
 * touch-blocking object and starts open_wv. open_wv creates a WebViewObject, copies the file's
 * text into persistentDataPath and loads that copy as a file URL. close_wv destroys the view and
 * turns the blocker off.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class WV_test : MonoBehaviour {
	private string m_filePath;
	
	public WebViewObject wv;
	
	[SerializeField]
	private GameObject notTouch;

	private bool wv_cor = false;

	public void open_wv_button(string fName){
		notTouch.SetActive(true);
		StartCoroutine(open_wv(fName));
	}


	private IEnumerator open_wv(string fName){
		// An empty name skips everything, so notTouch stays on until close_wv.
		if (!fName.Equals(string.Empty)) {

			wv = new GameObject("WebViewObject").AddComponent<WebViewObject>();
			
			wv.Init(
				(msg) => {
					Debug.Log(msg);
					return;
				}, false
		    	);
			
			// Left 10, top 200, right 10, bottom 30.
			wv.SetMargins(10, 200, 10, 30);
			wv.SetVisibility(true);
			
			//-------------------------------------------------------------------

			string src = System.IO.Path.Combine(Application.streamingAssetsPath, fName);
			string dst = System.IO.Path.Combine(Application.persistentDataPath, fName);

			string result = string.Empty;

			if (src.Contains("://")) {

				var www = new WWW(src);
				yield return www;
				result = www.text;

			}
			else {
				result = System.IO.File.ReadAllText(src);
			}

			System.IO.File.WriteAllText(dst, result);

			// Spaces are percent-encoded to keep the file URL valid.
			wv.LoadURL("file://" + dst.Replace(" ", "%20"));

			
			// Outside Android, defines window.Unity.call on page load; it sends messages by
			// briefly inserting an iframe with a unity: URL.
			if (Application.platform != RuntimePlatform.Android) {

				wv.EvaluateJS(
					@"window.addEventListener('load', function() {" +
					@"	window.Unity = {" +
					@"		call:function(msg) {" +
					@"			var iframe = document.createElement('IFRAME');" +
					@"			iframe.setAttribute('src', 'unity:' + msg);" +
					@"			document.documentElement.appendChild(iframe);" +
					@"			iframe.parentNode.removeChild(iframe);" +
					@"			iframe = null;" +
					@"		}" +
					@"	}}, false);"
					);
			}

		}
	}

	public void close_wv(){

		// wv is null if no view was ever opened.
		if(wv != null){
			Destroy(wv.gameObject);
		}

		notTouch.SetActive(false);

	}


}
