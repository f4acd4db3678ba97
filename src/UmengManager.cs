using UnityEngine;

public class UmengManager : MonoBehaviour {
    private bool isPause = true;

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(transform.gameObject);
        Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
	}

    /// <summary>
    /// Assumes calls alternate: the first pauses, the next resumes, flipping isPause each time.
    /// </summary>
    private void OnApplicationPause()
    {
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
        }
        isPause = !isPause;
    }

    void OnApplicationQuit()
    {
        
        Umeng.Analytics.onKillProcess();
    }
}
