/*
 * Implements a two-press Escape exit. The first press shows the panel and starts a timer, and a
 * second press while it is shown quits the application. After one second the panel eases toward
 * transparent at a rate of 3 per second. Once it drops below 0.02 it snaps to 0 and the next
 * Escape starts over.
 */
using System.Diagnostics;
using UnityEngine;
/// <summary>
/// 游戏内的Esc返回
/// </summary>
public class UI_EscapeQuitUI : MonoBehaviour {

    private UIPanel uiPanel;

    private float time;
    private bool show;

    void Awake()
    {
        uiPanel = GetComponent<UIPanel>();

        uiPanel.alpha = 0;
    }

    
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	    if(Input.GetKeyDown(KeyCode.Escape))
	    {
            if (!show)
            {
                show = true;
                uiPanel.alpha = 1;

                time = Time.time;
            }
            else//退出游戏
            {
                Application.Quit();
                UnityEngine.Debug.Log("Quit the game!");
            }
        }

        if (show == true && Time.time - time > 1)
        {
            uiPanel.alpha += (0 - uiPanel.alpha) * Time.deltaTime * 3;

            if(uiPanel.alpha < 0.02f)
            {
                uiPanel.alpha = 0;
                show = false;
            }
        }
	}
}
