using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartButtonOpensTheMapWithOnlyLevelOneOpen()
	{
		GameRun run = new GameRun();
		string shown = run.Play("wait 1;click startButton;wait 3;show");

		Assert.Contains("scene Level loaded", shown);
		string[] icons = shown.Split('\n').Where(l => l.StartsWith("gameLevelRoot/levelIcon(Clone)")).ToArray();
		Assert.Equal(5, icons.Length);
		Assert.EndsWith("[tap]", icons[0].Trim());
		Assert.All(icons.Skip(1), l => Assert.DoesNotContain("[tap]", l));
		Assert.DoesNotContain("Exception", run.errors);
	}
}
