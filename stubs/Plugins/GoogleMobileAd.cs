// Stand-in for Stan's Assets Google Mobile Ad (AdMob): a banner that shows or hides; an interstitial loads on the next frame and opens and closes when shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleMobileAd
{
	static string[] bannersUnitID;
	static string[] interstisialsUnitID;
	static List<string> testDevices = new List<string>();

	public static GoogleMobileAdController controller { get; } = new GoogleMobileAdController();

	public static void Init()
	{
	}

	public static void SetBannersUnitID(string android_unit_id, string ios_unit_id, string wp8_unit_id)
	{
		bannersUnitID = new string[] { android_unit_id, ios_unit_id, wp8_unit_id };
	}

	public static void SetInterstisialsUnitID(string android_unit_id, string ios_unit_id, string wp8_unit_id)
	{
		interstisialsUnitID = new string[] { android_unit_id, ios_unit_id, wp8_unit_id };
	}

	public static void AddTestDevice(string deviceId)
	{
		testDevices.Add(deviceId);
	}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		return new GoogleMobileAdBanner();
	}

	public static void LoadInterstitialAd()
	{
		Player.Later(controller.Loaded);
	}

	public static void ShowInterstitialAd()
	{
		Player.Print("AdMob shows an interstitial");
		controller.OpenAndClose();
	}
}

public class GoogleMobileAdController
{
	public event Action OnInterstitialLoaded;
	public event Action OnInterstitialOpened;
	public event Action OnInterstitialClosed;

	internal void Loaded()
	{
		OnInterstitialLoaded?.Invoke();
	}

	internal void OpenAndClose()
	{
		OnInterstitialOpened?.Invoke();
		OnInterstitialClosed?.Invoke();
	}
}

public class GoogleMobileAdBanner
{
	// A banner is shown once loaded; 150 px is AdMob's 50 dp banner on the 1080 x 1920 screen.
	public bool IsOnScreen { get; private set; } = true;

	public int height
	{
		get { return 150; }
	}

	public void Show()
	{
		IsOnScreen = true;
	}

	public void Hide()
	{
		IsOnScreen = false;
	}
}
