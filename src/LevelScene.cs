/*
 * Builds the Level scene from code: Build makes one inactive UI Root, adds each screen under it,
 * then the loading curtain, and only then calls SceneBuilder.Open. Each screen is a component
 * whose inspector fields are set to newly made child widgets, to textures from Resources/Textures
 * and to Resources assets such as the GameLevelManger prefab. Coordinates are local pixels, so on
 * the 1080 x 1920 screen the edges sit at x ±540 and y ±960. The private Label and Texture helpers
 * each make one positioned widget.
 */
using UnityEngine;

/// <summary>
/// 关卡地图场景：地图、关卡目标界面、商店、视频奖励、好友、载入幕布。
/// Scene "Level": the level map and its screens. The store screens are shared with the Game scene (Store).
/// </summary>
public static class LevelScene
{
	/// <summary>
	/// Runs as the "Level" entry that SceneBuilder.Register gives Player.AddScene. Root and Open
	/// share SceneBuilder's static root list, so they must bracket the whole build.
	/// </summary>
	public static void Build()
	{
		GameObject ui = SceneBuilder.Root("UI Root");
		// Each screen method wires only its own objects and reads no other screen's, so this order
		// just sets sibling order under the root.
		Map(ui);
		TargetUI(ui);
		VideoRewardsUI(ui);
		Store(ui);
		FriendsUI(ui);

		GameObject quit = SceneBuilder.Child(ui, "UI_EscapeQuitUI", 0, -800);
		quit.AddComponent<UIPanel>();
		quit.AddComponent<UI_EscapeQuitUI>();
		Label(quit, "QuitLabel", "Press back again to quit", 0, 0);

		SceneBuilder.Loading(ui);
		// Must stay last: it activates the root only once every field above is set, and it empties
		// the root list for the next scene.
		SceneBuilder.Open();
	}

