// Stands in for Unity's UnityEngine (objects, components, transforms and their lifetime).
// Nothing here draws: it keeps the state that the engine would read.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class Object {
	internal bool destroyed;
	string objectName;

	public virtual string name {
		get { return objectName; }
		set { objectName = value; }
	}

	// A destroyed object reads as false, as in Unity.
	public static implicit operator bool(Object o) {
		return !ReferenceEquals(o, null) && !o.destroyed;
	}

	public static Object Instantiate(Object original) {
		return Engine.Clone(original);
	}

	public static void Destroy(Object obj) {
		if (obj) Engine.destroyQueue.Add(obj);
	}

	public static void DontDestroyOnLoad(Object obj) {
		GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
		go.keep = true;
	}
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute {
	public Type m_Type0;
	public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
}

public sealed class GameObject : Object {
	internal readonly List<Component> components = new List<Component>();
	internal bool active = true;
	internal bool prefab;
	internal bool keep;
	readonly Transform t;

	public GameObject() : this("New Game Object") {}

	public GameObject(string name) : this(name, true) {}

	internal GameObject(string name, bool inScene) {
		this.name = name;
		t = new Transform();
		t.gameObject = this;
		if (inScene) Engine.roots.Add(t);
	}

	public Transform transform { get { return t; } }
	public bool activeSelf { get { return active; } }

	public bool activeInHierarchy {
		get { return active && !prefab && !destroyed && (t.parent == null || t.parent.gameObject.activeInHierarchy); }
	}

	public void SetActive(bool value) {
		bool was = activeInHierarchy;
		active = value;
		if (!was && activeInHierarchy) Engine.Activate(this);
		else if (was && !activeInHierarchy) Engine.StopRoutines();
	}

	public T AddComponent<T>() where T : Component {
		return (T)AddComponent(typeof(T));
	}

	public Component AddComponent(Type type) {
		foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
			if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
		}
		Component c = (Component)Activator.CreateInstance(type, true);
		c.gameObject = this;
		components.Add(c);
		if (activeInHierarchy) Engine.Awake(c);
		return c;
	}

	public Component GetComponent(Type type) {
		foreach (Component c in components) {
			if (type.IsInstanceOfType(c)) return c;
		}
		return null;
	}

	public T GetComponent<T>() {
		foreach (Component c in components) {
			if (c is T) return (T)(object)c;
		}
		return default(T);
	}

	public T GetComponentInChildren<T>() {
		T[] all = GetComponentsInChildren<T>();
		return all.Length > 0 ? all[0] : default(T);
	}

	/// <summary>
	/// Gathers from inactive objects too, unlike Unity, whose GetComponentsInChildren and
	/// GetComponentInChildren without includeInactive skip inactive children.
	/// </summary>
	public T[] GetComponentsInChildren<T>() {
		List<T> list = new List<T>();
		Collect(this, list);
		return list.ToArray();
	}

	static void Collect<T>(GameObject go, List<T> list) {
		foreach (Component c in go.components) {
			if (c is T) list.Add((T)(object)c);
		}
		foreach (Transform child in go.t.children) Collect(child.gameObject, list);
	}

	// The first active object of that name, in the hierarchy's order.
	public static GameObject Find(string name) {
		foreach (GameObject go in Engine.ActiveObjects()) {
			if (go.name == name) return go;
		}
		return null;
	}

	// Calls the method on every script of the object, private ones too.
	public void SendMessage(string methodName, object value = null) {
		foreach (Component c in components.ToArray()) {
			if (c is MonoBehaviour) Engine.Call(c, methodName, value);
		}
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform { get { return gameObject.transform; } }

	public override string name {
		get { return gameObject.name; }
		set { gameObject.name = value; }
	}

	public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
	public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool awoken;
	internal bool started;

	public Coroutine StartCoroutine(IEnumerator routine) {
		return Engine.StartCoroutine(this, routine);
	}

	public void Invoke(string methodName, float time) {
		Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.timeAsDouble + time });
	}
}

public class Transform : Component {
	public Vector3 localPosition;
	public Vector3 localScale = Vector3.one;
	public Vector3 localEulerAngles;
	Transform parentTransform;
	internal readonly List<Transform> children = new List<Transform>();

	public Transform parent {
		get { return parentTransform; }
		set {
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Engine.roots.Remove(this);
			bool was = gameObject.activeInHierarchy;
			parentTransform = value;
			if (value != null) value.children.Add(this);
			else Engine.roots.Add(this);
			if (!was && gameObject.activeInHierarchy) Engine.Activate(gameObject);
		}
	}

	public int childCount { get { return children.Count; } }

	public Transform GetChild(int index) { return children[index]; }

	public Transform FindChild(string name) {
		foreach (Transform child in children) {
			if (child.name == name) return child;
		}
		return null;
	}

	Vector3 lossyScale {
		get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
	}

	// The world point through the parents' positions and scales; rotation is left out.
	public Vector3 position {
		get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
		set {
			if (parentTransform == null) {
				localPosition = value;
			} else {
				Vector3 s = parentTransform.lossyScale;
				Vector3 d = value - parentTransform.position;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
	}
}

public sealed class Coroutine {
	internal IEnumerator routine;
	internal MonoBehaviour owner;
	internal double wakeAt;
	internal int wakeFrame;
}

public class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
}
