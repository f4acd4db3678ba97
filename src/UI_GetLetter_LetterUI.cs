/*
 * A pop-up showing a letter and the number of board tiles that match it; it destroys itself 4
 * seconds after Start. If the letter was collected, it waits 0.7 seconds and then spawns one
 * flying effect per matching tile, each starting at the pop-up's position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_GetLetter_LetterUI : MonoBehaviour
{
	public UILabel letterLabel;
	public UILabel countLabel;
	public UISprite background;
	public GameObject countUI;
	public AudioClip getAudio;
	public AudioClip notAudio;
	public Color getColor=Color.white;
	public Color notColor=Color.white;

	public UI_GetLetter_GetLetterEffect getLetterEffect;

	void Start ()
	{
		Destroy(this.gameObject,4);
	}
	

	void Update ()
	{
	
	}

	public void SetGetLetter(string setLetter,bool isGet,UI_GameUI_Letter_ObjectUI[] targetUIs,float size){
		letterLabel.text=setLetter;
		// An empty array shows X0, and no effects are spawned for it.
		countLabel.text="X"+targetUIs.Length;
		GetComponent<Animation>().Play();
		if (isGet) {
			background.color=this.getColor;
			AudionManger.inter.Play(getAudio,false,false,0f);
			StartCoroutine(ShowEffect(setLetter,targetUIs,size));
			countUI.SetActive(true);
		} else {
			background.color=this.notColor;
			AudionManger.inter.Play(notAudio,false,false,0f);
			countUI.SetActive(false);
		}
	}

	IEnumerator ShowEffect(string letter,UI_GameUI_Letter_ObjectUI[] targetUIs,float size){
		yield return new WaitForSeconds(0.7f);
		for (int i=0; i<targetUIs.Length; i++) {
			// Effects are parented to the pop-up's parent rather than to the pop-up, so its own
			// 4-second destroy does not take them with it.
			GameObject go=NGUITools.AddChild(transform.parent.gameObject,getLetterEffect.gameObject);
			go.transform.position=transform.position;
			UI_GetLetter_GetLetterEffect letterUI=go.GetComponent<UI_GetLetter_GetLetterEffect>();
			letterUI.Set(targetUIs[i],letter,size);
		}
	}
}
