/*
 * A pickup that checks each frame whether its target is within 0.3 world units. On the first hit
 * it reports its type and position to the GameMain singleton and destroys itself.
 */
using UnityEngine;

public class ITEM : MonoBehaviour {

	enum MODE{
		IDLE,
		END,
	}

	[SerializeField]
	SpriteRenderer spr;

	public ITEMTYPE itemType;
	public GameObject target;

	MODE mode;

	// Use this for initialization
	void Start () {
		mode = MODE.IDLE;
	}
	
	// Update is called once per frame
	void Update () {

		switch (mode) {
		case MODE.IDLE:
			bool hit = HitCheck ();

			// 判定
			if (hit) {
				Singleton<GameMain>.Instance.ItemGet (itemType, transform.position);
				Destroy (this.gameObject);
			}
			break;
		}


	}

	bool HitCheck(){
		float dist = Vector3.Distance (transform.position, target.transform.position);
		if (dist < 0) {
			dist *= -1f;
		}
		if (dist < 0.3f) {
			return true;
		}
		return false;
	}
}
