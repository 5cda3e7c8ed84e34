// Stand-in for Unity Ads (UnityEngine.Advertisements): a video is always ready; showing it prints and reports NextResult (Finished unless a test chose otherwise).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// Test hook: the result of the next video only; it goes back to Finished after one Show.
		public static ShowResult NextResult = ShowResult.Finished;

		public static bool IsReady()
		{
			return true;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			ShowResult result = NextResult;
			NextResult = ShowResult.Finished;
			Debug.Log("[Ad] video shown" + (zoneId != null ? " (zone " + zoneId + ")" : "") + ": " + result);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
