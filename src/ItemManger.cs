using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The special pieces' Item prefabs, on the Resources prefab "ItemManger".
/// </summary>
public class ItemManger : MonoBehaviour {

	[SerializeField]
	List<Item> popPropsItems = new List<Item>();

	/// <summary>
	/// The PopProps item of that type, or null when there is none.
	/// </summary>
	public Item GetItem(PopPropsType getType)
	{
		for(int i = 0; i < popPropsItems.Count; i ++)
		{
			if(popPropsItems[i].itemType == ItemType.PopProps && popPropsItems[i].popPropsType == getType)
				return popPropsItems[i];
		}
		return null;
	}
}
