/*
 * Offers extra moves after running out: a rewarded video, or 9 diamonds, either of which passes 5
 * to the game's step-change event and resumes play. Closing the offer instead hides it and opens
 * the game-over panel. Show and Hide are static and fade the single instance registered in Awake.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UI_GameOver_AddStepUI : MonoBehaviour {
	public UILabel levelLatbel;

	public TweenAlpha tweenAlpha;

	public UIEventListener watchVideoButton;
	public UIEventListener get3MovesButton;
	public UIEventListener closeButton;

	Vector3 hidePosition = new Vector3 (0, 2000, 0);
	Vector3 showPosition = Vector3.zero;

	static UI_GameOver_AddStepUI _inter = null;

	private bool isGetAddStep = false;

	private bool isWatchAddStep = false;

	private static bool isShow = false;

	public static UI_GameOver_AddStepUI inter{ get{ return _inter;} }


	// Use this for initialization
	void Awake ()
	{
		_inter = this;
	}

	void Start ()
	{
		watchVideoButton.onClick += watchVideoButton_OnClick;
		get3MovesButton.onClick += get3MovesButton_OnClick;

		closeButton.onClick += closeButton_OnClick;

		Hide ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		levelLatbel.text = "LEVEL:" + (GameManger.getGameLevel.levelID + 1);

		// Hides the video button each frame once the player can no longer claim video rewards.
		// Show may turn it back on if an ad is ready.
		if (!PlayerDataManger.inter.canGetVideoReward) {
			watchVideoButton.gameObject.SetActive (false);
		}

	}

	void watchVideoButton_OnClick (GameObject go)
	{
		ShowOptions options = new ShowOptions {
			resultCallback = HandleShowResult
		};
		ADManger.ShowUnityAds (options);
	}

	void get3MovesButton_OnClick (GameObject go)
	{

		// Costs 9 diamonds, saved before the moves are granted. Without enough diamonds the store
		// opens on its diamond page.
		if (PlayerDataManger.inter.diamond >= 9) {
			PlayerDataManger.inter.diamond -= 9;
			PlayerDataManger.inter.Save ();
			Add3Moves ();
		} else {
			UI_StoreUI.Show ();
			UI_StoreUI.ShowPage (UI_StoreUI.StorePage.DiamaondPage);
		}



	}

	void closeButton_OnClick (GameObject go)
	{
		Hide ();
		UI_GameOverUI.Show ();
	}



	void HandleShowResult (ShowResult result)
	{
		switch (result) {
		// Only a finished video counts toward the daily video-moves tally and grants moves.
		// Skipped or failed ads change nothing.
		case ShowResult.Finished:
			PlayerDataManger.inter.playerNewDayData.videoGetMoves++;
			PlayerDataManger.inter.Save ();
			
			Add3Moves ();
			isWatchAddStep = true;
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}



	}

	void Add3Moves ()
	{
		// Passes 5 to the step-change listeners, then sets the status to DropItem so play resumes.
		GameManger.inter.onGameStepChange.Invoke (5);
		GameManger.inter.gameStatus = GameStatus.DropItem;
		Hide ();
		AudionManger.inter.Play ("PUZZLE_Success_Guitar_1_Fast_Three_Note_Climb_Dry_stereo");

		isGetAddStep = true;
	}

	public static void Show ()
	{
		inter.tweenAlpha.from = 0;
		inter.tweenAlpha.to = 1;
		inter.tweenAlpha.ResetToPlay ();
		inter.gameObject.SetActive (true);
		isShow = true;

		// The video button appears only when Unity Ads reports an ad ready.
		inter.watchVideoButton.gameObject.SetActive (Advertisement.IsReady ());
	}

	public static void Hide ()
	{
		inter.tweenAlpha.from = 1;
		inter.tweenAlpha.to = 0;
		inter.tweenAlpha.ResetToPlay ();

		isShow = false;
	}
    
	public void OnUIFishing ()
	{
		// Deactivates the panel only while it is hidden.
		if (!isShow) {
			gameObject.SetActive (false);
		
		}
	}

}