	/// <summary>
	/// 商店和购买成功提示（关卡场景和游戏场景共用）。
	/// The store and its purchase pop-up, parked above the screen until shown.
	/// </summary>
	public static void Store(GameObject ui)
	{
		UI_StoreUI store = SceneBuilder.Add<UI_StoreUI>(ui, "UI_StoreUI");
		store.tweenPosition = SceneBuilder.Tween<TweenPosition>(store.gameObject);
		store.background = SceneBuilder.Backdrop(Texture(store.gameObject, "background", "StoreBackground", 0, 0).gameObject);
		store.puzzlePopProps = Resources.Load("PuzzlePopPropsSetting", typeof(PuzzlePopProps)) as PuzzlePopProps;
		// These icons must load before the goods loops, which copy the references into each
		// StoreGoods; loaded later, every goodsIcon and payItemIcon would stay null.
		store.diamondTexture = Resources.Load<Texture2D>("Textures/Diamond");
		store.goldTexture = Resources.Load<Texture2D>("Textures/Gold");
		store.moneyTexture = Resources.Load<Texture2D>("Textures/Money");

		store.diamondStoreSetting = SceneBuilder.Add<GoodsListSetting>(store.gameObject, "diamondStoreSetting");
		// The four arrays are parallel: index i describes one pack, e.g. i = 2 is 120 diamonds for
		// 9.99 with product03 and product03_IOS. Each needs diamonds.Length entries, or the loop
		// throws IndexOutOfRangeException.
		int[] diamonds = { 10, 55, 120, 265, 680, 1500 };
		float[] prices = { 0.99f, 4.99f, 9.99f, 19.99f, 49.99f, 99.99f };
		string[] androidIDs = { AndroidGoogleIAP.product01, AndroidGoogleIAP.product02, AndroidGoogleIAP.product03,
			AndroidGoogleIAP.product04, AndroidGoogleIAP.product05, AndroidGoogleIAP.product06 };
		string[] iosIDs = { AndroidGoogleIAP.product01_IOS, AndroidGoogleIAP.product02_IOS, AndroidGoogleIAP.product03_IOS,
			AndroidGoogleIAP.product04_IOS, AndroidGoogleIAP.product05_IOS, AndroidGoogleIAP.product06_IOS };
		for(int i = 0; i < diamonds.Length; i++)
		{
			store.diamondStoreSetting.goods.Add(new StoreGoods { goodsIcon = store.diamondTexture, getCount = diamonds[i],
				getType = StoreGoods.GoodsType.Diamond, payType = StoreGoods.GoodsType.Money, payCount = prices[i],
				payItemIcon = store.moneyTexture, goodsAndroidID = androidIDs[i], goodsIOSID = iosIDs[i] });
		}
		store.goldStoreSetting = SceneBuilder.Add<GoodsListSetting>(store.gameObject, "goldStoreSetting");
		// Gold is paid in diamonds: 100 for 10, 550 for 50, 1200 for 100, so the rate rises from
		// 10 to 12 gold per diamond. No product IDs are set, so those fields keep their defaults.
		int[] golds = { 100, 550, 1200 };
		int[] goldPrices = { 10, 50, 100 };
		for(int i = 0; i < golds.Length; i++)
		{
			store.goldStoreSetting.goods.Add(new StoreGoods { goodsIcon = store.goldTexture, getCount = golds[i],
				getType = StoreGoods.GoodsType.Gold, payType = StoreGoods.GoodsType.Diamond, payCount = goldPrices[i],
				payItemIcon = store.diamondTexture });
		}

		// By UIGrid.Reposition, child i goes to (300 * (i % 3), -330 * (i / 3)); with the grid at
		// (-300, 450) the columns land at x -300, 0 and 300, and the fourth child at (-300, 120).
		store.goodsUIGrid = SceneBuilder.Add<UIGrid>(store.gameObject, "goodsUIGrid", -300, 450);
		store.goodsUIGrid.maxPerLine = 3;
		store.goodsUIGrid.cellWidth = 300;
		store.goodsUIGrid.cellHeight = 330;
		// The video cell is the grid's first child, ahead of the card; Reposition skips inactive
		// children, so hiding it moves every later cell back one place.
		store.watchVideoGetDiamondUI = SceneBuilder.Child(store.goodsUIGrid.gameObject, "watchVideoGetDiamondUI");
		// Offsets 60, -30 and -110 match the goods card below, so this cell lines up with the
		// cards.
		Texture(store.watchVideoGetDiamondUI, "VideoIcon", "Video", 0, 60);
		Label(store.watchVideoGetDiamondUI, "VideoLabel", "FREE\nX3", 0, -30);
		store.watchVideoGetDiamondUI_WatchButton = SceneBuilder.Button(store.watchVideoGetDiamondUI, "watchVideoGetDiamondUI_WatchButton", 0, -110);

		// One card is built and kept in goodsObjectUI; its icon and labels get no texture or text
		// here, so they show nothing until code fills them.
		UI_StoreUI_GoodsObjectUI card = SceneBuilder.Add<UI_StoreUI_GoodsObjectUI>(store.goodsUIGrid.gameObject, "goodsObjectUI");
		card.goodsIcon = Texture(card.gameObject, "goodsIcon", null, 0, 60);
		card.getCountLabel = Label(card.gameObject, "getCountLabel", null, 0, -30);
		card.payButton = SceneBuilder.Button(card.gameObject, "payButton", 0, -110);
		// These are children of payButton, so -50 and 30 are offsets inside the button.
		card.payIcon = Texture(card.payButton.gameObject, "payIcon", null, -50, 0);
		card.payCountLabel = Label(card.payButton.gameObject, "payCountLabel", null, 30, 0);
		store.goodsObjectUI = card;

		store.buyEnegyUI = SceneBuilder.Child(store.gameObject, "buyEnegyUI");
		Label(store.buyEnegyUI, "BuyEnegyLabel", "FULL ENERGY", 0, 100);
		store.buyEnegyButton = SceneBuilder.Button(store.buyEnegyUI, "buyEnegyButton", 0, -100);
		Texture(store.buyEnegyButton.gameObject, "DiamondIcon", "Diamond", -50, 0);
		Label(store.buyEnegyButton.gameObject, "PriceLabel", "10", 30, 0);
		store.closeButton = SceneBuilder.Button(store.gameObject, "closeButton", 440, 800);
		// Fill must follow every explicit assignment: it makes children only for widget or
		// GameObject fields still null, stacking them 100 apart below the existing children, so
		// with n children the first goes to y = -100 * n. Called earlier, it would add
		// placeholders that later lines replace, leaving stray children.
		SceneBuilder.Fill(store);

		// A child of the UI root, not of the store, so it is placed and tweened on its own.
		UI_StoreUI_SuccessfulPurchaseUI purchase = SceneBuilder.Add<UI_StoreUI_SuccessfulPurchaseUI>(ui, "UI_StoreUI_SuccessfulPurchaseUI");
		purchase.tweenPosition = SceneBuilder.Tween<TweenPosition>(purchase.gameObject);
		purchase.successfulUI = SceneBuilder.Child(purchase.gameObject, "successfulUI");
		Label(purchase.successfulUI, "SuccessfulLabel", "SUCCESSFUL PURCHASE", 0, 100);
		purchase.goodsTexture = Texture(purchase.successfulUI, "goodsTexture", null, -60, 0);
		purchase.getCount = Label(purchase.successfulUI, "getCount", null, 60, 0);
		purchase.failedUI = SceneBuilder.Child(purchase.gameObject, "failedUI");
		Label(purchase.failedUI, "FailedLabel", "NOT ENOUGH", 0, 100);
		purchase.pailedTexture = Texture(purchase.failedUI, "pailedTexture", null, 0, 0);
		// Starts hidden so only successfulUI shows; Fill leaves both alone since both are set.
		purchase.failedUI.SetActive(false);
		SceneBuilder.Fill(purchase);
	}

