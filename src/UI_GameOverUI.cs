/*
 * Shows the level-failed panel. It slides in from above, charges one energy, and lists the score
 * or per-target progress of the level being played. Its home and restart buttons either leave for
 * the level map or reload the current scene, with restart routed to the energy store when energy
 * is zero. Update keeps the energy count and refill timer current while the panel exists. Show and
 * Hide are static and act through the single instance registered in Awake. The static isShow flag
 * blocks a second Show and lets OnUIFishing deactivate the panel after a hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_GameOverUI : MonoBehaviour {
	static UI_GameOverUI _inter = null;
	public static UI_GameOverUI inter{ get{ return _inter;} }

	private static bool isShow;
	
	public UILabel gameScoreLabel;
	public UILabel levelLabel;
	public UILabel targetScoreLabel;
	public UILabel energyLabel;
	public UILabel energyCountLabel;
	public UISlider totalSlider;
	public UILabel totalLabel;
	public TweenPosition tweenPosition;
	public GameObject background;

	public UI_GameUI_TargetItemUI targetIcon;
	public GameObject targetIconRoot;

	public UIEventListener homeButton;
	public UIEventListener restartButton;

	public List<TweenScale> targetIconTweenScales = new List<TweenScale> ();

	Vector3 hidePosition = new Vector3 (0, 2000, 0);
	Vector3 showPosition = Vector3.zero;

	void Awake ()
	{
		_inter = this;

		isShow = false;
		if (isShow) {
			transform.localPosition = showPosition;
			background.SetActive (true);
			isShow = false;
		} else {
			// The else branch always runs here, so the panel is parked at y = 2000 with the
			// background off. Hide then resets isShow to false.
			transform.localPosition = hidePosition;
			background.SetActive (false);
			isShow = true;
		}

		homeButton.onClick += homeButton_OnClick;
		restartButton.onClick += restartButton_OnClick;
	
		Hide ();


	}
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		energyCountLabel.text = PlayerDataManger.inter.energy.ToString ();
		if (PlayerDataManger.inter.energy == PlayerDataManger.maxEnergy) {
			energyLabel.text = "Full";
		
		} else {
			// Shows the time left until the next energy point: the refill interval minus the time
			// since the last refill, formatted by TimeString.
			energyLabel.text = Cyvotor_GameTool.TimeString (PlayerDataManger.getEnergyTime - TimeManger.inter.getLastEnergyTimeSpace);
		}
	}




	void homeButton_OnClick (GameObject go)
	{

		UI_LoadingUI.LoadLevel ("Level");
	}

	void restartButton_OnClick (GameObject go)
	{
		if (PlayerDataManger.inter.energy <= 0) {
			UI_StoreUI.ShowPage (UI_StoreUI.StorePage.EnergyPage);
			UI_StoreUI.Show ();
			return;
		}
			
		// With energy left, the scene currently loaded is reloaded to retry the level.
		UI_LoadingUI.LoadLevel (Application.loadedLevelName);

	}



	public static void Show ()
	{

		// Guards against a second Show, which would otherwise deduct energy twice.
		if (isShow) {
			return;
		}

		// Failing costs one energy, saved at once.
		PlayerDataManger.inter.energy--;
		PlayerDataManger.inter.Save ();

		inter.gameObject.SetActive (true);

		// Slides from y = 2000 down to the local origin.
		inter.tweenPosition.from = inter.hidePosition;
		inter.tweenPosition.to = inter.showPosition;
		inter.tweenPosition.ResetToPlay ();
	
		inter.background.SetActive (true);
		inter.levelLabel.text = "Level:" + (GameManger.getGameLevel.levelID + 1);
		inter.gameScoreLabel.text = "Score:" + GameManger.gamingData.getGameScore;
	
		AudionManger.inter.StopMusice ();
		AudionManger.inter.Play ("failsound");

		inter.totalSlider.gameObject.SetActive (false);
		switch (GameManger.getGameLevel.passType) {
		case GameLevelPassType.Score:
		case GameLevelPassType.ScoreAndStepRunOut:
			inter.targetIconRoot.SetActive (false);
			inter.targetScoreLabel.gameObject.SetActive (true);
			inter.targetScoreLabel.text = "TARGET:" + GameManger.getGameLevel.starScores [0];
			break;
		case GameLevelPassType.PopItem:
		case GameLevelPassType.PopItemTotal:
		
			if (GameManger.getGameLevel.passType == GameLevelPassType.PopItemTotal) {
				inter.totalSlider.gameObject.SetActive (true);
				inter.totalLabel.text = GameManger.gamingData.getCurItemTotal + "/" + GameManger.gamingData.getNeedItemTotal;
				// The multiplication by 1.0f forces float division, so 6 collected of 10 needed
				// sets the slider to 0.6 rather than 0.
				inter.totalSlider.value = GameManger.gamingData.getCurItemTotal * 1.0f / GameManger.gamingData.getNeedItemTotal;
			}
			inter.targetIconRoot.SetActive (true);
			inter.targetScoreLabel.gameObject.SetActive (false);
		
			for (int i = 0; i < GameManger.getGameLevel.levelTargetCount; i++) {
				GameLevel.LevelTarget curTarget = GameManger.gamingData.GetGamingLevelTarget (i);
				Texture2D icon = curTarget.targetItem.GetUIShowTexture ();
				
				GameObject newTarget = null;
				if (i < inter.targetIconTweenScales.Count) {
					newTarget = inter.targetIconTweenScales [i].gameObject;

					newTarget.SetActive (true);
				
				} else {
					newTarget = NGUITools.AddChild (inter.targetIconRoot, inter.targetIcon.gameObject);
				
					TweenScale ts = newTarget.GetComponent<TweenScale> ();
					ts.enabled = false;
				
					// The first new icon starts when the panel's slide finishes, and each later
					// one starts when the previous icon's scale tween finishes and plays a sound
					// when it is done. This chains the icons after the slide.
					if (i > 0) {
						inter.targetIconTweenScales [i - 1].AddOnFinished (ts.ResetToPlay);
					
						ts.AddOnFinished (ts.GetComponent<UIPlaySound> ().Play);
					} else {
					
						inter.tweenPosition.AddOnFinished (ts.ResetToPlay);
					}
				
					inter.targetIconTweenScales.Add (ts);
				}

				UI_GameUI_TargetItemUI iconUI = newTarget.GetComponent<UI_GameUI_TargetItemUI> ();
				iconUI.SetTargetIcon (icon);



				// The required count comes from the level definition, and the collected count
				// comes from the live gaming data for the same index.
				int needCount = GameManger.getGameLevel.GetLevelTarget (i).targetCount;

				int hasCount = curTarget.targetCount;
				if (GameManger.getGameLevel.passType == GameLevelPassType.PopItem) {
					string label = string.Empty;
					// In PopItem levels, a target short of its count gets a red X (NGUI colour
					// codes) and no compose icon. With 3 of 5 the label is "[ff0000]X[ffffff]3/5",
					// while a met target shows only "5/5" and the compose icon.
					if (hasCount < needCount) {
						label += "[ff0000]X[ffffff]";
						iconUI.HideComposeIcon ();
					} else {
						iconUI.ShowComposeIcon ();
					}
			
					label += "" + hasCount + "/" + needCount;
					
					iconUI.SetLabel (label);
				
				} else {
				
					// PopItemTotal icons show only a red X, since progress is shown on the total
					// slider.
					iconUI.SetLabel ("[ff0000]X");
				}
				
				

				newTarget.transform.localScale = Vector3.zero;
				inter.targetIconTweenScales [i].enabled = false;

			}

			inter.targetIconRoot.GetComponent<UIGrid> ().Reposition ();

			// Shifts the row left by 100 per extra target: three targets give x = -200.
			inter.targetIconRoot.transform.localPosition = new Vector3 ((-(GameManger.getGameLevel.levelTargetCount - 1) * 100), 0, 0);

			break;

		}

		isShow = true;

		ADManger.ShowInterstitial ();

		// Logs the failed level as a one-based number with code 2.
		UMengManger.sendLevelLog (GameManger.getGameLevel.levelID + 1, 2);
	}

	public static void Hide ()
	{


		inter.tweenPosition.from = inter.showPosition;
		inter.tweenPosition.to = inter.hidePosition;
		inter.tweenPosition.ResetToPlay ();
		if (inter.background.activeSelf)
			AudionManger.inter.Play ("PUZZLE_Success_Guitar_1_Fast_Three_Note_Climb_Dry_stereo");
		// Unlike the pre-level panel, the background is switched off immediately rather than after
		// the tween.
		inter.background.SetActive (false);
		for (int i = 0; i < inter.targetIconTweenScales.Count; i++) {
			inter.targetIconTweenScales [i].gameObject.SetActive (false);
		}

		isShow = false;
	}



	public void OnUIFishing ()
	{
		// Deactivates the whole panel only if it is not currently shown, and Show reactivates it
		// with SetActive(true).
		if (!isShow) {
			gameObject.SetActive (false);

		}
	}

}
