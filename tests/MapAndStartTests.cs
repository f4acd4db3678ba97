using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The Start and Level scenes played as a player does: start-up, the loading curtain, Facebook, back key, the
// map, the level's target screen, the energy gate and its regeneration, the daily video limit, the wallet
// across restarts, the store, the friends panel, share, the sound buttons and the banner.
public class MapAndStartTests
{
	const string ToMap = "wait 1;click startButton;wait 3;";

	static string[] Lines(string shown, string start)
	{
		return shown.Split('\n').Where(l => l.StartsWith(start)).ToArray();
	}

	static int Pref(GameRun run, string key)
	{
		return (int)JObject.Parse(File.ReadAllText(run.prefs))[key];
	}

	// A saved time as the game writes it (DateTime.ToString), some minutes ago.
	static string Ago(double minutes)
	{
		return DateTime.Now.AddMinutes(-minutes).ToString();
	}

	static GameRun Run(string prefs, string commands)
	{
		GameRun run = new GameRun(prefs);
		run.Play(commands);
		Assert.DoesNotContain("Exception", run.errors);
		return run;
	}

	[Fact]
	public void MapShowsProgressWalletAndCentresOnTheLastOpenLevel()
	{
		GameRun run = Run("{\"GameLevelPass1\":1,\"GameLevelStar0\":2,\"PlayerDiamond\":7,\"PlayerGold\":40,\"PlayerEnergy\":5}",
			ToMap + "show;click nextGroupButton;wait 2;show");

		string[] icons = Lines(run.output, "gameLevelRoot/levelIcon(Clone)");
		Assert.Equal(10, icons.Length);
		Assert.EndsWith("@ (540, 960) [tap]", icons[1].Trim());
		Assert.DoesNotContain("[tap]", icons[2]);
		Assert.Equal(2, Lines(run.output, "openObj/star").Take(3).Count(l => l.Contains("star_gold")));
		Assert.Contains("diamondLabel: label \"7\"", run.output);
		Assert.Contains("goldLabel: label \"40\"", run.output);
		Assert.Contains("energyStatusLabel: label \"FULL\"", run.output);
		// one group only: the next-group button reloads nothing
		Assert.Single(Lines(run.output, "scene Level loaded"));
	}

	[Fact]
	public void FacebookLogInHidesTheButtonAndNamesThePlayerOnTheMap()
	{
		GameRun run = Run(null, "wait 1;click facebookButton;wait 1;show;click startButton;wait 3;show");

		Assert.Contains("Facebook logged in as Sam Carter", run.output);
		Assert.DoesNotContain("StartUI/facebookButton", run.output);
		Assert.Contains("playerName: label \"Sam Carter\"", run.output);
	}

	[Fact]
	public void BackKeyPromptFadesThenShowsAgainAndASecondPressQuits()
	{
		GameRun run = Run(null, "wait 1;key escape;wait 0.5;show;wait 3;show;key escape;wait 0.5;show;key escape;wait 1;show");
		string[] screens = run.output.Split("== screen");

		Assert.Contains("QuitLabel: label \"Press back again to quit\"", screens[1]);
		Assert.DoesNotContain("QuitLabel", screens[2]);
		Assert.Contains("QuitLabel", screens[3]);
		Assert.Equal(4, screens.Length);
		Assert.Contains("Quit the game!", run.errors);
	}

	[Fact]
	public void StartUpRunsOnceAndEachSceneIsAPage()
	{
		GameRun run = Run(null, ToMap + "click levelIcon(Clone);wait 1;click playButton;wait 3");

		Assert.Single(Lines(run.errors, "InitAD"));
		Assert.Single(Lines(run.errors, "Connection Responce: 0 Setup successful"));
		Assert.Single(Lines(run.output, "Umeng Analytics.StartWithAppKeyAndChannelId"));
		Assert.Single(Lines(run.output, "Umeng Analytics.onResume"));
		Assert.Equal(new[] { "Begin Start", "End Start", "Begin Level", "End Level", "Begin Game" },
			Lines(run.output, "Umeng Analytics.Page").Select(l => l.Substring(20).Trim()));
	}

