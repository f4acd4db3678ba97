using UnityEngine;
using Xunit;

// The end of a level and the pause menu (J37-J42), played as a player does on the shipped levels, seed 1.
public class LevelEndTests
{
	// Level 1 (Score 1000, 8 moves): two swaps cascade to 1080; the leftover moves bring 1780, one star.
	static readonly string WinLevel1 = GameRun.ToLevel(1) +
		"drag 604 696 732 696;wait 5;drag 476 952 476 1080;wait 15;";
	// Level 5 (connect, 8000 and no moves left, 6 moves): six chains of three make 5400, out of moves.
	static readonly string LoseLevel5 = GameRun.ToLevel(5) +
		"drag 220 952 348 824 476 824;wait 4;drag 348 1080 348 952 348 824;wait 4;drag 476 1080 476 952 348 824;wait 4;" +
		"drag 476 1080 604 1080 476 952;wait 4;drag 732 1080 732 952 860 952;wait 4;drag 604 952 604 824 732 952;wait 7;";
	// Level 3 (connect, 24 Reds and Greens, 12 moves): twelve chains of Blues and Yellows, 9 of 24.
	static readonly string LoseLevel3 = GameRun.ToLevel(3) +
		"drag 220 952 348 952 476 952;wait 4;drag 476 1080 348 1080 220 952;wait 4;drag 220 824 348 696 476 696;wait 4;" +
		"drag 476 696 604 696 604 568;wait 4;drag 604 1080 476 952 348 952;wait 4;drag 860 824 860 696 860 568;wait 4;" +
		"drag 604 568 732 568 860 440;wait 4;drag 732 1080 860 952 732 824;wait 4;drag 732 952 732 824 732 696;wait 4;" +
		"drag 476 1080 476 952 604 824;wait 4;drag 732 1080 604 952 476 824;wait 4;drag 860 952 860 824 732 696;wait 4;";

	// J40 (with J41, J42 at the pass): the pass screen, the reward once, Next, Close, the map after a new start.
	[Fact]
	public void PassingLevel1ShowsItsStarPaysOnceAndOpensLevel2()
	{
		GameRun run = new GameRun("{\"PlayerEnergy\":5}");
		string won = run.PlayWithoutException(WinLevel1 + "show;click nextButton;wait 6;show");
		Assert.Contains("Umeng GA.StartLevel level1", won);
		Assert.Contains("board: level 1, PopCompose, LevelPass, moves 0, score 1780", won);
		Assert.Contains("UI_LevelPassUI/star0: sprite star_gold", won);
		Assert.DoesNotContain("UI_LevelPassUI/star1", won);
		Assert.Contains("UI_LevelPassUI/scoreLabel: label \"SCORE:1780\"", won);
		Assert.Contains("AdMob shows an interstitial\nUmeng GA.FinishLevel level1", won);
		Assert.Contains("board: level 2, PopCompose, Gaming, moves 25", won);

		// Started again: the map keeps it; the same one star pays nothing more; Close goes to the map.
		string again = run.PlayWithoutException(GameRun.ToMap + "show;" + WinLevel1.Substring(GameRun.ToMap.Length) +
			"click UI_LevelPassUI/closeButton;wait 4;show");
		string map = again.Substring(0, again.IndexOf("clicked levelIcon"));
		Assert.Contains("levelIcon(Clone)/levelLabel: label \"2\"", map);
		Assert.DoesNotContain("closeObj/Lock: sprite ic_lock @ (540, 960)", map);
		Assert.Contains("gameLevelRoot/levelIcon(Clone): sprite btn_level @ (540, 960) [tap]", map);
		Assert.Contains("goldLabel: label \"30\"", map);
		string back = again.Substring(again.IndexOf("clicked UI_LevelPassUI/closeButton"));
		Assert.Contains("scene Level loaded", back);
		Assert.Contains("openObj/star0: sprite star_gold", back);
		Assert.Contains("goldLabel: label \"30\"", back);
		Assert.Contains("diamondLabel: label \"0\"", back);
	}

	// J38: out of moves; diamonds buy 5 moves; too few open the diamond page; a video gives 5 moves.
	[Fact]
	public void OutOfMovesBuysFiveMovesWithDiamondsOrAVideo()
	{
		GameRun rich = new GameRun("{\"PlayerEnergy\":5,\"PlayerDiamond\":20,\"GameLevelPass4\":1}");
		string bought = rich.PlayWithoutException(LoseLevel5 + "show;click get3MovesButton;wait 2;show;drag 604 1080 732 952 732 824;wait 4;show");
		Assert.Contains("board: level 5, Line, LevelLose, moves 0, score 5400", bought);
		Assert.Contains("UI_GameOver_AddStepUI/get3MovesButton", bought);
		Assert.Contains("board: level 5, Line, Gaming, moves 5, score 5400", bought);
		Assert.Contains("board: level 5, Line, Gaming, moves 4", bought);
		Assert.Equal(11, rich.Pref("PlayerDiamond"));

		GameRun poor = new GameRun("{\"PlayerEnergy\":5,\"PlayerDiamond\":0,\"GameLevelPass4\":1}");
		string watched = poor.PlayWithoutException(LoseLevel5 + "click get3MovesButton;wait 1;show;click UI_StoreUI/closeButton;wait 1;" +
			"click watchVideoButton;wait 1;show");
		string store = watched.Substring(watched.IndexOf("clicked get3MovesButton"));
		Assert.Contains("goodsObjectUI/getCountLabel: label \"COUNT\\nX10\"", store);
		Assert.Contains("board: level 5, Line, LevelLose, moves 0", store);
		Assert.Contains("Unity Ads plays rewardedVideo", store);
		Assert.Contains("board: level 5, Line, Gaming, moves 5, score 5400", store);
		Assert.Equal(1, poor.Pref("Player_VideoGetMoves"));
	}

