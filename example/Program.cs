// Plays Unity's part for the app: builds the scene, runs it, and turns typed commands
// `<object> <message> [argument]` into messages, printing what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// An earlier login, saved as the login level would save it.
		if (args.Length > 0) {
			// Set before the Scene is built and started, so any script that reads login_info
			// during Start already finds it.
			PlayerPrefs.SetString("login_info", args[0]);
		}
		Scene scene = new Scene();
		scene.start();
		// Maps each object's path to the look last printed; it starts empty, so the first show
		// prints every object.
		Dictionary<string, string> shown = new Dictionary<string, string>();
		show(scene, shown);
		
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int number;
			if (words.Length == 0) {
				continue;
			} else if (words.Length < 2) {
				Console.WriteLine("usage: <object> <message> [argument]");
			} else if (GameObject.Find(words[0]) == null) {
				Console.WriteLine("no object named " + words[0]);
			} else {
				// A third word that parses as an int is sent as an int, otherwise as its text: "x
				// y 3" sends 3, "x y abc" sends "abc"; with only two words the argument is null.
				object argument = words.Length < 3 ? null : int.TryParse(words[2], out number) ? (object)number : words[2];
				try {
					scene.send(words[0], words[1], argument);
				} catch (Exception e) {
					// SendMessage calls methods through reflection, which wraps a thrown exception
					// in a TargetInvocationException; its inner exception carries the real
					// message.
					Console.WriteLine(words[1] + " failed: " + (e.InnerException ?? e).Message);
				}
				// Runs even after a failed message, since the method may have changed objects
				// before it threw.
				show(scene, shown);
			}
		}
	}
	
	// Prints each object whose look changed since the last print, and writes the pattern pie.
	static void show(Scene scene, Dictionary<string, string> shown)
	{
		foreach (GameObject g in scene.objects) {
			report(shown, path(g), describe(g));
		}
		report(shown, "level asked for", Application.loadedLevel < 0 ? "none" : Application.loadedLevel.ToString());
		
		// patternPie is made by Scene, so Find returns it; pie.ppm is rewritten on every show
		// while its material holds a Texture2D.
		Texture2D pie = GameObject.Find("patternPie").renderer.material.mainTexture as Texture2D;
		if (pie != null) {
			using (FileStream file = File.Create("pie.ppm")) {
				byte[] header = Encoding.ASCII.GetBytes("P6\n" + pie.width + " " + pie.height + "\n255\n");
				file.Write(header, 0, header.Length);
				// Texture row 0 is the bottom, while PPM lists rows from the top, so rows are
				// written from height - 1 down to 0.
				for (int y = pie.height - 1; y >= 0; --y) {
					for (int x = 0; x < pie.width; ++x) {
						Color c = pie.GetPixel(x, y);
						// Each channel is multiplied by alpha, so clear pixels come out black; the
						// inhale colour (0.3, 0.7, 1, 1) gives the bytes 76, 178, 255 after
						// truncation.
						file.Write(new byte[] { (byte)(c.r * c.a * 255f), (byte)(c.g * c.a * 255f), (byte)(c.b * c.a * 255f) }, 0, 3);
					}
				}
			}
		}
	}
	
	static void report(Dictionary<string, string> shown, string key, string value)
	{
		string old;
		// Prints only a key not seen before or one whose value changed.
		if (!shown.TryGetValue(key, out old) || old != value) {
			shown[key] = value;
			Console.WriteLine(key + ": " + value);
		}
	}
	
	static string path(GameObject g)
	{
		// Joins names from the root down, for example Setup/ExerciseDetail/titleLabel.
		return g.transform.parent == null ? g.name : path(g.transform.parent.gameObject) + "/" + g.name;
	}
	
	static string describe(GameObject g)
	{
		StringBuilder look = new StringBuilder();
		SpriteText text = g.GetComponent<SpriteText>();
		if (text != null) {
			look.Append("\"" + text.Text + "\" ");
		}
		look.Append(g.active ? "shown" : "hidden");
		// The invariant culture keeps the decimal point a dot whatever the machine's locale.
		look.Append(", alpha " + g.renderer.material.color.a.ToString(CultureInfo.InvariantCulture));
		PackedSprite sprite = g.GetComponent<PackedSprite>();
		if (sprite != null) {
			look.Append(", frame " + sprite.frame);
		}
		Camera camera = g.GetComponent<Camera>();
		if (camera != null) {
			look.Append(camera.enabled ? ", camera on" : ", camera off");
		}
		UIScrollList list = g.GetComponent<UIScrollList>();
		// Objects without a UIScrollList add no rows; each list item becomes its own indented
		// line.
		for (int i = 0; list != null && i < list.Count; ++i) {
			look.Append("\n    | " + list.GetItem(i).Text);
		}
		return look.ToString();
	}
}
