/*
 * Drives one block on the puzzle board. SetItem loads an Item definition into the textures, labels
 * and collider, and gives the block its own copies of the Item's event and compose data. After
 * that, Update runs a per-frame state machine keyed on itemGamingType. Other code changes that
 * state through SetGamingType, either at once or after a delay, and transient states such as
 * Spawn, OnClick, CancelSelect and ToPop act in one frame and then hand over to a steady state.
 * Movement is a waypoint queue: SetPos appends points, StartMove begins after a delay, and each
 * MoveFinished call drops the reached point and tweens on to the next. Death runs DefulDeath, then
 * PlayDeathAnimation (a curved flight toward toDeathTransform or a plain clip), then IsDeathOver,
 * which hands the block to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The required UI_Item_Alpha is fetched in Awake and exposed through getItemAlpha.
/// </summary>
[RequireComponent(typeof(UI_Item_Alpha))] 
public class UI_ItemUI : MonoBehaviour 
{
	/// <summary>
	/// Current state of the state machine in PlayGamingType. Changes made through SetGamingType
	/// fire onItemGamingTypeChange, while Init writes this field directly without notifying.
	/// </summary>
	public ItemGaingType itemGamingType = ItemGaingType.Static;	// 方块UI的游戏类型
    /// <summary>
    /// Invoked with the new type only when SetGamingType actually changes the value, and before the
    /// new value is stored.
    /// </summary>
    public OnItemGamingTypeChange onItemGamingTypeChange;       // 游戏类型改变通知(委托)
    /// <summary>
    /// Reset to PlayerToDeath by SetItem and overwritten by the four-argument SetGamingType.
    /// </summary>
    public ItemDeathType itemDeathType;                         // 死亡类型

    //UI组件
    public UITexture uiTexture;					                // 方块主图
	/// <summary>
	/// Shares the main texture. It is hidden by SetItem, Spawn and CancelSelect, and shown by the
	/// click, select, highlight and show states.
	/// </summary>
	public UITexture itemOutlineTexture;		                // 方块外框线
	public UITexture letterIcon;                                // 字母图标
	/// <summary>
	/// Visible only while itemCount is above one; see SetCount.
	/// </summary>
	public UILabel itemCountLabel;				                // 顶上的数量
	public UILabel letterLabel;					                // 字母

    // 方块组件
    GameObject itemSpecialObj;

    //组件
    private BoxCollider boxCollider;
    /// <summary>
    /// Holds every clip field below, each registered under its own name in Awake. The states assign
    /// .clip and then call Play or CrossFade by that name.
    /// </summary>
    private Animation itemAnimation;						    // item的动画组件
    public AnimationClip staticClip;                            // 闲置动效
    public AnimationClip selectClicp;                           // 选中
    public AnimationClip clickClip;                             // 点击
    public AnimationClip defulDeathClip;                        // 默认消除(方块)
    public AnimationClip promptClip;                            // 提示动画
    public AnimationClip showClip;                              // 显示高亮框的动画
    public AnimationClip startDropClip;                         // 方块移动起始
    public AnimationClip endDropClip;                           // 方块下落结束
    public AnimationClip switchClip;                            // 方块交换
    public AnimationClip spawnClip;                             // 方块刚出现的动效
    public AnimationClip specialTriggerClip;                    // 特殊触发时的动效
    public AnimationClip levelComposeClip;                      // 等级合成时的动效

    /// <summary>
    /// Item definition set by SetItem. Most of the read-only flag properties below read straight
    /// from it, so they need SetItem to have run first.
    /// </summary>
    private Item _item;                                         // 方块数据
    [HideInInspector]
    public int itemLevel;                                       // 方块当前等级
    private int _deathStep;                                     // 死亡的次数（血量）
    private ItemType _itemType;                                 // 方块类型
    private PopPropsType _popPropsType;                         // 道具的消除类型
    
    private bool _isHide = false;                               // 是否已经隐藏
    /// <summary>
    /// Only the master switch: isStopPop also applies the Item's stopPopData rule before answering
    /// true.
    /// </summary>
    private bool _isStopPop = false;                            // 是否完全禁止普消(友情提示：大于会显示石头之类的东西的都是完全禁止的)
    public bool isSpecialTrigger = false;	                    // 方块是否有被特殊的方块触发过
    [HideInInspector]
    public int itemCount = 1;					                // 方块的数量
    [HideInInspector]
    public int life = 1;

    /// <summary>
    /// Drives each waypoint segment; MoveNewPosition sets its from, to and duration for every
    /// segment.
    /// </summary>
    private TweenPosition tweenPosition;                        // 位置变换的动画组件
    private UI_Item_Alpha itemAlpha;                            // 透明度控制

    // 死亡的方块移动
    public Transform toDeathTransform;                          // 要移动到的位置
    /// <summary>
    /// Replaced on every timed SetGamingType call. DefulDeath reads its deathNumber to stagger the
    /// flight to the target.
    /// </summary>
    private SetGamingTypeInfo setGamingTypeInfo;
    /// <summary>
    /// Built in DefulDeath when the block flies to toDeathTransform and read each frame in
    /// PlayDeathAnimation; Init clears it.
    /// </summary>
    private DeathMoveInfo deathMoveInfo;

    // 特殊方块效果
    private Transform itemChildObj;
    /// <summary>
    /// While true, the end of PlayGamingType eases forceMovePosition toward zero and the scale
    /// toward one. AddForce sets it, and the easing clears it when done.
    /// </summary>
    private bool isAddForce = false;
    private Vector3 forceMovePosition = Vector3.zero;
    private Vector3 forceMoveScale = Vector3.zero;

    /// <summary>
    /// Chosen in StartMove. MoveFinished uses it to pick the landing clip or to restore the draw
    /// depth.
    /// </summary>
    private ItemMoveType curItemMoveType = ItemMoveType.Drop;   // 当前移动的类型
    private bool _isMoving = false;                             // 是否正在移动
    private bool _isDie = false;                                // 是否死亡
    /// <summary>
    /// Waypoint queue in local coordinates. Element 0 is where the current segment starts and
    /// element 1 is where it ends.
    /// </summary>
    public List<Vector2> movePos = new List<Vector2>();         // 要移动到的坐标集合
    private Vector2 _effectSize = Vector2.one;                  // 特效大小
    /// <summary>
    /// Units per second for tween segments. DoingMove overwrites it with 3500 for drops and 1000
    /// for switches.
    /// </summary>
    private float moveSpeed = 700f;                             // 移动速度

    private ItemCoordinates itemCoordinates = new ItemCoordinates();			// 方块的格子坐标
	private string itemLetter = string.Empty;							// 方块的字母
	
	// 道具相关的操作
	private bool _isPropsCanPop = true;														// 方块道具是否可以被消除(消除类型为任意方块消除有效)
	
	// 合成方块
    public bool isDoSpecialEvent = true;													// 是否执行特殊事件（false 有替身方块在做特殊事件了）

    /// <summary>
    /// Per-block copies that SetItem rebuilds from the Item, so they can change without touching
    /// the Item's own lists; serialized but hidden in the Inspector.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private List<Item.SpecialEventSetting> _onPlayerDeathSpecialEvent = new List<Item.SpecialEventSetting>();										// 方块死亡特殊事件
    [HideInInspector]
    [SerializeField]
    private List<Item.SpecialEventSetting> _onSelfDeathSpecialEvent = new List<Item.SpecialEventSetting>();											// 方块死亡自身特殊事件
    /// <summary>
    /// Copied from the Item with CopyNewInfo in SetItem and then edited by the expand-compose
    /// methods at the end of the class.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private Item.ExpandPopComposeItemInfo expandPopComposeItem = new Item.ExpandPopComposeItemInfo();																		// 扩增的方块合成项
	
	// 属性区
	private int maxItemCount = 10;																// 最多数量
	public int coordinatesX {
		get {
			return itemCoordinates.x;
		}
	}
	
	public int coordinatesY {
		get {
			return itemCoordinates.y;
		}
	}
	
	public string getLetter {
		get {
			return itemLetter;
		}
	}
	
	/// <summary>
	/// True after a non-empty SetLetterUI call and false again after ClearLetterUI.
	/// </summary>
	public bool haveLetter {
		get {
			return !string.IsNullOrEmpty(itemLetter);
		}
	}
	
	public int deathStep {
		get {
			return _deathStep;
		}
		// Negative writes are stored as zero, so setting -2 leaves 0.
		set {
			if(value < 0) {
				_deathStep = 0;
			} else {
				_deathStep = value;	
			}
		}
	}
	
	public ItemType itemType {
		get {
			return _itemType;
		}
        set {
            _itemType = value;
        }
	}

    public PopPropsType popPropsType {
        get {
            return _popPropsType;
        }
        set {
            _popPropsType = value;
        }
    }

    public DropPropsType dropPropsType {
        get {
            return _item.dropPropsType;
        }
    }

	public bool isHide {
		get {
			return _isHide;
		}
		set {
			_isHide = value;
		}
	}
	
	public bool isGetMove {
		get {
			return _item.isGetMove;
		}
	}
	
	public bool isDeathStep {
		get {
			return _item.isDeathStep;
		}
	}
	
	public bool isFull {
		get {
			return _item.isFull;
		}
	}
	
	public bool isDrop {
		get {
			return _item.isDrop;
		}
	}
	
	public bool sidePop {
		get {
			return _item.sidePop;
		}
	}
	
	public bool isFllow {
		get {
			return _item.isFllow;
		}
	}
	
	public bool isFllowLine {
		get {
			return _item.isFllowLine;
		}
	}
	
	public bool isPlayAnimation {
		get {
			return _item.isPlayAnimation;
		}
	}
	
	/// <summary>
	/// Returns false at once when the master switch is off; otherwise the Item's stopPopData
	/// decides. With LifeMoreThan and stopLife 2, for example, life 3 blocks popping but life 2
	/// does not, because the compare is strict. Stop types not listed in the switch fall through to
	/// false.
	/// </summary>
	public bool isStopPop {
		get {
            if (!_isStopPop) {
                return false;
            }
            switch (_item.stopPopData.stopPopType)
            {
                case Item.StopPopType.All:
                    return true;
                case Item.StopPopType.LifeMoreThan:
                    if (life > _item.stopPopData.stopLife)
                    {
                        return true;
                    }
                    break;
                case Item.StopPopType.LifeLessThan:
                    if (life < _item.stopPopData.stopLife)
                    {
                        return true;
                    }
                    break;
                case Item.StopPopType.LevelMoreThan:
                    if (itemLevel > _item.stopPopData.stopLevel)
                    {
                        return true;
                    }
                    break;
                case Item.StopPopType.LevelLessThan:
                    if (itemLevel < _item.stopPopData.stopLevel)
                    {
                        return true;
                    }
                    break;
                case Item.StopPopType.LevelEqual:
                    if (itemLevel == _item.stopPopData.stopLevel)
                    {
                        return true;
                    }
                    break;
                case Item.StopPopType.IsNotDeath:
                    if (!isDie) { // 如果方块已经死了，那么就不受[IsNotDeath]影响
                        return true;
                    }
                    break;
            }
			return false;
		}
		set {
			_isStopPop = value;
		}
	}
	
	public bool isPop {
		get {
			return _item.isPop;
		}
	}
	
	public bool isTouch {
		get {
			return _item.isTouch;
		}
	}

    public bool isCanLine {
        get {
            return _item.isCanLine;
        }
    }

    public bool isStopLine {
        get {
            return _item.isStopLine;
        }
    }

	public bool isPropsCanPop {
		get {
			return _isPropsCanPop;
		}
		set {
			_isPropsCanPop = value;
		}
	}

    public bool isHightNullToDeath {
        get {
            return _item.isHightNullToDeath;
        }
    }

    /// <summary>
    /// Reads and writes the Item's depth, not the texture's; SetDepth changes only uiTexture.
    /// </summary>
    public int depth {
        get {
            return _item.depth;
        }
        set {
            _item.depth = value;
        }
    }

	public Item item {
		get {
			return _item;
		}
	}
	
	public List<Item.SpecialEventSetting> onPlayerDeathSpecialEvent {
		get {
			return _onPlayerDeathSpecialEvent;
		}
	}
	
	public List<Item.SpecialEventSetting> onSelfDeathSpecialEvent {
		get {
			return _onSelfDeathSpecialEvent;
		}
	}
	
	public Item.ExpandPopComposeItemInfo getExpandPopComposeItem {
		get {
			return expandPopComposeItem;
		}
	}
	
	/// <summary>
	/// Number of entries in this block's copy of the compose list. The expand-compose methods use
	/// it as their loop and index bound.
	/// </summary>
	public int expandPopComposeItemCount {
		get {
			return expandPopComposeItem.expandItems.Count;
		}
	}

    /// <summary>
    /// Loads an Item into this block and resets its visuals. With layerData, the level, deathStep
    /// and scale come from the spawn data, and randomLevel picks a level from 0 to itemLevel - 1
    /// (itemLevel 3 gives 0, 1 or 2). Without layerData, the level is 0 and the scale is one. Ends
    /// by setting CancelSelect, which the next Update turns into Static with the outline hidden.
    /// </summary>
    public void SetItem(Item setItem, ItemSpawnInfo layerData)
    {
        _item = setItem;
        _itemType = setItem.itemType;
        _popPropsType = setItem.popPropsType;
        _isPropsCanPop = setItem.isPropsCanPop;
        _isStopPop = setItem.isStopPop;

        // Line-pop effects are played at this size, so a size left by an earlier use must not
        // carry over.
        _effectSize = Vector2.one;

        if (layerData != null)
        {
            itemLevel = layerData.itemLevel;
            if (layerData.randomLevel)
            {
                itemLevel = Random.Range(0, layerData.itemLevel);
            }
            deathStep = layerData.deathStep;
            transform.localScale = new Vector3(layerData.width, layerData.high, 1);
        }
        else
        {
            itemLevel = 0;
            deathStep = setItem.deathStep;
            transform.localScale = Vector3.one;
        }

        life = setItem.life;

        // Texture for the chosen level. The lines that follow undo any size, tint, offset, scale
        // or rotation left on the texture by a previous use, such as the force shake or a compose
        // tint.
        uiTexture.mainTexture = setItem.GetItemLevelTexture(itemLevel);
        uiTexture.depth = setItem.depth;
        uiTexture.width = setItem.width;
        uiTexture.height = setItem.height;
        uiTexture.color = Color.white;
        uiTexture.transform.localPosition = Vector3.zero;
        uiTexture.transform.localScale = Vector3.one;
        uiTexture.transform.localEulerAngles = Vector3.zero;
        // The outline starts on the same texture and stays hidden until a click, select, highlight
        // or show state.
        itemOutlineTexture.mainTexture = uiTexture.mainTexture;
        itemOutlineTexture.gameObject.SetActive(false);
        letterIcon.mainTexture = setItem.letterIcon;
        letterIcon.gameObject.SetActive(false);
        letterLabel.gameObject.SetActive(false);

        // Drops the previous special child, so repeated SetItem calls on a reused block never
        // stack them.
        if (itemSpecialObj != null)
        {
            Destroy(itemSpecialObj);
        }

        if (setItem.itemSpecialPrefab != null)
        {
            // Parented under the main texture, so it follows that texture's position and scale.
            GameObject specialObj = NGUITools.AddChild(uiTexture.gameObject, setItem.itemSpecialPrefab.gameObject);
            specialObj.GetComponent<ItemSpecialPrefab>().Init();
            itemSpecialObj = specialObj;
        }

        // Both lists are cleared first, so a reused block keeps no events from its previous Item,
        // and each entry is a fresh NewSpecialEvent.
        this._onPlayerDeathSpecialEvent.Clear();
        for (int i = 0; i < setItem.onPlayerDeathSpecialEvent.Count; i++)
        {
            this._onPlayerDeathSpecialEvent.Add(setItem.onPlayerDeathSpecialEvent[i].NewSpecialEvent());
        }

        this._onSelfDeathSpecialEvent.Clear();
        for (int i = 0; i < setItem.onSelfDeathSpecialEvent.Count; i++)
        {
            this._onSelfDeathSpecialEvent.Add(setItem.onSelfDeathSpecialEvent[i].NewSpecialEvent());
        }

        // Count back to one, which also hides the count label.
        SetCount(1);

        // 死亡类型
        itemDeathType = ItemDeathType.PlayerToDeath;
        // 消除
        isDoSpecialEvent = true;
        // 界面选择
        if(boxCollider == null) {
			// Looked up once and cached. The collider is enabled only for touchable Items.
			boxCollider = GetComponent<BoxCollider>();
		}
		if(setItem.isTouch) {
			boxCollider.enabled = true;
		} else {
			boxCollider.enabled = false;
		}

        // 设置扩增的合并项
        this.expandPopComposeItem = setItem.getExpandPopComposeItem.CopyNewInfo();
        // 刷新
        SetGamingType(ItemGaingType.CancelSelect);
    }

    /// <summary>
    /// Swaps both textures together so the outline keeps matching the body. Used for the collect
    /// icon and the compose icon.
    /// </summary>
    public void SetItemTexture(Texture2D texture) {
        uiTexture.mainTexture = texture;
        itemOutlineTexture.mainTexture = texture;
    }

	/// <summary>
	/// Replaces the coordinates with a new instance rather than editing the old one.
	/// </summary>
	public void SetCoordinates (int setX, int setY)
	{
		itemCoordinates = new ItemCoordinates(setX, setY);
	}
	
	public void SetLetterUI(string letter)
	{
		// Null or empty input is ignored and leaves any earlier letter in place; ClearLetterUI is
		// what removes a letter.
		if(string.IsNullOrEmpty(letter)) {
			return;
		}
		
		letterIcon.gameObject.SetActive(true);
		letterLabel.gameObject.SetActive(true);
		letterLabel.text = letter;
		itemLetter = letter;
	}
	
	public void ClearLetterUI ()
	{
		letterIcon.gameObject.SetActive(false);
		letterLabel.gameObject.SetActive(false);
		itemLetter = string.Empty;
	}
	
	public TweenPosition getTweenPosition {
		get {
			return this.tweenPosition;
		}
	}
	
	public UI_Item_Alpha getItemAlpha {
		get {
			return itemAlpha;
		}
	}
	 
	public Vector2 effectSize {
		get {
			return _effectSize;
		}
		set {
			_effectSize = value;
		}
	}
	
	/// <summary>
	/// (有动态的动画，如移动、死亡)判断[动态]方块是否正在移动中(用于单个方块是否结束移动，不会管正在播放的方块的tweenPosition组件)
	/// </summary>
	/// <value>
	/// 如果正在移动中为真，反之为假
	/// </value>
	public bool isMoving {
		// Also true during PlayDeathAnimation, so callers that wait on movement also wait for the
		// death flight or clip.
		get {
			if(_isMoving) {
				return true;
			}
			if(itemGamingType == ItemGaingType.PlayDeathAnimation) {
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// (游戏界面方块使用)方块是否需要移动(只根据移动的坐标是否存在，如果需要移动返回真，不需要返回假)
	/// </summary>
	/// <value>
	/// <c>true</c> 如果需要移动[返回真]; 不需要移动[返回假]; otherwise, <c>false</c>.
	/// </value>
	public bool needMove {
		get {
			if(tweenPosition.enabled) { // 注意！有的动态方块，可能不是通过移动坐标点移动 而是用tweenPosition移动，把判断条件提到前面
				return true;
			}
			if(movePos == null || tweenPosition == null) {
				return false;
			}
			if(movePos.Count > 0) {
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// 清除移动
	/// </summary>
	public void ClearMove() {
		movePos.Clear();
	}
	
	/// <summary>
	/// 设置方块显示深度
	/// </summary>
	public void SetDepth(int depth)
	{
		uiTexture.depth = depth;
	}
	
	/// <summary>
	/// 设置方块显示大小
	/// </summary>
	public void SetTextureSize(int width, int hight)
	{
		uiTexture.width = width;
		uiTexture.height = hight;
	}

    /// <summary>
    /// 设置方块位置（是否允许瞬间移动）
    /// </summary>
    public void SetPos(float x, float y, bool instantly)
    {
        if (instantly)
        {
            // Instant placement also resets the tween endpoints; see SetPosition.
            SetPosition(new Vector3(x, y, 0));
        }
        else
        {
            // An empty queue is seeded with the current position, so the first segment starts
            // where the block stands. Example: at (0, 0), SetPos(0, -100, false) gives [(0, 0),
            // (0, -100)], and a second identical call adds nothing because it matches the last
            // entry.
            if (movePos.Count <= 0)
            {
                movePos.Add(new Vector2(transform.localPosition.x, transform.localPosition.y));
            }
            Vector2 lastPos = movePos[movePos.Count - 1];

            if (new Vector2(x, y) != lastPos)
            { // 如果死亡位置与上一个移动位置不同（上次上一个死亡的位置，上一个移动位置已经等于当前位置，这样产生的移动位置是多余的）
                movePos.Add(new Vector2(x, y));           // 添加移动坐标进移动队列
            }
        }
    }
	
	/// <summary>
	/// 设置方块数量(增量)
	/// </summary>
	public void SetCountIncremental(int count)
	{
		// With itemCount 3 and count 2 this calls SetCount(5); the result is still clamped.
		SetCount(itemCount + count);
	}
	
	/// <summary>
	/// 设置方块数量
	/// </summary>
	public void SetCount(int count)
	{
		// Clamped to 1 through maxItemCount, so 0 becomes 1 and 15 becomes 10. Only counts above
		// one show the label, as X5 for five, and restart its TweenAlpha.
		itemCount = count;
		itemCount = itemCount < 1 ? 1 : itemCount;
		itemCount = itemCount > maxItemCount ? maxItemCount : itemCount;
		if(itemCount > 1)
        {
			itemCountLabel.gameObject.SetActive(true);
			itemCountLabel.text = "X"+itemCount;
			itemCountLabel.GetComponent<TweenAlpha>().ResetToPlay();
		} else {
			itemCountLabel.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// 设置方块特殊事件
    /// </summary>
    public void SetGamingType(ItemGaingType gamingTypes, float waitTime)
    {
        SetGamingType(gamingTypes, waitTime, 0);
    }

    /// <summary>
    /// 设置方块特殊事件 + 死亡序号（在消除类型需要）
    /// </summary>
    public void SetGamingType(ItemGaingType gamingTypes, float waitTime, int deathNO)
    {
        SetGamingType(gamingTypes, waitTime, deathNO, ItemDeathType.PlayerToDeath);
    }

    /// <summary>
    /// 设置方块特殊事件 + 死亡序号（在消除类型需要）
    /// </summary>
    public void SetGamingType(ItemGaingType gamingTypes, float waitTime, int deathNO, ItemDeathType deathTypes)
    {
        // The info and the death type are stored immediately, but the state itself changes only
        // after waitTime. Each call starts its own coroutine, so several pending calls each apply
        // when their own delay ends.
        setGamingTypeInfo = new SetGamingTypeInfo(gamingTypes, waitTime, deathNO);
        itemDeathType = deathTypes;
        StartCoroutine(DoSetGamingType(gamingTypes, waitTime));
    }
    private IEnumerator DoSetGamingType(ItemGaingType gamingTypes, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SetGamingType(gamingTypes);
    }

    /// <summary>
    /// 设置方块特殊事件
    /// </summary>
    public void SetGamingType(ItemGaingType gamingTypes)
    {
        // 通知委托，有方块的游戏类型发生改变
        if (gamingTypes != itemGamingType && onItemGamingTypeChange != null)
        {
            onItemGamingTypeChange(gamingTypes);
        }
        // The new state takes effect on the next Update, where PlayGamingType acts on it.
        itemGamingType = gamingTypes;
    }

    /// <summary>
    /// 方块开始移动(默认立刻移动)
    /// </summary>
    public void StartMove()
    {
        StartMove(0);
    }
    /// <summary>
    /// 方块什么时候开始移动
    /// </summary>
    /// <param name="waitTime">方块等待移动时间</param>
    public void StartMove(float waitTime)
	{
        StartMove(waitTime, ItemMoveType.Drop);
	}
    /// <summary>
    /// 方块什么时候开始移动
    /// </summary>
    /// <param name="waitTime">方块等待移动时间</param>
    /// <param name="moveType">方块移动类型</param>
    public void StartMove(float waitTime, ItemMoveType moveType)
	{
		// A second call while already moving is ignored. The queue must already hold at least one
		// point, since movePos[0] is read. Setting both tween ends to that point keeps the block
		// still during the wait.
		if(_isMoving) {
			return;
		}
        tweenPosition.from = tweenPosition.to = movePos[0];
        curItemMoveType = moveType;
        _isMoving = true;
        StartCoroutine(DoingMove(waitTime, moveType));
	}
    private IEnumerator DoingMove(float waitTime, ItemMoveType moveType)
    {
        yield return new WaitForSeconds(waitTime);
        switch (moveType)
        {
            case ItemMoveType.Drop:         // 方块开始下落
                itemAnimation.clip = startDropClip;
                itemAnimation.Play();
                moveSpeed = 3500;
                yield return new WaitForSeconds(0.1f);
                break;
            case ItemMoveType.Switch:       // 方块交换
                itemAnimation.clip = switchClip;
                itemAnimation[switchClip.name].speed = 4;
                itemAnimation.Play();
                SetDepth(10);
                moveSpeed = 1000;
                if (item.soundSetting.switchSound != null)
                {
                    AudionManger.inter.Play(item.soundSetting.switchSound);
                }
                break;
        } 
        MoveNewPosition();       // 执行移动
    }
	
	/// <summary>
	/// 方块走到新的位置
	/// </summary>
	private void MoveNewPosition ()
	{
        // Fewer than two points means there is no segment to run, so the queue is cleared.
        if (movePos.Count < 2)
        {
            movePos.Clear();
            return;
		}
		
		if(needMove) {
            tweenPosition.from = movePos[0];
            tweenPosition.to = movePos[1];
            float distance = Vector3.Distance(tweenPosition.from, tweenPosition.to);
            // Duration keeps the speed constant. For example, 350 units at the drop speed 3500
            // takes 0.1 s, and 100 units at the switch speed 1000 also takes 0.1 s.
            tweenPosition.duration = distance / moveSpeed;
            tweenPosition.ResetToBeginning();
			tweenPosition.Play();
		}
	}
	
	/// <summary>
	/// 方块移动结束
	/// </summary>
	public void MoveFinished () {
        // Runs at the end of each segment. Removing the reached point makes the old element 1 the
        // start of the next segment. With [A, B, C], finishing A to B leaves [B, C] and tweens on
        // to C; finishing that leaves [C], so the landing step runs.
        if(movePos.Count > 0) {
            movePos.RemoveAt(0); // 移动结束移除数组前面的值
        }
        if (movePos.Count >= 2) { // 如果还有要移动的坐标，那么就直接移动
            MoveNewPosition();
        } else {    // 如果没有。那么移动完毕，进入移动完成操作
            switch (curItemMoveType) {
                case ItemMoveType.Drop:     // 下落结束
                    itemAnimation.clip = endDropClip;
                    itemAnimation.Play();
                    itemAnimation.CrossFade(endDropClip.name);
                    if (item.soundSetting.dropSound != null)
                    {
                        AudionManger.inter.Play(item.soundSetting.dropSound);
                    }
                    break;
                case ItemMoveType.Switch:   // 交换结束
                    // Restores the Item's depth after the temporary depth 10 set for the switch.
                    SetDepth(item.depth);
                    break;
            }
            // Clearing the queue and resetting _isMoving lets StartMove accept the next move.
            movePos.Clear();
            _isMoving = false;
        }
	}

    /// <summary>
    /// 初始化方块对象
    /// </summary>
    public void Init()
    {
        // Resets movement, state machine, death and force data for a fresh use. The Item, textures
        // and count are left for SetItem.
        movePos.Clear();
        _isMoving = false;
        isSpecialTrigger = false;
        itemGamingType = ItemGaingType.Static;
        curItemMoveType = ItemMoveType.Drop;
        toDeathTransform = null;
        setGamingTypeInfo = new SetGamingTypeInfo();
        deathMoveInfo = null;

        _isDie = false;

        isAddForce = false;
        forceMovePosition = Vector3.zero;
        forceMoveScale = Vector3.zero;
    }
	
	/// <summary>
	/// Caches the tween, alpha and Animation components. It registers every clip under its own
	/// name, which the later clip switches and CrossFade by name rely on. Each clip field must be
	/// assigned, since its name is read here.
	/// </summary>
	void Awake ()
	{
        tweenPosition = this.GetComponent<TweenPosition>();
        itemAlpha = this.GetComponent<UI_Item_Alpha>();
        
        itemAnimation = GetComponent<Animation>();
        itemAnimation.AddClip(staticClip, staticClip.name);
        itemAnimation.AddClip(selectClicp, selectClicp.name);
        itemAnimation.AddClip(clickClip, clickClip.name);
        itemAnimation.AddClip(defulDeathClip, defulDeathClip.name);
        itemAnimation.AddClip(promptClip, promptClip.name);
        itemAnimation.AddClip(startDropClip, startDropClip.name);
        itemAnimation.AddClip(endDropClip, endDropClip.name);
        itemAnimation.AddClip(switchClip, switchClip.name);
        itemAnimation.AddClip(spawnClip, spawnClip.name);
        itemAnimation.AddClip(specialTriggerClip, specialTriggerClip.name);
        itemAnimation.AddClip(showClip, showClip.name);
        itemAnimation.AddClip(levelComposeClip, levelComposeClip.name);
    }
	void Start ()
	{
    }

    /// <summary>
    /// Hides the outline and sets the Spawn state. On the next Update that state plays the spawn
    /// clip, sound and effect, then returns to Static.
    /// </summary>
    public void Spawn()
    {
        itemOutlineTexture.gameObject.SetActive(false);
        SetGamingType(ItemGaingType.Spawn);
    }

    /// <summary>
    /// Compares Item definition references, not board positions.
    /// </summary>
    public bool IsSame(UI_ItemUI otherItem)
    {
        if (this._item == otherItem.item)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Refreshes the main texture for the current level; does nothing before SetItem.
    /// </summary>
    public void ShowItem() {
        if (item != null)
        {
            uiTexture.mainTexture = item.GetItemLevelTexture(itemLevel);
        }
    }

    public bool isDie
    {
        get { return _isDie; }
    }

    /// <summary>
    /// 方块死亡
    /// </summary>
    /// <returns></returns>
    public bool ToDie()
    {
        // At a level above zero, a hit sets the ToPop state, lowers the level by one, shows the
        // new texture and returns false. At level 0 it marks the block dead and returns true. A
        // block at level 2 therefore survives two calls and dies on the third.
        if (itemLevel <= 0)
        {
            _isDie = true;
            return true;
        }
        else
        {
            SetGamingType(ItemGaingType.ToPop);
            itemLevel--;
            ShowItem();
        }
        return false;
    }

    public void SetPosition(Vector3 position)
    {
        transform.localPosition = position;
        // The tween endpoints are set too, so a later tween replay does not start from an old
        // position.
        tweenPosition.from = position;
        tweenPosition.to = position;
    }

    public void MovePosition(Vector3 fromPos, Vector3 toPos)
    {
    }

    /// <summary>
    /// 方块的游戏类型
    /// </summary>
    void Update()
    {
        // Hidden blocks skip both the state machine and the force easing.
        if (isHide)
        {
            return;
        }

        PlayGamingType();
    }

    private void PlayGamingType()
    {
        switch (itemGamingType)
        {
            // Runs once: the state switches to Static in the same frame.
            case ItemGaingType.Spawn:
                if (isPlayAnimation) {
                    itemAnimation.clip = spawnClip;
                    itemAnimation.Play();
                }
                if (item.soundSetting.spawnSound != null)
                {
                    AudionManger.inter.Play(item.soundSetting.spawnSound);
                }
                if (item.effectSetting.spawnEffect != null)
                {
                    AddEffect(item.effectSetting.spawnEffect);
                }
                SetGamingType(ItemGaingType.Static);
                break;
            case ItemGaingType.Static:
                // While Static, the child's offset and rotation and this block's rotation are
                // zeroed every frame. This undoes the spin applied during a death flight once the
                // block is reused.
                if (itemChildObj == null)
                {
                    itemChildObj = transform.Find("Item");
                }
                else
                {
                    itemChildObj.localPosition = itemChildObj.localEulerAngles = Vector3.zero;
                }
                transform.localEulerAngles = Vector3.zero;
                break;
            // OnClick, OnSelect and OnHighlight start a clip, show the outline and move to a
            // holding state in one frame. For an untouchable Item the state is left as it is.
            case ItemGaingType.OnClick: // 点击方块
                if (item.isTouch)
                {
                    itemAnimation.clip = clickClip;
                    itemAnimation.Play();
                    SetGamingType(ItemGaingType.Clicking);
                    itemOutlineTexture.gameObject.SetActive(true);
                }
                break;
            case ItemGaingType.OnSelect: // 选中方块
                if (item.isTouch)
                {
                    AudionManger.inter.Play(item.soundSetting.clickSound);
                    itemAnimation.clip = showClip;
                    itemAnimation.Play();
                    SetGamingType(ItemGaingType.Selecting);
                    itemOutlineTexture.gameObject.SetActive(true);
                }
                break;
            case ItemGaingType.OnHighlight: // 高亮方块
                AddEffect(item.effectSetting.highlightEffect);
                if (item.isTouch)
                {
                    itemAnimation.clip = showClip;
                    itemAnimation.Play();
                    SetGamingType(ItemGaingType.Highlight);
                    itemOutlineTexture.gameObject.SetActive(true);
                }
                break;
            case ItemGaingType.Highlight:
                // Once the highlight clip ends, selection begins, which plays the click sound.
                if (!itemAnimation.isPlaying)
                {
                    SetGamingType(ItemGaingType.OnSelect);
                }
                break;
            case ItemGaingType.Selecting:
                if (item.isTouch)
                {
                    // Starts the select clip once the show clip has finished. While the clip is
                    // already selectClicp, it is not restarted here.
                    if (!itemAnimation.isPlaying && itemAnimation.clip != selectClicp)
                    {
                        itemAnimation.clip = selectClicp;
                        itemAnimation.Play();
                    }
                }
                break;
            case ItemGaingType.CancelSelect: // 去除选中
                // Hides the outline, returns to Static and, if the Item allows animation,
                // cross-fades to the idle clip.
                itemOutlineTexture.gameObject.SetActive(false);
                SetGamingType(ItemGaingType.Static);
                if(isPlayAnimation) {
                    itemAnimation.clip = staticClip;
                    itemAnimation.CrossFade(staticClip.name);
                }
                break;
            case ItemGaingType.Show:
                // The first frame starts the show clip and the outline. Later frames wait for the
                // clip to end and then cancel the selection.
                if (itemAnimation.clip != showClip)
                {
                    itemAnimation.clip = showClip;
                    itemAnimation.Play();
                    itemOutlineTexture.gameObject.SetActive(true);
                }
                else
                {
                    if (!itemAnimation.isPlaying)
                    {
                        SetGamingType(ItemGaingType.CancelSelect);
                    }
                }
                break;
            case ItemGaingType.Prompt:      // 提示方块
                // Keeps the prompt clip going by restarting it whenever it stops, until
                // CancelPrompt is set.
                if (isPlayAnimation) {
                    itemAnimation.clip = promptClip;
                    if (!itemAnimation.isPlaying) {
                        itemAnimation.Play();
                    }
                }
                break;
            case ItemGaingType.CancelPrompt:    // 去掉提示
                if (isPlayAnimation) {
                    itemAnimation.clip = staticClip;
                    itemAnimation.Play();
                }
                SetGamingType(ItemGaingType.Static);
                break;
            case ItemGaingType.ToPop:       // 碎掉（还没死透）
                // A non-lethal hit set by ToDie: plays the pop sound and effect once, then goes
                // back to Static.
                if (item.soundSetting.popSound != null)
                {
                    AudionManger.inter.Play(item.soundSetting.popSound);
                }
                if (item.effectSetting.popEffect != null)
                {
                    // Spawned as a child of the parent rather than of this block, and placed at
                    // this block's world position.
                    GameObject addObj = NGUITools.AddChild(this.transform.parent.gameObject, item.effectSetting.popEffect.gameObject);
                    addObj.transform.position = this.transform.position;
                    addObj.GetComponent<ItemEffect>().Play();
                }
                SetGamingType(ItemGaingType.Static);
                break;
            case ItemGaingType.DefulDeath:  // 默认消除表现
                
                // With life above zero the block does not die: it plays the pop sound and moves to
                // IsSpecialTrigger. Otherwise it either starts a flight to toDeathTransform or
                // plays the death clip, then enters PlayDeathAnimation.
                if (life > 0) { // 有多血量
                    if (item.soundSetting.popSound != null)
                    {
                        AudionManger.inter.Play(item.soundSetting.popSound);
                    }
                    SetGamingType(ItemGaingType.IsSpecialTrigger);
                } else {
                    // 方块消除 - 判断是否需要设置移动（如果这个方案允许移动，自身死亡需要获得自身才移动）
                    if (isGetMove && toDeathTransform == null)
                    {
                        // A target already set by the caller is kept; otherwise the game data
                        // supplies one for this Item.
                        toDeathTransform = GameManger.gamingData.GetItemUITransform(item);
                    }
                    if (toDeathTransform != null)
                    {
                        // The flight is staggered by death order. For example, deathNumber 3 waits
                        // 3 * 0.1 + 0.1 = 0.4 s before moving.
                        float waitTime = this.setGamingTypeInfo.deathNumber * 0.1f + 0.1f;
                        Vector3 startPosition = this.transform.localPosition;
                        // The target is converted into the parent's local space and then offset by
                        // the item camera's local position.
                        Vector3 endPosition = this.transform.parent.InverseTransformPoint(toDeathTransform.position) + ItemCamera.mainCamera.transform.localPosition;
                        Vector3 delta = endPosition - startPosition;
                        Vector3 dir = delta.normalized;
                        // The midpoint is pushed sideways by 30 percent of the distance to bow the
                        // path, away from the x direction of travel; straight vertical travel bows
                        // right. From (0, 0) to (200, 400) the distance is about 447.2, so the
                        // midpoint (100, 200) moves left by about 134.2, to about (-34.2, 200).
                        Vector3 midPosition = (endPosition - startPosition) * 0.5f + startPosition;
                        if (dir.x > 0)
                        {
                            midPosition += Vector3.left * Vector3.Distance(startPosition, endPosition) * 0.3f;
                        }
                        else
                        {
                            midPosition += Vector3.right * Vector3.Distance(startPosition, endPosition) * 0.3f;
                        }
                        deathMoveInfo = new DeathMoveInfo();
                        deathMoveInfo.path = new Vector3[] { startPosition, midPosition, endPosition };
                        // Path length comes from iTween.PathLength. The per-frame progress in
                        // PlayDeathAnimation advances by time, not by this length.
                        deathMoveInfo.pathLenght = iTween.PathLength(deathMoveInfo.path);
                        deathMoveInfo.moveSpeed = deathMoveInfo.pathLenght / (1200f * 1f);
                        deathMoveInfo.timeNote = Time.time;
                        deathMoveInfo.waitTime = waitTime;
                        // Depth 3 during the flight. The get icon, when present, replaces both
                        // textures.
                        SetDepth(3);
                        if (item.soundSetting.startGetSound != null)
                        {
                            AudionManger.inter.Play(item.soundSetting.startGetSound);
                        }
                        if (item.itemGetIcon != null)
                        {
                            SetItemTexture(item.itemGetIcon);
                        }
                    }
                    else if (item.isPlayAnimation)
                    {
                        itemAnimation.clip = defulDeathClip;
                        itemAnimation.Play();
                    }
                    SetGamingType(ItemGaingType.PlayDeathAnimation);
                }

                // Runs after both the survive branch and the die branch above. The pop effect
                // appears only when popEffect is set, and is skipped when the block flies to a
                // target without a get icon.
                bool isOpenEffect = true;
                if (item.effectSetting.popEffect == null)
                {
                    isOpenEffect = false;
                }
                if (toDeathTransform != null && item.itemGetIcon == null)
                {
                    isOpenEffect = false;
                }
                if (isOpenEffect)
                {
                    if (item.soundSetting.deathSound != null)
                    {
                        AudionManger.inter.Play(item.soundSetting.deathSound);
                    }
                    GameObject addObj = NGUITools.AddChild(this.transform.parent.gameObject, item.effectSetting.popEffect.gameObject);
                    addObj.transform.position = this.transform.position;
                    addObj.GetComponent<ItemEffect>().Play();

                    // Line-clear props stretch their particle to the board size plus 4. A board 9
                    // wide gives scale 13 for HorizontalPop; VerticalPop uses yCount + 4 and turns
                    // the effect 90 degrees.
                    if (_itemType == ItemType.PopProps)
                    {
                        Lattice curLattice = GameManger.inter.GetLatticeFromPosition(this.transform.localPosition.x, this.transform.localPosition.y);
                        if (_popPropsType == PopPropsType.HorizontalPop)
                        {
                            LatticeMatrix.LatticeMatrixLength width = GameManger.inter.GetMatrixWidth(curLattice.y);
                            addObj.GetComponent<VerticalAndHorizontalParticle>().scale = GameManger.inter.getLatticeMatrix.xCount + 4;
                            addObj.GetComponent<ItemEffect>().Play(effectSize);
                        }
                        if (_popPropsType == PopPropsType.VerticalPop)
                        {
                            LatticeMatrix.LatticeMatrixLength height = GameManger.inter.GetMatrixHeight(curLattice.x);
                            int latticeLength = height.length;
                            addObj.GetComponent<VerticalAndHorizontalParticle>().scale = GameManger.inter.getLatticeMatrix.yCount + 4;
                            addObj.transform.localEulerAngles = new Vector3(0, 0, 90);
                            addObj.GetComponent<ItemEffect>().Play(effectSize);
                        }
                    }
                }
                break;
            case ItemGaingType.PlayDeathAnimation:
                // The flight runs only when the Item allows moving to a target. Otherwise the
                // state ends as soon as the death clip stops, or at once if the Item plays no
                // animation.
                if (toDeathTransform != null && isGetMove)
                {
                    // Movement waits until waitTime has passed since the flight was set up in
                    // DefulDeath.
                    if (Time.time - deathMoveInfo.timeNote >= deathMoveInfo.waitTime)
                    {
                        // Only Normal items spin, at 500 degrees per second about z; the Static
                        // state clears this rotation after reuse.
                        if (itemType == ItemType.Normal)
                        {
                            this.transform.Rotate(new Vector3(0, 0, -500) * Time.deltaTime);
                        }
                        // Progress along the path rises by 1.5 per second, so the flight takes
                        // about 0.67 s whatever the distance. It is capped at 1 so the point stays
                        // on the path.
                        transform.localPosition = iTween.PointOnPath(deathMoveInfo.path, deathMoveInfo.curMoveValue);
                        deathMoveInfo.curMoveValue += Time.deltaTime * 1.5f;
                        deathMoveInfo.curMoveValue = deathMoveInfo.curMoveValue > 1 ? 1 : deathMoveInfo.curMoveValue;
                        // Arrival counts within 10 units of the end point. It ends the death,
                        // shows the target UI if the target is one, and plays the get effect and
                        // sound.
                        if (Vector3.Distance(transform.localPosition, deathMoveInfo.path[deathMoveInfo.path.Length - 1]) < 10)
                        {
                            SetGamingType(ItemGaingType.IsDeathOver);
                            UI_GameUI_TargetItemUI toDeathUI = toDeathTransform.GetComponent<UI_GameUI_TargetItemUI>();
                            if (toDeathUI != null)
                            {
                                toDeathUI.Show(); 
                            }
                            UI_ItemUI toDeathNormalUI = toDeathTransform.GetComponent<UI_ItemUI>();
                            if (toDeathNormalUI != null)
                            {
                                // When the target is a board block of a specific-pop type whose
                                // upperNullItem is this Item, that block's lattice is popped with
                                // the default pop.
                                if (toDeathNormalUI.item.isSpecificPopType)
                                {
                                    if (toDeathNormalUI.item.specificPopData.upperNullItem == this.item)
                                    {
                                        StartCoroutine(GameManger.inter.LatticePop(GameManger.inter.GetLatticeFromPosition(toDeathNormalUI.transform.localPosition), false, null, GamePopType.DefulPop));
                                    }
                                }
                            }
                            AddEffect(item.effectSetting.getEffect);
                            AudionManger.inter.Play(item.soundSetting.getSound);
                        }
                    }
                }
                else
                {
                    if (isPlayAnimation)
                    {
                        if (!itemAnimation.isPlaying)
                        {
                            SetGamingType(ItemGaingType.IsDeathOver);
                        }
                    }
                    else
                    {
                        SetGamingType(ItemGaingType.IsDeathOver);
                    }
                }
                break;
            case ItemGaingType.IsDeathOver:
                // Hands this block back to ItemObjectMangerPool.
                ItemObjectMangerPool.inter.HideObject(this);
                break;
            case ItemGaingType.IsSpecialTrigger:    // 被特殊方块触发时
                // Reached when DefulDeath finds life above zero. For drop-able Items, the trigger
                // clip replays whenever no clip is playing.
                if (!itemAnimation.isPlaying && item.isDrop)
                {
                    itemAnimation.clip = specialTriggerClip;
                    itemAnimation.Play();
                }
                break;
            case ItemGaingType.LevelCompose:    // 等级合成表现
                // Plays the compose clip once. LevelComposePlaying then waits for it to finish and
                // returns to Static.
                if (item.isPlayAnimation)
                {
                    itemAnimation.clip = levelComposeClip;
                    itemAnimation.Play();
                }
                SetGamingType(ItemGaingType.LevelComposePlaying);
                break;
            case ItemGaingType.LevelComposePlaying:    // 等级合成表现中
                if (!itemAnimation.isPlaying)
                {
                    SetGamingType(ItemGaingType.Static);
                }
                break;
            default:
                break;
        }

        // Each frame the offset moves 10 * deltaTime of the way to zero and the texture chases it
        // at the same rate. The target scale moves 12 * deltaTime toward one and the real scale
        // chases it. Once the offset is under 1 unit and the x scale is within 0.1 of one, the
        // scale snaps to one and the effect ends.
        if (isAddForce)
        {
            forceMovePosition = forceMovePosition + (Vector3.zero - forceMovePosition) * Time.deltaTime * 10;
            uiTexture.transform.localPosition = uiTexture.transform.localPosition + (forceMovePosition - uiTexture.transform.localPosition) * Time.deltaTime * 10;

            forceMoveScale = forceMoveScale + (Vector3.one - forceMoveScale) * Time.deltaTime * 12;
            transform.localScale = transform.localScale + (forceMoveScale - transform.localScale) * Time.deltaTime * 12;

            if (Vector3.Distance(Vector3.zero, forceMovePosition) < 1)
            {
                if (Mathf.Abs(transform.localScale.x - 1 ) < 0.1f)
                {
                    transform.localScale = Vector3.one;
                    isAddForce = false;
                } 
            }
        }
    }

    /// <summary>
    /// 添加特效
    /// </summary>
    public void AddEffect(ItemEffect thisEffect)
    {
        // A null effect is skipped. Otherwise the effect is spawned under the parent at this
        // block's world position and played.
        if (thisEffect == null)
        {
            return;
        }
        GameObject addEffect = NGUITools.AddChild(this.transform.parent.gameObject, thisEffect.gameObject);
        addEffect.transform.position = this.transform.position;
        addEffect.GetComponent<ItemEffect>().Play();
    }

    /// <summary>
    /// 添加受力
    /// </summary>
    public void AddForce(Vector3 forceDir, float strength, int range)
    {
        // Only drop-able Items react. The push is strength along the normalized direction, and the
        // scale kick grows with the square of range: range 2 gives 2 * 2 * 0.4 + 1 = 2.6, and
        // range 0 gives 1.
        if (isDrop)
        {
            isAddForce = true;
            forceMovePosition = forceDir.normalized * strength;
            forceMoveScale = (range * range * 0.4f + 1) * Vector3.one;
        }
    }

    public void AddExpandPopComposeItem(Item.ExpandItemsData addItem)
    {
        // Appends to this block's copy of the compose list; duplicates are not checked.
        expandPopComposeItem.expandItems.Add(addItem);
    }
    
    public void RemoveExpandPopComposeItem(Item.ExpandItemsData expandItem)
    {
        // Removes the first matching entry; entries not in the list are ignored.
        if (expandPopComposeItem.expandItems.Contains(expandItem))
        {
            expandPopComposeItem.expandItems.Remove(expandItem);
        }
    }
    
    public void RemoveLastExpandPopComposeItem()
    {
        if (expandPopComposeItemCount > 0)
        {
            expandPopComposeItem.expandItems.RemoveAt(expandPopComposeItemCount - 1); // 移除最后一项
        }
    }
    
    public Item.ExpandItemsData GetExpandPopComposeItem(int index)
    {
        // Indexes at or past the end return null instead of throwing.
        if (index >= expandPopComposeItemCount) {
            return null;
        }

        return expandPopComposeItem.expandItems[index];
    }
    
    public void SetAssignExpandPopComposeItem(Item setItem)
    {
        // Makes setItem the current compose pick, then finds the list entry whose expandItems is
        // that Item; if several match, the last one wins. The tint and the icon swap follow the
        // info's copyColor and replaceIcon flags.
        expandPopComposeItem.curExpandItem = setItem;
        Item.ExpandItemsData curExpandItem = null;
        for (int i = 0; i < expandPopComposeItemCount; i++)
        {
            if (setItem == GetExpandPopComposeItem(i).expandItems)
            {
                curExpandItem = GetExpandPopComposeItem(i);
            }
        }
		
        // 如果需要复制颜色
		if(expandPopComposeItem.copyColor) {
			uiTexture.color = setItem.itemColor;
		}
		if(expandPopComposeItem.replaceIcon) {
			SetItemTexture(curExpandItem.expandIcon);
			Debug.Log("SetItemTexture:" + curExpandItem.expandIcon.name);
		}
    }

    public bool HaveExpandPopComposeItem(Item thisItem)
    {
        // True only when the Item supports expand-compose and thisItem is in the list. Then
        // AllContain accepts it outright, while AssignItem and RandomAssign also need it to be the
        // current pick. Any other expand type gives false.
        if (!item.haveExpandPopCompose)
        {
            return false;
        }

        bool haveThisItem = false;

        for (int i = 0; i < expandPopComposeItemCount; i++)
        {
            if (thisItem == GetExpandPopComposeItem(i).expandItems)
            {
                haveThisItem = true;
                break;
            }
        }

        if (haveThisItem == false) {
            return false;
        }

        switch (expandPopComposeItem.expandType)
        {
            case ExpandPopComposeItem.AllContain:
                if (haveThisItem)
                {
                    return true;
                }
                break;
            case ExpandPopComposeItem.AssignItem:
            case ExpandPopComposeItem.RandomAssign:
                if (expandPopComposeItem.curExpandItem == thisItem)
                {
                    return true;
                }
                break;
            default:
                break;
        }

        return false;
    }

    public bool ContainExpandPopComposeItem(Item thisItem)
    {
        // Plain membership test, without the haveExpandPopCompose check or the expand type.
        for (int i = 0; i < expandPopComposeItemCount; i++)
        {
            if (thisItem == GetExpandPopComposeItem(i).expandItems)
            {
                return true;
            }
        }
        return false;
    }

    public void RandomSetExpandPopComposeItem()
    {
        // Picks uniformly from the list; with an empty list the current pick is kept.
        if (expandPopComposeItemCount > 0)
        {
            expandPopComposeItem.curExpandItem = expandPopComposeItem.expandItems[Random.Range(0, expandPopComposeItemCount)].expandItems;
        }
    }
    
    public void RandomSetExpandPopComposeItem(List<Item> setItems)
    {
        // Narrows setItems to those in this block's list, then assigns one at random through
        // SetAssignExpandPopComposeItem, which also applies the tint and icon.
        if (expandPopComposeItemCount > 0)
        {
            List<Item> canSetItem = new List<Item>();
            foreach (var item in setItems)
            {
                if (ContainExpandPopComposeItem(item))
                {
                    canSetItem.Add(item);
                }
            }
            SetAssignExpandPopComposeItem(canSetItem[Random.Range(0, canSetItem.Count)]);
        }
    }

    #region
    /// <summary>
    /// Signature of onItemGamingTypeChange; it receives the new type.
    /// </summary>
    public delegate void OnItemGamingTypeChange(ItemGaingType changeType);

    /// <summary>
    /// 方块坐标
    /// </summary>
    [System.Serializable]
    public class ItemCoordinates
    {
        /// <summary>
        /// Grid x and y stored by SetCoordinates; a new block reports (0, 0).
        /// </summary>
        public int x;
        public int y;

        public ItemCoordinates()
        {
            x = 0;
            y = 0;
        }

        public ItemCoordinates(int setX, int setY)
        {
            x = setX;
            y = setY;
        }
    }

    /// <summary>
    /// 方块设置游戏类型结构
    /// </summary>
    public class SetGamingTypeInfo
    {
        /// <summary>
        /// Records a timed SetGamingType request; timeNote is Time.time at construction.
        /// </summary>
        public ItemGaingType gamingType = ItemGaingType.Static;
        public float waitTime = 0;

        /// <summary>
        /// Death order, used in DefulDeath to delay the flight by 0.1 s per step.
        /// </summary>
        public int deathNumber = 0;
        public float timeNote = 0;

        public SetGamingTypeInfo(ItemGaingType type, float waitT, int deathNO)
        {
            this.gamingType = type;
            this.waitTime = waitT;
            this.deathNumber = deathNO;
            this.timeNote = Time.time;
        }

        public SetGamingTypeInfo()
        {
            gamingType = ItemGaingType.Static;
            waitTime = 0;
            deathNumber = 0;
            timeNote = Time.time;
        }
    }

    /// <summary>
    /// 方块死亡移动
    /// </summary>
    public class DeathMoveInfo
    {
        /// <summary>
        /// Three points in the parent's local space: start, bowed midpoint and end.
        /// </summary>
        public Vector3[] path;
        public float pathLenght;
        public float moveSpeed;
        /// <summary>
        /// Progress from 0 to 1 along the path, advanced in PlayDeathAnimation.
        /// </summary>
        public float curMoveValue;

        /// <summary>
        /// Time.time when the flight was set up; movement starts once waitTime has passed from it.
        /// </summary>
        public float timeNote;
        public float waitTime;
    }
    #endregion
}
