/*
 * Animates one falling sparkle: each frame it drops by a speed set in Start and destroys itself
 * when a random lifetime runs out or it falls below y = -240.
 */
using UnityEngine;

public class EffKiraEnd : MonoBehaviour {

	float lifeTime = 2.4f;
	float fallspd = 0.2f;

	// Use this for initialization
	void Start () {
		// Lifetime runs from 2.4 to just under 6.4 seconds. Fall speed runs from 0.305 to just
		// under 1.305 local units per frame, with no frame-time scaling.
		lifeTime = 0.8f * (3f + 5f*Random.value);
		fallspd = 0.005f + (0.3f + Random.value);
	}
	
	// Update is called once per frame
	void Update () {
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y-fallspd, transform.localPosition.z);
		if(transform.localPosition.y < -240){
			// Zeroing the lifetime makes the check below destroy it in this same frame.
			lifeTime = 0f;
		}
		lifeTime-=Time.deltaTime;
		if(lifeTime <= 0){
			GameObject.Destroy(this.gameObject);
		}
	}

	public void	TweenEnd()
	{
		Debug.Log("tween end " + transform.localScale.x);
	}
}
