/*
 * Holds the runtime state of one level: target progress, score, remaining steps, letter-chest
 * goals, and per-item counts of instances loaded, popped and destroyed. It is built from a
 * GameLevel, whose own targets keep the required amounts while the copies here keep progress.
 * Board events feed it through OnItemLoad, OnItemPop, OnItemDie and the score and step handlers,
 * which update counters and the public UI_ItemUI tracking lists. The IsMeet properties compare
 * this progress with the level's requirements. GetAllCanLoadItemInfo reads the same counters to
 * decide which items may spawn next, and GetItemUITransform picks where a collected item should
 * fly in the UI.
 */
using UnityEngine;
using System.Collections.Generic;
//游戏数据
//存放游戏运行时的关卡数据
public class GamingData {

	private GameLevel curGameLevel;	
	/// <summary>
	/// Copies of the level targets whose targetCount holds progress, reset to 0 in the constructor.
	/// The required amount is always read from curGameLevel.GetLevelTarget with the same index, so
	/// both must stay in the same order.
	/// </summary>
	private GamingLevelTargets[] levelTargets;//目标
	/// <summary>
	/// Letters the level asks for, uppercase and without duplicates. IsMeetGetLetter is true once
	/// every entry is collected, and also when the list is empty.
	/// </summary>
	private List<GamingLetterTarget> letterTargetList = new List<GamingLetterTarget>();//字母宝箱目标
	/// <summary>
	/// All 26 uppercase letters, each marked when collected, so GetRandomLevelLetter and
	/// LetterIsCanLoad only offer letters not yet taken.
	/// </summary>
	private List<GamingLetterTarget> canLaodLettersList = new List<GamingLetterTarget>();

	/// <summary>
	/// Per-item overrides for where a collected item flies. GetItemUITransform consults them before
	/// the hidden-map, ITN and level target positions.
	/// </summary>
	private List<GamingItemGetTransform> _itemGetTransform = new List<GamingItemGetTransform>();

	//游戏运行过程中的数据
	private int gameScore;//当前游戏得到的积分
	private int gameStep;//剩余的步数
	/// <summary>
	/// Number of loaded items currently carrying a letter; OnItemLoad raises it and OnItemDie
	/// lowers it.
	/// </summary>
	private int letterItemCount;
	private int curlevelStar;//当前关卡分数等级（0，1，2，3）

	//数据线
	//堆叠物品数量
	private Dictionary<Item, int> InGamingItemCount = new Dictionary<Item, int>();
	/// <summary>
	/// Unlike InGamingItemCount, which rises on load and falls on death, this only grows: total
	/// destroyed instances per item. PopItemCount below counts pop calls per item.
	/// </summary>
	private Dictionary<Item, int> DieItemCount = new Dictionary<Item, int>();
	private Dictionary<Item, int> PopItemCount = new Dictionary<Item, int>();

	public List<UI_ItemUI> curMoveItem = new List<UI_ItemUI>();
	public List<UI_ItemUI> curDeathingItem = new List<UI_ItemUI>();
	public List<UI_ItemUI> haveDeathStepItem = new List<UI_ItemUI>();
	public List<UI_ItemUI> needTargetItem = new List<UI_ItemUI>();

	/// <summary>
	/// For each side-spawn item, the UI instances currently on the board. An entry is created on
	/// the first load and removed once its last instance leaves.
	/// </summary>
	private Dictionary<Item, SideSpawnItemsList> sideSpawnItemLists = new Dictionary<Item, SideSpawnItemsList>();

	//UI位置控制
	public Transform hideMapeTargetUIPos;
	public Transform ITNTargetUIPos;
	public Transform replacedItemsTransform;//替换的物品表现
	public Transform stepUITransform;

