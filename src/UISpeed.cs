/**
 * スピードのアイテム選択
 * 
 */
using UnityEngine;

/// <summary>
/// Speed choice panel. Each button stores a speed value of 3, 4 or 5 and plays the panel tween
/// backwards. When TweenEnd follows in OUT, the value goes to GameMain.SpeedSelect, then the DelSet
/// callback runs and the panel is destroyed.
/// </summary>
public class UISpeed : MonoBehaviour 
{
	[SerializeField]private TweenPosition pTp;
	private delegateStd del;
	
	enum MODE{
		IN,
		IDLE,
		OUT,
		END
	}
	MODE mode;
	private int sel;
	
	void Start() {
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void TweenEnd(){
		switch(mode){
		case MODE.IN:
			mode = MODE.IDLE;
			break;
		case MODE.OUT:
			Singleton<GameMain>.Instance.SpeedSelect(sel);
			// DelSet must have been called before this point, since del is invoked directly.
			del();
			Destroy(gameObject);
			break;
		}	
	}
	private void Sel(int n){
		sel = n;
		mode = MODE.OUT;
		pTp.PlayReverse();
	}

	public void eventButton0(){
		if(mode != MODE.IDLE){
			return;
		}
		Sel(3);
	}	
	public void eventButton1(){
		if(mode != MODE.IDLE){
			return;
		}
		Sel(4);
	}	
	public void eventButton2(){
		if(mode != MODE.IDLE){
			return;
		}
		Sel(5);
	}
	public void DelSet(delegateStd _d) {
		del = _d;
	}
}
