// Stands in for Unity's Android bridge and for the game's Android activity. The game service
// (sign-in, leaderboards), the ad network and the app store are not rebuilt: IsConnected answers
// false (nobody is signed in here) unless a test sets isConnected, and every other call is
// written as one line to standard output.
using System;
using System.Linq;

namespace UnityEngine {

public class AndroidJavaObject {
	// Whether the game service reports a signed-in player; only a test sets it.
	public static bool isConnected;

	public void Call(string methodName, params object[] args) {
		Console.WriteLine("Android: " + string.Join(" ", new[] { methodName }.Concat(args.Select(a => a.ToString()))));
	}

	public ReturnType Call<ReturnType>(string methodName, params object[] args) {
		if (methodName == "IsConnected") return (ReturnType)(object)isConnected;
		Call(methodName, args);
		return default(ReturnType);
	}
}

public class AndroidJavaClass : AndroidJavaObject {
	public AndroidJavaClass(string className) {}

	// The activity of com.unity3d.player.UnityPlayer; other classes are used only on Android.
	public FieldType GetStatic<FieldType>(string fieldName) {
		return (FieldType)(object)new AndroidJavaObject();
	}

	public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) {
		return default(ReturnType);
	}
}
}