	static void Map(GameObject ui)
	{
		UI_GameLevelSelectUI map = SceneBuilder.Add<UI_GameLevelSelectUI>(ui, "UI_GameLevelSelectUI");
		// Needs a Resources prefab GameLevelManger with that component; if the prefab is missing,
		// the cast gives null and GetComponent throws NullReferenceException.
		map.levelManger = (Resources.Load("GameLevelManger", typeof(GameObject)) as GameObject).GetComponent<GameLevelManger>();
		map.levelIcon = LevelIcon();

		// UIScrollView and UICenterOnChild each fetch the UIPanel on their own object and move
		// that object while shifting the panel's clipOffset, so all three must share
		// gameLevelRoot.
		map.gameLevelRoot = SceneBuilder.Child(map.gameObject, "gameLevelRoot");
		map.gameLevelRoot.AddComponent<UIPanel>();
		map.gameLevelRoot.AddComponent<UIScrollView>();
		map.gameLevelRoot.AddComponent<UICenterOnChild>();
		map.mapRoot = SceneBuilder.Child(map.gameLevelRoot, "mapRoot");

		// The second page sits at groupDistance as it stands straight after AddComponent, its
		// initializer or default, since no Awake has run under the inactive root.
		map.gameLevelMapData = new[] { MapData(map.mapRoot, 0), MapData(map.mapRoot, map.groupDistance) };

		map.lineRenderer = SceneBuilder.Add<LineRenderer>(map.gameLevelRoot, "lineRenderer");
		map.lineRenderer.material.mainTexture = Resources.Load<Texture2D>("Textures/MapLine");
		map.sky = Texture(map.gameLevelRoot, "sky", "Sky", 0, 580).transform;
		UI_LevelUI_PlayerIconUI playerIcon = SceneBuilder.Add<UI_LevelUI_PlayerIconUI>(map.gameLevelRoot, "UI_LevelUI_PlayerIconUI");
		playerIcon.playerIcon = Texture(playerIcon.gameObject, "playerIcon", "PlayerIcon", 0, 120);
		playerIcon.playerName = Label(playerIcon.gameObject, "playerName", null, 0, 200);
		map.playerIcon = playerIcon.transform;

		// The top bar runs along y 880, 80 below the top edge, alternating labels and add buttons
		// from x -440 to 420; the group name sits a row lower.
		map.energyNumberLabel = Label(map.gameObject, "energyNumberLabel", null, -440, 880);
		map.energyStatusLabel = Label(map.gameObject, "energyStatusLabel", null, -320, 880);
		map.addEnergyButton = SceneBuilder.Button(map.gameObject, "addEnergyButton", -180, 880);
		map.goldLabel = Label(map.gameObject, "goldLabel", null, -20, 880);
		map.addGoldButton = SceneBuilder.Button(map.gameObject, "addGoldButton", 120, 880);
		map.diamondLabel = Label(map.gameObject, "diamondLabel", null, 280, 880);
		map.addDiamondButton = SceneBuilder.Button(map.gameObject, "addDiamondButton", 420, 880);
		map.groupNameLabel = Label(map.gameObject, "groupNameLabel", null, 0, 780);

		map.inviteButton = SceneBuilder.Button(map.gameObject, "inviteButton", -440, 500);
		map.shareButton = SceneBuilder.Button(map.gameObject, "shareButton", -440, 380);
		map.storeButton = SceneBuilder.Button(map.gameObject, "storeButton", -440, 260);
		map.soundButton = SceneBuilder.Button(map.gameObject, "soundButton", 440, 500);
		map.musicButton = SceneBuilder.Button(map.gameObject, "musicButton", 440, 380);
		// Button already gives each button a sprite named after it; these add a second sprite on a
		// child.
		SceneBuilder.Add<UISprite>(map.soundButton.gameObject, "Sprite");
		SceneBuilder.Add<UISprite>(map.musicButton.gameObject, "Sprite");

		GameObject bottom = SceneBuilder.Child(map.gameObject, "BottomBar");
		bottom.AddComponent<UIMatchAD>();
		map.backGroupButton = SceneBuilder.Button(bottom, "backGroupButton", -300, -850);
		map.nextGroupButton = SceneBuilder.Button(bottom, "nextGroupButton", 300, -850);
	}

