/*
 * Builds each UI screen by loading a prefab from Resources, instantiating it, attaching it under
 * childRoot with OyaSet and passing setup data or callbacks to its component. The menu and game
 * screens are kept in pUIMenu and pUIGame so that later calls can be forwarded to them, which
 * means UIMenuLoad and UIGameInit must run before those calls. Update also drives a full-screen
 * black fade that runs a callback when it ends.
 */
using UnityEngine;

public class UIManager : Singleton<UIManager>{
	[SerializeField] Transform		childRoot;
	
	UIMenu		pUIMenu;
	UIGame		pUIGame;
	
	[SerializeField] UI2DSprite		fadeSpr;
	/// <summary>
	/// Callback run once when the current fade ends; a null value is skipped.
	/// </summary>
	delegateStd	fadeDelegate;
	enum FADEMODE{
		IDLE,
		IN,
		OUT
	}
	FADEMODE	fadeMode;
	float		fadeANow;
	float		fadeSpd;
	int			fadeCnt;
	
	/// <summary>
	/// Sizes the fade sprite to the screen and leaves it opaque black but idle, so the first screen
	/// stays hidden until FadeBlackIn is called.
	/// </summary>
	void Awake(){
		int w=Screen.width;
		int h=Screen.height;
		FadeFirstInit(w,h);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		FadeMain();
	}
	
	public void ChildDestroy(){
		foreach(Transform obj in childRoot){
			Destroy(obj.gameObject);
		}
	}
	/// <summary>
	/// Position is reset to zero and scale to one after reparenting, because setting
	/// transform.parent keeps the old world position and scale.
	/// </summary>
	public void OyaSet(GameObject op){
		op.transform.parent=childRoot;
		op.transform.localPosition=Vector3.zero;
		op.transform.localScale=Vector3.one;
	}
	//ロゴUIインスタンス
	public void UILogoInit(){
		GameObject op=(GameObject)Instantiate(Resources.Load("pUITitleLogo"));
		OyaSet(op);
	}
	//タイトルUIインスタンス
	public void UITitleInit(){
		GameObject op=(GameObject)Instantiate(Resources.Load("pUITitle"));
		OyaSet(op);
	}
	//メニューUI
	public void UIMenuLoad(){
		GameObject op=(GameObject)Instantiate(Resources.Load("pUIMenu"));
		OyaSet(op);
		pUIMenu=op.GetComponent<UIMenu>();
		pUIMenu.oya=this;
	}
	
	/*---------------------*/
	public void UIMenuEnd(){
		
	}
	
	
	//ゲームUI
	public void UIGameInit(UIGAMEINIT ini){
		GameObject op=(GameObject)Instantiate(Resources.Load("pUIGame"));
		OyaSet(op);
		pUIGame=op.GetComponent<UIGame>();
		pUIGame.UIGameInit(ini);
	}
	public void PauseEnable(bool sw){
		pUIGame.PauseEnable(sw);
	}
	public void ScoreSet(int n){
		pUIGame.ScoreSet(n);
	}
	public void TimeSet(float tt){
		pUIGame.TimeSet(tt);
	}
	public void StageSet(int n){
		pUIGame.StageSet(n);
	}

	/*------------------------------*/
	public void UIGameOverInit(delegateStd del,bool isTimeUp){
		GameObject op=(GameObject)Instantiate(Resources.Load("pUIGameOver"));
		OyaSet(op);
		UIGameOver uid=op.GetComponent<UIGameOver>();
		uid.endDelSet(del,isTimeUp);
		// Turns pause off on the game UI, so pUIGame must already exist from UIGameInit.
		PauseEnable(false);
	}
	//通常ストーリーモードのゲームオーバー
	public void UIGameOverNormalInit(){
		GameObject op=(GameObject)Instantiate(Resources.Load("pUIGameOverNormal"));
		OyaSet(op);
	}
	public void UIGameOverNormalDlgInit(){
		GameObject op=(GameObject)Instantiate(Resources.Load("pUIGameOverNormalDlg"));
		OyaSet(op);
	}
	
	
	/*------------------*/
	
	//クリア
	public void UIStageClearInit(delegateStd del,bool isEndless){
		GameObject op;
		// Story mode uses the normal clear prefab and endless mode uses pUIStageClear; both must
		// carry a UIGameClear component.
		if(!isEndless)	op=(GameObject)Instantiate(Resources.Load("pUIStageClearNormal"));
		else		op=(GameObject)Instantiate(Resources.Load("pUIStageClear"));
		OyaSet(op);
		UIGameClear uiclr=op.GetComponent<UIGameClear>();
		uiclr.EndDelSet(del);
		PauseEnable(false);
	}
	
