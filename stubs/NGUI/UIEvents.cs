// Replaces NGUI's input side: event listeners, buttons, drag and drop, event delegates and the UI
// camera. The player delivers taps and drags to an object as OnClick, OnDragStart, OnDrag and
// OnDragEnd messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	// The object's listener, added where it has none.
	public static UIEventListener Get(GameObject go) {
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	void OnClick() {
		if (onClick != null) onClick(gameObject);
	}
}

public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// Switches the object's collider, which a tap needs.
	public bool isEnabled {
		get { BoxCollider2D c = GetComponent<BoxCollider2D>(); return enabled && (c == null || c.enabled); }
		set { BoxCollider2D c = GetComponent<BoxCollider2D>(); if (c != null) c.enabled = value; }
	}

	void OnClick() {
		if (enabled) EventDelegate.Execute(onClick);
	}
}

public class UIDragDropItem : MonoBehaviour {
	// While enabled, a drag moves the object by its delta, in the scene's units.
	void OnDrag(Vector2 delta) {
		if (enabled) transform.localPosition += (Vector3)delta;
	}
}

public class UICamera : MonoBehaviour {
	public static Camera currentCamera;
}

public class EventDelegate {
	public delegate void Callback();

	public class Parameter {
		public object value;
	}

	public Parameter[] parameters = new Parameter[0];
	readonly Callback callback;
	readonly MonoBehaviour target;
	readonly MethodInfo method;

	public EventDelegate(Callback call) {
		callback = call;
	}

	// Finds the method, private ones too, with a parameter for each of the method's.
	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		parameters = method.GetParameters().Select(p => new Parameter()).ToArray();
	}

	public void Execute() {
		if (callback != null) {
			callback();
		} else {
			try {
				method.Invoke(target, parameters.Select(p => p.value).ToArray());
			} catch (TargetInvocationException e) {
				throw e.InnerException;
			}
		}
	}

	// A list set to null, or changed while it runs, is no error.
	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}

	public static void Add(List<EventDelegate> list, Callback callback) {
		Add(list, new EventDelegate(callback));
	}

	public static void Add(List<EventDelegate> list, EventDelegate del) {
		list.Add(del);
	}

	public static void Set(List<EventDelegate> list, Callback callback) {
		Set(list, new EventDelegate(callback));
	}

	public static void Set(List<EventDelegate> list, EventDelegate del) {
		list.Clear();
		list.Add(del);
	}
}
