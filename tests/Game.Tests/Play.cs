// Test helper: one launch of the game through the host's command runner, with its own data folder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public sealed class Play : IDisposable
{
	public readonly List<string> Lines = new List<string>();
	public readonly string Data;
	public readonly Runner Runner;

	public Play(bool start = true, string device = "Android phone", string data = null)
	{
		Data = data ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Runner = new Runner(1, device, Data, Lines.Add);
		if (start)
			Runner.Start();
	}

	// Runs the commands and returns what they printed.
	public string Run(params string[] commands)
	{
		int from = Lines.Count;
		foreach (string command in commands)
			Runner.Execute(command);
		return string.Join("\n", Lines.GetRange(from, Lines.Count - from));
	}

	// New game, the story skipped, its fade cleared: the player is in the first wave.
	public Transform StartPlaying()
	{
		Run("wait 3.5", "tap NewGame", "wait 5.5", "tap Skip", "wait 3");
		return GameObject.FindGameObjectWithTag("Player").transform;
	}

	public void NoExceptions()
	{
		Assert.DoesNotContain(Lines, line => line.StartsWith("Exception"));
	}

	public string File(string name)
	{
		return Path.Combine(Data, name);
	}

	public void Dispose()
	{
		if (Directory.Exists(Data))
			Directory.Delete(Data, true);
	}
}
