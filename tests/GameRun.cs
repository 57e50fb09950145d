using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game booted as the host boots it, with its own save folder and NCMB store.
/// </summary>
public class GameRun
{
	public readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	public GameRun()
	{
		Directory.CreateDirectory(folder);
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", folder);
		Environment.SetEnvironmentVariable("GAME_NCMB_STORE", Path.Combine(folder, "ncmb.json"));
		UnityEngine.Random.InitState(1);
	}

	public GameRun boot()
	{
		Host.Boot();
		return this;
	}

	public string[] screen() { return Host.Screen(); }

	public bool shows(string text) { return screen().Any(line => line.Contains(text)); }

	public void tap(float x, float y) { Host.Tap(x, y); }

	public void hold(float x, float y, int frames) { Host.Hold(x, y, frames); }

	public void wait(int frames) { Host.Wait(frames); }

	/// <summary>
	/// Runs frames until the text shows, at most the given number.
	/// </summary>
	public void waitFor(string text, int frames = 600)
	{
		for (int i = 0; i < frames && !shows(text); i++) {
			Host.Wait(1);
		}
		Assert.True(shows(text), "not shown: " + text + "\n" + string.Join("\n", screen()));
	}

	/// <summary>
	/// Taps the middle of the screen until the text shows.
	/// </summary>
	public void tapUntil(string text)
	{
		for (int i = 0; i < 40 && !shows(text); i++) {
			tap(320, 480);
			wait(30);
		}
		waitFor(text);
	}

	/// <summary>
	/// Screen position of the first label that shows the text.
	/// </summary>
	public Vector2 at(string text)
	{
		string[] point = screen().First(line => line.Contains(text)).Split(':')[0].Split(',');
		return new Vector2(float.Parse(point[0]), float.Parse(point[1]));
	}

	/// <summary>
	/// On a battle's result screen: waits for the text, then taps OK until the text is gone.
	/// </summary>
	public void closeResult(string text)
	{
		waitFor(text);
		for (int i = 0; i < 40 && shows(text); i++) {
			tap(64, 890);
			wait(30);
		}
	}

	public void tapText(string text)
	{
		Vector2 point = at(text);
		tap(point.x, point.y);
	}

	public SceneEngine engine { get { return UnityEngine.Object.FindObjectOfType<SceneEngine>(); } }
}
