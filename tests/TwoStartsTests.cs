// The program started twice, as separate processes with commands on standard input, on one data folder.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class TwoStartsTests
{
	/// <summary>
	/// Starts Host.dll from the test's output folder as its own process, with --data set to the
	/// given folder, sends the whole command script on standard input and returns everything it
	/// printed.
	/// </summary>
	static string Run(string data, string commands)
	{
		var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --data \"" + data + "\"")
			{ RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		using (Process process = Process.Start(start))
		{
			process.StandardInput.Write(commands);
			// Closing input ends the script, so the host reads no further commands.
			process.StandardInput.Close();
			// Reading all output before WaitForExit keeps the child from blocking on a full output
			// pipe.
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}

	[Fact]
	public void ASecondStartFindsWhatTheFirstSaved()
	{
		// A new folder per run, so no earlier save can be found.
		string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		string first = Run(data, "player Ann\nscene Options\npress TutorialOnOffButton\nshow\nquit\n");
		Assert.Contains("TutorialLabel: Off", first);
		// No player or press command here, so "Off" can only come from what the first process
		// saved.
		string second = Run(data, "scene Options\nshow\nquit\n");
		Assert.DoesNotContain("no save found", second);
		Assert.Contains("TutorialLabel: Off", second);
		Directory.Delete(data, true);
	}
}
