using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One level: its design data, and the player's progress on it kept in PlayerPrefs by levelID.
/// Each level sits on a child object of the GameLevelManger prefab.
/// </summary>
public class GameLevel : MonoBehaviour {

	public enum LevelTargetType
	{
		GamingAllPop,	//-1 when one is loaded, +1 when one dies
		PopCount,
		DieCount
	}

	public enum LoadLetterType
	{
		RandomLoad,
		ItemTargetComplete
	}

	[System.Serializable]
	public class LevelTarget
	{
		public Item targetItem;
		public int targetCount;
		public LevelTargetType targetType;

		public void Cope(LevelTarget copeTarget)
		{
			targetItem = copeTarget.targetItem;
			targetCount = copeTarget.targetCount;
			targetType = copeTarget.targetType;
		}
	}

	[System.Serializable]
	public class LevelLoadItem
	{
		public Item loadItem;
		public ItemSpawnInfo itemSpawnInfo = new ItemSpawnInfo();
		public int maxCount;		//0 is no limit
		public LatticeSpawnItemType spawnType;
	}

	[System.Serializable]
	public class HideMapSetting
	{
		public Item needItem;
		public int needCount;
	}

	[System.Serializable]
	public class ItemITNSetting
	{
		public Item targetItem;
		public int needCount;
		public int ITN;
	}

	public int levelID;		//from 0, unique over all groups
	public GameLevelType levelType;
	public GameLevelPassType passType;
	public int stepCount;
	public int[] starScores;
	public int popItemTotal;
	public bool isEnergyRestricted;

	public string levelTargetLetter = "";
	public string levelShowLetter = "";
	public string proverbAuthor = "";
	public LoadLetterType loadLetterType;
	public int maxLetterItemCount;

	public bool haveHideLattice;
	public HideMapSetting hideMapSetting = new HideMapSetting();
	public bool haveITNItem;
	public ItemITNSetting itemITNSetting = new ItemITNSetting();

	[SerializeField]
	LatticeMatrix latticeMatrix = new LatticeMatrix();
	[SerializeField]
	List<LevelTarget> levelTargets = new List<LevelTarget>();
	[SerializeField]
	List<LevelLoadItem> loadItems = new List<LevelLoadItem>();
	/// <summary>
	/// Entry i is the reward for i+1 stars.
	/// </summary>
	[SerializeField]
	List<GameLevelRewards> rewards = new List<GameLevelRewards>();
	/// <summary>
	/// The props offered in this level, found by type in the PuzzlePopPropsSetting asset.
	/// </summary>
	[SerializeField]
	List<PuzzlePopProps.PuzzlePopPropsType> useProps = new List<PuzzlePopProps.PuzzlePopPropsType>();
	[SerializeField]
	UI_GameTipsInfo gameTipInfo;
	[SerializeField]
	GroundSetting groundSetting;

	bool isLoaded;
	bool _isPass;
	int _starCount;

	public int xCount
	{
		get{ return latticeMatrix.xCount; }
	}
	public int yCount
	{
		get{ return latticeMatrix.yCount; }
	}
	public Lattice GetLattice(int x, int y)
	{
		return latticeMatrix.GetLattice(x, y);
	}

	public int levelTargetCount
	{
		get{ return levelTargets.Count; }
	}
	public LevelTarget GetLevelTarget(int inex)
	{
		return levelTargets[inex];
	}

	public int loadItemCount
	{
		get{ return loadItems.Count; }
	}
	public LevelLoadItem GetLoadItem(int inex)
	{
		return loadItems[inex];
	}

	public UI_GameTipsInfo getGameTipInfo
	{
		get{ return gameTipInfo; }
	}
	public GroundSetting getGroundSetting
	{
		get{ return groundSetting; }
	}

	/// <summary>
	/// Null out of range, -1 included.
	/// </summary>
	public GameLevelRewards GetReward(int inex)
	{
		if(inex < 0 || inex >= rewards.Count)
			return null;
		return rewards[inex];
	}

	/// <summary>
	/// Gives the asset's own PropsData, so a change to its count is what PuzzlePopProps.Save keeps.
	/// </summary>
	public PropsData GetUsePropsData(int inex)
	{
		if(inex < 0 || inex >= useProps.Count)
			return null;
		PuzzlePopProps puzzlePopProps = Resources.Load("PuzzlePopPropsSetting", typeof(PuzzlePopProps)) as PuzzlePopProps;
		for(int i = 0; i < puzzlePopProps.propCount; i ++)
		{
			if(puzzlePopProps.GetProp(i).propsType == useProps[inex])
				return puzzlePopProps.GetProp(i);
		}
		return null;
	}

	/// <summary>
	/// Unlocked, not completed: the first level of the first group is unlocked from the start.
	/// </summary>
	public bool isPass
	{
		get{ LoadData(); return _isPass; }
	}
	public int starCount
	{
		get{ LoadData(); return _starCount; }
	}

	public void LoadData()
	{
		if(isLoaded)
			return;
		isLoaded = true;
		_isPass = PlayerPrefs.GetInt("GameLevelPass" + levelID) == 1 ||
			GetComponentInParent<GameLevelManger>().GetGroup(0).GetLevel(0) == this;
		_starCount = PlayerPrefs.GetInt("GameLevelStar" + levelID);
	}

	public void SetStar(int setStar)
	{
		LoadData();
		_starCount = setStar;
		PlayerPrefs.SetInt("GameLevelStar" + levelID, setStar);
	}

	public void OpenNextLevel()
	{
		GameLevel nextLevel = NextLevel();
		if(nextLevel == null)
			return;
		nextLevel.LoadData();
		nextLevel._isPass = true;
		PlayerPrefs.SetInt("GameLevelPass" + nextLevel.levelID, 1);
	}

	/// <summary>
	/// The level after this one in the manager's groups, in order; null after the last.
	/// </summary>
	public GameLevel NextLevel()
	{
		GameLevelManger manger = GetComponentInParent<GameLevelManger>();
		bool isFound = false;
		for(int i = 0; i < manger.groupCount; i ++)
		{
			GameLevelGroup group = manger.GetGroup(i);
			for(int j = 0; j < group.levelCount; j ++)
			{
				if(isFound)
					return group.GetLevel(j);
				isFound = group.GetLevel(j) == this;
			}
		}
		return null;
	}
}