	public GamingData(GameLevel levelData)
	{
		levelTargets = new GamingLevelTargets[levelData.levelTargetCount];
		for(int i = 0; i < levelData.levelTargetCount; i++)
		{
			GameLevel.LevelTarget levelTarget = levelData.GetLevelTarget(i);
			levelTargets[i] = new GamingLevelTargets();
			// Cope copies the level's target, and the count is then zeroed so progress starts from
			// nothing whatever amount was copied.
			levelTargets[i].Cope(levelTarget);
			levelTargets[i].targetCount = 0;
		}
		gameStep = levelData.stepCount;
		curGameLevel = levelData;
		//字母宝箱目标
		if(levelData.passType == GameLevelPassType.Letter && levelData.levelTargetLetter.Length > 0)
		{
			// Letters are uppercased before being added. GetLetterTarget compares strings exactly,
			// so callers of LetterIsHasbeen, LetterIsCanGet and ContainLetterTarget must pass
			// uppercase letters too.
			string targetLetters = levelData.levelTargetLetter.ToUpper();
			for(int i = 0; i < targetLetters.Length; i++)
			{
				AddLetterTarget(targetLetters[i]);
			}
		}
		string[] allLetters = new string[]{"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z"};
		for(int i = 0; i < allLetters.Length; i++)
		{
			canLaodLettersList.Add(new GamingLetterTarget(allLetters[i]));
		}
	}

