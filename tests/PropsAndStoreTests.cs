/*
 * Plays levels and the store through GameRun scripts, then checks screen dumps and saved prefs.
 * For props, GameRun.Board turns a dump into rows of piece names indexed [row][column], and the
 * tests compare boards before and after. The taps use x = 220 + 128·column and y = 440 + 128·row,
 * so (604, 696) is column 3, row 2. UseProp runs a whole prop use and returns the run too, so
 * saved counts can be read. Store tests track the diamond, gold, energy and prop counts through
 * labels and prefs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Props on the board (J36) and the store (J14-J19), played through the real scenes.
public class PropsAndStoreTests
{
	/// <summary>
	/// Picks element x of every row, which is one column of the board, in row order.
	/// </summary>
	static string[] Column(string[][] board, int x) { return board.Select(r => r[x]).ToArray(); }

	/// <summary>
	/// Everything from the last screen marker to the end, which is the final dump.
	/// </summary>
	static string LastShow(string shown) { return shown.Substring(shown.LastIndexOf("== screen")); }

	// One prop used on a cell of the level: the screen before and after.
	static (string before, string after, GameRun run) UseProp(string prefs, string slot, int x, int y, int level = 1, string settle = "4")
	{
		GameRun run = new GameRun(prefs);
		// The script shows the board, picks the slot, taps the cell, confirms with yesButton and
		// waits the settle time before the last show.
		string shown = run.PlayWithoutException(GameRun.ToLevel(level) + "show;click " + slot + ";wait 1;down " + x + " " + y
			+ ";up " + x + " " + y + ";click yesButton;wait " + settle + ";show");
		// before is everything up to the last dump, so it still holds the first dump, the one
		// Board reads.
		return (shown.Substring(0, shown.LastIndexOf("== screen")), LastShow(shown), run);
	}

	[Fact]
	public void PropIsChosenThenUsedOnTheTappedCellWithoutSpendingAMove()
	{
		GameRun run = new GameRun("{\"PlayerEnergy\":5,\"Props_ClearLattice\":2}");
		// The first use is cancelled with noButton, which leaves 2 props and 8 moves. The second
		// stops in ChooseUseProps with the selection on the tapped cell until yesButton is
		// pressed.
		string[] screens = run.Screens(GameRun.ToLevel(1) + "show;click propObjectUI;wait 1;down 604 696;up 604 696;click noButton;wait 1;show;"
			+ "click propObjectUI;wait 1;down 604 696;up 604 696;wait 0.5;show;click yesButton;wait 3;show");

		Assert.Contains("Gaming, moves 8", screens[1]);
		Assert.Contains("propObjectUI/countLabel: label \"2\"", screens[1]);
		Assert.Contains("ChooseUseProps", screens[2]);
		Assert.Contains("selectIcon: sprite selectIcon @ (604, 696)", screens[2]);

		string[][] before = GameRun.Board(screens[0]), after = GameRun.Board(screens[3]);
		Assert.Contains("Gaming, moves 8", screens[3]);
		Assert.Contains("propObjectUI/countLabel: label \"1\"", screens[3]);
		Assert.Equal(1, run.Pref("Props_ClearLattice"));
		for (int x = 0; x < 6; x++)
			if (x != 3)
				Assert.Equal(Column(before, x), Column(after, x));
		// Only column 3 changes. Rows 0 and 1 stay, the cleared row 2 is filled by old rows 3 to
		// 5, and index 5 gets a new piece.
		Assert.Equal(Column(before, 3).Take(2).Concat(Column(before, 3).Skip(3)), Column(after, 3).Take(5));
	}

	[Fact]
	public void BoughtAndSpentPropCountsAreKeptAcrossRestarts()
	{
		GameRun run = new GameRun("{\"PlayerEnergy\":5,\"PlayerDiamond\":12}");
		// Pay button 1 on the props page costs 10 of the 12 diamonds and leaves 2.
		run.Play(GameRun.ToMap + "click storeButton;wait 1;click payButton 1;wait 1");
		Assert.Equal(2, run.Pref("PlayerDiamond"));

		string shown = run.PlayWithoutException(GameRun.ToLevel(1) + "show;click propObjectUI;wait 1;down 348 696;up 348 696;click yesButton;wait 3");
		// The pack gave 3 ClearLattice props. After one use, 2 are saved and shown on the next
		// level's target screen.
		Assert.Contains("propObjectUI/countLabel: label \"3\"", shown);

		shown = run.Play(GameRun.ToMap + "click levelIcon(Clone);wait 1;show;click propsInfo1;wait 1;show");
		Assert.Contains("showInfoObj/countLabel: label \"2\"", shown);
		Assert.Contains("goodsObjectUI/goodsIcon: texture ClearLattice", shown);
	}

	[Fact]
	public void EmptySlotOpensTheStoresPropsPageAndTheBoughtPropsShowInTheSlot()
	{
		GameRun run = new GameRun("{\"PlayerEnergy\":5,\"PlayerDiamond\":20}");
		// Empty slot 1 opens the store while the game stays in Gaming. Pay button 2 gives 3
		// Horizontal props for 15 of the 20 diamonds.
		string[] screens = run.Screens(GameRun.ToLevel(1) + "click propObjectUI(Clone) 1;wait 1;show;click payButton 2;wait 1;show");

		Assert.Contains("Gaming", screens[0]);
		Assert.Contains("UI_StoreUI/background", screens[0]);
		Assert.Equal(5, screens[0].Split('\n').Count(l => l.Contains("/payButton: ")));
		Assert.DoesNotContain("UI_StoreUI/background", screens[1]);
		Assert.Contains("propObjectUI(Clone)/countLabel: label \"3\"", screens[1]);
		Assert.Contains("successfulUI/goodsTexture: texture Horizontal", screens[1]);
		Assert.Equal(5, run.Pref("PlayerDiamond"));
		Assert.Equal(3, run.Pref("Props_Horizontal"));
	}

	[Fact]
	public void MapButtonsOpenEachStorePage()
	{
		GameRun run = new GameRun("{\"PlayerEnergy\":2}");
		string[] screens = run.Screens(GameRun.ToMap + "click addGoldButton;wait 1;show;click UI_StoreUI/closeButton;wait 1;show;"
			+ "click addDiamondButton;wait 1;show;click UI_StoreUI/closeButton;wait 1;click storeButton;wait 1;show;"
			+ "click UI_StoreUI/closeButton;wait 1;click addEnergyButton;wait 1;show");

		// The third space-separated token of a goodsIcon line is its texture name: "path: texture
		// Gold" gives Gold.
		Func<string, string[]> cards = s => s.Split('\n').Where(l => l.Contains("/goodsIcon: ")).Select(l => l.Split(' ')[2]).ToArray();
		Assert.Equal(new[] { "Gold", "Gold", "Gold" }, cards(screens[0]));
		Assert.DoesNotContain("UI_StoreUI", screens[1]);
		Assert.Equal(Enumerable.Repeat("Diamond", 6), cards(screens[2]));
		Assert.Contains(screens[2].Split('\n'), l => l.Contains("/watchVideoGetDiamondUI_WatchButton: ") && l.EndsWith("[tap]"));
		Assert.Equal(new[] { "ClearLattice", "Horizontal", "Vertical", "SamePop", "ITNProps" }, cards(screens[3]));
		Assert.Empty(cards(screens[4]));
		Assert.Contains("buyEnegyUI/buyEnegyButton", screens[4]);
	}

	[Fact]
	public void GoldPackIsBoughtWithDiamondsOrRefusedWhenShort()
	{
		GameRun run = new GameRun("{\"PlayerEnergy\":5,\"PlayerDiamond\":15}");
		// Pay button 1 turns 10 of the 15 diamonds into 100 gold. Its success panel has gone 2
		// seconds later, and pay button 2, too dear for the 5 left, shows the failed panel and
		// keeps the store open.
		string[] screens = run.Screens(GameRun.ToMap + "click addGoldButton;wait 1;click payButton 1;wait 1;show;wait 2;show;"
			+ "click addGoldButton;wait 1;click payButton 2;wait 1;show");

		Assert.Contains("goldLabel: label \"100\"", screens[0]);
		Assert.Contains("diamondLabel: label \"5\"", screens[0]);
		Assert.Contains("successfulUI/getCount: label \"100\"", screens[0]);
		Assert.DoesNotContain("UI_StoreUI/background", screens[0]);
		Assert.DoesNotContain("successfulUI", screens[1]);
		Assert.Contains("failedUI/pailedTexture: texture Diamond", screens[2]);
		Assert.Contains("UI_StoreUI/background", screens[2]);
		Assert.Equal(5, run.Pref("PlayerDiamond"));
		Assert.Equal(100, run.Pref("PlayerGold"));
	}

	[Fact]
	public void EnergyIsRefilledForTenDiamondsOrTheDiamondPageOpens()
	{
		GameRun run = new GameRun("{\"GameLevelPass1\":1,\"PlayerDiamond\":12}");
		// No energy is saved, so Play shows the out-of-energy panel. The refill costs 10 of 12
		// diamonds and sets energy to 5.
		string shown = run.PlayWithoutException(GameRun.ToMap
			+ "click levelIcon(Clone) 2;wait 1;click playButton;wait 1;click goToStoreButton;wait 1;click buyEnegyButton;wait 1;show");
		Assert.Contains("energyNumberLabel: label \"5\"", shown);
		Assert.Contains("diamondLabel: label \"2\"", shown);
		Assert.DoesNotContain("UI_StoreUI/background", shown);
		Assert.Equal(5, run.Pref("PlayerEnergy"));

		run = new GameRun("{\"PlayerEnergy\":2,\"PlayerDiamond\":9}");
		// With 9 diamonds the refill is refused: the diamond page opens with its six packs, and
		// energy and diamonds stay as they were.
		shown = run.Play(GameRun.ToMap + "click addEnergyButton;wait 1;click buyEnegyButton;wait 1;show");
		Assert.Contains("energyNumberLabel: label \"2\"", shown);
		Assert.DoesNotContain("buyEnegyUI", shown);
		Assert.Equal(6, shown.Split('\n').Count(l => l.Contains("goodsIcon: texture Diamond")));
		Assert.Equal(9, run.Pref("PlayerDiamond"));
	}

	[Fact]
	public void VideoOfferGivesThreeDiamondsAndListsTheDiamondPacksOnce()
	{
		GameRun run = new GameRun("{\"PlayerEnergy\":5,\"PlayerDiamond\":5}");
		// One video adds 3 to the 5 diamonds. Distinct lines show that the page lists each of its
		// six packs once.
		string shown = run.PlayWithoutException(GameRun.ToMap + "click addDiamondButton;wait 1;click watchVideoGetDiamondUI_WatchButton;wait 1;show");

		Assert.Contains("Unity Ads plays rewardedVideo", shown);
		Assert.Contains("diamondLabel: label \"8\"", shown);
		Assert.Contains("successfulUI/getCount: label \"3\"", shown);
		string[] packs = shown.Split('\n').Where(l => l.Contains("goodsIcon: texture Diamond")).ToArray();
		Assert.Equal(6, packs.Length);
		Assert.Equal(6, packs.Distinct().Count());
		Assert.Equal(8, run.Pref("PlayerDiamond"));
		Assert.Equal(1, run.Pref("Player_VideoGetDiamond"));
	}

	[Fact]
	public void UnpaidDiamondPackAddsNothing()
	{
		GameRun run = new GameRun("{\"PlayerEnergy\":5,\"PlayerDiamond\":5}");
		// The purchase fails, so the balance stays 5 and the store is closed in the final dump.
		string shown = run.PlayWithoutException(GameRun.ToMap + "click addDiamondButton;wait 1;click payButton 1;wait 1;show");

		Assert.Contains("Android message: Product Purchase Failed", shown);
		Assert.Contains("diamondLabel: label \"5\"", shown);
		Assert.DoesNotContain("successfulUI", shown);
		Assert.DoesNotContain("UI_StoreUI/background", LastShow(shown));
		Assert.Equal(5, run.Pref("PlayerDiamond"));
	}

	// In-process: only test code may make the billing stand-in answer paid.
	[Fact]
	public void PaidDiamondPackIsConsumedAndAddsItsDiamonds()
	{
		GameRun run = new GameRun("{\"PlayerEnergy\":5,\"PlayerDiamond\":5}");
		run.Boot(GameRun.ToMap + "click addDiamondButton;wait 1");
		// paid is a static. It is set only for these commands and reset in finally so the other
		// tests see a failed payment again.
		AndroidInAppPurchaseManager.paid = true;
		try
		{
			foreach (string line in new[] { "click payButton 2", "wait 1", "show" })
				Player.Command(line);
		}
		finally
		{
			AndroidInAppPurchaseManager.paid = false;
		}
		Assert.DoesNotContain("Exception", Player.log.ToString());
		Assert.Contains("Cousume Responce: 0", Player.log.ToString());
		// Pack 2 adds 55 to the 5 diamonds, which gives 60 both in memory and in prefs.
		Assert.Equal(60, PlayerDataManger.inter.diamond);
		Assert.Equal(60, PlayerPrefs.GetInt("PlayerDiamond"));
		Assert.Contains("successfulUI/getCount: label \"55\"", Player.output.ToString());
	}

	[Fact]
	public void HorizontalPropClearsTheRowOfTheCell()
	{
		// (604, 696) is row 2. Rows 0 and 1 stay, and old rows 3 to 5 move into rows 2 to 4.
		var use = UseProp("{\"PlayerEnergy\":5,\"Props_Horizontal\":1}", "propObjectUI(Clone) 1", 604, 696);
		string[][] after = GameRun.Board(use.after);
		Assert.Contains("Gaming, moves 8", use.after);
		Assert.Equal(GameRun.Board(use.before).Take(2), after.Take(2));
		Assert.Equal(GameRun.Board(use.before).Skip(3).Take(3), after.Skip(2).Take(3));
		Assert.Equal(0, use.run.Pref("Props_Horizontal"));
	}

	[Fact]
	public void VerticalPropClearsTheColumnOfTheCell()
	{
		// (348, 440) is column 1. Every other column is unchanged, and column 1 must differ.
		var use = UseProp("{\"PlayerEnergy\":5,\"Props_Vertical\":1}", "propObjectUI(Clone) 2", 348, 440);
		string[][] after = GameRun.Board(use.after);
		Assert.Contains("Gaming, moves 8", use.after);
		for (int x = 0; x < 6; x++)
			if (x != 1)
				Assert.Equal(Column(GameRun.Board(use.before), x), Column(after, x));
		Assert.NotEqual(Column(GameRun.Board(use.before), 1), Column(after, 1));
	}

	[Fact]
	public void SameColourPropPopsEveryPieceOfTheCellsColour()
	{
		var use = UseProp("{\"PlayerEnergy\":5,\"Props_SamePop\":1}", "propObjectUI(Clone) 3", 860, 440, 1, "2.7");
		string[][] before = GameRun.Board(use.before);
		// (860, 440) is row 0, column 5. Each other piece of that colour scores 20: seven of that
		// colour give six others and 120.
		string colour = before[0][5];
		int others = before.Sum(r => r.Count(p => p == colour)) - 1;
		Assert.Contains("moves 8", use.after);
		Assert.Contains("ScoreHUDRoot/scoreLabel: label \"" + 20 * others + "\" @ (860, 480)", use.after);
	}

	[Fact]
	public void ITNPropRaisesTheCountOfTargetPieces()
	{
		// Level 2, open because level 1 is passed, starts with 25 moves. Slot 3 holds the ITN
		// prop, and after its use the target count shows X3.
		var use = UseProp("{\"PlayerEnergy\":5,\"GameLevelPass1\":1,\"Props_ITNProps\":1}", "propObjectUI(Clone) 3", 604, 696, 2);
		Assert.Contains("Gaming, moves 25", use.after);
		Assert.DoesNotContain("itemCountLabel", use.before);
		Assert.Contains("itemCountLabel: label \"X3\"", use.after);
		Assert.Equal(0, use.run.Pref("Props_ITNProps"));
	}
}
