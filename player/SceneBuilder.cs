// Stands in for the game's Unity scene files, which are engine data and are not written: it
// builds, for a scene, the objects that its scripts reference.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class SceneBuilder {
	// What the scripts ask of a plain widget.
	static readonly Type[] widget = {
		typeof(UISprite), typeof(UILabel), typeof(UIButton), typeof(UIPanel), typeof(UIProgressBar),
		typeof(UISpriteAnimation), typeof(UIDragDropItem), typeof(BoxCollider2D), typeof(Animator),
		typeof(ParticleSystem), typeof(AudioSource)
	};

	// The fields that hold the game's own scripts, by scene and field.
	static readonly Dictionary<string, Type> scripts = new Dictionary<string, Type> {
		{ "GroundScene.flowerNode", typeof(FlowerNode) },
		{ "GroundScene.seedCell", typeof(DialogSeedCell) },
		{ "GroundScene.goldNode", typeof(GoldNode) },
		{ "GroundScene.flyNode", typeof(FlyNode) },
		{ "HouseScene.goBuyer", typeof(BuyerNode) },
		{ "HouseScene.goGoldNode", typeof(GoldNode) },
		{ "HouseScene.goFlyNode", typeof(FlyNode) },
		{ "HouseScene.goBird1", typeof(BirdANode) },
		{ "HouseScene.goBird2", typeof(BirdBNode) },
		{ "LibraryScene.goSeedMove", typeof(SeedInCellNode) },
	};

	// The fields whose objects the scripts instantiate: they are kept out of the scene.
	static readonly string[] prefabs = { "flowerNode", "seedCell", "goldNode", "flyNode", "goBuyer", "goGoldNode", "goFlyNode" };

	// The objects that the scenes hold hidden until the scripts show them.
	static readonly string[] hidden = { "effectSoil", "effectWater", "effectQuchong", "effectHuafei", "effectShengzhang", "effectNet", "warningPanel", "goSeedResultEffect" };

	// The panel members whose names don't start with their panel's.
	static readonly Dictionary<string, string[]> members = new Dictionary<string, string[]> {
		{ "MedicinePanel", new[] { "labelQuchong", "labelHuafei", "labelShengzhang", "buttonQuchong", "buttonHuafei", "buttonShengzhang", "buttonMedicineClose" } },
		{ "SeedPanel", new[] { "SeedGrid", "buttonSeedClose" } },
	};

	// The objects that the scripts look up by name.
	static readonly Dictionary<string, string[]> named = new Dictionary<string, string[]> {
		{ "GroundScene", new[] { "TextureBackground" } },
		{ "HouseScene", new[] { "BuyerPanel" } },
		{ "WallScene", new[] { "spriteMedal1", "spriteMedal2", "spriteMedal3", "spriteMedal4", "spriteMedal5", "spriteMembership", "spriteMusicoff" }
			.Concat(Enumerable.Range(0, 41).Select(i => "spriteFlower" + i))
			.Concat(new[] { "buttonNursery", "buttonMusic", "buttonTop" }).ToArray() },
	};

	static SceneBuilder() {
		for (int i = 0; i < 10; i++) scripts["HouseScene.goFlowerSaleTable" + i] = typeof(FlowerSaleNode);
		for (int i = 0; i < 32; i++) scripts["LibraryScene.goSeedNode" + i] = typeof(SeedInCellNode);
	}

	// "UI Root" (scaled 1/540) holds "Camera", which holds the scene's object with its script and
	// music, and under it an object for each of the script's fields.
	public static void Build(string scene) {
		GameObject root = new GameObject("UI Root");
		root.SetActive(false);
		root.transform.localScale = Vector3.one / 540f;
		GameObject camera = Child(root, "Camera");
		UICamera.currentCamera = camera.AddComponent<Camera>();
		GameObject go = Child(camera, scene);
		go.AddComponent<AudioSource>().clip = new AudioClip { name = scene };
		Component script = go.AddComponent(typeof(GameManager).Assembly.GetType(scene));
		Fill(script, scene);
		string[] names;
		if (named.TryGetValue(scene, out names)) {
			foreach (string name in names) Widget(Child(go, name));
		}
		Nest(go.transform);
		Place(go, scene);
		foreach (string name in hidden) {
			Transform t = go.transform.FindChild(name);
			if (t != null) t.gameObject.SetActive(false);
		}
		root.SetActive(true);
	}

	// A panel's members (OrderPanelOk, goBuyPanelBuy, buttonHuafei, ...) go under the panel, to hide with it.
	static void Nest(Transform scene) {
		Transform[] all = Enumerable.Range(0, scene.childCount).Select(scene.GetChild).ToArray();
		foreach (Transform member in all) {
			Transform panel = all.Where(p => p != member && p.name.EndsWith("Panel") && member.name.StartsWith(p.name, StringComparison.OrdinalIgnoreCase))
				.OrderByDescending(p => p.name.Length).FirstOrDefault();
			if (panel != null) member.parent = panel;
		}
		foreach (KeyValuePair<string, string[]> panel in members) {
			Transform p = scene.FindChild(panel.Key);
			if (p != null) foreach (string name in panel.Value) scene.FindChild(name).parent = p;
		}
	}

	// An object for each public GameObject or component field, named after it, under the script's
	// object; scene is null for the fields of the game's own scripts below the scene.
	static void Fill(Component script, string scene) {
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			bool isComponent = typeof(Component).IsAssignableFrom(f.FieldType);
			if (f.FieldType != typeof(GameObject) && !isComponent) continue;
			GameObject child = Widget(Child(script.gameObject, f.Name));
			Type own;
			if (scene != null && scripts.TryGetValue(scene + "." + f.Name, out own)) {
				if (own == typeof(DialogSeedCell)) Child(child, "seedImage").AddComponent<UISprite>();
				Fill(child.AddComponent(own), null);
				if (own == typeof(FlowerNode)) {
					GameObject insects = child.transform.FindChild("insectLayer").gameObject;
					for (int i = 1; i <= 8; i++) Widget(Child(insects, "Insect" + i));
				}
			}
			f.SetValue(script, isComponent ? (child.GetComponent(f.FieldType) ?? child.AddComponent(f.FieldType)) : (object)child);
			if (scene != null && prefabs.Contains(f.Name)) Engine.MakePrefab(child);
		}
	}

	static GameObject Child(GameObject parent, string name) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static GameObject Widget(GameObject go) {
		foreach (Type type in widget) go.AddComponent(type);
		go.GetComponent<AudioSource>().clip = new AudioClip { name = go.name };
		return go;
	}

	static void At(GameObject scene, string name, float x, float y) {
		scene.transform.FindChild(name).localPosition = new Vector3(x, y);
	}

	// Distinct positions where the scripts reckon with them.
	static void Place(GameObject go, string scene) {
		if (scene == "LibraryScene") {
			At(go, "goContainerLeft", -300, 350);
			At(go, "goSeedLeft", -300, 350);
			At(go, "goContainerRight", 300, 350);
			At(go, "goSeedRight", 300, 350);
			At(go, "goSeedResult", 0, 350);
			// Eight places a row, 160 apart, and four rows 170 apart.
			for (int i = 0; i < 32; i++) At(go, "goSeedNode" + i, -560 + 160 * (i % 8), 100 - 170 * (i / 8));
		} else if (scene == "HouseScene") {
			// Along the buyers' route: the top, the left side, the bottom and the right side.
			float[] x = { -200, -450, -700, -700, -400, 0, 400, 700, 700, 450 };
			float[] y = { 400, 400, 100, -100, -400, -400, -400, -100, 100, 400 };
			for (int i = 0; i < 10; i++) At(go, "goFlowerSaleTable" + i, x[i], y[i]);
		}
	}
}
