/*
 * Tests board play. The first tests run the built program through GameRun and read each show's
 * text: the board header (level, pass type, status, moves, score), the row lines and the HUD
 * labels. On level 1 the row lines start at (220, 440) with a step of 128, so the point (220 +
 * 128c, 440 + 128r) is cell (c, r); for example, drag 476 440 604 440 swaps cells (2,0) and (3,0).
 * The last four tests work in process: a board repainted to force a reshuffle, a piece's delayed
 * state change, the sounds of a growing chain, and GamingData's pass rules on a level built in
 * code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Board play: the swap levels (1, 2) and the connect levels (3, 5) driven as a player does (seed 1),
// then the reshuffle, the chain sounds and the pass rules in process.
public class BoardTests
{
	/// <summary>
	/// Prefs for the runs of levels 2 to 5: five energy, with GameLevelPass1 to GameLevelPass4 set.
	/// </summary>
	const string Opened = "{\"PlayerEnergy\":5,\"GameLevelPass1\":1,\"GameLevelPass2\":1,\"GameLevelPass3\":1,\"GameLevelPass4\":1}";

	static string Head(string screen)
	{
		// Returns the board header line; First throws InvalidOperationException if no line starts
		// with board:.
		return screen.Split('\n').First(l => l.StartsWith("board:"));
	}

	// How many cells of the board a screen shows hold the piece.
	static int Pieces(string screen, string piece)
	{
		// Counts the cells whose text contains the piece code, so a code also matches any longer
		// code that holds it.
		return GameRun.Board(screen).Sum(row => row.Count(cell => cell.Contains(piece)));
	}

	static int Count(string text, string part)
	{
		// The part is a regular expression and every match counts, even several on one line;
		// BoardEventsTests.Count counts lines instead.
		return Regex.Matches(text, part).Count;
	}

	[Fact]
	public void J25_TheBoardIsBuiltTheGoalShownThenPlayStarts()
	{
		// shows[0] comes two seconds after playButton, while the goal card is up and the board
		// waits; shows[1] comes five seconds later, once play has started.
		string[] shows = new GameRun().Screens(GameRun.ToMap + "click levelIcon(Clone);wait 1;click playButton;wait 2;show;wait 5;show");

		Assert.Contains("board: level 1, PopCompose, Wait, moves 8", shows[0]);
		Assert.Contains("label \"TARGET SCORE:1000\"", shows[0]);
		// At seed 1, level 1's row 0 reads R R G R Y B, the layout that the later swaps on row 0
		// rely on.
		Assert.Contains("row 0 from (220, 440) +128: R   R   G   R   Y   B", shows[0]);
		Assert.Contains("board: level 1, PopCompose, Gaming, moves 8, score 0", shows[1]);
		Assert.Contains("GameUI/stepLabel: label \"8\"", shows[1]);
		Assert.DoesNotContain("TARGET SCORE", shows[1]);
		Assert.DoesNotContain("UI_DiamondLevelTipUI", shows[1]);
	}

	[Fact]
	public void J28_ASwapThatLinesUpPopsForAMoveAndOneThatDoesNotSwapsBackFree()
	{
		// shows[0] is before any move and shows[1] three seconds after the lining swap. shows[2]
		// to shows[5] each come a tenth of a second further into the second swap, and shows[6]
		// three seconds on.
		string[] shows = new GameRun().Screens(GameRun.ToLevel(1) + "show;drag 476 440 604 440;wait 3;show;drag 220 440 348 440"
			+ ";wait 0.1;show;wait 0.1;show;wait 0.1;show;wait 0.1;show;wait 3;show");

		// Swapping the Green at (2,0) with the Red at (3,0) lines up three Reds: 60 points for one
		// move, which takes moves from 8 to 7.
		Assert.Contains("board: level 1, PopCompose, Gaming, moves 7, score 60", shows[1]);
		Assert.NotEqual(GameRun.Board(shows[0]), GameRun.Board(shows[1]));
		// The swap back animates as a swap, not as a fall.
		Assert.All(shows.Skip(2).Take(4), screen => Assert.DoesNotContain("Drop", screen));
		Assert.Contains("board: level 1, PopCompose, Gaming, moves 7, score 60", shows[6]);
		// The second swap, of (0,0) and (1,0), lines nothing up, so the board, the moves and the
		// score are as they were before it.
		Assert.Equal(GameRun.Board(shows[1]), GameRun.Board(shows[6]));
	}

	[Fact]
	public void J30_SpecialPiecesAreMadeFiredAndSwappedTogether()
	{
		// shows[0] is at the start, [1] after three drags, [2] after three more and [3] after one
		// more.
		string[] shows = new GameRun(Opened).Screens(GameRun.ToLevel(2) + "show;drag 668 1016 796 1016;wait 5;drag 540 760 668 760;wait 5;drag 540 632 540 760;wait 5;show"
			+ ";drag 796 888 924 888;wait 5;drag 540 888 540 1016;wait 5;drag 540 1016 540 1144;wait 5;show;drag 540 888 540 1016;wait 5;show");

		// The bomb made at the start is fired by a line through it; a line of four makes a striped piece.
		Assert.Equal(1, Pieces(shows[0], "PB"));
		Assert.Equal(0, Pieces(shows[1], "PB"));
		Assert.Equal(1, Pieces(shows[1], "PH"));
		// Two striped pieces swapped together blast a cross, for one move.
		Assert.Equal(2, Pieces(shows[2], "PH"));
		// The cross swap costs one move, from 19 to 18, and adds 200 points, from 1380 to 1580.
		Assert.Contains("moves 19, score 1380", Head(shows[2]));
		Assert.Equal(0, Pieces(shows[3], "PH"));
		Assert.Contains("Gaming, moves 18, score 1580", Head(shows[3]));
		// The goal counters fall: 30 Reds to pop, then 20.
		Assert.Contains("targetLabel: label \"30\" @ (400, 1530)", shows[0]);
		Assert.Contains("targetLabel: label \"20\" @ (400, 1530)", shows[3]);
	}

	[Fact]
	public void J32_AfterFourIdleSecondsTheHintPlaysAndAPressClearsIt()
	{
		// ToLevel's six-second wait comes first, so shows[1] is eight seconds after playButton.
		// The press and release land on cell (0,5), and shows[2] comes half a second later.
		string[] shows = new GameRun().Screens(GameRun.ToLevel(1) + "show;wait 2;show;down 220 1080;up 220 1080;wait 0.5;show");

		Assert.Equal(0, Count(shows[0], "playing ItemPrompt"));
		// The hint shows as three regex matches of playing ItemPrompt on the screen.
		Assert.Equal(3, Count(shows[1], "playing ItemPrompt"));
		Assert.Equal(0, Count(shows[2], "playing ItemPrompt"));
	}

	[Fact]
	public void J33_TheHudFollowsMovesScoreStarsCombosAndPopUps()
	{
		// shows[0] is 1.2 s after the first drag and shows[1] three seconds later. Three more
		// drags follow, then shows[2] 2.4 s after the last of them and shows[3] ten seconds after
		// that.
		string[] shows = new GameRun().Screens(GameRun.ToLevel(1) + "drag 604 696 732 696;wait 1.2;show;wait 3;show"
			+ ";drag 860 696 860 824;wait 4;drag 732 568 860 568;wait 4;drag 348 696 476 696;wait 2.4;show;wait 10;show");

		// A cascade: 60, then 60 x combo 2.
		Assert.Contains("ScoreHUDRoot/scoreLabel: label \"60\"", shows[0]);
		Assert.Contains("label \"120\"", shows[0]);
		Assert.Contains("hitUI/hitLabel: label \"2\"", shows[0]);
		// The total is 60 + 120 = 180, and one of the 8 moves is spent.
		Assert.Contains("GameUI/scoreLabel: label \"SCORE:180\"", shows[1]);
		Assert.Contains("GameUI/stepLabel: label \"7\"", shows[1]);
		// Pop-ups and the combo counter go once their tween ends.
		Assert.DoesNotContain("ScoreHUDRoot", shows[1]);
		Assert.DoesNotContain("hitLabel", shows[1]);
		// A bomb made in a cascade shows the score it adds, 150 x 2.
		Assert.Contains("label \"300\"", shows[2]);
		// 1200 is past the TARGET SCORE:1000 on level 1's card, and the first star has turned
		// gold.
		Assert.Contains("SCORE:1200", shows[2]);
		Assert.Contains("GameUI/scoreStar0: sprite star_gold", shows[2]);
		Assert.Contains("GameUI/scoreStar1: sprite star_silver", shows[2]);
		Assert.Contains("UI_LevelPassUI/star1: sprite star_gold", shows[3]);
	}

	[Fact]
	public void J28_ASwapLevelEndsInTheOutOfMovesOfferWhenMovesRunOut()
	{
		// The eight drags use all of level 1's eight moves, and the run ends on 840 points, short
		// of the 1000 target.
		string[] shows = new GameRun().Screens(GameRun.ToLevel(1) + "drag 604 696 732 696;wait 4;drag 476 696 604 696;wait 4;drag 860 952 860 1080;wait 4;drag 604 696 604 824;wait 4"
			+ ";drag 860 568 860 696;wait 4;drag 476 824 604 824;wait 4;drag 348 568 348 696;wait 4;drag 476 696 604 696;wait 4;show");

		Assert.Contains("LevelLose, moves 0, score 840", Head(shows[0]));
		Assert.Contains("label \"Out of moves!\"", shows[0]);
	}

	[Fact]
	public void J29_AChainOfEqualNeighboursPopsForNSquaredAndLongChainsEarnAPiece()
	{
		// Level 3 starts with 12 moves. shows[0] follows a two-cell chain over (1,1) and (2,1);
		// [1] is mid-chain at three cells; [2] follows that chain at seven cells; [3] follows a
		// five-cell chain; [4] follows a two-cell chain from (4,1).
		string[] shows = new GameRun(Opened).Screens(GameRun.ToLevel(3) + "click okButton;drag 348 568 476 568;wait 1;show"
			+ ";down 220 952;move 348 952;move 476 952;show;move 476 824;move 476 952;move 476 824;move 604 696;move 604 568;move 604 440;up 604 440;wait 3;show"
			+ ";drag 348 1080 220 952 220 824 348 696 476 696;wait 3;show;drag 732 568 604 440;wait 3;show");

		// A chain of two is cancelled and costs nothing.
		Assert.Contains("Gaming, moves 12, score 0", Head(shows[0]));
		// The chain's length shows at its first cell.
		Assert.Contains("label \"3\" @ (220, 992)", shows[1]);
		// Seven cells (after doubling back once): 7 x 7 x 100, and the bomb award of entry 7.
		Assert.Contains("Gaming, moves 11, score 4900", Head(shows[2]));
		// The chain runs (0,4), (1,4), (2,4), (2,3), back to (2,4), then (2,3) again, (3,2), (3,1)
		// and (3,0); moving back onto the previous cell drops the last one, so seven cells remain.
		Assert.Equal(1, Pieces(shows[2], "PB"));
		Assert.Contains("row 0 from (220, 440) +128: R   G   R   Y   G   Y", shows[2]);
		// Five cells: 2500 and a Line piece; two cells starting on the Line piece pop too.
		Assert.Contains("Gaming, moves 10, score 7400", Head(shows[3]));
		Assert.Contains("row 1 from (220, 568) +128: R   G   G   R   PL  B", shows[3]);
		// That two-cell chain adds 2 x 2 x 100 = 400, from 7400 to 7800, and the Line piece is
		// gone.
		Assert.Contains("Gaming, moves 9, score 7800", Head(shows[4]));
		Assert.Equal(0, Pieces(shows[4], "PL"));
	}

	[Fact]
	public void J29_ConnectLevelsEndByTheirPassRules()
	{
		// After five chains, 12 - 5 = 7 moves are left with 19 of 24 items popped; the sixth
		// chain, of eight cells, then ends the level as a pass.
		string[] total = new GameRun(Opened).Screens(GameRun.ToLevel(3) + "click okButton;drag 604 440 604 568 604 696 476 824 476 952 348 952 220 952;wait 4"
			+ ";drag 476 696 348 696 220 824 220 952 348 1080;wait 4;drag 220 440 220 568 348 696 348 824 476 824 604 696 732 696 604 568 476 440;wait 4"
			+ ";drag 220 824 220 696 348 568 220 568 220 440 348 440 476 440 476 568 604 696 732 824;wait 4;drag 220 440 348 568 476 696 604 568 476 440;wait 4;show"
			+ ";drag 348 568 220 696 348 824 476 952 476 1080 348 1080 348 952 220 824;wait 20;show");
		// Reds and Greens popped count towards the total of 24; reaching it wins with moves left.
		Assert.Contains("Gaming, moves 7", Head(total[0]));
		Assert.Contains("itemTotalLabel: label \"19/24\"", total[0]);
		Assert.Contains("LevelPass, moves 0", Head(total[1]));
		Assert.Contains("UI_LevelPassUI/nextButton", total[1]);

		// Level 5 takes three six-cell chains, 3 x 6 x 6 x 100 = 10800 points, which leaves 3 of
		// its 6 moves; three more chains spend them, and the level passes.
		string[] runOut = new GameRun(Opened).Screens(GameRun.ToLevel(5) + "click okButton;drag 604 440 604 568 476 696 476 824 348 824 220 952;wait 4"
			+ ";drag 220 440 220 568 348 696 348 824 348 952 220 1080;wait 4;drag 220 696 220 824 348 824 476 696 604 824 732 824;wait 4;show"
			+ ";drag 732 696 732 824 860 952 860 1080 732 1080 732 952 604 824;wait 4;drag 860 696 732 824 604 824 476 824 476 696 348 696 220 824;wait 4"
			+ ";drag 732 568 860 696 860 824 860 952 860 1080 732 1080 732 952 732 824 604 824 604 696;wait 15;show");
		// The score is reached after three chains, but the level goes on until the moves run out.
		Assert.Contains("Gaming, moves 3, score 10800", Head(runOut[0]));
		Assert.Contains("LevelPass, moves 0", Head(runOut[1]));
		Assert.Contains("UI_LevelPassUI/nextButton", runOut[1]);

		// Six three-cell chains score 6 x 3 x 3 x 100 = 5400, use up all six moves, and the level
		// is lost.
		string shortOf = new GameRun(Opened).Screens(GameRun.ToLevel(5) + "click okButton;drag 604 440 604 568 476 696;wait 3;drag 732 440 604 440 476 568;wait 3;drag 732 824 860 952 860 1080;wait 3"
			+ ";drag 220 952 348 824 476 824;wait 3;drag 220 440 220 568 348 696;wait 3;drag 220 824 348 952 348 1080;wait 3;show")[0];
		Assert.Contains("LevelLose, moves 0, score 5400", Head(shortOf));
		Assert.Contains("label \"Out of moves!\"", shortOf);
	}

	[Fact]
	public void J26_ConnectLevelsShowTheirCardUntilOk()
	{
		string[] shows = new GameRun(Opened).Screens(GameRun.ToLevel(3) + "show;click okButton;wait 1;show");

		Assert.Contains("UI_DiamondLevelTipUI/okButton", shows[0]);
		Assert.DoesNotContain("UI_DiamondLevelTipUI", shows[1]);
	}

	[Fact]
	public void J27_TheTutorialTipsStepOnWithEachMove()
	{
		// shows[0] is at the start, [1] after the first drag and [2] after the second.
		string[] shows = new GameRun().Screens(GameRun.ToLevel(1) + "show;drag 604 696 732 696;wait 4;show;drag 860 696 860 824;wait 5;show");

		Assert.Contains("Step1/TipLabel", shows[0]);
		Assert.Contains("Step2/TipLabel", shows[1]);
		Assert.DoesNotContain("Step1/", shows[1]);
		Assert.DoesNotContain("TipLabel", shows[2]);
	}

	[Fact]
	public void AReshuffleWaitsForItsMovesThenLooksForGroups()
	{
		// Boots in process with empty prefs and plays to level 1's board.
		new GameRun("{}").Boot(GameRun.ToLevel(1));
		GameManger game = GameManger.inter;
		LatticeMatrix board = game.getLatticeMatrix;
		// Four colours in a pattern where no swap lines up three.
		string[] colours = { "Red", "Green", "Blue", "Yellow" };
		// The colour index (x + 2y) % 4 shifts by two each row: row 0 is Red Green Blue Yellow Red
		// Green, and row 1 is Blue Yellow Red Green Blue Yellow.
		for (int y = 0; y < board.yCount; y++)
			for (int x = 0; x < board.xCount; x++)
				board.GetLattice(x, y).GetLastDefulLayer().layerObject.GetComponent<UI_ItemUI>()
					.SetItem((Resources.Load("Items/" + colours[(x + 2 * y) % 4], typeof(GameObject)) as GameObject).GetComponent<Item>(), null);
		// Status is recorded only after a frame has run, so WhetherCanGaming itself never appears
		// in seen, and the reshuffle's RearrangeItem comes first.
		game.SetGameStatus(GameStatus.WhetherCanGaming);

		List<GameStatus> seen = new List<GameStatus>();
		// Runs at most 600 frames until play resumes; a piece moving in any status but MoveAllItem
		// fails the test at once.
		for (int frame = 0; frame < 600 && game.gameStatus != GameStatus.Gaming; frame++)
		{
			Player.Frames(1);
			bool moving = GameManger.gamingData.curMoveItem.Any(item => item.isMoving);
			Assert.True(!moving || game.gameStatus == GameStatus.MoveAllItem, game.gameStatus + " while pieces fly");
			// A status is added only when it differs from the last one recorded, so seen holds the
			// order of statuses, not of frames.
			if (seen.Count == 0 || seen[seen.Count - 1] != game.gameStatus)
				seen.Add(game.gameStatus);
		}
		// The checks that follow show whether the loop ended in Gaming or ran out of frames.
		Assert.Equal(new[] { GameStatus.MoveAllItem, GameStatus.DropItem }, seen.Skip(1).Take(2));
		Assert.Equal(GameStatus.RearrangeItem, seen[0]);
		Assert.Equal(GameStatus.Gaming, game.gameStatus);
		Player.Command("show");
		// Player.output holds everything printed since Boot, this show included.
		Assert.Contains("RearrangeLabel: label \"No more moves: shuffling\"", Player.output.ToString());
		Assert.DoesNotContain("Exception", Player.log.ToString());
	}

	[Fact]
	public void APieceKeepsAStateChangeDueAfterItsMoveEnds()
	{
		new GameRun("{}").Boot(GameRun.ToLevel(1));
		// The piece on the last layer of cell (0,0).
		UI_ItemUI piece = GameManger.inter.getLatticeMatrix.GetLattice(0, 0).GetLastDefulLayer().layerObject.GetComponent<UI_ItemUI>();
		List<ItemGaingType> seen = new List<ItemGaingType>();
		piece.onItemGamingTypeChange += type => seen.Add(type);
		Vector3 at = piece.transform.localPosition;

		// A Prompt state due in 0.3 s is set, then the piece is moved away and back and started on
		// a Switch move; a second later the Prompt change must still have been raised.
		piece.SetGamingType(ItemGaingType.Prompt, 0.3f);
		piece.SetPos(at.x, at.y + 128, false);
		piece.SetPos(at.x, at.y, false);
		piece.StartMove(0, ItemMoveType.Switch);
		Player.Command("wait 1");
		Assert.Contains(ItemGaingType.Prompt, seen);
	}

	[Fact]
	public void TheAwardSoundComesWithTheChainThatEarnsTheAward()
	{
		// Boots in process on level 3, closes the card and presses on (0,4), which starts a chain.
		new GameRun(Opened).Boot(GameRun.ToLevel(3) + "click okButton;down 220 952");
		// The manger's second source plays the sounds.
		AudioSource sound = AudionManger.inter.GetComponents<AudioSource>()[1];
		// The same path as the seven-cell chain above but without doubling back, so after each
		// move the chain holds 2 to 7 cells.
		string[] cells = { "348 952", "476 952", "476 824", "604 696", "604 568", "604 440" };
		List<string> heard = new List<string>();
		foreach (string cell in cells)
		{
			Player.Command("move " + cell);
			// After each move, keeps the name of the clip that the sound source last played as a
			// one-shot.
			heard.Add(sound.lastOneShot.name);
		}
		// One line a step of the chain, none left over from when it was shorter.
		Player.Command("show");
		// Six steps print six matches of the Line_01 sprite.
		Assert.Equal(cells.Length, Count(Player.output.ToString(), "sprite Line_01"));
		Player.Command("up 604 440");
		Player.Command("wait 3");

		// Entry 5 awards a Line piece with "award", entry 7 a bomb with "bigaward"; the rest play "line".
		Assert.Equal(new[] { "line", "line", "line", "award", "line", "bigaward" }, heard);
		// Once the chain has popped and the board has settled, cell (5,4) holds the PropBomb.
		Assert.Equal("PropBomb", GameManger.inter.getLatticeMatrix.GetLattice(5, 4).GetLastDefulLayer().layerObject.GetComponent<UI_ItemUI>().item.name);
		Assert.DoesNotContain("Exception", Player.log.ToString());
	}

	[Fact]
	public void PassRulesAndStarsReadTheLevelData()
	{
		// A level made in code: stars at 100, 200 and 300 points, two moves, an item total of 5,
		// and pop goals of 3 Reds and 2 Greens.
		GameLevel level = new GameObject("Level").AddComponent<GameLevel>();
		level.starScores = new[] { 100, 200, 300 };
		level.stepCount = 2;
		level.popItemTotal = 5;
		Item red = new GameObject("Red").AddComponent<Item>();
		Item green = new GameObject("Green").AddComponent<Item>();
		TestSetup.Set(level, "levelTargets", new List<GameLevel.LevelTarget> {
			new GameLevel.LevelTarget { targetItem = red, targetCount = 3, targetType = GameLevel.LevelTargetType.PopCount },
			new GameLevel.LevelTarget { targetItem = green, targetCount = 2, targetType = GameLevel.LevelTargetType.PopCount } });
		GamingData data = new GamingData(level);
		UI_ItemUI redUI = new GameObject("RedUI").AddComponent<UI_ItemUI>(), greenUI = new GameObject("GreenUI").AddComponent<UI_ItemUI>();
		TestSetup.Set(redUI, "_item", red);
		TestSetup.Set(greenUI, "_item", green);

		// 99 points earn no star; one more point reaches 100, which gives the first star and meets
		// the score goal.
		data.OnGameScoreChange(99);
		Assert.False(data.IsMeetGetScore);
		Assert.Equal(0, data.getCurLevelStar);
		data.OnGameScoreChange(1);
		Assert.True(data.IsMeetGetScore);
		Assert.Equal(1, data.getCurLevelStar);
		Assert.False(data.IsMeetGetScoreAndStepRunout);
		// Two moves minus three would be -1, but the step count stays at 0, and with the score
		// met, the score-and-moves rule now holds.
		data.OnGameStepChange(-3);
		Assert.Equal(0, data.getGameStep);
		Assert.True(data.IsMeetGetScoreAndStepRunout);
		// 100 + 200 = 300 reaches the third star's 300.
		data.OnGameScoreChange(200);
		Assert.Equal(3, data.getCurLevelStar);

		// Four Reds give 4 of the total of 5 and meet the Red goal of 3, but the Greens are at 0
		// of 2.
		data.OnItemPop(redUI, 4);
		Assert.False(data.IsMeetGetItemTotal);
		Assert.False(data.IsMeetGetItem);
		// One Green brings the total to 5 while the Greens stand at 1 of 2; the second Green meets
		// every pop goal.
		data.OnItemPop(greenUI, 1);
		Assert.True(data.IsMeetGetItemTotal);
		Assert.False(data.IsMeetGetItem);
		data.OnItemPop(greenUI, 1);
		Assert.True(data.IsMeetGetItem);
	}
}
