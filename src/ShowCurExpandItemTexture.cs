using UnityEngine;

public class ShowCurExpandItemTexture : MonoBehaviour {
	public UITexture uiTexture;

	UI_ItemUI itemUI;
	// Use this for initialization
	void Start () {
		itemUI = GetComponentInParent<UI_ItemUI>();
	}
	
	// Update is called once per frame
	void Update () {
		if (itemUI != null) {
			Item item = itemUI.getExpandPopComposeItem.curExpandItem;
			// Reassigned every frame; when nothing is expanded the last texture stays shown.
			if (item != null) {
				uiTexture.mainTexture = item.GetUIShowTexture();
			}
		}
	}
}
