using UnityEngine;

public class Effect_LineObject : MonoBehaviour {

	//线条
	public LineRenderer line;
	//开始点
	public GameObject startPoint;
	//结束点
	public GameObject endPoint;
	//时间
	private float time;
	//持续时间
	private float hideTime = 0.4f;
	// Use this for initialization
	void Start () {
		time = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - time >= hideTime) {
			gameObject.SetActive(false);
			Effect_LineEffect.inter.HideLine(this);
		}
	}

	//设置线条
	public void SetLine(Vector3 startPosition, Vector3 endPosition){
		// Restarts the 0.4 s lifetime on every reuse. Start runs only once per object, so it
		// cannot reset pooled lines.
		time = Time.time;
		line.SetPosition(0, startPosition);
		line.SetPosition(1, endPosition);
		startPoint.transform.position = startPosition;
		endPoint.transform.position = endPosition;
	}
}