	//UI相关数据
	public int itemGetTransformCount { get { return _itemGetTransform.Count; } }
	public Dictionary<Item,int> getInGamingItemCount{ get{ return InGamingItemCount;}}
	public Dictionary<Item, SideSpawnItemsList> getSideSpawnItemLists {get{ return sideSpawnItemLists;}}
	//外部数据调用
	public int targetCount { get { return levelTargets.Length; } }
	public int getGameScore { get { return gameScore;}}
	public int getGameStep { get { return gameStep;}} 
	public int getLetterItemCount {get{return letterItemCount;}}
	public int getCurLevelStar{ 
		get{ 
			int star = 0;
			// Counts thresholds met in order and stops at the first missed one, so starScores is
			// expected to ascend. For example, thresholds {100, 200, 300} with score 250 give 2
			// stars, and a score of 50 gives 0.
			for(int i = 0; i < curGameLevel.starScores.Length; i++)
			{
				if(gameScore >= curGameLevel.starScores[i])
				{
					star ++;
				}else
				{
					break;
				}
			}
			return star;  
		} 
	}
	public GameLevelRewards getCurReward
	{
		get
		{
			GameLevelRewards rewards = new GameLevelRewards ();
			// The result is the current star's reward minus the reward at index starCount - 1. For
			// example, 30 gold at the current star and 10 at that index give 20. When the reward
			// at that index is null, the current reward is returned whole.
			GameLevelRewards curRewards = curGameLevel.GetReward (getCurLevelStar - 1);
			GameLevelRewards minRewards = curGameLevel.GetReward (curGameLevel.starCount - 1);
			if(minRewards != null)
			{
				rewards.diamond = curRewards.diamond - minRewards.diamond;
				rewards.gold = curRewards.gold - minRewards.gold;
				return rewards;
			}else
			{
				return curRewards;
			}
		}
	}
	public bool IsMeetGetLetter
	{
		get
		{
			for(int i = 0; i < letterTargetList.Count; i ++)
			{
				if(!letterTargetList[i].isGet)
				{
					return false;
				}
			}
			return true; 
		}
	}
	//达到分数要求
	public bool IsMeetGetScore
	{
		get
		{
			if(gameScore >= curGameLevel.starScores[0])
			{
				return true;
			}else
			{
				return false;
			}
		}
	}
	//个性化关卡
	public bool IsMeetGetItem
	{
		get
		{
			for(int i = 0; i < levelTargets.Length; i++)
			{
				// Compares each progress count with the required count at the same index; with no
				// targets the property is true.
				if(levelTargets[i].targetCount < curGameLevel.GetLevelTarget(i).targetCount)
				{
					return false;
				}
			}
			return true;
		}
	}
	public bool IsMeetGetItemTotal
	{
		get
		{
			// Sums progress over all targets, whatever their type, and compares the sum with
			// popItemTotal.
			if(getCurItemTotal >= curGameLevel.popItemTotal)
			{
				return true;
			}else
			{
				return false;
			}
		}
	}
	//当目标分数满足，并且用光所有的步骤
	public bool IsMeetGetScoreAndStepRunout
	{
		get
		{
			if(IsMeetGetScore && gameStep == 0)
			{
				return true;
			}else
			{
				return false;
			}
		}
	}
	public bool IsTargetItem(Item thisItem)
	{
		// Reads the level's own targets, so the answer does not depend on progress.
		for(int i = 0; i < curGameLevel.levelTargetCount ; i++)
		{
			if(curGameLevel.GetLevelTarget(i).targetItem == thisItem)
			{
				return true;
			}
		}
		return false;
	}
	public bool IsDefulTargetItem(Item thisItem)
	{
		if(thisItem.itemType == ItemType.Deful)
		{
			return IsTargetItem(thisItem);
		}
		return false;
	}
	public int getCurItemTotal
	{
		get
		{
			int count = 0;
			for(int i = 0; i < levelTargets.Length; i++)
			{
				count += levelTargets[i].targetCount;
			}
			return count;
		}
	}
	public int getNeedItemTotal
	{
		get
		{
			return curGameLevel.popItemTotal;
		}
	}
	public int getTargetScore { get {return curGameLevel.starScores[0];}}
	/// <summary>
	/// Reads index 2, so the level needs at least three star thresholds.
	/// </summary>
	public int getMaxScore { get {return curGameLevel.starScores[2];}}
	//根据星级得分数
	public int GetScoreFromStar(int starLevel)
	{
		// Returns 0 for a star level past the last threshold.
		if(starLevel < curGameLevel.starScores.Length)
		{
			return curGameLevel.starScores[starLevel];
		}
		return 0;
	}
	//根据索引获得游戏关卡目标
	public GamingLevelTargets GetGamingLevelTarget(int inex)
	{
		if(inex < levelTargets.Length)
		{
			return levelTargets[inex];
		}
		return null;
	}
	public int[] GetTargetItemCount(int inex)
	{
		if(inex < levelTargets.Length)
		{
			GameLevel.LevelTarget levelTarget = levelTargets[inex];
			// The pair is {progress, required}; an index past the end yields {0, 0}.
			return new int[]{levelTarget.targetCount, curGameLevel.GetLevelTarget(inex).targetCount};
		}
		return new int[2];
	}
	public string GetTargetItemString(int inex)
	{
		if(inex < levelTargets.Length)
		{
			GameLevel.LevelTarget levelTarget = levelTargets[inex];
			// Gives text such as "3/10" (progress/required).
			return levelTarget.targetCount + "/" + curGameLevel.GetLevelTarget(inex).targetCount;
		}
		return string.Empty;
	}
	public string GetTargetItemSurplusString(int inex)
	{
		if(inex < levelTargets.Length)
		{
			GameLevel.LevelTarget levelTarget = levelTargets[inex];
			int surplus = curGameLevel.GetLevelTarget(inex).targetCount - levelTarget.targetCount;
			// Clamped so that overshooting shows "0" rather than a negative number; for example,
			// required 10 with progress 12.
			surplus = surplus < 0 ? 0 : surplus;
			return surplus.ToString();
		}
		return string.Empty;
	}
	public bool GetTargetItemCompose(int inex)
	{
		if(inex < levelTargets.Length)
		{
			GameLevel.LevelTarget levelTarget = levelTargets[inex];
			// A target counts as complete once progress reaches the requirement; indexes past the
			// end read as not complete.
			if(levelTarget.targetCount >= curGameLevel.GetLevelTarget(inex).targetCount)
			{
				return true;
			}
		}
		return false;
	}
	public Texture2D GetTargetItemTexture(int inex)
	{
		if(inex < levelTargets.Length)
		{
			GameLevel.LevelTarget levelTarget = levelTargets[inex];
			return levelTarget.targetItem.GetUIShowTexture();
		}
		return null;
	}
	public Texture2D[] GetTargetItemTextures()
	{
		Texture2D[] re = new Texture2D[levelTargets.Length];
		for(int i = 0; i < levelTargets.Length; i++)
		{
			re[i] = levelTargets[i].targetItem.GetUIShowTexture();
		}
		return re;
	}

