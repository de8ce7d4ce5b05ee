using UnityEngine;

/// <summary>
/// Title scene; init and end hooks do nothing here.
/// </summary>
public class SceneTitle : SCENE {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void SceneInit(){
	}

	public override void SceneEnd(){
	}
}
