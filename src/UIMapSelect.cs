/*
 * Map choice panel. While idle, its three buttons pass 3, 4 or 5 to GameMain.MapSelect after the
 * panel tweens out, then the panel runs the DelSet callback and destroys itself.
 */
using UnityEngine;

public class UIMapSelect : MonoBehaviour {
	[SerializeField]TweenPosition	pTp;
	
	delegateStd		del;
	enum MODE{
		IN,
		IDLE,
		OUT,
		END
	}
	MODE	mode;
	int		sel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Called when pTp finishes; mode starts at IN.
	/// </summary>
	public void TweenEnd(){
		switch(mode){
		case MODE.IN:
			mode=MODE.IDLE;
			break;
		case MODE.OUT:
			Singleton<GameMain>.Instance.MapSelect(sel);
			del();
			Destroy(gameObject);
			break;
		}
	
	}
	
	void Sel(int n){
		sel=n;
		mode=MODE.OUT;
		pTp.PlayReverse();
	}
	public void eventButton0(){
		if(mode==MODE.IDLE)	Sel(3);
	}
	public void eventButton1(){
		if(mode==MODE.IDLE)	Sel(4);
	}
	public void eventButton2(){
		if(mode==MODE.IDLE)	Sel(5);
	}
	
	public void DelSet(delegateStd _d){
		del=_d;
	}


}
