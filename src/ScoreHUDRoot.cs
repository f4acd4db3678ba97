/*
 * Pools floating score labels cloned from scoreLabel, under a scene singleton set in Awake. Show
 * takes the first hidden label that is inactive or already at the target spot, or clones a new
 * one. It then replays its TweenScale 40 units above the given position and moves it to the shown
 * list. Update hides labels whose TweenScale has become disabled and returns them to the hidden
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreHUDRoot : MonoBehaviour
{
		private static ScoreHUDRoot _inter;
		public UILabel scoreLabel;
		List<UILabel> hideLabelList = new List<UILabel> ();
		List<UILabel> showLabelList = new List <UILabel> ();

		public static ScoreHUDRoot inter {
				get {
						return _inter;
				}
		}

		void Awake ()
		{
				_inter = this;
		}

		// Use this for initialization
		void Start ()
		{
				hideLabelList.Add (scoreLabel);
				scoreLabel.gameObject.SetActive (false);
		}
	
		// Update is called once per frame
		void Update ()
		{
				// Iterates backwards because labels are removed from showLabelList inside the
				// loop.
				for (int i = showLabelList.Count - 1; i >= 0; i--) {
						UILabel hideLabel = showLabelList [i];
						if (hideLabel.GetComponent<TweenScale> ().enabled == false) {
								hideLabel.gameObject.SetActive (false);
								showLabelList.Remove (hideLabel);
								hideLabelList.Add (hideLabel);
						}
				}
		}

		public UILabel Show (string showText, Vector3 showPosition)
		{
				UILabel ret = null;
				Vector3 labelShowPosition = showPosition + Vector3.up * 40;
				for (int i = 0; i < hideLabelList.Count; i++) {
						UILabel hideLabel = hideLabelList [i];
						if (hideLabel.gameObject.activeSelf == false || labelShowPosition == hideLabel.transform.localPosition) {
								ret = hideLabel;
								if (hideLabel.gameObject.activeSelf == false) {
										hideLabel.gameObject.SetActive (true);
								}
								break;
						}
				}
				if (ret == null) {
						ret = NGUITools.AddChild (gameObject, scoreLabel.gameObject).GetComponent<UILabel> ();
				}
				ret.text = showText;
				ret.GetComponent<TweenScale> ().ResetToPlay ();
				ret.transform.localPosition = labelShowPosition;
				// For a freshly cloned label this Remove finds nothing, which is harmless.
				hideLabelList.Remove (ret);
				showLabelList.Add (ret);
				return ret;
		}

		/// <summary>
		/// Replays a label the caller already holds, in place, without touching either pool list.
		/// </summary>
		public void LabelShow (string showText, Vector3 showPosition, UILabel thisLabel)
		{
				Vector3 labelShowPosition = showPosition + Vector3.up * 40; 
				thisLabel.text = showText;
				thisLabel.GetComponent<TweenScale> ().ResetToPlay ();
				thisLabel.transform.localPosition = labelShowPosition;
		}
}
