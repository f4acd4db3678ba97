/*
 * Tip panel that stays visible only on diamond levels; pressing OK replays its position tween, and
 * once the tween component is no longer enabled, Update deactivates the panel.
 */
using UnityEngine;

public class UI_DiamondLevelTipUI : MonoBehaviour
{
	public UIEventListener okButton;

	bool isHide;
	TweenPosition tweenPosition;

	void Start ()
	{
		tweenPosition = GetComponent<TweenPosition> ();
		okButton.onClick += okButton_OnClick;
		if (GameManger.inter.gameLevel.levelType != GameLevelType.Diamond) {
			gameObject.SetActive (false);
		}
	}

	void Update ()
	{
		if (isHide) {
			if (!tweenPosition.enabled) {	
				gameObject.SetActive (false);
			}
		}
	}

	void okButton_OnClick (GameObject go)
	{
		tweenPosition.ResetToPlay ();
		isHide = true;
	}
}
