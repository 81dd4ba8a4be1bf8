// The start: the host's part of a Unity player. It loads the game's scene, runs the frame loop at
// 60 frames a second and turns typed commands, one a line, into taps and button presses.
// Its arguments are the packages installed on the phone.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	private const float FRAME = 1f / 60f;
	private static LoopingAudioSource loop;

	public static void Main(string[] args)
	{
		EngineHost.installedPackages.AddRange(args);
		GameScene.load();
		wait(1f);

		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			if (words[0] == "quit") {
				break;
			}
			run(words);
		}
		EngineHost.sendToAll("OnApplicationQuit");
	}

	private static void run(string[] words)
	{
		try {
			switch (words[0]) {
				case "tap":
					EngineHost.tap(number(words[1]), number(words[2]));
					wait(FRAME);
					break;
				case "wait":
					wait(number(words[1]));
					break;
				case "pause":
				case "resume":
					EngineHost.sendToAll("OnApplicationPause", words[0] == "pause");
					break;
				case "show":
					show(words.Length > 1 ? string.Join(" ", words.Skip(1)) : null);
					break;
				case "loop":
					playLoop(words);
					break;
				default:
					press(words);
					break;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
			Console.WriteLine("Unknown command: " + string.Join(" ", words));
		}
	}

	private static float number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	private static void wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / FRAME); i++) {
			EngineHost.step(FRAME);
			loop?.Update();
		}
	}

	// A button press: the public method of the script on the named object.
	private static void press(string[] words)
	{
		string[] parts = words[0].Split('.');
		GameObject o = parts.Length == 2 ? EngineHost.objects.Find(g => g.name == parts[0]) : null;
		if (o == null) {
			Console.WriteLine(parts.Length == 2 ? "No object named " + parts[0] : "Unknown command: " + words[0]);
			return;
		}
		foreach (MonoBehaviour script in o.GetComponents<MonoBehaviour>()) {
			MethodInfo method = script.GetType().GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Public);
			if (method != null) {
				object[] args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
				try {
					method.Invoke(script, args);
				} catch (TargetInvocationException e) {
					Console.WriteLine(e.InnerException);
				}
				return;
			}
		}
		Console.WriteLine(parts[0] + " has no button " + parts[1]);
	}

	// The rain package's looping audio source: loop V plays it toward volume V, loop stop fades it out, loop prints it.
	private static void playLoop(string[] words)
	{
		if (loop == null) {
			GameObject gameManager = GameObject.Find("GameManager");
			loop = new LoopingAudioSource(gameManager.GetComponent<GameManager>(), new AudioClip { name = "rain_loop" });
		}
		if (words.Length > 1) {
			if (words[1] == "stop") {
				loop.Stop();
			} else {
				loop.Play(number(words[1]));
			}
		}
		Console.WriteLine(FormattableString.Invariant($"Looping audio: {(loop.AudioSource.isPlaying ? "playing" : "stopped")}, volume {loop.AudioSource.volume:0.###}, target {loop.TargetVolume:0.###}"));
	}

	// What is on screen: each visible object with its tag, position, scale and what it shows.
	private static void show(string name)
	{
		if (name == null && Time.timeScale == 0f) {
			Console.WriteLine("(time frozen)");
		}
		bool found = false;
		foreach (GameObject o in EngineHost.objects) {
			if (name == null ? GameScene.isVisible(o) : o.name == name) {
				Console.WriteLine(describe(o));
				found = true;
			}
		}
		if (!found) {
			Console.WriteLine("No object named " + name);
		}
	}

	private static string describe(GameObject o)
	{
		string s = o.name + (o.tag != "Untagged" ? " [" + o.tag + "]" : "") + (o.activeSelf ? "" : " (inactive)")
			+ " at " + o.transform.position + " scale " + o.transform.localScale;
		Text text = o.GetComponent<Text>();
		if (text != null) {
			s += " \"" + text.text + "\"";
		}
		Sprite sprite = o.GetComponent<Image>()?.sprite ?? o.GetComponent<SpriteRenderer>()?.sprite;
		if (sprite != null) {
			s += " sprite " + sprite.name;
		}
		SpriteRenderer renderer = o.GetComponent<SpriteRenderer>();
		if (renderer != null && renderer.material.color.a < 1f) {
			s += FormattableString.Invariant($" alpha {renderer.material.color.a:0.##}");
		}
		Camera camera = o.GetComponent<Camera>();
		if (camera != null) {
			s += " sky " + camera.backgroundColor;
		}
		if (o.GetComponent<AudioSource>()?.isPlaying == true) {
			s += " (sound playing)";
		}
		if (o.GetComponent<ParticleSystem>()?.isPlaying == true) {
			s += " (particles)";
		}
		return s;
	}
}
