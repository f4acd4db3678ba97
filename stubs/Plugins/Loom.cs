// Stand-in for the Loom threading helper: RunAsync runs on a worker thread, QueueOnMainThread on the next frame.
using System;
using System.Threading;

public static class Loom
{
	public static void RunAsync(Action a)
	{
		new Thread(() => a()) { IsBackground = true }.Start();
	}

	public static void QueueOnMainThread(Action action)
	{
		UnityEngine.Player.Later(action);
	}
}
