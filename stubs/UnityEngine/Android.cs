// Stand-in for the Android device and the game's native activity (a device, not rebuilt):
// AndroidJavaClass("com.unity3d.player.UnityPlayer") gives an in-memory activity that records each
// call and answers the getters the scripts use. The host answers the native dialogs through
// AndroidDevice; nothing is entitled unless a test's own call grants it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class AndroidDevice
	{
		/// <summary>Every call made on the activity, in order: method name and arguments.</summary>
		public static List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();
		public static List<string> Entitlements = new List<string>();
		public static List<string> InstalledPackages = new List<string>();
		public static bool DialogOpen;
		public static string DialogText = "";
		public static string VersionName = "1.0.0";
		public static string PackageName = "com.example.game";
		internal static AndroidJavaObject activity = new AndroidJavaObject("android.app.Activity");

		public static bool Called(string method) { return Calls.Any(c => c.Key == method); }
		public static object[] LastArgs(string method) { return Calls.Last(c => c.Key == method).Value; }

		internal static void Reset()
		{
			Calls.Clear(); Entitlements.Clear(); InstalledPackages.Clear();
			DialogOpen = false; DialogText = ""; VersionName = "1.0.0";
			activity = new AndroidJavaObject("android.app.Activity");
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		internal Dictionary<string, object> fields = new Dictionary<string, object>();
		internal List<AndroidJavaObject> items = new List<AndroidJavaObject>();

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) { Answer(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return As<T>(Answer(methodName, args)); }
		public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Answer(methodName, args)); }
		public T Get<T>(string fieldName) { return As<T>(fields.TryGetValue(fieldName, out object v) ? v : null); }
		public T GetStatic<T>(string fieldName) { return As<T>(fieldName == "currentActivity" ? AndroidDevice.activity : fieldName == "GET_ACTIVITIES" ? (object)1 : Get<T>(fieldName)); }
		public void Dispose() { }

		static T As<T>(object value) { return value is T t ? t : default(T); }

		object Answer(string method, object[] args)
		{
			if (this == AndroidDevice.activity) AndroidDevice.Calls.Add(new KeyValuePair<string, object[]>(method, args));
			switch (method)
			{
				case "getApplicationContext": return this;
				case "getPackageName": return AndroidDevice.PackageName;
				case "getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
				case "getPackageInfo":
					AndroidJavaObject info = new AndroidJavaObject("android.content.pm.PackageInfo");
					info.fields["versionName"] = AndroidDevice.VersionName;
					return info;
				case "getInstalledApplications":
					AndroidJavaObject list = new AndroidJavaObject("java.util.List");
					foreach (string name in AndroidDevice.InstalledPackages)
					{
						AndroidJavaObject app = new AndroidJavaObject("android.content.pm.ApplicationInfo");
						app.fields["packageName"] = name;
						list.items.Add(app);
					}
					return list;
				case "size": return items.Count;
				case "get": return items[(int)args[0]];
				case "getEntitledItem": return AndroidDevice.Entitlements.ToArray();
				case "get_ison_dialog": return AndroidDevice.DialogOpen;
				case "get_InputStr": return AndroidDevice.DialogText;
				case "inputText": AndroidDevice.DialogOpen = true; return null;
				case "setAction": case "setType": case "setPackage": case "putExtra":
					fields[method == "putExtra" ? (string)args[0] : method] = args[args.Length - 1];
					return this;
				case "createChooser":
					AndroidJavaObject chooser = new AndroidJavaObject("android.content.Intent");
					chooser.fields["intent"] = args[0];
					return chooser;
				default: return null;
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>No JNI here: the frame calls do nothing.</summary>
	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
		public static int PushLocalFrame(int capacity) { return 0; }
		public static IntPtr PopLocalFrame(IntPtr ptr) { return IntPtr.Zero; }
	}
}