	//スタートカウント
	public void UIStartInit(int Cnt,delegateStd del){
		GameObject op=(GameObject)Instantiate(Resources.Load("pUIStart"));
		OyaSet(op);
		UIStart uis=op.GetComponent<UIStart>();
		uis.CountSet(Cnt,del);
	}
	
	/*---------------------*/
	
	public void UIMainMenuBGInit(){
		pUIMenu.MainBGInit();
	}
	public void UIMainMenu(){
		pUIMenu.MenuOpen();
	}
	public void OnDragStageSel(Vector2 delta){
		pUIMenu.OnDragStageSel(delta);
	}
	public void StageSelOpen(){
		pUIMenu.StageSelOpen();
	}
	/*---------------------*/
	public void UIResultEndless(int score,int scoreBest,int stage,int sBonus,int rank,delegateStd del,delegateStd rd){
		GameObject op=(GameObject)Instantiate(Resources.Load("pUIResult"));
		OyaSet(op);
		UIResult ur=op.GetComponent<UIResult>();
		ur.UIResultInit(score,scoreBest,stage,sBonus,rank,del,rd);
		
	}
	public void AnimalGetInit(Sprite spr,string name,System.Action del){
		GameObject op=(GameObject)Instantiate(Resources.Load("pUIResultAnimal"));
		OyaSet(op);
		UIResultAnimal uir=op.GetComponent<UIResultAnimal>();
		uir.ResultanimalInit(spr,name,del);
	}
	
	public void UIResultNormal(RESULTNORMALDATA rd){
		UIResultNormal uir;
		GameObject op=(GameObject)Instantiate(Resources.Load("pUIResultNormal"));
		OyaSet(op);
		uir=op.GetComponent<UIResultNormal>();
		uir.ResultNormalInit(rd);

	}
	
	public void UIEndingInit(delegateStd del){
		GameObject op=(GameObject)Instantiate(Resources.Load("pEnding"));
		OyaSet(op);
		UIEnding uie=op.GetComponent<UIEnding>();
		uie.DelSet(del);
	}
	/*--------------------*/
	//黒フェード
	void FadeFirstInit(int w,int h){
		fadeSpr.width=w;
		fadeSpr.height=h;
		fadeSpr.gameObject.SetActive(true);
		fadeSpr.color=new Color(0f,0f,0f,1f);
		fadeMode=FADEMODE.IDLE;	
	}
	void FadeOff(){
		fadeSpr.gameObject.SetActive(false);
	}
	/// <summary>
	/// Fades from opaque black to clear over cnt frames. With the default 60, alpha drops by 1/60
	/// on each Update, and del runs on the 60th frame after the sprite is hidden.
	/// </summary>
	public void FadeBlackIn(delegateStd del,int cnt=60){
		fadeSpr.color=new Color(0f,0f,0f,1f);
		fadeSpr.gameObject.SetActive(true);
		fadeCnt=cnt;
		fadeSpd=1.0f/cnt;
		fadeANow=1f;
		fadeDelegate=del;
		fadeMode=FADEMODE.IN;
	}
	/// <summary>
	/// Fades from clear to opaque black over cnt frames. The sprite stays active and black
	/// afterward, so FadeBlackIn is needed to reveal the screen again.
	/// </summary>
	public void FadeBlackOut(delegateStd del,int cnt=60){
		fadeSpr.color=new Color(0f,0f,0f,0f);
		fadeSpr.gameObject.SetActive(true);
		fadeCnt=cnt;
		fadeSpd=1.0f/cnt;
		fadeANow=0f;
		fadeDelegate=del;
		fadeMode=FADEMODE.OUT;
	}
	/// <summary>
	/// Advances the active fade by one step per frame, so the fade's length depends on the frame
	/// rate rather than on elapsed time.
	/// </summary>
	void FadeMain(){
		
		switch(fadeMode){
		case FADEMODE.IDLE:
			break;
		case FADEMODE.IN:
			fadeANow-=fadeSpd;
			fadeCnt--;
			fadeSpr.color=new Color(0f,0f,0f,fadeANow);
			if(fadeCnt<=0){
				// Only the fade-in hides the sprite. The mode returns to IDLE before the callback
				// runs, so a callback that starts another fade is not overwritten.
				FadeOff();
				fadeMode=FADEMODE.IDLE;
				if(fadeDelegate!=null)	fadeDelegate();
			}
			break;
		case FADEMODE.OUT:
			fadeANow+=fadeSpd;
			fadeCnt--;
			fadeSpr.color=new Color(0f,0f,0f,fadeANow);
			if(fadeCnt<=0){
				fadeMode=FADEMODE.IDLE;
				if(fadeDelegate!=null)	fadeDelegate();
			}
			break;
		}
		
	}
}
