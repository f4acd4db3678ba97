/*
 * Recycles UI_ItemUI objects instead of cloning a new one for every spawn. The single instance is
 * created on first access to inter, as a new GameObject placed at (3000, 3000, 0). Hidden items
 * are parked at that position in hideItem until AddChild hands them out again, and showItem tracks
 * reused ones in use.
 */
using UnityEngine;
using System.Collections.Generic;
//道具池
public class ItemObjectMangerPool : MonoBehaviour {

	static ItemObjectMangerPool _inter;
	List<UI_ItemUI> hideItem = new List<UI_ItemUI>();
	List<UI_ItemUI> showItem = new List<UI_ItemUI>();

	public static ItemObjectMangerPool inter
	{
		get
		{
			if(_inter == null)
			{
				GameObject go = new GameObject();
				go.name = "ItemObjectMangerPool";
				_inter = go.AddComponent<ItemObjectMangerPool>();
				go.transform.position = new Vector3(3000, 3000, 0);
			}
			return _inter;
		}
	}

	void Awake()
	{ 
		hideItem.Clear();
		showItem.Clear();
	}

	//添加物体
	public UI_ItemUI AddChild(GameObject parentObject, UI_ItemUI copyObject)
	{
		UI_ItemUI newItem = null;

		if(hideItem.Count > 0)
		{
			// Reuses the first hidden item, resetting its parent and local transform and calling
			// Init. Only when none are hidden is copyObject cloned with NGUITools.AddChild, and
			// that fresh clone is not added to showItem.
			newItem = hideItem[0];
			hideItem.Remove(newItem);
			showItem.Add(newItem);

			newItem.isHide = false;
			//unity NGUI包  父窗体的本地坐标
			newItem.transform.parent = parentObject.transform;
			newItem.transform.localPosition = Vector3.zero;
			newItem.transform.localEulerAngles = Vector3.zero;
			newItem.transform.localScale = Vector3.one;
			newItem.uiTexture.enabled = false;
			newItem.uiTexture.enabled = true;
			newItem.Init();
		}
		if(newItem == null)
		{
			GameObject newObject = NGUITools.AddChild(parentObject, copyObject.gameObject);
			newItem = newObject.GetComponent<UI_ItemUI>();
		}

		return newItem;
	}
	public void HideObject(UI_ItemUI go)
	{
		if(go.isHide)
		{
			return;
		}
		// Because of the isHide guard, the death event fires once per hide. It passes the item and
		// its itemCount to any onItemDie listeners before the object is parked.
		if(GameManger.inter.onItemDie != null)
		{
			GameManger.inter.onItemDie(go, go.itemCount);
		}
		if(!hideItem.Contains(go))
		{
			hideItem.Add(go);
			go.isHide = true;
			go.transform.position = transform.position;
		}
		if(showItem.Contains(go))
		{
			showItem.Remove(go);
		}
	}
}
