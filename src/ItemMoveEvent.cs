/*
 * Plain data: a position tween with its start and end points.
 */
using UnityEngine;

public class ItemMoveEvent {

	public TweenPosition tweenPosition;
	public Vector3 fromPosition;
	public Vector3 toPosition;
	
}
