using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root of the level data, on the Resources prefab "GameLevelManger"; the levels are its children.
/// </summary>
public class GameLevelManger : MonoBehaviour {

	[SerializeField]
	List<GameLevelGroup> groups = new List<GameLevelGroup>();

	public int groupCount
	{
		get{ return groups.Count; }
	}

	public GameLevelGroup GetGroup(int inex)
	{
		return groups[inex];
	}
}
