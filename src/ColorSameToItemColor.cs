/*
 * Every frame, copies the red, green and blue of the parent item UI's current expanded item onto
 * the texture while keeping the texture's own alpha, and does nothing without a parent UI or item.
 */
using UnityEngine;

/// <summary>
/// 控制颜色与色子相同
/// </summary>
public class ColorSameToItemColor : MonoBehaviour {

    public UITexture uiTexture; //会进行颜色变化的贴图
    private UI_ItemUI itemUI;

	// Use this for initialization
	void Start () {

        itemUI = GetComponentInParent<UI_ItemUI>();

	}

    void Update() {

        if (itemUI != null) {
            Item item = itemUI.getExpandPopComposeItem.curExpandItem;
            if (item != null) {
                Color curColor = item.itemColor;
                uiTexture.color = new Color(curColor.r, curColor.g, curColor.b, uiTexture.color.a);     
            }
        }
        
    }
}
