/*
 * Retry-or-menu panel. A button press in IDLE stores the choice and reverses both tweens. When the
 * tween end arrives in OUT, the choice goes to GameMain.ResultNormalSel and the panel destroys
 * itself.
 */
using UnityEngine;

public class UIGameOverNormal : MonoBehaviour {

	enum MODE{
		IN,
		IDLE,
		OUT,
		END,
	}

	[SerializeField]
	TweenAlpha pTa;
	[SerializeField]
	TweenScale pTs;

	MODE mode;

	GAMENORMALNEXT sel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TweenEnd(){
		switch (mode) {
		case MODE.IN:
			mode = MODE.IDLE;
			break;
		case MODE.OUT:
			mode = MODE.END;
			Singleton<GameMain>.Instance.ResultNormalSel(sel);
			
			Destroy (this.gameObject);
			break;
		}
	}

	/// <summary>
	/// Presses during the tweens still play the click but are otherwise ignored, so only the first
	/// choice counts.
	/// </summary>
	void Select(GAMENORMALNEXT s){
		if (mode != MODE.IDLE) {
			return;
		}
		sel = s;
		mode = MODE.OUT;
		pTa.PlayReverse ();
		pTs.PlayReverse ();
		
	}

	public void eventButtonRetry(){
		Singleton<GameMain>.Instance.SEPlay ( SE.CLICK );
		Select (GAMENORMALNEXT.RETRY);
	}

	public void eventButtonEnd(){
		Singleton<GameMain>.Instance.SEPlay ( SE.CLICK );
		Select (GAMENORMALNEXT.RETURN_MENU);
	}
}
