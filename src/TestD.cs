/*
 * Logs every keyframe of the assigned tween's position curve, then replaces that curve with a
 * two-key curve from 0 to 1.
 */
using UnityEngine;

public class TestD : MonoBehaviour {
	public TweenPosition tweenPosition;
	// Use this for initialization
	void Start () {
		for (int i = 0; i < tweenPosition.animationCurve.keys.Length; i++) {
			Keyframe f = tweenPosition.animationCurve.keys[i];
			Debug.Log ("Time:" + f.time + " Value:" + f.value + " InTangent:" + f.inTangent + " OutTangent:" + f.outTangent + " Mode:" + f.tangentMode);
		}
		// Zero tangents at both keys give an eased S-shape rather than a straight line; logging
		// runs first because this overwrites the original keys.
		tweenPosition.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 0f, 0f));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