	[Fact]
	public void CurtainSwallowsTapsWhileItClosesThenOpensOnTheMap()
	{
		GameRun run = Run(null, "wait 1;click startButton;wait 0.3;click facebookButton;show;wait 1;click levelIcon(Clone);wait 1;show");
		string[] screens = run.output.Split("== screen");

		Assert.Contains("tap on facebookButton blocked by UI_LoadingUI", run.output);
		Assert.DoesNotContain("Facebook logged in", run.output);
		Assert.Contains("UI_LoadingUI: texture Loading, playing LoadingAnimation", screens[1]);
		Assert.DoesNotContain("UI_LoadingUI", screens[2]);
		Assert.Contains("levelLabel: label \"Level:1\"", screens[2]);
	}

	[Fact]
	public void TargetScreenShowsEachLevelsOwnGoalsAndPhrase()
	{
		GameRun run = Run("{\"GameLevelPass1\":1,\"GameLevelPass3\":1}", ToMap
			+ "click levelIcon(Clone) 4;wait 1;click UI_GameLevelTargetUI/closeButton;wait 1;show;"
			+ "click levelIcon(Clone) 4;wait 1;show;click levelIcon(Clone) 2;wait 1;show");
		string[] screens = run.output.Split("== screen");

		Assert.DoesNotContain("UI_GameLevelTargetUI/", screens[1]);
		Assert.Contains("levelLabel: label \"Level:4\"", screens[2]);
		Assert.Contains("targetIconRoot/targetIcon: texture Green", screens[2]);
		Assert.Equal(3, Lines(screens[2], "UI_GameUI_Letter_ObjectUI(Clone)").Length);
		Assert.Contains("levelLabel: label \"Level:2\"", screens[3]);
		Assert.Equal(3, Lines(screens[3], "targetIconRoot/targetIcon").Length);
		Assert.Empty(Lines(screens[3], "UI_GameUI_Letter_ObjectUI(Clone)"));
	}

	[Fact]
	public void WithoutEnergyAVideoGivesOneAndPlayDoesNotSpendIt()
	{
		GameRun run = Run("{\"GameLevelPass1\":1}", ToMap
			+ "click levelIcon(Clone) 2;wait 1;click playButton;wait 1;show;click watchButton;wait 3;click playButton;wait 2");

		Assert.Contains("defulUI/DefulLabel: label \"OUT OF ENERGY\"", run.output);
		Assert.Contains("Unity Ads plays rewardedVideo", run.output);
		Assert.Contains("scene Game loaded", run.output);
		Assert.Contains("Umeng GA.StartLevel level2", run.output);
		Assert.Equal(1, Pref(run, "PlayerEnergy"));
		Assert.Equal(1, Pref(run, "Player_VideoGetEnerg"));
	}

	[Fact]
	public void StoreEnergyRefillForTenDiamondsIsKeptAcrossARestart()
	{
		GameRun run = Run("{\"GameLevelPass1\":1,\"PlayerDiamond\":12,\"PlayerGold\":40}", ToMap
			+ "click levelIcon(Clone) 2;wait 1;click playButton;wait 1;click goToStoreButton;wait 1;click buyEnegyButton;wait 1");
		run.Play(ToMap + "show");

		Assert.Contains("energyNumberLabel: label \"5\"", run.output);
		Assert.Contains("energyStatusLabel: label \"FULL\"", run.output);
		Assert.Contains("diamondLabel: label \"2\"", run.output);
		Assert.Contains("goldLabel: label \"40\"", run.output);
	}

	[Fact]
	public void EnergyComesBackAfterHalfAnHourAndTheCountdownStartsAgain()
	{
		GameRun run = Run("{\"PlayerEnergy\":2,\"LastGetEnergyTime\":\"" + Ago(31) + "\"}", ToMap + "show");

		Assert.Contains("energyNumberLabel: label \"3\"", run.output);
		Assert.Matches("energyStatusLabel: label \"00:(30:00|29:5\\d)\"", run.output);
		Assert.Equal(3, Pref(run, "PlayerEnergy"));
	}

