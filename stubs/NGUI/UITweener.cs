// Replaces NGUI's tweens: position, alpha and rotation, played over game time.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Method { Linear, EaseOut }

	public Method method = Method.Linear;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;
	float startFactor;
	int direction = 1;
	double elapsed;
	double lastTime;

	// The object's tween of that type, or a new one, played forward from its start.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.delay = 0;
		tween.factor = 0;
		tween.onFinished = new List<EventDelegate>();
		tween.Play(1);
		return tween;
	}

	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }

	// Plays from where the tween stands, once delay has passed.
	void Play(int dir) {
		direction = dir;
		startFactor = factor;
		elapsed = 0;
		lastTime = Time.timeAsDouble;
		enabled = true;
	}

	// Only the frames in which the tween updates count: a hidden object's tween waits.
	void Update() {
		elapsed += Math.Min(Time.timeAsDouble - lastTime, Time.deltaTime);
		lastTime = Time.timeAsDouble;
		double run = elapsed - delay;
		if (run < -1e-6) return;
		float step = duration > 0 ? (float)(run / duration) : 1f;
		factor = Mathf.Clamp01(startFactor + direction * step);
		float t = method == Method.EaseOut ? (float)Math.Sin(factor * Math.PI / 2) : factor;
		OnUpdate(t);
		if ((direction > 0 && factor >= 1f) || (direction < 0 && factor <= 0f)) {
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void OnUpdate(float t);
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float t) {
		transform.localPosition = from + (to - from) * t;
	}
}

public class TweenRotation : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float t) {
		transform.localEulerAngles = from + (to - from) * t;
	}
}

// The alpha of the object's widget, else of its panel.
public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float t) {
		float a = from + (to - from) * t;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = a;
		else GetComponent<UIPanel>().alpha = a;
	}
}
