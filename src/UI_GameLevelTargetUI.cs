/*
 * Shows the pre-level panel for a chosen GameLevel: its number, earned stars, prop slots, the pass
 * target and either a proverb or the letter puzzle, then starts the level or sends the player to
 * video rewards. The one scene instance registers itself in Awake, and the static Show and Hide
 * drive it through that instance. Show and Hide each replay the same alpha tween in opposite
 * directions. The static isShow flag lets Update turn the background off once a hide tween has
 * finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_GameLevelTargetUI : MonoBehaviour {
	static UI_GameLevelTargetUI _inter = null;
	public static UI_GameLevelTargetUI inter { get { return _inter; } }

	private static bool isShow;

	public TweenAlpha tweenPosition;
	public GameObject background;
	public UILabel levelLabel;
	public UISprite[] levelStars;
	public UITexture targetIcon;
	public GameObject targetIconRoot;
	public UILabel targetScoreLabel;
	public UIEventListener playButton;
	public UIEventListener closeButton;
	public UILabel showLetterLabel;
	public UILabel authorLabel;
	public UI_ShowPropsInfoUI[] propsInfos;

	public GameObject targetObjUI;
	public GameObject matchObjUI;

	public List<TweenScale> targetIconTweenScales = new List<TweenScale> ();

	private float showAlpha = 1f;
	private float hideAlpha;

	private GameLevel showLevel;

	void Awake ()
	{
		_inter = this;

		// The flag is forced false, so the else branch always runs: the background starts inactive
		// and isShow starts true until Start calls Hide.
		isShow = false;
		if (isShow) {
			background.SetActive (true);
			isShow = false;
		} else {
			background.SetActive (false);
			isShow = true;
		}

		// Seeds the icon pool with the template icon itself, so slot 0 of any target list reuses
		// it instead of cloning.
		targetIconTweenScales.Add (targetIcon.GetComponent<TweenScale> ());

		playButton.onClick += PlayButton_OnClick;
		closeButton.onClick += closeButton_OnClick;
	}

	// Use this for initialization
	void Start ()
	{
		Hide ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Once hidden and the fade tween has stopped, the background is switched off; during a
		// fade-out it stays active so the fade stays visible.
		if (!isShow) {
			if (!tweenPosition.enabled) {
				
				inter.background.SetActive (false);
			
			}
		}
		inter.background.transform.position = Vector3.zero;
	}

	void PlayButton_OnClick (GameObject go)
	{
		// Entry is allowed with at least one energy, or with none if the level is not
		// energy-restricted. Otherwise the video rewards panel opens instead.
		if (PlayerDataManger.inter.energy > 0 || (!showLevel.isEnergyRestricted)) {
			GameManger.SetGameLevel (showLevel);
			UI_LoadingUI.LoadLevel ("Game");
		} else {
			UI_VideoRewardsUI.Show ();
		}
	}

	void closeButton_OnClick (GameObject go)
	{
		Hide ();
	}



	public static void Show (GameLevel level)
	{

		// Fades from hideAlpha (default 0) to showAlpha (1).
		inter.tweenPosition.from = inter.hideAlpha;
		inter.tweenPosition.to = inter.showAlpha;
		inter.tweenPosition.ResetToPlay ();

		inter.background.SetActive (true);

		inter.showLevel = level;

		// levelID is zero-based, so levelID 0 is shown as "Level:1".
		inter.levelLabel.text = "Level:" + (level.levelID + 1);

		AudionManger.inter.Play ("PUZZLE_Success_Harp_Three_Note_Fast_Wet_stereo");

		for (int i = 0; i < inter.levelStars.Length; i++) {
			// Stars below starCount turn gold and the rest silver; with three stars and starCount
			// 2 this gives gold, gold, silver.
			if (i < level.starCount) {
				inter.levelStars [i].spriteName = "star_gold";
			} else {
				inter.levelStars [i].spriteName = "star_silver";
			}
		}

		for (int i = 0; i < inter.propsInfos.Length; i++) {
			// Each prop info slot gets the level's prop data for the same index.
			inter.propsInfos [i].SetPropsData (level.GetUsePropsData (i));
		}

		#region 设置关卡目标信息

		switch (level.passType) {
		case GameLevelPassType.Score:
		case GameLevelPassType.ScoreAndStepRunOut:


			inter.targetIconRoot.SetActive (false);
			inter.targetScoreLabel.gameObject.SetActive (true);
			// Score levels show the first star threshold as the target.
			inter.targetScoreLabel.text = "TARGET:" + level.starScores [0];
			break;
		case GameLevelPassType.PopItem:
		case GameLevelPassType.PopItemTotal:
		case GameLevelPassType.Letter:
			
			if (level.levelTargetCount > 0) {
				
				inter.targetObjUI.SetActive (true);
				inter.matchObjUI.SetActive (false);
				


				inter.targetIconRoot.SetActive (true);
				inter.targetScoreLabel.gameObject.SetActive (false);

				for (int i = 0; i < level.levelTargetCount; i++) {
				
					Texture2D icon = level.GetLevelTarget (i).targetItem.GetUIShowTexture ();
					GameObject newTarget = null;
					// Pooled icons are reused for the first slots, and further ones are cloned
					// from the template under the target root.
					if (i < inter.targetIconTweenScales.Count) {
						newTarget = inter.targetIconTweenScales [i].gameObject;

						newTarget.SetActive (true);
					
					} else {
						newTarget = NGUITools.AddChild (inter.targetIconRoot, inter.targetIcon.gameObject);
					
						TweenScale ts = newTarget.GetComponent<TweenScale> ();
						ts.enabled = false;
					
						// From the second clone on, the previous icon's scale tween starts this
						// one when it finishes, and this one plays its sound when done, so the
						// icons pop in one after another.
						if (i > 0) {
							ts.onFinished.Clear ();
							inter.targetIconTweenScales [i - 1].AddOnFinished (ts.ResetToPlay);
							
							ts.AddOnFinished (ts.GetComponent<UIPlaySound> ().Play);
						
							inter.targetIconTweenScales.Add (ts);
						}
					
					}
				
					UITexture targetTexture = newTarget.GetComponent<UITexture> ();
					targetTexture.mainTexture = icon;
					// Icons start at zero scale with their tween disabled, so they stay invisible
					// until the chained tweens play them.
					newTarget.transform.localScale = Vector3.zero;
					inter.targetIconTweenScales [i].enabled = false;
				
				}

			

				inter.targetIconRoot.GetComponent<UIGrid> ().Reposition ();
			
			} else {
				// With no targets, the match UI is shown instead of the target row.
				inter.targetObjUI.SetActive (false);
				inter.matchObjUI.SetActive (true);
			
			}
			break;

		}

		#endregion

		#region 显示箴言
		// Needs a UI_GameUI_LetterUI on the same GameObject.
		UI_GameUI_LetterUI gameUILetterUI = inter.GetComponent<UI_GameUI_LetterUI> ();

		// A level passed with at least one star shows the proverb text and author. Otherwise the
		// letter UI shows the level's target letter.
		if (level.isPass && level.starCount > 0) {
			
			gameUILetterUI.letterRoot.SetActive (false);
			inter.showLetterLabel.gameObject.SetActive (true);
			inter.showLetterLabel.text = level.levelShowLetter;
			
			inter.authorLabel.text = level.proverbAuthor;
		
		} else {
		
			gameUILetterUI.letterRoot.SetActive (true);
			gameUILetterUI.Show (level.levelTargetLetter);
			inter.showLetterLabel.gameObject.SetActive (false);
		
		}

		#endregion

		isShow = true;

	}

	public static void Hide ()
	{
		inter.tweenPosition.from = inter.showAlpha;
		inter.tweenPosition.to = inter.hideAlpha;
		inter.tweenPosition.ResetToPlay ();
		// Every pooled icon is deactivated, so the next Show reactivates only as many as it needs.
		for (int i = 0; i < inter.targetIconTweenScales.Count; i++) {
			inter.targetIconTweenScales [i].gameObject.SetActive (false);
		}

		// The close sound plays only if the panel was visible.
		if (inter.background.activeSelf)
			AudionManger.inter.Play ("PUZZLE_Success_Guitar_1_Fast_Three_Note_Climb_Dry_stereo");
		isShow = false;
	}


}
