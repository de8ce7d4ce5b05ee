/*
 * Main menu controller. Each button instantiates a sub-screen from a template, attaches it through
 * the UIManager in oya, activates it and plays a click sound, so oya must be set before any of
 * these run. Choosing a mode hands control to GameMain and hides this object. Sub-screens come
 * back through ReturnMenu, which re-enables input on the menu list held in pMenu.
 */
using UnityEngine;

public class UIMenu : MonoBehaviour{

	public UIManager		oya;
	[SerializeField]	GameObject	gpMenu;
	[SerializeField]	GameObject	gpConfig;
	[SerializeField]	GameObject	gpRanking;
	[SerializeField]	GameObject	gpPlayManu;
	[SerializeField]	GameObject	gpStageSel;
	[SerializeField]	GameObject	gpZukan;
	[SerializeField]	GameObject	gpMainBG;
	[SerializeField]	GameObject	gpZukanZoomWind;
	
	
	
	UIMenuMenu	pMenu;
	
	enum MODE{
		IN,
		IDLE,
		OUT,
		END
	}
	MODE		mode;
	
	UIStageSel	uiStageSel;
	/// <summary>
	/// Seconds left before another tweet share is allowed; Update counts it down.
	/// </summary>
	float		twiWait;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(twiWait>0f)	twiWait-=Time.deltaTime;
	}
	
	//何でも初期化前の背景ＵＩ初期化 
	public void MainBGInit(){
		// Each copy is activated only after OyaSet has placed it under the UI root.
		GameObject op=Instantiate(gpMainBG);
		oya.OyaSet(op);
		op.SetActive(true);
	}
	
	public void MenuOpen(){
		gameObject.SetActive(true);
		GameObject op=Instantiate(gpMenu);
		oya.OyaSet(op);
		op.SetActive(true);
		pMenu=op.GetComponent<UIMenuMenu>();
		twiWait=0f;
	}
	void MenuClose(){
		pMenu.Close();
	}
	/// <summary>
	/// 4 is the value UIMenuMenu.eventLevel1 sends, and it opens story stage select. Any other
	/// value starts endless mode at stage 0 and hides the menu.
	/// </summary>
	public void eventLevel(int n){
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);
		if(n==4)	StageSelOpen();
		else{
			Singleton<GameMain>.Instance.GameModeSel(GAMEMODESEL.ENDLESS,0);
			gameObject.SetActive(false);
		}
	}
	//ストーリーモードのステージ選択からスタート
	public void eventStageSel(int n){
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);
		Singleton<GameMain>.Instance.GameModeSel(GAMEMODESEL.NORMAL,n);
		gameObject.SetActive(false);
	}
	public void buttonConfig(){
		GameObject op=Instantiate(gpConfig);
		oya.OyaSet(op);
		op.SetActive(true);
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);
	}
	public void ConfigEnd(){
		pMenu.ReturnMenu();
	}
	public void buttonRanking(){
		GameObject op=Instantiate(gpRanking);
		oya.OyaSet(op);
		op.SetActive(true);
		UIRanking uir=op.GetComponent<UIRanking>();
		uir.RankSet();
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);
	}
	public void buttonPlayManual(){
		GameObject op=Instantiate(gpPlayManu);
		oya.OyaSet(op);
		op.SetActive(true);
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);
	}

	//ストーリーモードのステージ選択を開く 
	public void StageSelOpen(){
		GameObject op=Instantiate(gpStageSel);
		oya.OyaSet(op);
		op.SetActive(true);
		uiStageSel=op.GetComponent<UIStageSel>();
	}
	public void OnDragStageSel(Vector2 delta){
		uiStageSel.OnDrag(delta);
	}
	
	public void buttonTweet(){
		// Allows at most one share every 3 seconds; presses during the wait are dropped.
		if(twiWait<=0f){
			UniTwitter.Share(Singleton<GameMain>.Instance.strTwieet2);
			twiWait=3f;
		}
	}

	public void buttonZukan(){
		GameObject op=Instantiate(gpZukan);
		oya.OyaSet(op);
		op.SetActive(true);
		UIZukan	uiz=op.GetComponent<UIZukan>();
		uiz.ZukanInit();
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);
	}
	
	public void ReturnMenu(){
		pMenu.ReturnMenu();
	}
	
	public void MenuMenuEnd(){
	}
	
	public void ZukanZoomWind(int pageNo,System.Action del){
		GameObject		op=Instantiate(gpZukanZoomWind);
		oya.OyaSet(op);
		op.SetActive(true);
		UIZukanZoomWind	uip=op.GetComponent<UIZukanZoomWind>();
		uip.UIZukanZoomWindInit( pageNo, del );
	}
}