	/// <summary>
	/// 一组地图：背景和路线。
	/// One map page: its background at height y and its road's points.
	/// </summary>
	static UI_GameLevelSelectUI.GameLevelMapData MapData(GameObject mapRoot, float y)
	{
		UITexture backgroundTexture = Texture(mapRoot, "MapBackground", "MapBackground", 0, y);
		UI_GameLevel_MapBackground background = backgroundTexture.gameObject.AddComponent<UI_GameLevel_MapBackground>();
		background.backgroundTexture = backgroundTexture;
		background.animation = backgroundTexture.gameObject.AddComponent<Animation>();
		background.animation.clip = new AnimationClip { name = "MapCloudAnimation", length = 1f };
		UI_GameLevelLineInfo lineInfo = SceneBuilder.Add<UI_GameLevelLineInfo>(mapRoot, "UI_GameLevelLineInfo");
		// The road's five points climb from y -400 to 400 in steps of 200 while x swings side to
		// side, local to lineInfo at mapRoot's origin.
		lineInfo.linePoints.Add(new Vector3(-250, -400, 0));
		lineInfo.linePoints.Add(new Vector3(150, -200, 0));
		lineInfo.linePoints.Add(new Vector3(-150, 0, 0));
		lineInfo.linePoints.Add(new Vector3(250, 200, 0));
		lineInfo.linePoints.Add(new Vector3(0, 400, 0));
		return new UI_GameLevelSelectUI.GameLevelMapData { lineInfo = lineInfo, background = background };
	}

