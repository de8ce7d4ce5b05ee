using UnityEngine;

/*
 * 動物図鑑ドラッグ用
*/

public class UIZukanDrag : MonoBehaviour {

	/******************************************************/
	/* メンバ変数                                         */
	/******************************************************/
	[SerializeField]
	private UIZukan uiZukan;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/******************************************************/
	/* OnDrag()                                           */
	/* スワイプ                                           */
	/******************************************************/
	void OnDrag( Vector2 delta )
	{
		// Forwards drags on this object to UIZukan, so the swipe area can be a separate object.
		uiZukan.OnDrag( delta );
	}
}
