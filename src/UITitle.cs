/*
 * ミニゲームのタイトル画面
 */
using UnityEngine;

/// <summary>
/// Title screen. A click is accepted only after TweenEnd has moved the mode to IDLE; it notifies
/// GameMain and then plays the click sound.
/// </summary>
public class UITitle : MonoBehaviour 
{
	[SerializeField]private TweenPosition pTp;

	enum MODE{
		IN,
		IDLE,
		OUT,
		END
	}
	MODE mode;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void eventClick(){
		if(mode != MODE.IDLE){
			return;
		}
		// END stops a second click from reaching GameMain again.
		mode = MODE.END;
		Singleton<GameMain>.Instance.eventTitleClick();
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);
	}
	public void eventTweenEnd (){
		switch (mode) {
		case MODE.IN:
			mode = MODE.IDLE;
			break;
		case MODE.OUT:
			//閉じる時はTitleはいたキエル
			mode = MODE.END;
			Destroy(gameObject);
			break;
		}	
	}
}