	/// <summary>
	/// 关卡图标预制体。
	/// The level icon prefab: its root is the button; the stars show only while open.
	/// </summary>
	static UI_GameLevelIcon LevelIcon()
	{
		GameObject prefab = SceneBuilder.Prefab("levelIcon");
		UI_GameLevelIcon icon = prefab.AddComponent<UI_GameLevelIcon>();
		// UISprite, a 150 x 150 BoxCollider and UIEventListener: the trio Button adds, but with a
		// square collider instead of 200 x 100.
		icon.iconBackground = prefab.AddComponent<UISprite>();
		icon.iconBackground.spriteName = "btn_level";
		icon.thisBoxCollider = prefab.AddComponent<BoxCollider>();
		icon.thisBoxCollider.size = new Vector3(150, 150, 1);
		prefab.AddComponent<UIEventListener>();
		icon.levelLabel = Label(prefab, "levelLabel", null, 0, 0);
		icon.openObj = SceneBuilder.Child(prefab, "openObj");
		icon.stars = new UISprite[3];
		// Stars at x = 50i - 50, giving -50, 0 and 50; the middle one sits at 95, 15 above the
		// others.
		for(int i = 0; i < 3; i++)
		{
			icon.stars[i] = SceneBuilder.Add<UISprite>(icon.openObj, "star" + i, 50 * i - 50, i == 1 ? 95 : 80);
		}
		icon.closeObj = SceneBuilder.Child(prefab, "closeObj");
		SceneBuilder.Add<UISprite>(icon.closeObj, "Lock").spriteName = "ic_lock";
		icon.diamondEffect = SceneBuilder.Child(prefab, "diamondEffect");
		SceneBuilder.Add<UISprite>(icon.diamondEffect, "DiamondSprite").spriteName = "ic_diamond";
		icon.iconPan = SceneBuilder.Add<UISprite>(prefab, "iconPan", 0, -70);
		icon.iconPan.spriteName = "level_pan";
		return icon;
	}

