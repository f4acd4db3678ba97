/*
 * Checks the level manager's order and saved progress on managers built in code. Levels makes a
 * root GameObject with a GameLevelManger, gives each group its levels through private fields, and
 * numbers the levels in order from firstID. The tests check the first level's unlock, NextLevel
 * crossing into the next group, and that a second manager with the same ids loads what SetStar and
 * OpenNextLevel saved, even when LoadData runs twice.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameLevelTests
{
	// A manager with groups of levels on its children; ids run from firstID in order.
	static List<GameLevel> Levels(int firstID, params int[] groupSizes)
	{
		GameObject root = new GameObject("GameLevelManger");
		List<GameLevelGroup> groups = new List<GameLevelGroup>();
		List<GameLevel> all = new List<GameLevel>();
		foreach (int size in groupSizes)
		{
			List<GameLevel> levels = new List<GameLevel>();
			for (int i = 0; i < size; i++)
			{
				GameObject child = new GameObject("Level");
				child.transform.parent = root.transform;
				GameLevel level = child.AddComponent<GameLevel>();
				level.levelID = firstID + all.Count;
				levels.Add(level);
				all.Add(level);
			}
			GameLevelGroup group = new GameLevelGroup();
			TestSetup.Set(group, "levels", levels);
			groups.Add(group);
		}
		TestSetup.Set(root.AddComponent<GameLevelManger>(), "groups", groups);
		return all;
	}

	[Fact]
	public void OnlyTheFirstLevelStartsUnlocked()
	{
		List<GameLevel> levels = Levels(100, 2, 1);
		Assert.True(levels[0].isPass);
		Assert.False(levels[1].isPass);
		Assert.False(levels[2].isPass);
		Assert.Equal(0, levels[0].starCount);
	}

	[Fact]
	public void NextLevelRunsOnAcrossGroupsAndEndsInNull()
	{
		List<GameLevel> levels = Levels(200, 2, 1);
		Assert.Same(levels[1], levels[0].NextLevel());
		Assert.Same(levels[2], levels[1].NextLevel());
		Assert.Null(levels[2].NextLevel());
		// OpenNextLevel on the last level, where NextLevel is null, must not throw.
		levels[2].OpenNextLevel();
	}

	[Fact]
	public void ProgressIsKeptForTheNextLoad()
	{
		List<GameLevel> played = Levels(300, 3);
		played[0].SetStar(2);
		played[0].OpenNextLevel();
		Assert.True(played[1].isPass);
		Assert.Equal(2, played[0].starCount);

		List<GameLevel> loaded = Levels(300, 3);
		loaded[0].LoadData();
		loaded[0].LoadData();
		Assert.Equal(2, loaded[0].starCount);
		Assert.True(loaded[1].isPass);
		Assert.False(loaded[2].isPass);
		Assert.True(loaded[0].isPass);
	}
}
