/*
 * Drives the in-game HUD for the current level, reading level settings from
 * GameManger.getGameLevel and live progress from GameManger.gamingData. Awake registers the
 * singleton and hides the panel, and Start wires the buttons and game events, sets up the optional
 * hidden-map and ITN widgets, and publishes several HUD transforms into gamingData. Update polls
 * until the game status first becomes Gaming, then starts the ShowTargetUI coroutine once and
 * shows the panel. From then on, every frame it refreshes the target, step, score, star, combo and
 * hidden-map displays from the shared game data, so none of these labels are event-driven.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 界面UI统一管理
/// </summary>
public class GameUI : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so other scripts can only read inter once this object has awoken.
    /// </summary>
    private static GameUI _inter;
    public static GameUI inter
    {
        get
        {
            return _inter;
        }
    }

    public Transform itemUI;

    public UILabel stepLabel;
    public UIEventListener pauseButton;
    public UIEventListener solveButton;

    public UISlider scoreBar;
    public UISprite[] scoreStar;
	public UILabel scoreLabel;

    public GameObject hitUI;
    public UILabel hitLabel;
    public AudioClip[] hitAudios;

    /// <summary>
    /// Last combo count shown; starting at -1 makes the first Update always apply the current combo
    /// state.
    /// </summary>
    private int curHit = -1;

    public UI_GameUI_TargetItemUI assetTargetItemUI;
    public UI_GameUI_PopItemTotalUI popItemTotalUI;
    public UIGrid targetItemUIGrid;
    public UI_GameUI_ScoreTargetUI scoreTargetUI;

    /// <summary>
    /// Filled slot by slot by ShowTargetUI for PopItem and Letter levels, so entries stay null
    /// until their widget has spawned.
    /// </summary>
    private UI_GameUI_TargetItemUI[] targetItemUI;

    /// <summary>
    /// Only created in Start when the level has hidden lattices; Update and OnGameStatusChange
    /// treat null as "no hidden map".
    /// </summary>
    private UI_GameUI_TargetItemUI hideMapNeedItemUI;

    public UI_GameUI_TargetItemUI ITNItemUI;
    public Transform replacedItemPos;

    public UI_GameUI_LetterUI letterUI;

	// Use this for initialization

    void Awake()
    {
        _inter = this;

        uiPanel = GetComponent<UIPanel>();
        // The panel stays hidden until Update sees the Gaming status for the first time.
        uiPanel.enabled = false;
    }
     
	void Start () {
        letterUI.Show(GameManger.getGameLevel.levelTargetLetter);

        // The ad banner is hidden on boards with 7 or more rows and shown otherwise.
        if (GameManger.getGameLevel.yCount >= 7)
        {
            ADManger.Hide();
        }
        else
        {
            ADManger.Show();
        }

        AudionManger.inter.Play("Jewels Everywhere", true);

        pauseButton.onClick += paushButton_OnClick;
        solveButton.onClick += solveButton_OnClick;

        if (GameManger.getGameLevel == null)
            return;

        GameManger.inter.onGameStatusChange += OnGameStatusChange;
        GameManger.inter.onLetterItemDie += OnGetLetter;

        for (int i = 0; i < scoreStar.Length; i++)
        {
            if (GameManger.gamingData != null)
            {
                scoreStar[i].spriteName = "star_silver";
            }

        }

        // The hidden-map counter widget is cloned from the target-item template as a direct child
        // of this HUD, so Update can position it freely over the board.
        if (GameManger.getGameLevel.haveHideLattice && hideMapNeedItemUI == null && GameManger.inter.isShowHideMap == false)
        {
            GameObject hideMapNeedItemUIObj = NGUITools.AddChild(this.gameObject, assetTargetItemUI.gameObject);
            hideMapNeedItemUI = hideMapNeedItemUIObj.GetComponent<UI_GameUI_TargetItemUI>();
            hideMapNeedItemUI.SetTargetIcon(GameManger.getGameLevel.hideMapSetting.needItem.GetUIShowTexture());

            GameManger.gamingData.hideMapeTargetUIPos = hideMapNeedItemUI.transform;
        }

        if (GameManger.getGameLevel.haveITNItem)
        {
            ITNItemUI.gameObject.SetActive(true);
            ITNItemUI.SetTargetIcon(GameManger.getGameLevel.itemITNSetting.targetItem.GetUIShowTexture());

            GameManger.gamingData.ITNTargetUIPos = ITNItemUI.transform;
        }
        else
        {
            ITNItemUI.gameObject.SetActive(false);
        }

        // These transforms are stored in the shared gaming data so that other code can read the
        // HUD positions for the step label and replaced items.
        GameManger.gamingData.replacedItemsTransform = replacedItemPos;
        GameManger.gamingData.stepUITransform = stepLabel.transform;

        // The level ID is sent plus one, so level index 0 is logged as 1.
        UMengManger.sendLevelLog(GameManger.getGameLevel.levelID + 1, 0);
	}


    /// <summary>
    /// Builds the goal display that matches the level's pass type. For PopItem and Letter levels,
    /// one target widget is spawned every 0.3 seconds. Unity runs a coroutine synchronously up to
    /// its first yield, so targetItemUI is allocated before Update ever loops over it.
    /// </summary>
    IEnumerator ShowTargetUI()
    {
        switch (GameManger.getGameLevel.passType)
        {
            case GameLevelPassType.Score:
            case GameLevelPassType.ScoreAndStepRunOut:
                popItemTotalUI.gameObject.SetActive(false);
                scoreTargetUI.gameObject.SetActive(true);

                scoreTargetUI.SetTargetLabel(GameManger.gamingData.getTargetScore);
                break;

            case GameLevelPassType.PopItem:
            case GameLevelPassType.Letter:
                if (GameManger.gamingData.targetCount > 0)
                {
                
					popItemTotalUI.gameObject.SetActive(false);
					scoreTargetUI.gameObject.SetActive(false);

					targetItemUI = new UI_GameUI_TargetItemUI[GameManger.gamingData.targetCount];

					// The grid is shifted left by 70 units for each target after the first, for
					// example 3 targets give startX = -140.
					float startX = -(GameManger.gamingData.targetCount - 1) * 70;
					targetItemUIGrid.transform.localPosition = new Vector3(startX, 0, 0);

					for(int i=0; i<GameManger.gamingData.targetCount; i++)
					{
						yield return new WaitForSeconds(0.3f);
						GameObject thisItemUI = NGUITools.AddChild(targetItemUIGrid.gameObject, assetTargetItemUI.gameObject);
						targetItemUI[i] = thisItemUI.GetComponent<UI_GameUI_TargetItemUI>();

						targetItemUI[i].SetTargetIcon(GameManger.gamingData.GetTargetItemTexture(i));
						targetItemUI[i].SetLabel(GameManger.gamingData.GetTargetItemString(i));

						targetItemUI[i].SpawnShow();

						// Each target item is linked to its widget's transform in gamingData, and
						// Update later removes that link once the target is complete.
						GameManger.gamingData.SetItemGetTransform(GameManger.gamingData.GetGamingLevelTarget(i).targetItem,thisItemUI.transform);

						targetItemUIGrid.Reposition();
					}

                    // The solve button's collider is turned off while item targets exist. For
                    // Letter levels, Update then switches it each frame from IsMeetGetItem.
                    solveButton.GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    solveButton.GetComponent<BoxCollider>().enabled = true;
                }

                break;

            case GameLevelPassType.PopItemTotal:
                popItemTotalUI.gameObject.SetActive(true);
                scoreTargetUI.gameObject.SetActive(false);

                Texture2D[] itemIcons = GameManger.gamingData.GetTargetItemTextures();
                popItemTotalUI.SetItemIcon(itemIcons);

                // For PopItemTotal, every target shares the single total widget as its UI
                // transform.
                for (int i = 0; i < GameManger.gamingData.targetCount; i++)
                {
                    GameManger.gamingData.GetGamingLevelTarget(i).uiTransform = popItemTotalUI.transform;
                }
                break;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (GameManger.getGameLevel == null)
            return;

        // This runs only once, because isStarted keeps the coroutine from being started again on
        // later frames.
        if (GameManger.inter.gameStatus == GameStatus.Gaming && !isStarted)
        {
            StartCoroutine(ShowTargetUI());

            uiPanel.enabled = true;

            isStarted = true;
        }

        // Nothing below runs before the game first enters Gaming, which also ensures targetItemUI
        // has been allocated.
        if (!isStarted)
        {
            return;
        }

        //判断目标及目标显示
		switch(GameManger.getGameLevel.passType)
		{
		    case GameLevelPassType.Score:
            case GameLevelPassType.ScoreAndStepRunOut:
                    scoreTargetUI.SetCurScoreLabel(GameManger.gamingData.getGameScore);

                    scoreTargetUI.SetScoreBarValue((GameManger.gamingData.getGameScore * 1f)/GameManger.gamingData.getTargetScore);
				break;


			case GameLevelPassType.PopItem:
            case GameLevelPassType.Letter:
				
				// The entries are null-checked because widgets are still spawning 0.3 seconds
				// apart during the first frames.
				if (GameManger.getGameLevel.levelTargetCount > 0)
				{
					//刷新物品目标
					for(int i=0; i<targetItemUI.Length; i++)
					{
						UI_GameUI_TargetItemUI item = targetItemUI[i];

						if(item != null)
						{
							//设置目标剩余个数
							item.SetLabel(GameManger.gamingData.GetTargetItemSurplusString(i));
							
							// isShowCompose keeps TargetCompose and the transform removal from
							// repeating on later frames for a finished target.
							if(GameManger.gamingData.GetTargetItemCompose(i) == true && item.isShowCompose == false)
							{
								//目标完成
								item.TargetCompose();

                                GameManger.gamingData.RemoveItemGetTransform(GameManger.gamingData.GetGamingLevelTarget(i).targetItem);
                            }					
						}			
					}
				}

				if(GameManger.getGameLevel.passType == GameLevelPassType.Letter)
				{

					if(GameManger.gamingData.IsMeetGetItem)
					{
						solveButton.GetComponent<BoxCollider>().enabled = true;
					}
					else
					{
						solveButton.GetComponent<BoxCollider>().enabled = false;
					}
				}

                
				break;


            case GameLevelPassType.PopItemTotal:
                //刷新物品目标, 总称的
                string totalValueStr = GameManger.gamingData.getCurItemTotal + "/" + GameManger.gamingData.getNeedItemTotal;
                // The ratio fills the total bar, for example 12 collected of 40 needed gives 0.3.
                float totalValueFloat = (GameManger.gamingData.getCurItemTotal * 1f) / (GameManger.gamingData.getNeedItemTotal);

                popItemTotalUI.SetTotalValue(totalValueStr, totalValueFloat);

                break;
		}

        stepLabel.text = GameManger.gamingData.getGameStep.ToString();
        scoreLabel.text = "SCORE:" + GameManger.gamingData.getGameScore.ToString();
        //得分设置
        switch (GameManger.gamingData.getCurLevelStar)
        {
            // The bar is split into segments of 0 to 0.3 for no star, 0.3 to 0.7 for one star and
            // 0.7 to 1 for two stars. For example, with starScores {1000, 2000, 3000} and a score
            // of 1500 at one star, the value is 0.4 * (500 / 1000) + 0.3 = 0.5.
            case 0:
                scoreBar.value = 0.3f * (GameManger.gamingData.getGameScore * 1f / GameManger.getGameLevel.starScores[0]);
                break;
            case 1:
                scoreBar.value = 0.4f * ((GameManger.gamingData.getGameScore - GameManger.getGameLevel.starScores[0]) * 1f / (GameManger.getGameLevel.starScores[1] - GameManger.getGameLevel.starScores[0])) + 0.3f;
                scoreStar[0].spriteName = "star_gold";
                break;
            case 2:
                scoreBar.value = 0.3f * ((GameManger.gamingData.getGameScore - GameManger.getGameLevel.starScores[1]) * 1f / (GameManger.getGameLevel.starScores[2] - GameManger.getGameLevel.starScores[1])) + 0.7f;
                scoreStar[0].spriteName = "star_gold";
                scoreStar[1].spriteName = "star_gold";
                break;
            case 3:
                scoreBar.value = 1;
                scoreStar[0].spriteName = "star_gold";
                scoreStar[1].spriteName = "star_gold";
                scoreStar[2].spriteName = "star_gold";
                break;
        }
        // The combo display is only touched when the combo count changes, so the tween and sound
        // play once per new combo value.
        if (curHit != GameManger.inter.getComboCount)
        {
            curHit = GameManger.inter.getComboCount;
            if (curHit > 1)
            {
                hitUI.SetActive(true);
                hitLabel.text = curHit.ToString();
                hitLabel.GetComponent<TweenScale>().ResetToPlay();
                if (hitAudios.Length > 0)
                {
                    // A combo of 2 plays hitAudios[0], and higher combos go up the array, clamping
                    // to the last clip. For example, with 3 clips a combo of 6 plays hitAudios[2].
                    if (curHit - 2 < hitAudios.Length)
                        AudionManger.inter.Play(hitAudios[curHit - 2], false);
                    else
                        AudionManger.inter.Play(hitAudios[hitAudios.Length - 1], false);
                }
            }
            else
            {
                if (hitUI.activeSelf)
                {
                    hitUI.SetActive(false);
                }
            }
        }

       // Until the hidden lattice is revealed, the counter shows items destroyed over items needed
       // and follows the board's hidden-lattice center, offset by itemUI's local position.
       if (hideMapNeedItemUI != null && isShowHideMap == false)
        {
            hideMapNeedItemUI.SetLabel(GameManger.gamingData.GetItemDieCount(GameManger.getGameLevel.hideMapSetting.needItem) + "/" + GameManger.getGameLevel.hideMapSetting.needCount);

            hideMapNeedItemUI.transform.localPosition = GameManger.inter.getHideLatticesCenterPos + itemUI.localPosition;
        }

        if (GameManger.getGameLevel.haveITNItem)
        {
            ITNItemUI.SetLabel(GameManger.inter.getITNItemString);
        }

        // Escape only opens the pause UI when it is not already showing.
        if (Input.GetKeyDown(KeyCode.Escape) && !UI_PauseUI.inter.gameObject.activeSelf)
        {
            UI_PauseUI.Show();
        }
	}
    void paushButton_OnClick(GameObject go)
    {
        // Pausing from the button is ignored in any status other than Gaming.
        if (GameManger.inter.gameStatus == GameStatus.Gaming)
        {
            UI_PauseUI.Show();
        }
    }

    void solveButton_OnClick(GameObject go)
    {
        UI_Solv_LetterUI.inter.Show();
    }

    void OnGameStatusChange(GameStatus changeStatus)
    {
        switch (changeStatus)
        {
            // The reveal stops the counter from tracking in Update, and the next DropItem status
            // hides the counter entirely.
            case GameStatus.ShowHideLattice:
                isShowHideMap = true;

                showHideMapTime = Time.time;

                break;
            case GameStatus.DropItem:
                if(hideMapNeedItemUI != null && isShowHideMap == true)
                {
                    hideMapNeedItemUI.gameObject.SetActive(false);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// This handler is subscribed to GameManger's onLetterItemDie in Start and forwards straight to
    /// the letter panel.
    /// </summary>
    public void OnGetLetter(Transform itemUI, string letter, bool isGet)
    {
        letterUI.ShowGetLetterUI(itemUI, letter, isGet);
    }

    private UIPanel uiPanel;

    private bool isStarted = false;

    private bool isShowHideMap = false;
    private float showHideMapTime;
}
