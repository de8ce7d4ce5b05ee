/*
 * Shows an enlarged animal picture as a pop-up that closes on any click. The init call stores a
 * completion callback and instantiates the picture prefab for the given page under childRoot. Once
 * the alpha and scale tweens finish opening, a click plays them in reverse. When that reverse
 * tween ends, the callback runs and the pop-up destroys itself.
 */
using UnityEngine;

/*
 * 図鑑拡大ウインドウ用
 */

public class UIZukanZoomWind : MonoBehaviour {

	/******************************************************/
	/* 状態による定義                                     */
	/******************************************************/
	private enum MODE
	{
		IN,
		IDLE,
		OUT
	}
	
	/******************************************************/
	/* メンバ変数                                         */
	/******************************************************/
	[SerializeField]
	TweenAlpha pTa;
	[SerializeField]
	TweenScale pTs;
	[SerializeField]
	private Transform childRoot;
	/// <summary>
	/// Callback supplied by the opener. It runs once, just before the pop-up is destroyed.
	/// </summary>
	private System.Action del;
	/// <summary>
	/// Never assigned before the first tween end, so it starts at IN, the first enum value. The
	/// first completion therefore moves it to IDLE.
	/// </summary>
	private MODE mode;
	
	/******************************************************/
	/* 初期化処理                                         */
	/******************************************************/
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}

	/******************************************************/
	/* UIZukanZoomWindInit()									 */
	/* Popに使われるウインドウの初期化						 */
	/******************************************************/
	public void UIZukanZoomWindInit( int pageNo, System.Action _del )
	{
		del = _del;
		// Loads the picture by page number from Resources. For example, pageNo 3 loads
		// "zukan/animal3ll". The cast assumes that asset exists and is a GameObject.
		GameObject prefab = (GameObject)Instantiate(Resources.Load("zukan/animal"+pageNo+"ll"));
		prefab.transform.parent = childRoot;
		prefab.transform.localPosition = Vector3.zero;
		// Resetting local position and scale after parenting keeps the picture centred and at its
		// authored size inside childRoot.
		prefab.transform.localScale = Vector3.one;
	}
	
	/******************************************************/
	/* eventTweenEnd()                                    */
	/* トゥイーン終了時                                   */
	/******************************************************/
	public void eventTweenEnd()
	{
		switch( mode )
		{
		case MODE.IN:
			mode = MODE.IDLE;
			break;
		case MODE.OUT:
			// del is invoked before Destroy, so the opener regains control while this object still
			// exists.
			del();
			Destroy( this.gameObject );
			break;
		}
	}
	
	/******************************************************/
	/* OnClick()                                          */
	/* なんでもいいのでクリックで終了する方向へ           */
	/******************************************************/
	public void OnClick()
	{
		// Clicks are ignored while the pop-up is still opening or already closing.
		if( mode == MODE.IDLE )
		{
			pTa.PlayReverse();
			pTs.PlayReverse();
			mode = MODE.OUT;
		}
	}
}
