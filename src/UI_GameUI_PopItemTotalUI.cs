/*
 * Fills a grid with one 128-pixel icon per texture, and shows a label and a bar for a running
 * total.
 */
using UnityEngine;

public class UI_GameUI_PopItemTotalUI : MonoBehaviour
{
	public UIGrid itemIconRoot;
	public UISlider itemTotalBar;
	public UILabel itemTotalLabel;

	public void SetItemIcon(Texture2D[] textures){
		// Icons are appended rather than replaced, so each call adds to the grid.
		for (int t_i=0; t_i<textures.Length; t_i++) {
			UITexture itemTexureUI=NGUITools.AddChild<UITexture>(itemIconRoot.gameObject);
			itemTexureUI.mainTexture=textures[t_i];
			itemTexureUI.width=itemTexureUI.height=128;
		}
		itemIconRoot.Reposition();
		// Shifts the grid left by half its width, then right by half an icon. Example: 3 textures
		// with cellWidth 128 give x = -192 + 64 = -128.
		itemIconRoot.transform.localPosition=new Vector3(-textures.Length*itemIconRoot.cellWidth*0.5f+64f,itemIconRoot.transform.localPosition.y,0);
	}

	public void SetTotalValue(string totalStr,float barValue){
		itemTotalLabel.text=totalStr;
		itemTotalBar.value=barValue;
	}

}
