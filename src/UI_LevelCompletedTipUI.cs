/*
 * A single "level completed" tip. Awake registers the instance and hides it. The static Show
 * activates it, stops the music, plays "uiReward" and replays its TweenPosition.
 */
using UnityEngine;

public class UI_LevelCompletedTipUI : MonoBehaviour
{
	private static UI_LevelCompletedTipUI _inter;
	public static UI_LevelCompletedTipUI inter{
		get{
			return _inter;
		}
	}

	void Awake(){
		_inter=this;
		Hide();
	}

	void Start ()
	{
	
	}
	

	void Update ()
	{
	
	}

	/// <summary>
	/// Nothing in this class resets isShowed, so only the first Show call has any effect. Show and
	/// Hide both rely on Awake having set the instance.
	/// </summary>
	bool isShowed=false;
	public static void Show(){
		if (inter.isShowed == false) {
			AudionManger.inter.StopMusice();
			AudionManger.inter.Play ("uiReward");

			_inter.gameObject.SetActive (true);
			_inter.gameObject.GetComponent<TweenPosition> ().ResetToPlay ();
			inter.isShowed = true;
		}
	}

	public static void Hide(){
		_inter.gameObject.SetActive (false);
	}
}