	// J39 (with J41, J42 at the loss): the result screen with the goals missed, one energy spent,
	// Retry with no energy opens the energy page, Home goes to the map; Retry with energy plays again.
	[Fact]
	public void GameOverShowsTheGoalsMissedSpendsOneEnergyAndRetriesOrGoesHome()
	{
		GameRun run = new GameRun("{\"PlayerEnergy\":1,\"GameLevelPass2\":1}");
		string over = run.PlayWithoutException(LoseLevel3 + "click closeButton;wait 2;show;click UI_GameOverUI/restartButton;wait 1;show;" +
			"click UI_GameOverUI/homeButton;wait 4;show");
		Assert.Contains("AdMob shows an interstitial\nUmeng GA.FailLevel level3", over);
		Assert.Contains("UI_GameOverUI/gameScoreLabel: label \"Score:10800\"", over);
		Assert.Contains("GameOverTargetIcon(Clone)/targetIcon: texture Red", over);
		Assert.Contains("GameOverTargetIcon(Clone)/targetIcon: texture Green", over);
		Assert.Contains("GameOverTargetIcon(Clone)/targetLabel: label \"[ff0000]X\"", over);
		Assert.Contains("totalSlider/totalLabel: label \"9/24\"", over);
		Assert.Contains("UI_GameOverUI/energyCountLabel: label \"0\"", over);
		string retry = over.Substring(over.IndexOf("clicked UI_GameOverUI/restartButton"));
		Assert.Contains("buyEnegyUI/BuyEnegyLabel: label \"FULL ENERGY\"", retry);
		Assert.Contains("board: level 3, Line, LevelLose", retry);
		string home = retry.Substring(retry.IndexOf("clicked UI_GameOverUI/homeButton"));
		Assert.Contains("scene Level loaded", home);
		Assert.Contains("energyNumberLabel: label \"0\"", home);

		GameRun again = new GameRun("{\"PlayerEnergy\":5,\"GameLevelPass4\":1}");
		string replay = again.PlayWithoutException(LoseLevel5 + "click closeButton;wait 1;click UI_GameOverUI/restartButton;wait 6;show");
		Assert.Contains("Umeng GA.FailLevel level5", replay);
		Assert.Contains("board: level 5, Line, Gaming, moves 6, score 0", replay);
		Assert.Equal(4, again.Pref("PlayerEnergy"));
	}

	// J37: the pause button and the back key open the menu; toggles, resume, restart (free), home (one energy).
	[Fact]
	public void PauseResumesRestartsAndGoesHomeForOneEnergy()
	{
		GameRun run = new GameRun("{\"PlayerEnergy\":3}");
		string[] screens = run.Screens(GameRun.ToLevel(1) + "click pauseButton;wait 1;show;" +
			"click musiceButton;click soundButton;show;click playButton;wait 1;show;key escape;wait 1;show;" +
			"click restartButton;wait 6;key escape;click homeButton;wait 4;show");
		Assert.Contains("UI_PauseUI/levelLabel: label \"Level:1\"", screens[0]);
		Assert.Contains("scoreObj/targetScore: label \"TARGET SCORE:1000\"", screens[0]);
		Assert.Contains("UI_PauseUI/musiceButton: sprite ic_w_fx_on", screens[0]);
		Assert.Contains("UI_PauseUI/musiceButton: sprite ic_w_fx_off", screens[1]);
		Assert.Contains("UI_PauseUI/soundButton: sprite ic_w_sound_off", screens[1]);
		Assert.DoesNotContain("UI_PauseUI", screens[2]);
		Assert.Contains("UI_PauseUI/playButton", screens[3]);
		string after = screens[3].Substring(screens[3].IndexOf("clicked restartButton"));
		Assert.Contains("Umeng GA.StartLevel level1", after);
		Assert.Contains("scene Level loaded", after);
		Assert.Contains("energyNumberLabel: label \"2\"", screens[4]);
	}

	// The pass rules through the Game scene: stars and reward paid only for more stars than saved
	// (the difference), the next level opened; the game-over screen spends one energy however often shown.
	[Fact]
	public void PassPaysOnlyForMoreStarsAndGameOverSpendsOneEnergy()
	{
		new GameRun("{\"PlayerEnergy\":5}").Boot(GameRun.ToLevel(1));

		int[] scores = { 2500, 1500, 3500 };
		int[] gold = { 60, 60, 100 }, diamond = { 1, 1, 2 }, stars = { 2, 2, 3 };
		for (int i = 0; i < scores.Length; i++)
		{
			if (i > 0)
			{
				Player.Command("wait 1");
				Player.Command("click UI_LevelPassUI/restartButton");
				Player.Command("wait 6");
			}
			Assert.Equal(GameStatus.Gaming, GameManger.inter.gameStatus);
			GameManger.inter.onGameScoreChange(scores[i]);
			GameManger.inter.SetGameStatus(GameStatus.LevelPass);
			Assert.Equal(gold[i], PlayerDataManger.inter.gold);
			Assert.Equal(diamond[i], PlayerDataManger.inter.diamond);
			Assert.Equal(stars[i], PlayerPrefs.GetInt("GameLevelStar0"));
			Assert.Equal(1, PlayerPrefs.GetInt("GameLevelPass1"));
		}

		UI_GameOverUI.Show();
		UI_GameOverUI.Show();
		Assert.Equal(4, PlayerDataManger.inter.energy);
		Assert.DoesNotContain("Exception", Player.log.ToString());
	}
}
