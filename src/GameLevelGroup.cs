using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One map page of levels, kept inside the GameLevelManger.
/// </summary>
[System.Serializable]
public class GameLevelGroup {

	public bool isInGame = true;	//shown on the level map
	[SerializeField]
	List<GameLevel> levels = new List<GameLevel>();

	public int levelCount
	{
		get{ return levels.Count; }
	}

	public GameLevel GetLevel(int inex)
	{
		return levels[inex];
	}

	/// <summary>
	/// The map page opens once its first level is unlocked.
	/// </summary>
	public bool isOpen
	{
		get{ return levels.Count > 0 && levels[0].isPass; }
	}
}