	//字母宝箱
	GamingLetterTarget GetLetterTarget(string letterValue)
	{
		for(int i = 0; i < letterTargetList.Count; i ++)
		{
			if(letterTargetList[i].letter == letterValue)
			{
				return letterTargetList[i];
			}
		}
		return null;
	}
	void AddLetterTarget(char addLetter)
	{
		if(string.IsNullOrEmpty (addLetter.ToString()))
		{
			return;   
		}
		// Non-letter characters such as digits or spaces are ignored, and duplicates are skipped,
		// so each letter appears once.
		if(!char.IsLetter (addLetter))
		{
			return;
		}
		
		if(!ContainLetterTarget(addLetter.ToString()))
		{
			letterTargetList.Add(new GamingLetterTarget(addLetter.ToString()));
		}
	}
	public bool LetterIsHasbeen(string thisLetter)
	{
		GamingLetterTarget thisLetterTarget = GetLetterTarget (thisLetter);
		if(thisLetterTarget == null)
		{
			return false;
		}
		if(thisLetterTarget.isGet)
		{
			return true;
		} 

		return false;
	}
	public bool LetterIsCanGet(string thisLetter)
	{
		GamingLetterTarget thisLetterTarget = GetLetterTarget (thisLetter);
		if(thisLetterTarget == null)
		{
			return false;
		}
		
		if(thisLetterTarget.isGet)
		{
			return false;
		} 
		
		return true;
	}
	public bool ContainLetterTarget(string letterValue)
	{
		return GetLetterTarget (letterValue) == null ? false : true;
	}
	//根据字母宝箱值直接获得
	public bool SetLetterTargetGet(string getLetter)
	{
		// Uppercases first so it matches both lists, which store uppercase. It marks the letter as
		// taken among loadable letters even when it is not a level target. It returns true only on
		// the first collection of a target letter, so repeated calls return false.
		getLetter = getLetter.ToUpper ();

		GamingLetterTarget target =  GetLetterTarget (getLetter);
		for(int i = 0; i < canLaodLettersList.Count; i ++)
		{
			if(canLaodLettersList[i].letter == getLetter)
			{
				canLaodLettersList[i].isGet = true;
			}
		}

		if(target != null)
		{
			if(!target.isGet)
			{
				target.isGet = true;
				return true;
			}else
			{
				return false;
			}
		}
		return false;
	}
	public bool LetterIsCanLoad(string letter)
	{
		for(int i = 0; i < canLaodLettersList.Count; i ++)
		{
			if(canLaodLettersList[i].letter == letter)
			{
				// A letter not in the list of 26 returns false.
				return canLaodLettersList[i].isGet ? false : true;
			} 
		}
		return false;
	}
	public string GetRandomLevelLetter()
	{
		List<string> allLetters = new List<string>();
		for(int i = 0; i < canLaodLettersList.Count; i ++)
		{
			if(!canLaodLettersList[i].isGet)
			{
				allLetters.Add(canLaodLettersList[i].letter);
			}
		}

		if(allLetters.Count <= 0)
		{
			return string.Empty;
		}
		// Unity's integer Random.Range excludes its upper bound, so any index of the list can be
		// picked. The method returns an empty string once every letter is taken.
		return allLetters[Random.Range(0, allLetters.Count)];
	}
	//可以在关卡被进来的道具信息
	public GameLevel.LevelLoadItem GetCanLoadItemInfo()
	{ 
		// The overloads fill in defaults: without an item type the type filter is off, and without
		// a spawn type DropSpawn is used.
		return GetCanLoadItemInfo (false, ItemType.Deful, LatticeSpawnItemType.DropSpawn);
	}
	public GameLevel.LevelLoadItem GetCanLoadItemInfo(ItemType itemType)
	{ 
		return GetCanLoadItemInfo (true, itemType, LatticeSpawnItemType.DropSpawn);
	}
	public GameLevel.LevelLoadItem GetCanLoadItemInfo(LatticeSpawnItemType spawnType)
	{
		return GetCanLoadItemInfo (false, ItemType.Deful, spawnType);
	}
	public GameLevel.LevelLoadItem GetCanLoadItemInfo(ItemType itemType, LatticeSpawnItemType spawnType)
	{ 
		return GetCanLoadItemInfo (true, itemType, spawnType);
	}
	public GameLevel.LevelLoadItem GetCanLoadItemInfo(bool designationItemType, ItemType itemType, LatticeSpawnItemType spawnType)
	{
		List<GameLevel.LevelLoadItem> allLoadItems = GetAllCanLoadItemInfo (designationItemType, itemType, spawnType);

		if(allLoadItems.Count > 0)
		{
			// Picks one eligible entry at random; null when none pass.
			return allLoadItems[Random.Range(0, allLoadItems.Count)];
		}
		return null;
	}

