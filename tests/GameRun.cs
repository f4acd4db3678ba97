using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

// Runs the program as a player does, with typed commands on standard input and its own PlayerPrefs file.
class GameRun
{
	public readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
	public string output, errors;

	public GameRun(string prefsJson = null)
	{
		if (prefsJson != null)
			File.WriteAllText(prefs, prefsJson);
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
}
