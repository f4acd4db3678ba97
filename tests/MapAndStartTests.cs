using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

// The Start and Level scenes played as a player does: start, Facebook, back key, the map, the level's
// target screen, the energy gate, the store, the friends panel, share and the sound buttons.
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
	public void BackKeyTwiceQuits()
	{
		GameRun run = Run(null, "wait 1;key escape;wait 0.5;show;key escape;wait 1;show");

		Assert.Contains("QuitLabel: label \"Press back again to quit\"", run.output);
		Assert.Contains("Quit the game!", run.errors);
		Assert.Single(Lines(run.output, "== screen"));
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
	public void OutOfEnergyStoreRefillsEnergyForTenDiamonds()
	{
		GameRun run = Run("{\"GameLevelPass1\":1,\"PlayerDiamond\":12}", ToMap
			+ "click levelIcon(Clone) 2;wait 1;click playButton;wait 1;click goToStoreButton;wait 1;click buyEnegyButton;wait 1;show");

		Assert.Contains("energyNumberLabel: label \"5\"", run.output);
		Assert.Contains("diamondLabel: label \"2\"", run.output);
		Assert.Equal(5, Pref(run, "PlayerEnergy"));
		Assert.Equal(2, Pref(run, "PlayerDiamond"));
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

	[Fact]
	public void ShareAndSoundButtons()
	{
		GameRun run = Run(null, ToMap + "click shareButton;click musicButton;click soundButton;show;click soundButton;show");
		string[] screens = run.output.Split("== screen");

		Assert.Contains("Facebook share:", run.output);
		Assert.Contains("musicButton/Sprite: sprite ic_w_fx_off", screens[1]);
		Assert.Contains("soundButton/Sprite: sprite ic_w_sound_off", screens[1]);
		Assert.Contains("soundButton/Sprite: sprite ic_w_sound_on", screens[2]);
	}
}
