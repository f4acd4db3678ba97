/*
 * Keeps a pool of line objects: DrawLine reuses a hidden one or clones the template under this
 * object, and HideLine deactivates it and returns it to the hidden list. Start pools the template
 * itself, so the first draw reuses it.
 */
using UnityEngine;

public class Effect_LineEffect : MonoBehaviour {

	//单实例
	private static Effect_LineEffect _inter;
	public static Effect_LineEffect inter{get{return _inter;}}
	public Effect_LineObject lineObject;
	void Awake(){
		// Callers reach the pool through inter; the last instance to wake replaces any earlier
		// one.
		_inter = this;
	}

	//隐藏的线条对象列表
	private System.Collections.Generic.List<Effect_LineObject> hideLineObjects = new System.Collections.Generic.List<Effect_LineObject>();
	//显示的线条对象列表
	private System.Collections.Generic.List<Effect_LineObject> showLineObjects = new System.Collections.Generic.List<Effect_LineObject>();
	// Use this for initialization
	void Start () {
		lineObject.gameObject.SetActive(false);
		hideLineObjects.Add(lineObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//从一个点画一条线到另一个点
	public Effect_LineObject DrawLine(Vector3 startPosition, Vector3 endPosition){
		Effect_LineObject lineObject = null;
		if(hideLineObjects.Count > 0) {
			lineObject = hideLineObjects[0];
			lineObject.gameObject.SetActive(true);
			hideLineObjects.Remove(lineObject);
		}
		if(lineObject == null) {
			// Reached only when the hidden list is empty; the clone becomes a child of this
			// object.
			GameObject lineGameObject = NGUITools.AddChild(gameObject, this.lineObject.gameObject);
			lineObject = lineGameObject.GetComponent<Effect_LineObject>();
		}
		showLineObjects.Add(lineObject);
		// SetLine also restarts the object's timer, so a reused line hides again after its
		// duration.
		lineObject.SetLine(startPosition, endPosition);
		return lineObject;
	}
	//隐藏线条对象
	public void HideLine(Effect_LineObject hideObject){
		if(hideObject == null) {
			return;
		}
		// Skipping objects already hidden keeps duplicates out of the list, so DrawLine can't hand
		// one object out twice.
		if(!hideLineObjects.Contains(hideObject)) {
			hideObject.gameObject.SetActive(false);
			hideLineObjects.Add(hideObject);
			if(showLineObjects.Contains(hideObject)) {
				showLineObjects.Remove(hideObject);
			}
		}
	}
}
