/*
 * Game-over panel that bounces trPos while entering and while idle, and shows its button when the
 * entry tween ends. A click reverses the alpha tween and plays the position tween. When that tween
 * ends, the panel calls the delegate and destroys itself. endDelSet picks either the fall image or
 * the time-up image.
 */
using UnityEngine;

public class UIGameOver : MonoBehaviour {

	enum MODE{
		IN,
		IDLE,
		OUT,
		END,
	}

	[SerializeField]
	TweenPosition  pTp;

	[SerializeField]
	TweenAlpha pTa;

	[SerializeField]
	GameObject pButton;

	[SerializeField]
	GameObject gpFall;
	[SerializeField]
	GameObject gpTimeUp;

	[SerializeField]
	Transform trPos;

	MODE mode;

	delegateStd del;

	float k;		// 角度
	float r;		// 移動量
	float kSpd;
	float sy;		// 基準

	// Use this for initialization
	void Start () {
		JumpInit ();

	}

	void Update () {
		switch (mode) {
		case MODE.IN:
		case MODE.IDLE:
			Jump ();
			break;
		}

	}


	public void endDelSet(delegateStd _d,bool isTimeUp){
		del = _d;
		if (isTimeUp) {
			gpFall.SetActive (false);
			gpTimeUp.SetActive (true);
		}else {
			gpFall.SetActive (true);
			gpTimeUp.SetActive (false);
		}
	}

	public void eventButtonClick(){
		if (mode == MODE.IDLE) {
			mode = MODE.OUT;
			pTa.PlayReverse ();
			pTp.PlayForward ();
		}
	}


	public void eventTweenEnd(){
		switch(mode){
		case MODE.IN:
			mode = MODE.IDLE;
			pButton.SetActive (true);
			break;
		case MODE.OUT:
			mode = MODE.END;
			if(del != null){
				del ();
			}
			Destroy (gameObject);
			break;
		}
	}


	void JumpInit(){
		r = 0.8f;
		sy = 0f;
		k = 0f;
		kSpd = 3.5f;
	}
	
	void Jump(){
		
		float mx = 0;
		float my = sy + r * Mathf.Cos (k);
		float mz = 0;

		trPos.position = new Vector3 (mx, my, mz);

		// Each time k reaches π/2 it restarts at -π/2, with the speed doubled and the height cut
		// to a third. So the hop peaks run 0.8, then about 0.27, then about 0.09.
		k += kSpd * Time.deltaTime;
		if (k >= Mathf.PI/2) {
			k = -Mathf.PI/2;
			kSpd += kSpd;
			r /= 3f;
		}

	}


}
