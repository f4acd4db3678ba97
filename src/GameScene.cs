/*
 * Builds the whole Game scene in code, with no scene file. Build makes the GameManger root and
 * loads its settings, level and item data from Resources. It then adds the item camera and the UI
 * root, and builds the board, the HUD and each screen under that root. The order of steps matters:
 * the board container and the shared target icon must exist before the HUD and the target card are
 * wired to them. Last, it hands ShowBoard to Player.onShow and opens the scene.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// 游戏场景：棋盘、相机、游戏界面和各个弹出界面。
/// Scene "Game": the board manager, its camera and board container, the HUD and every screen of a level.
/// </summary>
public static class GameScene
{
	public static void Build()
	{
		// The manager is created first so that every later step can fill in its fields.
		GameManger gm = SceneBuilder.Root("GameManger").AddComponent<GameManger>();
		// GameSettings is instantiated, and the four settings components are all read from that
		// one scene copy.
		GameObject settings = (GameObject)Object.Instantiate(Resources.Load("GameSettings", typeof(GameObject)));
		gm.popComposeSetting = settings.GetComponent<POPComposeSetting>();
		gm.linePopSetting = settings.GetComponent<LinePopSetting>();
		gm.gameSoundSetting = settings.GetComponent<GameSoundSetting>();
		gm.gameEffectSetting = settings.GetComponent<GameEffectSetting>();
		// Unlike the settings, the level and item managers are read straight from the loaded
		// prefab assets and are not instantiated.
		gm.gameLevelManger = ((GameObject)Resources.Load("GameLevelManger", typeof(GameObject))).GetComponent<GameLevelManger>();
		gm.itemManger = ((GameObject)Resources.Load("ItemManger", typeof(GameObject))).GetComponent<ItemManger>();

		GameObject camera = SceneBuilder.Root("ItemCamera");
		// A Unity camera looks along +z by default, so at z -100 it faces the board near z 0.
		camera.transform.localPosition = new Vector3(0, 0, -100);
		gm.itemCamera = camera.AddComponent<Camera>();
		camera.AddComponent<ItemCamera>();

		GameObject ui = SceneBuilder.Root("UI Root");
		// Board must run before HUD, because HUD reads gm.itemGameUI, which Board creates.
		Board(gm, ui);
		// This one icon is shared: HUD stores it as GameUI.assetTargetItemUI and LevelTarget gives
		// it to the target card.
		UI_GameUI_TargetItemUI targetItem = TargetItem(SceneBuilder.Prefab("TargetItemUI"));
		HUD(ui, gm.itemGameUI.transform, targetItem);

		UI_GameUIManger manger = SceneBuilder.Add<UI_GameUIManger>(ui, "UI_GameUIManger");
		manger.RearrangeItemUI = SceneBuilder.Child(manger.gameObject, "RearrangeItemUI");
		TweenScale shuffle = SceneBuilder.Tween<TweenScale>(manger.RearrangeItemUI);
		shuffle.from = Vector3.zero;
		shuffle.duration = 1.5f;
		// With the hold curve over 1.5 s, the banner grows in by 0.375 s, stays until 1.125 s,
		// then shrinks back to zero.
		shuffle.animationCurve = InHoldOut();
		SceneBuilder.Add<UILabel>(manger.RearrangeItemUI, "RearrangeLabel").text = "No more moves: shuffling";

		LevelTarget(ui, targetItem);
		SceneBuilder.Add<UI_GameTipsUI>(ui, "UI_GameTipsUI").itemUI = gm.itemGameUI.transform;

		GameObject diamondTip = SceneBuilder.Child(ui, "UI_DiamondLevelTipUI");
		TweenPosition tipTween = SceneBuilder.Tween<TweenPosition>(diamondTip);
		// The tip moves to 2000 units up over 0.5 s, which takes it off the top.
		tipTween.to = new Vector3(0, 2000, 0);
		tipTween.duration = 0.5f;
		SceneBuilder.Add<UILabel>(diamondTip, "tipLabel", 0, 560).text = "Drag across 3 or more equal jewels";
		diamondTip.AddComponent<UI_DiamondLevelTipUI>().okButton = SceneBuilder.Button(diamondTip, "okButton", 0, 400);

		PopProps(SceneBuilder.Child(ui, "BottomAnchor", 0, -960));
		SolveLetters(ui);
		Pause(ui);
		AddStep(ui);
		GameOver(ui);

		GameObject completed = SceneBuilder.Child(ui, "UI_LevelCompletedTipUI");
		// The completed tip uses the same 2 s slide as the target card.
		SlideInAndOut(SceneBuilder.Tween<TweenPosition>(completed));
		SceneBuilder.Add<UILabel>(completed, "tipLabel").text = "Level Completed!";
		completed.AddComponent<UI_LevelCompletedTipUI>();

		LevelPass(ui);
		LevelScene.Store(ui);
		ReplacedItems(SceneBuilder.Child(ui, "RightAnchor", 540, 0));

		Effect_LineEffect lineEffect = SceneBuilder.Add<Effect_LineEffect>(ui, "Effect_LineEffect");
		lineEffect.lineObject = SceneBuilder.Add<Effect_LineObject>(lineEffect.gameObject, "lineObject");
		lineEffect.lineObject.line = lineEffect.lineObject.gameObject.AddComponent<LineRenderer>();
		// Two vertices give the line renderer a single segment.
		lineEffect.lineObject.line.SetVertexCount(2);
		SceneBuilder.Fill(lineEffect.lineObject);

		FllowLineParticles particles = SceneBuilder.Add<FllowLineParticles>(ui, "FllowLineParticles");
		particles.particleNote = SceneBuilder.Add<ParticleSystem>(particles.gameObject, "particleNote").transform;
		particles.spawnClip = Resources.Load<AudioClip>("FllowLineSpawn");

		SceneBuilder.Loading(ui);
		// The hook is set before SceneBuilder.Open, which is the last step.
		Player.onShow = ShowBoard;
		SceneBuilder.Open();
	}

	/// <summary>
	/// 棋盘容器：地板、物品、连线和分数飘字共用一个本地坐标系 (x*128, y*128)。
	/// </summary>
	static void Board(GameManger gm, GameObject ui)
	{
		gm.itemGameUI = SceneBuilder.Child(ui, "itemGameUI");
		// The container has both a UIPanel and an ItemPanel, and the ground, items, line UI and
		// score pop-ups all hang under it.
		gm.itemGameUI.AddComponent<UIPanel>();
		gm.itemGameUI.AddComponent<ItemPanel>();
		gm.groundRoot = SceneBuilder.Child(gm.itemGameUI, "groundRoot");
		gm.itemRoot = SceneBuilder.Child(gm.itemGameUI, "itemRoot");
		SceneBuilder.Add<UI_LineLatticesUI>(gm.itemGameUI, "UI_LineLatticesUI").uiAtlas = SceneBuilder.Prefab("GameAtlas").AddComponent<UIAtlas>();
		ScoreHUDRoot hud = SceneBuilder.Add<ScoreHUDRoot>(gm.itemGameUI, "ScoreHUDRoot");
		hud.scoreLabel = SceneBuilder.Add<UILabel>(hud.gameObject, "scoreLabel");
		// Each score pop-up label scales down from 1.5 times its size.
		SceneBuilder.Tween<TweenScale>(hud.scoreLabel.gameObject).from = Vector3.one * 1.5f;

		gm.ground = SceneBuilder.Prefab("Ground").AddComponent<Ground>();
		SceneBuilder.Fill(gm.ground);

		GameObject item = SceneBuilder.Prefab("Item");
		item.tag = "Item";
		// The 128 by 128 collider matches the 128 cell pitch, so the colliders of neighbouring
		// items touch without overlapping.
		item.AddComponent<BoxCollider>().size = new Vector3(128, 128, 1);
		item.AddComponent<Animation>();
		UI_ItemUI itemUI = item.AddComponent<UI_ItemUI>();
		// MoveFinished is bound by its name as a string, so renaming that method breaks the call
		// without a compile error.
		SceneBuilder.Tween<TweenPosition>(item).onFinished.Add(new EventDelegate(itemUI, "MoveFinished"));
		itemUI.uiTexture = SceneBuilder.Add<UITexture>(item, "uiTexture");
		itemUI.itemOutlineTexture = SceneBuilder.Add<UITexture>(item, "itemOutlineTexture");
		// The letter icon and label share the offset below the centre; the count label sits at the
		// upper right.
		itemUI.letterIcon = SceneBuilder.Add<UITexture>(item, "letterIcon", 0, -40);
		itemUI.letterLabel = SceneBuilder.Add<UILabel>(item, "letterLabel", 0, -40);
		itemUI.itemCountLabel = SceneBuilder.Add<UILabel>(item, "itemCountLabel", 40, 40);
		// The count label fades in from alpha 0.
		SceneBuilder.Tween<TweenAlpha>(itemUI.itemCountLabel.gameObject).from = 0;
		// Every clip here is an empty AnimationClip that has only a name and a length in seconds,
		// from 0.2 to 0.4.
		itemUI.staticClip = Clip("ItemStatic", 0.4f);
		itemUI.selectClicp = Clip("ItemSelect", 0.3f);
		itemUI.clickClip = Clip("ItemClick", 0.2f);
		itemUI.defulDeathClip = Clip("ItemDeath", 0.3f);
		itemUI.promptClip = Clip("ItemPrompt", 0.4f);
		itemUI.showClip = Clip("ItemShow", 0.3f);
		itemUI.startDropClip = Clip("ItemStartDrop", 0.2f);
		itemUI.endDropClip = Clip("ItemEndDrop", 0.2f);
		itemUI.switchClip = Clip("ItemSwitch", 0.2f);
		itemUI.spawnClip = Clip("ItemSpawn", 0.3f);
		itemUI.specialTriggerClip = Clip("ItemSpecialTrigger", 0.3f);
		itemUI.levelComposeClip = Clip("ItemLevelCompose", 0.4f);
		gm.itemUI = itemUI;
	}

	/// <summary>
	/// 游戏中的顶部界面：步数、分数、星星、目标、连击、字母谜题。
	/// </summary>
	static void HUD(GameObject ui, Transform board, UI_GameUI_TargetItemUI targetItem)
	{
		GameObject go = SceneBuilder.Child(ui, "GameUI");
		go.AddComponent<UIPanel>();
		GameUI game = go.AddComponent<GameUI>();
		// This is the board transform that Board made.
		game.itemUI = board;
		game.stepLabel = SceneBuilder.Add<UILabel>(go, "stepLabel", -400, 820);
		game.scoreLabel = SceneBuilder.Add<UILabel>(go, "scoreLabel", 0, 880);
		game.pauseButton = SceneBuilder.Button(go, "pauseButton", 420, 880);
		game.solveButton = SceneBuilder.Button(go, "solveButton", 420, 760);
		// The solve button starts with its collider off, so taps do not reach it until something
		// turns the collider back on.
		game.solveButton.GetComponent<BoxCollider>().enabled = false;
		game.scoreBar = SceneBuilder.Add<UISlider>(go, "scoreBar", 0, 800);
		game.scoreStar = new UISprite[3];
		for(int i = 0; i < 3; i ++)
			game.scoreStar[i] = SceneBuilder.Add<UISprite>(go, "scoreStar" + i, -120 + i * 120, 740);
		game.hitUI = SceneBuilder.Child(go, "hitUI", 380, 440);
		game.hitLabel = SceneBuilder.Add<UILabel>(game.hitUI, "hitLabel");
		SceneBuilder.Tween<TweenScale>(game.hitLabel.gameObject).from = Vector3.one * 2;
		// The combo sounds are kept in order, from Combo_1 at index 0 to Combo_3 at index 2.
		game.hitAudios = new AudioClip[] { Resources.Load<AudioClip>("Combo_1"), Resources.Load<AudioClip>("Combo_2"), Resources.Load<AudioClip>("Combo_3") };

		GameObject target = SceneBuilder.Child(go, "targetUI", 0, 640);
		game.targetItemUIGrid = SceneBuilder.Add<UIGrid>(target, "targetItemUIGrid");
		game.targetItemUIGrid.cellWidth = 140;
		game.popItemTotalUI = SceneBuilder.Add<UI_GameUI_PopItemTotalUI>(target, "popItemTotalUI");
		SceneBuilder.Fill(game.popItemTotalUI);
		game.popItemTotalUI.itemIconRoot.cellWidth = 140;
		game.scoreTargetUI = SceneBuilder.Add<UI_GameUI_ScoreTargetUI>(target, "scoreTargetUI");
		SceneBuilder.Fill(game.scoreTargetUI);
		// Both of these goal displays start inactive; the target item grid does not.
		game.popItemTotalUI.gameObject.SetActive(false);
		game.scoreTargetUI.gameObject.SetActive(false);
		game.assetTargetItemUI = targetItem;
		// The ITN icon is a separate TargetItem placed left of the goals, at x -400.
		game.ITNItemUI = TargetItem(SceneBuilder.Child(go, "ITNItemUI", -400, 640));
		game.replacedItemPos = SceneBuilder.Child(go, "replacedItemPos", 435, 245).transform;

		UI_GameUI_LetterUI letters = SceneBuilder.Add<UI_GameUI_LetterUI>(go, "letterUI", 0, 480);
		game.letterUI = letters;
		LevelScene.Letters(letters, 0);

		GameObject getLetter = SceneBuilder.Prefab("GetLetterUI");
		getLetter.AddComponent<Animation>().clip = Clip("GetLetterAnimation", 0.5f);
		letters.getLetterUI = getLetter.AddComponent<UI_GetLetter_LetterUI>();
		// The count badge sits at the lower right of the letter, at (50, -50).
		letters.getLetterUI.countUI = SceneBuilder.Child(getLetter, "countUI", 50, -50);
		letters.getLetterUI.countLabel = SceneBuilder.Add<UILabel>(letters.getLetterUI.countUI, "countLabel");
		letters.getLetterUI.getAudio = Resources.Load<AudioClip>("GetLetter");
		letters.getLetterUI.notAudio = Resources.Load<AudioClip>("NotLetter");
		SceneBuilder.Fill(letters.getLetterUI);

		GameObject effect = SceneBuilder.Prefab("GetLetterEffect");
		UI_GetLetter_GetLetterEffect letterEffect = effect.AddComponent<UI_GetLetter_GetLetterEffect>();
		letterEffect.tweenPosition = SceneBuilder.Tween<TweenPosition>(effect);
		letterEffect.tweenPosition.duration = 0.5f;
		letterEffect.letterLabel = SceneBuilder.Add<UILabel>(effect, "letterLabel");
		// The label's scale tween runs for 0.5 s, the same time as the effect's move.
		SceneBuilder.Tween<TweenScale>(letterEffect.letterLabel.gameObject).duration = 0.5f;
		letterEffect.getAudio = Resources.Load<AudioClip>("LetterShow");
		letters.getLetterUI.getLetterEffect = letterEffect;
	}

	/// <summary>
	/// 开局的目标卡：从上方滑入、停留、滑出；滑完即开始游戏。
	/// </summary>
	static void LevelTarget(GameObject ui, UI_GameUI_TargetItemUI targetItem)
	{
		GameObject go = SceneBuilder.Child(ui, "UI_GamingUI_GameLevelTargetUI");
		SlideInAndOut(SceneBuilder.Tween<TweenPosition>(go));
		UI_GamingUI_GameLevelTargetUI card = go.AddComponent<UI_GamingUI_GameLevelTargetUI>();
		card.scoreObj = SceneBuilder.Child(go, "scoreObj");
		card.targetScore = SceneBuilder.Add<UILabel>(card.scoreObj, "targetScore");
		card.itemObj = SceneBuilder.Child(go, "itemObj");
		card.itemGrid = SceneBuilder.Add<UIGrid>(card.itemObj, "itemGrid");
		// The card's cells are 168 wide, against 140 in the HUD's goal grid.
		card.itemGrid.cellWidth = 168;
		card.targetItemUI = targetItem;
		card.itemTotalObj = SceneBuilder.Child(go, "itemTotalObj");
		card.itemTotalGrid = SceneBuilder.Add<UIGrid>(card.itemTotalObj, "itemTotalGrid");
		card.itemTotalGrid.cellWidth = 168;
		card.itemTotalTarget = SceneBuilder.Add<UITexture>(card.itemTotalGrid.gameObject, "itemTotalTarget");
		card.itemTotalLabel = SceneBuilder.Add<UILabel>(card.itemTotalObj, "itemTotalLabel", 0, -150);
	}

	/// <summary>
	/// 道具栏（底部）：四个道具格、确认/取消栏和选择框。
	/// </summary>
	static void PopProps(GameObject bottom)
	{
		GameObject go = SceneBuilder.Child(bottom, "UI_PopPropUI");
		UI_PopPropUI props = go.AddComponent<UI_PopPropUI>();
		// This is the same asset that GameLevel.GetUsePropsData searches for a level's props.
		props.puzzlePopProps = Resources.Load<PuzzlePopProps>("PuzzlePopPropsSetting");
		props.propsObjectUI = SceneBuilder.Tween<TweenPosition>(SceneBuilder.Child(go, "propsObjectUI"));
		props.propsObjectUI.duration = 0.3f;
		props.propsUIGrid = SceneBuilder.Add<UIGrid>(props.propsObjectUI.gameObject, "propsUIGrid", -300, 100);
		// Only one slot, propObjectUI, is built here, under the grid.
		UIEventListener slot = SceneBuilder.Button(props.propsUIGrid.gameObject, "propObjectUI");
		props.propObjectUI = slot.gameObject.AddComponent<UI_ShowPropsInfoUI>();
		props.propObjectUI.icon = SceneBuilder.Add<UITexture>(slot.gameObject, "icon");
		props.propObjectUI.countLabel = SceneBuilder.Add<UILabel>(slot.gameObject, "countLabel", 60, -40);
		// The add icon sits at the same corner, (60, -40), as the count label.
		UISprite add = SceneBuilder.Add<UISprite>(slot.gameObject, "addIcon", 60, -40);
		add.spriteName = "btn_add";
		props.propObjectUI.addIcon = add.gameObject;
		SceneBuilder.Fill(props.propObjectUI);

		props.selectUI = SceneBuilder.Tween<TweenPosition>(SceneBuilder.Child(go, "selectUI"));
		props.selectUI.duration = 0.3f;
		// Yes is on the right at x 150 and no on the left at x -150.
		props.yesButton = SceneBuilder.Button(props.selectUI.gameObject, "yesButton", 150, 100);
		props.noButton = SceneBuilder.Button(props.selectUI.gameObject, "noButton", -150, 100);
		// The select icon hangs from the bar's root, not from the tweened props or select parts,
		// so it does not move with their slides.
		UISprite select = SceneBuilder.Add<UISprite>(go, "selectIcon");
		select.spriteName = "selectIcon";
		props.selectIcon = select.gameObject;
		SceneBuilder.Fill(props);
	}

	/// <summary>
	/// 猜字母界面：26 个字母按钮 A-Z（按层级顺序由代码标字）。
	/// </summary>
	static void SolveLetters(GameObject ui)
	{
		GameObject go = SceneBuilder.Child(ui, "UI_Solv_LetterUI");
		UI_Solv_LetterUI solve = go.AddComponent<UI_Solv_LetterUI>();
		for(int i = 0; i < 26; i ++)
		{
			// The buttons go seven to a row on a 140 pitch. For example, i 25 (Z) gives x -420 +
			// 4*140 = 140 and y 300 - 3*140 = -120, so the rows hold 7, 7, 7 and 5 letters.
			UIEventListener button = SceneBuilder.Button(go, "Letter_" + (char)('A' + i), -420 + i % 7 * 140, 300 - i / 7 * 140);
			// The 120 collider is smaller than the 140 pitch, which leaves a 20 unit gap between
			// neighbouring hit areas.
			button.GetComponent<BoxCollider>().size = new Vector3(120, 120, 1);
			UI_Solv_Letter_LetterObjectUI letter = button.gameObject.AddComponent<UI_Solv_Letter_LetterObjectUI>();
			// The letter's background is the button's own UISprite.
			letter.background = button.GetComponent<UISprite>();
			SceneBuilder.Fill(letter);
		}
		solve.closeButton = SceneBuilder.Button(go, "closeButton", 420, 560);
	}

	static void Pause(GameObject ui)
	{
		GameObject go = SceneBuilder.Child(ui, "UI_PauseUI");
		UI_PauseUI pause = go.AddComponent<UI_PauseUI>();
		pause.levelLabel = SceneBuilder.Add<UILabel>(go, "levelLabel", 0, 600);
		// The score, item and item total parts all share the spot (0, 400).
		pause.scoreObj = SceneBuilder.Child(go, "scoreObj", 0, 400);
		pause.targetScore = SceneBuilder.Add<UILabel>(pause.scoreObj, "targetScore");
		pause.itemObj = SceneBuilder.Child(go, "itemObj", 0, 400);
		pause.itemGrid = SceneBuilder.Add<UIGrid>(pause.itemObj, "itemGrid");
		pause.itemGrid.cellWidth = 168;
		// Pause builds its own TargetItem instead of using the shared icon.
		pause.targetItemUI = TargetItem(SceneBuilder.Child(pause.itemGrid.gameObject, "targetItemUI"));
		pause.itemTotalObj = SceneBuilder.Child(go, "itemTotalObj", 0, 400);
		pause.itemTotalGrid = SceneBuilder.Add<UIGrid>(pause.itemTotalObj, "itemTotalGrid");
		pause.itemTotalGrid.cellWidth = 168;
		pause.itemTotalTarget = SceneBuilder.Add<UITexture>(pause.itemTotalGrid.gameObject, "itemTotalTarget");
		pause.itemTotalLabel = SceneBuilder.Add<UILabel>(pause.itemTotalObj, "itemTotalLabel", 0, -150);
		pause.playButton = SceneBuilder.Button(go, "playButton", 0, 100);
		pause.restartButton = SceneBuilder.Button(go, "restartButton", 0, -50);
		pause.homeButton = SceneBuilder.Button(go, "homeButton", 0, -200);
		pause.musiceButton = SceneBuilder.Button(go, "musiceButton", -250, -400);
		pause.soundButton = SceneBuilder.Button(go, "soundButton", 0, -400);
		pause.facebookButton = SceneBuilder.Button(go, "facebookButton", 250, -400);
		// These sprites are taken from the music and sound buttons themselves.
		pause.musiceSprite = pause.musiceButton.GetComponent<UISprite>();
		pause.soundSprite = pause.soundButton.GetComponent<UISprite>();
	}

	static void AddStep(GameObject ui)
	{
		GameObject go = SceneBuilder.Child(ui, "UI_GameOver_AddStepUI");
		go.AddComponent<UIPanel>();
		UI_GameOver_AddStepUI addStep = go.AddComponent<UI_GameOver_AddStepUI>();
		addStep.tweenAlpha = SceneBuilder.Tween<TweenAlpha>(go);
		addStep.tweenAlpha.duration = 0.3f;
		// OnUIFishing is bound by its name as a string, as are the same hooks on the game over and
		// level pass screens.
		addStep.tweenAlpha.onFinished.Add(new EventDelegate(addStep, "OnUIFishing"));
		addStep.levelLatbel = SceneBuilder.Add<UILabel>(go, "levelLatbel", 0, 400);
		SceneBuilder.Add<UILabel>(go, "outOfMovesLabel", 0, 250).text = "Out of moves!";
		addStep.watchVideoButton = SceneBuilder.Button(go, "watchVideoButton", -200, 0);
		addStep.get3MovesButton = SceneBuilder.Button(go, "get3MovesButton", 200, 0);
		addStep.closeButton = SceneBuilder.Button(go, "closeButton", 380, 400);
	}

	static void GameOver(GameObject ui)
	{
		GameObject go = SceneBuilder.Child(ui, "UI_GameOverUI");
		UI_GameOverUI over = go.AddComponent<UI_GameOverUI>();
		over.tweenPosition = SceneBuilder.Tween<TweenPosition>(go);
		over.tweenPosition.duration = 0.5f;
		over.tweenPosition.onFinished.Add(new EventDelegate(over, "OnUIFishing"));
		over.background = SceneBuilder.Backdrop(SceneBuilder.Child(go, "background"));
		over.levelLabel = SceneBuilder.Add<UILabel>(go, "levelLabel", 0, 600);
		over.gameScoreLabel = SceneBuilder.Add<UILabel>(go, "gameScoreLabel", 0, 450);
		over.targetScoreLabel = SceneBuilder.Add<UILabel>(go, "targetScoreLabel", 0, 300);
		over.targetIconRoot = SceneBuilder.Add<UIGrid>(go, "targetIconRoot", 0, 150).gameObject;
		// The game over icon comes from its own prefab, "GameOverTargetIcon", and also gets a
		// UIPlaySound.
		over.targetIcon = TargetItem(SceneBuilder.Prefab("GameOverTargetIcon"));
		over.targetIcon.gameObject.AddComponent<UIPlaySound>();
		over.totalSlider = SceneBuilder.Add<UISlider>(go, "totalSlider", 0, 0);
		over.totalLabel = SceneBuilder.Add<UILabel>(over.totalSlider.gameObject, "totalLabel");
		over.homeButton = SceneBuilder.Button(go, "homeButton", -200, -300);
		over.restartButton = SceneBuilder.Button(go, "restartButton", 200, -300);
		// The energy count and energy labels sit side by side at y -500.
		over.energyCountLabel = SceneBuilder.Add<UILabel>(go, "energyCountLabel", -100, -500);
		over.energyLabel = SceneBuilder.Add<UILabel>(go, "energyLabel", 100, -500);
	}

	static void LevelPass(GameObject ui)
	{
		GameObject go = SceneBuilder.Child(ui, "UI_LevelPassUI");
		UI_LevelPassUI pass = go.AddComponent<UI_LevelPassUI>();
		pass.tweenPosition = SceneBuilder.Tween<TweenPosition>(go);
		pass.tweenPosition.duration = 0.5f;
		pass.tweenPosition.onFinished.Add(new EventDelegate(pass, "OnUIFishing"));
		pass.levelLabel = SceneBuilder.Add<UILabel>(go, "levelLabel", 0, 650);
		pass.stars = new UISprite[3];
		for(int i = 0; i < 3; i ++)
		{
			// The stars are placed at x -200, 0 and 200, and each one pops in from scale zero over
			// 0.3 s.
			pass.stars[i] = SceneBuilder.Add<UISprite>(go, "star" + i, -200 + i * 200, 450);
			pass.stars[i].spriteName = "star_gold";
			TweenScale pop = SceneBuilder.Tween<TweenScale>(pass.stars[i].gameObject);
			pop.from = Vector3.zero;
			pop.duration = 0.3f;
		}
		pass.scoreLabel = SceneBuilder.Add<UILabel>(go, "scoreLabel", 0, 250);
		pass.showLetterInfo = SceneBuilder.Add<UILabel>(go, "showLetterInfo", 0, 100);
		pass.closeButton = SceneBuilder.Button(go, "closeButton", 380, 650);
		pass.restartButton = SceneBuilder.Button(go, "restartButton", -200, -300);
		pass.nextButton = SceneBuilder.Button(go, "nextButton", 200, -300);
		SceneBuilder.Fill(pass);
	}

	/// <summary>
	/// 替换物品的侧栏（右边缘）：图标从侧栏飞到被替换的格子。
	/// </summary>
	static void ReplacedItems(GameObject right)
	{
		UI_ItemUI_ReplacedItemUI replaced = SceneBuilder.Add<UI_ItemUI_ReplacedItemUI>(right, "UI_ItemUI_ReplacedItemUI");
		replaced.itemsRoot = SceneBuilder.Tween<TweenPosition>(SceneBuilder.Child(replaced.gameObject, "itemsRoot"));
		replaced.itemsRoot.duration = 0.3f;
		replaced.getTexture = SceneBuilder.Add<UITexture>(replaced.itemsRoot.gameObject, "getTexture");
		GameObject note = SceneBuilder.Child(replaced.itemsRoot.gameObject, "itemNote");
		note.AddComponent<UITexture>();
		replaced.itemNote = SceneBuilder.Tween<TweenPosition>(note);
		replaced.itemNote.duration = 0.45f;
		// When the flying note arrives, Hide on its Other_ShowObject is called by name.
		replaced.itemNote.onFinished.Add(new EventDelegate(note.AddComponent<Other_ShowObject>(), "Hide"));
		// The note also scales down from 1.5 times its size while it flies.
		SceneBuilder.Tween<TweenScale>(note).from = Vector3.one * 1.5f;
	}

	/// <summary>
	/// A goal icon (label, texture, done mark) that pops in with its TweenScale.
	/// </summary>
	static UI_GameUI_TargetItemUI TargetItem(GameObject go)
	{
		// TargetItem is called four times: for the shared HUD icon, the ITN icon, the pause icon
		// and the game over icon.
		TweenScale pop = SceneBuilder.Tween<TweenScale>(go);
		pop.from = Vector3.zero;
		pop.duration = 0.3f;
		UI_GameUI_TargetItemUI target = go.AddComponent<UI_GameUI_TargetItemUI>();
		target.targetIcon = SceneBuilder.Add<UITexture>(go, "targetIcon");
		target.targetLabel = SceneBuilder.Add<UILabel>(go, "targetLabel", 0, -70);
		// The done mark sits at the upper right corner, (40, -40).
		target.targetCompose = SceneBuilder.Add<UISprite>(go, "targetCompose", 40, -40).gameObject;
		target.targetCompose.GetComponent<UISprite>().spriteName = "ic_target_done";
		target.composeAudio = Resources.Load<AudioClip>("TargetCompose");
		target.spawnAudio = Resources.Load<AudioClip>("TargetSpawn");
		return target;
	}

	static void SlideInAndOut(TweenPosition tween)
	{
		tween.from = new Vector3(0, 2000, 0);
		// Over 2 s with the hold curve, the widget is fully at its target from 0.5 s to 1.5 s, and
		// at the start and end it is at y 2000.
		tween.duration = 2;
		tween.animationCurve = InHoldOut();
	}

	static AnimationCurve InHoldOut()
	{
		// The curve is 0 at both ends and 1 from a quarter to three quarters of the tween, so the
		// widget goes to the target, holds and comes back.
		return new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.25f, 1), new Keyframe(0.75f, 1), new Keyframe(1, 0));
	}

	static AnimationClip Clip(string name, float length)
	{
		// The clip has no curves; only its name and length are set.
		return new AnimationClip { name = name, length = length };
	}

	/// <summary>
	/// 给输入 drag 的玩家看的棋盘：每行的首格屏幕坐标，格距 128。
	/// </summary>
	static void ShowBoard()
	{
		GameManger gm = GameManger.inter;
		// Nothing is printed while no GameManger exists.
		if(gm == null)
			return;
		// The level is printed as levelID + 1, since level IDs start at 0.
		Player.Print("board: level " + (gm.gameLevel.levelID + 1) + ", " + GameManger.gameMode + ", " + gm.gameStatus
			+ ", moves " + GameManger.gamingData.getGameStep + ", score " + GameManger.gamingData.getGameScore);
		LatticeMatrix matrix = gm.getLatticeMatrix;
		// Rows are printed from the highest y down to 0.
		for(int y = matrix.yCount - 1; y >= 0; y --)
		{
			Vector3 first = gm.GetLatticeWorldPosition(0, y);
			// Half the screen size is added to the world position to give a pixel position. For
			// example, with a width of 1080 and first.x at -320, this prints 220.
			string row = "row " + y + " from (" + Mathf.RoundToInt(first.x + Screen.width / 2f) + ", " + Mathf.RoundToInt(first.y + Screen.height / 2f) + ") +128:";
			for(int x = 0; x < matrix.xCount; x ++)
				row += " " + Cell(matrix.GetLattice(x, y)).PadRight(3);
			// TrimEnd drops the padding after the last cell.
			Player.Print(row.TrimEnd());
		}
	}

	static string Cell(Lattice lattice)
	{
		if(Lattice.IsNull(lattice))
			return "#";
		if(lattice.defulLayerCount == 0)
			return ".";
		UI_ItemUI top = lattice.GetLastDefulLayer().layerObject.GetComponent<UI_ItemUI>();
		string name = top.item.name;
		// The short name is built from the capital letters of the item name. For example,
		// "BlueStar" gives "BS", so a cell holding the letter A prints "BSa"; a name with no
		// capitals uses its first character instead.
		string shortName = new string(name.Where(char.IsUpper).ToArray());
		return (shortName.Length > 0 ? shortName : name.Substring(0, 1)) + top.getLetter.ToLower();
	}
}
