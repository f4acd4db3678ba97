/*
 * Fades a widget tree by giving one alpha to every label, texture and sprite collected under it at
 * Start. SetAlpha works on those arrays, so it may only be called after Start has run.
 */
using UnityEngine;

public class UI_Item_Alpha : MonoBehaviour {
	
	private UILabel[] labels;
	private UITexture[] textures;
	private UISprite[] sprites;	

	public float alpha = 1;
	
	void Start()
	{
		labels = GetComponentsInChildren<UILabel>();
		textures = GetComponentsInChildren<UITexture>();
		sprites = GetComponentsInChildren<UISprite>();
	}

	public void SetAlpha( float curAlpha )
	{
		alpha = curAlpha;
		for( int i=0; i<labels.Length; i++)
		{
			UILabel label = labels[i];
			// A widget whose alpha is exactly zero is left untouched. So one set to zero by an
			// earlier SetAlpha(0) stays at zero on later calls, and the same holds for textures
			// and sprites below.
			if( label.color.a != 0 )	
			label.color = new Color( label.color.r , label.color.g , label.color.b , alpha);
		}
		
		for( int i=0; i<textures.Length; i++)
		{
			UITexture texture = textures[i];
			if( texture.color.a != 0 )	
			texture.color = new Color( texture.color.r , texture.color.g , texture.color.b , alpha);
		}

		for( int i=0; i<sprites.Length; i++)
		{
			UISprite sprite = sprites[i];
			
			if( sprite.color.a != 0 )
			sprite.color = new Color( sprite.color.r , sprite.color.g , sprite.color.b , alpha);
		}		
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
