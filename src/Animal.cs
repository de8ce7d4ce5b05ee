/*
 * Makes a collectible animal that waits to be reached by a target object and then plays a short
 * pickup effect. Each frame in IDLE it checks whether the target is within 0.3 units. On a hit it
 * reports its animalType and position to GameMain once, swaps to the laugh sprite on the "eff1"
 * sorting layer, and enters LAUGH. Two seconds later it destroys its own GameObject.
 */
using UnityEngine;

//=============================
// 動物
//=============================

public class Animal : MonoBehaviour {

	/******************************************************/
	/* 状態による定義                                     */
	/******************************************************/
	private enum MODE{
		IDLE,
		END,
		LAUGH
	}

	/******************************************************/
	/* メンバ変数                                         */
	/******************************************************/
	public GameObject target;
	[SerializeField]
	private SpriteRenderer spr;
	[SerializeField]
	private Sprite sprLaugh;
	/// <summary>
	/// Starts as IDLE, the first enum value, so hit checks begin on the first frame without any
	/// setup call.
	/// </summary>
	private MODE mode;
	public int animalType;
	private float laughTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		switch( mode )
		{
		case MODE.IDLE:
			{
				if(HitCheck()){
					// The report is sent only once, because mode leaves IDLE on the same frame.
					Singleton<GameMain>.Instance.AnimalGet(animalType, transform.position);
					// Seconds the laugh sprite stays on screen before the object removes itself.
					laughTime = 2f;
					spr.sortingLayerName = "eff1";
					spr.sprite = sprLaugh;
					mode = MODE.LAUGH;
				}
			}
			break;
		case MODE.LAUGH:
			// The time is frame-based, so removal happens on the first frame where the remaining
			// time reaches zero or below.
			laughTime -= Time.deltaTime;
			if( laughTime <= 0f )
			{
				Destroy( this.gameObject );
			}
			break;
		}
	}

	/******************************************************/
	/* Usapiyo判定			                              */
	/* とれたかどうか判定する		                      */
	/******************************************************/
	private bool HitCheck()
	{
		// Uses the world-space distance between this object and the target, so it depends on
		// target being assigned before the first Update.
		float d = Vector3.Distance( transform.position, target.transform.position );
		if( d < 0f )
		{
			d *= -1f;
		}
		
		// A target closer than 0.3 world units counts as caught.
		if( d < 0.3f )
		{
			return true;
		}
		return false;
	}
}
