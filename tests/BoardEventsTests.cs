/*
 * Tests what a level does after its moves: goal counters, crates that turn cells into other
 * pieces, a hidden area that opens, a key that falls to its cell, letter pieces that fill a
 * phrase, and the solve panel, where a letter guess wins or loses the level. The first tests run
 * the built program as a child process through GameRun and check the text each show prints. The
 * rest work in this process. Some call GamingData directly on the game's level assets; others boot
 * the program with Boot, edit a level and play it through Player commands. Every test that plays
 * in process calls Boot before it edits or loads a level.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 6: board events after each move (J31), letter levels (J34), the solve panel (J35).
public class BoardEventsTests
{
	// Five swaps on level 4 (seed 1) that pop eight Greens, the level's item goal, so the solve button turns on.
	const string GreensMet = "drag 668 504 796 504;wait 4;drag 412 1016 540 1016;wait 4;drag 668 1016 796 1016;wait 4;"
		+ "drag 156 760 156 888;wait 4;drag 412 888 540 888;wait 4;wait 2;";

	/// <summary>
	/// Counts the screen's lines that hold the text, so a line holding it twice counts once;
	/// BoardTests.Count counts every regex match instead.
	/// </summary>
	static int Count(string screen, string text)
	{
		return screen.Split('\n').Count(l => l.Contains(text));
	}

	[Fact]
	public void MovesTickItnReplaceCratesAndOpenTheHiddenArea()
	{
		// Four shows come back: s[0] before any move, s[1] one and a half seconds into the wait
		// after the ninth drag, s[2] half a second later, and s[3] after two more drags.
		string[] s = new GameRun("{\"PlayerEnergy\":5,\"GameLevelPass1\":1}").Screens(GameRun.ToLevel(2) + "show;"
			+ "drag 284 632 284 760;wait 4;drag 412 376 540 376;wait 4;drag 412 888 540 888;wait 4;drag 284 1016 284 1144;wait 4;"
			+ "drag 156 888 284 888;wait 4;drag 156 632 284 632;wait 4;drag 284 632 284 760;wait 4;drag 156 632 284 632;wait 4;"
			+ "drag 284 760 412 760;wait 1.5;show;wait 0.5;show;wait 4;drag 284 760 412 760;wait 6;drag 284 1016 412 1016;wait 6;show");

		Assert.Contains("ITNItemUI/targetLabel: label \"0/10\"", s[0]);
		Assert.Contains("targetLabel: label \"0/8\" @ (860, 370)", s[0]);
		// Skip(5) keeps row 0 from column 5 on, and the two hidden cells print as # until the area
		// opens.
		Assert.Equal(new[] { "#", "#" }, GameRun.Board(s[0])[0].Skip(5));

		// The eighth move boosts the Red pieces; the ninth kills the last crate, and the replacement icons fly in.
		Assert.Contains("targetLabel: label \"0\" @ (540, 1530)", s[1]);
		Assert.Contains("itemsRoot/getTexture: texture Crate", s[1]);
		Assert.Contains("Replaceditem", s[2]);
		Assert.Contains("itemsRoot/itemNote: texture Red", s[2]);
		Assert.Contains("ITNItemUI/targetLabel: label \"4/10\"", s[2]);
		Assert.True(Count(s[2], "itemCountLabel: label \"X3\"") >= 5);

		// Two more moves pop the eighth Blue: the hidden cells show their preset pieces and the marker goes.
		Assert.Equal(new[] { "Y", "R" }, GameRun.Board(s[3])[0].Skip(5));
		Assert.Equal(new[] { "R", "Y" }, GameRun.Board(s[3])[1].Skip(5));
		// The closing quote limits this to a label ending in /8, the Blue goal that read 0/8 in
		// s[0].
		Assert.DoesNotContain("/8\"", s[3]);
		Assert.DoesNotContain("itemNote", s[3]);
	}

	[Fact]
	public void KeySpawnedAtTheEndSpawnerFallsToItsCellAndCounts()
	{
		string[] s = new GameRun("{\"PlayerEnergy\":5,\"GameLevelPass1\":1}").Screens(GameRun.ToLevel(2)
			+ "drag 284 1144 412 1144;wait 4;show;drag 412 632 412 760;wait 4;drag 412 376 540 376;wait 0.5;show;wait 3.5;show");

		// Board indexes [row][column] from row 0: after the first move the key is at row 4, column
		// 3, and by s[1] it has fallen to row 0 of that column.
		Assert.Equal("K", GameRun.Board(s[0])[4][3]);
		Assert.Contains("texture Key @ (680, 1600)", s[0]);
		Assert.Equal("K", GameRun.Board(s[1])[0][3]);
		Assert.Contains("targetLabel: label \"1\" @ (680, 1530)", s[2]);
		// This compares whole cells with K, so it checks that no cell holds the key once the goal
		// label reads 1.
		Assert.DoesNotContain("K", GameRun.Board(s[2]).SelectMany(row => row));
	}

	[Fact]
	public void PoppedLetterPiecesFillThePhrase()
	{
		// s[0] is the level before any move, and s[1] follows two drags.
		string[] s = new GameRun("{\"PlayerEnergy\":5,\"GameLevelPass3\":1}").Screens(GameRun.ToLevel(4)
			+ "show;drag 668 504 796 504;wait 4;drag 412 376 540 376;wait 4;show");

		Assert.Equal(3, Count(s[0], "LetterObjectUI(Clone)/background"));
		Assert.Equal(0, Count(s[0], "LetterObjectUI(Clone)/letterLabel"));
		Assert.Contains("Item(Clone)/letterLabel: label \"T\"", s[0]);
		// The trailing newline pins the end of the line, so nothing may follow the solve button's
		// position on it.
		Assert.Contains("GameUI/solveButton: sprite solveButton @ (960, 1720)\n", s[0]);

		// After the T piece pops, one of the three letter slots shows T at (640, 1440), and the
		// screen still reports Gaming.
		Assert.Contains("LetterObjectUI(Clone)/letterLabel: label \"T\" @ (640, 1440)", s[1]);
		Assert.Contains("GetLetterUI(Clone)/letterLabel: label \"T\"", s[1]);
		Assert.Equal(1, Count(s[1], "LetterObjectUI(Clone)/letterLabel"));
		Assert.Contains("Gaming", s[1]);
	}

	[Fact]
	public void SolvingTheLastLetterWinsTheLevel()
	{
		GameRun run = new GameRun("{\"PlayerEnergy\":5,\"GameLevelPass3\":1}");
		// GreensMet first meets the item goal, so the solve button can be tapped. Five shows
		// follow: s[0] with the panel open, s[1] after closing it, s[2] a second after guessing A,
		// s[3] one second later and s[4] twenty seconds after that.
		string[] s = run.Screens(GameRun.ToLevel(4) + GreensMet
			+ "click solveButton;show;click closeButton;show;click solveButton;click Letter_A;wait 1;show;wait 1;show;wait 20;show");

		// Each of the 26 letter buttons prints one line holding UI_Solv_LetterUI/Letter_.
		Assert.Equal(26, Count(s[0], "UI_Solv_LetterUI/Letter_"));
		Assert.Contains("UI_Solv_LetterUI/closeButton", s[0]);
		Assert.Equal(0, Count(s[1], "UI_Solv_LetterUI/"));
		Assert.Contains("GetLetterEffect(Clone)/letterLabel: label \"A\"", s[2]);
		Assert.DoesNotContain("UI_Solv_LetterUI/closeButton", s[2]);
		// A right guess moves the level to LevelCompose while the guessed letter flies to its
		// slot, which shows it by s[3].
		Assert.Contains("LevelCompose", s[2]);
		Assert.Contains("LetterObjectUI(Clone)/letterLabel: label \"A\" @ (440, 1440)", s[3]);
		Assert.Contains("UI_LevelPassUI/showLetterInfo: label \"Art is long, life is short.\"", s[4]);
		// Pref reads the prefs file the child process wrote, so the win is saved as GameLevelPass4
		// set to 1.
		Assert.Equal(1, run.Pref("GameLevelPass4"));
	}

	[Fact]
	public void AWrongGuessEndsTheLevel()
	{
		GameRun run = new GameRun("{\"PlayerEnergy\":5,\"GameLevelPass3\":1}");
		// There is only one show, two seconds after Z is tapped; Z does not occur in the level's
		// phrase.
		string[] s = run.Screens(GameRun.ToLevel(4) + GreensMet + "click solveButton;click Letter_Z;wait 2;show");

		// The failure is checked in the program's printed output, where level4 is logged as
		// failed, not on a screen.
		Assert.Contains("Umeng GA.FailLevel level4", run.output);
		Assert.Contains("UI_GameOverUI/homeButton", s[0]);
		// Energy falls from the 5 the prefs start with to 4.
		Assert.Contains("UI_GameOverUI/energyCountLabel: label \"4\"", s[0]);
		Assert.DoesNotContain("LetterObjectUI(Clone)/letterLabel: label \"Z\"", s[0]);
	}

	[Fact]
	public void TheSolveButtonCannotBeTappedOnALevelWithoutAPhrase()
	{
		// No show is typed, so PlayWithoutException returns the whole output and the checks read
		// the program's own messages: the tap is refused and Letter_Q never becomes active.
		string output = new GameRun().PlayWithoutException(GameRun.ToLevel(1) + "click solveButton;wait 1;click Letter_Q");

		Assert.Contains("solveButton cannot be tapped", output);
		Assert.Contains("no active object Letter_Q", output);
	}

	[Fact]
	public void TheTargetScreenShowsOnlyTheOpenLevelsPhrase()
	{
		// The number after levelIcon(Clone) picks the level, as in ToLevel. Level 4's screen is
		// opened and closed first, so s[0], level 1's screen, would show its letter slots if they
		// lingered; s[1] is level 4 again, with its three slots.
		string[] s = new GameRun("{\"PlayerEnergy\":5,\"GameLevelPass3\":1}").Screens(GameRun.ToMap
			+ "click levelIcon(Clone) 4;wait 1;click closeButton;wait 1;click levelIcon(Clone) 1;wait 1;show;"
			+ "click closeButton;wait 1;click levelIcon(Clone) 4;wait 1;show");

		Assert.Equal(0, Count(s[0], "LetterObjectUI(Clone)/background"));
		Assert.Equal(3, Count(s[1], "LetterObjectUI(Clone)/background"));
	}

	// In-process: the game's own data, with pieces made in code.
	static UI_ItemUI Piece(Item item, int count)
	{
		// Builds a piece with no board: an inactive object with a UI_ItemUI whose private _item
		// field is set through TestSetup.Set and whose itemCount is set, and the tests pass the
		// same number to OnItemDie.
		GameObject go = new GameObject("piece");
		go.SetActive(false);
		UI_ItemUI piece = go.AddComponent<UI_ItemUI>();
		TestSetup.Set(piece, "_item", item);
		piece.itemCount = count;
		return piece;
	}

	static Item Find(string name)
	{
		// Loads the prefab at Items/<name> and returns its Item; an unknown name makes
		// Resources.Load return null, and GetComponent then throws.
		return ((GameObject)Resources.Load("Items/" + name, typeof(GameObject))).GetComponent<Item>();
	}

	static GameLevel Level(int index)
	{
		// Takes the GameLevelManger prefab's first group and the level at a zero-based index, so
		// Level(0) is level 1 and Level(3) is level 4.
		return ((GameObject)Resources.Load("GameLevelManger", typeof(GameObject))).GetComponent<GameLevelManger>().GetGroup(0).GetLevel(index);
	}

	[Fact]
	public void BoostedPiecesCountTheirNumberAndTheHiddenAreaItemStopsAtItsCount()
	{
		// Level(1) is level 2, whose target 0 counts 30 Reds and which has a hidden area.
		GameLevel level = Level(1);
		GamingData data = new GamingData(level);
		Item red = Find("Red"), blue = Find("Blue");

		// ITN boosts only Deful goal pieces; a boosted piece adds its number to the goal, one to the death tally.
		Assert.True(data.IsDefulTargetItem(red));
		Assert.False(data.IsDefulTargetItem(Find("Crate")));
		Assert.False(data.IsDefulTargetItem(Find("Green")));
		// A Red with count 3 dying moves target 0 from 0/30 to 3/30, but the Red death tally rises
		// by one.
		data.OnItemDie(Piece(red, 3), 3);
		Assert.Equal("3/30", data.GetTargetItemString(0));
		Assert.Equal(1, data.GetItemDieCount(red));

		// The hidden area's item spawns until it died needCount times.
		for (int i = 0; i < level.hideMapSetting.needCount; i++)
		{
			// Each pass checks that Blue is still loadable, then kills one Blue of count 1, so the
			// check after the loop shows that needCount deaths are enough to remove it.
			Assert.Contains(blue, data.GetAllCanLoadItem());
			data.OnItemDie(Piece(blue, 1), 1);
		}
		Assert.DoesNotContain(blue, data.GetAllCanLoadItem());
		Assert.Contains(red, data.GetAllCanLoadItem());
	}

	[Fact]
	public void LetterGoalsComeFromThePhraseAndAllFoundMeetsThem()
	{
		// A bare level made in code, with the letter pass type and a phrase of repeated letters, a
		// comma, spaces and a bang, whose distinct letters are A, R and T.
		GameLevel level = new GameObject("level").AddComponent<GameLevel>();
		level.passType = GameLevelPassType.Letter;
		level.levelTargetLetter = "Art, a t!";
		GamingData data = new GamingData(level);

		Assert.False(data.IsMeetGetLetter);
		Assert.False(data.SetLetterTargetGet("Z"));
		Assert.False(data.LetterIsCanLoad("Z"));
		// Matching ignores case: a finds A, and a second A is refused because it has already been
		// got.
		Assert.True(data.SetLetterTargetGet("a"));
		Assert.False(data.SetLetterTargetGet("A"));
		Assert.False(data.LetterIsCanGet("A"));
		Assert.True(data.SetLetterTargetGet("R"));
		Assert.False(data.IsMeetGetLetter);
		// T completes the set even though it occurs twice in the phrase, so each distinct letter
		// is needed once.
		Assert.True(data.SetLetterTargetGet("T"));
		Assert.True(data.IsMeetGetLetter);
		// The random letter is none of the found letters and not Z, which LetterIsCanLoad refused
		// for this phrase.
		Assert.DoesNotContain(data.GetRandomLevelLetter(), new[] { "A", "R", "T", "Z" });
	}

	// Starts the program in-process (seed 1); returns its log.
	static StringWriter Boot()
	{
		// The GameRun gets no JSON, so its prefs file is not written before the run; Player.log is
		// the StringWriter that GameRun.Boot installs, which makes the cast hold.
		new GameRun().Boot("");
		return (StringWriter)Player.log;
	}

	static void Play(GameLevel level)
	{
		// Sets the level before loading the Game scene, then waits six seconds, the same wait
		// ToLevel allows after playButton.
		GameManger.SetGameLevel(level);
		Application.LoadLevel("Game");
		Player.Command("wait 6");
	}

	// Level 1 with one move, to pop this many Reds; the move swaps three Reds into line.
	static void PlayTheLastMove(int reds)
	{
		// Level(0) becomes a one-move level with a single DieCount goal of Reds. At seed 1, level
		// 1's row 0 reads R R G R Y B, and the drag from x 476 to 604 at y 440 swaps cells (2,0)
		// and (3,0), giving R R R G Y B.
		GameLevel level = Level(0);
		level.passType = GameLevelPassType.PopItem;
		level.stepCount = 1;
		TestSetup.Set(level, "levelTargets", new List<GameLevel.LevelTarget> {
			new GameLevel.LevelTarget { targetItem = Find("Red"), targetCount = reds, targetType = GameLevel.LevelTargetType.DieCount } });
		Play(level);
		Player.Command("drag 476 440 604 440");
	}

	[Fact]
	public void TheLastMoveThatMeetsTheGoalWinsWhileItsPiecesFly()
	{
		StringWriter log = Boot();
		// Three Reds meet a goal of three with the only move, so the level must not be lost while
		// they still fly.
		PlayTheLastMove(3);
		Player.Command("wait 3");
		Assert.Equal("3/3", GameManger.gamingData.GetTargetItemString(0));
		Assert.NotEqual(GameStatus.LevelLose, GameManger.inter.gameStatus);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void NoSwapIsTakenAfterTheLastMoveWhileItsPiecesFly()
	{
		StringWriter log = Boot();
		PlayTheLastMove(30);
		// Waits frame by frame for Gaming, then checks that pieces from the last move are still
		// dying, so the next drag falls in that window.
		while (GameManger.inter.gameStatus != GameStatus.Gaming)
			Player.Frames(1);
		Assert.NotEmpty(GameManger.gamingData.curDeathingItem);
		// Three Reds in the top row, one swap away; no move is left for it.
		Player.Command("drag 476 1080 604 1080");
		Player.Command("wait 3");
		// 60 is the score of the three Reds alone, what one line of three earns on level 1; the
		// second drag adds nothing, and the level is lost.
		Assert.Equal(60, GameManger.gamingData.getGameScore);
		Assert.Equal(GameStatus.LevelLose, GameManger.inter.gameStatus);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void CratesSidePoppedByAGroupAllDieAndGiveTheirEvents()
	{
		StringWriter log = Boot();
		GameLevel level = Level(0);
		GameObject crate = (GameObject)Resources.Load("Items/Crate", typeof(GameObject));
		// With life 1, each crate dies from one side pop; the crates go on layer 0 of (0,1), (1,1)
		// and (2,1), in row 1 beside the three Reds that the swap lines up in row 0.
		crate.GetComponent<Item>().life = 1;
		for (int x = 0; x < 3; x++)
			level.GetLattice(x, 1).GetDefulLayer(0).layerObject = crate;
		Play(level);

		// Swaps the Green at (2,0) with the Red at (3,0): three Reds pop under the three crates.
		Player.Command("drag 476 440 604 440");
		Player.Command("wait 3");
		Assert.Equal(3, GameManger.gamingData.GetItemDieCount(crate.GetComponent<Item>()));
		// The level's eight moves, one spent on the swap and three added as the three crates'
		// events: 8 - 1 + 3 = 10.
		Assert.Equal(8 - 1 + 3, GameManger.gamingData.getGameStep);
		// No crate is left mid-death after the three seconds.
		Assert.Empty(GameManger.gamingData.curDeathingItem);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void EachReplaceEventGetsItsOwnCellsWhileCellsLast()
	{
		// There are two runs. In the first, the board has room for both events, 2 Red cells and 3
		// Blue. In the second, 30 and 30 ask for more cells than are free.
		foreach (int[] counts in new[] { new[] { 2, 3 }, new[] { 30, 30 } })
		{
			StringWriter log = Boot();
			GameLevel level = Level(0);
			Item crate = Find("Crate");
			crate.life = 1;
			// The crate turns counts[0] cells Red (its own event) and counts[1] Blue.
			crate.onPlayerDeathSpecialEvent[1].count = counts[0];
			crate.onPlayerDeathSpecialEvent.Add(new Item.SpecialEventSetting { eventType = ItemSpecialEventType.ReplacedItems, item = Find("Blue"), count = counts[1] });
			level.GetLattice(1, 1).GetDefulLayer(0).layerObject = crate.gameObject;
			Play(level);
			Dictionary<string, int> replaced = new Dictionary<string, int>();
			// The handler keeps the last cell count seen for each item name.
			GameManger.inter.onReplacedItems += (cells, item) => replaced[item.name] = cells.Count;

			// The swap pops the crate; the replacing comes when the next move (one that swaps back) ends.
			Player.Command("drag 476 440 604 440");
			Player.Command("wait 6");
			Player.Command("drag 220 440 348 440");
			Player.Command("wait 4");
			Assert.DoesNotContain("Exception", log.ToString());
			// Red's event comes first in the crate's list, so when the events alternate, Red ends
			// level with Blue or one cell ahead.
			if (counts[0] == 2)
				Assert.Equal(new[] { 2, 3 }, new[] { replaced["Red"], replaced["Blue"] });
			else // Fewer free cells than both ask for: the events take turns until none is left.
				Assert.InRange(replaced["Red"] - replaced["Blue"], 0, 1);
		}
	}

	[Fact]
	public void ACrateWhoseFlightEndsWhileCellsAreReplacedIsReplacedNext()
	{
		StringWriter log = Boot();
		GameLevel level = Level(0);
		Item crate = Find("Crate");
		crate.life = 1;
		level.GetLattice(1, 1).GetDefulLayer(0).layerObject = crate.gameObject;
		level.GetLattice(5, 5).GetDefulLayer(0).layerObject = crate.gameObject;
		Play(level);
		List<int> reds = new List<int>();
		// Records each replace event's cell count, in order.
		GameManger.inter.onReplacedItems += (cells, item) => reds.Add(cells.Count);

		Player.Command("drag 476 440 604 440");
		Player.Command("wait 6");
		Player.Command("drag 220 440 348 440");
		// Steps frame by frame until the first crate's replacing is under way.
		while (GameManger.inter.gameStatus != GameStatus.Replaceditem)
			Player.Frames(1);
		// One frame on, the first crate's cells are being replaced when the crate at (5,5) ends its flight.
		Player.Frames(1);
		// The crate at (5,5) is killed by hand: its special event is flagged and the die event is
		// raised with count 1.
		UI_ItemUI late = GameManger.inter.getLatticeMatrix.GetLattice(5, 5).GetLastDefulLayer().layerObject.GetComponent<UI_ItemUI>();
		late.isDoSpecialEvent = true;
		GameManger.inter.onItemDieEvent(late, 1);
		Player.Command("wait 4");
		// Both crates replace two cells each, the late one after the first, not skipped.
		Assert.Equal(new[] { 2, 2 }, reds);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void APieceWithNothingUnderItSwappedOntoALinePieceStillBlasts()
	{
		foreach (string other in new[] { "PropH", "PropBomb" })
		{
			StringWriter log = Boot();
			GameLevel level = Level(0);
			// (2,0) holds a line piece over its Green; (3,0) holds only a piece, and it is dragged onto (2,0).
			level.GetLattice(2, 0).AddDefulLayer(new Lattice.LatticeLayer { layerObject = Find("PropV").gameObject });
			level.GetLattice(3, 0).GetDefulLayer(0).layerObject = Find(other).gameObject;
			Play(level);

			// Drags from (3,0) at x 604 to (2,0) at x 476 on row 0.
			Player.Command("drag 604 440 476 440");
			Player.Command("wait 5");
			Assert.DoesNotContain("Exception", log.ToString());
			// Seven of the eight moves remain and play goes on, so the blast cost one move and
			// ended.
			Assert.Equal(7, GameManger.gamingData.getGameStep);
			Assert.Equal(GameStatus.Gaming, GameManger.inter.gameStatus);
		}
	}

	[Fact]
	public void TwoBombsSwappedTogetherSpareTheKey()
	{
		StringWriter log = Boot();
		GameLevel level = Level(0);
		// Bombs over the Green at (2,0) and the Red at (3,0); the Key at (2,1), in their blast.
		level.GetLattice(2, 0).AddDefulLayer(new Lattice.LatticeLayer { layerObject = Find("PropBomb").gameObject });
		level.GetLattice(3, 0).AddDefulLayer(new Lattice.LatticeLayer { layerObject = Find("PropBomb").gameObject });
		// The Key takes the place of (2,1)'s own piece instead of being laid over it.
		level.GetLattice(2, 1).GetDefulLayer(0).layerObject = Find("Key").gameObject;
		Play(level);

		Player.Command("drag 604 440 476 440");
		Player.Command("wait 5");
		Assert.Equal(0, GameManger.gamingData.GetItemDieCount(Find("Key")));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void ClosingTheSolvePanelHidesTheBannerOnASevenRowBoard()
	{
		StringWriter log = Boot();
		// Level(3) is level 4, the seven-row board; the banner is off during play and follows the
		// solve panel's Show and Hide.
		Play(Level(3));
		Assert.False(ADManger.inter.bannerIsShow);
		UI_Solv_LetterUI.inter.Show();
		Assert.True(ADManger.inter.bannerIsShow);
		UI_Solv_LetterUI.inter.Hide();
		Assert.False(ADManger.inter.bannerIsShow);
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
