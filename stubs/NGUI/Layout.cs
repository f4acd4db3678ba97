// Stand-in for NGUI's panel, grid, scroll view and centring (UIPanel, UIGrid, UIScrollView, UICenterOnChild).
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value; }
	}

	internal override bool Unseen(bool own)
	{
		return mAlpha < 0.01f || !enabled;
	}

	// Whether a panel at or above t draws nothing.
	internal static bool Hides(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel != null && panel.Unseen(true))
				return true;
		}
		return false;
	}
}

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public virtual void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf)
				continue;
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int pos = maxPerLine > 0 ? i % maxPerLine : i;
			if (arrangement == Arrangement.Vertical)
			{
				int t = line;
				line = pos;
				pos = t;
			}
			child.localPosition = new Vector3(pos * cellWidth, -line * cellHeight, child.localPosition.z);
			i++;
		}
	}
}

// A finger that goes down on nothing tappable and moves drags the content: the object moves with the finger and
// the panel's clip offset the other way.
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;

	bool mPressed;
	bool mDragStarted;
	Vector3 mLastPos;

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			mPressed = Player.pressed == null;
			mLastPos = Input.mousePosition;
		}
		if (!mPressed)
			return;
		Vector3 delta = transform.InverseTransformPoint(Input.mousePosition) - transform.InverseTransformPoint(mLastPos);
		mLastPos = Input.mousePosition;
		if (delta != Vector3.zero)
		{
			if (!mDragStarted && onDragStarted != null)
				onDragStarted();
			mDragStarted = true;
			UIPanel panel = GetComponent<UIPanel>();
			panel.clipOffset -= new Vector2(delta.x, delta.y);
			transform.localPosition += delta;
			if (onMomentumMove != null)
				onMomentumMove();
		}
		if (Input.GetMouseButtonUp(0))
		{
			if (mDragStarted && onDragFinished != null)
				onDragFinished();
			mPressed = mDragStarted = false;
		}
	}
}

// Moves the panel on the same object so the target sits at the centre of its view.
public class UICenterOnChild : MonoBehaviour
{
	public void CenterOn(Transform target)
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector3 local = transform.InverseTransformPoint(target.position);
		Vector2 delta = new Vector2(local.x, local.y) - panel.clipOffset;
		panel.clipOffset += delta;
		transform.localPosition -= new Vector3(delta.x, delta.y, 0f);
	}
}
