// Does the Unity player's part: it loads a scene, runs the frames at 30 a second, and takes a
// person's taps, drags and waits typed on standard input, one command a line.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// realTime is read only by Wait and set only by Main, so code that calls Start and Run without
/// Main gets its frames without sleeping.
/// </summary>
public static class Program {
	// The player waits in real time; the tests don't.
	public static bool realTime;

	public static void Main(string[] args) {
		realTime = true;
		Start(args.Length > 0 ? args[0] : "WallScene");
		string line;
		// Input ends at end of stream or at a line that trims to quit; a line such as "quit now"
		// goes to Run and, as an unknown command, prints the usage.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			Run(line);
		}
	}

	public static void Start(string scene) {
		Engine.sceneLoader = SceneBuilder.Build;
		Engine.LoadScene(scene);
		Console.WriteLine("scene: " + scene);
		Engine.Frame();
	}

	// Runs one command and says which scene it loaded, if any.
	public static void Run(string line) {
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		Engine.loadedScene = null;
		// Cleared first, so a non-null value afterwards means this very command loaded a scene.
		// Only bad input is caught here: too few words overrun w, while an unknown command, a bad
		// number or a bad #N raise FormatException; any other exception leaves Run.
		try {
			Command(w);
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
			Console.WriteLine("commands: click NAME [X Y], drag NAME DX DY, wait SECONDS, pause, resume, send NAME METHOD [ARG], show [NAME], quit");
		}
		if (Engine.loadedScene != null) {
			Console.WriteLine("scene: " + Engine.loadedScene);
			Engine.Frame();
		}
	}

	static void Command(string[] w) {
		switch (w[0]) {
		case "click":
			GameObject target = Find(w[1]);
			if (target == null) return;
			if (w.Length > 3) Input.mousePosition = new Vector3(Number(w[2]), Number(w[3]));
			BoxCollider2D collider = target.GetComponent<BoxCollider2D>();
			// An object with no BoxCollider2D, or a disabled one, gets no OnClick, only this line;
			// a frame runs either way.
			if (collider != null && collider.enabled) target.SendMessage("OnClick");
			else Console.WriteLine(w[1] + " takes no tap");
			Engine.Frame();
			break;
		case "drag":
			GameObject dragged = Find(w[1]);
			if (dragged == null) return;
			dragged.SendMessage("OnDragStart");
			// The whole drag happens at once: start, one move by DX DY as a Vector2, end, then a
			// single frame.
			dragged.SendMessage("OnDrag", new Vector2(Number(w[2]), Number(w[3])));
			dragged.SendMessage("OnDragEnd");
			Engine.Frame();
			break;
		case "wait":
			Wait(Number(w[1]));
			break;
		case "pause":
		case "resume":
			Engine.Pause(w[0] == "pause");
			Engine.Frame();
			break;
		case "send":
			GameObject receiver = Find(w[1]);
			if (receiver == null) return;
			receiver.SendMessage(w[2], w.Length > 3 ? w[3] : null);
			Engine.Frame();
			break;
		case "show":
			Show(w.Length > 1 ? w[1] : null);
			break;
		default:
			throw new FormatException();
		}
	}

	public static void Wait(float seconds) {
		Stopwatch clock = Stopwatch.StartNew();
		// Seconds become frames at 30 a second, rounded: 0.1 gives 3 and 0.5 gives 15, while 0.01
		// gives 0 and a negative time runs none.
		int frames = (int)Math.Round(seconds * 30);
		for (int i = 1; i <= frames; i++) {
			Engine.Frame();
			if (realTime) {
				// Frame i is due i*1000/30 ms after the start, so frame 3 is due at 100 ms; if 40
				// ms have passed it sleeps 60. A late frame is never skipped, only run without
				// sleeping.
				int ahead = i * 1000 / 30 - (int)clock.ElapsedMilliseconds;
				if (ahead > 0) Thread.Sleep(ahead);
			}
		}
	}

	static float Number(string s) {
		// Invariant culture, so 0.5 reads the same everywhere and 0,5 fails into the usage text.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// NAME, or NAME#N: the N-th active object of that name, from 1, in the hierarchy's order.
	public static GameObject Find(string spec) {
		string[] parts = spec.Split('#');
		// Worked: "pot#2" skips one match and takes the second; with no # n is 1; "#0" asks Skip
		// for -1, which skips nothing, so it means the first.
		int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
		GameObject go = Engine.ActiveObjects().Where(o => o.name == parts[0]).Skip(n - 1).FirstOrDefault();
		if (go == null) Console.WriteLine("no active object " + spec);
		return go;
	}

	// A line for each active object under NAME, or in the whole scene: this stands in for the screen.
	static void Show(string name) {
		IEnumerable<GameObject> tops = name == null ? Engine.ActiveObjects().Where(o => o.transform.parent == null) : new[] { Find(name) };
		foreach (GameObject top in tops) {
			if (top != null) Show(top, 0);
		}
	}

	static void Show(GameObject go, int depth) {
		if (!go.activeInHierarchy) return;
		StringBuilder s = new StringBuilder(new string(' ', depth * 2) + go.name + " " + go.transform.localPosition);
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) s.Append(" sprite=" + sprite.spriteName);
		if (sprite != null && sprite.fillAmount < 1) s.Append(" fill=" + sprite.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
		UILabel label = go.GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(label.text)) s.Append(" text=\"" + label.text + "\"");
		UIProgressBar bar = go.GetComponent<UIProgressBar>();
		if (bar != null && bar.value > 0) s.Append(" value=" + bar.value.ToString("F2", CultureInfo.InvariantCulture));
		UIWidget widget = go.GetComponent<UIWidget>();
		UIPanel panel = go.GetComponent<UIPanel>();
		// A panel's alpha wins when it is not 1; otherwise the widget's is used. A panel at 1 with
		// a widget at 0.5 prints alpha=0.50.
		float alpha = panel != null && panel.alpha != 1 ? panel.alpha : (widget != null ? widget.alpha : 1);
		if (alpha != 1) s.Append(" alpha=" + alpha.ToString("F2", CultureInfo.InvariantCulture));
		AudioSource sound = go.GetComponent<AudioSource>();
		if (sound != null && sound.isPlaying) s.Append(" sound=" + (sound.clip == null ? "" : sound.clip.name));
		Console.WriteLine(s);
		for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
	}
}
