// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialized, unless test code clears `ready`; a shown ad reports Finished on the next frame.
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
		internal static bool ready;

		public static void Initialize(string gameId)
		{
			ready = true;
		}

		public static bool IsReady()
		{
			return ready;
		}

		public static bool IsReady(string placementId)
		{
			return ready;
		}

		public static void Show()
		{
			Show("video", null);
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Player.Print("Unity Ads plays " + placementId);
			if (showOptions != null && showOptions.resultCallback != null)
				Player.Later(() => showOptions.resultCallback(ShowResult.Finished));
		}
	}
}
