using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

// Runs the program as a player does, with typed commands on standard input and its own PlayerPrefs file.
class GameRun
{
	// From the start screen to the map.
	public const string ToMap = "wait 1;click startButton;wait 3;";

	// From the start screen to the board of level n, play started.
	public static string ToLevel(int n)
	{
		return ToMap + "click levelIcon(Clone) " + n + ";wait 1;click playButton;wait 6;";
	}

	public readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
	public string output, errors;

	public GameRun(string prefsJson = null)
	{
		if (prefsJson != null)
			File.WriteAllText(prefs, prefsJson);
	}

	// Starts the program in this test's process (for tests that reach into the game's objects) on its own
	// PlayerPrefs file, types the commands, and keeps what it printed so far.
	public void Boot(string commands)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
		StringWriter printed = new StringWriter(), logged = new StringWriter();
		UnityEngine.Player.output = printed;
		UnityEngine.Player.log = logged;
		UnityEngine.Player.Boot("--seed", "1");
		foreach (string line in commands.Split(';'))
			UnityEngine.Player.Command(line);
		output = printed.ToString();
		errors = logged.ToString();
	}

	// Types the commands (one a line) into a new run of the program; keeps what it printed.
	public string Play(string commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "Game.dll --seed 1")
		{
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		start.Environment["PLAYERPREFS_PATH"] = prefs;
		using (Process program = Process.Start(start))
		{
			Task<string> err = program.StandardError.ReadToEndAsync();
			program.StandardInput.Write(commands.Replace(";", "\n") + "\n");
			program.StandardInput.Close();
			output = program.StandardOutput.ReadToEnd();
			program.WaitForExit();
			errors = err.Result;
		}
		return output;
	}

	// Plays the commands and checks that nothing threw; returns what the program printed.
	public string PlayWithoutException(string commands)
	{
		Play(commands);
		Assert.DoesNotContain("Exception", errors);
		return output;
	}

	// Plays the commands and checks that nothing threw; returns what each `show` printed, in order.
	public string[] Screens(string commands)
	{
		return PlayWithoutException(commands).Split("== screen:").Skip(1).ToArray();
	}

	// A PlayerPrefs value as the run saved it.
	public int Pref(string key)
	{
		return (int)JObject.Parse(File.ReadAllText(prefs))[key];
	}

	// The board a screen shows: its pieces row by row, from row 0 (the board prints its top row first).
	public static string[][] Board(string screen)
	{
		return screen.Split('\n').Where(l => l.StartsWith("row ")).Reverse()
			.Select(l => l.Substring(l.IndexOf(':') + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
	}
}
