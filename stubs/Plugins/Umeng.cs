// Stand-in for the Umeng analytics plugin (Umeng.Analytics, Umeng.GA): every call prints one line to the player's output.
using UnityEngine;

namespace Umeng
{
	public class Analytics
	{
		/// <summary>
		/// Only StartWithAppKeyAndChannelId stores these. onResume prints its key and channel
		/// without storing them, and no call reaches Umeng.
		/// </summary>
		public static string AppKey { get; private set; }
		public static string ChannelId { get; private set; }

		protected static void Log(string call)
		{
			Player.Print("Umeng " + call);
		}

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			AppKey = appKey;
			ChannelId = channelId;
			Log("Analytics.StartWithAppKeyAndChannelId " + appKey + " " + channelId);
		}

		public static void SetCheckDevice(bool value)
		{
			Log("Analytics.SetCheckDevice " + value);
		}

		public static void SetLogEnabled(bool value)
		{
			Log("Analytics.SetLogEnabled " + value);
		}

		public static void PageBegin(string pageName)
		{
			Log("Analytics.PageBegin " + pageName);
		}

		public static void PageEnd(string pageName)
		{
			Log("Analytics.PageEnd " + pageName);
		}

		public static void onResume(string appKey, string channelId)
		{
			Log("Analytics.onResume " + appKey + " " + channelId);
		}

		public static void onPause()
		{
			Log("Analytics.onPause");
		}

		public static void onKillProcess()
		{
			Log("Analytics.onKillProcess");
		}
	}

	public class GA : Analytics
	{
		public static void StartLevel(string level)
		{
			Log("GA.StartLevel " + level);
		}

		public static void FinishLevel(string level)
		{
			Log("GA.FinishLevel " + level);
		}

		public static void FailLevel(string level)
		{
			Log("GA.FailLevel " + level);
		}
	}
}
