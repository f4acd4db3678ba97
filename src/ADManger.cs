/*
 * Sets up a bottom-centred AdMob banner, an AdMob interstitial and Unity Ads, and offers static
 * helpers to show or hide them through one persistent shared instance. Init does nothing before a
 * fixed start date or while the device has no network. OnLevelWasLoaded calls Init again on each
 * scene load while no banner exists, so a setup that was skipped earlier can still happen later.
 * The interstitial is requested again after each show and after each close event, so one is
 * normally waiting for the next ShowInterstitial call.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class ADManger : MonoBehaviour
{
    static string androidBanner = "YOUR_ADMOB_ANDROID_BANNER_ID";
    static string androidInterstitial = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
    
    static string iosBanner = "YOUR_ADMOB_IOS_BANNER_ID";
    static string iosInterstitial = "YOUR_ADMOB_IOS_INTERSTITIAL_ID";

    static string unityAdsAndroidID = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    static string unityAdsIosID = "YOUR_UNITY_ADS_IOS_GAME_ID";
    
    /// <summary>
    /// Set by the loaded event and cleared by the opened event.
    /// </summary>
    private bool IsInterstisialsAdReady;

    /// <summary>
    /// Stays null until Init gets past its date and network checks; ADHight, bannerIsShow, Hide and
    /// Show all test for null before using it.
    /// </summary>
    GoogleMobileAdBanner banner1;
    private static ADManger _inter;

    /// <summary>
    /// Init runs only once the device clock has reached this moment; see isShowDate.
    /// </summary>
    static DateTime showDate = new DateTime(2014, 8, 18); //Aug 18 2014

    public static int ADHight
    {
        get
        {
            if (ADManger.inter.banner1 == null)
            {
                return 0;
            }
            if(ADManger.inter.banner1.IsOnScreen == false)
            {
                return 0;
            }
            // Rescales the banner height to a 1920-high reference screen, multiplying before
            // dividing to keep integer precision: a 150-high banner on a 1080-high screen gives
            // 150 * 1920 / 1080 = 266, truncated.
            int height = ADManger.inter.banner1.height * 1920 / Screen.height;
            return height;
        }
    }

    public bool bannerIsShow   
    {
        get {
            return banner1 != null && banner1.IsOnScreen;
        }
    }

    public static string getAdmobBannerId
    {
        get
        {
            string platformAdmobBannerId = string.Empty;
            // An iPhone player gets the iOS ID, and every other platform, including the editor,
            // gets the Android ID.
            platformAdmobBannerId = Application.platform == RuntimePlatform.IPhonePlayer ? iosBanner : androidBanner;
            return platformAdmobBannerId;
        }
    }

    public static ADManger inter
    {
        get
        {
            // The first access creates a new GameObject with this component and marks it
            // DontDestroyOnLoad, so the instance and its banner survive scene changes. Only this
            // getter assigns _inter, so an ADManger placed in a scene by hand is never the one
            // returned here.
            if(_inter == null)
            {
                GameObject obj = new GameObject();
                obj.AddComponent<ADManger>();
                DontDestroyOnLoad(obj);
                _inter = obj.GetComponent<ADManger>();
            }
            return _inter;
        }
    }

    public void Init()
    {
        // Returning here leaves banner1 null, so OnLevelWasLoaded will try Init again on the next
        // scene load.
        if (isShowDate == false)
        {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Not Reachable");
            return;
        }

        Debug.Log("InitAD");
        GoogleMobileAd.Init();
        GoogleMobileAd.SetBannersUnitID(androidBanner, iosBanner, string.Empty);
        GoogleMobileAd.SetInterstisialsUnitID(androidInterstitial, iosInterstitial, string.Empty);
        GoogleMobileAd.AddTestDevice("YOUR_TEST_DEVICE_ID");
        // These handlers are added every time Init gets this far. Init runs again only while
        // banner1 is null.
        GoogleMobileAd.controller.OnInterstitialLoaded += OnInterstisialsLoaded;
        GoogleMobileAd.controller.OnInterstitialOpened += OnInterstisialsOpen;
        GoogleMobileAd.controller.OnInterstitialClosed += OnInterstitialClosed;

        // Once the banner exists, OnLevelWasLoaded stops calling Init.
        banner1 = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);

        GoogleMobileAd.LoadInterstitialAd();

        // The Unity Ads ID starts as iOS and switches only on Android. This is the reverse of the
        // default used by getAdmobBannerId.
        string platformAdvertisementsID = unityAdsIosID;

        if (Application.platform == RuntimePlatform.Android)
            platformAdvertisementsID = unityAdsAndroidID;

        Advertisement.Initialize(platformAdvertisementsID);
    }

    private void OnLevelWasLoaded()
    {

        if (banner1 == null)
        {
            Init();
        }

    }

    public static void ShowInterstitial()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Not Reachable");
            return;
        }

        // Shows the waiting interstitial and at once requests the next one.
        GoogleMobileAd.ShowInterstitialAd();
        GoogleMobileAd.LoadInterstitialAd();
    }

    public static bool ShowUnityAds()
    {
        return ShowUnityAds(null);
    }

    /// <summary>
    /// With no options, shows the default placement if it is ready. With options, shows the fixed
    /// rewarded placement, so the callback in options can receive the result. Returns false when
    /// the chosen placement is not ready, and then nothing is shown.
    /// </summary>
    public static bool ShowUnityAds(ShowOptions options)
    {
        if(options == null)
        {
            if(Advertisement.IsReady())
            {
                Advertisement.Show();
                return true;
            }
        }
        else
        {
            string placementId = "rewardedVideo";
            if (Advertisement.IsReady(placementId))
            {
                Advertisement.Show(placementId, options);
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Both Hide and Show go through inter, so calling them creates the manager object if none
    /// exists yet.
    /// </summary>
    public static void Hide()
    {
        if (inter.banner1 != null)
        {
            inter.banner1.Hide();
        }
    }

    public static void Show()
    {
        if (inter.banner1 != null)
        {
            inter.banner1.Show();
        }
    }

    #region ads event

    private void OnInterstisialsLoaded()
    {
        IsInterstisialsAdReady = true;
    }

    void OnInterstisialsOpen()
    {
        IsInterstisialsAdReady = false;
    }

    void OnInterstitialClosed()
    {
        // Requests the next interstitial as soon as the current one closes.
        GoogleMobileAd.LoadInterstitialAd();
    }
    #endregion

    public static bool isShowDate
    {
        get
        {
            DateTime now = DateTime.Now;

            // Compare returns zero or less when showDate is not later than now. The result uses
            // local DateTime.Now, so changing the device clock changes it.
            int compRes = DateTime.Compare(showDate, now);
            if(compRes <= 0)
            {
                Debug.Log("Is Show AD Date.");
                return true;
            }

            return false;
        }
    }
}
