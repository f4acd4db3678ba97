using UnityEngine;

public class ItemPanel : MonoBehaviour {

	//ItemPanel
	UIPanel panel;
	// Use this for initialization
	void Start () {
		panel = GetComponent<UIPanel> ();

		int xCount = GameManger.getGameLevel.xCount;
		int yCount = GameManger.getGameLevel.yCount;
		panel.baseClipRegion = new Vector4 (xCount * 64 - 64, yCount * 64 - 64,
		                                   xCount * 128 + 200, yCount * 128 + 200);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
