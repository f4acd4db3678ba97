using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_GameUI_LetterUI : MonoBehaviour
{
	public UI_GameUI_Letter_ObjectUI assetUI;
	public GameObject letterRoot;
	public GameObject getLetterRoot;
	private float size;
	public UI_GetLetter_LetterUI getLetterUI;

	private List<UI_GameUI_Letter_ObjectUI> letterUIList=new List<UI_GameUI_Letter_ObjectUI>();
	public float interval=100;
	public float maxWidth=8;
	public float maxHigh=3;

	public void Show(string showStr){
		for (int i=0; i<letterUIList.Count; i++)
			Destroy(letterUIList[i].gameObject);
		letterUIList.Clear();
		string tempStr=showStr.ToUpper ();
		if (tempStr.Length>0) {

			string rowStr=string.Empty;
			int row=0;
			int maxRowLenght=0;

			for (int charI=0; charI<tempStr.Length; charI++) {
				char c=tempStr[charI];
				if(c!='\n')
					rowStr+=c;
				if(c=='\n' || charI==tempStr.Length-1){
					Debug.Log("换行");
					for (int row_i=0;row_i<rowStr.Length; row_i++) {
						char rowC=rowStr[row_i];
						if(!Char.IsWhiteSpace(rowC)){
							GameObject go=NGUITools.AddChild(letterRoot,assetUI.gameObject);
							UI_GameUI_Letter_ObjectUI letterUI=go.GetComponent<UI_GameUI_Letter_ObjectUI>();
							Vector3 pos=new Vector3(row_i*interval-(rowStr.Length-1)*interval*0.5f,-row*interval,0);
							go.transform.localPosition=pos;
							letterUI.SetLetter(rowC);
							letterUIList.Add(letterUI);
						}
					}
					if(rowStr.Length>maxRowLenght)
						maxRowLenght=rowStr.Length;
					rowStr=string.Empty;
					row++;
				}
			}
			float xSize=maxRowLenght>maxWidth?(maxWidth*1.0f/maxRowLenght):1;
			float ySize=row>maxHigh?(maxHigh*1.0f/row):1;
			size=Mathf.Min(xSize,ySize);
			Debug.Log("行:"+row+"  XSize:"+xSize+"  YSize:"+ySize+"  Size:"+size+"  MaxRowLenght:"+maxRowLenght);
			letterRoot.transform.localPosition=new Vector3(0,(row-1)*interval*0.5f,0);
			letterRoot.transform.localScale=Vector3.one*size;		
		}
		Debug.Log (tempStr);
	}

	public UI_GameUI_Letter_ObjectUI[] GetLetterUIs(string letter){
		List<UI_GameUI_Letter_ObjectUI> showUIs=new List<UI_GameUI_Letter_ObjectUI>();
		for (int i=0; i<letterUIList.Count; i++) {
			if(letterUIList[i].getLetter==letter){
				showUIs.Add(letterUIList[i]);
			}
		}
		return showUIs.ToArray ();
	}

	public void ShowGetLetterUI(Transform itemUI,string letter,bool isGet){
		GameObject go=NGUITools.AddChild(getLetterRoot,getLetterUI.gameObject);
		go.transform.position=itemUI.transform.position;
		UI_GetLetter_LetterUI letterUI=go.GetComponent<UI_GetLetter_LetterUI>();
		letterUI.SetGetLetter(letter,isGet,GetLetterUIs(letter),size);
	}

}