	[Fact]
	public void EnergyDoesNotRiseBeforeHalfAnHourNorAboveFive()
	{
		GameRun run = Run("{\"PlayerEnergy\":2,\"LastGetEnergyTime\":\"" + Ago(10) + "\"}", ToMap + "show");
		Assert.Contains("energyNumberLabel: label \"2\"", run.output);
		Assert.Matches("energyStatusLabel: label \"00:(20:00|19:[45]\\d)\"", run.output);

		run = Run("{\"PlayerEnergy\":4,\"LastGetEnergyTime\":\"" + Ago(300) + "\"}", ToMap + "show");
		Assert.Contains("energyNumberLabel: label \"5\"", run.output);
		Assert.Contains("energyStatusLabel: label \"FULL\"", run.output);
	}

	[Fact]
	public void TenVideosADayThenNoneUntilTheNextDay()
	{
		const string store = ToMap + "click addDiamondButton;wait 1;";
		GameRun run = Run(null, store + string.Concat(Enumerable.Repeat("click watchVideoGetDiamondUI_WatchButton;wait 2;", 10)) + "show");
		Assert.Contains("diamondLabel: label \"30\"", run.output);
		Assert.DoesNotContain("WatchButton", run.output.Split("== screen")[1]);

		run.Play(store + "show");
		Assert.DoesNotContain("WatchButton", run.output);

		JObject prefs = JObject.Parse(File.ReadAllText(run.prefs));
		prefs["LastCloseAppTime"] = DateTime.Parse((string)prefs["LastCloseAppTime"]).AddDays(-1).ToString();
		File.WriteAllText(run.prefs, prefs.ToString());
		run.Play(store + "show");
		Assert.Contains("watchVideoGetDiamondUI_WatchButton @ (240, 1300) [tap]", run.output);
	}

	[Fact]
	public void OutOfMovesVideoIsNotOfferedOnceTheDaysTenAreUsed()
	{
		GameRun run = Run("{\"GameLevelPass4\":1,\"PlayerEnergy\":5,\"Player_VideoGetEnerg\":10}",
			ToMap + "click levelIcon(Clone) 5;wait 1;click playButton;wait 6;drag 732 1080 860 1080 860 952;wait 4;drag 348 824 476 824 476 696;wait 4;"
			+ "drag 348 952 348 824 348 696;wait 4;drag 220 1080 348 1080 348 952;wait 4;drag 220 1080 220 952 348 952;wait 4;drag 476 824 348 824 348 696;wait 4;show");

		Assert.Contains("outOfMovesLabel: label \"Out of moves!\"", run.output);
		Assert.Contains("get3MovesButton", run.output);
		Assert.DoesNotContain("watchVideoButton", run.output);
	}

	[Fact]
	public void BannerOnTheMapAndOverSixRowBoardsOnly()
	{
		const string open = "{\"GameLevelPass1\":1,\"GameLevelPass4\":1,\"PlayerEnergy\":5}";
		GameRun run = Run(open, ToMap + "show;click levelIcon(Clone) 2;wait 1;click playButton;wait 6;show");
		string[] screens = run.output.Split("== screen");
		GameRun six = Run(open, ToMap + "click levelIcon(Clone) 5;wait 1;click playButton;wait 6;show");

		Assert.Contains("BottomBar/nextGroupButton: sprite nextGroupButton @ (840, 260)", screens[1]);
		Assert.Contains("propsUIGrid/propObjectUI: sprite propObjectUI @ (240, 100)", screens[2]);
		Assert.Contains("propsUIGrid/propObjectUI: sprite propObjectUI @ (240, 255)", six.output);
	}

