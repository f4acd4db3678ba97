/*
 * Each test builds a GameRun from a JSON of saved prefs and drives it with a semicolon-separated
 * script of commands such as wait, click, drag, key, down, up and show. It then checks the text
 * the run wrote. Each show dumps a screen whose lines read "path: sprite or label ... @ (x, y)",
 * ending in [tap] when the element takes taps. Screens returns the dumps that ran, Play and
 * PlayWithoutException return the whole output, and Pref reads a saved value afterwards. Some
 * tests Boot a run and then call Player.Command in the same process, which lets them set statics
 * between commands and restore them in finally.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The Start and Level scenes played as a player does: start-up, the loading curtain, Facebook, back key, the
// map, the level's target screen, the energy gate and its regeneration, the daily video limit, the wallet
// across restarts, the friends panel, share, the sound buttons and the banner.
public class MapAndStartTests
{
	/// <summary>
	/// Matches by prefix, so an indented line or one with text before the path is not counted.
	/// </summary>
	static string[] Lines(string shown, string start)
	{
		return shown.Split('\n').Where(l => l.StartsWith(start)).ToArray();
	}

	// A saved time as the game writes it (DateTime.ToString), some minutes ago.
	static string Ago(double minutes)
	{
		// Formatted with the current culture, the same one DateTime.Parse uses where a saved time
		// is read back and shifted.
		return DateTime.Now.AddMinutes(-minutes).ToString();
	}

	[Fact]
	public void MapShowsProgressWalletAndCentresOnTheLastOpenLevel()
	{
		string shown = new GameRun("{\"GameLevelPass1\":1,\"GameLevelStar0\":2,\"PlayerDiamond\":7,\"PlayerGold\":40,\"PlayerEnergy\":5}")
			.PlayWithoutException(GameRun.ToMap + "show");

		// Level 1 is passed, so level 2 is the last open one: the second of the five icons sits at
		// the centre with [tap], and the third has no [tap].
		string[] icons = Lines(shown, "gameLevelRoot/levelIcon(Clone)");
		Assert.Equal(5, icons.Length);
		Assert.EndsWith("@ (540, 960) [tap]", icons[1].Trim());
		Assert.DoesNotContain("[tap]", icons[2]);
		// The first three star lines belong to the first icon; two of them are gold because
		// GameLevelStar0 is 2.
		Assert.Equal(2, Lines(shown, "openObj/star").Take(3).Count(l => l.Contains("star_gold")));
		Assert.Contains("diamondLabel: label \"7\"", shown);
		Assert.Contains("goldLabel: label \"40\"", shown);
		Assert.Contains("energyStatusLabel: label \"FULL\"", shown);
	}

	// Two groups: next and back reload the map behind the curtain, then stop at the ends; a drag down brings up
	// level 6, locked until level 5 is passed; a drag up brings back level 1.
	[Fact]
	public void GroupButtonsReloadTheMapAndADragScrollsToTheSecondGroup()
	{
		GameRun run = new GameRun();
		// The first press of each button reloads the map, and the second does nothing at the end
		// of the groups. With the first entry to the map, that makes three Level loads. Screens 0
		// and 1 are taken right after a press, while the curtain is still up.
		string[] screens = run.Screens(GameRun.ToMap + "click nextGroupButton;show;wait 2;click nextGroupButton;wait 2;"
			+ "click backGroupButton;show;wait 2;click backGroupButton;wait 2;drag 540 1800 540 200;show;drag 540 200 540 1800;show");
		// With level 5 passed, level 6 is the last open level, so the map opens on it at the
		// centre, tappable.
		string open = new GameRun("{\"GameLevelPass5\":1}").Screens(GameRun.ToMap + "show")[0];

		Assert.Equal(3, Lines(run.output, "scene Level loaded").Length);
		Assert.All(screens.Take(2), s => Assert.Contains("UI_LoadingUI: texture Loading, playing LoadingAnimation", s));
		Assert.Contains("levelIcon(Clone)/levelLabel: label \"6\" @ (540, 1520)", screens[2]);
		Assert.Contains("closeObj/Lock: sprite ic_lock @ (540, 1520)", screens[2]);
		Assert.Contains("levelIcon(Clone)/levelLabel: label \"1\" @ (540, 960)", screens[3]);
		Assert.Contains("levelIcon(Clone)/levelLabel: label \"6\" @ (540, 960)", open);
		Assert.Contains("gameLevelRoot/levelIcon(Clone): sprite btn_level @ (540, 960) [tap]", open);
	}

	[Fact]
	public void FacebookLogInHidesTheButtonAndNamesThePlayerOnTheMap()
	{
		// The log-in happens on the start screen, so the name can only reach the map label through
		// what is kept across the scene change.
		string shown = new GameRun().PlayWithoutException("wait 1;click facebookButton;wait 1;show;click startButton;wait 3;show");

		Assert.Contains("Facebook logged in as Sam Carter", shown);
		Assert.DoesNotContain("StartUI/facebookButton", shown);
		Assert.Contains("playerName: label \"Sam Carter\"", shown);
	}

	[Fact]
	public void BackKeyPromptFadesThenShowsAgainAndASecondPressQuits()
	{
		GameRun run = new GameRun();
		// The first escape shows the prompt, and 3 seconds later it has gone. A second escape
		// shows it again, and a third escape while it is up quits. The last show never runs, which
		// is why only three screens exist, and the quit line goes to run.errors.
		string[] screens = run.Screens("wait 1;key escape;wait 0.5;show;wait 3;show;key escape;wait 0.5;show;key escape;wait 1;show");

		Assert.Contains("QuitLabel: label \"Press back again to quit\"", screens[0]);
		Assert.DoesNotContain("QuitLabel", screens[1]);
		Assert.Contains("QuitLabel", screens[2]);
		Assert.Equal(3, screens.Length);
		Assert.Contains("Quit the game!", run.errors);
	}

	[Fact]
	public void StartUpRunsOnceAndEachSceneIsAPage()
	{
		GameRun run = new GameRun();
		// Three scenes load in this run, yet the ad set-up, the billing set-up and the analytics
		// start are each logged once.
		run.PlayWithoutException(GameRun.ToMap + "click levelIcon(Clone);wait 1;click playButton;wait 3");

		Assert.Single(Lines(run.errors, "InitAD"));
		Assert.Single(Lines(run.errors, "Connection Responce: 0 Setup successful"));
		Assert.Single(Lines(run.output, "Umeng Analytics.StartWithAppKeyAndChannelId"));
		Assert.Single(Lines(run.output, "Umeng Analytics.onResume"));
		// Substring(20) cuts off the 20 characters of "Umeng Analytics.Page". Game is begun but
		// not ended because the script stops inside it.
		Assert.Equal(new[] { "Begin Start", "End Start", "Begin Level", "End Level", "Begin Game" },
			Lines(run.output, "Umeng Analytics.Page").Select(l => l.Substring(20).Trim()));
	}

	[Fact]
	public void CurtainSwallowsTapsWhileItClosesThenOpensOnTheMap()
	{
		GameRun run = new GameRun();
		// The Facebook tap comes 0.3 seconds after Start, while the curtain is closing, so it is
		// logged as blocked and no log-in follows.
		string[] screens = run.Screens("wait 1;click startButton;wait 0.3;click facebookButton;show;wait 1;click levelIcon(Clone);wait 1;show");

		Assert.Contains("tap on facebookButton blocked by UI_LoadingUI", run.output);
		Assert.DoesNotContain("Facebook logged in", run.output);
		Assert.Contains("UI_LoadingUI: texture Loading, playing LoadingAnimation", screens[0]);
		Assert.DoesNotContain("UI_LoadingUI", screens[1]);
		Assert.Contains("levelLabel: label \"Level:1\"", screens[1]);
	}

	[Fact]
	public void TargetScreenShowsEachLevelsOwnGoalsAndPhrase()
	{
		// Passing levels 1 and 3 opens levels 2 and 4. The number after the icon name picks which
		// clone is clicked.
		string[] screens = new GameRun("{\"GameLevelPass1\":1,\"GameLevelPass3\":1}").Screens(GameRun.ToMap
			+ "click levelIcon(Clone) 4;wait 1;click UI_GameLevelTargetUI/closeButton;wait 1;show;"
			+ "click levelIcon(Clone) 4;wait 1;show;click levelIcon(Clone) 2;wait 1;show;down 540 960;up 540 960;wait 1;show");

		Assert.DoesNotContain("UI_GameLevelTargetUI/", screens[0]);
		Assert.Contains("levelLabel: label \"Level:4\"", screens[1]);
		// Level 4 has one Green target and a phrase of three letter objects. Level 2 has three
		// target icons and no letters.
		Assert.Contains("targetIconRoot/targetIcon: texture Green", screens[1]);
		Assert.Equal(3, Lines(screens[1], "LetterObjectUI(Clone)").Length);
		Assert.Contains("levelLabel: label \"Level:2\"", screens[2]);
		Assert.Equal(3, Lines(screens[2], "targetIconRoot/targetIcon").Length);
		Assert.Empty(Lines(screens[2], "LetterObjectUI(Clone)"));
		// a tap on the open screen, over level 4's icon beneath, stays on the screen
		Assert.Contains("levelLabel: label \"Level:2\"", screens[3]);
	}

	[Fact]
	public void WithoutEnergyAVideoGivesOneAndPlayDoesNotSpendIt()
	{
		// No PlayerEnergy is saved, so the Play press meets the out-of-energy panel. The video
		// adds one energy, and starting the level leaves that one unspent.
		GameRun run = new GameRun("{\"GameLevelPass1\":1}");
		string shown = run.PlayWithoutException(GameRun.ToMap
			+ "click levelIcon(Clone) 2;wait 1;click playButton;wait 1;show;click watchButton;wait 3;click playButton;wait 2");

		Assert.Contains("defulUI/DefulLabel: label \"OUT OF ENERGY\"", shown);
		Assert.Contains("Unity Ads plays rewardedVideo", shown);
		Assert.Contains("scene Game loaded", shown);
		Assert.Contains("Umeng GA.StartLevel level2", shown);
		Assert.Equal(1, run.Pref("PlayerEnergy"));
		Assert.Equal(1, run.Pref("Player_VideoGetEnerg"));

		// In-process: opened while no ad is ready, the panel offers the video again once one is.
		new GameRun("{\"GameLevelPass1\":1}").Boot(GameRun.ToMap + "click levelIcon(Clone) 2;wait 1");
		// Advertisement.ready is a static shared by every test in the process. The finally puts it
		// back even if a command throws.
		Advertisement.ready = false;
		try
		{
			foreach (string line in "click playButton;wait 1;show;click UI_VideoRewardsUI/closeButton;wait 1".Split(';'))
				Player.Command(line);
		}
		finally
		{
			Advertisement.ready = true;
		}
		foreach (string line in "click playButton;wait 1;show".Split(';'))
			Player.Command(line);
		// Part 0 is the output before the first show, part 1 is the panel opened with no ad ready,
		// and part 2 is the same panel opened after ads are ready again.
		string[] screens = Player.output.ToString().Split("== screen");
		Assert.DoesNotContain("defulUI/watchButton", screens[1]);
		Assert.Contains("defulUI/watchButton: sprite watchButton @ (340, 860) [tap]", screens[2]);
	}

	[Fact]
	public void EnergyComesBackAfterHalfAnHourAndTheCountdownStartsAgain()
	{
		// 31 minutes after the last gain, one energy is added. The countdown runs from that gain,
		// 30 minutes after the saved time, so about 29 minutes are left; seconds that pass during
		// start-up give 28:5x.
		GameRun run = new GameRun("{\"PlayerEnergy\":2,\"LastGetEnergyTime\":\"" + Ago(31) + "\"}");
		string shown = run.PlayWithoutException(GameRun.ToMap + "show");

		Assert.Contains("energyNumberLabel: label \"3\"", shown);
		Assert.Matches("energyStatusLabel: label \"00:(29:00|28:5\\d)\"", shown);
		Assert.Equal(3, run.Pref("PlayerEnergy"));
	}

	[Fact]
	public void EnergyDoesNotRiseBeforeHalfAnHourNorAboveFive()
	{
		// After 10 minutes, 20:00 or just under it remains. After 300 minutes, ten gains would be
		// due from 4, but the count stops at 5 and shows FULL.
		string shown = new GameRun("{\"PlayerEnergy\":2,\"LastGetEnergyTime\":\"" + Ago(10) + "\"}")
			.PlayWithoutException(GameRun.ToMap + "show");
		Assert.Contains("energyNumberLabel: label \"2\"", shown);
		Assert.Matches("energyStatusLabel: label \"00:(20:00|19:[45]\\d)\"", shown);

		shown = new GameRun("{\"PlayerEnergy\":4,\"LastGetEnergyTime\":\"" + Ago(300) + "\"}")
			.PlayWithoutException(GameRun.ToMap + "show");
		Assert.Contains("energyNumberLabel: label \"5\"", shown);
		Assert.Contains("energyStatusLabel: label \"FULL\"", shown);
	}

	[Fact]
	public void TenVideosADayThenNoneUntilTheNextDay()
	{
		const string store = GameRun.ToMap + "click addDiamondButton;wait 1;";
		GameRun run = new GameRun();
		// Ten videos bring the balance to 30, 3 each from an empty wallet. After the tenth, the
		// watch button is no longer on the store page.
		string[] screens = run.Screens(store + string.Concat(Enumerable.Repeat("click watchVideoGetDiamondUI_WatchButton;wait 2;", 10)) + "show");
		Assert.Contains("diamondLabel: label \"30\"", run.output);
		Assert.DoesNotContain("WatchButton", screens[0]);

		// A new start of the same run on the same day still hides the button, so the count is read
		// from the saved prefs.
		run.Play(store + "show");
		Assert.DoesNotContain("WatchButton", run.output);

		JObject prefs = JObject.Parse(File.ReadAllText(run.prefs));
		// Moving LastCloseAppTime back a day is enough for the next start to count a new day and
		// offer the video again.
		prefs["LastCloseAppTime"] = DateTime.Parse((string)prefs["LastCloseAppTime"]).AddDays(-1).ToString();
		File.WriteAllText(run.prefs, prefs.ToString());
		run.Play(store + "show");
		Assert.Contains("watchVideoGetDiamondUI_WatchButton @ (240, 1300) [tap]", run.output);
	}

	[Fact]
	public void OutOfMovesVideoIsNotOfferedOnceTheDaysTenAreUsed()
	{
		// The energy video counter is already at ten. After six chains, the out-of-moves panel
		// offers the diamond button but not the video.
		string shown = new GameRun("{\"GameLevelPass4\":1,\"PlayerEnergy\":5,\"Player_VideoGetEnerg\":10}").PlayWithoutException(
			GameRun.ToLevel(5) + "drag 732 1080 860 1080 860 952;wait 4;drag 348 824 476 824 476 696;wait 4;"
			+ "drag 348 952 348 824 348 696;wait 4;drag 220 1080 348 1080 348 952;wait 4;drag 220 1080 220 952 348 952;wait 4;drag 476 824 348 824 348 696;wait 4;show");

		Assert.Contains("outOfMovesLabel: label \"Out of moves!\"", shown);
		Assert.Contains("get3MovesButton", shown);
		Assert.DoesNotContain("watchVideoButton", shown);
	}

	[Fact]
	public void BannerOnTheMapAndOverSixRowBoardsOnly()
	{
		// Levels 2 and 5 are open with full energy. The map is dumped first, then level 2's board,
		// and level 5's board comes from a second run.
		const string open = "{\"GameLevelPass1\":1,\"GameLevelPass4\":1,\"PlayerEnergy\":5}";
		string[] screens = new GameRun(open).Screens(GameRun.ToMap + "show;click levelIcon(Clone) 2;wait 1;click playButton;wait 6;show");
		string six = new GameRun(open).PlayWithoutException(GameRun.ToLevel(5) + "show");

		// The props grid sits at y 100 on level 2 but at y 255 on level 5, and the map's bottom
		// bar at y 260.
		Assert.Contains("BottomBar/nextGroupButton: sprite nextGroupButton @ (840, 260)", screens[0]);
		Assert.Contains("propsUIGrid/propObjectUI: sprite propObjectUI @ (240, 100)", screens[1]);
		Assert.Contains("propsUIGrid/propObjectUI: sprite propObjectUI @ (240, 255)", six);
	}

	[Fact]
	public void OnlyPlainFriendsRowsSendAnInvite()
	{
		// The log-in comes first so the friends panel has rows. Of the three taps on the panel,
		// exactly one produces an app request, to a single id.
		string shown = new GameRun().PlayWithoutException("wait 1;click facebookButton;" + GameRun.ToMap
			+ "click inviteButton;wait 1;show;click friendsObject;wait 1;click UI_FriendsUI/inviteButton;wait 1;click friendsObject;wait 1");

		Assert.Contains("friendsObject/buttonLabel: label \"GIFT\"", shown);
		string[] requests = Lines(shown, "Facebook app request");
		Assert.Single(requests);
		Assert.Contains("to 1000004", requests[0]);
	}

	// In the program itself, to hear what AudionManger plays: music muted, no sounds while off.
	[Fact]
	public void ShareAndSoundButtonsAreHonoured()
	{
		GameRun run = new GameRun();
		run.Boot(GameRun.ToMap + "click shareButton;click musicButton;click soundButton;show");
		Action<string> play = commands => { foreach (string c in commands.Split(';')) Player.Command(c); };
		// Source 0 plays the music and is muted. Source 1 plays the effects, and its lastOneShot
		// is cleared so only sounds played after this line are seen.
		AudioSource[] speakers = AudionManger.inter.GetComponents<AudioSource>();
		speakers[1].lastOneShot = null;
		// Opening the target screen with sound off plays no effect.
		play("click levelIcon(Clone);wait 1");
		Assert.True(speakers[0].mute);
		Assert.Null(speakers[1].lastOneShot);

		// With both turned back on, closing the target screen records the success clip.
		play("click musicButton;click soundButton;show;click UI_GameLevelTargetUI/closeButton;wait 1");
		Assert.False(speakers[0].mute);
		Assert.Equal("PUZZLE_Success_Guitar_1_Fast_Three_Note_Climb_Dry_stereo", speakers[1].lastOneShot.name);
		// Part 0 holds the share line from before the first show, part 1 the off sprites and part
		// 2 the on sprites.
		string[] screens = Player.output.ToString().Split("== screen");
		Assert.Contains("Facebook share:", screens[0]);
		Assert.Contains("musicButton/Sprite: sprite ic_w_fx_off", screens[1]);
		Assert.Contains("soundButton/Sprite: sprite ic_w_sound_off", screens[1]);
		Assert.Contains("musicButton/Sprite: sprite ic_w_fx_on", screens[2]);
		Assert.Contains("soundButton/Sprite: sprite ic_w_sound_on", screens[2]);
	}
}
