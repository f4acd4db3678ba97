/*
 * Shows or hides two side pieces next to one side transform. SetHorn sets both active states
 * straight from its flags, so every call overwrites both.
 */
using UnityEngine;

public class GroundSide : MonoBehaviour {
	public Transform side;
	
	public Transform leftHorn;
	
	public Transform rightHorn;	
	
	public void SetHorn( bool left , bool right)
	{		
		if( left )
		{
			leftHorn.gameObject.SetActive( true );
		}
		else
		{
			leftHorn.gameObject.SetActive( false );
		}
		

		if( right )
		{
			rightHorn.gameObject.SetActive( true );
		}
		else
		{
			rightHorn.gameObject.SetActive( false );
		}		
	}
}
