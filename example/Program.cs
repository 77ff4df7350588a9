using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs frames at 60 a second and takes typed commands, until the
/// game quits or input ends. Arguments: the save folder (./data) and the screen size (1080x1920).
/// </summary>
public static class Program
{
	static Camera cam;

	public static void Main(string[] args)
	{
		string[] size = (args.Length > 1 ? args[1] : "1080x1920").Split('x');
		Start(args.Length > 0 ? args[0] : "data", int.Parse(size[0]), int.Parse(size[1]));

		var lines = new BlockingCollection<string>();
		Task.Run(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.CompleteAdding();
		});
		while (!Application.isQuitCalled && !lines.IsCompleted)
		{
			if (lines.TryTake(out string line, 1000 / 60))
			{
				if (!Command(line))
					break;
			}
			else
				Engine.Frame();
		}
	}

	public static void Start(string dataPath, int width, int height)
	{
		cam = Scene.Build(dataPath, width, height);
	}

	/// <summary>Runs one typed command; false for quit.</summary>
	public static bool Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		float[] n = Array.ConvertAll(words[1..], w => float.TryParse(w, CultureInfo.InvariantCulture, out float f) ? f : float.NaN);
		switch (words[0] + " " + n.Length)
		{
		case "tap 2":
			Press(true, n[0], n[1]);
			Press(false, n[0], n[1]);
			break;
		case "drag 4":
			Press(true, n[0], n[1]);
			for (int i = 1; i <= 10; i++)
				Press(true, n[0] + (n[2] - n[0]) * i / 10, n[1] + (n[3] - n[1]) * i / 10);
			Press(false, n[2], n[3]);
			break;
		case "key 1" when words[1] == "escape":
			Input.SetKey(KeyCode.Escape, true);
			Engine.Frame();
			Input.SetKey(KeyCode.Escape, false);
			Engine.Frame();
			break;
		case "wait 1":
			for (int i = 0; i < n[0] * 60; i++)
				Engine.Frame();
			break;
		case "show 0":
			foreach (SpriteRenderer r in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
				if (r.sprite != null)
					Console.WriteLine($"{r.gameObject.name} {r.sprite.name} {r.transform.position} order {r.sortingOrder} alpha {r.color.a:0.##}");
			break;
		case "quit 0":
			return false;
		default:
			Console.WriteLine("commands: tap X Y, drag X1 Y1 X2 Y2, key escape, wait SECONDS, show, quit");
			break;
		}
		return true;
	}

	/// <summary>One frame with the mouse button pressed or released at a world point.</summary>
	static void Press(bool pressed, float x, float y)
	{
		Input.SetMouse(pressed, cam.WorldToScreenPoint(new Vector3(x, y, 0)));
		Engine.Frame();
	}
}
