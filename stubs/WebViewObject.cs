// Stand-in for the WebViewObject plug-in (a web view, a renderer; not rebuilt): it keeps the page
// it is given and records the scripts it is asked to run.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string Page;
	public bool Visible;
	public List<string> Scripts = new List<string>();
	Action<string> callback;

	public void Init(Action<string> cb = null, bool transparent = false) { callback = cb; }
	public void SetMargins(int left, int top, int right, int bottom) { }
	public void SetVisibility(bool v) { Visible = v; }
	public void LoadURL(string url)
	{
		if (url.StartsWith("file://")) Page = File.ReadAllText(Uri.UnescapeDataString(url.Substring("file://".Length)));
	}
	public void EvaluateJS(string js) { Scripts.Add(js); }
}
