/*
 * Runs the game through the start button to the level map and checks that, of five level icons,
 * only the first is tappable.
 */
using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartButtonOpensTheMapWithOnlyLevelOneOpen()
	{
		string shown = new GameRun().PlayWithoutException(GameRun.ToMap + "show");

		Assert.Contains("scene Level loaded", shown);
		string[] icons = shown.Split('\n').Where(l => l.StartsWith("gameLevelRoot/levelIcon(Clone)")).ToArray();
		Assert.Equal(5, icons.Length);
		Assert.EndsWith("[tap]", icons[0].Trim());
		Assert.All(icons.Skip(1), l => Assert.DoesNotContain("[tap]", l));
	}
}
