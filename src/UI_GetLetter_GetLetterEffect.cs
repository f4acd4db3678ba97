/*
 * A flying letter that tweens from its spawn point to a board tile while its label scales to the
 * board size. When the TweenPosition finishes, Update reveals the tile, stops the particles, plays
 * a sound and destroys itself one second later.
 */
using UnityEngine;

public class UI_GetLetter_GetLetterEffect : MonoBehaviour
{
	public UILabel letterLabel;
	public TweenPosition tweenPosition;
	public AudioClip getAudio;
	private bool isPlay=false;
	/// <summary>
	/// Ensures the completion step runs once, even though Update keeps seeing the finished tween
	/// during the one-second destroy delay.
	/// </summary>
	private bool isStop;
	private UI_GameUI_Letter_ObjectUI targetLetterUI;
	private ParticleSystem particleSystem;

	void Start ()
	{
		particleSystem=GetComponent<ParticleSystem>();
	}
	

	void Update ()
	{
		if(isPlay==true && tweenPosition.enabled==false && isStop==false ){
			targetLetterUI.ShowLetter();
			if(particleSystem!=null){
				particleSystem.Stop();
			}
			Destroy(this.gameObject,1);
			isStop=true;
			AudionManger.inter.Play(getAudio,false,true,0f);
		}
	}

	public void Set(UI_GameUI_Letter_ObjectUI targetUI,string letter,float size){
		letterLabel.text=letter;
		tweenPosition.from=this.transform.localPosition;
		// The target's world position is converted into the parent's space, because the tween
		// moves localPosition.
		tweenPosition.to=this.transform.parent.InverseTransformPoint(targetUI.transform.position);
		tweenPosition.ResetToPlay();
		isPlay=true;
		this.targetLetterUI=targetUI;

		TweenScale tweenScale=letterLabel.GetComponent<TweenScale>();
		tweenScale.from=this.transform.localScale;
		// The label ends at the board's scale, so it matches the tile it lands on.
		tweenScale.to=Vector3.one*size;
		tweenScale.ResetToPlay();
	}
}
