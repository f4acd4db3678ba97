/*
 * Simple setters for the target score label, the current score label and the score bar.
 */
using UnityEngine;

public class UI_GameUI_ScoreTargetUI : MonoBehaviour
{
	public UILabel targetScoreLabel;
	public UILabel curScoreLabel;
	public UISlider scoreBar;

	public void SetTargetLabel(int targetScore){
		targetScoreLabel.text="Score:"+targetScore;
	}

	public void SetCurScoreLabel(int score){
		curScoreLabel.text=score.ToString();
	}

	/// <summary>
	/// The value is passed straight through to the UISlider, which reads it as a 0 to 1 fraction of
	/// the bar.
	/// </summary>
	public void SetScoreBarValue (float v){
		scoreBar.value=v;
	}
}
