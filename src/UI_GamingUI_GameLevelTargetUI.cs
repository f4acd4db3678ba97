/*
 * A pre-game banner showing the level goal, built in Start according to
 * GameManger.getGameLevel.passType: a target score, per-item targets with counts, or a combined
 * total across item types. It is parked at y = 2000. Once UI_LoadingUI.getIsHide turns true,
 * Update plays its TweenPosition once. When that tween has finished, it sets the game status to
 * StartGame and deactivates itself.
 */
using UnityEngine;

public class UI_GamingUI_GameLevelTargetUI : MonoBehaviour
{
	public GameObject scoreObj;
	public GameObject itemObj;
	public GameObject itemTotalObj;
	[Space(10)]
	public UILabel targetScore;
	public UIGrid itemGrid;
	public UI_GameUI_TargetItemUI targetItemUI;
	public UIGrid itemTotalGrid;
	public UITexture itemTotalTarget;
	public UILabel itemTotalLabel;

	private bool isShowed;
	private TweenPosition tweenPosition;


	void Start ()
	{
		tweenPosition=GetComponent<TweenPosition>();
		// Pass types not listed here leave all three sections in whatever state they already had.
		switch (GameManger.getGameLevel.passType) {
		case GameLevelPassType.Score:
		case GameLevelPassType.ScoreAndStepRunOut:
			scoreObj.SetActive(true);
			itemObj.SetActive(false);
			itemTotalObj.SetActive(false);
			// The target shown is the first entry of starScores.
			targetScore.text="TARGET SCORE:"+GameManger.getGameLevel.starScores[0];
			break;
		case GameLevelPassType.PopItem:
			itemObj.SetActive(true);
			scoreObj.SetActive(false);
			itemTotalObj.SetActive(false);
			for(int i=0;i<GameManger.getGameLevel.levelTargetCount;i++){
				GameLevel.LevelTarget levelTarget=GameManger.getGameLevel.GetLevelTarget(i);
				UI_GameUI_TargetItemUI targetItem=null;
				targetItem=NGUITools.AddChild(itemGrid.gameObject,targetItemUI.gameObject).GetComponent<UI_GameUI_TargetItemUI>();
				targetItem.SetTargetIcon(levelTarget.targetItem.GetUIShowTexture());
				targetItem.SetLabel(levelTarget.targetCount.ToString());
			}
			itemGrid.Reposition();
			// Example: 3 targets give x = -3*84 + 84 = -168, and a single target gives 0.
			itemGrid.transform.localPosition=new Vector3(-GameManger.getGameLevel.levelTargetCount*84+84,itemGrid.transform.localPosition.y,0);
			break;
			case GameLevelPassType.PopItemTotal:
			itemTotalObj.SetActive(true);
			scoreObj.SetActive(false);
			itemObj.SetActive(false);
			for(int i=0;i<GameManger.getGameLevel.levelTargetCount;i++){
				GameLevel.LevelTarget levelTarget=GameManger.getGameLevel.GetLevelTarget(i);
				// The first target reuses itemTotalTarget itself and only later targets are
				// cloned, so N targets give N textures in total.
				UITexture targetItem=itemTotalTarget;
				if(i>0){
					GameObject go=NGUITools.AddChild(itemTotalGrid.gameObject,itemTotalTarget.gameObject);
					targetItem=go.GetComponent<UITexture>();
				}
				targetItem.mainTexture=levelTarget.targetItem.GetUIShowTexture();
			}
			itemTotalLabel.text="TARGET:"+GameManger.getGameLevel.popItemTotal.ToString();
			itemTotalGrid.Reposition();
			itemTotalGrid.transform.localPosition=new Vector3(-GameManger.getGameLevel.levelTargetCount*84+84,itemTotalGrid.transform.localPosition.y,0);
				break;
		}
		transform.localPosition=new Vector3(0,2000,0);
	}
	

	void Update ()
	{
		if (UI_LoadingUI.getIsHide == true & !isShowed) {
			tweenPosition.ResetToPlay();
			isShowed=true;
		}

		// NGUI tweens disable themselves when they finish, so a disabled tween after isShowed
		// means the slide has ended.
		if (isShowed == true && tweenPosition.enabled == false) {
			GameManger.inter.SetGameStatus(GameStatus.StartGame);
			this.gameObject.SetActive(false);
		}



	}


}
