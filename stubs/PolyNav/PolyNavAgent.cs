// Stands in for PolyNav's agent. Its polygon path-finding is not rebuilt: while enabled and short
// of its destination, the agent moves its object's world position straight toward the
// destination at maxSpeed world units a second and stops on it. Obstacles are not modelled.
using UnityEngine;

public class PolyNavAgent : MonoBehaviour {
	public float maxSpeed = 3.5f;
	Vector3 destination;
	bool moving;
	Vector2 direction;

	// The unit direction of the move; zero once arrived or while disabled.
	public Vector2 movingDirection {
		get { return enabled && moving ? direction : Vector2.zero; }
	}

	public bool SetDestination(Vector2 goal) {
		destination = new Vector3(goal.x, goal.y, transform.position.z);
		moving = true;
		return true;
	}

	void Update() {
		if (!moving) return;
		Vector3 position = transform.position;
		Vector3 toGoal = destination - position;
		float distance = toGoal.magnitude;
		float step = maxSpeed * Time.deltaTime;
		if (distance <= step) {
			transform.position = destination;
			moving = false;
		} else {
			Vector3 unit = toGoal / distance;
			direction = unit;
			transform.position = position + unit * step;
		}
	}
}
