/*
 * Lazily created, scene-persistent time tracker. Init resets the run counters and calls Load,
 * which reads the last close time and last energy-claim time from PlayerPrefs and flags a new day
 * when the calendar date has changed. Lifecycle callbacks call Load on enable and focus, and Save
 * on pause, disable, destroy and quit. Update counts whole running seconds and records the last
 * frame's duration.
 */
using UnityEngine;
using System;

public class TimeManger : MonoBehaviour
{
	static TimeManger _inter = null;
	public static TimeManger inter {
		get {
			if (_inter == null) {
				GameObject gameObj = new GameObject ();
				_inter = gameObj.AddComponent<TimeManger> ();
				DontDestroyOnLoad (gameObj);
			}
			return _inter;
		}
	}

	static DateTime startAppTime;//记录当前启动的App的时间
	static DateTime lastCloseAppTime;//记录上一次关闭的App的时间
	static DateTime lastGetEnergyTime;//记录上次领取的能量的时间

	public int getLastEnergyTimeSpace {
		get {
			// Whole seconds since the last claim, so a claim made 90.5 s ago yields 90.
			TimeSpan time = new TimeSpan (DateTime.Now.Ticks) - new TimeSpan (lastGetEnergyTime.Ticks);
			return ((int)time.TotalSeconds);
		}
	}
	
	public static void SaveGetEnergyTime (int keepSeconds = 0)
	{
		// Backdates the stored claim by keepSeconds, so SaveGetEnergyTime(30) makes the elapsed
		// time read 30 straight away.
		lastGetEnergyTime = DateTime.Now.AddSeconds (-keepSeconds);
		PlayerPrefs.SetString ("LastGetEnergyTime", lastGetEnergyTime.ToString ());
	}

	static int curRunAppTime;//记录本次App一共运行了多少时间
	float time;
	float fpsTimeNote;
	float _fpsTime;
	public float getFpsTime {
		get {
			return _fpsTime;
		}
	}
	
	static bool _isNewDay;
	public static bool isNewDay {
		get {
			return _isNewDay;

		}
	}

	public void Init ()
	{
		PlayerPrefs.DeleteKey ("LastCloseAppTime");

		time = 0;
		curRunAppTime = 0;
		startAppTime = DateTime.Now;
		Load ();
	}
	void Load ()
	{
		string lastCloseAppTimeStr = PlayerPrefs.GetString ("LastCloseAppTime");
		if (string.IsNullOrEmpty (lastCloseAppTimeStr)) {
			// With no saved value, the current time alone is parsed, which takes today's date, so
			// the date difference is zero and no new day is flagged.
			lastCloseAppTimeStr = DateTime.Now.ToLongTimeString ();
		}
		lastCloseAppTime = DateTime.Parse (lastCloseAppTimeStr);

		TimeSpan time = DateTime.Now.Date - lastCloseAppTime.Date;
		if (time.TotalDays > 0) {
			_isNewDay = true;
		}

		string str = PlayerPrefs.GetString ("LastGetEnergyTime");
		if (string.IsNullOrEmpty (str)) {
			str = DateTime.Now.ToLongTimeString ();
			SaveGetEnergyTime ();
		}
		lastGetEnergyTime = DateTime.Parse (str);
	}
	
	void Save ()
	{
		PlayerPrefs.SetString ("LastCloseAppTime", DateTime.Now.ToString ());
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		// Adds at most one second per frame, counting from the frame that crossed the mark.
		if (Time.time - time >= 1) {
			time = Time.time;
			curRunAppTime++;
		}
		_fpsTime = (Time.time - fpsTimeNote);
		fpsTimeNote = Time.time;
	}
	
	void OnApplicationFocus ()
	{
		Load ();
	}
	
	void OnApplicationPause ()
	{
		Save ();
	}
	
	void OnApplicationQuit ()
	{
		Save ();
	}
	
	void OnEnable ()
	{
		Load ();
	}
	
	void OnDisable ()
	{
		Save ();
	}
	
	void OnDestroy ()
	{
		Save ();
	}
}
