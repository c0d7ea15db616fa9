// Stands in for Unity's player loop: the frame, the script messages, coroutines, Invoke, Destroy,
// Instantiate and scene loading. The player (player/) drives it and registers the scene loader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
	internal class Invocation {
		public MonoBehaviour owner;
		public string method;
		public double due;
	}

	internal static readonly List<Transform> roots = new List<Transform>();
	internal static readonly List<Object> destroyQueue = new List<Object>();
	internal static readonly List<Coroutine> routines = new List<Coroutine>();
	internal static readonly List<Invocation> invokes = new List<Invocation>();
	internal static string pendingScene;

	// Builds the named scene; the player registers it.
	public static Action<string> sceneLoader;

	// The scene last loaded; the player clears it.
	public static string loadedScene;

	const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	// Every object in the scene, active or not, in the hierarchy's order.
	static IEnumerable<GameObject> AllObjects() {
		List<GameObject> list = new List<GameObject>();
		foreach (Transform root in roots.ToArray()) Walk(root, list);
		return list;
	}

	static void Walk(Transform t, List<GameObject> list) {
		list.Add(t.gameObject);
		foreach (Transform child in t.children) Walk(child, list);
	}

	public static IEnumerable<GameObject> ActiveObjects() {
		foreach (GameObject go in AllObjects()) {
			if (go.activeInHierarchy) yield return go;
		}
	}

	// Keeps an object out of the scene, as a prefab that the scripts instantiate.
	public static void MakePrefab(GameObject go) {
		go.transform.parent = null;
		roots.Remove(go.transform);
		go.prefab = true;
	}

	// Loads a scene at once, as at the start.
	public static void LoadScene(string name) {
		pendingScene = null;
		foreach (Transform root in roots.ToArray()) {
			if (!root.gameObject.keep) DestroyNow(root.gameObject);
		}
		sceneLoader(name);
		loadedScene = name;
	}

	internal static void RequestScene(string name) {
		pendingScene = name;
	}

	// One frame: Start and Update, then coroutines and Invokes that are due, then Destroy and a
	// pending scene load.
	public static void Frame() {
		Time.Advance();
		List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		foreach (GameObject go in ActiveObjects()) {
			foreach (Component c in go.components) {
				if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
			}
		}
		foreach (MonoBehaviour b in scripts) {
			if (!b.started && b.enabled && Runs(b)) {
				b.started = true;
				Call(b, "Start", null);
			}
		}
		foreach (MonoBehaviour b in scripts) {
			if (b.started && b.enabled && Runs(b)) Call(b, "Update", null);
		}
		foreach (Coroutine r in routines.ToArray()) {
			if (routines.Contains(r) && Time.frameCount >= r.wakeFrame && Time.timeAsDouble >= r.wakeAt - 1e-6) Step(r);
		}
		foreach (Invocation i in invokes.ToArray()) {
			if (Time.timeAsDouble >= i.due - 1e-6) {
				invokes.Remove(i);
				if (i.owner) Call(i.owner, i.method, null);
			}
		}
		while (destroyQueue.Count > 0) {
			Object o = destroyQueue[0];
			destroyQueue.RemoveAt(0);
			if (o is GameObject) {
				DestroyNow((GameObject)o);
			} else if (o is Component && o) {
				Component c = (Component)o;
				c.gameObject.components.Remove(c);
				Forget(c);
			}
		}
		if (pendingScene != null) {
			string name = pendingScene;
			pendingScene = null;
			LoadScene(name);
		}
	}

	static bool Runs(Component c) {
		return !c.destroyed && c.gameObject.activeInHierarchy;
	}

	// The app goes to the background (true) or comes back (false).
	public static void Pause(bool pause) {
		foreach (GameObject go in ActiveObjects()) {
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour) Call(c, "OnApplicationPause", pause);
			}
		}
	}

	static void DestroyNow(GameObject go) {
		if (go.destroyed) return;
		foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
		if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		roots.Remove(go.transform);
		go.destroyed = true;
		go.transform.destroyed = true;
		foreach (Component c in go.components) Forget(c);
	}

	static void Forget(Component c) {
		c.destroyed = true;
		routines.RemoveAll(r => r.owner == c);
		invokes.RemoveAll(i => i.owner == c);
	}

	// Coroutines stop when their object is deactivated.
	internal static void StopRoutines() {
		routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
	}

	// Awake for every script under an object that has just become active in the hierarchy.
	internal static void Activate(GameObject go) {
		if (!go.activeInHierarchy) return;
		foreach (Component c in go.components.ToArray()) Awake(c);
		foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
	}

	internal static void Awake(Component c) {
		MonoBehaviour b = c as MonoBehaviour;
		if (b == null || b.awoken) return;
		b.awoken = true;
		Call(b, "Awake", null);
	}

	// Calls a script's method by name, private ones too; an exception is logged, as Unity does.
	internal static void Call(Component target, string methodName, object value) {
		MethodInfo m = Find(target.GetType(), methodName);
		if (m == null) return;
		try {
			m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
		} catch (Exception e) {
			Console.WriteLine("Exception: " + (e.InnerException ?? e));
		}
	}

	static MethodInfo Find(Type type, string methodName) {
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(Flags | BindingFlags.DeclaredOnly)) {
				if (m.Name == methodName && m.GetParameters().Length <= 1) return m;
			}
		}
		return null;
	}

	internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
		Coroutine r = new Coroutine { owner = owner, routine = routine };
		routines.Add(r);
		Step(r);
		return r;
	}

	static void Step(Coroutine r) {
		bool more;
		try {
			more = r.routine.MoveNext();
		} catch (Exception e) {
			Console.WriteLine("Exception: " + e);
			more = false;
		}
		if (!more) {
			routines.Remove(r);
			return;
		}
		WaitForSeconds wait = r.routine.Current as WaitForSeconds;
		r.wakeAt = Time.timeAsDouble + (wait == null ? 0 : wait.seconds);
		r.wakeFrame = Time.frameCount + 1;
	}

	// A deep copy with children, components and their field values; references inside the
	// original point inside the copy.
	internal static Object Clone(Object original) {
		GameObject source = original as GameObject ?? ((Component)original).gameObject;
		Dictionary<object, object> map = new Dictionary<object, object>();
		GameObject copy = CopyTree(source, map);
		copy.name = source.name + "(Clone)";
		foreach (KeyValuePair<object, object> pair in map) {
			if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
		}
		roots.Add(copy.transform);
		copy.prefab = false;
		Activate(copy);
		return (Object)map[original];
	}

	static GameObject CopyTree(GameObject source, Dictionary<object, object> map) {
		GameObject copy = new GameObject(source.name, false);
		copy.prefab = true;
		copy.active = source.active;
		map[source] = copy;
		map[source.transform] = copy.transform;
		foreach (Component c in source.components) {
			Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
			cc.gameObject = copy;
			copy.components.Add(cc);
			map[c] = cc;
		}
		foreach (Transform child in source.transform.children) {
			GameObject childCopy = CopyTree(child.gameObject, map);
			childCopy.prefab = false;
			childCopy.transform.parent = copy.transform;
		}
		return copy;
	}

	static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
		Transform ft = from as Transform;
		if (ft != null) {
			Transform tt = (Transform)to;
			tt.localPosition = ft.localPosition;
			tt.localScale = ft.localScale;
			tt.localEulerAngles = ft.localEulerAngles;
			return;
		}
		if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
		for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(Flags | BindingFlags.DeclaredOnly)) {
				if (f.IsInitOnly) continue;
				f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}
	}

	static object Remap(object value, Dictionary<object, object> map) {
		if (value != null && map.ContainsKey(value)) return map[value];
		IList list = value as IList;
		if (list != null && !(value is Array)) {
			IList copy = (IList)Activator.CreateInstance(value.GetType());
			foreach (object item in list) copy.Add(Remap(item, map));
			return copy;
		}
		return value;
	}
}
}
