/*
 * Game scene whose map-building calls pass straight through to the assigned BGMapManager. It also
 * keeps public references to the character root, the page roots and the page movers.
 */
using UnityEngine;

public class SceneGame : SCENE {

	public Transform charRoot;
	public Transform pageRoot;
	public PageMove pageRootMove;
	public PageMove pageMove0;
	public PageMove pageMove1;
	public BGMapManager bgMapManager;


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


	public void MapMake(MAPDATA map){
		bgMapManager.MapMake (map);
	}

	public void GoalPut(MAPDATA map){
		bgMapManager.GoalPut4 (map);
	}

	public void WakuPut(Transform oya,int n){
		bgMapManager.WakuPut (oya, n);
	}
}
