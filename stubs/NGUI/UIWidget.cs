// Replaces NGUI's widgets: sprites, labels, panels, progress bars, atlases and sprite animations.
// The art is missing, so nothing is drawn: each keeps its state for the player to print.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public int depth;
	public float alpha = 1f;
}

public class UISprite : UIWidget {
	public string spriteName;
	public UIAtlas atlas;
	public float fillAmount = 1f;

	// The atlases hold no art, so there is no size to take.
	public void MakePixelPerfect() {}
}

public class UILabel : UIWidget {
	public string text;
	public Color effectColor;
}

public class UIPanel : MonoBehaviour {
	public int depth;
	public float alpha = 1f;
}

public class UIProgressBar : MonoBehaviour {
	float progress;

	// Held within 0..1.
	public float value {
		get { return progress; }
		set { progress = Mathf.Clamp01(value); }
	}
}

public class UIAtlas : MonoBehaviour {
	// The names of the atlas's sprites; the art is missing, so there are none.
	public List<string> spriteNames = new List<string>();
}

// Plays the frames of its sprite's atlas named namePrefix and a number.
public class UISpriteAnimation : MonoBehaviour {
	public string namePrefix = "";
	const int framesPerSecond = 30;
	bool playing = true;
	int frame;
	float frameTime;

	public void Play() {
		playing = true;
		enabled = true;
	}

	public void ResetToBeginning() {
		playing = true;
		frame = 0;
		frameTime = 0;
	}

	void Update() {
		UISprite sprite = GetComponent<UISprite>();
		if (!playing || sprite == null || sprite.atlas == null) return;
		List<string> frames = sprite.atlas.spriteNames.FindAll(n => n.StartsWith(namePrefix));
		if (frames.Count == 0) return;
		frameTime += Time.deltaTime;
		if (frameTime >= 1f / framesPerSecond) {
			frameTime = 0;
			frame = (frame + 1) % frames.Count;
			sprite.spriteName = frames[frame];
		}
	}
}
