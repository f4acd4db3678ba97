/*
 * Checks that owned prop counts survive Save and Load, both on test-built assets and on the
 * shipped settings asset, whose PropsData objects a level hands out directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PuzzlePopPropsTests
{
	static PuzzlePopProps Asset(params int[] counts)
	{
		PuzzlePopProps asset = ScriptableObject.CreateInstance<PuzzlePopProps>();
		List<PropsData> props = new List<PropsData>();
		for (int i = 0; i < counts.Length; i++)
			props.Add(new PropsData { propsID = "test_prop_" + i, playerOwnCount = counts[i] });
		// Props get the IDs test_prop_0, test_prop_1 and so on, one per count.
		TestSetup.Set(asset, "props", props);
		return asset;
	}

	[Fact]
	public void OwnedCountsAreSavedAndLoaded()
	{
		PuzzlePopProps asset = Asset(3, 0);
		asset.Load();
		Assert.Equal(3, asset.GetProp(0).playerOwnCount);
		asset.GetProp(0).playerOwnCount--;
		asset.GetProp(1).playerOwnCount += 3;
		asset.Save();

		PuzzlePopProps next = Asset(3, 0);
		next.Load();
		// Loading twice must still give 2 and 3, so a repeated Load does not add to the counts.
		next.Load();
		Assert.Equal(2, next.GetProp(0).playerOwnCount);
		Assert.Equal(3, next.GetProp(1).playerOwnCount);
	}

	[Fact]
	public void LevelHandsOutTheAssetsOwnProps()
	{
		PuzzlePopProps asset = Resources.Load("PuzzlePopPropsSetting", typeof(PuzzlePopProps)) as PuzzlePopProps;
		PropsData last = asset.GetProp(asset.propCount - 1);
		GameLevel level = new GameObject("Level").AddComponent<GameLevel>();
		TestSetup.Set(level, "useProps", new List<PuzzlePopProps.PuzzlePopPropsType> { last.propsType });

		PropsData used = level.GetUsePropsData(0);
		// Same, not Equal: the level returns the asset's own instance.
		Assert.Same(last, used);
		Assert.Null(level.GetUsePropsData(1));
		used.playerOwnCount = 7;
		asset.Save();
		// Zeroing before Load shows that the 7 comes back from saved data.
		used.playerOwnCount = 0;
		asset.Load();
		Assert.Equal(7, last.playerOwnCount);
	}
}
