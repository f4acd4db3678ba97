/*
 * Shows a sequence of tip objects one at a time, indexed by curStep. OnFinsingStep advances the
 * index, and after the last step it deactivates the whole tip and sets isShowed.
 */
using UnityEngine;

public class UI_GameTipsInfo : MonoBehaviour {

	public bool isShowed;
	public GameObject[] steps;
	int curStep;

	public void OnFinsingStep()
	{
		curStep ++;
		// For example, with three steps the third call leaves curStep at 3 and ends the tips.
		if(curStep >= steps.Length)
		{
			gameObject.SetActive(false);
			isShowed = true;
		}
	}
	// Use this for initialization
	void Start () {
		ShowGameTip();
	}
	
	void ShowGameTip()
	{
		for(int i = 0; i < steps.Length; i ++)
		{
			if(i == curStep)
			{
				steps[i].gameObject.SetActive(true);
			}else
			{
				steps[i].gameObject.SetActive(false);
			}
		}
	}
	public void ShowCurGameTip()
	{
		if(curStep < steps.Length)
		{
			steps[curStep].gameObject.SetActive(true);
		}
	}
	public void HideCurGameTip()
	{
		if(curStep < steps.Length)
		{
			steps[curStep].gameObject.SetActive(false);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
