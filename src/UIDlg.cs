/*
 * A yes/no dialog driven by a scale tween, starting in IN as the default mode. A button press in
 * IDLE records the choice and plays the tween backwards. When the tween reports its end, TweenEnd
 * either moves from IN to IDLE, or after OUT calls the OK or cancel delegate and destroys the
 * dialog.
 */
using UnityEngine;

public class UIDlg : MonoBehaviour {

	enum MODE{
		IN,
		IDLE,
		OUT,
	}

	[SerializeField]
	TweenScale pTs;

	delegateStd del_ok;
	delegateStd del_no;

	MODE mode;

	int sel;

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
			if(sel == 1){
				del_ok();
			}else{
				del_no();
			}
			Destroy(gameObject);
			break;
		}
	}

	public void DelSet(delegateStd okdel,delegateStd nodel){
		del_ok = okdel;
		del_no = nodel;
		gameObject.SetActive (true);
	}
	public void DelSet(delegateStd okdel){
		del_ok = okdel;
		gameObject.SetActive (true);
	}

	void Sel(int n){
		if (mode != MODE.IDLE) {
			return;
		}
		sel = n;
		mode = MODE.OUT;
		pTs.PlayReverse ();
	}

	public void eventButtonOK(){
		Sel (1);
	}

	public void eventButtnCancel(){
		Sel (-1);
	}

}