	static void TargetUI(GameObject ui)
	{
		UI_GameLevelTargetUI target = SceneBuilder.Add<UI_GameLevelTargetUI>(ui, "UI_GameLevelTargetUI");
		// Added first so the object has a panel alpha for the fade to change; UIPanel.Hides treats
		// alpha below 0.01 as hiding everything under it.
		target.gameObject.AddComponent<UIPanel>();
		target.tweenPosition = SceneBuilder.Tween<TweenAlpha>(target.gameObject);
		target.tweenPosition.duration = 0.3f;
		target.background = SceneBuilder.Backdrop(Texture(target.gameObject, "background", "TargetBackground", 0, 0).gameObject);
		target.levelLabel = Label(target.gameObject, "levelLabel", null, 0, 620);
		target.levelStars = new UISprite[3];
		for(int i = 0; i < 3; i++)
		{
			// Stars at x -150, 0 and 150; the middle one is 40 higher at 520.
			target.levelStars[i] = SceneBuilder.Add<UISprite>(target.gameObject, "levelStar" + i, 150 * i - 150, i == 1 ? 520 : 480);
		}

		target.targetObjUI = SceneBuilder.Child(target.gameObject, "targetObjUI", 0, 250);
		// The grid sits at x -150 inside targetObjUI, so the first icon lands at (-150, 250); with
		// cellWidth 150, Reposition puts a second child at x 0.
		UIGrid grid = SceneBuilder.Add<UIGrid>(target.targetObjUI, "targetIconRoot", -150, 0);
		grid.cellWidth = 150;
		target.targetIconRoot = grid.gameObject;
		target.targetIcon = Texture(target.targetIconRoot, "targetIcon", null, 0, 0);
		// When the fade finishes it calls ResetToPlay on this tween, growing the icon from zero
		// over 0.3 seconds, then UIPlaySound.Play. EventDelegate looks methods up by name only
		// when firing, so a misspelt name does nothing.
		TweenScale iconScale = SceneBuilder.Tween<TweenScale>(target.targetIcon.gameObject);
		iconScale.from = Vector3.zero;
		iconScale.duration = 0.3f;
		iconScale.onFinished.Add(new EventDelegate(target.targetIcon.gameObject.AddComponent<UIPlaySound>(), "Play"));
		target.tweenPosition.onFinished.Add(new EventDelegate(iconScale, "ResetToPlay"));
		target.targetScoreLabel = Label(target.gameObject, "targetScoreLabel", null, 0, 250);
		target.matchObjUI = SceneBuilder.Add<UISprite>(target.gameObject, "matchObjUI", 0, 250).gameObject;
		target.matchObjUI.GetComponent<UISprite>().spriteName = "match";
		target.matchObjUI.SetActive(false);

		// The letter roots sit at y 50, the same height as showLetterLabel.
		Letters(target.gameObject.AddComponent<UI_GameUI_LetterUI>(), 50);
		target.showLetterLabel = Label(target.gameObject, "showLetterLabel", null, 0, 50);
		target.authorLabel = Label(target.gameObject, "authorLabel", null, 0, -50);

		target.propsInfos = new UI_ShowPropsInfoUI[4];
		for(int i = 0; i < 4; i++)
		{
			// Four slots at x = 220i - 330, giving -330, -110, 110 and 330; each slot is itself a
			// button.
			UIEventListener slot = SceneBuilder.Button(target.gameObject, "propsInfo" + i, 220 * i - 330, -300);
			UI_ShowPropsInfoUI props = target.propsInfos[i] = slot.gameObject.AddComponent<UI_ShowPropsInfoUI>();
			props.showInfoObj = SceneBuilder.Child(slot.gameObject, "showInfoObj");
			props.icon = Texture(props.showInfoObj, "icon", null, 0, 0);
			props.countLabel = Label(props.showInfoObj, "countLabel", null, 50, -50);
			props.addIcon = SceneBuilder.Add<UISprite>(props.showInfoObj, "addIcon", 50, -50).gameObject;
			props.addIcon.GetComponent<UISprite>().spriteName = "btn_add";
			// A sibling of showInfoObj, so either can show without the other.
			props.hideInfoObj = SceneBuilder.Add<UISprite>(slot.gameObject, "hideInfoObj").gameObject;
			props.hideInfoObj.GetComponent<UISprite>().spriteName = "prop_empty";
		}
		target.playButton = SceneBuilder.Button(target.gameObject, "playButton", 0, -550);
		target.closeButton = SceneBuilder.Button(target.gameObject, "closeButton", 400, 650);
	}

	/// <summary>
	/// 字母谜题的字母格（关卡场景和游戏场景共用）：字母格预制体和它的两个根。
	/// The phrase's letter slots (shared with the Game scene): the slot prefab and its two roots, y above the screen's origin.
	/// </summary>
	public static void Letters(UI_GameUI_LetterUI letterUI, float y)
	{
		GameObject letter = SceneBuilder.Prefab("LetterObjectUI");
		letterUI.assetUI = letter.AddComponent<UI_GameUI_Letter_ObjectUI>();
		letterUI.assetUI.background = SceneBuilder.Add<UISprite>(letter, "background").gameObject;
		letterUI.assetUI.background.GetComponent<UISprite>().spriteName = "letter_background";
		letterUI.assetUI.letterLabel = Label(letter, "letterLabel", null, 0, 0);
		letterUI.letterRoot = SceneBuilder.Child(letterUI.gameObject, "letterRoot", 0, y);
		letterUI.getLetterRoot = SceneBuilder.Child(letterUI.gameObject, "getLetterRoot", 0, y);
	}

