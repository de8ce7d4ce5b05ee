using UnityEngine;

/// <summary>
/// Moves this object toward a target at a fixed speed per second and fires a one-shot callback on
/// arrival.
/// </summary>
public class PageMove : MonoBehaviour {

	enum MODE {
		IDLE,
		MOVE,
	}

	MODE mode;

	delegateStd del;

	Vector3 trg;
	float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		switch (mode) {
		case MODE.IDLE:
			break;

		case MODE.MOVE:

			float dist = speed * Time.deltaTime;

			// MoveTowards never overshoots, so the step is clamped at the target.
			transform.position = Vector3.MoveTowards( transform.position,trg,dist );

			float x = Vector3.Distance(transform.position,trg);
			if (x < 0f) {
				x *= -1f;
			}
			// Within 0.01 units the position snaps exactly to the target before the callback runs.
			if (x < 0.01f) {
				transform.position = trg;
				mode = MODE.IDLE;
				if (del != null) {
					// The callback is cleared before firing so it runs only once per Move, and a
					// Move it starts keeps its own callback.
					delegateStd d = del;
					del = null;
					d ();
				}
			}
			break;
		}
	}

	/// <summary>
	/// A new Move replaces any pending callback without calling it.
	/// </summary>
	public void Move(Vector3 _trgPos,float _speed,delegateStd _del=null){
		del = _del;
		trg = _trgPos;
		mode = MODE.MOVE;
		speed = _speed;
	}
}
