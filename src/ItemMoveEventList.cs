/*
 * A component owning a private list of ItemMoveEvent entries. GetMoveEventList creates a new
 * unnamed GameObject on every call and returns the fresh component added to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemMoveEventList : MonoBehaviour {

	private List<ItemMoveEvent> itemMoveEvents = new List<ItemMoveEvent>();
	
	public static ItemMoveEventList GetMoveEventList()
	{
		
		GameObject moveEventHostObj = new GameObject();
		
		return moveEventHostObj.AddComponent< ItemMoveEventList >();
	}
	
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
