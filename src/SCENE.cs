using UnityEngine;

/// <summary>
/// Base scene; subclasses override SceneInit and SceneEnd.
/// </summary>
public class SCENE : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public virtual void SceneInit(){
	}

	public virtual void SceneEnd(){
	}
}
