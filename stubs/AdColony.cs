// Stand-in for the AdColony SDK (an ad service, not rebuilt): configuration is only kept.
using System;

public static class AdColony
{
	public static Action<bool> OnVideoFinished;
	public static string AppId;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		AppId = appId;
	}
}
