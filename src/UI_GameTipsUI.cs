/*
 * Drives the level's tip sequence from game events. If the level has tip info, it clones that
 * prefab under this object and subscribes to step and status changes; otherwise it disables
 * itself. The object starts inactive, appears on StartGame, and shows the current tip only during
 * Gaming. A step change of -1 finishes the current tip, and each frame the tip follows itemUI's
 * local position.
 */
using UnityEngine;

public class UI_GameTipsUI : MonoBehaviour {

	public UI_GameTipsInfo gameTipsInfo;

	public Transform itemUI;

	GameStatus curGameStatus;
	void Start () {
		if(GameManger.getGameLevel.getGameTipInfo != null)
		{
			GameManger.inter.onGameStepChange += OnGameStepChange;
			GameManger.inter.onGameStatusChange += OnGameStatusChange;
			GameObject newObject = NGUITools.AddChild(gameObject, GameManger.getGameLevel.getGameTipInfo.gameObject);
			gameTipsInfo = newObject.GetComponent<UI_GameTipsInfo>();
		}else
		{
			enabled = false;
		}
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		gameTipsInfo.transform.localPosition = itemUI.localPosition;
	}
	void OnGameStepChange(int changeStep)
	{
		if(gameTipsInfo.isShowed)
		{
			return;
		}
		if(changeStep == -1)
		{
			gameTipsInfo.HideCurGameTip();
			gameTipsInfo.OnFinsingStep();
		}
	}
	void OnGameStatusChange(GameStatus changeGameStatus)
	{
		if(changeGameStatus == GameStatus.StartGame)
		{
			gameObject.SetActive(true);
		}
		if(changeGameStatus == GameStatus.Gaming)
		{
			gameTipsInfo.ShowCurGameTip();
		}else if(curGameStatus == GameStatus.Gaming)
		{
			gameTipsInfo.HideCurGameTip();
		}
		curGameStatus = changeGameStatus;
	}
}
