/*
 * Title screen controller: Start hooks the start button to load the "Level" scene through the
 * loading UI and the Facebook button to connect, then starts the looping menu track.
 */
using UnityEngine;
using System;

public class StartUI : MonoBehaviour
{
	public UIEventListener startButton;
	public UIEventListener facebookButton;

	DateTime startAppTime;

	void Start ()
	{
		startButton.onClick += startButton_OnClick;
		facebookButton.onClick += facebookButton_OnClick;
		startAppTime = System.DateTime.Now;
		AudionManger.inter.Play ("04 - Sun Will Shine - Loop", true);
	}
	
	void Update ()
	{
		// Checked every frame, so the Facebook button disappears as soon as a login completes.
		if (SA_Singleton<SPFacebook>.Instance.IsLoggedIn) {
			facebookButton.gameObject.SetActive (false);
		}
	}

	void startButton_OnClick (GameObject go)
	{
		UI_LoadingUI.LoadLevel ("Level");
	}
	
	void facebookButton_OnClick (GameObject go)
	{
		FacebookManger.inter.Connect ();
	}
}
