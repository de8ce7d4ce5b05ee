using UnityEngine;

/// <summary>
/// Stage clear effect that calls its callback and removes itself when its tween ends.
/// </summary>
public class UIGameClear : MonoBehaviour {

	delegateStd del;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TweenEnd(){
		// del must be set through EndDelSet before the tween ends.
		del ();
		DestroyObject (gameObject);
	}

	public void EndDelSet(delegateStd d){
		del = d;
	}
}
