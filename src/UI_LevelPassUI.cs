/*
 * A level-pass results panel reached through static members on one registered instance. Show fills
 * in the level number, letter info, stars and score, slides the panel in from y = 1800, shows an
 * interstitial ad and logs the level. Hide slides the panel back out. The buttons go to the
 * "Level" scene, reload the current scene, or advance to the next level.
 */
using UnityEngine;

public class UI_LevelPassUI : MonoBehaviour {

	private static UI_LevelPassUI inter=null;
	public static bool isShow=false;

	public UILabel levelLabel;
	public UISprite[] stars;
	public UILabel scoreLabel;
	public UISprite awardIcon;
	public UILabel awardLabel;
	public UILabel showLetterInfo;

	public UIEventListener closeButton;
	public UIEventListener restartButton;
	public UIEventListener nextButton;
	public TweenPosition  tweenPosition;


	// Use this for initialization
	void Awake () {
		inter=this;
	}

	void Start(){
		closeButton.onClick+=closeButton_OnClick;
		restartButton.onClick+=restartButton_OnClick;
		nextButton.onClick+=nextButton_OnClick;
		// Hide runs before tweenPosition is taken from GetComponent, so at this point it uses the
		// value already in the field.
		Hide();
		tweenPosition=GetComponent<TweenPosition>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	void closeButton_OnClick(GameObject go){
		UI_LoadingUI.LoadLevel ("Level");
	}

	void restartButton_OnClick(GameObject go){
		UI_LoadingUI.LoadLevel ((Application.loadedLevelName));
	}
	void nextButton_OnClick(GameObject go){
		// A null next level means there is none, so the player is sent back to the "Level" scene.
		GameLevel nextLevel=GameManger.getGameLevel.NextLevel ();
		if (nextLevel != null) {
			GameManger.SetGameLevel (nextLevel);
			UI_LoadingUI.LoadLevel (Application.loadedLevelName);
		} else {
			UI_LoadingUI.LoadLevel ("Level");
		}
	}

	public static void Show(){
		inter.gameObject.SetActive(true);
		// levelID counts from zero, so one is added for display.
		inter.levelLabel.text="LEVEL:"+(GameManger.getGameLevel.levelID+1);
		inter.showLetterInfo.text=GameManger.getGameLevel.levelShowLetter;
		
		AudionManger.inter.StopMusice();
		AudionManger.inter.Play("levelpass");
		
		int curLevelStar=GameManger.gamingData.getCurLevelStar;
		// Example: with 2 stars earned and 3 sprites, stars 0 and 1 are shown at zero scale, and
		// star 0's scale tween finishing starts star 1's; star 2 is hidden.
		for (int i=0; i<inter.stars.Length; i++) {
			if(i<curLevelStar)
			{
				if(i>0)
					inter.stars[i-1].GetComponent<TweenScale>().AddOnFinished(inter.stars[i].GetComponent<TweenScale>().ResetToPlay);
				inter.stars[i].transform.localScale=Vector3.zero;
				inter.stars[i].gameObject.SetActive(true);
			}else{
				inter.stars[i].gameObject.SetActive(false);
			}
		}
		inter.scoreLabel.text="SCORE:"+GameManger.gamingData.getGameScore;

		isShow=true;
		// Slides in from 1800 units above down to the origin. Hide plays the reverse movement.
		inter.tweenPosition.from=new Vector3(0,1800,0);
		inter.tweenPosition.to=Vector3.zero;
		inter.tweenPosition.ResetToPlay ();

		ADManger.ShowInterstitial ();
		UMengManger.sendLevelLog (GameManger.getGameLevel.levelID + 1, 1);
	}

	public static void Hide(){
		isShow=false;
		inter.tweenPosition.from = Vector3.zero;
		inter.tweenPosition.to=new Vector3(0,1800,0);
		inter.tweenPosition.ResetToPlay ();
	}


/// <summary>
/// While the panel is marked shown, this plays the first star's scale tween, which then chains to
/// the other earned stars. When the panel is not shown, it deactivates it.
/// </summary>
public void OnUIFishing(){
	if(isShow){
		if(GameManger.gamingData.getCurLevelStar>0){
			inter.stars[0].GetComponent<TweenScale>().ResetToPlay();
		}
	}else{
		gameObject.SetActive(false);
	}
}

}
