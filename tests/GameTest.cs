using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh model and drives the game as the player does.
public abstract class GameTest {
	protected static readonly string SaveDir = Path.Combine(Path.GetTempPath(), "garden-tests-" + Guid.NewGuid().ToString("N"));
	protected static readonly string SaveFile = Path.Combine(SaveDir, "GardenData");
	protected readonly StringWriter log = new StringWriter();

	static GameTest() {
		Directory.CreateDirectory(SaveDir);
		Application.persistentDataPath = SaveDir;
	}

	protected GameTest() {
		File.Delete(SaveFile);
		AndroidJavaObject.isConnected = false;
		PlayerModel fresh = new PlayerModel();
		fresh.InitModel();
		fresh.level = 1;
		GameManager.Instance.player = fresh;
		Console.SetOut(log);
	}

	protected static GameManager gm { get { return GameManager.Instance; } }
	protected static PlayerModel player { get { return GameManager.Instance.player; } }
	protected static long Now { get { return DateTime.Now.Ticks / 10000000; } }

	protected static void Load(string scene) { Program.Start(scene); }
	protected static void Do(string command) { Program.Run(command); }
	protected static void Wait(float seconds) { Program.Wait(seconds); }
	protected static GameObject Obj(string name) { return Program.Find(name); }
	protected static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<UILabel>(name).text; }
	protected static bool Shown(string name) { return Obj(name) != null; }

	// A new game started from what is on disk now.
	protected static GameManager Reload() {
		return (GameManager)Activator.CreateInstance(typeof(GameManager), true);
	}

	// Holds every butterfly still, far from the net, puts the first at flyAt and swings the net
	// with a tap whose catch point is (100, 100), waiting past the catch but not the coin landing.
	protected static GameObject SwingNet(string name, Vector3 flyAt) {
		GameObject[] flies = Engine.ActiveObjects().Where(o => o.name == name).ToArray();
		foreach (GameObject fly in flies) {
			fly.GetComponent<FlyNode>().enabled = false;
			fly.transform.localPosition = new Vector3(-900, -450);
		}
		flies[0].transform.localPosition = flyAt;
		Do("click spriteNet");
		Do("click TextureBackground 1090 640");
		Wait(1.2f);
		return flies[0];
	}

	protected static FlowerModel Pot(int index) { return player.arrayFlowerInGround[index]; }
}
