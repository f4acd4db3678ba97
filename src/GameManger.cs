/*
 * Runs one level of a tile-matching board game as a state machine. Update reads gameStatus each
 * frame and calls one handler for it. Most handlers start a coroutine only once, using an isDo…
 * flag, and that coroutine ends by calling SetGameStatus or SetAllItemPosition to choose the next
 * state. The board is latticeMatrix: each Lattice holds a stack of layers, and each layer's object
 * carries a UI_ItemUI. Ground tiles live in a parallel matrix, allGroundMatrix. Awake must run
 * first, because it sets the singleton, picks the level, builds GamingData and wires the delegates
 * that every later step raises.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Static access goes through inter. Awake overwrites _inter, so inter always returns the instance
/// that woke most recently.
/// </summary>
public class GameManger : MonoBehaviour {
	#region 变量初始化
	#region 委托以及事件声明
	/// <summary>
	/// Raised by SetGameStatus only when the new state differs from the old one. External listeners
	/// run before this class's own onGameStatusChangeEvent.
	/// </summary>
	public delegate void OnGameStatusChange(GameStatus changeGameStatus);
	/// <summary>
	/// Multicast field that listeners add to. SetGameStatus checks it for null before invoking it.
	/// </summary>
	public OnGameStatusChange onGameStatusChange;
	public delegate void OnItemLoad(UI_ItemUI loadItem);
	/// <summary>
	/// Raised by GetLatticeLayer for every item it creates and by LatticeReplacedDefulItem after an
	/// item is swapped. Awake subscribes GamingData.OnItemLoad.
	/// </summary>
	public OnItemLoad onItemLoad;
	public delegate void OnItemPop(UI_ItemUI popItem, int count);
	/// <summary>
	/// Raised by LatticeLayerToPop after every layer it processes, passing the item's current
	/// itemCount. This happens whether or not ToDie accepted the hit.
	/// </summary>
	public OnItemPop onItemPop;
	public delegate void OnItemDie(UI_ItemUI dieItem, int count);
	/// <summary>
	/// Awake subscribes GamingData.OnItemDie first and onItemDieEvent second, so the data side
	/// counts the death before special events are queued. In this class it is raised directly by
	/// LatticeReplacedDefulItem.
	/// </summary>
	public OnItemDie onItemDie;
	public delegate void OnGameScoreChange(int changeScore);
	/// <summary>
	/// Invoked without a null check. This relies on Awake always adding
	/// GamingData.OnGameScoreChange.
	/// </summary>
	public OnGameScoreChange onGameScoreChange;
	public delegate void OnGameStepChange(int changeStep);
	/// <summary>
	/// A value of -1 is sent per player move or per step spent at level end. Positive values come
	/// from AddStep events. Any nonzero value sets haveGameStepChange through
	/// onGameSetpChangeEvent.
	/// </summary>
	public OnGameStepChange onGameStepChange;
	public delegate void OnShowGameScoreHUD(int score, Vector3 showPosition);
	/// <summary>
	/// Invoked without a null check, and this class's own handler does nothing. Showing the score
	/// popup is left to other subscribers.
	/// </summary>
	public OnShowGameScoreHUD onShowGameScoreHUD;
	//---
	public delegate void OnMouseDownLattice(Lattice downLattice);
	/// <summary>
	/// Raised by OnLatticeInput on the frame the primary button goes down over a non-null lattice.
	/// </summary>
	public OnMouseDownLattice onMouseDownLattice;
	public delegate void OnMouseLattice(Lattice inLattice);
	/// <summary>
	/// Raised while the button is held, but only when isTouching is set by the gaming handlers.
	/// </summary>
	public OnMouseLattice onMouseLattice;
	public delegate void OnMouseUpLattice(Lattice upLattice);
	/// <summary>
	/// Raised on release over a non-null lattice. It fires before the click callback.
	/// </summary>
	public OnMouseUpLattice onMouseUpLattice;
	public delegate void OnMouseClickLattice(Lattice clickLattice);
	/// <summary>
	/// Fires on release only if the pointer never left the lattice it was pressed on. Leaving that
	/// lattice clears onClickLattice.
	/// </summary>
	public OnMouseClickLattice onMouseClickLattice;
	//---
	public delegate void OnReplacedItems(List<Lattice> replacedLattices, Item replacedItem);
	/// <summary>
	/// Invoked by DoReplacedItem without a null check. It needs a subscriber whenever replace
	/// events are queued.
	/// </summary>
	public OnReplacedItems onReplacedItems;
	public delegate void OnLetterItemDie(Transform letterTransform, string letter, bool isGet);
	/// <summary>
	/// Raised from LatticeLayerDie when a lettered item reaches zero life. isGet comes from
	/// GamingData.LetterIsCanGet, which is checked before the letter is marked as taken.
	/// </summary>
	public OnLetterItemDie onLetterItemDie;
	#endregion
	
	#region 练级管理
	/*前*/private static GameMode _gameMode;
	/*前*/private static GameLevel _gameLevel;
	#endregion
	/*前*/bool haveGameStepChange = false;
	/*前*/bool haveDoITNDefulItemCount = false;
	#region 消除组合
	#region 消除组合引用变量
	/*前*///可消除的组合
	/*前*/public LinePopSetting linePopSetting;
	/*前*/private List<Lattice> lineLattices = new List<Lattice>();
	#endregion
	#endregion
	#region gaming变量
	#region 特殊物品以及ITN对象管理
	/*前*/static GamingData _gamingData;
	/*前*/public static GamingData gamingData{
		// Static, so other components can reach the level's GamingData. It is replaced by a new
		// instance on every Awake.
		get{
			return _gamingData;
		}
	}
	#endregion
	#region 游戏
	/*前*/public GameStatus gameStatus = GameStatus.LoadingGround;
	/*前*/GameStatus movedGameStatus = GameStatus.Gaming;
	/*前*/int comboCount = 0;
	#endregion
	#region 矩阵以及初始化数据库
	/*前*///游戏关卡
	/*前*/public GameLevel gameLevel;

	/*前*///可消除的组合列表
	/*前*/List<PopLatticeList> popLatticeLists = new List<PopLatticeList>();
	/*前*/LatticeMatrix latticeMatrix = new LatticeMatrix();
	/*前*///所有的地板矩阵
	/*前*/LatticeMatrix allGroundMatrix = new LatticeMatrix();

	/*前*///隐藏的地板列表
	/*前*/List<Ground> hideGround = new List<Ground>();
	/*前*///隐藏的格子
	/*前*/List<Lattice> hideLattices = new List<Lattice>();
	
	/*前*///ITN物品列表
	/*前*/List<UI_ItemUI> ITNItems = new List<UI_ItemUI>();

	/*前*/List<Item.SpecialEventSetting> replacedItemsSpecialEvents = new List<Item.SpecialEventSetting>();
	#endregion
	#region 交换物品
	/*前*///交换物品
	/*前*/Lattice curselectLattice;
	/*前*/Lattice curTouchLattice;
	/*前*/Lattice switchLattice;
	/*前*/Lattice onClickLattice;
	#endregion
	#region 当前显示的隐藏地图对象
	/*前*/bool _isShowHideMap = false;
	/*前*/public bool isShowHideMap{
		get{
			return _isShowHideMap;
		}
	}
	/*前*///获得需要显示隐藏地图的中间点，如果小于2个格子，就取第一个格子
	/*前*/public Vector3 getHideLatticesCenterPos{
		// Returns the midpoint between the first and last hidden lattice in list order. For
		// example, hidden lattices at (1,2) and (3,2) give (128,256) and (384,256), so the result
		// is (256,256).
		get{
			if(hideLattices.Count > 1)
			{
				Vector3 beginPos = GetLatticeLocalPosition(hideLattices[0].x, hideLattices[0].y);
				Vector3 endPos = GetLatticeLocalPosition(hideLattices[hideLattices.Count - 1].x, hideLattices[hideLattices.Count - 1].y);
				return ((endPos - beginPos) * 0.5f) + beginPos;
			}
			else if(hideLattices.Count == 1)
			{
				return GetLatticeLocalPosition(hideLattices[0].x, hideLattices[0].y);
			}
			else
				return Vector3.zero;
		}
	}
	#endregion
	#region ITN物品
	//*已经ITN物品的数量
	/*前*/int curGetITNItemCount = 0;
	/*前*/public string getITNItemString{
		get{
			// Shows the target-item deaths not yet spent on ITN rounds against the amount one
			// round needs. For example, 7 deaths with 5 already spent and needCount 5 gives "2/5".
			return (gamingData.GetItemDieCount(gameLevel.itemITNSetting.targetItem) - curGetITNItemCount) + "/" + gameLevel.itemITNSetting.needCount;
		}
	}
	/*前*/bool isDoITNDfulItemCount = false;
	#endregion
	#region 上一个物品
	/// <summary>
	/// Updated in LatticeLayerToPop whenever a Deful item pops. DoUsePuzzleProps and
	/// DoClearSurplusStep use it as the fallback same-item when a lattice has no Deful item of its
	/// own.
	/// </summary>
	Item _lastPopItem;
	/*前*/public Item lastPopItem{
		get{
			return _lastPopItem;
		}
	}
	#endregion
	#region 交作员的玩法
	/*前*//*还有可操作的组合*/PopLatticeList whetherPopLattice = null;
	/*前*//***是否在做显示或者隐藏格子动画*/
	/*前*/bool isDoShowHideLattice;

	/*前*/bool isDoComputingPopPropsSwitch = false;
	#endregion
	#region 填充组合
	/*前*/bool isDoPopCompose;
	#endregion
	#region 直线填充
	/*前*/bool isDoPopLineLattice = false;
	#endregion
	#region 掉落物品
	/*前*/bool isDoDropItem = false;
	#endregion
	#region 投掷物品
	/*前*/bool isDoSpecialTrigger = false;
	#endregion
	#region 是否有空余可操作的组合
	/*前*/bool isDoWhetherCanGaming = false;
	#endregion
	#region 物品替换
	/*前*/bool isDoReplacedItem = false;
	#endregion
	#region gaming状态
	/*前*/bool isTouching;
	/*前*/float gamingTime = 0;
	/*前*/bool isPromptedLattice = false;
	/*前*/bool clearSelectLattice = false;
	/*前*/UILabel thisShowLineCountLabel = null;
	#endregion
	#region 使用拼图道具
	/*前*/bool isDoUsePuzzleProps;
	#endregion
	#region 游戏胜利的物品消除效果
	bool isDoLevelCompose;
	#endregion
	#region 游戏胜利,清算剩余步数引用变量
	bool isDoClearSurplusStep;
	#endregion
	#region 格子尺寸以及跟随物品
	/// <summary>
	/// Side length of one lattice in itemRoot local units. GetLatticeLocalPosition multiplies by
	/// it, and GetLatticeFromPosition divides by it.
	/// </summary>
	float itemSize = 128f;
	/// <summary>
	/// Layers whose UI has isFllowLine, collected while a line is being drawn. Each keeps the
	/// lattice it came from so it can be put back if the line is cancelled.
	/// </summary>
	List<FllowLineItemInfo> fllowLineItemUI = new List<FllowLineItemInfo>();
	#endregion
	#endregion
	#region 引用变量
	/*前*/public Ground ground;
	/*前*/public UI_ItemUI itemUI;
	/*前*/public GameObject itemRoot;
	/*前*/public GameObject groundRoot;
	/*前*/public Camera itemCamera;
	/*前*/public GameObject itemGameUI;
	/*前*/public GameLevelManger gameLevelManger;
	/*前*/public ItemManger itemManger;
	/*前*/public POPComposeSetting popComposeSetting;
	/*前*/public GameSoundSetting gameSoundSetting;
	/*前*/public GameEffectSetting gameEffectSetting;
	#endregion
	#region 单体组件
	/*前*/static GameManger _inter = null;
	/*前*/public static GameManger inter{
		get{
			return _inter;
		}
	}
	/*前*/public static GameMode gameMode{
		get{
			return _gameMode;
		}
	}
	/// <summary>
	/// Returns null before any GameManger has woken, so callers must check.
	/// </summary>
	public static GameLevel getGameLevel{
		get{
			if(inter == null)
				return null;
			else
				return inter.gameLevel;
		}
	}
	#endregion
	#endregion
	//----
	public void onGameStatusChangeEvent(GameStatus changeGameStatus)
	{
		// Runs after every real state change. Only ITNDfulItemCount, Gaming and LevelPass have
		// side effects here.
		switch(changeGameStatus)
		{
		// Stops the ITN counters from being decremented again when DoITNDfulItemCount returns the
		// game to Gaming within the same step.
		case GameStatus.ITNDfulItemCount:{
			//表明已经执行过要执行ItN了
			haveDoITNDefulItemCount = true;
			break;
		}
		// Entering Gaming resolves pending work in a fixed priority: queued replace events first,
		// then revealing the hidden map, then the per-step processing.
		case GameStatus.Gaming:{
			//当前状态为Gaming,清空关于游戏轮回的Item
			curselectLattice = null;
			curTouchLattice = null;
			isTouching = false;
			
			// Replace events queued by DoDeathSpecialEvent are handled before anything else.
			// DoReplacedItem later returns through ComputingCompose and eventually back to Gaming.
			if(replacedItemsSpecialEvents.Count > 0)
			{
				SetGameStatus(GameStatus.Replaceditem);
			}
			else if(gameLevel.haveHideLattice && 
			   gamingData.GetItemDieCount(gameLevel.hideMapSetting.needItem) >= gameLevel.hideMapSetting.needCount &&
			   hideLattices.Count > 0)
			{
				// The reveal only starts while hideLattices is non-empty. DoShowHideLattice clears
				// that list, so the reveal happens at most once per level.
				SetGameStatus(GameStatus.ShowHideLattice);
			}
			else
			{
				//如果步数有变化
				if(haveGameStepChange)
				{
					//Spawn物品
					#region Spawn物品
					List<Lattice> addSpawnDefulLattice = new List<Lattice>();
					//这里判断是否出怪
					for(int x = 0; x < latticeMatrix.xCount; x ++)
					{
						for(int y = 0; y < latticeMatrix.yCount; y ++)
						{
							Lattice thisLattice = latticeMatrix.GetLattice(x, y);
							// Candidates are DropEndSpawn spawn lattices holding at most one
							// layer.
							if(!Lattice.IsNull(thisLattice) && thisLattice.isSpawn && 
							   thisLattice.latticeSpawnItemType == LatticeSpawnItemType.DropEndSpawn && 
							   thisLattice.defulLayerCount <= 1)
							{
								addSpawnDefulLattice.Add(thisLattice);
							}
						}
					}
					// Picks a random remaining candidate each pass and always removes it at the
					// end. Every candidate is therefore tried exactly once, in random order.
					while(addSpawnDefulLattice.Count > 0)
					{
						Lattice thisAddLattice = addSpawnDefulLattice[Random.Range(0, addSpawnDefulLattice.Count)];
						
						// Read before the lattice is cleared, so the spawned item can adopt the
						// old top item as its expand target.
						UI_ItemUI addPopPopsItemUI = GetFirstFullItemFromLattice(thisAddLattice);
						//获得可以增加的物品
						GameLevel.LevelLoadItem addLoadItemInfo = gamingData.GetCanLoadItemInfo(LatticeSpawnItemType.DropEndSpawn);
						// GetCanLoadItemInfo can return null when nothing is loadable for
						// DropEndSpawn. In that case this lattice is skipped.
						if(addLoadItemInfo != null)
						{
							// A spawn is allowed over an item it can expand from, into an empty
							// lattice, or over a plain Deful item.
							bool isCanAdd = false;
							//检测当前格子是否可增加
							//增加方法: 1、存在空格 2、第一层为普通物品
							if(addLoadItemInfo.loadItem.expandPopComposeItemCount > 0 && addPopPopsItemUI != null)
								isCanAdd = true;
							else if(thisAddLattice.defulLayerCount <= 0)
								isCanAdd = true;
							else if(addPopPopsItemUI != null && addPopPopsItemUI.item.itemType == ItemType.Deful)
								isCanAdd = true;
							
							if(isCanAdd)
							{
								Lattice.LatticeLayer spawnLayer;
								spawnLayer = GetLatticeLayer(addLoadItemInfo.loadItem, addLoadItemInfo.itemSpawnInfo, true, GetLatticeLocalPosition(thisAddLattice));
								// The old layers are cleared by a coroutine that is started but
								// not awaited. The new layer is added right after it starts.
								StartCoroutine(ClearLatticeAllLayer(thisAddLattice));
								thisAddLattice.AddDefulLayer(spawnLayer);
								// If the old top item is in the spawned item's expand list, it
								// becomes that item's assigned compose target.
								if(addLoadItemInfo.loadItem.expandPopComposeItemCount > 0 && addPopPopsItemUI != null)
								{
									if(addLoadItemInfo.loadItem.ContainExpandPopComposeItem(addPopPopsItemUI.item))
									{
										spawnLayer.layerObject.GetComponent<UI_ItemUI>().SetAssignExpandPopComposeItem(addPopPopsItemUI.item);
									}
								}
							}
						}
						// Removing the candidate on every pass, whether or not a spawn happened,
						// guarantees the loop ends.
						addSpawnDefulLattice.Remove(thisAddLattice);
					}
					#endregion
					
					//ITN物品
					#region ITN物品
					if(gameLevel.haveITNItem)
					{
						int curDefulItemCount = gamingData.GetItemDieCount(gameLevel.itemITNSetting.targetItem);
						// curGetITNItemCount holds target-item deaths already spent on earlier ITN
						// rounds. Only the surplus counts toward the next round.
						if((curDefulItemCount - curGetITNItemCount)>= gameLevel.itemITNSetting.needCount)
						{
							// For example, with needCount 5, 12 deaths and 5 already spent, the
							// surplus is 7. A round fires and the spent count becomes 10.
							curGetITNItemCount += gameLevel.itemITNSetting.needCount;
							//执行ITN物品
							SetGameStatus(GameStatus.ITNDfulItemCount);
							// The break leaves the Gaming case before the step flags at the end
							// are reset. When DoITNDfulItemCount sets Gaming again, this block
							// runs once more with haveDoITNDefulItemCount set.
							break;
						}
						else if(!haveDoITNDefulItemCount)
						{
							// With no ITN round due this step, every boosted item loses one count.
							// Entries that reach one or less, or whose UI is gone, stop being
							// tracked.
							for(int k = 0; k < ITNItems.Count; k ++)
							{
								UI_ItemUI thisITNItemUI = ITNItems[k];
								if(thisITNItemUI != null)
								{
									ITNItems[k].SetCountIncremental(-1);
									if(ITNItems[k].itemCount <= 1)
									{
										// k is stepped back so the element shifted into slot k is
										// not skipped.
										ITNItems.RemoveAt(k);
										k --;
									}
								}
								else
								{
									ITNItems.RemoveAt(k);
									k --;
								}
							}
						}
					}
					#endregion
					
					//------特殊物品计数以及特俗效果触发
					#region Deat倒计时
					for(int d = 0; d < gamingData.haveDeathStepItem.Count; d ++)
					{
						UI_ItemUI thisStepItem = gamingData.haveDeathStepItem[d];
						// Each step takes one off every step-limited item's deathStep counter.
						thisStepItem.deathStep --;
					}
					#endregion
					//Side出怪
					#region Side出怪
					if(gamingData.getSideSpawnItemLists.Keys.Count > 0)
					{
						List<SideSpawnInfo> curCanDoSideSpawns = new List<SideSpawnInfo>();
						//检测是否能执行sideSpawn
						foreach(Item thisSideSpawnItemKey in gamingData.getSideSpawnItemLists.Keys)
						{
							// isGet marks a side-spawn item kind that was hit this step. Such
							// kinds do not spawn, and the flag is cleared further down for the
							// next step.
							if(!gamingData.getSideSpawnItemLists[thisSideSpawnItemKey].isGet)
							{
								for(int d = 0; d < gamingData.getSideSpawnItemLists[thisSideSpawnItemKey].sideSpawnItemUI.Count; d ++)
								{
									UI_ItemUI thisSideSpawnItem = gamingData.getSideSpawnItemLists[thisSideSpawnItemKey].sideSpawnItemUI[d];
									// The spawner's own lattice, looked up from its stored
									// coordinates, is the origin for its four neighbours.
									Lattice thisLatticeSideSpawnItem = latticeMatrix.GetLattice(thisSideSpawnItem.coordinatesX, thisSideSpawnItem.coordinatesY);
									
									//获得附近的格子
									Lattice up = latticeMatrix.GetLattice(thisLatticeSideSpawnItem, LatticeMatrixDirection.Up);
									Lattice down = latticeMatrix.GetLattice(thisLatticeSideSpawnItem, LatticeMatrixDirection.Down);
									Lattice left = latticeMatrix.GetLattice(thisLatticeSideSpawnItem, LatticeMatrixDirection.Left);
									Lattice right = latticeMatrix.GetLattice(thisLatticeSideSpawnItem, LatticeMatrixDirection.Right);
									//判断上
									if(!Lattice.IsNull(up) && up.defulLayerCount == 1 && GetDefulItemUILayerFromLattice(up) != null)
									{
										// A neighbour qualifies only if it has exactly one layer
										// and that layer is a Deful item. The spawn then replaces
										// that plain item.
										curCanDoSideSpawns.Add(new SideSpawnInfo(thisSideSpawnItemKey, thisLatticeSideSpawnItem, LatticeMatrixDirection.Up));
									}
									//判断下
									if(!Lattice.IsNull(down) && down.defulLayerCount == 1 && GetDefulItemUILayerFromLattice(down) != null)
									{
										curCanDoSideSpawns.Add(new SideSpawnInfo(thisSideSpawnItemKey, thisLatticeSideSpawnItem, LatticeMatrixDirection.Down));
									}
									//判断左
									if(!Lattice.IsNull(left) && left.defulLayerCount == 1 && GetDefulItemUILayerFromLattice(left) != null)
									{
										curCanDoSideSpawns.Add(new SideSpawnInfo(thisSideSpawnItemKey, thisLatticeSideSpawnItem, LatticeMatrixDirection.Left));
									}
									//判断右
									if(!Lattice.IsNull(right) && right.defulLayerCount == 1 && GetDefulItemUILayerFromLattice(right) != null)
									{
										curCanDoSideSpawns.Add(new SideSpawnInfo(thisSideSpawnItemKey, thisLatticeSideSpawnItem, LatticeMatrixDirection.Right));
									}
								}
							}
						}
						Debug.LogWarning("SideSpawnCount:" + curCanDoSideSpawns.Count);
						// Only one candidate from all spawners is used per step, chosen at random.
						if(curCanDoSideSpawns.Count > 0)
						{
							//随机取出
							SideSpawnInfo newSpawnInfo = curCanDoSideSpawns[Random.Range(0, curCanDoSideSpawns.Count)];
							// x and y are concatenated with no separator in this log line.
							Debug.LogWarning("SideSpawnInfo: Name_" + newSpawnInfo.spawnItem.itemName + " Lattice_(" + newSpawnInfo.spawnLattice.x + newSpawnInfo.spawnLattice.y + ") Dir_" + newSpawnInfo.spawnDirection.ToString());
							
							Lattice.LatticeLayer spawnLayer = GetLatticeLayer(newSpawnInfo.spawnItem);
							// This is the neighbour of the spawner in the chosen direction, not
							// the spawner itself.
							Lattice thisLattice = latticeMatrix.GetLattice(newSpawnInfo.spawnLattice.x, newSpawnInfo.spawnLattice.y, newSpawnInfo.spawnDirection);
							
							StartCoroutine(ClearLatticeAllLayer(thisLattice));
							thisLattice.AddDefulLayer(spawnLayer);
							spawnLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(thisLattice);
							// Moves to ComputingCompose so the newly spawned item is checked for
							// matches.
							SetGameStatus(GameStatus.ComputingCompose);
						}
					}
					//重置SideSpawnInfo
					foreach(Item thisSideSpawnItemKey in gamingData.getSideSpawnItemLists.Keys)
					{
						// All isGet flags are reset even when no spawn happened, so each kind is
						// judged again on the next step.
						if(gamingData.getSideSpawnItemLists[thisSideSpawnItemKey].isGet)
						{
							gamingData.getSideSpawnItemLists[thisSideSpawnItemKey].isGet = false;
						}
					}
					#endregion

				}
				for(int d = 0; d < gamingData.haveDeathStepItem.Count; d ++)
				{
					UI_ItemUI thisStepItem = gamingData.haveDeathStepItem[d];
				}
				// Both flags are cleared only when the per-step block is reached, so the next
				// Gaming entry without a move skips step processing.
				haveGameStepChange = false;
				haveDoITNDefulItemCount = false;
			}
			break;}
		// Rewards are paid only when the earned stars beat the level's stored starCount. The next
		// level is opened in either case.
		case GameStatus.LevelPass:{
			//计算当前获得星星个数
			if(gamingData.getCurLevelStar > gameLevel.starCount)
			{
				GameLevelRewards thisReward = gamingData.getCurReward;
				PlayerDataManger.inter.gold += thisReward.gold;
				PlayerDataManger.inter.diamond += thisReward.diamond;
				gameLevel.SetStar(gamingData.getCurLevelStar);
			}
			gameLevel.OpenNextLevel();
			break;}
		}
	}
	public void onGameSetpChangeEvent(int changeStep)
	{
		// Any nonzero change, including positive AddStep values, counts as a step change for the
		// next Gaming entry.
		if(changeStep != 0)
			haveGameStepChange = true;
	}
	public void onShowGameScoreHUDEvent(int score, Vector3 showPosition)
	{
	}
	public void onItemDieEvent(UI_ItemUI dieItem, int count)
	{
		// The death type picks which event list runs. Each event runs as its own coroutine, so
		// several events on one item proceed together.
		if(dieItem.itemDeathType == ItemDeathType.PlayerToDeath)
		{
			//玩家消除所带来的效果
			foreach(Item.SpecialEventSetting thisEvent in dieItem.onPlayerDeathSpecialEvent)
			{
				StartCoroutine(DoDeathSpecialEvent(thisEvent, dieItem));
			}
		}
		else
		{
			//消除自己所带来的效果
			foreach(Item.SpecialEventSetting thisEvent in dieItem.onSelfDeathSpecialEvent)
			{
				StartCoroutine(DoDeathSpecialEvent(thisEvent, dieItem));
			}
		}
		//删除死亡对象中Item
		if(gamingData.curDeathingItem.Contains(dieItem))
			gamingData.curDeathingItem.Remove(dieItem);
	}
	#region 游戏外接口
	#region 获得游戏基本对象的接口
	/*前*/public GameStatus getGameStatus{
		get{
			return gameStatus;
		}
	}
	/*前*/public int getComboCount{
		get{
			return comboCount;
		}
	}
	/*前*/public LatticeMatrix getLatticeMatrix{
		get{
			return latticeMatrix;
		}
	}
	/*前*/public List<Lattice> getHideLattices{
		get{
			return hideLattices;
		}
	}
	#endregion
	
	#region 关于替换物品
	/// <summary>
	/// Used with getLastReplacedItemsEvent by other components to read the queue that
	/// DoReplacedItem drains.
	/// </summary>
	public int replacedItemsEventCount{
		get{
			return replacedItemsSpecialEvents.Count;
		}
	}
	public Item.SpecialEventSetting getLastReplacedItemsEvent{
		get{
			if(replacedItemsEventCount > 0)
				return replacedItemsSpecialEvents[replacedItemsEventCount - 1];
			else
				return null;
		}
	}
	#endregion
	
	#region 关于Line
	public List<Lattice> getLineLattices{
		get{
			return lineLattices;
		}
	}
	#endregion
	#region 接口静态方法准备
	/*前*/public static void SetGameMode(GameMode setGameMode)
	{
		_gameMode = setGameMode;
	}
	/*前*/public static void SetGameLevel(GameLevel setGameLevel)
	{
		_gameLevel = setGameLevel;
	}
	#endregion
	#endregion
	// Use this for initialization
	/*前*/void Awake () {
		//单体模式对象
		#region 单体模式
		_inter = this;
		#endregion
		
		#region 关卡准备
		// A level passed in through SetGameLevel before the scene loads takes precedence over the
		// inspector value.
		if(_gameLevel != null)
		{
			gameLevel = _gameLevel;
		}
		if(gameLevelManger == null)
		{
			// The prefab asset's component is used directly. No instance is created in the scene.
			GameObject gameLevelMangerPerfab = Resources.Load("GameLevelManger", typeof(GameObject)) as GameObject;
			gameLevelManger = gameLevelMangerPerfab.GetComponent<GameLevelManger>();
		}
		if(gameLevel == null)
		{
			// With no level set anywhere, group 0 level 0 is used.
			GameObject gameLevelMangerPerfab = Resources.Load("GameLevelManger", typeof(GameObject)) as GameObject;
			//默认加载第一组关卡，第一关
			gameLevel = gameLevelMangerPerfab.GetComponent<GameLevelManger>().GetGroup(0).GetLevel(0);
		}
		if(itemManger == null)
		{
			GameObject itemMangerPerfab = Resources.Load("ItemManger", typeof(GameObject)) as GameObject;
			itemManger = itemMangerPerfab.GetComponent<ItemManger>();
		}

		#endregion
		#region Gaming数据初始化
		// Must be built before the delegates below are wired, because they subscribe its methods.
		_gamingData = new GamingData(gameLevel);
		#endregion
		
		#region 设置事件
		//加载物品事件
		onItemLoad += gamingData.OnItemLoad;
		//消除事件
		onItemDie += gamingData.OnItemDie;
		//事件
		onItemDie += onItemDieEvent;
		//事件
		onItemPop += gamingData.OnItemPop;
		//得分
		onGameScoreChange += gamingData.OnGameScoreChange;
		//步数
		onGameStepChange += gamingData.OnGameStepChange;
		//步数
		onGameStepChange += onGameSetpChangeEvent;

		// Awake subscribes at least one handler to each of these delegates, so the unchecked
		// invocations elsewhere do not hit a null delegate.
		onShowGameScoreHUD += onShowGameScoreHUDEvent;
		#endregion
		
		#region 根据关卡数据，设置游戏模式
		// Level types other than these two leave whatever _gameMode was set statically.
		switch(gameLevel.levelType)
		{
		case GameLevelType.Deful:
			_gameMode = GameMode.PopCompose;
			break;
		case GameLevelType.Diamond:
			_gameMode = GameMode.Line;
			break;
		}
		#endregion
		
		// Shifts the board so its centre sits at the origin, then lowers it by 200 more. For an
		// 8×9 level the offset is -(448, 712), since the last tile centre is at (7×128, 8×128) and
		// half of that is (448, 512).
		itemGameUI.transform.localPosition = -new Vector3(gameLevel.xCount * 64 - 64, gameLevel.yCount * 64 - 64 + 200 , 0);
	}
	/*前*/void Start()
	{
		Application.targetFrameRate = 60;
	}
	#region 游戏设置状态
	/*前*/public void SetGameStatus(GameStatus setStatus)
	{
		// gameStatus is assigned even when unchanged. Events fire only on a real change.
		GameStatus movedStatus = gameStatus;
		gameStatus = setStatus;
		if(movedStatus != setStatus)
		{
			if(onGameStatusChange!= null)
				onGameStatusChange(setStatus);

			// Runs after the external listeners, so they see the new state before this class
			// reacts to it.
			onGameStatusChangeEvent(setStatus);
		}
	}
	#endregion
	#region 帧调用函数
	/*前*/void Update()
	{
		switch(gameStatus)
		{
		case GameStatus.Wait:
			break;
		// LoadingGround and LoadingItem assign gameStatus directly, so no change events fire for
		// LoadingItem or Wait. No code in this class leaves Wait.
		case GameStatus.LoadingGround:{
			//创建地板矩阵
			LoadingGround();
			gameStatus = GameStatus.LoadingItem;
			break;}
		case GameStatus.LoadingItem:{
			//加载物品
			LoadingItem();
			gameStatus = GameStatus.Wait;
			break;}
		// SetAllItemPosition first animates the items into place through MoveAllItem. After that
		// it moves on to ComputingCompose or DropItem depending on the mode.
		case GameStatus.StartGame:{
			switch(gameMode)
			{
			case GameMode.PopCompose:
			case GameMode.Match_3:
				//节点内
				SetAllItemPosition(GameStatus.ComputingCompose);
				break;
			case GameMode.Line:
				//节点
				SetAllItemPosition(GameStatus.DropItem);
				break;
			}
			break;}
			//地图隐藏
		case GameStatus.ShowHideLattice:{
			ShowHideLattice();
			break;}
		case GameStatus.ITNDfulItemCount:{
			ITNDfulItemCount();
			break;}
		#region 通用游戏节点算法
		#region 计算物品节点合成
		case GameStatus.ComputingCompose:{
			//*可消除的物品组合
			ComputingCompose();
			
			// No matches this pass, so the drop flags and combo counter are reset.
			if(popLatticeLists.Count <= 0)
			{
				//没有可以消除的
				//go掉落组合
				ClearAllDroping();
				comboCount = 0;
				//有预存的交换格子
				if(curselectLattice != null && curTouchLattice !=null)
				{
					// A player swap that produced no match is undone here. If the swap-back
					// succeeds, the pending pair is forgotten and the game returns to Gaming after
					// the move animation.
					bool isSwitchBack = SwichLattice(curTouchLattice, curselectLattice);
					SetAllItemPosition(GameStatus.Gaming);
					if(isSwitchBack)
					{
						curTouchLattice = null;
						curselectLattice = null;
					}
				}
				else
					SetGameStatus(GameStatus.WhetherCanGaming);
			}
			else
			{
				// comboCount multiplies every compose score in PopCompose_PlayComposeAnimation. It
				// grows by one per cascade until a pass finds nothing.
				comboCount ++;
				// The state changes before the step is charged. A match caused by a player swap
				// therefore costs one step, and cascades cost nothing.
				SetGameStatus(GameStatus.PopCompose);
				if(curselectLattice != null && curTouchLattice !=null)
				{
					//移动了个步数
					onGameStepChange(-1);
					curTouchLattice = null;
					curselectLattice = null;
				}
			}
			break;}
		#endregion
		#region 计算拼图交换
		case GameStatus.ComputingPopPropsSwitch:{
			//交换道具情况
			ComputingPopPropsSwitch();
			break;}
		#endregion
		#region 添加物品到节点
		case GameStatus.PopCompose:{
			PopCompose();
			break;}
		#endregion
		
		#region 添加物品到节点
		case GameStatus.PopLineLattice:{
			PopLineLattice();
			break;}
		#endregion
		
		#region 掉落物品节点
		case GameStatus.DropItem:{
			DropItem();
			break;}
		#endregion

		#region 特殊物品节点
		case GameStatus.SpecialTrigger:{
			SpecialTrigger();
			break;}
		#endregion

		#region 是否还能操作
		case GameStatus.WhetherCanGaming:{
			WhetherCanGaming();
			break;}
		#endregion
		
		#region 无可用组合 重新排列
		case GameStatus.RearrangeItem:{
			Debug.Log("Null Compose");
			RearrangeItem();
			break;}
		#endregion

		#region 替换物品
		case GameStatus.Replaceditem:{
			Replaceditem();
			break;}
		#endregion

		#region 将所有物品移动到指定的位置
		case GameStatus.MoveAllItem:{
			MoveAllItem();
			break;}
		#endregion
		#endregion
		#region gaming节点
		// Player input is processed only while steps remain. The pass conditions below are checked
		// every frame regardless.
		case GameStatus.Gaming:{
			//在gaming节点，操作交换格子
			if(gamingData.getGameStep > 0)
				Gaming();

			bool moveContinueGaming = false;
			//是否满足了游戏通关需求
			switch(gameLevel.passType)
			{
			case GameLevelPassType.Letter:
				//得到想要的字母
				if(gamingData.IsMeetGetLetter)
				{
					SetGameStatus(GameStatus.LevelCompose);
					moveContinueGaming = true;
				}
				break;
			case GameLevelPassType.Score:
				//得到想要的分数
				if(gamingData.IsMeetGetScore)
				{
					SetGameStatus(GameStatus.LevelCompose);
					moveContinueGaming = true;
				}
				break;
			case GameLevelPassType.PopItem:
				//得到想要的消除物品
				if(gamingData.IsMeetGetItem)
				{
					SetGameStatus(GameStatus.LevelCompose);
					moveContinueGaming = true;
				}
				break;
			case GameLevelPassType.PopItemTotal:
				//消除物品总数量
				if(gamingData.IsMeetGetItemTotal)
				{
					SetGameStatus(GameStatus.LevelCompose);
					moveContinueGaming = true;
				}
				break;
			case GameLevelPassType.ScoreAndStepRunOut:
				//得到想要的分数并且步数用完
				if(gamingData.IsMeetGetScoreAndStepRunout)
				{
					SetGameStatus(GameStatus.LevelCompose);
					moveContinueGaming = true;
				}
				break;
			}
			#region 为0就失败
			// Losing needs no steps left, no pass triggered this frame, and no item still dying. A
			// dying item's events can still add steps or finish the goal.
			if(gamingData.getGameStep <= 0 && !moveContinueGaming && gamingData.curDeathingItem.Count == 0)
			{
				SetGameStatus(GameStatus.LevelLose);
			}
			#endregion
			break;}
		case GameStatus.ChooseUseProps:{
			ChooseUseProps();
			break;}
		#endregion
		#region 关卡胜利，游戏视频播放过程
		case GameStatus.LevelCompose:{
			LevelCompose();
			break;}

		case GameStatus.ClearSurplusStep:{
			ClearSurplusStep();
			break;}
		case GameStatus.LevelPass:{
			break;}
		case GameStatus.LevelPassClearing:{
			break;}
		#endregion
		#region 关卡失败
		case GameStatus.LevelLose:{
			break;}
		#endregion
		#region 游戏结束
		case GameStatus.GameOver:{
			break;}
		#endregion
		}
		#region 节点输入检测
		// Runs every frame in every state, after the state handler, so listeners get lattice input
		// even outside Gaming.
		OnLatticeInput();
		#endregion
	}
	#region 输入检测
	void OnLatticeInput()
	{
		if(Input.GetMouseButtonDown(0))
		{
			Lattice downLattice = GetTouchLattice();
			if(!Lattice.IsNull(downLattice))
			{
				// The lattice under the press becomes the click candidate until the pointer moves
				// to another lattice.
				onClickLattice = downLattice;
				if(onMouseDownLattice != null)
					onMouseDownLattice(downLattice);
			}
		}

		if(Input.GetMouseButton(0))
		{
			// Drag events are only raised while a gaming handler has set isTouching.
			if(isTouching)
			{
				Lattice inLattice = GetTouchLattice();
				if(!Lattice.IsNull(inLattice))
				{
					if(inLattice != onClickLattice)
						onClickLattice = null;
					if(onMouseLattice != null)
						onMouseLattice(inLattice);
				}
			}
		}

		if(Input.GetMouseButtonUp(0))
		{
			Lattice upLattice = GetTouchLattice();
			if(!Lattice.IsNull(upLattice))
			{
				if(onMouseUpLattice != null)
					onMouseUpLattice(upLattice);

				if(onClickLattice != null)
				{
					if(onMouseClickLattice != null)
					{
						onMouseClickLattice(onClickLattice);
					}
				}
			}
		}
	}
	#endregion
	#endregion
	#region 创建地板矩阵
	/*前*/void LoadingGround()
	{
		// Both matrices share the level's dimensions. latticeMatrix holds the playable lattices
		// and items, and allGroundMatrix holds only the ground tiles.
		latticeMatrix.CreateLattices(gameLevel.xCount, gameLevel.yCount);
		
		allGroundMatrix.CreateLattices(gameLevel.xCount, gameLevel.yCount);
		
		for(int x = 0; x < gameLevel.xCount; x ++)
		{
			for(int y = 0; y < gameLevel.yCount; y ++)
			{
				Lattice thisLevelLattice = gameLevel.GetLattice(x, y);
				
				// Copies the level's lattice data into the runtime lattice and then fixes its
				// coordinates to the grid position.
				latticeMatrix.GetLattice(x, y).Copy(thisLevelLattice);
				latticeMatrix.GetLattice(x, y).SetXY(x, y);
				
				Lattice setLattice = latticeMatrix.GetLattice(x, y);
				// Only non-null lattices get a ground tile. Null cells stay as holes in the board.
				if(!setLattice.isNull)
				{
					GameObject xGO =  NGUITools.AddChild(groundRoot, ground.gameObject);
					Ground thisGround = xGO.GetComponent<Ground>();
					
					// Hidden lattices are remembered together with their ground so
					// DoShowHideLattice can reveal them later.
					if(setLattice.isHide)
					{
						hideGround.Add(thisGround);
						hideLattices.Add(setLattice);
					}
					//需要放置地板
					int drawGround = Mathf.Abs(x - y);
					// Produces a checkerboard: cells where |x−y| is odd are white and the rest
					// grey. For example, (0,0) is grey and (1,0) is white.
					Color thisColor = drawGround % 2 == 1 ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1);
					
					thisGround.SetColor(thisColor);

					xGO.transform.localPosition = new Vector3(x * itemSize, y * itemSize);
					thisGround.SetGround(thisLevelLattice.isGetDropItemLattice,
					                     thisLevelLattice.isHide, gameLevel.getGroundSetting);
					
					Lattice.LatticeLayer popGroundLayer = new Lattice.LatticeLayer();
					popGroundLayer.layerObject = thisGround.gameObject;
					
					// The ground tile is stored as the only layer of the matching allGroundMatrix
					// lattice, where DrawGroundSide finds it.
					Lattice thisLattice = allGroundMatrix.GetLattice(x, y);
					thisLattice.AddDefulLayer(popGroundLayer);
				}
			}
		}
		DrawGroundSide();
	}
	#endregion
	
	#region 地板合并
	void DrawGroundSide()
	{
		for(int x = 0; x < latticeMatrix.xCount; x ++)
		{
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				Lattice thisLattice = allGroundMatrix.GetLattice(x, y);
				if(!Lattice.IsNull(thisLattice) && thisLattice.defulLayerCount > 0)
				{
					// The ground object is always layer 0 of the allGroundMatrix lattice.
					Ground thisGround = thisLattice.GetDefulLayer(0).layerObject.GetComponent<Ground>();
					if(thisGround != null)
					{
						// An edge is drawn on each side whose neighbour in latticeMatrix is null,
						// giving the board its outline.
						thisGround.DrawSide(Lattice.IsNull(latticeMatrix.GetLattice(x,y, LatticeMatrixDirection.Up)),
						                    Lattice.IsNull(latticeMatrix.GetLattice(x,y, LatticeMatrixDirection.Left)),
						                    Lattice.IsNull(latticeMatrix.GetLattice(x,y, LatticeMatrixDirection.Right)),
						                    Lattice.IsNull(latticeMatrix.GetLattice(x,y, LatticeMatrixDirection.Down))); 
					}
				}
				else
				{
				}
			}
		}
	}
	#endregion
	#region 加载物品
	/*前*/void LoadingItem()
	{
		//默认创建地板
		for(int x = 0; x < gameLevel.xCount; x ++)
		{
			for(int y = 0; y < gameLevel.yCount; y ++)
			{
				Lattice thisLevelLattice = gameLevel.GetLattice(x, y);
				Lattice thisLattice = latticeMatrix.GetLattice(x, y);

				if(!Lattice.IsNull(thisLevelLattice))
				{
					// Preset layers are loaded first. A random full Deful item is added only if
					// none of the presets is full.
					if(thisLevelLattice.defulLayerCount > 0)
					{
						//表示有预设物品
						LatticeLoadLevelDataItem(thisLattice);
						if(!IsFullLattice(thisLattice))
						{
							RandomLoadLatticeFullItem(thisLattice);
						}
					}
					else
					{
						//表示没有预设物品
						//没有就随机一个满血物品
						RandomLoadLatticeFullItem(thisLattice);
					}
				}
			}
		}
	}
	/*前*/void RandomLoadLatticeFullItem(Lattice addLattice)
	{
		// Asks GamingData for a loadable Deful item and positions it at the lattice's cell.
		Lattice.LatticeLayer newLayer = GetLatticeLayerInGameLevel(ItemType.Deful);
		addLattice.AddDefulLayer(newLayer);
		
		//设置位置
		newLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(addLattice.x, addLattice.y);
	}
	/*前*/void LatticeLoadLevelDataItem(Lattice thisLattice)
	{
		// Creates fresh instances of the level's preset layers. Items spanning several cells are
		// centred over their width×high block.
		Lattice levelLattice = gameLevel.GetLattice(thisLattice.x, thisLattice.y);
		for(int d = 0; d < levelLattice.defulLayerCount; d ++)
		{
			Lattice.LatticeLayer thisLayer = levelLattice.GetDefulLayer(d);
			if(thisLayer.layerObject != null)
			{
				Lattice.LatticeLayer newLayer = GetLatticeLayer(thisLayer.layerObject.GetComponent<Item>(), thisLayer.itemSpawnInfo);
				thisLattice.AddDefulLayer(newLayer);
				
				//设置位置
				newLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(thisLattice.x, thisLattice.y, thisLayer.itemSpawnInfo.width, thisLayer.itemSpawnInfo.high);
			}
		}
	}
	#endregion
	#region 地图的隐藏和显示
	void ShowHideLattice()
	{
		// Same guard pattern as the other coroutine states. Update keeps calling this every frame
		// while the state holds, and the flag keeps the reveal from starting twice.
		if(!isDoShowHideLattice)
		{
			isDoShowHideLattice = true;
			StartCoroutine(DoShowHideLattice());
		}
	}
	IEnumerator DoShowHideLattice()
	{
		for(int x = 0; x < latticeMatrix.xCount; x ++)
		{
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				Lattice thisLattice = latticeMatrix.GetLattice(x ,y);
				if(!Lattice.IsNull(thisLattice) && 
				   IsHaveItemInThisLattice(thisLattice, gameLevel.hideMapSetting.needItem))
				{
					// Each lattice holding the required item is popped in turn, waiting for one to
					// finish before the next.
					yield return StartCoroutine(LatticePop(thisLattice, false, null, GamePopType.DefulPop));
				}
			}
		}
		yield return new WaitForSeconds(0.7f);
		AudionManger.inter.Play(gameSoundSetting.showMapSound);
		
		for(int a = 0; a < hideLattices.Count; a ++)
		{
			Lattice hideLattice = hideLattices[a];
			// The lattice stops being hidden and gets its preset items from the level data.
			hideLattice.isHide = false;
			LatticeLoadLevelDataItem(hideLattice);
		}

		for(int g = 0;g < hideGround.Count; g ++)
		{
			hideGround[g].Show();
		}
		DrawGroundSide();
		
		// After clearing, getHideLatticesCenterPos returns Vector3.zero, and the Gaming check for
		// the reveal can no longer pass.
		hideGround.Clear();
		hideLattices.Clear();
		//设置已经显示了地图
		_isShowHideMap = true;
		
		// DropItem refills the popped lattices and settles the newly revealed ones.
		SetGameStatus(GameStatus.DropItem);
		isDoShowHideLattice = false;
	}
	#endregion
	#region ITNDfulItemCount物品
	/*前*/void ITNDfulItemCount()
	{
		if(!isDoITNDfulItemCount)
		{
			isDoITNDfulItemCount = true;
			StartCoroutine(DoITNDfulItemCount());
		}
	}
	/// <summary>
	/// Also called directly by DoUsePuzzleProps for the ITN prop. That path also ends by setting
	/// Gaming.
	/// </summary>
	IEnumerator DoITNDfulItemCount()
	{
		AudionManger.inter.Play(gameSoundSetting.ITNSound);
		//保证每次都有
		float ITNP = 0.4f;
		//获得所有出现的格子
		List<UI_ItemUI> allCanITNItems = new List<UI_ItemUI>();
		for(int x = 0; x < latticeMatrix.xCount; x ++)
		{
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				Lattice thisLattice = latticeMatrix.GetLattice(x, y);
				Lattice.LatticeLayer thisDefulItemUILayer = GetDefulItemUILayerFromLattice(thisLattice);
				if(thisDefulItemUILayer != null)
				{
					UI_ItemUI thisDefulItemUI = thisDefulItemUILayer.layerObject.GetComponent<UI_ItemUI>();
					// Only items that GamingData counts as default targets can be boosted.
					if(gamingData.IsDefulTargetItem(thisDefulItemUI.item))
					{
						allCanITNItems.Add(thisDefulItemUI);
					}
				}
			}
		}
		if(allCanITNItems.Count > 0)
		{
			// The chance per item is 10 divided by the candidate count, clamped to the range 0.4
			// to 1. For example, 5 candidates give 1, 20 give 0.5, and 40 give 0.25, which is
			// raised to 0.4.
			ITNP = 10f / allCanITNItems.Count;
			ITNP = ITNP > 1 ? 1 : ITNP;
			ITNP = ITNP < 0.4f ? 0.4f : ITNP;
		}
		
		//重置步数
		int incrementalCount = gameLevel.itemITNSetting.ITN;
		// Falls back to adding 2 when the level sets no positive amount.
		if(incrementalCount <= 0)
			incrementalCount = 2;
		
		for(int a = 0; a < allCanITNItems.Count; a ++)
		{
			UI_ItemUI thisAddItem = allCanITNItems[a];
			// Each candidate is rolled independently, so the number boosted varies between rounds.
			if(Random.Range(0f,1f) < ITNP)
			{
				thisAddItem.SetCountIncremental(incrementalCount);
				thisAddItem.SetGamingType(ItemGaingType.Show, Random.Range(0f, 0.3f));
				// Boosted items are tracked so the Gaming step processing can decrement them
				// later.
				ITNItems.Add(thisAddItem);
			}
		}
		yield return new WaitForSeconds(0.4f);
		isDoITNDfulItemCount = false;
		SetGameStatus(GameStatus.Gaming);
	}
	#endregion
	#region 寻找可消除组合
	/*前*/void ComputingCompose()
	{
		//先清除所有的POP
		ClearPopCompose();
		#region 计算新组合
		// Patterns are tried from the last index to the first. A lattice claimed by a later
		// pattern is skipped by the earlier ones.
		for(int d = popComposeSetting.POPComposeCount - 1; d >= 0; d --)
		{
			POPComposeSetting.POPCompose thisPopCompose = popComposeSetting.GetPopCompose(d);
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				for(int x = 0; x < latticeMatrix.xCount; x ++)
				{
					Lattice thisComposeLattice = latticeMatrix.GetLattice(x,y);
					// Lattices already claimed in this pass cannot start a new window.
					if(!thisComposeLattice.isInPopCompose)
					{
						LatticeMatrix thisComposeMatrix = GetComposeMatrix(x,y,thisPopCompose);
						// GetPopLatticeList returns a list only when every filled cell of the
						// pattern matches at this window position.
						PopLatticeList popLattices = GetPopLatticeList(thisComposeMatrix, thisPopCompose);
						if(popLattices !=null)
						{
							#region 添加固定格子
							//将格子及其内的Item添加到格子中
							for(int l = 0; l < popLattices.latticeCount; l ++)
							{
								Lattice thisAddLattice = popLattices.GetLattice(l);
								thisAddLattice.isInPopCompose = true;
								// Claiming a lattice also removes it from lists found earlier in
								// the pass, so no lattice belongs to two lists.
								RemoveLatticeInPopLatticeList(thisAddLattice);
							}
							#endregion
							#region 添加临近格子
							//处理扩容以及需要查找临近的格子
							List<Lattice> extendLattices = GetComposeExtendLattices(thisComposeMatrix, thisPopCompose, popLattices.popItem);
							// Matching lattices that continue in a straight line beyond the
							// pattern's edge are added to the list.
							for(int l = 0; l < extendLattices.Count; l ++)
							{
								Lattice tExtendLattice = extendLattices[l];
								if(!popLattices.Contains(tExtendLattice))
								{
									popLattices.AddLattice(tExtendLattice);
								}
								else
								{
									Debug.Log("Comtains:(" + tExtendLattice.x + "," + tExtendLattice.y + ")");
								}
							}
							#endregion
							popLatticeLists.Add(popLattices);
						}
					}

				}
			}
		}
		
		#endregion
	}
	/*前*/void RemoveLatticeInPopLatticeList(Lattice removeLattice)
	{
		// Takes a lattice out of every list found so far, leaving only its newest owner.
		for(int l = 0; l < popLatticeLists.Count; l ++)
		{
			PopLatticeList thisPopLatticeList = popLatticeLists[l];
			if(thisPopLatticeList.Contains(removeLattice))
			{
				thisPopLatticeList.Remove(removeLattice);
			}
		}
	}
	/*前*/List<Lattice> GetComposeExtendLattices(LatticeMatrix matrix, POPComposeSetting.POPCompose compose,  Item sameItem)
	{
		List<Lattice> extendLatticeList = new List<Lattice>();

		List<SideLatticesInfo> sideLattices = new List<SideLatticesInfo>();
		// A pattern cell is an edge in a direction when its neighbour that way is empty in the
		// pattern and the opposite one is filled. For example, the top of a vertical bar faces Up.
		for(int xPos = 0; xPos < compose.xCount; xPos ++)
		{
			for(int yPos = 0; yPos < compose.yCount; yPos ++)
			{
				Lattice thisLattice = compose.GetLattice(xPos, yPos);
				if(!Lattice.IsNull(thisLattice))
				{
					if(Lattice.IsNull(compose.GetLattice(xPos,yPos, LatticeMatrixDirection.Up)) &&
					   !Lattice.IsNull(compose.GetLattice(xPos,yPos, LatticeMatrixDirection.Down)))
					{
						// The board lattice under that pattern cell becomes the starting point for
						// walking outward.
						sideLattices.Add(new SideLatticesInfo(matrix.GetLattice(xPos,yPos), LatticeMatrixDirection.Up));
					}
					
					if(!Lattice.IsNull(compose.GetLattice(xPos,yPos, LatticeMatrixDirection.Up)) &&
					   Lattice.IsNull(compose.GetLattice(xPos,yPos, LatticeMatrixDirection.Down)))
					{
						sideLattices.Add(new SideLatticesInfo(matrix.GetLattice(xPos,yPos), LatticeMatrixDirection.Down));
					}
					
					if(Lattice.IsNull(compose.GetLattice(xPos,yPos, LatticeMatrixDirection.Left)) &&
					   !Lattice.IsNull(compose.GetLattice(xPos,yPos, LatticeMatrixDirection.Right)))
					{
						sideLattices.Add(new SideLatticesInfo(matrix.GetLattice(xPos,yPos), LatticeMatrixDirection.Left));
					}
					
					if(!Lattice.IsNull(compose.GetLattice(xPos,yPos, LatticeMatrixDirection.Left)) &&
					   Lattice.IsNull(compose.GetLattice(xPos,yPos, LatticeMatrixDirection.Right)))
					{
						sideLattices.Add(new SideLatticesInfo(matrix.GetLattice(xPos,yPos), LatticeMatrixDirection.Right));
					}
				}
			}
		}
		Debug.Log("SideLatticeCount:" + sideLattices.Count);

		while(sideLattices.Count > 0)
		{
			// Entries are appended and removed inside this loop. The outer while keeps looping
			// until the list is empty, so entries skipped by index shifts are handled on a later
			// pass.
			for(int c = 0; c < sideLattices.Count; c ++)
			{
				SideLatticesInfo thisSideLatticeInfo = sideLattices[c];
				
				Lattice getLattice = latticeMatrix.GetLattice(thisSideLatticeInfo.thisLattice,thisSideLatticeInfo.direction);
				
				UI_ItemUI getItemUI = GetFirstFullItemFromLattice(getLattice);
				Item getItem = null;
				if(getItemUI != null)
					getItem = getItemUI.item;
				
				// A neighbour extends the match when it holds the same item, or an item whose
				// expand list contains it, and is not already claimed. Walking then continues from
				// it in the same direction.
				if(IsSameComposeItem(getItemUI, sameItem) && !getLattice.isInPopCompose)
				{
					sideLattices.Add(new SideLatticesInfo(getLattice, thisSideLatticeInfo.direction));
					extendLatticeList.Add(getLattice);
				}
				sideLattices.RemoveAt(c);
			}
		}
		Debug.Log("ExtendCount:" + extendLatticeList.Count);
		return extendLatticeList;
	}
	#endregion
	#region 拼图交换
	/*前*/void ComputingPopPropsSwitch()
	{
		if(!isDoComputingPopPropsSwitch)
		{
			isDoComputingPopPropsSwitch = true;
			StartCoroutine(DoComputingPopPropsSwitch());
		}
	}
	IEnumerator DoComputingPopPropsSwitch()
	{
		// Becomes true when any prop combination fires. It decides between charging a step and
		// returning to normal matching.
		bool havePopPropsCompose = false;
		if(Lattice.IsNull(curselectLattice) || Lattice.IsNull(curTouchLattice))
		{
			SetGameStatus(GameStatus.ComputingCompose);
		}
		else
		{
			// One side holds a prop and the other does not. Only SamePop reacts, popping every
			// item like the plain item it was swapped with.
			if(IsHavePopPropLattice(curselectLattice) && !IsHavePopPropLattice(curTouchLattice))
			{
				Lattice.LatticeLayer curSelectPopPropsLayer = GetPropsLayerFromLattice(curselectLattice);
				UI_ItemUI curSelectItemUI = curSelectPopPropsLayer.layerObject.GetComponent<UI_ItemUI>();
				if(curSelectItemUI.popPropsType == PopPropsType.SamePop)
				{
					Lattice.LatticeLayer curTouchDefulLayer = GetDefulItemUILayerFromLattice(curTouchLattice);
					if(curTouchDefulLayer != null)
					{
						yield return StartCoroutine(LatticePop(curselectLattice, true, 
						                                       curTouchDefulLayer.layerObject.GetComponent<UI_ItemUI>().item,
						                                       GamePopType.DefulPop));
						havePopPropsCompose = true;
					}
				}
			}
			
			if(!IsHavePopPropLattice(curselectLattice) && IsHavePopPropLattice(curTouchLattice))
			{
				Lattice.LatticeLayer curTouchPopPropsLayer = GetPropsLayerFromLattice(curTouchLattice);
				UI_ItemUI curTouchItemUI = curTouchPopPropsLayer.layerObject.GetComponent<UI_ItemUI>();
				if(curTouchItemUI.popPropsType == PopPropsType.SamePop)
				{
					Lattice.LatticeLayer curSelectDefulLayer = GetDefulItemUILayerFromLattice(curselectLattice);
					if(curSelectDefulLayer != null)
					{
						yield return StartCoroutine(LatticePop(curTouchLattice, true, 
						                                       curSelectDefulLayer.layerObject.GetComponent<UI_ItemUI>().item,
						                                       GamePopType.DefulPop));
						havePopPropsCompose = true;
					}
				}
			}
			// Both swapped lattices hold props. Each pairing of prop types below is handled by its
			// own block.
			if(IsHavePopPropLattice(curselectLattice) && IsHavePopPropLattice(curTouchLattice))
			{
				Lattice.LatticeLayer curSelectDefulLayer = GetDefulItemUILayerFromLattice(curselectLattice);
				Lattice.LatticeLayer curTouchDefulLayer = GetDefulItemUILayerFromLattice(curTouchLattice);
				UI_ItemUI curSelectDefulItemUI = curSelectDefulLayer == null ? null : curSelectDefulLayer.layerObject.GetComponent<UI_ItemUI>();
				UI_ItemUI curTouchDefulItemUI = curTouchDefulLayer == null ? null: curTouchDefulLayer.layerObject.GetComponent<UI_ItemUI>();
				Item curTouchDefulItem = curTouchDefulItemUI == null ? null : curTouchDefulItemUI.item;
				
				Lattice.LatticeLayer curSelectPopPropsLayer = GetPropsLayerFromLattice(curselectLattice);
				Lattice.LatticeLayer curTouchPopPropsLayer = GetPropsLayerFromLattice(curTouchLattice);
				
				UI_ItemUI curSelectItemUI = curSelectPopPropsLayer.layerObject.GetComponent<UI_ItemUI>();
				UI_ItemUI curTouchItemUI = curTouchPopPropsLayer.layerObject.GetComponent<UI_ItemUI>();
				// Two line props: the selected one is discarded and a prop of the crossing
				// orientation is added on top of the touched lattice. That lattice then pops with
				// one vertical and one horizontal prop.
				if(curSelectItemUI.popPropsType == PopPropsType.VerticalPop || curSelectItemUI.popPropsType == PopPropsType.HorizontalPop)
				{
					if(curTouchItemUI.popPropsType == PopPropsType.VerticalPop || curTouchItemUI.popPropsType == PopPropsType.HorizontalPop)
					{
						curselectLattice.RemoveDefulLayer(curSelectPopPropsLayer);
						// Returns the removed prop's object to the shared pool.
						ItemObjectMangerPool.inter.HideObject(curSelectItemUI);
						
						Vector3 popPosition = GetLatticeLocalPosition(curTouchLattice.x, curTouchLattice.y);
						Lattice.LatticeLayer newPopLayer = null;
						if(curTouchItemUI.popPropsType == PopPropsType.VerticalPop)
						{
							newPopLayer = GetLatticeLayer(itemManger.GetItem(PopPropsType.HorizontalPop));
						}
						if(curTouchItemUI.popPropsType == PopPropsType.HorizontalPop)
						{
							newPopLayer = GetLatticeLayer(itemManger.GetItem(PopPropsType.VerticalPop));
						}
						if(newPopLayer != null)
						{
							newPopLayer.layerObject.transform.localPosition = popPosition;
							curTouchLattice.AddDefulLayer(newPopLayer);
							yield return StartCoroutine(LatticePop(curTouchLattice, true, 
							                                       curTouchDefulItem,
							                                       GamePopType.DefulPop));
						}
						havePopPropsCompose = true;
					}
				}
				// A line prop with a bomb clears a band three lattices wide across the board,
				// along the line prop's orientation.
				if(((curSelectItemUI.popPropsType == PopPropsType.VerticalPop || curSelectItemUI.popPropsType == PopPropsType.HorizontalPop) && 
				    curTouchItemUI.popPropsType == PopPropsType.Bomb) ||
				   (curSelectItemUI.popPropsType == PopPropsType.Bomb &&
				    (curTouchItemUI.popPropsType == PopPropsType.VerticalPop || curTouchItemUI.popPropsType == PopPropsType.HorizontalPop)))
				{
					List<Lattice> toPopLattices = new List<Lattice>();
					Item addPopPropItem = null;
					if(curSelectItemUI.popPropsType == PopPropsType.VerticalPop || curTouchItemUI.popPropsType == PopPropsType.VerticalPop)
					{
						addPopPropItem = itemManger.GetItem(PopPropsType.VerticalPop);
						//小于3不处理
						int beginX = 0;
						// The band starts one before the touched lattice and is 3 wide, or 2 at a
						// row edge. For example, in a row starting at 0 with length 8, x=4 covers
						// columns 3–5, x=0 covers 0–1 and x=7 covers 6–7.
						int endX = 3;
						if(curTouchLattice.x > GetMatrixWidth(curTouchLattice.y).startPos)
						{
							beginX = curTouchLattice.x - 1;
						}
						else
						{
							endX = 2;
						}
						if(curTouchLattice.x >= GetMatrixWidth(curTouchLattice.y).length - 1)
						{
							endX = 2;
						}
						endX += beginX;
						// Every lattice in the band except the touched one is queued.
						for(int y = 0; y < latticeMatrix.yCount; y ++)
						{
							for(int x = beginX; x < endX; x ++)
							{
								Lattice thisGetLattice = latticeMatrix.GetLattice(x, y);
								if(!Lattice.IsNull(thisGetLattice) && curTouchLattice != thisGetLattice)
								{
									toPopLattices.Add(thisGetLattice);
								}
							}
						}
					}

					if(curSelectItemUI.popPropsType == PopPropsType.HorizontalPop || curTouchItemUI.popPropsType == PopPropsType.HorizontalPop)
					{
						addPopPropItem = itemManger.GetItem(PopPropsType.HorizontalPop);
						int beginY = 0;
						int endY = 3;
						if(curTouchLattice.y > GetMatrixHeight(curTouchLattice.x).startPos)
						{
							beginY = curTouchLattice.y - 1;
						}
						else
						{
							endY = 2;
						}
						if(curTouchLattice.y >= GetMatrixHeight(curTouchLattice.x).length - 1)
						{
							endY = 2;
						}
						endY += beginY;
						for(int x = 0; x < latticeMatrix.xCount; x ++)
						{
							for(int y = beginY; y < endY; y ++)
							{
								Lattice thisGetLattice = latticeMatrix.GetLattice(x, y);
								if(!Lattice.IsNull(thisGetLattice) && curTouchLattice != thisGetLattice)
								{
									toPopLattices.Add(thisGetLattice);
								}
							}
						}
					}
					// When the bomb is on the touched lattice, the line prop is moved onto it, so
					// a single pop of that lattice fires both. Its effect area is widened to 2×3.
					if(curTouchItemUI.popPropsType == PopPropsType.Bomb)
					{
						curSelectItemUI.effectSize = new Vector2(2, 3);
						curselectLattice.RemoveDefulLayer(curSelectPopPropsLayer);
						curSelectItemUI.transform.localPosition = GetLatticeLocalPosition(curTouchLattice);
						curTouchLattice.AddDefulLayer(curSelectPopPropsLayer);
					}
					else
						curTouchItemUI.effectSize = new Vector2(2, 3);

					yield return StartCoroutine(LatticePop(curTouchLattice, true, 
					                                       curTouchDefulItem,
					                                       GamePopType.DefulPop));

					// Lattices without props pop concurrently. Lattices with props are popped one
					// by one afterwards so their own effects run in order.
					List<Lattice> havePropLattice = new List<Lattice>();
					for(int a = 0; a < toPopLattices.Count; a ++)
					{
						Lattice thisToPopLattice = toPopLattices[a];
						if(GetPropsLayerFromLattice(thisToPopLattice) == null)
						{
							StartCoroutine(LatticePop(thisToPopLattice, false, curTouchDefulItem, GamePopType.HorizontalPop));
						}
						else
						{
							havePropLattice.Add(thisToPopLattice);
						}
					}
					for(int p = 0; p < havePropLattice.Count; p ++)
					{
						yield return StartCoroutine(LatticePop(havePropLattice[p], false, curTouchDefulItem, GamePopType.HorizontalPop));
					}
					
					havePopPropsCompose = true;
				}
				//----
				if(curSelectItemUI.popPropsType == PopPropsType.Bomb &&
				   curTouchItemUI.popPropsType == PopPropsType.Bomb)
				{
					// Two bombs: GetRangeLattices with range 3 returns the 5×5 square around the
					// touched lattice. Both swapped lattices are excluded from it.
					List<Lattice> getRangeLattices = GetRangeLattices(curTouchLattice, 3);
					List<Lattice> defulRangeLattices = new List<Lattice>();
					List<Lattice> propsRangeLattices = new List<Lattice>();
					for(int a = 0;a < getRangeLattices.Count; a ++)
					{
						Lattice thisGetRangeLattice = getRangeLattices[a];
						if(thisGetRangeLattice != curselectLattice &&
						   thisGetRangeLattice != curTouchLattice)
						{
							if(IsHavePopPropLattice(thisGetRangeLattice))
							{
								propsRangeLattices.Add(thisGetRangeLattice);
							}
							else
							{
								defulRangeLattices.Add(thisGetRangeLattice);
							}
						}
					}
					// Plain lattices in the range pop without waiting. The two bombs and the prop
					// lattices in range are popped after them, in sequence.
					for(int a = 0; a < defulRangeLattices.Count; a ++)
					{
						StartCoroutine(LatticePop(defulRangeLattices[a], true, null, GamePopType.Bomb));
					}
					// Scores a flat 3000 for the pair, independent of how many lattices are hit.
					onGameScoreChange(3000);
					onShowGameScoreHUD(3000, GetLatticeLocalPosition(curTouchLattice));
					AudionManger.inter.Play(gameSoundSetting.twoBombPopSound);
					
					curTouchLattice.GetLastDefulLayer().layerObject.GetComponent<UI_ItemUI>().AddEffect(gameEffectSetting.bigBombEffect);
					
					yield return StartCoroutine(LatticePop(curselectLattice, true, null,GamePopType.DefulPop));
					yield return StartCoroutine(LatticePop(curTouchLattice, true, null,GamePopType.DefulPop));
					
					for(int a = 0; a < propsRangeLattices.Count; a ++)
					{
						Lattice thisGetRangeLattice = propsRangeLattices[a];
						yield return StartCoroutine(LatticePop(thisGetRangeLattice, true, null, GamePopType.Bomb));
					}
					
					havePopPropsCompose = true;
				}
				//----
				if(((curSelectItemUI.popPropsType == PopPropsType.VerticalPop || curSelectItemUI.popPropsType == PopPropsType.HorizontalPop) &&
				    curTouchItemUI.popPropsType == PopPropsType.SamePop) ||
				   (curSelectItemUI.popPropsType == PopPropsType.SamePop &&
				    (curTouchItemUI.popPropsType == PopPropsType.VerticalPop || curTouchItemUI.popPropsType == PopPropsType.HorizontalPop)))
				{
					// A line prop with SamePop: every lattice with the same Deful item gains an
					// alternating line prop, and then all of them pop.
					Lattice sameDefulLattice;
					UI_ItemUI sameDefulItemUI;
					// The compared lattice is the touched one when the selected lattice has no
					// Deful item, and the selected one otherwise.
					if(curSelectDefulItemUI == null)
					{
						sameDefulLattice = curTouchLattice;
						sameDefulItemUI = curTouchItemUI;
					}
					else
					{
						sameDefulLattice = curselectLattice;
						sameDefulItemUI = curSelectItemUI;
					}
					List<Lattice> thisSameLattice = new List<Lattice>();
					List<Vector3> thisVectors = new List<Vector3>();
					for(int y = 0; y < latticeMatrix.yCount; y ++)
					{
						for(int x = 0; x < latticeMatrix.xCount; x ++)
						{
							Lattice getLattice = latticeMatrix.GetLattice(x, y);
							// Matching lattices are gathered. Every other lattice is dimmed to 0.4
							// until ClearHighlightLattice at the end.
							if(!thisSameLattice.Contains(getLattice) && IsSameDefulItemLattice(sameDefulLattice, getLattice))
							{
								thisSameLattice.Add(getLattice);
								thisVectors.Add(itemRoot.transform.TransformPoint(GetLatticeLocalPosition(getLattice)));
							}
							else
							{
								SetLatticeAlpha(getLattice, 0.4f);
							}
						}
					}
					// The SamePop lattice itself is taken out of the targets. It pops last,
					// together with its partner.
					if(curSelectItemUI.popPropsType == PopPropsType.SamePop)
						thisSameLattice.Remove(curselectLattice);
					else
						thisSameLattice.Remove(curTouchLattice);
					
					FllowLineParticles.inter.Spawn(itemRoot.transform.TransformPoint(GetLatticeLocalPosition(curTouchLattice)), thisVectors);
					yield return new WaitForSeconds(1f);
					
					int changeParitrue = 0;
					
					// Both source props are marked not poppable, so the line pops they trigger
					// skip them. The props added below are marked the same way.
					curTouchItemUI.isPropsCanPop = curSelectItemUI.isPropsCanPop = false;
					
					for(int a = 0; a < thisSameLattice.Count; a ++)
					{
						Lattice thisPropsPosLattice = thisSameLattice[a];
						if(thisPropsPosLattice != curselectLattice && thisPropsPosLattice != curTouchLattice)
						{
							// The flag toggles before each use, so targets get Horizontal,
							// Vertical, Horizontal and so on in scan order.
							changeParitrue = changeParitrue == 0 ? 1 : 0;
							PopPropsType thisNewPopsType = changeParitrue == 0 ? PopPropsType.VerticalPop : PopPropsType.HorizontalPop;
							Lattice.LatticeLayer thisPopsLayer = GetLatticeLayer(itemManger.GetItem(thisNewPopsType));
							thisPopsLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(thisPropsPosLattice.x, thisPropsPosLattice.y);
							UI_ItemUI thisPopsUI = thisPopsLayer.layerObject.GetComponent<UI_ItemUI>();
							thisPopsUI.isPropsCanPop = false;
							thisPropsPosLattice.AddDefulLayer(thisPopsLayer);
							SetLatticeItemStatus(thisPropsPosLattice, ItemGaingType.OnClick);
						}
					}
					yield return new WaitForSeconds(0.5f);
					for(int b = 0; b < thisSameLattice.Count; b ++)
					{
						yield return StartCoroutine(LatticePop(thisSameLattice[b], true, sameDefulItemUI.item, GamePopType.DefulPop));
						yield return new WaitForSeconds(0.15f);
					}
					yield return StartCoroutine(LatticePop(curselectLattice, true, null, GamePopType.DefulPop));
					yield return StartCoroutine(LatticePop(curTouchLattice, true, null, GamePopType.DefulPop));
					
					havePopPropsCompose = true;
					ClearHighlightLattice();
				}
				// A bomb with SamePop: each lattice is chosen on a coin flip. Chosen lattices are
				// linked by a line effect and popped 0.15 s apart.
				if((curSelectItemUI.popPropsType == PopPropsType.Bomb &&
				    curTouchItemUI.popPropsType == PopPropsType.SamePop) ||
				   (curSelectItemUI.popPropsType == PopPropsType.SamePop &&
				    curTouchItemUI.popPropsType == PopPropsType.Bomb))
				{
					List<Lattice> toPopLatticeList = new List<Lattice>();
					UI_ItemUI sameDefulItemUI;
					if(curSelectDefulItemUI == null)
						sameDefulItemUI = curTouchItemUI;
					else
						sameDefulItemUI = curSelectItemUI;
					
					for(int y = 0; y < latticeMatrix.yCount; y ++)
					{
						for(int x = 0; x < latticeMatrix.xCount; x ++)
						{
							if(Random.Range(0f,1f) < 0.5f)
							{
								Lattice thisGetLattice = latticeMatrix.GetLattice(x, y);
								if(!Lattice.IsNull(thisGetLattice) && thisGetLattice != curselectLattice && thisGetLattice != curTouchLattice)
								{
									toPopLatticeList.Add(thisGetLattice);
									SetLatticeItemStatus(thisGetLattice, ItemGaingType.OnHighlight);
									Vector3 startPosition = itemRoot.transform.TransformPoint(GetLatticeLocalPosition(curTouchLattice));
									Vector3 endPosition = itemRoot.transform.TransformPoint(GetLatticeLocalPosition(thisGetLattice));
									Effect_LineEffect.inter.DrawLine(startPosition, endPosition);
									havePopPropsCompose = true;
									AudionManger.inter.Play(gameSoundSetting.lineEffectSound);
									StartCoroutine(LatticePop(thisGetLattice, true, sameDefulItemUI.item, GamePopType.DefulPop));
									yield return new WaitForSeconds(0.15f);
								}
							}
						}
					}
					yield return StartCoroutine(LatticePop(curselectLattice, true, null, GamePopType.DefulPop));
					yield return StartCoroutine(LatticePop(curTouchLattice, true, null, GamePopType.DefulPop));
				}
				//-----
				if(curSelectItemUI.popPropsType == PopPropsType.SamePop && 
				   curTouchItemUI.popPropsType == PopPropsType.SamePop)
				{
					List<Lattice> sameToPopLattice = new List<Lattice>();
					List<Vector3> targetPos = new List<Vector3>();
					Vector3 spawnPosition = itemRoot.transform.TransformPoint(GetLatticeLocalPosition(curTouchLattice));
					for(int y = 0; y < latticeMatrix.yCount; y ++)
					{
						for(int x = 0; x < latticeMatrix.xCount; x ++)
						{
							Lattice gerLattice = latticeMatrix.GetLattice(x, y);
							if(!Lattice.IsNull(gerLattice) && GetDefulItemUILayerFromLattice(gerLattice) != null)
							{
								sameToPopLattice.Add(gerLattice);
								targetPos.Add(itemRoot.transform.TransformPoint(GetLatticeLocalPosition(gerLattice)));
							}
						}
					}
					FllowLineParticles.inter.Spawn(spawnPosition, targetPos);
					yield return new WaitForSeconds(1f);
					for(int a = 0; a < sameToPopLattice.Count; a ++)
					{
						SetLatticeItemStatus(sameToPopLattice[a], ItemGaingType.OnSelect);
					}
					yield return new WaitForSeconds(0.5f);
					for(int b = 0; b < sameToPopLattice.Count; b ++)
					{
						Lattice thisLattice = sameToPopLattice[b];
						if(!Lattice.IsNull(thisLattice))
						{
							if(thisLattice != curselectLattice && thisLattice != curTouchLattice)
							{
								yield return StartCoroutine(LatticePop(thisLattice, true, null, GamePopType.DefulPop));
							}
						}
					}
					// Scores the touched prop's score times every gathered lattice, including the
					// swapped pair if they hold Deful items.
					onGameScoreChange(curTouchItemUI.item.score * sameToPopLattice.Count);
					onShowGameScoreHUD(curTouchItemUI.item.score * sameToPopLattice.Count, GetLatticeLocalPosition(curTouchLattice));
					yield return StartCoroutine(LatticePop(curselectLattice, true, null, GamePopType.DefulPop));
					yield return StartCoroutine(LatticePop(curTouchLattice, true, null, GamePopType.DefulPop));
					
					havePopPropsCompose = true;
				}
			}
		}
		
		
		// After a combination, one step is charged and the board drops. Otherwise the pair stays
		// set, so ComputingCompose either finds a match and charges the step or swaps the pair
		// back.
		if(havePopPropsCompose)
		{
			yield return new WaitForSeconds(0.3f);
			SetAllItemPosition(GameStatus.DropItem);
			//移动了个步数
			onGameStepChange(-1);
			curselectLattice = null;
			curTouchLattice = null;
		}
		else
		{
			//如果没有交换动画就进行排序找组合
			SetGameStatus(GameStatus.ComputingCompose);
		}
		// Cleared last so the state handler cannot start a second run while this one is still
		// finishing.
		isDoComputingPopPropsSwitch = false;
	}
	#endregion
	#region 添加物品到节点
	/*前*/void PopCompose()
	{
		if(!isDoPopCompose)
		{
			isDoPopCompose = true;
			StartCoroutine(DoPopCompose());
		}
	}
	IEnumerator DoPopCompose()
	{
		// The death phase waits for the compose animation: 0.3 s if any list is Composite or
		// Spawn, and none if all are DefulPop.
		float waitTime = PopCompose_PlayComposeAnimation();
		yield return new WaitForSeconds(waitTime);
		//播放死亡动画
		StartCoroutine(PopCompose_ToDeath());
	}
	private float PopCompose_PlayComposeAnimation()
	{
		float waitTime = 0f;
		//播放组合动画
		for(int a = 0; a < popLatticeLists.Count; a ++)
		{
			PopLatticeList thisPopLatticeList = popLatticeLists[a];
			// Each list scores its pattern score times the combo number. For example, a 60-point
			// pattern on the third cascade scores 180.
			onGameScoreChange(thisPopLatticeList.popCompose.score * comboCount);
			switch(thisPopLatticeList.popCompose.composeType)
			{
			case POPComposeSetting.POPComposeType.DefulPop:
				for(int l = 0; l < thisPopLatticeList.latticeCount; l ++)
				{
					Lattice thisLattice = thisPopLatticeList.GetLattice(l);
				}
				break;
			case POPComposeSetting.POPComposeType.Composite:
				for(int l = 0; l < thisPopLatticeList.latticeCount; l ++)
				{
					Lattice thisLattice = thisPopLatticeList.GetLattice(l);
					SetLatticeItemStatus(thisLattice, ItemGaingType.OnClick);
				}
				waitTime = 0.3f;
				break;
			case POPComposeSetting.POPComposeType.Spawn:
				Lattice dropingLattice = null;
				for(int l = 0; l < thisPopLatticeList.latticeCount; l ++)
				{
					Lattice thisLattice = thisPopLatticeList.GetLattice(l);
					SetLatticeItemStatus(thisLattice, ItemGaingType.OnClick);
				}
				waitTime = 0.3f;
				break;
			}
		}
		return waitTime;
	}
	IEnumerator PopCompose_ToDeath()
	{
		
		// Lists are resolved one after another, and every lattice pop within a list is awaited
		// before the next.
		for(int a = 0;a < popLatticeLists.Count; a ++)
		{
			PopLatticeList thisPopLatticeList = popLatticeLists[a];
			switch(thisPopLatticeList.popCompose.composeType)
			{
			case POPComposeSetting.POPComposeType.DefulPop:
			{
				// The lattice that runs death special events is the first one that just moved by
				// swap or drop. With none, it is a random lattice of the list.
				Lattice doSEventLattice = null;
				for(int l = 0; l < thisPopLatticeList.latticeCount; l ++)
				{
					Lattice thisLattice = thisPopLatticeList.GetLattice(l);
					if(thisLattice.isDroping && doSEventLattice == null)
						doSEventLattice = thisLattice;
				}
				if(doSEventLattice == null)
					doSEventLattice = thisPopLatticeList.GetLattice(Random.Range(0, thisPopLatticeList.latticeCount));
				for(int l = 0; l < thisPopLatticeList.latticeCount; l ++)
				{
					Lattice thisLattice = thisPopLatticeList.GetLattice(l);
					bool doSEvent = thisLattice == doSEventLattice ? true : false;
					if(GetPropsLayerFromLattice(thisLattice) != null)
					{
						//将一次所有层lattice都pop掉
						yield return StartCoroutine(LatticePop(thisLattice, true, thisPopLatticeList.popItem,GamePopType.DefulPop, true, 0, l, doSEvent));
					}
					else
					{
						yield return StartCoroutine(LatticePop(thisLattice, true, thisPopLatticeList.popItem,GamePopType.DefulPop, true, 0, l, doSEvent));
					}
				}
				// The score popup sits halfway between the first and last lattice of the list.
				Lattice beginLattice = thisPopLatticeList.GetLattice(0);
				Lattice endLattice = thisPopLatticeList.GetLattice(thisPopLatticeList.latticeCount - 1);
				
				Vector3 showScorePos = (GetLatticeLocalPosition(endLattice) - GetLatticeLocalPosition(beginLattice)) * 0.5f;
				showScorePos += GetLatticeLocalPosition(beginLattice);
				
				onShowGameScoreHUD(thisPopLatticeList.popCompose.score * comboCount, showScorePos);
				break;}
			case POPComposeSetting.POPComposeType.Composite:
			{
				// The new composed item goes to the first lattice that just moved. Failing that, a
				// random lattice with a Deful item, and failing that, the last such lattice in the
				// list.
				Lattice dropingLattice = null;
				for(int l = 0; l < thisPopLatticeList.latticeCount; l ++)
				{
					Lattice thisLattice = thisPopLatticeList.GetLattice(l);
					if(thisLattice.isDroping && dropingLattice == null)
						dropingLattice = thisLattice;
				}
				if(dropingLattice == null)
				{
					Lattice randomDropingLattice = thisPopLatticeList.GetLattice(Random.Range(0, thisPopLatticeList.latticeCount));
					if(GetDefulItemUILayerFromLattice(randomDropingLattice) != null)
					{
						dropingLattice = randomDropingLattice;
					}
					else
					{
						for(int l = 0; l < thisPopLatticeList.latticeCount; l ++)
						{
							if(GetDefulItemUILayerFromLattice(thisPopLatticeList.GetLattice(l)) != null)
							{
								dropingLattice = thisPopLatticeList.GetLattice(l);
							}
						}
					}
				}
				// Pushes nearby items outward before the pops, as a visual nudge.
				AddForceToLattice(dropingLattice);
				yield return new WaitForSeconds(0.1f);
				for(int l = 0; l < thisPopLatticeList.latticeCount; l ++)
				{
					Lattice thisLattice = thisPopLatticeList.GetLattice(l);
					bool doSEvent = thisLattice == dropingLattice ? true : false;
					if(GetPropsLayerFromLattice(thisLattice) != null)
					{
						//将一次所有层lattice都pop掉
						yield return StartCoroutine(LatticePop(thisLattice, true, thisPopLatticeList.popItem,GamePopType.DefulPop, true, 0, l, doSEvent));
					}
					else
					{
						yield return StartCoroutine(LatticePop(thisLattice, true, thisPopLatticeList.popItem,GamePopType.DefulPop, true, 0, l, doSEvent));
					}
				}
				if(dropingLattice != null)
				{
					// A new item is added only if popping left the target lattice without a full
					// item. The popped item goes back first and the composed item goes on top of
					// it.
					if(!IsFullLattice(dropingLattice))
					{
						//扩容物品出现在最后一个格子
						
						//添加01个物品
						Vector3 addPos = GetLatticeLocalPosition(dropingLattice.x, dropingLattice.y);
						Lattice.LatticeLayer newLayer = GetLatticeLayer(thisPopLatticeList.popItem);
						dropingLattice.AddDefulLayer(newLayer);
						newLayer.layerObject.transform.localPosition = addPos;
						
						Lattice.LatticeLayer addItemLayer = GetLatticeLayer(thisPopLatticeList.popCompose.composeItem);
						dropingLattice.AddDefulLayer(addItemLayer);
						addItemLayer.layerObject.transform.localPosition = addPos;
						//设置扩容
						UI_ItemUI newItemUI = addItemLayer.layerObject.GetComponent<UI_ItemUI>();
						// The composed item's expand target is set to the item that formed the
						// match.
						if(newItemUI.item.haveExpandPopCompose)
						{
							newItemUI.SetAssignExpandPopComposeItem(thisPopLatticeList.popItem);
						}
					}
					onShowGameScoreHUD(thisPopLatticeList.popCompose.score * comboCount, GetLatticeLocalPosition(dropingLattice));
				}
				break;}
			// Like Composite, except only the composed item is added, with no copy of the popped
			// item under it.
			case POPComposeSetting.POPComposeType.Spawn:
			{
				Lattice dropingLattice = null;
				for(int l = 0; l < thisPopLatticeList.latticeCount; l ++)
				{
					Lattice thisLattice = thisPopLatticeList.GetLattice(l);
					if(thisLattice.isDroping && dropingLattice == null)
						dropingLattice = thisLattice;
				}
				if(dropingLattice == null)
					dropingLattice = thisPopLatticeList.GetLattice(Random.Range(0, thisPopLatticeList.latticeCount));
				AddForceToLattice(dropingLattice);
				yield return new WaitForSeconds(0.1f);
				for(int l = 0; l < thisPopLatticeList.latticeCount; l ++)
				{
					Lattice thisLattice = thisPopLatticeList.GetLattice(l);
					bool doSEvent = thisLattice == dropingLattice ? true : false;
					if(GetPropsLayerFromLattice(thisLattice) != null)
					{
						//将一次所有层lattice都pop掉
						yield return StartCoroutine(LatticePop(thisLattice, true, thisPopLatticeList.popItem,GamePopType.DefulPop, true, 0, l, doSEvent));
					}
					else
					{
						yield return StartCoroutine(LatticePop(thisLattice, true, thisPopLatticeList.popItem, GamePopType.DefulPop, true, 0, l, doSEvent));
					}
				}
				if(dropingLattice != null)
				{
					if(!IsFullLattice(dropingLattice))
					{
						Lattice.LatticeLayer addItemLayer = GetLatticeLayer(thisPopLatticeList.popCompose.composeItem);
						dropingLattice.AddDefulLayer(addItemLayer);
						// Gives the same position as GetLatticeLocalPosition for this lattice.
						addItemLayer.layerObject.transform.localPosition = new Vector3(dropingLattice.x * itemSize, dropingLattice.y * itemSize);
						
						UI_ItemUI newItemUI = addItemLayer.layerObject.GetComponent<UI_ItemUI>();
						if(newItemUI.item.haveExpandPopCompose)
						{
							newItemUI.SetAssignExpandPopComposeItem(thisPopLatticeList.popItem);
						}
					}
					onShowGameScoreHUD(thisPopLatticeList.popCompose.score * comboCount, GetLatticeLocalPosition(dropingLattice));
				}
				break;}
			}
		}
		ClearPopCompose();
		// Stops every coroutine running on this component, including side pops started without
		// waiting, before the board drops.
		StopAllCoroutines();
		ClearAllDroping();
		SetGameStatus(GameStatus.DropItem);
		isDoPopCompose = false;
	}
	#endregion
	#region 添加物品到节点
	/*前*/void PopLineLattice()
	{
		if(!isDoPopLineLattice)
		{
			isDoPopLineLattice = true;
			StartCoroutine(DoPopLineLattice());
		}
	}
	IEnumerator DoPopLineLattice()
	{
		//生成奖励
		if(linePopSetting != null)
		{
			LinePopSetting.LineSettingInfo thisSetting = null;
			// Scans award settings from the highest index down and takes the first with an award
			// whose index is not above the line length. For example, a 5-lattice line skips index
			// 6 and checks 5.
			for(int c = linePopSetting.settingCount - 1; c >= 0; c --)
			{
				LinePopSetting.LineSettingInfo checkSetting = linePopSetting.GetSettingInfo(c);
				if(lineLattices.Count >= c && checkSetting.haveAward)
				{
					thisSetting = checkSetting;
					break;
				}
			}
			
			if(thisSetting != null)
			{
				Lattice addLattice = null;
				List<Lattice> addLattices = new List<Lattice>();
				for(int x = 0; x < latticeMatrix.xCount; x ++)
				{
					for(int y = 0; y < latticeMatrix.yCount; y ++)
					{
						Lattice checkLattice = latticeMatrix.GetLattice(x, y);
						// Reward lattices must hold a single Deful layer and must not be part of
						// the line being cleared.
						if(checkLattice.defulLayerCount == 1 && GetDefulItemUILayerFromLattice(checkLattice) != null && !lineLattices.Contains(checkLattice))
							addLattices.Add(checkLattice);
					}
				}
				addLattice = addLattices[Random.Range(0, addLattices.Count)];
				
				// DefulPop adds nothing. Composite places the reward item on top. Spawn pops the
				// lattice's contents first and then places the reward.
				switch(thisSetting.settingType)
				{
				case LinePopSetting.SettingType.DefulPop:
					break;
				case LinePopSetting.SettingType.Composite:
					if(addLattice != null)
					{
						Lattice.LatticeLayer addLayer = GetLatticeLayer(thisSetting.spawnItem);
						addLattice.AddDefulLayer(addLayer);
						addLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(addLattice);
						addLayer.layerObject.GetComponent<UI_ItemUI>().Spawn();
						AddForceToLattice(addLattice);
					}
					break;
				case LinePopSetting.SettingType.Spawn:
					if(addLattice != null)
					{
						StartCoroutine(LatticePop(addLattice, true, null, GamePopType.DefulPop));
						Lattice.LatticeLayer addLayer = GetLatticeLayer(thisSetting.spawnItem);
						addLattice.AddDefulLayer(addLayer);
						addLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(addLattice);
						addLayer.layerObject.GetComponent<UI_ItemUI>().Spawn();
						AddForceToLattice(addLattice);
					}
					break;
				}
				
				yield return new WaitForSeconds(0.3f);
			}
		}
		//消除
		List<Lattice> thisLineLattice = new List<Lattice>();
		// The line is copied and the shared list cleared, so new input cannot change the lattices
		// being popped.
		thisLineLattice.AddRange(lineLattices);
		lineLattices.Clear();
		// Keeps the last Deful item seen. Lattices without one, such as a Line prop, are popped as
		// that item.
		Item linePopItem = null;;
		for(int b = 0; b < thisLineLattice.Count; b ++)
		{
			Lattice thisLattice = thisLineLattice[b];
			Lattice.LatticeLayer thisDefulLayer = GetDefulItemUILayerFromLattice(thisLattice);
			if(thisDefulLayer != null)
				linePopItem = thisDefulLayer.layerObject.GetComponent<UI_ItemUI>().item;
			yield return StartCoroutine(LatticePop(thisLattice, true, linePopItem,GamePopType.DefulPop));
			yield return new WaitForSeconds(0.03f);
		}
		yield return new WaitForSeconds(0.4f);

		StopAllCoroutines();
		// Scores the square of the line length times 100. For example, 5 lattices score 2500.
		onGameScoreChange(thisLineLattice.Count * thisLineLattice.Count * 100);
		// One step is charged per completed line.
		onGameStepChange(-1);
		ClearAllDroping();
		SetGameStatus(GameStatus.DropItem);
		isDoPopLineLattice = false;
	}
	#endregion
	
	#region 掉落物品
	/*前*/void DropItem()
	{
		if(!isDoDropItem)
		{
			isDoDropItem = true;
			StartCoroutine(DoDropItem());
		}
	}
	IEnumerator DoDropItem()
	{
		int dropNO = 0;
		ClearAllDroping();
		//检测是否有因为Null而导致的死亡
		for(int x = 0;x < latticeMatrix.xCount; x ++)
		{
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				Lattice thisLattice = latticeMatrix.GetLattice(x, y);
				
				// Finds the lowest layer whose item dies when the space above it empties.
				Lattice.LatticeLayer thisLastLayer = GetHaveHightNullToDeathLayer(thisLattice);
				if(thisLastLayer != null)
				{
					//检测是否能消掉
					bool isCanPop = true;
					UI_ItemUI thisItemUI = thisLastLayer.layerObject.GetComponent<UI_ItemUI>();
					if(thisItemUI != null)
					{
						// Checks every cell the item covers, width across and high up from its
						// lattice. For example, a 2×2 item at (3,4) checks (3,4), (3,5), (4,4) and
						// (4,5).
						for(int a = 0; a < thisLastLayer.itemSpawnInfo.width; a ++)
						{
							for(int b = 0; b < thisLastLayer.itemSpawnInfo.high; b ++)
							{
								Lattice checkLattice = latticeMatrix.GetLattice(x + a, y + b);
								//检测格子下方的格子在不在预设中
								if(IsHaveItemInThisLattice(checkLattice, thisItemUI.item.specificPopData.upperNullItem))
								{
									isCanPop = false;
									break;
								}
								Debug.Log("Point:(" + x +"," + y + ")  Lattice:(" + (x+ a) + "," + (y+b)+")");
							}

							if(!isCanPop)
								break;
						}
						if(isCanPop)
						{
							// Uses the UpperLayerNullToPop type. LatticePop stops at such items
							// unless the pop type matches their own configured type.
							yield return StartCoroutine(LatticePop(thisLattice, false, null, GamePopType.UpperLayerNullToPop));
						}
					}
				}
			}
		}
		
		//检测Null物品下落情况
		do{
			//获得i个连续的格子没有物品
			int[] NullConlectCount = new int[latticeMatrix.xCount];
			bool finish = true;
			// One pass scans the board from the bottom row up. The do-while repeats passes until a
			// pass moves nothing, and all passes run without yielding.
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				for(int x = 0; x < latticeMatrix.xCount; x ++)
				{
					Lattice thisLattice = latticeMatrix.GetLattice(x, y);
					if(!Lattice.IsNull(thisLattice))
					{
						// Read before this lattice drops anything. The tilt check further down
						// reuses this value.
						bool isFullLattice = IsFullLattice(thisLattice);
						bool successSpawn = InSpawnLatticeRange(x, y);
						// NullConlectCount[x] counts consecutive non-full lattices below the
						// current row in column x. A full lattice falls by that many rows.
						if(!isFullLattice)
						{
							NullConlectCount[x] ++;
						}
						else
						{
							// For example, with rows 0–1 empty, row 2's item falls to row 0 and
							// the count stays 2, so row 3 then falls to row 1. A failed drop
							// resets the count, because the stack cannot pass that lattice.
							if(DropLatticeToLattice(thisLattice, latticeMatrix.GetLattice(x, y - NullConlectCount[x])))
							{
								finish = false;
							}
							else
								NullConlectCount[x] = 0;
						}
						
						#region Spawn物品
						if(thisLattice.isSpawn)
						{
							//检测物品的出怪类型
							if(!IsFullLattice(thisLattice))
							{
								switch(thisLattice.latticeSpawnItemType)
								{
								// Fills every empty lattice counted in this column, including this
								// one, with new items.
								case LatticeSpawnItemType.DropSpawn:{
										//判断生产范围
										if(NullConlectCount[x] > 0)
											finish = false;
										for(int n = NullConlectCount[x] - 1; n >= 0 ; n --)
										{
											//判断该坐标还存在
											Lattice lattice = latticeMatrix.GetLattice(x, y - n);
											if(!Lattice.IsNull(lattice))
											{
												Lattice.LatticeLayer setLayer = GetLatticeLayerInGameLevel();
												lattice.AddDefulLayer(setLayer);
												Vector3 originalPosition = GetLatticeLocalPosition(x, y - n);
												// New items start stacked above the board, further
												// up for lower targets. For example, with yCount 9
												// and two empties, the upper target starts at y=1408
												// and the lower at y=1664.
												Vector3 spawnPosition = new Vector3(originalPosition.x, latticeMatrix.yCount * itemSize + itemSize * (NullConlectCount[x] - n) + (NullConlectCount[x] - n) * itemSize);
												setLayer.layerObject.transform.localPosition = spawnPosition;
												UI_ItemUI setLayerUI = setLayer.layerObject.GetComponent<UI_ItemUI>();
												// Sets the start position and records the lattice
												// cell as the target. SetAllItemPosition later
												// animates the move.
												setLayerUI.SetPosition(spawnPosition);
												setLayerUI.SetPos(originalPosition.x, originalPosition.y, false);
											}
										}
										NullConlectCount[x] = 0;
										break;}
								// This spawn type pulls items down from the nearest non-null
								// lattice above instead of creating them.
								case LatticeSpawnItemType.DropUpLatticeItem:{
										Lattice dropUpLattice = GetLatticeUpFirstNotNullLattice(thisLattice);
										if(!Lattice.IsNull(dropUpLattice))
										{
											if(DropLatticeToLattice(dropUpLattice, thisLattice))
												finish = false;
										}
										break;}
								}
							}
						}
						#endregion
						
						Lattice upUpLattice = latticeMatrix.GetLattice(x, y, LatticeMatrixDirection.Up);
						//坡度掉落检测
						if(!CanTiltDrop(upUpLattice) && !Lattice.IsNull(thisLattice) && isFullLattice)
						{
							int targetXPosition = 0;
							// A full lattice whose upper neighbour cannot tilt may slide
							// diagonally down. Its column gains a gap and the target column loses
							// one.
							if(TiltDropLattice(x, y, out targetXPosition))
							{
								NullConlectCount[x] ++;
								if(NullConlectCount[targetXPosition] > 0)
									NullConlectCount[targetXPosition] --;
								finish = false;
							}
						}
					}
					else
					{
						NullConlectCount[x] = 0;
					}
				}
			}
			// After a pass with no movement, the items are animated to their lattices and the game
			// moves on to SpecialTrigger.
			if(finish)
			{
				//掉落结束
				SetAllItemPosition(GameStatus.SpecialTrigger);
				break;
			}
		}while(true);

		isDoDropItem = false;
	}
	/*前*////在格子掉落
	/*前*/bool DropLatticeToLattice(Lattice thisLattice, Lattice targetLattice)
	{
		// Both lattices must exist and differ, and the source must have layers.
		if(Lattice.IsNull(thisLattice) || Lattice.IsNull(targetLattice))
			return false;

		bool isDrop = false;
		
		if(thisLattice.defulLayerCount <= 0)
			return false;
		
		if(thisLattice == targetLattice)
			return false;
		// Collects the top run of droppable layers, stopping at the first layer that cannot drop.
		// Inserting at the front keeps them in their original bottom-to-top order.
		List<Lattice.LatticeLayer> dropLayerItems = new List<Lattice.LatticeLayer>();
		//这里使用倒序获得可以掉落的物品
		for(int a = thisLattice.defulLayerCount - 1; a >= 0; a --)
		{
			Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(a);
			UI_ItemUI itemUI = thisLayer.layerObject.GetComponent<UI_ItemUI>();
			if(itemUI.isDrop)
			{
				thisLattice.RemoveDefulLayer(thisLayer);
				
				//放到要掉落的集合最前面
				dropLayerItems.Insert(0, thisLayer);
				
				//用以取消物品掉落时候 物品定位
				Vector3 refreshPos = GetLatticeLocalPosition(targetLattice.x, targetLattice.y);
				itemUI.SetPos(refreshPos.x, refreshPos.y, false);
			}
			else
				break;
		}
		// Layers are re-stacked on the target only while it holds no full item.
		if(!IsFullLattice(targetLattice) && dropLayerItems.Count > 0)
		{
			for(int a = 0; a < dropLayerItems.Count; a ++)
			{
				targetLattice.AddDefulLayer(dropLayerItems[a]);
			}
			isDrop = true;
		}
		
		if(isDrop)
		{
			// Both ends are marked as just moved. PopCompose_ToDeath uses this to decide where a
			// match's special event and composed item go.
			thisLattice.isDroping = targetLattice.isDroping = true;
		}
		return isDrop;
	}
	/*前*///**坡度掉落  传入格子检测
	/*前*///考虑多格子情况
	/*前*/bool CanTiltDrop(Lattice thisLattice)
	{
		if(Lattice.IsNull(thisLattice))
			return false;
		return CanTiltDrop(thisLattice.x, thisLattice.y);
	}
	/*前*/bool CanTiltDrop(int x, int y)
	{
		// A diagonal drop is allowed when the target exists and is not full, and the target column
		// will not refill from above at that row. This lattice must also be full with a droppable
		// top layer.
		bool targetIsFull = false;
		Lattice thisLattice = latticeMatrix.GetLattice(x, y);
		
		Lattice downUpLattice = null;
		//计算随机坡度掉落
		//先检测第一个坡度再检测第二个坡度，第二个坡度避免走不能掉落的路线
		int thisX = x;
		int thisY = y;
		downUpLattice = GetTiltTargetLattice(x, y);
		if(!Lattice.IsNull(downUpLattice) && !Lattice.IsNull(thisLattice))
		{
			targetIsFull = IsFullLattice(downUpLattice);
			bool isSpawn = InSpawnLatticeRange(downUpLattice.x, thisY - 1);
			if(!targetIsFull && !isSpawn && IsFullLattice(thisLattice) && thisLattice.GetLastDefulLayer().layerObject.GetComponent<UI_ItemUI>().isDrop)
			{
				return true;
			}
		}
		return false;
	}
	/*前*/Lattice GetTiltTargetLattice(int x, int y)
	{
		Lattice targetLattice = null;
		// The preferred side is right when x lies past the middle of the board and left otherwise.
		// For example, with 8 columns, x=5 goes right and x=4 goes left.
		int dir = x * 1f / latticeMatrix.xCount > 0.5f ? 1 : -1;
		targetLattice = latticeMatrix.GetLattice(x + dir, y - 1);
		// If the preferred diagonal is full or missing, the other diagonal is returned instead,
		// without checking it.
		if(!Lattice.IsNull(targetLattice))
		{
			if(IsFullLattice(targetLattice))
			{
				dir = -dir;
			}
		}
		else
		{
			dir = -dir;
		}
		
		targetLattice = latticeMatrix.GetLattice(x + dir, y - 1);
		
		return targetLattice;
	}
	
	/*前*/bool TiltDropLattice(int x, int y, out int targetXPosition)
	{
		targetXPosition = 0;
		Lattice targetLattice = GetTiltTargetLattice(x, y);

		// Only performs the drop when CanTiltDrop agrees. targetXPosition is set only on success.
		if(CanTiltDrop(x, y))
		{
			if(DropLatticeToLattice(latticeMatrix.GetLattice(x,y), targetLattice))
			{
				targetXPosition = targetLattice.x;
				return true;
			}
			else
				Debug.Log("Drop Error");
		}
		return false;
	}
	/*前*/Lattice GetLatticeUpFirstNotNullLattice(Lattice thisLattice)
	{
		// Returns the nearest non-null lattice above in the same column, or null.
		for(int l = thisLattice.y + 1; l < latticeMatrix.yCount; l ++)
		{
			Lattice dropUpLattice = latticeMatrix.GetLattice(thisLattice.x, l);
			if(!Lattice.IsNull(dropUpLattice))
			{
				return dropUpLattice;
			}
		}
		return null;
	}
	#endregion
	#region 特殊触发物品
	/*前*/void SpecialTrigger()
	{
		if(!isDoSpecialTrigger)
		{
			isDoSpecialTrigger = true;
			StartCoroutine(DoSpecialTrigger());
		}
	}
	IEnumerator DoSpecialTrigger()
	{
		// Set when any collectible drop or vortex fires, which sends the board back through
		// DropItem.
		bool haveDropProps = false;
		for(int x = 0; x < latticeMatrix.xCount; x ++)
		{
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				Lattice thisLattice = latticeMatrix.GetLattice(x, y);
				if(!Lattice.IsNull(thisLattice))
				{
					#region 掉落触发的物品
					// Only lattices flagged as collection points collect DropProps items. Their
					// layers are checked from the top down.
					if(thisLattice.isGetDropItemLattice)
					{
						for(int thisLC = thisLattice.defulLayerCount - 1; thisLC >= 0; thisLC --)
						{
							Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(thisLC);
							if(thisLayer.layerObject != null)
							{
								UI_ItemUI thisItemUI = thisLayer.layerObject.GetComponent<UI_ItemUI>();
								if(thisItemUI.item.itemType == ItemType.DropProps)
								{
									yield return StartCoroutine(LatticeLayerToPop(thisLattice, thisLayer, null, GamePopType.DropGet));
									haveDropProps = true;
								}
							}
						}
					}
					#endregion
					#region 旋涡
					// Vortex lattices pop with SpecialTriggerPop, the only pop type LatticePop
					// lets through for them.
					if(IsSpecialTriggerLattice(thisLattice))
					{
						Lattice.LatticeLayer thisDefulLayer = GetDefulItemUILayerFromLattice(thisLattice);
						Item sameItem = null;
						if(thisDefulLayer != null)
						{
							sameItem = thisDefulLayer.layerObject.GetComponent<UI_ItemUI>().item;
						}
						yield return StartCoroutine(LatticePop(thisLattice, true, sameItem, GamePopType.SpecialTriggerPop));
						haveDropProps = true;
					}
					#endregion
				}
			}
		}
		yield return new WaitForSeconds(0.1f);
		// When nothing fired, the board is settled and goes on to match search or to the
		// playability check, depending on the mode.
		if(haveDropProps)
		{
			SetGameStatus(GameStatus.DropItem);
		}
		else
		{
			switch(gameMode)
			{
			case GameMode.PopCompose:
			case GameMode.Match_3:
				//节点内
				SetAllItemPosition(GameStatus.ComputingCompose);
				break;
			case GameMode.Line:
				//节点
				SetAllItemPosition(GameStatus.WhetherCanGaming);
				break;
			}
		}
		isDoSpecialTrigger = false;
	}
	/*前*///查找是否有掉落物品
	bool GetDropProps(Lattice computingLattice)
	{
		// Reports whether any layer, top first, holds a DropProps item. It stops at the first one
		// found.
		for(int l = computingLattice.defulLayerCount - 1; l >= 0; l --)
		{
			Lattice.LatticeLayer thisDefulLayer = computingLattice.GetDefulLayer(l);
			if(thisDefulLayer.layerObject != null)
			{
				UI_ItemUI thisDefulItemUI = thisDefulLayer.layerObject.GetComponent<UI_ItemUI>();
				if(thisDefulItemUI.item.itemType == ItemType.DropProps)
				{
					LatticeLayerToPop(computingLattice, thisDefulLayer, null, GamePopType.DropGet);
					return true;
				}
			}
		}
		return false;
	}
	#endregion
	#region 是否还能有操作余地-五子棋检测
	/*前*/void WhetherCanGaming()
	{
		if(!isDoWhetherCanGaming)
		{
			isDoWhetherCanGaming = true;
			// Runs synchronously, unlike the other guarded states, so the flag is set and cleared
			// within the same frame.
			DoWhetherCanGaming();
		}
	}
	/*前*/void DoWhetherCanGaming()
	{
		#region 是否还有可操作的空间
		switch(gameMode)
		{
		case GameMode.PopCompose:
		case GameMode.Match_3:
			WhetherCanGaming_PopCompose();
			break;
		case GameMode.Line:
			WhetherCanGaming_Line();
			break;
		}
		#endregion
		// A hint with lattices means a move exists. The prompt timer restarts when play resumes.
		if(whetherPopLattice != null && whetherPopLattice.latticeCount > 0)
		{
			SetGameStatus(GameStatus.Gaming);
			gamingTime = Time.time;
			isPromptedLattice = false;
		}
		else
		{
			// With no possible move, the board is shuffled by RearrangeItem.
			SetGameStatus(GameStatus.RearrangeItem);
		}
		isDoWhetherCanGaming = false;
	}
	#region ComposeItemCountInfo
	/// <summary>
	/// Parallel lists indexed together: a distinct item, how often it appeared in the window, and
	/// the last lattice where it was seen.
	/// </summary>
	public class ComposeItemCountInfo
	{
		public List<Item> items = new List<Item>();
		
		public List<int> count = new List<int>();

		public List<Lattice> lastInLattice = new List<Lattice>();
		public int getItemSort{
			get{
				return items.Count;
			}
		}
		public void AddItem(UI_ItemUI addItem, Lattice inLattice)
		{
			Item comItem = addItem.item;
			// An item with an assigned expand target counts as that target.
			if(addItem.item.haveExpandPopCompose && addItem.getExpandPopComposeItem.curExpandItem != null)
			{
				comItem = addItem.getExpandPopComposeItem.curExpandItem;
			}
			if(items.Contains(comItem))
			{
				int addIndex = items.IndexOf(comItem);
				count[addIndex] ++;
				lastInLattice[addIndex] = inLattice;
			}
			else
			{
				items.Add(comItem);
				count.Add(1);
				lastInLattice.Add(inLattice);
			}
		}
	}
	#endregion
	#region 获得对可消除组合内的指定物品个数
	/*前*/ComposeItemCountInfo GetInComposeItemCount(LatticeMatrix matrix, POPComposeSetting.POPCompose compose)
	{
		// Returns counts only for a near-match: the window has exactly two distinct items and one
		// of them appears once. That is a window one swap might complete.
		ComposeItemCountInfo countInfo = new ComposeItemCountInfo();
		for(int x = 0; x < compose.xCount; x ++)
		{
			for(int y = 0; y < compose.yCount; y ++)
			{
				Lattice setLattice = matrix.GetLattice(x, y);
				Lattice composeLattice = compose.GetLattice(x, y);
				if(!composeLattice.isNull)
				{
					// A window cell that falls on a missing lattice or has no full item rules the
					// window out.
					if(Lattice.IsNull(setLattice))
					{
						return null;
					}
					UI_ItemUI getUI = GetFirstFullItemFromLattice(setLattice);
					
					if(getUI == null)
					{
						return null;
					}
					
					countInfo.AddItem(getUI, setLattice);
					
					if(countInfo.getItemSort > 2)
					{
						return null;
					}
					
					// Two kinds where neither appears once, such as A,A,B,B, cannot be fixed by
					// one swap. The check runs after every added cell.
					if(countInfo.getItemSort > 1)
					{
						bool noSingleItem = true;
						
						for(int c = 0; c < countInfo.getItemSort; c ++)
						{
							if(countInfo.count[c] == 1)
							{
								noSingleItem = false;
							}
						}
						if(noSingleItem)
							return null;
					}
				}
			}
		}
		
		if(countInfo.getItemSort <= 0)
			return null;
		
		// A window of a single kind is already a match, not a hint.
		if(countInfo.getItemSort == 1)
			return null;
		
		return countInfo;
	}
	#endregion
	#region 可消除情况
	/*前*/void WhetherCanGaming_PopCompose()
	{
		int x = 0;
		int y = 0;
		Lattice thisLattice = null;
		
		// Collects the first fallback hint involving a prop. It is used only if no swap-made match
		// is found.
		PopLatticeList thisPopLatticeList = new PopLatticeList();
		//--------------------------------------------------------焊接
		for(int c = popComposeSetting.POPComposeCount - 1; c >= 0; c --)
		{
			POPComposeSetting.POPCompose thisCompose = popComposeSetting.GetPopCompose(c);
			
			//第一层循环，循环所有的矩阵
			for(int a = 0; a < latticeMatrix.yCount; a ++)
			{
				for(int b = 0; b < latticeMatrix.xCount; b ++)
				{
					thisLattice = latticeMatrix.GetLattice(b, a);
					x = b;
					y = a;
					LatticeMatrix thisComposeMatrix = GetComposeMatrix(b,a, thisCompose);
					
					ComposeItemCountInfo countInfo = GetInComposeItemCount(thisComposeMatrix, thisCompose);
					if(countInfo != null)
					{
						// The odd one out is the item with count 1. Its last lattice is the one to
						// try moving.
						Lattice breakLattice = countInfo.count[0] == 1 ? countInfo.lastInLattice[0] : countInfo.lastInLattice[1];
						
						//第二层循环，循环矩阵中的可组合矩阵（通过各种不同形状）
						int localBreakXPos = 0;
						int localBreakYPos = 0;
						// Finds the odd lattice's position inside the window.
						for(int i = 0; i < thisComposeMatrix.xCount; i ++)
						{
							for(int j = 0; j < thisComposeMatrix.yCount; j ++)
							{
								Lattice thisComposeLattice = thisComposeMatrix.GetLattice(i, j);
								if(thisComposeLattice == breakLattice)
								{
									localBreakXPos = i;
									localBreakYPos = j;
								}
							}
						}
						
						// Tries swapping the odd lattice with each of its four neighbours.
						for(int composeWayCount = 0 ; composeWayCount < 4; composeWayCount ++)
						{
							//往四周方向,将执行目标物品的格子互换位置，然后查找当前是否有可组合的消除格子
							LatticeMatrix changeMatrix = GetComposeMatrix(b,a, thisCompose);
							//重新将格子赋值
							//查找只有1个物体可消除组合，如果存在，就替换格子
							bool resetLattice = false;
							
							int xPos = x + localBreakXPos;
							int yPos = y + localBreakYPos;
							Lattice checkLattice = latticeMatrix.GetLattice(xPos, yPos);
							
							Lattice newSetLattice = null;
							
							switch(composeWayCount)
							{
							case 0:
								//往上方向
								newSetLattice = latticeMatrix.GetLattice(xPos,yPos, LatticeMatrixDirection.Up);
								if(CanSwitchLattice(checkLattice, newSetLattice))
								{
									changeMatrix.SetLattice(localBreakXPos, localBreakYPos, newSetLattice);
									// If the neighbour lies inside the window, its cell gets the
									// moved lattice, completing the simulated swap. Otherwise only
									// the odd cell changes.
									if(localBreakYPos + 1 < changeMatrix.yCount)
									{
										changeMatrix.SetLattice(localBreakXPos, localBreakYPos + 1, checkLattice);
									}
									resetLattice = true;
								}
								break;
							case 1:
								//往下方向
								newSetLattice = latticeMatrix.GetLattice(xPos,yPos, LatticeMatrixDirection.Down);
								if(CanSwitchLattice(checkLattice, newSetLattice))
								{
									changeMatrix.SetLattice(localBreakXPos, localBreakYPos, newSetLattice);
									if(localBreakYPos - 1 >= 0)
									{
										changeMatrix.SetLattice(localBreakXPos, localBreakYPos - 1, checkLattice);
									}
									resetLattice = true;
								}
								break;
							case 2:
								//往左方向
								newSetLattice = latticeMatrix.GetLattice(xPos,yPos, LatticeMatrixDirection.Left);
								if(CanSwitchLattice(checkLattice, newSetLattice))
								{
									changeMatrix.SetLattice(localBreakXPos, localBreakYPos, newSetLattice);
									if(localBreakXPos - 1 >= 0)
									{
										changeMatrix.SetLattice(localBreakXPos - 1, localBreakYPos, checkLattice);
									}
									resetLattice = true;
								}
								break;
							case 3:
								//往右方向
								newSetLattice = latticeMatrix.GetLattice(xPos,yPos, LatticeMatrixDirection.Right);
								if(CanSwitchLattice(checkLattice, newSetLattice))
								{
									changeMatrix.SetLattice(localBreakXPos, localBreakYPos, newSetLattice);
									if(localBreakXPos + 1 < changeMatrix.xCount)
									{
										changeMatrix.SetLattice(localBreakXPos + 1, localBreakYPos, checkLattice);
									}
									resetLattice = true;
								}
								break;
							}
							
							if(resetLattice)
							{
								// A simulated match of three or more lattices becomes the hint,
								// and the search stops.
								PopLatticeList newPopLattices = GetPopLatticeList(changeMatrix, thisCompose);
								if(newPopLattices != null && newPopLattices.latticeCount >= 3)
								{
									whetherPopLattice = newPopLattices;
									return;
								}
							}
						}
					}
					
					Lattice.LatticeLayer checkPopPropsLayer = GetPropsLayerFromLattice(thisLattice);
					// Only the first prop found is kept as the fallback, and only if it can be
					// moved.
					if(checkPopPropsLayer != null && thisPopLatticeList.latticeCount <= 0 && CanSwitchLattice(thisLattice))
					{
						UI_ItemUI checkPopPropsLayerUI = checkPopPropsLayer.layerObject.GetComponent<UI_ItemUI>();
						//检查同一个可消除中是否存在可与本格子的拼图
						if(checkPopPropsLayerUI.popPropsType == PopPropsType.Line)
						{
							//找行线
							List<Lattice> sideLatticesDefuls = latticeMatrix.GetSideLattice(b, a, true);
							// A Line prop is playable next to a neighbour that can be lined and
							// holds a Deful item. The hint is the prop plus that neighbour's
							// connected group.
							for(int f = 0; f < sideLatticesDefuls.Count; f ++)
							{
								Lattice thisGetSideLatice = sideLatticesDefuls[f];
								if(IsCanLineLattice(thisGetSideLatice) && GetDefulItemUILayerFromLattice(thisGetSideLatice) != null)
								{
									List<Lattice> sameDefulItems = GetSameLatticesInSide(thisGetSideLatice);
									thisPopLatticeList = new PopLatticeList();
									thisPopLatticeList.AddLattice(thisLattice);
									thisPopLatticeList.AddRangeLattice(sameDefulItems);
									break;
								}
							}
						}
						else if(checkPopPropsLayerUI.popPropsType == PopPropsType.SamePop)
						{
							// SamePop only needs a switchable neighbour with a Deful item.
							List<Lattice> sideLatticesDefuls = latticeMatrix.GetSideLattice(b, a, true);
							for(int f = 0; f < sideLatticesDefuls.Count; f ++)
							{
								Lattice thisGetSideLatice = sideLatticesDefuls[f];
								if(CanSwitchLattice(thisGetSideLatice))
								{
									//查找物品中是否存在Deful物品
									if(GetDefulItemUILayerFromLattice(thisGetSideLatice) != null)
									{
										thisPopLatticeList = new PopLatticeList();
										thisPopLatticeList.AddLattice(thisLattice);
										thisPopLatticeList.AddLattice(thisGetSideLatice);
										break;
									}
								}
							}
						}
						else
						{
							// Other props are playable next to a switchable neighbour holding any
							// prop except Line.
							List<Lattice> sideLatticesDefuls = latticeMatrix.GetSideLattice(b, a, true);
							for(int f = 0; f < sideLatticesDefuls.Count; f ++)
							{
								Lattice thisGetSideLatice = sideLatticesDefuls[f];
								if(CanSwitchLattice(thisGetSideLatice))
								{
									Lattice.LatticeLayer getPopPropslayer = GetPropsLayerFromLattice(thisGetSideLatice);
									if(getPopPropslayer != null)
									{
										UI_ItemUI getSidePopPropsLayerUI = getPopPropslayer.layerObject.GetComponent<UI_ItemUI>();
										if(getSidePopPropsLayerUI.popPropsType != PopPropsType.Line)
										{
											//一个是交换类
											thisPopLatticeList = new PopLatticeList();
											thisPopLatticeList.AddLattice(thisLattice);
											thisPopLatticeList.AddLattice(thisGetSideLatice);
											break;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		// The list is never null here. An empty list means no move.
		if(thisPopLatticeList != null && thisPopLatticeList.latticeCount > 0)
		{
			ClearPromptLattice();
			whetherPopLattice = thisPopLatticeList;
		}
		else
			whetherPopLattice = null;
	}
	#endregion
	#region 是否存在Line消除
	/*前*/void WhetherCanGaming_Line()
	{
		Lattice thisLattice = null;
		
		PopLatticeList noLineDefulList =  new PopLatticeList();
		PopLatticeList thisPopLatticeList = new PopLatticeList();
		//--------------------------------------------------------焊接
		for(int x = 0; x < latticeMatrix.xCount; x ++)
		{
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				List<Lattice> thisCheckLatticeArray = new List<Lattice>();
				
				thisLattice = latticeMatrix.GetLattice(x, y);
				
				// The first Line prop found is kept. It becomes the result when no group of three
				// exists.
				if(noLineDefulList.latticeCount <= 0 && IsLineProps(thisLattice))
				{
					noLineDefulList.AddLattice(thisLattice);
				}
				// Gathers the connected group of lattices holding the same Deful item, searched
				// with isQuartet false.
				List<Lattice> sideSameLattic = GetSameLatticesInSide(thisLattice, thisCheckLatticeArray);
				//计算周围格子的相同
				thisCheckLatticeArray.AddRange( sideSameLattic);
				if(thisCheckLatticeArray.Count >= 3)
				{
					thisPopLatticeList.AddRangeLattice(thisCheckLatticeArray);
					whetherPopLattice = thisPopLatticeList;
					return;
				}
			}
		}
		
		// noLineDefulList is never null. When it is empty, DoWhetherCanGaming sees zero lattices
		// and shuffles the board.
		if(noLineDefulList != null)
		{
			whetherPopLattice = noLineDefulList;
		}
		else
			whetherPopLattice = null;
	}
	#endregion
	#endregion
	#region 整理物品
	/*前*/void RearrangeItem()
	{
		// Only lattices with a switchable top and a Deful item take part in the shuffle.
		List<Lattice> allCanSwitchLattice = new List<Lattice>();
		for(int x = 0; x < latticeMatrix.xCount; x ++)
		{
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				Lattice thisCheckLattice = latticeMatrix.GetLattice(x, y);
				if(CanSwitchLattice(thisCheckLattice) && GetDefulItemUILayerFromLattice(thisCheckLattice) != null)
				{
					allCanSwitchLattice.Add(thisCheckLattice);
				}
			}
		}
		// Random disjoint pairs are swapped, so each lattice moves at most once. With an odd
		// count, one lattice stays put.
		while(allCanSwitchLattice.Count > 0)
		{
			if(allCanSwitchLattice.Count > 1)
			{
				Lattice thisFirstLattice = allCanSwitchLattice[Random.Range(0, allCanSwitchLattice.Count)];
				allCanSwitchLattice.Remove(thisFirstLattice);
				Lattice thisSecondLattice = allCanSwitchLattice[Random.Range(0, allCanSwitchLattice.Count)];
				allCanSwitchLattice.Remove(thisSecondLattice);
				if(SwichLattice(thisFirstLattice, thisSecondLattice))
				{
				}
			}
			else
			{
				allCanSwitchLattice.Clear();
			}
		}
		// The shuffled board drops and goes through matching again, which leads back to the
		// playability check.
		SetAllItemPosition(GameStatus.DropItem);
	}
	#endregion
	#region 替换物品
	/*前*/void Replaceditem()
	{
		if(!isDoReplacedItem)
		{
			isDoReplacedItem = true;
			StartCoroutine(DoReplacedItem());
		}
	}
	IEnumerator DoReplacedItem()
	{
		// Only the events present now are removed at the end. Events queued while this runs are
		// kept for the next pass.
		int handledCount = replacedItemsSpecialEvents.Count;
		//替换List合并
		List<Item.SpecialEventSetting> replacedSpecialEventDic = new List<Item.SpecialEventSetting>();
		// Merges events by item, adding counts into the first event for that item. For example,
		// (X,2),(Y,1),(X,3) becomes (X,5),(Y,1).
		for(int c = 0; c < replacedItemsSpecialEvents.Count; c ++)
		{
			Item.SpecialEventSetting newSetEvent = replacedItemsSpecialEvents[c];
			Item.SpecialEventSetting thisHaveSetEvent = null;
			for(int d = 0; d < replacedSpecialEventDic.Count; d ++)
			{
				Item.SpecialEventSetting dicEvent = replacedSpecialEventDic[d];
				if(dicEvent.item == newSetEvent.item)
					thisHaveSetEvent = dicEvent;
			}
			if(thisHaveSetEvent != null)
				thisHaveSetEvent.count += newSetEvent.count;
			else
				replacedSpecialEventDic.Add(newSetEvent);
		}
		//将目标物品添加到排除组合内
		List<Lattice> canReplacedLattices = new List<Lattice>();
		// Lattices already holding any target item are not eligible for replacement.
		List<Item> specialItems = new List<Item>();
		for(int a = 0; a < replacedItemsSpecialEvents.Count; a ++)
		{
			specialItems.Add(replacedItemsSpecialEvents[a].item);
		}
		//获得所有可以替换的格子
		for(int y = 0; y < latticeMatrix.yCount; y ++)
		{
			for(int x = 0; x < latticeMatrix.xCount; x ++)
			{
				Lattice checkLattice = latticeMatrix.GetLattice(x, y);
				if(IscanReplacedLattice(checkLattice, specialItems))
				{
					canReplacedLattices.Add(checkLattice);
				}
			}
		}
		List<Item.SpecialEventSetting> newSpecialEvents = new List<Item.SpecialEventSetting>();
		List<List<Lattice>> repllacedItemLattices = new List<List<Lattice>>();
		newSpecialEvents.AddRange(replacedSpecialEventDic);
		// Round robin: each event takes one random lattice per round until its count is used up or
		// no lattices remain. For example, (X,5),(Y,1) with 4 lattices gives Y one and X three.
		while(newSpecialEvents.Count > 0)
		{
			if(canReplacedLattices.Count <= 0)
				break;
			for(int b = 0; b < newSpecialEvents.Count && canReplacedLattices.Count > 0; b ++)
			{
				Item.SpecialEventSetting thisSpecialEvent = newSpecialEvents[b];
				int dicIndex = replacedSpecialEventDic.IndexOf(thisSpecialEvent);
				// The result list grows to line up with the merged event's index.
				while(repllacedItemLattices.Count < dicIndex + 1)
				{
					repllacedItemLattices.Add(new List<Lattice>());
				}
				Lattice thisReplacedLattice = canReplacedLattices[Random.Range(0, canReplacedLattices.Count)];
				repllacedItemLattices[dicIndex].Add(thisReplacedLattice);
				canReplacedLattices.Remove(thisReplacedLattice);
				thisSpecialEvent.count --;
				if(thisSpecialEvent.count <= 0)
				{
					newSpecialEvents.Remove(thisSpecialEvent);
				}
			}
		}
		for(int d = 0; d < repllacedItemLattices.Count; d ++)
		{
			List<Lattice> thisRepItemLattices = repllacedItemLattices[d];
			Item.SpecialEventSetting thisItemSetEvent = replacedSpecialEventDic[d];
			// Listeners get each item's lattices first, before any item is changed.
			onReplacedItems(thisRepItemLattices, thisItemSetEvent.item);
		}
		yield return new WaitForSeconds(0.45f);
		for(int d = 0; d < repllacedItemLattices.Count; d ++)
		{
			List<Lattice> thisRepItemLattices = repllacedItemLattices[d];
			Item.SpecialEventSetting thisItemSetEvent = replacedSpecialEventDic[d];
			for(int f = 0; f < thisRepItemLattices.Count; f ++)
			{
				Lattice ReLattice = thisRepItemLattices[f];
				LatticeReplacedDefulItem(ReLattice, thisItemSetEvent.item);
				SetLatticeItemStatus(ReLattice, ItemGaingType.Show);
			}
		}
		SetGameStatus(GameStatus.ComputingCompose);
		// The state is set before the handled events are removed. The ComputingCompose change
		// reads nothing from this queue.
		replacedItemsSpecialEvents.RemoveRange(0, handledCount);
		isDoReplacedItem = false;
	}
	/*前*/void LatticeReplacedDefulItem(Lattice thisLattice, Item defulItem)
	{
		// A replacement counts as one death and one load, with the same UI object reused for the
		// new item.
		Lattice.LatticeLayer getDefulItemLayer = GetDefulItemUILayerFromLattice(thisLattice);
		if(getDefulItemLayer != null)
		{
			UI_ItemUI thisItemUI = getDefulItemLayer.layerObject.GetComponent<UI_ItemUI>();
			if(onItemDie != null)
				onItemDie(thisItemUI, 1);
			
			thisItemUI.SetItem(defulItem, null);
			
			if(onItemLoad != null)
				onItemLoad(thisItemUI);
			
			SetLatticeItemStatus(thisLattice, ItemGaingType.Show);
		}
	}
	#endregion
	#region 将所有物品移动到指定的位置
	/*前*/void MoveAllItem()
	{
		//移动物品
		for(int a = 0; a < gamingData.curMoveItem.Count; a ++)
		{
			// Polls every frame: hidden items stop their moves, finished items leave the list, and
			// the rest get their tween enabled and started.
			UI_ItemUI tweenItemUI = gamingData.curMoveItem[a];
			if(tweenItemUI.isHide)
			{
				tweenItemUI.ClearMove();
				gamingData.curMoveItem.Remove(tweenItemUI);
			}
			else if(!tweenItemUI.needMove)
			{
				gamingData.curMoveItem.Remove(tweenItemUI);
			}
			else
			{
				if(!tweenItemUI.getTweenPosition.enabled && tweenItemUI.transform.localPosition != tweenItemUI.getTweenPosition.to)
				{
					tweenItemUI.getTweenPosition.enabled = true;
					Debug.Log(tweenItemUI.transform.localPosition + "___" + tweenItemUI.getTweenPosition.to);
				}
				//判断动画是会否需要开始
				if(!tweenItemUI.isMoving)
				{
					tweenItemUI.StartMove();
				}
			}
		}
		// Once every move has finished, the game goes to the state chosen by the last
		// SetAllItemPosition.
		if(gamingData.curMoveItem.Count <= 0)
		{
			SetGameStatus(movedGameStatus);
		}
	}
	#endregion
	#region Gaming节点
	#region 查找是否存在可操作的组合
	/*前*/void Gaming()
	{
		switch(gameMode)
		{
		case GameMode.PopCompose:
		case GameMode.Match_3:
			
			//检测是否操作过了
			if((Time.time - gamingTime > 4f) && !isPromptedLattice && !isTouching)
			{
				// After 4 seconds without a touch, the current hint lattices are shown once.
				if(whetherPopLattice != null)
				{
					for(int latCount = 0; latCount < whetherPopLattice.latticeCount; latCount ++)
					{
						SetLatticeItemStatus(whetherPopLattice.GetLattice(latCount), ItemGaingType.Prompt);
					}
				}
				isPromptedLattice = true;
			}
			GamingMatch_3();
			break;
		case GameMode.Line:
			GamingLine();
			break;
		}
		// Any press hides the hint and restarts the idle timer.
		if(Input.GetMouseButtonDown(0))
		{
			ClearPromptLattice();
		}
	}
	#endregion
	#region 当前模式
	void GamingMatch_3()
	{
		if(Input.GetMouseButtonDown(0))
		{
			lineLattices.Clear();
			Lattice getLattice = GetTouchLattice();
			if(!Lattice.IsNull(getLattice))
			{
				if(IsTouchLattice(getLattice))
				{
					//选中格子
					isTouching = true;
					// Pressing the already selected lattice arms deselection, which happens on
					// release.
					if(curselectLattice == getLattice)
					{
						clearSelectLattice = true;
					}
					else
					{
						if(curselectLattice != null)
						{
							SetLatticeItemStatus(curselectLattice, ItemGaingType.CancelSelect);
						}
						curselectLattice = getLattice;
						// The selection also starts lineLattices, in case the lattice holds a Line
						// prop and line drawing takes over.
						lineLattices.Add(getLattice);
						SetLatticeItemStatus(getLattice, ItemGaingType.OnSelect);
					}
				}
			}
			else
			{
				isTouching = false;
			}
		}
		if(isTouching)
		{
			// A selected Line prop hands the gesture over to GamingLine.
			if(IsLineProps(curselectLattice))
			{
				//划线节点
				GamingLine();
				
			}
			else
			{
				//移动了鼠标
				if(Input.GetMouseButton(0) && isTouching)
				{
					Lattice inLattice = GetTouchLattice();
					// Dragging onto an orthogonal neighbour swaps them right away. The state then
					// depends on whether either lattice holds a prop.
					if(!Lattice.IsNull(inLattice) && IsTouchLattice(inLattice) && IsSideLattice(curselectLattice, inLattice))
					{
						if(SwichLattice(curselectLattice, inLattice))
						{
							curTouchLattice = inLattice;
							isTouching = false;
							clearSelectLattice = false;
							//检测是否存在道具
							if(IsHavePopPropLattice(curselectLattice) || IsHavePopPropLattice(curTouchLattice))
							{
								//有特殊性道具
								SetAllItemPosition(GameStatus.ComputingPopPropsSwitch);
							}
							else
							{
								SetAllItemPosition(GameStatus.ComputingCompose);
							}
						}
					}
				}
				//松开鼠标按键
				if(Input.GetMouseButtonUp(0))
				{
					if(lineLattices.Count >= 3)
					{
						lineLattices.Clear();
					}
					// Releasing after pressing the selected lattice again clears the selection.
					if(clearSelectLattice)
					{
						clearSelectLattice = false;
						if(curselectLattice != null)
						{
							SetLatticeItemStatus(curselectLattice, ItemGaingType.CancelSelect);
						}
						curselectLattice = null;
					}
					isTouching = false;
				}
			}
		}
	}
	
	void GamingLine()
	{
		if(Input.GetMouseButtonDown(0))
		{
			lineLattices.Clear();
			Lattice getLattice = GetTouchLattice();
			if(!Lattice.IsNull(getLattice))
			{
				//选中格子
				isTouching = true;
				curselectLattice = getLattice;
				lineLattices.Add(getLattice);
				SetLatticeItemStatus(getLattice, ItemGaingType.OnSelect);
			}
		}
		if(Input.GetMouseButton(0) && isTouching)
		{
			Lattice inLattice = GetTouchLattice();
			// Only acts when the pointer enters a different lattice than last frame.
			if(!Lattice.IsNull(inLattice) && curTouchLattice != inLattice)
			{
				Lattice lastLattice = lineLattices[lineLattices.Count - 1];
				curTouchLattice = inLattice;
				if(!lineLattices.Contains(inLattice))
				{
					// Uses adjacency with isQuartet false, so diagonal neighbours of the line's
					// end can extend it.
					if(IsSideLattice(lastLattice, inLattice, false))
					{
						bool isALineDefulItem = false;
						Lattice.LatticeLayer inDefulLayer = GetDefulItemUILayerFromLattice(inLattice);
						Lattice.LatticeLayer lastDefulLayer = GetDefulItemUILayerFromLattice(lastLattice);
						// The next lattice joins when it can be lined and holds the same Deful
						// item as the line's end. When either lacks a Deful item, it joins if a
						// Line prop is involved.
						if(IsCanLineLattice(inLattice))
						{
							if(inDefulLayer != null && lastDefulLayer != null)
							{
								if(inDefulLayer.layerObject.GetComponent<UI_ItemUI>().item ==
								   lastDefulLayer.layerObject.GetComponent<UI_ItemUI>().item)
								{
									isALineDefulItem = true;
								}
							}
							//查看当前是否为可划线格子
							else if(IsLineProps(lastLattice) || IsLineProps(inLattice))
							{
								isALineDefulItem = true;
							}
							if(isALineDefulItem)
							{
								lineLattices.Add(inLattice);
								SetLatticeItemStatus(inLattice, ItemGaingType.OnSelect);
							}
						}
					}
				}
				else
				{
					//消除交点的所有高亮物品
					int inLatticeLinesIndex = 0;
					// Re-entering an earlier lattice deselects everything after it and cuts the
					// line there. For example, line A,B,C,D re-entering B leaves A,B.
					bool passedInLattice = false;
					for(int i = 0; i < lineLattices.Count; i ++)
					{
						Lattice thisUnLightLattice = lineLattices[i];
						if(!passedInLattice)
						{
						}
						else
						{
							SetLatticeItemStatus(lineLattices[i], ItemGaingType.CancelSelect);
						}
						if(thisUnLightLattice == inLattice)
						{
							inLatticeLinesIndex = i;
							passedInLattice = true;
						}
					}
					lineLattices.RemoveRange(inLatticeLinesIndex + 1, lineLattices.Count - inLatticeLinesIndex - 1);
				}
				// Only when the entered lattice is now the line's end does the count label, the
				// following items and the sound update.
				if(inLattice == lineLattices[lineLattices.Count - 1])
				{
					if(thisShowLineCountLabel == null)
						thisShowLineCountLabel = ScoreHUDRoot.inter.Show(lineLattices.Count.ToString(), GetLatticeLocalPosition(lineLattices[0]));
					else
						ScoreHUDRoot.inter.LabelShow(lineLattices.Count.ToString(), GetLatticeLocalPosition(lineLattices[0]), thisShowLineCountLabel);


					//将跟随物品重置
					for(int l = 0; l < fllowLineItemUI.Count; l ++)
					{
						// Following items return to their original lattices before being collected
						// again for the new line.
						fllowLineItemUI[l].fllowLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(fllowLineItemUI[l].startLattice);
					}
					fllowLineItemUI.Clear();
					
					//查询那些物品需要跟随
					for(int o = 0; o < lineLattices.Count; o ++)
					{
						Lattice FllowLayerLattice = lineLattices[o];
						for(int p = 0; p < FllowLayerLattice.defulLayerCount; p ++)
						{
							Lattice.LatticeLayer thisLayer = FllowLayerLattice.GetDefulLayer(p);
							UI_ItemUI thisFllowItemUI = thisLayer.layerObject.GetComponent<UI_ItemUI>();
							if(thisFllowItemUI.isFllowLine)
							{
								fllowLineItemUI.Add( new FllowLineItemInfo(FllowLayerLattice, thisLayer));
							}
						}
					}
					for(int o = 0; o < fllowLineItemUI.Count; o ++)
					{
						fllowLineItemUI[o].fllowLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(inLattice);
					}
					
					// The sound follows the current length: the setting's own sound if it has an
					// award, otherwise the default line sound.
					LinePopSetting.LineSettingInfo thisSetInfo = linePopSetting.GetSettingInfo(lineLattices.Count);
					if(thisSetInfo != null)
					{
						if(thisSetInfo.haveAward && thisSetInfo.sound != null)
						{
							AudionManger.inter.Play(thisSetInfo.sound);
						}
						else if(linePopSetting.lineSound != null)
						{
							AudionManger.inter.Play(linePopSetting.lineSound);
						}
					}
					
				}
				HighlightLineItem();
			}
		}
		if(Input.GetMouseButtonUp(0))
		{
			thisShowLineCountLabel = null;
			// A line through a Line prop completes at 2 lattices. Other lines need 3.
			bool isClear = false;
			if(IsLineProps(curselectLattice))
			{
				if(lineLattices.Count >= 2)
				{
					//playAnimation
					SetGameStatus(GameStatus.PopLineLattice);
				}
				else
					isClear = true;
			}
			else
			{
				if(lineLattices.Count >= 3)
				{
					//playAnimation
					SetGameStatus(GameStatus.PopLineLattice);
				}
				else
					isClear = true;
			}

			curselectLattice = curTouchLattice = null;
			if(isClear)
			{
				//还原所有物品(注销选中状态)
				for(int px = 0; px < lineLattices.Count; px ++)
				{
					SetLatticeItemStatus(lineLattices[px], ItemGaingType.CancelSelect);
				}
				//重置跟随物品
				for(int o = 0; o < fllowLineItemUI.Count; o ++)
				{
					FllowLineItemInfo thisInfo = fllowLineItemUI[o];
					thisInfo.fllowLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(thisInfo.startLattice);
				}
				lineLattices.Clear();
			}
			else
			{
				//移动跟随物品
				Lattice lastLattice = lineLattices[lineLattices.Count - 1];
				for(int o = 0; o < fllowLineItemUI.Count; o ++)
				{
					FllowLineItemInfo thisInfo = fllowLineItemUI[o];
					thisInfo.startLattice.RemoveDefulLayer(thisInfo.fllowLayer);
					lastLattice.AddDefulLayer(thisInfo.fllowLayer);
				}
			}
			fllowLineItemUI.Clear();
			ClearHighlightLattice();
			isTouching = false;
		}
	}
	void HighlightLineItem()
	{
		// Dims every item that differs from the line end's top item to 0.5. Line lattices and Line
		// props stay fully visible.
		if(lineLattices.Count > 0)
		{
			Lattice lastLattice = lineLattices[lineLattices.Count - 1];
			UI_ItemUI lightItem = GetFirstFullItemFromLattice(lastLattice);
			// When the line ends on a Line prop, nothing is dimmed.
			if(IsLineProps(lastLattice))
			{
				//清空所有可以消除物品
				ClearHighlightLattice();
				return;
			}
			for(int a = 0; a < latticeMatrix.xCount; a ++)
			{
				for(int b = 0; b < latticeMatrix.yCount; b ++)
				{
					Lattice thisLattice = latticeMatrix.GetLattice(a, b);
					if(lineLattices.Contains(thisLattice))
					{
						SetLatticeAlpha(thisLattice, 1);
					}
					else
					{
						//获得格子中是否有物品
						UI_ItemUI thisTouchItemUI = GetFirstFullItemFromLattice(thisLattice);
						if(thisTouchItemUI != null)
						{
							if(thisTouchItemUI.item == lightItem.item)
							{
								//对引用item物体进行高亮
								SetLatticeAlpha(thisLattice, 1);
							}
							else if(IsLineProps(thisLattice))
							{
								SetLatticeAlpha(thisLattice, 1);
							}
							else
							{
								SetLatticeAlpha(thisLattice, 0.5f);
							}
						}
					}
				}
			}
		}
	}
	void ClearHighlightLattice()
	{
		for(int a = 0; a < latticeMatrix.xCount; a ++)
		{
			for(int b = 0; b < latticeMatrix.yCount; b ++)
			{
				Lattice thisLattice = latticeMatrix.GetLattice(a, b);
				SetLatticeAlpha(thisLattice, 1);
			}
		}
	}
	bool IsLineProps(Lattice thisLattice)
	{
		if(Lattice.IsNull(thisLattice))
			return false;
		// True if any layer, not just the top one, is a Line prop.
		for(int l = thisLattice.defulLayerCount - 1; l >= 0; l --)
		{
			Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(l);
			UI_ItemUI itemUI = thisLayer.layerObject.GetComponent<UI_ItemUI>();
			if(itemUI.item.itemType == ItemType.PopProps && itemUI.item.popPropsType == PopPropsType.Line)
			{
				return true;
			}
		}
		return false;
	}
	bool IsCanLineLattice(Lattice thisLattice)
	{
		if(Lattice.IsNull(thisLattice))
			return false;

		// Checks layers from the top. The first isCanLine layer allows lining, and an isStopLine
		// layer hides the layers under it.
		for(int l = thisLattice.defulLayerCount - 1; l >= 0; l --)
		{
			Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(l);
			UI_ItemUI itemUI = thisLayer.layerObject.GetComponent<UI_ItemUI>();
			if(itemUI.isCanLine)
			{
				return true;
			}
			if(itemUI.isStopLine)
				break;
		}
		return false;
	}
	#endregion
	#endregion
	#region 检测函数
	#region 获得到格子
	/*前*/Lattice GetTouchLattice()
	{
		// Only colliders tagged "Item" count. The lattice is found from the collider's local
		// position.
		Ray r = itemCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		RaycastHit hit;
		if(Physics.Raycast(r, out hit) && 
		   hit.collider.tag == "Item")
		{
			return GetLatticeFromPosition(hit.collider.transform.localPosition.x, hit.collider.transform.localPosition.y);
		}
		return null;
	}
	/*前*//*获得到x,y坐标的lattice对象*/
	/*前*/public Lattice GetLatticeFromCoordinates(int x, int y)
	{
		return latticeMatrix.GetLattice(x, y);
	}
	/*前*/public Lattice GetLatticeFromPosition(Vector3 pos)
	{
		return GetLatticeFromPosition(pos.x, pos.y);
	}
	/*前*/public Lattice GetLatticeFromPosition(float xPos, float yPox)
	{
		// Truncates toward zero. For example, (300,130) maps to (2,1), and -10 maps to 0.
		int x = (int)(xPos / itemSize);
		int y = (int)(yPox / itemSize);
		
		return latticeMatrix.GetLattice(x, y);
	}
	#endregion
	#region 交换
	List<Lattice.LatticeLayer> GetCanSwitchLayer(Lattice thisLattice)
	{
		List<Lattice.LatticeLayer> setLayers = new List<Lattice.LatticeLayer>();
		// Collects the top run of touchable layers, top first, stopping at the first untouchable
		// layer.
		for(int l = thisLattice.defulLayerCount - 1; l >= 0; l --)
		{
			Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(l);
			//判断是否可以交换这个物品
			if(thisLayer.layerObject.GetComponent<UI_ItemUI>().isTouch)
			{
				setLayers.Add(thisLayer);
			}
			else
			{
				break;
			}
		}
		return setLayers;
	}
	bool CanSwitchLattice(Lattice thisLattice, Lattice targetLattice)
	{
		if(CanSwitchLattice(thisLattice) && CanSwitchLattice(targetLattice))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// A lattice can be swapped when it exists and its top layer is touchable.
	/// </summary>
	bool CanSwitchLattice(Lattice thisLattice)
	{
		if(Lattice.IsNull(thisLattice))
			return false;
		List<Lattice.LatticeLayer> setLayers = GetCanSwitchLayer(thisLattice);
		if(setLayers.Count <= 0)
		{
			return false;
		}
		return true;
	}
	bool SwichLattice(Lattice thisLattice, Lattice targetLattice)
	{
		if(Lattice.IsNull(thisLattice) || Lattice.IsNull(targetLattice))
			return false;
		// Only the touchable top runs move. The layers beneath stay in their lattices.
		List<Lattice.LatticeLayer> setLayers = GetCanSwitchLayer(thisLattice);
		List<Lattice.LatticeLayer> setTargetLayers = GetCanSwitchLayer(targetLattice);
		if(setLayers.Count <= 0 || setTargetLayers.Count <= 0)
		{
			return false;
		}
		
		SetLatticeItemStatus(thisLattice, ItemGaingType.CancelSelect);
		SetLatticeItemStatus(targetLattice, ItemGaingType.CancelSelect);
		thisLattice.RemoveRangeDefulLayer(setLayers);
		targetLattice.RemoveRangeDefulLayer(setTargetLayers);
		// Re-adding from the end of each run restores the original bottom-to-top order in the new
		// lattice.
		for(int c = setTargetLayers.Count - 1; c >= 0; c --)
		{
			thisLattice.AddDefulLayer(setTargetLayers[c]);
			Vector3 setTargetLayerPos = GetLatticeLocalPosition(targetLattice.x, targetLattice.y);
			Vector3 setLayerPos = GetLatticeLocalPosition(thisLattice.x, thisLattice.y);
			
			UI_ItemUI setTargetLayerUI = setTargetLayers[c].layerObject.GetComponent<UI_ItemUI>();
			setTargetLayerUI.SetPos(setTargetLayerPos.x, setTargetLayerPos.y, false);
			setTargetLayerUI.SetPos(setLayerPos.x, setLayerPos.y, false);
		}
		
		for(int d = setLayers.Count - 1; d >= 0; d --)
		{
			targetLattice.AddDefulLayer(setLayers[d]);
			Vector3 setLayerPos =  GetLatticeLocalPosition(thisLattice.x, thisLattice.y);
			Vector3 setTargetLayerPos = GetLatticeLocalPosition(targetLattice.x, targetLattice.y);
			UI_ItemUI setLayerUI = setLayers[d].layerObject.GetComponent<UI_ItemUI>();
			setLayerUI.SetPos(setLayerPos.x, setLayerPos.y, false);
			setLayerUI.SetPos(setTargetLayerPos.x, setTargetLayerPos.y, false);
		}
		// Both lattices are marked as just moved, so a resulting match places its special event
		// and composed item at the swap.
		thisLattice.isDroping = targetLattice.isDroping = true;
		return true;
	}
	#endregion
	#endregion
	#region 游戏状态
	#region 选择使用的道具
	/*前*/void ChooseUseProps()
	{
	}
	#region 使用拼图道具
	/*前*/public void UsePuzzleProps(PropsData useProp, Lattice thisLattice)
	{
		// Public entry point for using a board prop on a lattice. It is ignored while a previous
		// use is still running.
		if(!isDoUsePuzzleProps)
		{
			ClearPromptLattice();
			StartCoroutine(DoUsePuzzleProps(useProp, thisLattice));
			isDoUsePuzzleProps = true;
		}
	}
	/*前*/IEnumerator DoUsePuzzleProps(PropsData useProp, Lattice thisLattice)
	{
		// The prop acts on the lattice's Deful item if it has one, otherwise on the last popped
		// item.
		Item sameItem = lastPopItem;
		Lattice.LatticeLayer thisDefulLayer = GetDefulItemUILayerFromLattice(thisLattice);
		if(thisDefulLayer != null)
		{
			sameItem = thisDefulLayer.layerObject.GetComponent<UI_ItemUI>().item;
		}
		switch(useProp.propsType)
		{
		// Pops without side pops, because isPop is false.
		case PuzzlePopProps.PuzzlePopPropsType.ClearLattice:
			yield return StartCoroutine(LatticePop(thisLattice, false, sameItem, GamePopType.DefulPop));
			break;
		// A line prop is placed on top and popped, so it fires along its row or column.
		case PuzzlePopProps.PuzzlePopPropsType.Horizontal:
		{
			Item addItem = itemManger.GetItem(PopPropsType.HorizontalPop);
			Lattice.LatticeLayer addLayer = GetLatticeLayer(addItem);
			addLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(thisLattice);
			thisLattice.AddDefulLayer(addLayer);
			yield return StartCoroutine(LatticePop(thisLattice, false, sameItem, GamePopType.DefulPop));
			break;
		}
		case PuzzlePopProps.PuzzlePopPropsType.Vertical:
		{
			Item addItem = itemManger.GetItem(PopPropsType.VerticalPop);
			Lattice.LatticeLayer addLayer = GetLatticeLayer(addItem);
			addLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(thisLattice);
			thisLattice.AddDefulLayer(addLayer);
			yield return StartCoroutine(LatticePop(thisLattice, false, sameItem, GamePopType.DefulPop));
			break;
		}
		case PuzzlePopProps.PuzzlePopPropsType.SamePop:
		{
			// The lattice is emptied first. sameItem was read beforehand, so SamePop still targets
			// the removed item's kind.
			yield return StartCoroutine(ClearLatticeAllLayer(thisLattice));
			Item addItem = itemManger.GetItem(PopPropsType.SamePop);
			Lattice.LatticeLayer addLayer = GetLatticeLayer(addItem);
			addLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(thisLattice);
			thisLattice.AddDefulLayer(addLayer);
			yield return StartCoroutine(LatticePop(thisLattice, false, sameItem, GamePopType.DefulPop));
			break;
		}
		// Runs the same boost as the ITN state. That coroutine sets Gaming before this one
		// switches to DropItem.
		case PuzzlePopProps.PuzzlePopPropsType.ITNProps:{
			yield return StartCoroutine(DoITNDfulItemCount());
			break;}
		}
		yield return new WaitForSeconds(0.2f);
		isDoUsePuzzleProps = false;
		SetGameStatus(GameStatus.DropItem);
	}
	#endregion
	#endregion
	#region 主动pop
	#region 清空lattice中的所有LatticeLayer
	/*前*/IEnumerator ClearLatticeAllLayer(Lattice thisLattice)
	{
		for(int l = thisLattice.defulLayerCount - 1; l >= 0; l --)
		{
			Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(l);

			UI_ItemUI thisItemUI = thisLayer.layerObject.GetComponent<UI_ItemUI>();
			// Life is forced to 1 so each layer dies in one hit, without death special events.
			thisItemUI.life = 1;
			yield return StartCoroutine(LatticeLayerDie(thisLattice, thisLayer, true ,0, 0, false));
		}
	}
	#endregion
	#region 关卡完成
	void LevelCompose()
	{
		if(!isDoLevelCompose)
		{
			StartCoroutine(DoLevelCompose());
			isDoLevelCompose = true;
		}
	}
	IEnumerator DoLevelCompose()
	{
		// Animates column by column, 0.07 s apart, holds for 2 s, then resets the columns the same
		// way.
		for(int x = 0; x < latticeMatrix.xCount; x ++)
		{
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				Lattice getLattice = latticeMatrix.GetLattice(x,y);
				SetLatticeItemStatus(getLattice, ItemGaingType.LevelCompose);
			}
			yield return new WaitForSeconds(0.07f);
		}
		yield return new WaitForSeconds(2f);

		for(int x = 0; x < latticeMatrix.xCount; x ++)
		{
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				Lattice getLattice = latticeMatrix.GetLattice(x,y);
				SetLatticeItemStatus(getLattice, ItemGaingType.CancelSelect);
			}

			yield return new WaitForSeconds(0.07f);
		}

		SetGameStatus(GameStatus.ClearSurplusStep);
		isDoLevelCompose = false;
	}
	#endregion
	#region 清除剩余步数
	void ClearSurplusStep()
	{
		if(!isDoClearSurplusStep)
		{
			isDoClearSurplusStep = true;
			// With no steps left, the level passes at once.
			if(gamingData.getGameStep > 0)
				StartCoroutine(DoClearSurplusStep());
			else
				SetGameStatus(GameStatus.LevelPass);
		}
	}
	/// <summary>
	/// Spends leftover steps: props already on the board detonate first. Then up to four new props
	/// are dropped, each costing a step.
	/// </summary>
	IEnumerator DoClearSurplusStep()
	{
		//爆炸拼图
		for(int x = 0; x < latticeMatrix.xCount; x ++)
		{
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				Lattice thisLattice = latticeMatrix.GetLattice(x,y);
				
				Lattice.LatticeLayer popPropLayer = GetPropsLayerFromLattice(thisLattice);
				if(popPropLayer != null)
				{
					UI_ItemUI thisItemUI = popPropLayer.layerObject.GetComponent<UI_ItemUI>();
					if(thisItemUI.popPropsType == PopPropsType.Bomb ||
					   thisItemUI.popPropsType == PopPropsType.HorizontalPop ||
					   thisItemUI.popPropsType == PopPropsType.VerticalPop ||
					   thisItemUI.popPropsType == PopPropsType.SamePop)
					{
						// Bombs get life 1 so they go off on this single pop.
						if(thisItemUI.popPropsType == PopPropsType.Bomb)
							thisItemUI.life = 1;

						yield return StartCoroutine(LatticePop(thisLattice, true, lastPopItem, GamePopType.DefulPop));
					}
				}
			}
		}
		yield return new WaitForSeconds(0.5f);

		List<Lattice> defulLattices = new List<Lattice>();
		for(int x = 0; x < latticeMatrix.xCount; x ++)
		{
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				Lattice thisLattice = latticeMatrix.GetLattice(x,y);
				if(GetDefulItemUILayerFromLattice(thisLattice) != null)
					defulLattices.Add(thisLattice);
			}
		}
		// Splits the Deful lattices into four equal slices and picks one lattice per slice. For
		// example, 20 lattices give slices 0–4, 5–9, 10–14 and 15–19.
		int quarterSize = Mathf.FloorToInt(defulLattices.Count / 4f);
		List<Lattice> thisBomb = new List<Lattice>();
		for(int a = 0; a < 4; a ++)
		{
			if(gamingData.getGameStep > 0)
			{
				PopPropsType[] addPropsType = new PopPropsType[]{
					PopPropsType.HightScoreBomb, 
				   	PopPropsType.HorizontalPop, 
					PopPropsType.VerticalPop};
				int thisLC = Random.Range(a * quarterSize, a * quarterSize + quarterSize);
				Lattice thisAddLattice = defulLattices[thisLC];
				Lattice.LatticeLayer defulLayer = GetDefulItemUILayerFromLattice(thisAddLattice);
				//移动物品到右下角
				Vector3 linePos = itemRoot.transform.TransformPoint(GetLatticeLocalPosition(thisAddLattice));
				FllowLineParticles.inter.Spawn(gamingData.stepUITransform.position + 
				                               Vector3.up * 0.15f + Vector3.left * 0.1f, linePos);
				yield return new WaitForSeconds(0.4f);
				Item addItem = itemManger.GetItem(addPropsType[Random.Range(0, addPropsType.Length)]);
				Lattice.LatticeLayer addLayer = GetLatticeLayer(addItem);
				thisAddLattice.AddDefulLayer(addLayer);
				addLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(thisAddLattice.x, thisAddLattice.y);
				// The new prop is marked not poppable, so other line or bomb pops skip it until
				// its own pop below.
				addLayer.layerObject.GetComponent<UI_ItemUI>().isPropsCanPop = false;
				if(addItem.haveExpandPopCompose && defulLayer != null)
				{
					addLayer.layerObject.GetComponent<UI_ItemUI>().SetAssignExpandPopComposeItem(
						defulLayer.layerObject.GetComponent<UI_ItemUI>().item);
				}
				SetLatticeItemStatus(thisAddLattice, ItemGaingType.Spawn);
				
				onGameStepChange(-1);
				thisBomb.Add(thisAddLattice);

				AddForceToLattice(thisAddLattice);
			}
		}

		for(int a = 0; a < thisBomb.Count; a ++)
		{
			yield return StartCoroutine(LatticePop(thisBomb[a], true, null, GamePopType.DefulPop));
			yield return new WaitForSeconds(0.1f);
		}

		isDoClearSurplusStep = false;
		// DropItem starts the drop coroutine directly, and it may finish this frame. The
		// SetAllItemPosition call after it then sets the next state to ClearSurplusStep, so this
		// repeats until steps run out.
		DropItem();
		SetAllItemPosition(GameStatus.ClearSurplusStep);
	}
	#endregion
	//格子为满物品状态
	bool IsFullLattice(Lattice thisLattice)
	{
		// True when any layer's item is full.
		for(int a = 0; a < thisLattice.defulLayerCount; a ++)
		{
			if(thisLattice.GetDefulLayer(a).layerObject != null &&
			   thisLattice.GetDefulLayer(a).layerObject.GetComponent<UI_ItemUI>().isFull)
			{
				return true;
			}
		}
		return false;
	}
	//检测格子是否可触及
	bool IsTouchLattice(Lattice thisLattice)
	{
		if(Lattice.IsNull(thisLattice))
			return false;

		// Only the top layer decides whether a lattice can be touched.
		if(thisLattice.GetLastDefulLayer() != null && thisLattice.GetLastDefulLayer().layerObject.GetComponent<UI_ItemUI>().isTouch)
			return true;

		return false;
	}
	bool IsDefulLattice(Lattice thisLattice)
	{
		//检测格子是否有普通物品
		for(int a = thisLattice.defulLayerCount - 1; a >= 0; a --)
		{
			Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(a);
			if(thisLayer.layerObject.GetComponent<UI_ItemUI>().item.itemType == ItemType.Deful)
				return true;
		}
		return false;
	}
	bool InSpawnLatticeRange(int x, int y)
	{
		// Looks up the column from y. The first existing lattice decides: a full lattice with a
		// droppable top, or an empty DropSpawn entry, means items can arrive. A null lattice
		// blocks the column.
		for(int a = y; a < latticeMatrix.yCount; a ++)
		{
			Lattice beSpawnLattice = latticeMatrix.GetLattice(x, a);
			if(!Lattice.IsNull(beSpawnLattice))
			{
				if(IsFullLattice(beSpawnLattice))
				{
					//获得格子的最上方的物体
					Lattice.LatticeLayer thisLattLastLayer = beSpawnLattice.GetLastDefulLayer();
					if(thisLattLastLayer.layerObject.GetComponent<UI_ItemUI>().isDrop)
					{
						//表明该位置有可以掉下来的物品
						return true;
					}
					else
						return false;
				}
				else if(beSpawnLattice.isSpawn && beSpawnLattice.latticeSpawnItemType == LatticeSpawnItemType.DropSpawn)
				{
					//表明有入口
					return true;
				}
			}
			else
			{
				return false;
			}
		}
		return false;
	}
	//是否格子侧边相邻格子
	bool IsSideLattice(Lattice thisLattice, Lattice targetLattice)
	{
		return IsSideLattice(thisLattice, targetLattice, true);
	}
	bool IsSideLattice(Lattice thisLattice, Lattice targetLattice, bool isQuartet)
	{
		if(Lattice.IsNull(thisLattice) || Lattice.IsNull(targetLattice))
			return false;
		if(thisLattice == targetLattice)
			return false;
		// Within one cell on both axes. With isQuartet set, the two lattices must also share a row
		// or column. For example, (2,2) and (3,3) are adjacent only without isQuartet.
		if(Mathf.Abs(thisLattice.x - targetLattice.x) <= 1 && Mathf.Abs(thisLattice.y - targetLattice.y) <= 1)
		{
			if(isQuartet)
			{
				if(thisLattice.x == targetLattice.x || thisLattice.y == targetLattice.y)
				{
					return true;
				}
			}
			else
			{
				return true;
			}
		}
		return false;
	}
	//是否是特殊触发对象
	bool IsSpecialTriggerLattice(Lattice thisLattice)
	{
		if(Lattice.IsNull(thisLattice))
			return false;

		// Checks layers from the top. An isStopPop layer hides any trigger below it.
		for(int a = thisLattice.defulLayerCount - 1; a >= 0; a --)
		{
			Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(a);
			UI_ItemUI thisItemUI = thisLayer.layerObject.GetComponent<UI_ItemUI>();

			if(thisItemUI.isSpecialTrigger)
				return true;
			
			if(thisItemUI.isStopPop)
				break;
		}
		return false;
	}
	//是否含有拼图对象
	bool IsHavePopPropLattice(Lattice thisLattice)
	{
		// True if any layer holds a PopProps item.
		for(int a = thisLattice.defulLayerCount - 1; a >= 0; a --)
		{
			Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(a);
			UI_ItemUI thisItemUI = thisLayer.layerObject.GetComponent<UI_ItemUI>();
			if(thisItemUI.itemType == ItemType.PopProps)
			{
				return true;
			}
		}
		return false;
	}
	//是否是相同的格子
	bool IsSameDefulItemLattice(Lattice thisLattice, Lattice targetLattice)
	{
		Lattice.LatticeLayer thisLattlayer = GetDefulItemUILayerFromLattice(thisLattice);
		Lattice.LatticeLayer targetLattlayer = GetDefulItemUILayerFromLattice(targetLattice);
		
		// Both lattices need a Deful layer with the same item.
		if(thisLattlayer != null && targetLattlayer != null && thisLattlayer.layerObject.GetComponent<UI_ItemUI>().item ==
		   targetLattlayer.layerObject.GetComponent<UI_ItemUI>().item)
		{
			return true;
		}
		return false;
	}
	//是否是相同的扩容合成物品
	bool IsSameComposeItem(UI_ItemUI curItemUI, Item targetItem)
	{
		if(curItemUI == null || targetItem == null)
			return false;

		// Matches the item itself or an item listed in the UI's expand compose set.
		if(curItemUI.item == targetItem || curItemUI.HaveExpandPopComposeItem(targetItem))
			return true;

		return false;
	}
	//是否包含指定类型的物品
	bool IsHaveItemInThisLattice(Lattice thisLattice, Item thisItem)
	{
		for(int a = thisLattice.defulLayerCount - 1; a >= 0; a --)
		{
			Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(a);
			UI_ItemUI thisItemUI = thisLayer.layerObject.GetComponent<UI_ItemUI>();
			if(thisItemUI.item == thisItem)
			{
				return true;
			}
		}
		return false;
	}
	//是否可以替换掉物品
	bool IscanReplacedLattice(Lattice thisLattice, List<Item> excludeItems)
	{
		// Replaceable lattices need a Deful item, a touchable top and an item not in the excluded
		// list.
		Lattice.LatticeLayer thisLatDefulItemLayer = GetDefulItemUILayerFromLattice(thisLattice);
		if(thisLatDefulItemLayer == null)
			return false;
		if(!IsTouchLattice(thisLattice))
			return false;
		UI_ItemUI defulItemUI = thisLatDefulItemLayer.layerObject.GetComponent<UI_ItemUI>();
		if(excludeItems.Contains(defulItemUI.item))
			return false;
		
		return true;
	}
	//格子Pop
	/*前*/public IEnumerator LatticePop(Lattice thisLattice, bool isPop, Item sameItem, GamePopType popType)
	{
		// Default pop: counts as a player pop, with no delay, death index 0 and special events on.
		yield return StartCoroutine(LatticePop(thisLattice, isPop, sameItem, popType, true, 0, 0, true));
	}
	/*前*/IEnumerator LatticePop(Lattice thisLattice, bool isPop, Item sameItem, GamePopType popType, float waitTime, int deathNumber)
	{
		yield return StartCoroutine(LatticePop(thisLattice, isPop, sameItem, popType, true, waitTime, deathNumber, true));
	}
	/*前*/IEnumerator LatticePop(Lattice thisLattice, bool isPop, Item sameItem, GamePopType popType
	                     ,bool isPlayerPop, float waitTime, int deathNumber, bool isDoSpecialEvent)
	{
		bool canPop = true;
		if(Lattice.IsNull(thisLattice))
		{
			canPop = false;
		}
		//检测格子是否是旋涡格子
		if(IsSpecialTriggerLattice(thisLattice) && popType != GamePopType.SpecialTriggerPop)
		{
			// A vortex lattice ignores every pop type except SpecialTriggerPop.
			canPop = false;
		}
		if(canPop)
		{
			//将选中状态取消
			SetLatticeItemStatus(thisLattice, ItemGaingType.CancelSelect);
			// Layers pop from the top down. Each pop is awaited before the next layer.
			for(int l = thisLattice.defulLayerCount - 1; l >= 0; l --)
			{
				//使每个层LattictLayer消除
				Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(l);
				if(thisLayer != null && thisLayer.layerObject != null)
				{
					UI_ItemUI thisItemUI = thisLayer.layerObject.GetComponent<UI_ItemUI>();
					//通过被消除的道具来排除掉 不需要触发的特效
					if((popType == GamePopType.Bomb || 
						popType == GamePopType.HorizontalPop || 
					    popType == GamePopType.VerticalPop) && !thisItemUI.isPropsCanPop)
					{
						// Line and bomb pops stop at a layer marked not poppable, which also
						// shields every layer beneath it.
						break;
					}
					// Items that die from an empty upper space are only popped by their own
					// configured pop type.
					if(thisItemUI.item.isHightNullToDeath && 
					   popType != thisItemUI.item.specificPopData.itemGamePopType)
					{
						break;
					}
					yield return StartCoroutine(LatticeLayerToPop(thisLattice, thisLayer, sameItem, popType, isPlayerPop, waitTime, deathNumber, isDoSpecialEvent));
					
					// An isStopPop layer keeps the layers below it intact.
					if(thisItemUI.isStopPop)
					{
						break;
					}
				}
			}
			// With isPop, the four orthogonal neighbours get side pops.
			if(isPop)
			{
				//连锁反应，在lattice摧毁后，摧毁相邻的LatticeLayer
				LatticePopSide(thisLattice);
				
			}
			// Clears the claim from ComputingCompose whether or not any layer died.
			thisLattice.isInPopCompose = false;
		}
	}
	/*前*/IEnumerator LatticeLayerToPop(Lattice thisLattice, Lattice.LatticeLayer thisLatticeLayer, Item sameItem, GamePopType popType)
	{
		yield return StartCoroutine(LatticeLayerToPop(thisLattice, thisLatticeLayer, sameItem, popType, true, 0, 0, true));
	}
	/*前*/IEnumerator LatticeLayerToPop(Lattice thisLattice, Lattice.LatticeLayer thisLatticeLayer, Item sameItem, GamePopType popType, 
	                                bool isPlayerPop, float waitTime, int deathNumber, bool isDoSpecialEvent)
	{
		// The layer is taken off the lattice immediately when its life is 1. LatticeLayerDie
		// removes it anyway if it is still present.
		bool canPop = true;
		UI_ItemUI thisItemUI = thisLatticeLayer.layerObject.GetComponent<UI_ItemUI>();
		Item thisItem = thisItemUI.item;
		
		if(thisItemUI != null && canPop)
		{
			if(thisItemUI.ToDie())
			{
				if(thisItemUI.life == 1)
				{
					thisLattice.RemoveDefulLayer(thisLatticeLayer);
				}
				// Plain items, drops and obstacles die directly. Props run their effect through
				// PopPropsToPop.
				switch(thisItemUI.itemType)
				{
				case ItemType.Deful:
				case ItemType.DropProps:
				case ItemType.Obstacle:
					yield return StartCoroutine(LatticeLayerDie(thisLattice, thisLatticeLayer, isPlayerPop, waitTime,
					                                            deathNumber, isDoSpecialEvent));
					break;
				case ItemType.PopProps:
					yield return StartCoroutine(PopPropsToPop(thisLattice, thisLatticeLayer, thisItemUI, 
					                                       sameItem,
					                                       popType, isPlayerPop));
					break;
				}
			}
			
			if(onItemPop != null)
			{
				onItemPop(thisItemUI, thisItemUI.itemCount);
			}
			// Only Deful items update lastPopItem.
			if(thisItemUI.itemType == ItemType.Deful)
			{
				_lastPopItem = thisItemUI.item;
			}
		}
	}
	/*前*/IEnumerator PopPropsToPop(Lattice thisLattice, Lattice.LatticeLayer thisLatticeLayer, UI_ItemUI popItem, Item sameItem, GamePopType popType, bool isPlayerPop)
	{
		float waitTime = 0;
		int deathNumber = 0;
		// A line prop hit by a pop along its own orientation switches to the other orientation and
		// loops again. For example, a horizontal prop hit by a row pop clears its column instead.
		// The loop stops after 5 rounds.
		PopPropsType toPopItemType = popItem.popPropsType;
		int whileCount = 0;
		while(true)
		{
			bool end = false;
			switch(toPopItemType)
			{
			case PopPropsType.Line:
				yield return StartCoroutine(LatticeLayerDie(thisLattice, thisLatticeLayer, isPlayerPop, waitTime, deathNumber, true));
				end = true;
				break;
			case PopPropsType.HorizontalPop:
				
				yield return StartCoroutine(LatticeLayerDie(thisLattice, thisLatticeLayer, isPlayerPop, waitTime, deathNumber, true));
				if(popType == GamePopType.HorizontalPop)
				{
					toPopItemType = PopPropsType.VerticalPop;
					popItem.popPropsType = toPopItemType;
				}
				else
				{
					//横行消除
					for(int beginX = 0; beginX < latticeMatrix.xCount; beginX ++)
					{
						// Pops every other lattice in the prop's row, one after another, as a
						// HorizontalPop.
						Lattice popHorLattice = latticeMatrix.GetLattice(beginX, thisLattice.y);
						if(!Lattice.IsNull(popHorLattice) && popHorLattice != thisLattice)
						{
							yield return StartCoroutine(LatticePop(popHorLattice, false,
							                         sameItem, GamePopType.HorizontalPop));
						}
					}
					onGameScoreChange(popItem.item.score);
					onShowGameScoreHUD(popItem.item.score, GetLatticeLocalPosition(thisLattice));
					end = true;
				}
				break;
			case PopPropsType.VerticalPop:
				yield return StartCoroutine(LatticeLayerDie(thisLattice, thisLatticeLayer, isPlayerPop, waitTime, deathNumber, true));
				if(popType == GamePopType.VerticalPop)
				{
					toPopItemType = PopPropsType.HorizontalPop;
					popItem.popPropsType = toPopItemType;
				}
				else
				{
					//纵行消除
					for(int beginY = 0; beginY < latticeMatrix.yCount; beginY ++)
					{
						Lattice popVerLattice = latticeMatrix.GetLattice(thisLattice.x, beginY);
						if(!Lattice.IsNull(popVerLattice) && popVerLattice != thisLattice)
						{
							yield return StartCoroutine(LatticePop(popVerLattice, false, sameItem, GamePopType.VerticalPop));
						}
					}
					onGameScoreChange(popItem.item.score);
					onShowGameScoreHUD(popItem.item.score, GetLatticeLocalPosition(thisLattice));
					end = true;
				}
				break;
			case PopPropsType.Bomb:
			case PopPropsType.HightScoreBomb:
				yield return StartCoroutine(LatticeLayerDie(thisLattice, thisLatticeLayer, isPlayerPop, waitTime, deathNumber, true));
				popItem.isSpecialTrigger = true;
				// Range 2 gives the 3×3 square around the bomb, including its own lattice.
				List<Lattice> getRangeLattices = GetRangeLattices(thisLattice, 2);
				for(int a = 0; a < getRangeLattices.Count; a ++)
				{
					Lattice getLattice = getRangeLattices[a];
					if(!Lattice.IsNull(getLattice))
					{
						yield return StartCoroutine(LatticePop(getLattice, false, sameItem, GamePopType.Bomb));
					}
				}
				#region 增加旋涡
				if(!popItem.isSpecialTrigger)
				{
					//生成旋涡
					SetLatticeItemStatus(thisLattice, ItemGaingType.IsSpecialTrigger);
				}
				#endregion
				// Pushes nearby items away from the blast as a visual nudge.
				AddForceToLattice(thisLattice);
				onGameScoreChange(popItem.item.score);
				onShowGameScoreHUD(popItem.item.score, GetLatticeLocalPosition(thisLattice));
				end = true;
				break;
			case PopPropsType.SamePop:
			{
				// Targets every lattice whose Deful item equals sameItem, except the prop's own.
				// All other lattices with Deful items are dimmed.
				List<Lattice> thisSameLattice = new List<Lattice>();
				List<Lattice> havePropItemLattice = new List<Lattice>();
				List<Vector3> targetPositions = new List<Vector3>();
				int sameCount = 0;
				//添加相同要消除的格子
				for(int y = 0; y < latticeMatrix.yCount; y ++)
				{
					for(int x = 0; x < latticeMatrix.xCount; x ++)
					{
						Lattice getLattice = latticeMatrix.GetLattice(x, y);
						if(!Lattice.IsNull(getLattice))
						{
							Lattice.LatticeLayer getLayer = GetDefulItemUILayerFromLattice(getLattice);
							if(getLayer != null)
							{
								//检查物品种类是否一样
								if(sameItem == getLayer.layerObject.GetComponent<UI_ItemUI>().item && getLattice != thisLattice)
								{
									thisSameLattice.Add(getLattice);
									targetPositions.Add(itemRoot.transform.TransformPoint(GetLatticeLocalPosition(getLattice)));
									sameCount ++;
								}
								else
								{
									SetLatticeAlpha(getLattice, 0.4f);
								}
							}
						}
					}
				}
				// Plain targets are popped one at a time. Targets holding props wait until the
				// SamePop itself has died, and then pop in order.
				if(thisSameLattice.Count > 0)
				{
					FllowLineParticles.inter.Spawn(itemRoot.transform.TransformPoint(GetLatticeLocalPosition(thisLattice)), targetPositions);
					yield return new WaitForSeconds(1f);
					//变大特效
					for(int a = 0;a < thisSameLattice.Count; a++)
					{
						SetLatticeItemStatus(thisSameLattice[a], ItemGaingType.OnHighlight);
					}
					yield return new WaitForSeconds(0.6f);
					for(int a = 0; a < thisSameLattice.Count; a ++)
					{
						Lattice thisToPopLattice = thisSameLattice[a];
						Lattice.LatticeLayer getPropsLayer = GetPropsLayerFromLattice(thisToPopLattice);
						if(getPropsLayer == null)
						{
							yield return StartCoroutine(LatticePop(thisSameLattice[a], true, sameItem, GamePopType.SamePop));
							yield return new WaitForSeconds(0.04f);
						}
						else
						{
							havePropItemLattice.Add(thisToPopLattice);
						}
					}
					// Scores the prop's score times the number of targets.
					onGameScoreChange(popItem.item.score * sameCount);
					onShowGameScoreHUD(popItem.item.score * sameCount, GetLatticeLocalPosition(thisLattice));
				}
				//处理本身
				yield return StartCoroutine(LatticeLayerDie(thisLattice, thisLatticeLayer, isPlayerPop, waitTime, deathNumber, true));
				//处理嵌套的拼图物品
				for(int p = 0; p < havePropItemLattice.Count; p ++)
				{
					Lattice thisToPopLattice = havePropItemLattice[p];
					yield return StartCoroutine(LatticePop(havePropItemLattice[p], true, sameItem, GamePopType.SamePop));
					yield return new WaitForSeconds(0.1f);
				}
				
				ClearHighlightLattice();
				end = true;
				break;}
			}
			whileCount ++;
			if(end || whileCount >= 5)
				break;
		}
	}
	/*前*/IEnumerator LatticeLayerDie(Lattice thisLattice, Lattice.LatticeLayer thisLatticeLayer)
	{
		yield return StartCoroutine(LatticeLayerDie(thisLattice, thisLatticeLayer, true, 0, 0, true));
	}
	/*前*/IEnumerator LatticeLayerDie(Lattice thisLattice, Lattice.LatticeLayer thisLatticeLayer, 
	    bool isPlayerPop, float waitTime, int deathNumber, bool isDoSpecialEvent)
	{
		// Every call removes one life, and the death animation is started even when life remains.
		UI_ItemUI thisItemUI = thisLatticeLayer.layerObject.GetComponent<UI_ItemUI>();
		thisItemUI.life --;
		ItemDeathType deathType = ItemDeathType.PlayerToDeath;
		if(thisItemUI.life <= 0)
		{
			// The item stays in curDeathingItem, which blocks the lose check in Gaming, until
			// onItemDieEvent removes it.
			if(!gamingData.curDeathingItem.Contains(thisItemUI))
				gamingData.curDeathingItem.Add(thisItemUI);
			if(thisLattice.Contains(thisLatticeLayer))
				thisLattice.RemoveDefulLayer(thisLatticeLayer);

			#region 处理eltter事件
			// The letter is reported before GamingData marks it as taken, so isGet reflects the
			// state before this death.
			if(thisItemUI.haveLetter)
			{
				bool isGet = gamingData.LetterIsCanGet(thisItemUI.getLetter);
				if(onLetterItemDie != null)
					onLetterItemDie(thisItemUI.transform, thisItemUI.getLetter, isGet);
				gamingData.SetLetterTargetGet(thisItemUI.getLetter);
			}
			#endregion
			#region 关于死亡特效
			if(isDoSpecialEvent)
			{
				// Player pops start their event routines without waiting. Self deaths await each
				// one and are marked SelfToDeath.
				if(isPlayerPop)
				{
					for(int a = 0; a < thisItemUI.onPlayerDeathSpecialEvent.Count; a ++)
					{
						StartCoroutine(SetDeathSpecialEvent(thisItemUI.onPlayerDeathSpecialEvent[a], thisItemUI));
					}
				}
				else
				{
					for(int a = 0; a < thisItemUI.onSelfDeathSpecialEvent.Count; a ++)
					{
						yield return StartCoroutine(SetDeathSpecialEvent(thisItemUI.onSelfDeathSpecialEvent[a], thisItemUI));
					}
					deathType = ItemDeathType.SelfToDeath;
				}
			}
			#endregion
			// Stored on the item and read back by SetDeathSpecialEvent and DoDeathSpecialEvent.
			thisItemUI.isDoSpecialEvent = isDoSpecialEvent;
		}

		//playAnimation
		thisItemUI.SetGamingType(ItemGaingType.DefulDeath, waitTime, deathNumber, deathType);
	}
	#endregion
	#endregion
	#region 随动消除
	/*前*/void LatticePopSide(Lattice thisLattice)
	{
		// Checks the four orthogonal neighbours for items that react to pops beside them.
		Lattice upLattice = latticeMatrix.GetLattice(thisLattice.x, thisLattice.y,LatticeMatrixDirection.Up);
		SidePop(upLattice);
		Lattice rightLattice = latticeMatrix.GetLattice(thisLattice.x, thisLattice.y,LatticeMatrixDirection.Right);
		SidePop(rightLattice);
		Lattice downLattice = latticeMatrix.GetLattice(thisLattice.x, thisLattice.y,LatticeMatrixDirection.Down);
		SidePop(downLattice);
		Lattice leftLattice = latticeMatrix.GetLattice(thisLattice.x, thisLattice.y,LatticeMatrixDirection.Left);
		SidePop(leftLattice);
	}
	void SidePop(Lattice thisLattice)
	{
		if(!Lattice.IsNull(thisLattice))
		{
			// The first layer from the top with sidePop makes the whole lattice pop as SidePop,
			// without waiting.
			for(int a = thisLattice.defulLayerCount - 1;a >= 0; a--)
			{
				Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(a);
				UI_ItemUI thisItemUI = thisLayer.layerObject.GetComponent<UI_ItemUI>();
				if(thisItemUI.sidePop)
				{
					StartCoroutine(LatticePop(thisLattice, false, null, GamePopType.SidePop));
					break;
				}
			}
		}
	}
	#endregion
	#region 死亡时的特殊事件
	/*前*/IEnumerator SetDeathSpecialEvent(Item.SpecialEventSetting specialEvent, UI_ItemUI doItemUI)
	{
		// Runs at the moment of death. ReplacedItems and AddStep redirect where the dying item
		// flies. SelfSwitchItem places a new item where the dying one stood.
		if(doItemUI.isDoSpecialEvent)
		{
			switch(specialEvent.eventType)
			{
			case ItemSpecialEventType.ReplacedItems:
				doItemUI.toDeathTransform = gamingData.replacedItemsTransform;
				break;
			case ItemSpecialEventType.AroundSpawnNewItem:
				break;
			case ItemSpecialEventType.SelfSwitchItem:{
				// The lattice is found from the dying item's local position, not from stored
				// coordinates.
				Lattice thisGetLattice = GetLatticeFromPosition(doItemUI.transform.localPosition.x, doItemUI.transform.localPosition.y);
				Lattice.LatticeLayer thisAddLayer = GetLatticeLayer(specialEvent.item);
				thisAddLayer.layerObject.transform.localPosition = doItemUI.transform.localPosition;
				thisGetLattice.AddDefulLayer(thisAddLayer);
				break;}
			case ItemSpecialEventType.DoGameOver:
				break;
			case ItemSpecialEventType.AddStep:
				doItemUI.toDeathTransform = gamingData.stepUITransform;
				break;
			}
		}
		yield return new WaitForSeconds(0);
	}
	#endregion

	#region 触发物品功能
	/*前*/IEnumerator DoDeathSpecialEvent(Item.SpecialEventSetting specialEvent, UI_ItemUI doItemUI)
	{
		// Runs when onItemDie fires. ReplacedItems queues an event for the Gaming state to handle,
		// and AddStep adds steps.
		if(doItemUI.isDoSpecialEvent)
		{
			switch(specialEvent.eventType)
			{
			case ItemSpecialEventType.ReplacedItems:{
				Item.SpecialEventSetting copySetting = specialEvent.NewSpecialEvent();
				copySetting.doEventItem = doItemUI.item;
				replacedItemsSpecialEvents.Add(copySetting);
				break;}
			case ItemSpecialEventType.AroundSpawnNewItem:
				break;
			case ItemSpecialEventType.SelfSwitchItem:
				break;
			case ItemSpecialEventType.DoGameOver:
				break;
			case ItemSpecialEventType.AddStep:
				onGameStepChange(specialEvent.count);
				break;
			}
		}
		yield return new WaitForSeconds(0);
	}
	#endregion
	#region 位置方面的通行算法
	/*前*/public Vector3 GetLatticeWorldPosition(Lattice thisLattice)
	{
		return GetLatticeWorldPosition(thisLattice.x, thisLattice.y);
	}
	/*前*/public Vector3 GetLatticeWorldPosition(int x, int y)
	{
		return itemRoot.transform.TransformPoint(GetLatticeLocalPosition(x, y));
	}
	/*前*/public Vector3 GetLatticeLocalPosition(Lattice thisLattice)
	{
		return GetLatticeLocalPosition(thisLattice.x, thisLattice.y);
	}
	/*前*/public Vector3 GetLatticeLocalPosition(int x, int y)
	{
		
		// For example, lattice (3,2) is at (384,256).
		return new Vector3(x * itemSize, y * itemSize, 0);
	}
	/*前*/public Vector3 GetLatticeLocalPosition(int x, int y, int width, int height)
	{
		Vector3 tPos = GetLatticeLocalPosition(x, y);
		// Centres an item that spans several cells. For example, a 2×3 item at (1,1) sits at
		// (192,256).
		tPos = new Vector3(tPos.x + (width - 1) * itemSize * 0.5f, 
		                   tPos.y + (height - 1) * itemSize * 0.5f);
		return tPos;
	}
	#endregion
	#region 针对数据的操作
	
	
	#region 设置所有的Item的位置
	/*前*/void SetAllItemPosition(GameStatus nextStatus)
	{
		// The next state is recorded and MoveAllItem entered before the moves are registered.
		// MoveAllItem first runs on the next Update, when the list is already filled.
		movedGameStatus = nextStatus;
		SetGameStatus(GameStatus.MoveAllItem);
		float playTime = 0f;
		int changeValue = 0;
		for(int j = 0; j < gameLevel.yCount; j ++)
		{
			for(int i = 0; i < gameLevel.xCount; i ++)
			{
				Lattice thisLattice = latticeMatrix.GetLattice(i, j);
				if(!Lattice.IsNull(thisLattice))
				{
					for(int l = 0; l < thisLattice.defulLayerCount; l ++)
					{
						if(thisLattice.GetDefulLayer(l).layerObject != null)
						{
							//*Position
							UI_ItemUI thisItemUI = thisLattice.GetDefulLayer(l).layerObject.GetComponent<UI_ItemUI>();

							// Every item gets its lattice coordinates, whether or not it moves.
							thisItemUI.SetCoordinates(i, j);
							if(thisItemUI.needMove)
							{
								if(j > changeValue)
								{
									changeValue = j;
									playTime += 0.04f;
								}
								// The selected lattice's items move plainly, the touched lattice's
								// items move as a swap, and everything else moves as a drop.
								if(thisLattice == curselectLattice)
								{
									thisItemUI.StartMove(0, ItemMoveType.None);
								}
								else if(thisLattice == curTouchLattice)
								{
									thisItemUI.StartMove(0, ItemMoveType.Switch);
								}
								else
									thisItemUI.StartMove(0, ItemMoveType.Drop);

								gamingData.curMoveItem.Add(thisItemUI);
							}
						}
					}
				}
			}
		}
		
	}
	#endregion
	#region 设置一格子层的坐标
	/*前*/void SetLatticeObjectsPostion(Lattice thisLattice, int x, int y, bool instantly)
	{
		//获得所有高处的Item
		for(int l = thisLattice.defulLayerCount - 1; l >= 0; l --)
		{
			// Repositions the top run of droppable items, stopping at the first item that cannot
			// drop.
			UI_ItemUI itemUI = thisLattice.GetDefulLayer(l).layerObject.GetComponent<UI_ItemUI>();
			if(itemUI.item.isDrop)
			{
				Vector3 postVec = GetLatticeLocalPosition(x, y);
				itemUI.SetPos(postVec.x, postVec.y, instantly);
			}
			else
				break;
		}
	}
	#endregion
	#region 寻找连线Lattice
	/*前*/List<Lattice> GetSameLatticesInSide(Lattice thisLattice)
	{
		return GetSameLatticesInSide(thisLattice, new List<Lattice>(), false);
	}
	/*前*/List<Lattice> GetSameLatticesInSide(Lattice thisLattice, List<Lattice> excludeLattice)
	{
		return GetSameLatticesInSide(thisLattice, excludeLattice, false);
	}
	/*前*/List<Lattice> GetSameLatticesInSide(Lattice thisLattice, List<Lattice> excludeLattice, bool isQuartet)
	{
		// Lattices without a Deful item give an empty list.
		if(GetDefulItemUILayerFromLattice(thisLattice) == null) 
			return new List<Lattice>();
		
		List<Lattice> popLattices = new List<Lattice>();
		List<Lattice> thisSideSameLattice = new List<Lattice>();
		
		thisSideSameLattice.Add(thisLattice);
		// The list grows while it is scanned, so it works as a queue for a flood fill over
		// neighbours holding the same item.
		for(int a = 0; a < thisSideSameLattice.Count; a ++)
		{
			List<Lattice> sideLattices = latticeMatrix.GetSideLattice(thisSideSameLattice[a].x, thisSideSameLattice[a].y, isQuartet);
			for(int b = 0; b < sideLattices.Count; b ++)
			{
				if(IsSameDefulItemLattice(thisSideSameLattice[a], sideLattices[b]))
				{
					//判断重复元素是否已经在thisSameLattice中，如果在就不执行
					//并且判断该元素是否为消除的元素之中
					if(!thisSideSameLattice.Contains(sideLattices[b]) && !popLattices.Contains(sideLattices[b]) && !excludeLattice.Contains(sideLattices[b]))
					{
						thisSideSameLattice.Add(sideLattices[b]);
					}
				}
			}
		}
		for(int a = 0; a < thisSideSameLattice.Count; a ++)
		{
			if(!popLattices.Contains(thisSideSameLattice[a]))
			{
				popLattices.Add(thisSideSameLattice[a]);
			}
		}
		return popLattices;
	}
	#endregion
	#endregion
	#region 针对数据的获得
	#region 获得存在情况
	/*前*/Lattice.LatticeLayer GetLatticeLayerInGameLevel()
	{
		// Asks GamingData for any loadable item. An error is logged when there is none.
		GameLevel.LevelLoadItem levelItem = gamingData.GetCanLoadItemInfo();

		if(levelItem == null)
		{
			Debug.LogError("没有可以加载的物品!");
		}

		return GetLatticeLayer(levelItem.loadItem, levelItem.itemSpawnInfo);
	}
	/*前*/Lattice.LatticeLayer GetLatticeLayerInGameLevel(ItemType itemType)
	{
		GameLevel.LevelLoadItem levelItem = gamingData.GetCanLoadItemInfo(itemType);
		return GetLatticeLayer(levelItem.loadItem, levelItem.itemSpawnInfo);
	}
	/*前*/Lattice.LatticeLayer GetLatticeLayer(Item assetItem)
	{
		return GetLatticeLayer(assetItem, null , true);
	}
	/*前*/Lattice.LatticeLayer GetLatticeLayer(Item assetItem, ItemSpawnInfo layerData)
	{
		return GetLatticeLayer(assetItem, layerData , true);
	}
	/*前*/Lattice.LatticeLayer GetLatticeLayer(Item assetItem, ItemSpawnInfo layerData, bool isSpawn)
	{
		return GetLatticeLayer(assetItem, layerData, isSpawn, Vector3.zero);
	}
	/*前*/Lattice.LatticeLayer GetLatticeLayer(Item assetItem, ItemSpawnInfo layerData, bool isSpawn, Vector3 spawnPosition)
	{
		// A null item gives no layer. Otherwise a pooled UI object is placed under itemRoot and
		// set up.
		if(assetItem == null)
			return null;
		
		Lattice.LatticeLayer newLayer = new Lattice.LatticeLayer();
		newLayer.itemSpawnInfo.Copy(layerData);
		
		UI_ItemUI itemUI = ItemObjectMangerPool.inter.AddChild(itemRoot, this.itemUI);
		itemUI.SetItem(assetItem, layerData);
		itemUI.SetPosition(spawnPosition);
		newLayer.layerObject = itemUI.gameObject;
		if(assetItem.itemType == ItemType.Deful)
		{
			// Only Deful items in letter levels can carry letters. A letter preset in the layer
			// data always wins.
			if(gameLevel.passType == GameLevelPassType.Letter)
			{
				//表示有Item数据
				bool setLetter = false;
				if(layerData != null && !string.IsNullOrEmpty(layerData.letter))
				{
					setLetter = true;
				}

				if(!setLetter)
				{
					switch(gameLevel.loadLetterType)
					{
					case GameLevel.LoadLetterType.RandomLoad:{
						// Random letters go on about 10% of new items while the level's letter cap
						// is not reached.
						float randFloat = Random.Range(0, 100f);
						if(randFloat < 10 && gamingData.getLetterItemCount < gameLevel.maxLetterItemCount)
						{
							//必须初始化目标字母
							itemUI.SetLetterUI(gamingData.GetRandomLevelLetter());
						}
						break;
						}
					// In this mode letters appear only after the item goal is met, again up to the
					// cap.
					case GameLevel.LoadLetterType.ItemTargetComplete:
						if(gamingData.IsMeetGetItem && gamingData.getLetterItemCount < gameLevel.maxLetterItemCount)
						{
							//必须初始化目标字母
							itemUI.SetLetterUI(gamingData.GetRandomLevelLetter());
						}
						break;
					}
				}
				else
					itemUI.SetLetterUI(layerData.letter);
			}
		}

		if(isSpawn)
			itemUI.Spawn();

		// Every created item is announced, so GamingData counts it.
		if(onItemLoad != null)
			onItemLoad(itemUI);
		return newLayer;
	}
	#endregion
	#region 获得 与可消除组合一致的Lattice
	/*前*/LatticeMatrix GetComposeMatrix(int xPos, int yPos, POPComposeSetting.POPCompose compose)
	{
		// Builds a window of the pattern's size holding references to the board lattices at the
		// given offset.
		LatticeMatrix thisGetMatrix = new LatticeMatrix();
		thisGetMatrix.CreateLattices(compose.xCount, compose.yCount);
		for(int x = 0; x < thisGetMatrix.xCount; x ++)
		{
			for(int y = 0; y < thisGetMatrix.yCount; y ++)
			{
				thisGetMatrix.SetLattice(x, y, latticeMatrix.GetLattice(xPos + x, yPos + y));
			}
		}
		return thisGetMatrix;
	}
	/*前*//*获得消除的LatticeList*/
	/*前*/PopLatticeList GetPopLatticeList(LatticeMatrix matrix, POPComposeSetting.POPCompose compose)
	{
		// All filled pattern cells must be present, unclaimed, poppable and hold the same item as
		// the first cell. Any miss returns null.
		PopLatticeList thisList = new PopLatticeList();
		for(int x = 0; x < compose.xCount; x ++)
		{
			for(int y = 0; y < compose.yCount; y ++)
			{
				Lattice compLattice = compose.GetLattice(x, y);
				if(!compLattice.isNull)
				{
					Lattice thisLattice = matrix.GetLattice(x, y);
					
					if(!Lattice.IsNull(thisLattice) && !thisLattice.isInPopCompose)
					{
						UI_ItemUI getItemUI = GetFirstFullItemFromLattice(thisLattice);
						//很小概率错误
						if(getItemUI != null)
						{
							if(getItemUI.isPop)
							{
								if(thisList.latticeCount == 0)
								{
									thisList.AddLattice(thisLattice);

									// An item with an assigned or random expand target sets that
									// target as the match item. AllContain leaves popItem unset.
									if(getItemUI.item.haveExpandPopCompose && getItemUI.expandPopComposeItemCount > 0)
									{
										switch(getItemUI.item.getExpandPopComposeItem.expandType)
										{
										case ExpandPopComposeItem.AllContain:
											
											break;
										case ExpandPopComposeItem.AssignItem:
										case ExpandPopComposeItem.RandomAssign:
											//设置一轮的对象
											thisList.popItem = getItemUI.getExpandPopComposeItem.curExpandItem;
											break;
										}
									}
									else
									{
										thisList.popItem = getItemUI.item;
									}
								}
								else
								{
									// Later cells match when they hold popItem or list it in their
									// expand set.
									if(IsSameComposeItem(getItemUI, thisList.popItem))
									{
										thisList.AddLattice(thisLattice);
									}
									else
									{
										return null;
									}
								}
							}
							else
							{
								return null;
							}
						}
						else
						{
							return null;
						}
					}
					else
					{
						return null;
					}
				}
			}
		}
		Debug.LogWarning("Is Pop Compose!");
		thisList.popCompose = compose;
		return thisList;
	}
	/*前*/Lattice.LatticeLayer GetDefulItemUILayerFromLattice(Lattice thisLattice)
	{
		// Returns the topmost Deful layer, or null.
		if(thisLattice == null)
			return null;
		//检测是否有道具，如果有就判断那个是普通物品
		for(int a = thisLattice.defulLayerCount - 1; a >= 0; a --)
		{
			if(thisLattice.GetDefulLayer(a).layerObject != null && 
			   thisLattice.GetDefulLayer(a).layerObject.GetComponent<UI_ItemUI>().item.itemType == ItemType.Deful)
			   return thisLattice.GetDefulLayer(a);
		}
		return null;
	}
	/*前*//*获得一个格子的拼图层*/
	/*前*/Lattice.LatticeLayer GetPropsLayerFromLattice(Lattice thisLattice)
	{
		// Returns the topmost PopProps layer, or null.
		for(int a = thisLattice.defulLayerCount - 1; a >= 0; a --)
		{
			Lattice.LatticeLayer popPropsLayer = thisLattice.GetDefulLayer(a);
			if(popPropsLayer.layerObject != null && popPropsLayer.layerObject.GetComponent<UI_ItemUI>().item.itemType == ItemType.PopProps)
				return popPropsLayer;
		}
		return null;
	}
	/*前*/UI_ItemUI GetFirstFullItemFromLattice(Lattice thisLattice)
	{
		// Returns the topmost item marked full, or null.
		if(Lattice.IsNull(thisLattice))
			return null;
		if(thisLattice.defulLayerCount <= 0)
			return null;
		for(int l = thisLattice.defulLayerCount - 1; l >=0; l --)
		{
			Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(l);
			if(thisLayer.layerObject != null)
			{
				UI_ItemUI thisItemUI = thisLayer.layerObject.GetComponent<UI_ItemUI>();
				if(thisItemUI.isFull)
				{
					return thisItemUI;
				}
			}
		}
		return null;
	}

	/*前*/Lattice.LatticeLayer GetHaveHightNullToDeathLayer(Lattice thisLattice)
	{
		// Scans from the bottom, so the lowest such layer is returned.
		for(int c = 0; c < thisLattice.defulLayerCount; c ++)
		{
			UI_ItemUI thisItemUI = thisLattice.GetDefulLayer(c).layerObject.GetComponent<UI_ItemUI>();
			if(thisItemUI.item.isHightNullToDeath)
			{
				return thisLattice.GetDefulLayer(c);
			}
		}
		return null;
	}
	#endregion
	#region 取得一个随机格子
	/*前*/public Lattice GetRandomDefulLattice()
	{
		List<Lattice> allDefulLattices = new List<Lattice>();
		for(int x = 0; x < latticeMatrix.xCount; x ++)
		{
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				Lattice checkLattice = latticeMatrix.GetLattice(x, y);
				// Only lattices with exactly one layer, a Deful item, are picked.
				if(checkLattice.defulLayerCount == 1 && GetDefulItemUILayerFromLattice(checkLattice) != null)
				{
					allDefulLattices.Add(checkLattice);
				}
			}
		}
		return allDefulLattices[Random.Range(0, allDefulLattices.Count)];
	}
	#endregion

	#region 获得简便晃动
	/*前*/public List<Lattice> GetRangeLattices(Lattice centerLattice, int range)
	{
		List<Lattice> returnLattices = new List<Lattice>();
		// Returns a square of side 2×range−1 clipped to existing lattices. For example, range 2 at
		// (4,4) covers x and y from 3 to 5.
		for(int y = centerLattice.y - range + 1; y < centerLattice.y + range; y ++)
		{
			for(int x = centerLattice.x - range + 1; x < centerLattice.x + range; x ++)
			{
				Lattice thisLattice = latticeMatrix.GetLattice(x, y);
				if(!Lattice.IsNull(thisLattice))
				{
					returnLattices.Add(thisLattice);
				}
			}
		}
		return returnLattices;
	}
	#endregion
	#endregion
	#region 备用
	/*前*/void ClearPopCompose()
	{
		// Unclaims every lattice and empties the lists, ready for the next search.
		for(int i = 0; i < popLatticeLists.Count; i ++)
		{
			PopLatticeList popLattices = popLatticeLists[i];
			for(int l = 0; l < popLattices.latticeCount; l ++)
			{
				Lattice thisLattice = popLattices.GetLattice(l);
				thisLattice.isInPopCompose = false;
			}
		}
		popLatticeLists.Clear();
	}
	void ClearAllDroping()
	{
		for(int x = 0; x < latticeMatrix.xCount; x ++)
		{
			for(int y = 0; y < latticeMatrix.yCount; y ++)
			{
				Lattice compLattice = latticeMatrix.GetLattice(x, y);
				compLattice.isDroping = false;
			}
		}
	}
	/*前*/void ClearAllMove()
	{
		for(int a = 0; a < gamingData.curMoveItem.Count; a ++)
		{
			UI_ItemUI thisMoveItem = gamingData.curMoveItem[a];
			if(thisMoveItem.needMove)
			{
				thisMoveItem.ClearMove();
			}
		}
	}
	/*前*//*清除提示格子*/
	/*前*/void ClearPromptLattice()
	{
		// Also restarts the idle timer used by the hint prompt.
		gamingTime = Time.time;
		if(isPromptedLattice) 
		{
			if(whetherPopLattice != null)
			{
				for(int latCount = 0; latCount < whetherPopLattice.latticeCount; latCount ++)
				{
					SetLatticeItemStatus(whetherPopLattice.GetLattice(latCount), ItemGaingType.CancelPrompt);
				}
			}
			isPromptedLattice = false;
		}
	}
	/*前*/public LatticeMatrix.LatticeMatrixLength GetMatrixWidth(int yPos)
	{
		return latticeMatrix.GetMatrixWidth(yPos);
	}
	/*前*/public LatticeMatrix.LatticeMatrixLength GetMatrixHeight(int xPos)
	{
		return latticeMatrix.GetMatrixHeight(xPos);
	}

	#region 设置格子内的物品的状态
	//设置格子内所有物品的状态
	void SetLatticeItemStatus(Lattice thislattice, ItemGaingType itemGamingType)
	{
		if(Lattice.IsNull(thislattice))
			return;
		for(int a = 0; a < thislattice.defulLayerCount; a ++)
		{
			GameObject itemObj = thislattice.GetDefulLayer(a).layerObject;
			if(itemObj != null)
			{
				UI_ItemUI itemUI = itemObj.GetComponent<UI_ItemUI>();
				itemUI.SetGamingType(itemGamingType);
			}
		}
	}
	//设置Lattice Item的Alpha
	void SetLatticeAlpha(Lattice thisLattice, float alpha)
	{
		if(Lattice.IsNull(thisLattice))
			return;
		
		if(thisLattice == null)
			return;
		
		for(int latItemC = 0; latItemC < thisLattice.defulLayerCount; latItemC ++)
		{
			Lattice.LatticeLayer thisLayer = thisLattice.GetDefulLayer(latItemC);
			thisLayer.layerObject.GetComponent<UI_ItemUI>().getItemAlpha.SetAlpha(alpha);
		}
	}
	#endregion
	#endregion

	#region 添加推动力
	void AddForceToLattice(Lattice thisLattice)
	{
		if(Lattice.IsNull(thisLattice))
			return;
		// Pushes items in the 5×5 square away from the centre. The strength is (3−d)²×30 for
		// distance d, so 270 at the centre, 120 at d=1 and 30 at d=2.
		for(int a = 0; a < 5; a ++)
		{
			for(int b = 0; b < 5; b ++)
			{
				Lattice thisChangeLattice = latticeMatrix.GetLattice(thisLattice.x - 2 + a,
				                   thisLattice.y - 2  + b);
				if(!Lattice.IsNull(thisChangeLattice))
				{
					int thisLeng = Mathf.Max((Mathf.Abs(thisChangeLattice.x - thisLattice.x)),
					                         (Mathf.Abs(thisChangeLattice.y - thisLattice.y)));
					Vector3 pos = new Vector3(thisChangeLattice.x - thisLattice.x, thisChangeLattice.y - thisLattice.y
					                          , 0);
					thisLeng = 3 - thisLeng;
					for(int l = 0; l < thisChangeLattice.defulLayerCount; l ++)
					{
						thisChangeLattice.GetDefulLayer(l).layerObject.GetComponent<UI_ItemUI>().AddForce(pos, thisLeng * thisLeng * 30, thisLeng);
					}
				}
			}
		}
	}
	#endregion
	#region Class
	/// <summary>
	/// One match: the lattices involved, the pattern that matched and the item that formed it.
	/// </summary>
	public class PopLatticeList
	{
		public POPComposeSetting.POPCompose popCompose;
		public Item popItem;
		public List<Lattice> lattice = new List<Lattice>();
		public PopLatticeList()
		{
		}
		
		public int latticeCount{
			get{
				return lattice.Count;
			}
		}
		public bool Contains(Lattice conLattice)
		{
			if(lattice.Contains(conLattice))
				return true;
			return false;
		}
		public void AddLattice(Lattice addLattice)
		{
			// Adding ignores lattices already in the list.
			if(!lattice.Contains(addLattice))
			{
				lattice.Add(addLattice);
			}
		}
		public void AddRangeLattice(List<Lattice> addLattices)
		{
			for(int a = 0; a < addLattices.Count; a ++)
			{
				AddLattice(addLattices[a]);
			}
		}
		public Lattice GetLattice(int inex)
		{
			// An index past the end gives null.
			if(inex < lattice.Count)
				return lattice[inex];
			return null;
		}
		public void Remove(Lattice removeLattice)
		{
			if(lattice.Contains(removeLattice))
			{
				lattice.Remove(removeLattice);
			}
		}
	}
	/// <summary>
	/// A board lattice and a direction in which to keep walking for matching items.
	/// </summary>
	public class SideLatticesInfo
	{
		public Lattice thisLattice;
		public LatticeMatrixDirection direction;
		public SideLatticesInfo(Lattice addLattice, LatticeMatrixDirection sideDirection)
		{
			thisLattice = addLattice;
			direction = sideDirection;
		}
	}
	/// <summary>
	/// A following layer and the lattice it came from.
	/// </summary>
	public class FllowLineItemInfo
	{
		public Lattice startLattice;
		public Lattice.LatticeLayer fllowLayer;
		public FllowLineItemInfo(Lattice thisStartLattice, Lattice.LatticeLayer thisFllowLayer)
		{
			startLattice = thisStartLattice;
			fllowLayer = thisFllowLayer;
		}
	}
	/// <summary>
	/// One side-spawn option: the item to place, the spawner's lattice and the neighbour direction
	/// to place it in.
	/// </summary>
	public class SideSpawnInfo
	{
		public Item spawnItem;
		public Lattice spawnLattice;
		public LatticeMatrixDirection spawnDirection;
		public SideSpawnInfo(Item setSpawnItem, Lattice setSpawnLattice, LatticeMatrixDirection setDirection)
		{
			spawnItem = setSpawnItem;
			spawnLattice = setSpawnLattice;
			spawnDirection = setDirection;
		}
	}
	#endregion
}
