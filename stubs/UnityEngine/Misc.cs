// Stands in for Unity's UnityEngine: logging, the application, resources, sound, animators,
// particles, colliders, the camera, screen, input and scene loading. Nothing plays or draws:
// each keeps what is set, for the player to print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

public static class Debug {
	public static void Log(object message) { Console.WriteLine(message); }
}

public enum RuntimePlatform { LinuxPlayer, Android }

public enum SystemLanguage { Chinese, English, Unknown }

public static class Application {
	static string dataPath;

	// A folder for this user's save, made when missing; the tests point it at a folder of theirs.
	public static string persistentDataPath {
		get {
			if (dataPath == null) dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Garden");
			Directory.CreateDirectory(dataPath);
			return dataPath;
		}
		set { dataPath = value; }
	}

	public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

	public static SystemLanguage systemLanguage {
		get {
			string lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			if (lang == "zh") return SystemLanguage.Chinese;
			if (lang == "en") return SystemLanguage.English;
			return SystemLanguage.Unknown;
		}
	}
}

public static class Resources {
	// The file Resources/<path>.* beside the program; null where there is none.
	public static Object Load(string path, Type systemTypeInstance) {
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
		if (!Directory.Exists(dir) || Directory.GetFiles(dir, path + ".*").Length == 0) return null;
		if (systemTypeInstance == typeof(AudioClip)) return new AudioClip { name = path };
		return null;
	}
}

public class AudioClip : Object {}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public bool loop;
	public bool playOnAwake = true;
	public bool isPlaying { get; private set; }

	public void Play() { isPlaying = true; }
	public void Stop() { isPlaying = false; }
}

public class Animator : Behaviour {
	public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
	public string state;

	public void SetBool(string name, bool value) { parameters[name] = value; }
	public void SetTrigger(string name) { parameters[name] = "trigger"; }
	public void Play(string stateName) { state = stateName; }
}

public class ParticleSystem : Component {
	public bool isPlaying { get; private set; }

	public void Play() { isPlaying = true; }
	public void Stop() { isPlaying = false; }
}

public class BoxCollider2D : Behaviour {}

public class Camera : Behaviour {
	// The UI camera is orthographic: world y runs from -1 to 1 over the screen's height, x on the
	// same scale, 0 at the centre.
	public Vector3 ViewportToWorldPoint(Vector3 position) {
		float aspect = (float)Screen.width / Screen.height;
		return new Vector3((position.x - 0.5f) * 2 * aspect, (position.y - 0.5f) * 2, position.z);
	}
}

public static class Screen {
	public static int width { get { return 1920; } }
	public static int height { get { return 1080; } }
}

public static class Input {
	// The point of the last tap, in screen pixels; the player sets it.
	public static Vector3 mousePosition;
}
}

namespace UnityEngine.SceneManagement {
public static class SceneManager {
	// The scene is loaded at the end of the frame.
	public static void LoadScene(string sceneName) {
		Engine.RequestScene(sceneName);
	}
}
}
