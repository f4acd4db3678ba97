using UnityEngine;

public class ItemCamera : MonoBehaviour {
	static ItemCamera _inter;
	public static Camera mainCamera 
	{
		get
		{
			return  _inter.GetComponent<Camera>();
		}
	}
	void Awake()
	{
		_inter = this;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
