/*
 * Wraps Umeng analytics setup and level events. The inter property creates the single instance on
 * first use, on a new GameObject that is kept across scene loads. Init starts the session with a
 * key and channel that depend on the platform, begins a page for the current scene, and hooks
 * scene load and unload so each scene is recorded as a page. The static sendLevelLog turns a level
 * id and result code into start, finish or fail level events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UMengManger : MonoBehaviour {
    private static UMengManger _inter;
    private string androidID = "YOUR_ANDROID_APP_KEY";
    private string iosID = "YOUR_IOS_APP_KEY";

    public static UMengManger inter {
        get{
            // Lazy creation: the first access builds the GameObject, and later accesses return the
            // cached component.
            if (_inter == null) {
                GameObject go = new GameObject();
                go.AddComponent<UMengManger>();
                DontDestroyOnLoad(go);
                _inter = go.GetComponent<UMengManger>();
            }
            return _inter;
        }
    }

    public void Init() {
        // Any platform other than Android keeps the iOS key and the App Store channel.
        string uid = iosID;
        string channel = "App Store";
        if (Application.platform == RuntimePlatform.Android) {
            uid = androidID;
            channel = "Google Play";
        }
        Umeng.Analytics.StartWithAppKeyAndChannelId(uid, channel);
        Umeng.Analytics.SetCheckDevice(false);
        Umeng.Analytics.SetLogEnabled(false);
        // Any exception in page tracking is swallowed, and any handler that comes after the
        // throwing call is never subscribed.
        try {
        Umeng.Analytics.PageBegin(SceneManager.GetActiveScene().name);

        // Each Init call adds another pair of handlers, so calling it twice records every page
        // twice.
        SceneManager.sceneLoaded += (scene, loadingMode) => {
            Umeng.Analytics.PageBegin(SceneManager.GetActiveScene().name);
        };

        SceneManager.sceneUnloaded += (scene) => {
            Umeng.Analytics.PageEnd(scene.name);
        };
        } catch{};
    }

    /// <summary>
    /// result 0 starts, 1 finishes and 2 fails the level, and any other value is ignored; LevelId 7
    /// with result 2 sends FailLevel for level7.
    /// </summary>
    public static void sendLevelLog(int LevelId, int result) {
        string logName = "level" + LevelId.ToString();
        switch (result) {
            case 0:
                Umeng.GA.StartLevel(logName);
                break;
            case 1:
                Umeng.GA.FinishLevel(logName);
                break;
            case 2:
                Umeng.GA.FailLevel(logName);
                break;
            default:
                break;
        }
    }

    void Update() {
    }
}
