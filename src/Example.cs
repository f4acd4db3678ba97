/*
 * Starts an analytics session with logging on in Start, then draws two buttons every OnGUI pass
 * that report the start and finish of the same level name.
 */
using UnityEngine;


public class Example : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Umeng.Analytics.StartWithAppKeyAndChannelId("app key", "App Store");
        Umeng.Analytics.SetLogEnabled(true);
    }
	
    void OnGUI()
    {
        // Rect is x, y, width, height in screen pixels; GUI.Button returns true only on the frame
        // it is clicked.
        if (GUI.Button(new Rect(150, 100, 500, 100), "StartLevel"))
        {
            Umeng.GA.StartLevel("your level name");
        }

        if (GUI.Button(new Rect(150, 300, 500, 100), "FinishLevel"))
        {
            Umeng.GA.FinishLevel("your level name");
        }
    }
}