	public List<GameLevel.LevelLoadItem> GetAllCanLoadItemInfo(bool designationItemType, ItemType itemType, LatticeSpawnItemType spawnType)
	{
		List<GameLevel.LevelLoadItem> allLoadInfo = new List<GameLevel.LevelLoadItem>();
		
		for(int i = 0; i < curGameLevel.loadItemCount; i ++)
		{
			bool isCanLoad = false;
			GameLevel.LevelLoadItem levelLoadItem = curGameLevel.GetLoadItem(i);//根据当前索引获取关卡数据

			//数据检测
			//并且一个物品不被刷新超过关卡里面规定的最大值
			if(InGamingItemCount.ContainsKey(levelLoadItem.loadItem))
			{
				// Items never loaded yet skip this block and pass. For loaded ones, maxCount 0
				// means no cap; for example, maxCount 3 with 3 on the board blocks the entry.
				if(GetInGamingItemCount(levelLoadItem.loadItem) < levelLoadItem.maxCount || levelLoadItem.maxCount  == 0)
				{   // 物品类型不为0
					if(levelLoadItem.loadItem.itemType != ItemType.Deful)
					{ //游戏目标中的物品总量
						// Non-Deful items are also held back once destroyed plus on-board
						// instances reach what a level target needs. For example, need 5 with 2
						// destroyed and 3 on board gives 5, so no more spawn. Items with no target
						// are not limited here.
						int targetItemCount = GetTargetItemNeedCount(levelLoadItem.loadItem);
						int curItemCount = GetItemDieCount(levelLoadItem.loadItem) + GetInGamingItemCount(levelLoadItem.loadItem);
						//没有目标数量 || 当前量小于目标量
						if(targetItemCount == 0)
						{
							isCanLoad = true;
							 
						}else if(curItemCount < targetItemCount)
						{
							isCanLoad = true;
						}
						if(spawnType == LatticeSpawnItemType.DropEndSpawn)
						{
							Debug.Log("TargetCount:" + curItemCount);
						}
					}else
					{
						isCanLoad = true;
					}
				}
			}else
			{
				isCanLoad = true;
			}
			//隐藏地图
			if(curGameLevel.haveHideLattice && levelLoadItem.loadItem == curGameLevel.hideMapSetting.needItem && GetItemDieCount(curGameLevel.hideMapSetting.needItem)
			   >= curGameLevel.hideMapSetting.needCount)
			{
				// The checks from here on veto regardless of the counts above. The hidden map's
				// needed item stops spawning once as many have been destroyed as its setting asks.
				isCanLoad = false;
			}
			//设计的限制
			if(levelLoadItem.loadItem.itemType != itemType && designationItemType)
			{// 如果指定了类型，且与实际类型不一致，则不生成
				isCanLoad = false; //停止生成
			}
			// Only entries whose spawn type equals the requested one pass, so a DropSpawn request
			// never returns a DropEndSpawn entry.
			if(levelLoadItem.spawnType != spawnType)
			{
				isCanLoad = false;
			}

			if(isCanLoad)
			{ //满足上述要求，可以增加一个
				allLoadInfo.Add(levelLoadItem);
			}
		}
		return allLoadInfo;
	}
	public List<Item> GetAllCanLoadItem()
	{
		List<Item> re = new List<Item>();
		// Uses the same defaults as the parameterless GetCanLoadItemInfo but returns every
		// eligible item. An item listed in several load entries can appear more than once.
		List<GameLevel.LevelLoadItem> loadItems = GetAllCanLoadItemInfo (false, ItemType.Deful, LatticeSpawnItemType.DropSpawn);
		foreach(var loadItem in loadItems)
		{
			re.Add(loadItem.loadItem);
		}
		return re;
	}
	//根据物品得到物品损坏的数量
	public int GetItemDieCount(Item dieItem)
	{
		if(DieItemCount.ContainsKey(dieItem))
		{
			return DieItemCount[dieItem];
		}
		return 0;
	}
	public int GetPopItemCount(Item popItem)
	{
		if(PopItemCount.ContainsKey(popItem))
		{
			return PopItemCount[popItem];
		}
		return 0;
	}
	//当前游戏物品存在的数量
	public int GetInGamingItemCount(Item thisItem)
	{
		if(InGamingItemCount.ContainsKey(thisItem))
		{
			return InGamingItemCount[thisItem];
		}
		return 0;
	}
	//得到游戏项目中目标需要的数量
	public int GetTargetItemNeedCount(Item thisItem)
	{
		for(int i = 0; i < curGameLevel.levelTargetCount; i ++)
		{
			if(thisItem == curGameLevel.GetLevelTarget(i).targetItem)
			{
				return curGameLevel.GetLevelTarget(i).targetCount;
			}
		}
		return 0;
	}
	//得到物品进入游戏时的表现

