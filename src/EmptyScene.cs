/*
 * Logs the current local time when the object starts.
 */
using UnityEngine;

public class EmptyScene : MonoBehaviour {

	void Start () {
	    Debug.Log(System.DateTime.Now.ToLongTimeString());
	}
	
}
