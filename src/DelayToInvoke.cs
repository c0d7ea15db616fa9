/*
 * A coroutine that waits delaySeconds, then runs action; it must be started with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class DelayToInvoke : MonoBehaviour {

    public static IEnumerator DelayToInvokeDo(System.Action action, float delaySeconds) {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }
}
