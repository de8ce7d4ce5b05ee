/*
 * Main menu button list that forwards presses to UIMenu and tracks whether it can take input.
 * Level buttons act only while IDLE and then lock the list. Sub-screen buttons set WAIT until
 * ReturnMenu restores IDLE.
 */
using UnityEngine;

public class UIMenuMenu : MonoBehaviour {

	[SerializeField]	UIMenu		oya;
	
	[SerializeField]	TweenPosition	pTp;

	enum MODE{
		IN,
		IDLE,
		OUT,
		WAIT,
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
	
	public void eventTweenEnd(){
		switch(mode){
		case MODE.IN:
			mode=MODE.IDLE;
			break;
		case MODE.OUT:
			Destroy(gameObject);
			break;
		}
	}
	
	void LevelSel(int n){
		if(mode==MODE.IDLE){
			sel=n;
			oya.eventLevel(sel);
			mode=MODE.END;
			if(n==4)	Close();
		}
	}
	
	public void eventLevel1(){
		LevelSel(4);
	}
	
	public void eventLevel2(){
		LevelSel(5);
	}
	
	public void eventButton0(){
		oya.buttonZukan();
		mode=MODE.WAIT;
	}
	public void eventButton1(){
		oya.buttonRanking();
		mode=MODE.WAIT;
	}
	public void eventButton2(){
		oya.buttonPlayManual();
		mode=MODE.WAIT;
	}
	public void eventButton3(){
		oya.buttonConfig();
		mode=MODE.WAIT;
	}
	
	public void eventTweet(){
		oya.buttonTweet();
	}
	
	public void ReturnMenu(){
		mode=MODE.IDLE;	
	}
	
	public void Close(){
		mode=MODE.OUT;
		// Sets the tween's start point off-screen to the right and plays it in reverse, so the
		// list slides out there and eventTweenEnd then destroys it.
		pTp.from=new Vector3(2000f,0f,0f);
		pTp.PlayReverse();
	}
}