	static void VideoRewardsUI(GameObject ui)
	{
		UI_VideoRewardsUI video = SceneBuilder.Add<UI_VideoRewardsUI>(ui, "UI_VideoRewardsUI");
		video.tweenPosition = SceneBuilder.Tween<TweenPosition>(video.gameObject);
		video.background = SceneBuilder.Backdrop(Texture(video.gameObject, "background", "VideoBackground", 0, 0).gameObject);
		// Hidden after Backdrop gave it a collider, so until shown it takes no taps.
		video.background.SetActive(false);
		video.timeLabel = Label(video.gameObject, "timeLabel", null, 0, 300);
		video.defulUI = SceneBuilder.Child(video.gameObject, "defulUI");
		Label(video.defulUI, "DefulLabel", "OUT OF ENERGY", 0, 150);
		video.watchButton = SceneBuilder.Button(video.defulUI, "watchButton", -200, -100);
		video.goToStoreButton = SceneBuilder.Button(video.defulUI, "goToStoreButton", 200, -100);
		video.addEnergyUI = SceneBuilder.Child(video.gameObject, "addEnergyUI");
		Label(video.addEnergyUI, "AddEnergyLabel", "ENERGY +1", 0, 0);
		video.closeButton = SceneBuilder.Button(video.gameObject, "closeButton", 400, 400);
	}

	static void FriendsUI(GameObject ui)
	{
		UI_FriendsUI friends = SceneBuilder.Add<UI_FriendsUI>(ui, "UI_FriendsUI");
		Texture(friends.gameObject, "FriendsBackground", "FriendsBackground", 0, 0);
		friends.friendsButton = SceneBuilder.Button(friends.gameObject, "friendsButton", -200, 700);
		friends.inviteButton = SceneBuilder.Button(friends.gameObject, "inviteButton", 200, 700);
		SceneBuilder.Add<UISprite>(friends.friendsButton.gameObject, "Background").spriteName = "tab";
		SceneBuilder.Add<UISprite>(friends.inviteButton.gameObject, "Background").spriteName = "tab";
		friends.closeButton = SceneBuilder.Button(friends.gameObject, "closeButton", 440, 800);
		friends.descriptionLabel = Label(friends.gameObject, "descriptionLabel", null, 0, 600);
		friends.friendsListGrid = SceneBuilder.Add<UIGrid>(friends.gameObject, "friendsListGrid", 0, 450);
		// Vertical with maxPerLine 0 makes Reposition put child i at (0, -150i), so rows stack 150
		// apart down from y 450.
		friends.friendsListGrid.arrangement = UIGrid.Arrangement.Vertical;
		friends.friendsListGrid.cellHeight = 150;

		// The row template is the grid's first child, and the whole row is the invite button.
		UIEventListener row = SceneBuilder.Button(friends.friendsListGrid.gameObject, "friendsObject");
		UI_FriendsUI_FriendObjectUI friend = row.gameObject.AddComponent<UI_FriendsUI_FriendObjectUI>();
		friend.inviteButton = row;
		friend.userIcon = Texture(row.gameObject, "userIcon", null, -350, 0);
		friend.userName = Label(row.gameObject, "userName", null, -150, 0);
		friend.buttonBackground = SceneBuilder.Add<UISprite>(row.gameObject, "buttonBackground", 300, 0);
		friend.buttonLabel = Label(row.gameObject, "buttonLabel", null, 300, 0);
		friends.friendsObject = friend;
	}

	static UILabel Label(GameObject parent, string name, string text, float x, float y)
	{
		UILabel label = SceneBuilder.Add<UILabel>(parent, name, x, y);
		label.text = text;
		return label;
	}

	/// <summary>
	/// A null name skips Resources.Load and leaves mainTexture unset; a name not found in
	/// Resources/Textures gives a null texture.
	/// </summary>
	static UITexture Texture(GameObject parent, string name, string texture, float x, float y)
	{
		UITexture widget = SceneBuilder.Add<UITexture>(parent, name, x, y);
		if(texture != null)
			widget.mainTexture = Resources.Load<Texture2D>("Textures/" + texture);
		return widget;
	}
}
