// Test helper: starts the game through the host as the program does, in a fresh data folder, with the
// game's static state as in a new process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class TestGame : IDisposable
{
	static List<(FieldInfo, object)> initial;

	/// <summary>Puts every static field of the game and the stand-ins back to its first value.</summary>
	static void ResetStatics()
	{
		if (initial == null)
		{
			initial = new List<(FieldInfo, object)>();
			foreach (Assembly a in new[] { typeof(Jumper).Assembly, typeof(Engine).Assembly })
				foreach (Type t in a.GetTypes())
				{
					if (t.IsGenericTypeDefinition) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && !f.IsLiteral) initial.Add((f, f.GetValue(null)));
				}
		}
		foreach (var (f, v) in initial) f.SetValue(null, v);
	}

	public readonly string dir;
	public GameHost host;
	readonly int width, height;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public TestGame(string player = null, bool offline = false, int width = 640, int height = 960)
	{
		dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		this.width = width; this.height = height;
		Console.SetOut(output);
		Start(offline);
		if (player != null) host.Player(player);
	}

	/// <summary>What the program printed so far (and forgets it).</summary>
	public string Output()
	{
		string s = output.ToString();
		output.GetStringBuilder().Clear();
		return s;
	}

	void Start(bool offline)
	{
		ResetStatics();
		Debug.printLogs = false;
		host = new GameHost(dir, offline, width, height);
		Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));
	}

	/// <summary>Quits and starts the program again on the same data folder.</summary>
	public void Restart(bool offline = false)
	{
		host.Quit();
		host.Dispose();
		Start(offline);
	}

	public void Frames(int n) { host.Frames(n); }

	/// <summary>Runs frames until the condition holds (at most the given number); true when it held.</summary>
	public bool RunUntil(Func<bool> condition, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (condition()) return true;
			host.Frames(1);
		}
		return condition();
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static string Text(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go, "no active object " + name);
		exSpriteFont f = go.GetComponent<exSpriteFont>();
		return f ? f.text : go.GetComponent<UILabel>().text;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		host.Dispose();
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}
}
