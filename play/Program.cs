using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The console host: does the Unity player's part. It registers the two scenes, loads "FirstScene",
/// runs frames and reads one command a line from standard input:
///   tap X Y    a touch down and up at screen point X,Y (640x960, origin bottom left)
///   hold X Y N a touch held at X,Y for N frames, then up
///   wait N     N frames
///   type TEXT  into the active input field
///   screen     each visible label's text with its position, top to bottom
///   quit
/// </summary>
public static class Host
{
	public static void RegisterScenes()
	{
		EngineHost.RegisterScene("FirstScene", () => {
			new GameObject("LoadText").AddComponent<GUIText>();
			new GameObject("LoadManager").AddComponent<LoadManager>();
		});
		EngineHost.RegisterScene("GameScene", () => new GameObject("SceneEngine").AddComponent<SceneEngine>());
	}

	public static void Boot()
	{
		RegisterScenes();
		SceneManager.LoadScene("FirstScene");
		EngineHost.RunFrame();
	}

	public static void Tap(float x, float y)
	{
		Hold(x, y, 1);
	}

	public static void Hold(float x, float y, int frames)
	{
		EngineHost.SetTouch(x, y, true);
		Wait(frames);
		EngineHost.SetTouch(x, y, false);
		EngineHost.RunFrame();
	}

	public static void Wait(int frames)
	{
		for (int i = 0; i < frames; i++) {
			EngineHost.RunFrame();
		}
	}

	public static void Type(string text)
	{
		UnityEngine.UI.InputField field = UnityEngine.Object.FindObjectOfType<UnityEngine.UI.InputField>();
		if (field != null) {
			field.text = text;
		}
	}

	/// <summary>
	/// Visible labels, top to bottom then left to right, as "x,y: text".
	/// </summary>
	public static string[] Screen()
	{
		return UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshPro>()
			.Where(label => label.color.a > 0 && !string.IsNullOrEmpty(label.text))
			.OrderByDescending(label => label.transform.position.y).ThenBy(label => label.transform.position.x)
			.Select(label => (int)label.transform.position.x + "," + (int)label.transform.position.y + ": " + label.text.Replace("\n", " / "))
			.ToArray();
	}

	public static void Main()
	{
		Boot();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(' ', 2);
			switch (words[0]) {
			case "tap":
				string[] point = words[1].Split(' ');
				Tap(float.Parse(point[0]), float.Parse(point[1]));
				break;
			case "hold":
				string[] held = words[1].Split(' ');
				Hold(float.Parse(held[0]), float.Parse(held[1]), int.Parse(held[2]));
				break;
			case "wait":
				Wait(int.Parse(words[1]));
				break;
			case "type":
				Type(words.Length > 1 ? words[1] : "");
				break;
			case "screen":
				foreach (string text in Screen()) {
					Console.WriteLine(text);
				}
				Console.WriteLine("--");
				break;
			case "quit":
				return;
			}
		}
	}
}