	[Fact]
	public void StoreSellsPropsAndGoldForDiamonds()
	{
		GameRun run = Run("{\"PlayerDiamond\":25}", ToMap
			+ "click storeButton;wait 1;click payButton;wait 3;click addGoldButton;wait 1;click payButton;wait 1;show");

		Assert.Contains("successfulUI/getCount: label \"100\"", run.output);
		Assert.Equal(3, Pref(run, "Props_ClearLattice"));
		Assert.Equal(100, Pref(run, "PlayerGold"));
		Assert.Equal(5, Pref(run, "PlayerDiamond"));
	}

	[Fact]
	public void DiamondPackForMoneyIsNotGrantedWhenUnpaid()
	{
		GameRun run = Run("{\"PlayerDiamond\":4}", ToMap + "click addDiamondButton;wait 1;click payButton;wait 2;show");

		Assert.Contains("Product Purchase Failed", run.output);
		Assert.Contains("diamondLabel: label \"4\"", run.output);
		Assert.DoesNotContain("SUCCESSFUL PURCHASE", run.output);
	}

	[Fact]
	public void StoreVideoGivesThreeDiamondsAndListsEachPackOnce()
	{
		GameRun run = Run(null, ToMap + "click addDiamondButton;wait 1;click watchVideoGetDiamondUI_WatchButton;wait 2;show");

		Assert.Contains("diamondLabel: label \"3\"", run.output);
		Assert.Equal(1, Pref(run, "Player_VideoGetDiamond"));
		string[] packs = Lines(run.output, "goodsObjectUI").Where(l => l.Contains("getCountLabel")).ToArray();
		Assert.Equal(6, packs.Length);
		Assert.Equal(6, packs.Select(l => l.Substring(l.IndexOf('@'))).Distinct().Count());
	}

	[Fact]
	public void EmptyPropSlotOpensTheStoreOnItsPropsPage()
	{
		GameRun run = Run(null, ToMap + "click levelIcon(Clone);wait 1;click propsInfo0;wait 1;show");

		Assert.Contains("UI_StoreUI/background: texture StoreBackground", run.output);
		Assert.Contains("goodsObjectUI/goodsIcon: texture ClearLattice", run.output);
	}

	[Fact]
	public void OnlyPlainFriendsRowsSendAnInvite()
	{
		GameRun run = Run(null, "wait 1;click facebookButton;" + ToMap
			+ "click inviteButton;wait 1;show;click friendsObject;wait 1;click UI_FriendsUI/inviteButton;wait 1;click friendsObject;wait 1");

		Assert.Contains("friendsObject/buttonLabel: label \"GIFT\"", run.output);
		string[] requests = Lines(run.output, "Facebook app request");
		Assert.Single(requests);
		Assert.Contains("to 1000004", requests[0]);
	}

	// In the program itself, to hear what AudionManger plays: music muted, no sounds while off.
	[Fact]
	public void ShareAndSoundButtonsAreHonoured()
	{
		GameRun run = new GameRun();
		run.Boot(ToMap + "click shareButton;click musicButton;click soundButton;show");
		Action<string> play = commands => { foreach (string c in commands.Split(';')) Player.Command(c); };
		AudioSource[] speakers = AudionManger.inter.GetComponents<AudioSource>();
		speakers[1].lastOneShot = null;
		play("click levelIcon(Clone);wait 1");
		Assert.True(speakers[0].mute);
		Assert.Null(speakers[1].lastOneShot);

		play("click musicButton;click soundButton;show;click UI_GameLevelTargetUI/closeButton;wait 1");
		Assert.False(speakers[0].mute);
		Assert.Equal("PUZZLE_Success_Guitar_1_Fast_Three_Note_Climb_Dry_stereo", speakers[1].lastOneShot.name);
		string[] screens = Player.output.ToString().Split("== screen");
		Assert.Contains("Facebook share:", screens[0]);
		Assert.Contains("musicButton/Sprite: sprite ic_w_fx_off", screens[1]);
		Assert.Contains("soundButton/Sprite: sprite ic_w_sound_off", screens[1]);
		Assert.Contains("musicButton/Sprite: sprite ic_w_fx_on", screens[2]);
		Assert.Contains("soundButton/Sprite: sprite ic_w_sound_on", screens[2]);
	}
}
