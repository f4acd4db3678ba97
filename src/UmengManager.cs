using UnityEngine;

public class UmengManager : MonoBehaviour {
    private bool isPause = true;

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(transform.gameObject);
        Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
	}

    /// <summary>
    /// Follows the engine's pause status: paused sends onPause, not paused sends onResume.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        isPause = pauseStatus;
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
        }
    }

    void OnApplicationQuit()
    {
        
        Umeng.Analytics.onKillProcess();
    }
}