	public void SetItemGetTransform(Item thisItem, Transform getTransform)
	{
		// Keeps one entry per item: an existing entry has its transform replaced instead of a
		// second one being added.
		for(int i = 0; i < itemGetTransformCount ; i ++)
		{
			GamingItemGetTransform gamingItemGetTransform = _itemGetTransform[i];
			if(thisItem == gamingItemGetTransform.getItem)
			{
				gamingItemGetTransform.getTransform = getTransform;
				return;
			}
		}
		_itemGetTransform.Add(new GamingItemGetTransform(thisItem, getTransform));
	}
	public Transform GetItemUITransform(Item thisItem)
	{
		// Lookup order: first a tracked needTargetItem whose specificPopData.upperNullItem is this
		// item, then overrides from SetItemGetTransform, then the hidden-map and ITN positions,
		// then the UI slot of a matching level target. Returns null when nothing matches.
		for(int i = 0; i < needTargetItem.Count; i ++)
		{
			UI_ItemUI item = needTargetItem[i];
			if(item != null && item.item.specificPopData.upperNullItem == thisItem)
			{
				return item.transform;
			}
		}

		for(int i = 0; i < itemGetTransformCount ; i ++)
		{
			GamingItemGetTransform gamingItemGetTransform = _itemGetTransform[i];
			if(thisItem == gamingItemGetTransform.getItem)
			{
				return gamingItemGetTransform.getTransform;
			}
		}
		if(curGameLevel.haveHideLattice && curGameLevel.hideMapSetting.needItem == thisItem)
		{
			return hideMapeTargetUIPos;
		}
		if(curGameLevel.haveITNItem && curGameLevel.itemITNSetting.targetItem == thisItem)
		{
			return ITNTargetUIPos;
		}
		for(int i = 0; i < targetCount ; i ++)
		{
			if(levelTargets[i].targetItem == thisItem)
			{
				return levelTargets[i].uiTransform;
			}
		}

		return null;
	}
	public void RemoveItemGetTransform(Item thisItem)
	{
		for(int i = 0; i < itemGetTransformCount ; i ++)
		{
			GamingItemGetTransform gamingItemGetTransform = _itemGetTransform[i];
			if(thisItem == gamingItemGetTransform.getItem)
			{
				_itemGetTransform.Remove(gamingItemGetTransform);
			}
		}
	}
	//游戏事件函数
	//游戏分数发生变化
	public void OnGameScoreChange(int changeScore)
	{
		gameScore += changeScore;
		// Clamped at zero, so a penalty larger than the score leaves 0; for example, 30 - 50 gives
		// 0.
		gameScore = gameScore <= 0 ? 0 : gameScore;
	}
	//道具加载事件
	public void OnItemLoad(UI_ItemUI loadItem)
	{
		//关卡目标检测
		for(int i = 0; i < levelTargets.Length ; i ++)
		{
			// For GamingAllPop targets each load subtracts one and OnItemDie adds one back, so
			// progress is destroyed minus loaded. For example, two loaded and one destroyed leaves
			// -1.
			GameLevel.LevelTarget levelTarget = levelTargets[i];
			if(levelTarget.targetType == GameLevel.LevelTargetType.GamingAllPop && levelTarget.targetItem == loadItem.item)
			{
				levelTarget.targetCount--;
			}
		}
		//数据加载
		if(!InGamingItemCount.ContainsKey(loadItem.item))
		{
			InGamingItemCount.Add(loadItem.item, 0);
		}
		// Counts instances currently on the board; OnItemDie decrements it, and
		// GetAllCanLoadItemInfo compares it with maxCount.
		InGamingItemCount[loadItem.item] ++;

		if(loadItem.haveLetter)
		{
			letterItemCount ++;
		}
		// The Contains check keeps the same UI instance from being tracked twice in this list.
		if(loadItem.item.isDeathStep && !haveDeathStepItem.Contains(loadItem))
		{
			haveDeathStepItem.Add(loadItem);
		}
		if(loadItem.item.isSpecificPopType && loadItem.item.specificPopData.itemGamePopType == GamePopType.GetTargetItem)
		{
			needTargetItem.Add(loadItem);
		}
		// Side-spawn instances are grouped by item so the group can be dropped once it is empty.
		if(loadItem.item.sideSpawn)
		{
			if(!sideSpawnItemLists.ContainsKey(loadItem.item))
			{
				sideSpawnItemLists.Add(loadItem.item, new SideSpawnItemsList());
			}
			sideSpawnItemLists[loadItem.item].sideSpawnItemUI.Add(loadItem);
		}
	}
	//道具消除出现时
	public void OnItemPop(UI_ItemUI popItemUI, int popCount)
	{
		Item popItem = popItemUI.item;
		for(int i = 0; i < levelTargets.Length ; i ++)
		{
			GameLevel.LevelTarget levelTarget = levelTargets[i];
			if(levelTarget.targetType == GameLevel.LevelTargetType.PopCount && levelTarget.targetItem == popItem)
			{
				// PopCount targets add the popCount passed in, while PopItemCount grows by one per
				// call whatever popCount is.
				levelTarget.targetCount += popCount;
			}
		}

		if(!PopItemCount.ContainsKey(popItem))
		{
			PopItemCount.Add(popItem, 0);
		}
		PopItemCount[popItem]++;

	}
	//道具消除消失时
	public void OnItemDie(UI_ItemUI dieItemUI, int dieCount)
	{
		Item dieItem = dieItemUI.item;
		for(int i = 0; i < levelTargets.Length ; i ++)
		{
			GameLevel.LevelTarget levelTarget = levelTargets[i];
			if(levelTarget.targetType == GameLevel.LevelTargetType.DieCount && levelTarget.targetItem == dieItem)
			{
				// DieCount targets add dieCount; GamingAllPop targets add one per call, balancing
				// the decrement in OnItemLoad.
				levelTarget.targetCount += dieCount;
			}
			if(levelTarget.targetType == GameLevel.LevelTargetType.GamingAllPop && levelTarget.targetItem == dieItem)
			{
				levelTarget.targetCount ++;
			}
		}
		if(InGamingItemCount.ContainsKey(dieItem))
		{
			// Clamped at zero, with a warning, when deaths outnumber recorded loads.
			InGamingItemCount[dieItem]--;
			if(InGamingItemCount[dieItem] < 0)
			{
				InGamingItemCount[dieItem] = 0;
				Debug.LogWarning(dieItem.itemName + ":游戏中的数量不对");
			}
		}
		if(dieItemUI.haveLetter)
		{
			dieItemUI.ClearLetterUI();
			letterItemCount --;
		}
		if(sideSpawnItemLists.ContainsKey(dieItemUI.item))
		{
			// isGet is set before RemoveItemUIInGame runs, which drops the whole group once its
			// last instance is removed. The flag therefore stays visible only while other
			// instances remain.
			sideSpawnItemLists[dieItemUI.item].isGet = true;
		}
		if(!DieItemCount.ContainsKey(dieItem))
		{
			DieItemCount.Add(dieItem, 0);
		}
		DieItemCount[dieItem]++;
		
		// Removal comes last so the side-spawn group still exists when it is flagged above.
		RemoveItemUIInGame(dieItemUI);
	}
	//游戏步当变化
	public void OnGameStepChange(int changeStep)
	{
		gameStep += changeStep;
		// Clamped at zero, so remaining steps never go negative.
		gameStep = gameStep <= 0 ? 0 : gameStep;
	}
	//从数据线和视觉线中移除一个道具（当一个道具失去作用时）
	void RemoveItemUIInGame(UI_ItemUI removeItemUI)
	{
		if(curMoveItem.Contains(removeItemUI))
		{
			curMoveItem.Remove(removeItemUI);
		}

		if(curDeathingItem.Contains(removeItemUI))
		{
			curDeathingItem.Remove(removeItemUI);
		}

		if(haveDeathStepItem.Contains(removeItemUI))
		{
			haveDeathStepItem.Remove(removeItemUI);
		}
		if(needTargetItem.Contains (removeItemUI))
		{
			needTargetItem.Remove(removeItemUI);
		}

		// The group is removed once empty, so a later load of the same item starts a fresh group
		// with isGet false.
		if(sideSpawnItemLists.ContainsKey(removeItemUI.item))
		{
			if(sideSpawnItemLists[removeItemUI.item].sideSpawnItemUI.Contains(removeItemUI))
			{
				sideSpawnItemLists[removeItemUI.item].sideSpawnItemUI.Remove(removeItemUI);
			}
			if(sideSpawnItemLists[removeItemUI.item].sideSpawnItemUI.Count <= 0)
			{
				sideSpawnItemLists.Remove(removeItemUI.item);
			}
		}
	}

	//////////////////////////////////
	public class GamingItemGetTransform
	{
		public Item getItem;
		public Transform getTransform;
		public GamingItemGetTransform(Item setGetItem, Transform setGetTransform)
		{
			getItem = setGetItem;
			getTransform = setGetTransform;
		} 
	}
	/// <summary>
	/// Adds the UI slot that GetItemUITransform returns for this target's item.
	/// </summary>
	public class GamingLevelTargets : GameLevel.LevelTarget
	{
		public Transform  uiTransform;
	}
	public class GamingLetterTarget
	{
		//目标
		public string letter;
		public bool isGet;
		public GamingLetterTarget(string setLetter)
		{
			letter = setLetter;
		}
	}
	/// //////////////////////////////
	public class SideSpawnItemsList
	{
		/// <summary>
		/// Set when any instance in the group is destroyed.
		/// </summary>
		public bool isGet;
		public List<UI_ItemUI> sideSpawnItemUI = new List<UI_ItemUI>();
	}

}
