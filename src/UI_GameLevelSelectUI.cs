/*
 * Builds a vertically scrolling level-select map and keeps the top bar showing energy, gold and
 * diamond counts. Start picks the current group, wires up button and scroll handlers and sets the
 * audio icons. The first Update then builds every in-game group: it places a background copy per
 * group, collects path points and spawns a level icon for each level. After that it draws one line
 * through all collected points and centres the view on the last passed level. The static fields
 * groupNumber and isPlayerSwtich keep their values when the scene reloads, so group-switch buttons
 * can change them before reloading the same scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_GameLevelSelectUI : MonoBehaviour {

	public UI_GameLevelIcon levelIcon;
	public GameObject gameLevelRoot;
	public GameLevelManger levelManger;
	public UIEventListener addEnergyButton;
	public UIEventListener addGoldButton;
	public UIEventListener addDiamondButton;
	public UIEventListener nextGroupButton;
	public UIEventListener backGroupButton;
	[Header("最上层侧边栏")]
	public UIEventListener inviteButton;
	public UIEventListener shareButton;
	public UIEventListener storeButton;
	public UIEventListener soundButton;
	public UIEventListener musicButton;
	

	[SerializeField]
	public GameLevelMapData[] gameLevelMapData;
	public LineRenderer lineRenderer;

	/// <summary>
	/// Vertical distance between groups. Group i is shifted up by i * groupDistance, so group 2
	/// starts at 4320.
	/// </summary>
	public  float groupDistance = 2160f;
	public UILabel energyStatusLabel;
	public UILabel energyNumberLabel;
	public UILabel goldLabel;
	public UILabel diamondLabel;
	public UILabel groupNameLabel;

	public Transform sky;
	public Transform playerIcon;


	/// <summary>
	/// Per-group map asset slot. Only element 0 is read when building groups, and the array length
	/// limits how far the next button can go.
	/// </summary>
	[System.Serializable]
	public class GameLevelMapData
	{
		public UI_GameLevelLineInfo lineInfo;
		public UI_GameLevel_MapBackground background;
		public int groundID;
	}

	private Transform curNoteOpenLevelIcon;
	private Transform curOpenLevelIcon;
	private bool isShow;

	private int passLevelNumber; 		//玩家通过的关卡的ID；

	/// <summary>
	/// Static, so it survives the reload started by the group buttons. When it is true, Start skips
	/// recomputing groupNumber and keeps the value the button set.
	/// </summary>
	private static bool isPlayerSwtich;
	
	//=============================//
	public GameObject mapRoot;
	private UIScrollView scrollView;
	private UIPanel uiPanel;

	private static int groupNumber = 0;	//显示的组编号；

	private UI_GameLevelIcon passGameLevelIcon;
	//关卡列表；
	private List<UI_GameLevelIcon> levelIconList = new List<UI_GameLevelIcon>();
	//显示的列表；
	private List<UI_GameLevelIcon> showLevelIconList = new List<UI_GameLevelIcon>();
	//所有的线段中间点列表
	private List<Vector3> lineRenderPositions = new List<Vector3>();

	void Start()
	{
		ADManger.Show();

		AudionManger.inter.Play("04 - Sun Will Shine - Loop",true);
		TimeManger.inter.Init();
		// On a fresh entry, every level of every group is scanned. Each passed level overwrites
		// the result, so groupNumber ends as the last group in iteration order that holds a passed
		// level.
		if(!isPlayerSwtich)
		{
			for(int i = 0 ; i < levelManger.groupCount ; ++i)
			{
				for(int j = 0 ; j < levelManger.GetGroup(i).levelCount ; ++j)
				{
					if(levelManger.GetGroup(i).GetLevel(j).isPass)
					{
						groupNumber = i;
						passLevelNumber = levelManger.GetGroup(i).GetLevel(j).levelID;
					}
				}
			}
		}


		nextGroupButton.onClick += nextGroupButton_OnClick;
		backGroupButton.onClick += backGroupButton_OnClick;
		//=================================//
		addEnergyButton.onClick +=  addEnergyButton_OnClick;
		addDiamondButton.onClick +=  addDiamondButton_OnClick;
		addGoldButton.onClick +=  addGoldButton_OnClick;
		inviteButton.onClick +=  inviteButton_OnClick;
		shareButton.onClick +=  shareButton_OnClick;
		storeButton.onClick +=  storeButton_OnClick;
		musicButton.onClick +=  musicButton_OnClick;
		soundButton.onClick +=  soundButton_OnClick;
		//=====================================================//
		uiPanel = gameLevelRoot.GetComponent<UIPanel>();
		scrollView = gameLevelRoot.GetComponent<UIScrollView>();
		scrollView.onDragStarted += OnDragStarted;
		scrollView.onDragFinished += OnDragFinished;
		scrollView.onMomentumMove += OnMomentumMove;

		showMusicButton();
		ShowSoundButton();
	}

	void Update()
	{
		// The map is built on the first Update rather than in Start, so it is built only once,
		// after Start has run.
		if(isShow == false )
		{
			ShowCurGameLevels();
			isShow = true;
		}

		//UI信息
		energyNumberLabel.text = PlayerDataManger.inter.energy.ToString();
		goldLabel.text = PlayerDataManger.inter.gold.ToString();
		diamondLabel.text = PlayerDataManger.inter.diamond.ToString();
		//能量时间；
		if(PlayerDataManger.inter.energy >= PlayerDataManger.maxEnergy)
		{
			energyStatusLabel.text = "FULL";
		}else{
			// Remaining time until the next energy point is the refill interval minus the time
			// elapsed since the last refill, formatted for display.
			energyStatusLabel.text = Cyvotor_GameTool.TimeString(PlayerDataManger.getEnergyTime -TimeManger.inter.getLastEnergyTimeSpace);
		}
	}

	void OnDragStarted()
	{
	}
	void OnDragFinished()
	{
	}

	/// <summary>
	/// Icons within 2000 units of the panel's clip offset stay active and all others are hidden.
	/// Only momentum moves trigger this, since the drag start and finish handlers are empty.
	/// </summary>
	void OnMomentumMove()
	{

		foreach(UI_GameLevelIcon gameIcon in levelIconList)
		{
			float distance  = Vector3.Distance(gameIcon.transform.localPosition, uiPanel.clipOffset);
			if(Mathf.Abs(distance) < 2000f )
			{
				gameIcon.gameObject.SetActive(true);
			}else
			{
				gameIcon.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// 初始化地图信息
	/// </summary>
	void ShowCurGameLevels()
	{
		//首页画出所有已经解锁的地图信息
		lineRenderPositions.Clear();
		// The outer loop index becomes the group number passed to ShowGroupLevels, so a group's
		// height comes from its index even if earlier groups are skipped.
		for(int i = 0 ; i < levelManger.groupCount ; ++i )
		{
			GameLevelGroup group = levelManger.GetGroup(i);
			if(group.isInGame)
			{	
				ShowGroupLevels(group,i);
			}
		}
		//曲线
		Vector3[] linePoints = lineRenderPositions.ToArray();
		float pathLength = iTween.PathLength(linePoints);
		// About one vertex every 0.03 units of path. For example, a path 3 units long gives 100
		// vertices.
		int vertexCount = (int)(pathLength / 0.03f);
		float u = 0f;
		lineRenderer.SetVertexCount(vertexCount);
		for(int i = 0 ; i < vertexCount ; ++i)
		{
			// u spreads the vertices evenly from 0 to 1 along the path. The guard keeps a single
			// vertex at u = 0 instead of dividing by zero.
			u = vertexCount>1 ? i * 1.0f/(vertexCount-1) :0f ;
			// The path points are world positions, so each one is converted back into the line
			// renderer's local space before SetPosition.
			Vector3 p1 = lineRenderer.transform.InverseTransformPoint(iTween.PointOnPath(linePoints,u));
			lineRenderer.SetPosition(i,p1);
		}
		// Scaling the texture's x-tiling by twice the path length keeps the texture density the
		// same however long the line gets.
		lineRenderer.material.mainTextureScale = new Vector2(pathLength * 2f,1);

		if(curNoteOpenLevelIcon != null)
		{
			UICenterOnChild uiCenterOnChild = gameLevelRoot.GetComponent<UICenterOnChild>();
			uiCenterOnChild.CenterOn(curNoteOpenLevelIcon);
			// The centring component is switched off right after the single CenterOn call so that
			// it does not keep snapping the view while the player scrolls.
			uiCenterOnChild.enabled = false;
			playerIcon.localPosition = curNoteOpenLevelIcon.localPosition;
		}
	}
	/// <summary>
	/// The groupNumber parameter is the loop index from ShowCurGameLevels, not the static field of
	/// the same name.
	/// </summary>
	void ShowGroupLevels(GameLevelGroup levelGroup,int groupNumber)
	{
		GameLevelGroup group = levelGroup;
		//设置组的位置信息
		float groupPos = groupNumber * groupDistance;
		//画线段
		UI_GameLevelLineInfo gameLevelLineInfo = gameLevelMapData[0].lineInfo;
		UI_GameLevel_MapBackground background = null;
		// Group 0 uses the background already in the scene. Later groups get a clone placed at
		// their height with the template's scale.
		if(groupNumber > 0)
		{
			GameObject newBackgrond = NGUITools.AddChild(mapRoot,gameLevelMapData[0].background.gameObject);
			newBackgrond.transform.localPosition = new Vector3(0,groupPos,0);
			newBackgrond.transform.localScale = gameLevelMapData[0].background.transform.localScale;
			background = newBackgrond.GetComponent<UI_GameLevel_MapBackground>();

		}else
		{
			background = gameLevelMapData[0].background.GetComponent<UI_GameLevel_MapBackground>();
		}
		// Depth rises with group index, so a later group's background draws above earlier ones.
		background.depth = groupNumber+1;


		//sky
		sky.localPosition = new Vector3(0,groupPos+580f,0);
		// Only the y of this world point is used. It lifts each template point by the group's
		// world-space height before it is added to the shared path list.
		Vector3 worldPos = lineRenderer.transform.TransformPoint(new Vector3(0,groupPos,0));
		for(int i = 0 ; i < gameLevelLineInfo.linePoints.Count ; ++i)
		{
			Vector3 curPoint = gameLevelLineInfo.linePoints[i];
			lineRenderPositions.Add(new Vector3(curPoint.x,curPoint.y + worldPos.y,curPoint.z));
		}

		Vector3[] linePoints = gameLevelLineInfo.linePoints.ToArray();

		for(int j = 0 ; j < group.levelCount ; ++j)
		{
			
			//从第一关开始建立icon图标；
			GameLevel gameLevel = group.GetLevel(j);
			GameObject obj = null;

			obj = NGUITools.AddChild(gameLevelRoot,levelIcon.gameObject);
			levelIconList.Add(obj.GetComponent<UI_GameLevelIcon>());
			
			UI_GameLevelIcon newLevelIcon = obj.GetComponent<UI_GameLevelIcon>();
			newLevelIcon.SetLevel(gameLevel);
			//添加事件监听器；
			newLevelIcon.GetComponent<UIEventListener>().onClick += levelIcon_OnClick;
			
			
			//位置信息；
			float u = (group.levelCount>1) ? j*1.0f / (group.levelCount -1) : 0f;
			// Icons are spaced evenly along the template path. For example, the third of five
			// levels gets u = 2/4 = 0.5, the path midpoint.
			obj.transform.position = iTween.PointOnPath(linePoints,u);;
			Vector3 position = obj.transform.localPosition;
			// The world position is set first, then the group offset is added in local space,
			// which moves the icon into its group's band.
			obj.transform.localPosition = new Vector3(position.x,position.y + groupPos,position.z);

			//最大解锁的关卡；
			if(gameLevel.isPass) 
			{
				// Later passed levels overwrite this, so after all groups are built it refers to
				// the last passed icon.
				curNoteOpenLevelIcon = obj.transform;
				curOpenLevelIcon = curNoteOpenLevelIcon;
			}
		}
		//判断是否关闭,关闭就锁住地图背景；
		if(group.isOpen)
		{
			background.Open();
		}else{
			background.Close();
		}
	}

	//隐藏关卡；
	void HideLevelIcon(int inex)
	{
		for(int i = inex ; i < levelIconList.Count ; ++i)
		{
			levelIconList[i].gameObject.SetActive(false);
		}
	}

	//事件函数，对自己绑定的go，如on_click,on_press,on_hover,on_draw;
	/// <summary>
	/// 显示关卡的信息；
	/// </summary>
	/// <param name="go">Go.</param>
	void levelIcon_OnClick(GameObject go)
	{
		UI_GameLevelIcon clickedIcon = go.GetComponent<UI_GameLevelIcon>();
		// In the editor, any icon opens the target UI. In builds, only passed levels open it.
		if(Application.isEditor)
		{
			UI_GameLevelTargetUI.Show(go.GetComponent<UI_GameLevelIcon>().getGameLevel);
			return;
		}

		if(clickedIcon.getGameLevel.isPass)	//如果解锁了，就展示关卡目标界面；
		{
			UI_GameLevelTargetUI.Show(go.GetComponent<UI_GameLevelIcon>().getGameLevel);
		}
	}


	void nextGroupButton_OnClick(GameObject go)
	{
		// Advancing needs both another group in the level manager and a matching map data slot.
		// The scene is then reloaded, and isPlayerSwtich keeps the new groupNumber.
		if(groupNumber < levelManger.groupCount-1 && groupNumber < gameLevelMapData.Length-1)
		{
			groupNumber++;
			UI_LoadingUI.LoadLevel(Application.loadedLevelName);
			isPlayerSwtich = true;
		}
	}
	void backGroupButton_OnClick(GameObject go)
	{
		if(groupNumber > 0)
		{
			groupNumber--;
			UI_LoadingUI.LoadLevel(Application.loadedLevelName);
			isPlayerSwtich = true;
		}
	}
	void addEnergyButton_OnClick(GameObject go)
	{
		// The energy page opens only when energy is not full. The other store buttons always open
		// their page.
		if(!PlayerDataManger.inter.isFullEnergy)
		{
			UI_StoreUI.ShowPage(UI_StoreUI.StorePage.EnergyPage);
			UI_StoreUI.Show();
		}

	}
	void addGoldButton_OnClick(GameObject go)
	{
		UI_StoreUI.ShowPage(UI_StoreUI.StorePage.GoldPage);
		UI_StoreUI.Show();

	}
	void addDiamondButton_OnClick(GameObject go)
	{
		UI_StoreUI.ShowPage(UI_StoreUI.StorePage.DiamaondPage);
		UI_StoreUI.Show();

	}

   void inviteButton_OnClick(GameObject go)
   {
		UI_FriendsUI.Show();
   }

   void shareButton_OnClick(GameObject go)
   {
		FacebookManger.inter.DefulShare();
   }

   void storeButton_OnClick(GameObject go)
   {
		UI_StoreUI.ShowPage(UI_StoreUI.StorePage.PropsPage);
		UI_StoreUI.Show();
   }

   void musicButton_OnClick(GameObject go)
   {
		// Toggles the global music flag, then refreshes the icon. showMusicButton reads the flag,
		// so the toggle must come first.
		AudionManger.musiceOff = !AudionManger.musiceOff;
		showMusicButton();
   }
   void soundButton_OnClick(GameObject go)
   {
		AudionManger.soundOff = !AudionManger.soundOff;
		ShowSoundButton();
   }


	void showMusicButton()
	{
		// Expects a child object named "Sprite" holding a UISprite under the button.
		UISprite m = musicButton.transform.FindChild("Sprite").GetComponent<UISprite>();

		if(AudionManger.musiceOff)
		{

			m.spriteName = "ic_w_fx_off";

		}else
		{
			m.spriteName = "ic_w_fx_on";
		}
	}
	void ShowSoundButton()
	{
		UISprite m = soundButton.transform.FindChild("Sprite").GetComponent<UISprite>();
		
		if(AudionManger.soundOff)
		{
			
			m.spriteName = "ic_w_sound_off";
			
		}else
		{
			m.spriteName = "ic_w_sound_on";
		}
	}


}
