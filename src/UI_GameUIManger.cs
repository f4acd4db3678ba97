/*
 * Subscribes to game status and score events on GameManger.inter, then routes each event to a UI
 * reaction: status changes open or hide panels, and score events spawn floating score text. If
 * GameManger.inter is null at Start, nothing is subscribed and only the rearrange panel is
 * prepared.
 */
using UnityEngine;

public class UI_GameUIManger : MonoBehaviour
{

	public GameObject RearrangeItemUI;

	void Start ()
	{
		if (GameManger.inter!=null) {
			GameManger.inter.onGameStatusChange+=OnGameStatusChange;
			GameManger.inter.onShowGameScoreHUD+=OnShowGameScoreHUD;
		}

		// The rearrange panel starts inactive and at zero scale, and stays that way until a
		// RearrangeItem status arrives.
		RearrangeItemUI.SetActive(false);
		RearrangeItemUI.transform.localScale=Vector3.zero;


	}
	

	void Update ()
	{
	
	}

	void OnGameStatusChange(GameStatus changeGameStatus){
		// Statuses other than the four handled here are ignored.
		switch (changeGameStatus) {
		case GameStatus.RearrangeItem:
			RearrangeItemUI.SetActive(true);
			RearrangeItemUI.GetComponent<TweenScale>().ResetToPlay();
			break;
		case GameStatus.LevelPass:
			UI_LevelPassUI.Show();
			GameUI.inter.gameObject.SetActive(false);
			UI_PopPropUI.inter.gameObject.SetActive(false);
			break;
		case GameStatus.LevelCompose:
			UI_LevelCompletedTipUI.Show();
			break;
		case GameStatus.LevelLose:
			UI_GameOver_AddStepUI.Show();
			break;
		}
	}

	void OnShowGameScoreHUD(int score,Vector3 showPosition){
		ScoreHUDRoot.inter.Show(score.ToString(),showPosition);
	}
}
