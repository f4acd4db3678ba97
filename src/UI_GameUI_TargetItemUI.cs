/*
 * A tile for one level target: an icon, a count label and a completion overlay. The TweenScale on
 * the same object drives both a pulse (Show) and a grow-in (SpawnShow). TargetCompose shows the
 * overlay, sound, pulse and effect, then deactivates the whole tile after 0.7 seconds.
 * HideComposeIcon clears the overlay and reactivates the tile.
 */
using UnityEngine;
using System.Collections;

public class UI_GameUI_TargetItemUI : MonoBehaviour
{
	public UILabel targetLabel;
	public UITexture targetIcon;
	public GameObject targetCompose;
	public AudioClip composeAudio;
	public ItemEffect composeEffect;
	public AudioClip spawnAudio;
	public ItemEffect spawnEffect;

	//Show
	private TweenScale tweenScale;

	//isShowCompose
	private bool _isShowCompose;
	public bool isShowCompose {
		get {
			return _isShowCompose;
		}
	}

	/// <summary>
	/// TweenScale is cached here, so Show and SpawnShow require one on this GameObject.
	/// </summary>
	void Awake(){
		targetCompose.SetActive(false);
		tweenScale=GetComponent<TweenScale>();
	}

	public void SetTargetIcon(Texture2D targetTexture){
		targetIcon.mainTexture=targetTexture;
	}

	public void SetLabel(string str)
	{
		targetLabel.text=str;
	}

	/// <summary>
	/// The tile is deactivated 0.7 seconds after it shows as completed.
	/// </summary>
	public void TargetCompose(){
		ShowComposeIcon ();
		AudionManger.inter.Play(composeAudio,false,false);
		Show ();
		if (composeEffect != null) {
			composeEffect.gameObject.SetActive(true);
			composeEffect.Play();
		}
		StartCoroutine(Hide());
	}

	IEnumerator Hide(){
		yield return new WaitForSeconds(0.7f);
		this.gameObject.SetActive(false);
	}

	public void ShowComposeIcon(){
		_isShowCompose = true;
		targetCompose.SetActive (true);
	}

	public void HideComposeIcon(){
		_isShowCompose=false;
		targetCompose.SetActive (false);
		this.gameObject.SetActive (true);
	}

	public void Show(){
		// The curve peaks at the midpoint and returns to 0, so the scale goes 1 to 1.1 and back to
		// 1, a pulse that ends at normal size.
		AnimationCurve animationCurve=new AnimationCurve(new Keyframe(0,0),new Keyframe(0.5f,1),new Keyframe(1,0));
		Show(Vector3.one,Vector3.one*1.1f,animationCurve);
	}

	public void SpawnShow(){
		// A linear 0 to 1 curve grows the tile from nothing to full size.
		AnimationCurve animationCurve=new AnimationCurve(new Keyframe(0,0),new Keyframe(1,1));
		Show(Vector3.zero,Vector3.one,animationCurve);
		AudionManger.inter.Play(spawnAudio,false,false,0f);
		if (spawnEffect != null) {
			spawnEffect.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Each call overwrites the tween's endpoints and curve, so the most recent call decides the
	/// animation.
	/// </summary>
	public void Show(Vector3 fromScale,Vector3 toScale,AnimationCurve animationCurve){
		tweenScale.from = fromScale;
		tweenScale.to = toScale;
		tweenScale.animationCurve = animationCurve;
		tweenScale.ResetToPlay ();
	}


}
