/*
 * Places an overlay prefab's textures in front of or behind the item texture of the enclosing
 * UI_ItemUI by shifting their drawing depth when Init runs.
 */
using UnityEngine;

public class ItemSpecialPrefab : MonoBehaviour{

		
	public bool isBefore = true;
	UITexture[] renderQueues ;
	public  UITexture itemTexture;
	
	public void Init()
	{
		
		itemTexture = transform.GetComponentInParent<UI_ItemUI>().uiTexture;
				
		renderQueues = GetComponentsInChildren<UITexture>();
		
		for( int i=0;i<renderQueues.Length;i++)
		{
			if( isBefore )
			{
				// The item depth is added to each child's depth rather than replacing it, so the
				// children keep their relative order. With item depth 5 and child depth 2, the
				// result is 8 when isBefore is set, else 6. Calling Init again shifts the depths
				// again.
				renderQueues[i].depth += itemTexture.depth + 1;

			}
			else
			{
				renderQueues[i].depth += itemTexture.depth - 1;
			}


		}
		
	}

	// Update is called once per frame
	void Update () {

	}
	

}
