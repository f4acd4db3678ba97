/*
 * Draws one board cell's ground. It switches between a normal look and a hidden look, shows or
 * hides a drop marker, copies edge, corner and background textures from a GroundSetting, and turns
 * border pieces on from four neighbour flags. SetGround sets the state and textures, DrawSide
 * picks the borders, and Show reveals the normal look with an effect. The stored GroundSetting
 * outlives each call, so a later SetGround without a setting reuses the last one.
 */
using UnityEngine;

public class Ground : MonoBehaviour {
	
	public UITexture colorGround;
	
	public GameObject defulObj ;
	public GameObject dropIcon ;
	public GameObject hideMapObj;

	public GameObject shadowsObj;
	
	public ItemEffect showEffect ;
	public UITexture leftSide;
	public UITexture rightSide;
	public UITexture upSide;
	public UITexture downSide;
	
	public UITexture left_Down_Corner;
	public UITexture right_Down_Corner;
	public UITexture left_Up_Corner;
	public UITexture right_Up_Corner;
	
	public GroundSetting groundSetting;


	
	
	public GroundType groundType = GroundType.Mid;
	

	public void SetColor(Color setColor )
	{
		// Only RGB is replaced and the current alpha is kept. For example, alpha 0.4 stays 0.4
		// when the colour is set to red.
		colorGround.color = new Color( setColor.r , setColor.g , setColor.b , colorGround.color.a );
	}

	public void SetGround( bool isGetDrop , bool isHide)
	{
		SetGround (isGetDrop, isHide, null);
	}
	public void SetGround( bool isGetDrop , bool isHide , GroundSetting newGroundSetting )
	{
		
		// A null argument keeps the setting stored earlier, so the two-argument overload reapplies
		// that setting's textures. If no setting was ever stored, the texture step is skipped.
		if( newGroundSetting != null )
		{
			groundSetting = newGroundSetting;	
		}		
		
		
		dropIcon.SetActive( isGetDrop );
		// The default and hidden objects are always set to opposite states.
		if(isHide)
		{
			defulObj.SetActive(false);
			hideMapObj.SetActive( true );
		}
		else
		{
			defulObj.SetActive( true );
			hideMapObj.SetActive( false );
		}

		if( groundSetting != null)
		{
			leftSide.material.mainTexture 			= groundSetting.leftSide;
			rightSide.material.mainTexture 			= groundSetting.rightSide;
			upSide.material.mainTexture 			= groundSetting.upSide;
			downSide.material.mainTexture 			= groundSetting.downSide;
				
			left_Down_Corner.material.mainTexture 	= groundSetting.left_Down_Corner;
			right_Down_Corner.material.mainTexture 	= groundSetting.right_Down_Corner;
			left_Up_Corner.material.mainTexture 	= groundSetting.left_Up_Corner;
			right_Up_Corner.material.mainTexture 	= groundSetting.right_Up_Corner;
						
			colorGround.material.mainTexture 		= groundSetting.groundBackground;
		}
	}	
	
	public void Show()
	{
		// Does nothing when showEffect is unassigned, but the cell is still revealed.
		AddEffect(showEffect);			
		defulObj.SetActive(true);
		hideMapObj.SetActive( false );
		
		
	}
	
	public void DrawSide( bool up , bool left , bool right , bool down )
	{
		
		if( up || left || right || down  )
		{
			shadowsObj.SetActive( true );

		}
		else
		{
			shadowsObj.SetActive( false );
		}

		// Every piece is switched off first, so borders left by an earlier call cannot linger.
		leftSide.gameObject.SetActive( false );
		rightSide.gameObject.SetActive( false );
		upSide.gameObject.SetActive( false );
		downSide.gameObject.SetActive( false );
		
		left_Down_Corner.gameObject.SetActive( false );
		right_Down_Corner.gameObject.SetActive( false );
		left_Up_Corner.gameObject.SetActive( false );
		right_Up_Corner.gameObject.SetActive( false );
		
		// A corner is shown only when both of its adjacent sides are set. For example, up+left
		// shows upSide, leftSide and left_Up_Corner, while up alone shows only upSide. Each corner
		// is checked in two branches with the same result.
		if( up )
		{
			upSide.gameObject.SetActive( true );

			if( left )	left_Up_Corner.gameObject.SetActive( true );
			if( right )	right_Up_Corner.gameObject.SetActive( true );

		}
		if( left )
		{
			leftSide.gameObject.SetActive( true );

			if( up )	
				left_Up_Corner.gameObject.SetActive( true );		
			if( down )	
				left_Down_Corner.gameObject.SetActive( true );
		
		}
		if( right )
		{
			rightSide.gameObject.SetActive( true );
			
			if( up )	
				right_Up_Corner.gameObject.SetActive( true );			
			if( down )	
				right_Down_Corner.gameObject.SetActive( true );			
		}
		
		if( down )
		{
			downSide.gameObject.SetActive( true );
			
			if( left )	
				left_Down_Corner.gameObject.SetActive( true );			
			if( right )	
				right_Down_Corner.gameObject.SetActive( true );
		}
		
		
	}
	
	
	void Start()
	{
				
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	


	
	
	void AddEffect( ItemEffect thisEffect )
	{
		if( thisEffect == null ) return;
		
		// The copy is parented to this cell's parent, not to the cell, and then moved to the
		// cell's world position. This needs transform.parent to be set.
		GameObject effect = NGUITools.AddChild(transform.parent.gameObject , thisEffect.gameObject );
		
		effect.transform.position = transform.position;
		
		// Relies on the prefab copy carrying an ItemEffect component.
		effect.GetComponent<ItemEffect>().Play();
	}
}
