/*
 * Holds line points drawn as a magenta gizmo path; the object switches itself off in Awake, so
 * Start runs only after it is reactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_GameLevelLineInfo : MonoBehaviour
{
	public List<Vector3> linePoints = new List<Vector3> ();

	void Awake ()
	{		
		gameObject.SetActive (false);
	}

	void Start ()
	{
		Vector3[] points = new Vector3[] {Vector3.zero, Vector3.one, new Vector3 (2, 5, 7)};
		iTween.DrawLine (points);
	}

	void OnDrawGizmos ()
	{
		iTween.DrawPath (linePoints.ToArray (), Color.magenta);
	}
}
