/*
 * Shows a gold amount that drifts upward and fades over 1.4 seconds, then destroys its own
 * GameObject.
 */
using UnityEngine;

public class GoldNode : MonoBehaviour {

	private UILabel GoldNodeLabel;
	private Vector3 TargetPosition;
	private float StartTime;

	public int GoldNumber;

	// Use this for initialization
	void Start () {
		GoldNodeLabel = GetComponentInChildren<UILabel>();

		GoldNodeLabel.text = GoldNumber.ToString();

		TargetPosition = transform.localPosition + new Vector3(0,60,0);

		StartTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time - StartTime < 1.4) {
			// Each frame closes a deltaTime fraction of the remaining gap, so the motion slows and
			// may stop short of the target.
			transform.localPosition = Vector3.Lerp (transform.localPosition, TargetPosition, Time.deltaTime);
			// Elapsed 0 gives 1.3, clamped to 1; 0.7 gives 0.8. Alpha stays at 1 until 0.42
			// seconds and ends near 0.3.
			float alphaValue = (1.4f - (Time.time - StartTime))/1.4f + 0.3f;
			if(alphaValue>1)
				alphaValue = 1;
			
			GetComponentInChildren<UIPanel>().alpha = alphaValue;
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
