// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha): each Update moves along the curve; at the end they stop and run onFinished. ResetToPlay is the game's own addition.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;

	protected abstract void OnUpdate(float value);

	void Sample(float f)
	{
		OnUpdate(animationCurve.Evaluate(f));
	}

	void Update()
	{
		// Only the one-shot style of NGUI's tweens is imitated here: there is no delay, loop or
		// ping-pong, and the factor moves by a fixed frame step. A zero duration finishes on the
		// first Update.
		factor += duration > 0f ? Time.deltaTime / duration : 1f;
		if (factor < 1f)
		{
			Sample(factor);
			return;
		}
		factor = 1f;
		Sample(1f);
		enabled = false;
		foreach (EventDelegate d in onFinished.ToArray())
			d.Execute();
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate added = new EventDelegate(del);
		foreach (EventDelegate d in onFinished)
			if (d.Same(added))
				return;
		onFinished.Add(added);
	}

	public void Play()
	{
		enabled = true;
	}

	public void ResetToBeginning()
	{
		factor = 0f;
		Sample(0f);
	}

	public void ResetToPlay()
	{
		ResetToBeginning();
		Play();
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float value)
	{
		transform.localPosition = from * (1f - value) + to * value;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float value)
	{
		transform.localScale = from * (1f - value) + to * value;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float value)
	{
		UIRect rect = GetComponent<UIWidget>();
		if (rect == null)
			rect = GetComponent<UIPanel>();
		rect.alpha = from * (1f - value) + to * value;
	}
}
