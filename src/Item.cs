/*
 * Holds the editor-configured data for one board item: spawn parameters, level textures,
 * pop/drop/line flags, sounds, effects, death events and a list of "expand pop compose" items.
 * ItemSpawnInfo is a plain serializable record, and Copy moves all six of its fields at once. Item
 * exposes its level textures and expand entries through index accessors that check only the upper
 * bound and return null past the end. For the expand list, the selection mode and curExpandItem
 * together decide whether a given item counts as matching.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ItemSpawnInfo
{
	public int itemLevel;
	public int deathStep;
    public bool randomLevel;

    public int width = 1;
    public int high = 1;
    public string letter = string.Empty;

    /// <summary>
    /// Only itemLevel and deathStep are set here, so width and high stay 1, letter stays empty and
    /// randomLevel stays false from their initializers.
    /// </summary>
    public ItemSpawnInfo()
	{ 
		itemLevel = 0;
		deathStep = 0;
	} 
	
	public ItemSpawnInfo( int setItemLevel, int setDeathStep)
	{
		itemLevel = setItemLevel;
		deathStep = setDeathStep;
	}
	
	public void Copy(ItemSpawnInfo copySpawnInfo)
	{
		// A null source leaves every field of this instance unchanged.
		if( copySpawnInfo == null)return;
		
		itemLevel = copySpawnInfo.itemLevel;
		deathStep = copySpawnInfo.deathStep;

        width = copySpawnInfo.width;
        high = copySpawnInfo.high;

        randomLevel = copySpawnInfo.randomLevel;
        letter = copySpawnInfo.letter;
	}
}

public class Item : MonoBehaviour 
{
	public enum StopPopType
	{
		All,
		LifeMoreThan,
		LifeLessThan,
		LifeEqual,
		LevelMoreThan,
        LevelLessThan,
        LevelEqual,
		IsNotDeath,
	}
	
	[System.Serializable]
	public class StopPopData
	{		
		public StopPopType stopPopType = StopPopType.All;
		public int stopLife=0;
		public int stopLevel=0;
	}

    [System.Serializable]
    public class ItemLevelData
    {
        public Texture2D itemTexuture;
    }

	public Texture2D itemIcon;
    public Texture2D itemGetIcon;
    public Texture2D letterIcon;

    [System.Serializable]
	public class SoundSetting
	{
		public AudioClip clickSound;
		public AudioClip switchSound;
		public AudioClip startMoveSound;
		public AudioClip popSound;
		public AudioClip spawnSound;
        public AudioClip deathSound;
        public AudioClip dropSound;

        public AudioClip startGetSound;
        public AudioClip getSound;
	}
	
	[System.Serializable]
	public class EffectSetting
	{
		public ItemEffect clickEffect;
		public ItemEffect popEffect;
		public ItemEffect spawnEffect;
		public ItemEffect highlightEffect;
        public ItemEffect getEffect;
    }

    [System.Serializable]
    public class ExpandItemsData
    {
        public Item expandItems;
        public Texture2D expandIcon;
        public ExpandItemsData()
        {

        }
        
        public ExpandItemsData(Item setItem, Texture2D setTexture)
        {
            expandItems = setItem;
            expandIcon = setTexture;
        }
    }

	[System.Serializable]
	public class ExpandPopComposeItemInfo
	{
		public ExpandPopComposeItem expandType;
		public List<ExpandItemsData> expandItems = new List<ExpandItemsData>();
		public Item curExpandItem;
		public bool copyColor;
        public bool replaceIcon;

        public ExpandPopComposeItemInfo()
        {

        }

        /// <summary>
        /// Builds a new list of new ExpandItemsData wrappers, so adding or removing entries in the
        /// copy does not touch this list, while the Item and Texture2D references inside are
        /// shared. The copy's curExpandItem starts null because it is not assigned here.
        /// </summary>
        public ExpandPopComposeItemInfo CopyNewInfo()
		{
			ExpandPopComposeItemInfo info = new ExpandPopComposeItemInfo();
			info.expandType = expandType;
            if(expandItems != null && expandItems.Count > 0)
                for (int i = 0; i < expandItems.Count; i++)
                {
                    info.expandItems.Add(new ExpandItemsData(expandItems[i].expandItems, expandItems[i].expandIcon));
                }
			info.copyColor = copyColor;
            info.replaceIcon = replaceIcon;
			return info;
		}
	}

	[System.Serializable]
	public class SpecialEventSetting
	{
		public Item doEventItem;
		public ItemSpecialEventType eventType;
		public Item item;
		public int itemLevel;
		public int count;
		
		/// <summary>
		/// Cycles itemLevel through 0 to itemLevelCount-1 and then wraps to 0. With 3 levels the
		/// sequence is 0, 1, 2, 0. With 0 levels the test 0 &lt; -1 fails, so itemLevel stays 0.
		/// </summary>
		public void SwichLevel()
		{
			if (item == null) return;
			if (itemLevel < item.itemLevelCount-1) itemLevel++;
			else itemLevel = 0;
		}
		
		public Texture2D ItemLevelTexture()
		{
			// Returns null when there is no item or itemLevel is at or past the level count.
			if (item == null) return null;
			if (itemLevel < item.itemLevelCount) return item.GetItemLevelTexture(itemLevel);
			else return null;
		}

		/// <summary>
		/// Copies eventType, item, itemLevel and count, while doEventItem in the new setting stays
		/// null.
		/// </summary>
		public SpecialEventSetting NewSpecialEvent()
		{
			return new SpecialEventSetting(){eventType = this.eventType, item = this.item, itemLevel = this.itemLevel, 
			count = this.count};
		}
	}
	
	[System.Serializable]
	public class SpecificPopData
	{
		public GamePopType itemGamePopType;
		public Item upperNullItem;
		
		public SpecificPopData()
		{
		}
	}

	public int life = 1;
    /// <summary>
    /// Derived from the serialized itemLevelData list, and every level accessor below checks its
    /// index against this value.
    /// </summary>
    public int itemLevelCount
    {
        get 
        {
            return itemLevelData.Count;
        }
    }

    public Texture2D GetFirstItemLevelTexture()
    {
        if (itemLevelCount > 0)
        {
            return itemLevelData[0].itemTexuture;
        }

        return null;
    }
    
    /// <summary>
    /// Only the upper bound is checked, so callers must pass a non-negative index, because List
    /// indexing throws on negatives.
    /// </summary>
    public Texture2D GetItemLevelTexture( int inex)
    {
        if (inex < itemLevelCount)
        {
            return itemLevelData[ inex].itemTexuture;
        }

        return null;
    }
    
    /// <summary>
    /// Prefers the dedicated icon, then the level 0 texture, and returns null if neither exists.
    /// </summary>
    public Texture2D GetUIShowTexture()
    {
        if (itemIcon != null)
            return itemIcon;

        return GetFirstItemLevelTexture();
    }
    
    public ItemLevelData GetItemLevelData( int inex)
    {
        if (inex < itemLevelCount)
        {
            return itemLevelData[ inex]; 
        }

        return null;
    }
    
    public void AddItemLevel()
    {
        // Appends an entry whose itemTexuture is null until it is set in the inspector.
        itemLevelData.Add(new ItemLevelData());
    }
    
    public void RemoveLastItemLevel()
    {
        // Does nothing on an empty list.
        if (itemLevelCount > 0)
        {
            itemLevelData.RemoveAt(itemLevelCount-1);
        }
	}

	[SerializeField]
	private  SpecificPopData _specificPopData = new SpecificPopData();
	public SpecificPopData specificPopData
	{
		get 
		{
			return _specificPopData;
		}

		set 
		{
			_specificPopData = value;
		}
    }

    /// <summary>
    /// Each entry's position is its level number, as used by GetItemLevelTexture and
    /// SpecialEventSetting.itemLevel.
    /// </summary>
    [SerializeField]
    private List<ItemLevelData> itemLevelData = new List<ItemLevelData>();

	public bool isFull = true;
	public bool isDrop = true;
	public bool isPop = true;
	public bool isCanLine = true;
	public bool isTouch = true;
    public bool isPropsCanPop = true;
    public bool isPlayAnimation = true;

	public int height = 128;
	public int width = 128;
	
	public int sizeX=1;
	public int sizeY=1;
	
	public bool sidePop;
	public bool isFllow;
	public bool isStopPop;
	public bool isStopLine;
	public bool isFllowLine;
	
	public ItemType itemType;

	public PopPropsType popPropsType;

	public DropPropsType dropPropsType;
	
	public Color itemColor = Color.white;
	
	public StopPopData stopPopData = new StopPopData();
	
	[HideInInspector]
	public SoundSetting soundSetting = new SoundSetting();
	[HideInInspector]
	public EffectSetting effectSetting = new EffectSetting();
	
    [SerializeField]
	[HideInInspector]
	private List<SpecialEventSetting> _onPlayerDeathSpecialEvent = new List<SpecialEventSetting>();

	
	[SerializeField]
	[HideInInspector]
	private List<SpecialEventSetting> _onSelfDeathSpecialEvent = new List<SpecialEventSetting>();
	
	[SerializeField]
	[HideInInspector]
	private ExpandPopComposeItemInfo expandPopComposeItem = new ExpandPopComposeItemInfo();
	public ExpandPopComposeItemInfo getExpandPopComposeItem { get { return expandPopComposeItem;} }
    public int expandPopComposeItemCount { get { return expandPopComposeItem.expandItems.Count; } }
	public void AddExpandPopComposeItem(ExpandItemsData addItem)
	{
		expandPopComposeItem.expandItems.Add(addItem);
	}

	public void RemoveExpandPopComposeItem(ExpandItemsData expandItem)
	{
		// Removes only the first entry that is the same object, and nothing if it is absent.
		if(expandPopComposeItem.expandItems.Contains(expandItem))
		expandPopComposeItem.expandItems.Remove(expandItem);
	}

	public void RemoveLastExpandPopComposeItem()
	{
		if (expandPopComposeItemCount > 0)
		{
			expandPopComposeItem.expandItems.RemoveAt(expandPopComposeItemCount-1);
		}
	}

    /// <summary>
    /// Like the level accessors, a negative index is not guarded.
    /// </summary>
    public ExpandItemsData GetExpandPopComposeItem( int index)
    {
        if (index < expandPopComposeItemCount)
        {
            return expandPopComposeItem.expandItems[index]; 
        }
        
        return null;
    }

	public void SetAssignExpandPopComposeItem(Item setItem)
	{
		expandPopComposeItem.curExpandItem = setItem;
	}

	/// <summary>
	/// Returns true only if thisItem appears in the expand list. It also depends on the mode:
	/// AllContain accepts any listed item, while AssignItem and RandomAssign accept only the one in
	/// curExpandItem. Any other mode returns false. For example, with the list [A, B],
	/// curExpandItem = B and mode AssignItem, A gives false and B gives true.
	/// </summary>
	public bool HaveExpandPopComposeItem(Item thisItem)
	{
		bool haveItem = false;
		for (int i = 0; i < expandPopComposeItemCount; i++)
		{
			if (thisItem == GetExpandPopComposeItem(i).expandItems)
			{
				haveItem = true;
				break;
			}
		}
		
		if (haveItem == false) return false;

		switch (expandPopComposeItem.expandType)
		{
			case ExpandPopComposeItem.AllContain: 
				if (haveItem == true) return true;
				break;
			case ExpandPopComposeItem.AssignItem: 
			case ExpandPopComposeItem.RandomAssign: 
				if (expandPopComposeItem.curExpandItem == thisItem) return true;
				break;
		}
		
		return false;
	}

	/// <summary>
	/// Unlike HaveExpandPopComposeItem, this checks only whether thisItem is in the list and
	/// ignores the mode and curExpandItem.
	/// </summary>
	public bool ContainExpandPopComposeItem(Item thisItem)
	{
		for (int i = 0; i < expandPopComposeItemCount; i++)
		{
			if (thisItem == GetExpandPopComposeItem(i).expandItems) return true;
		}
		
		return false;
	}

	public void RandomSetExpandPopComposeItem()
	{
		// The integer Random.Range excludes its upper bound, so the pick is an index from 0 to
		// count-1. An empty list leaves curExpandItem as it was.
		if (expandPopComposeItemCount > 0)
            expandPopComposeItem.curExpandItem = expandPopComposeItem.expandItems[Random.Range(0,expandPopComposeItemCount)].expandItems;
	}
	

	public List<SpecialEventSetting> onPlayerDeathSpecialEvent 
	{ 
		get
		{
			return _onPlayerDeathSpecialEvent;
		}

		set
		{
			// Replacing the list works only when running in the editor, and is silently ignored in
			// a player build. The returned list can still be modified in place through the getter.
			if (Application.isEditor)
				_onPlayerDeathSpecialEvent = value;
		}
	}

	public List<SpecialEventSetting> onSelfDeathSpecialEvent
	{ 
		get
		{
			return _onSelfDeathSpecialEvent;
		}

		set
		{
			if (Application.isEditor)
				_onSelfDeathSpecialEvent = value;
		}
	}

	public string itemName;
	
	public int score;
	
	public int depth;
	
	public int deathStep;
	
	public bool isDeathStep;
	
	public bool sideSpawn;
	
	public bool haveExpandPopCompose;

    public bool isGetMove = true;

    public bool isSpecificPopType;

    public ItemSpecialPrefab itemSpecialPrefab;

    /// <summary>
    /// Uses the same wrap rule as SpecialEventSetting.SwichLevel, but returns the result instead of
    /// storing it. With 3 levels, curLevel 1 gives 2 and curLevel 2 gives 0. A null item gives 0.
    /// </summary>
    public static int GetSwtichItemLevel(Item thisItem, int curLevel)
    {
        // 切換時要讀 多圖層
        int level = 0;
        if (thisItem == null) return 0;
        
        if (curLevel < thisItem.itemLevelCount-1)
            level = curLevel + 1;
        else
            level = 0;
        
        return level;
    }

    public bool isHightNullToDeath;
}
