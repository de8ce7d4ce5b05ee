/*
 * Paged play manual opened from the menu. One of five page prefabs sits under childRoot at a time,
 * and the arrows or a sideways drag move between pages. A page change takes three steps. An arrow
 * tweens the current page out and sets an OUT state, eventTweenPageEnd turns that into a LOAD
 * state, and the next Update loads the new page and tweens it in from the opposite side. The state
 * returns to IDLE when that tween ends, and new page requests are ignored until then.
 */
using UnityEngine;

public class UIPlayManual : MonoBehaviour {
	[SerializeField]	TweenAlpha		pTa;
	[SerializeField]	TweenPosition	pTp;
	
	[SerializeField]	UIMenu			oya;
	
	[SerializeField]	Transform		childRoot;
	
	[SerializeField]	GameObject		gpArrowL;
	[SerializeField]	GameObject		gpArrowR;
	
	[SerializeField]	UILabel		labelPage;
	
	[SerializeField]	TweenPosition	pTpPage;
	[SerializeField]	TweenAlpha		pTaPage;
	
	float			posT;
	
	/// <summary>
	/// Valid page indexes run from pageMin to pageMax, matching the five entries of pageName.
	/// </summary>
	int		pageMax=4;
	int		pageMin=0;
	
	int		pageNo;
	
	string[]	pageName={"man/page1","man/page2","man/page3","man/page4","man/page5"};
	
	enum MODE{
		IN,
		IDLE,
		OUT,
		END
	}
	MODE	mode;

	enum PAGEMODE{
		IDLE,
		OUTL,	INL,
		OUTR,	INR,
		LOADL,
		LOADR
	}
	PAGEMODE pageMode;
	
	// Use this for initialization
	void Start () {
		PageSet(0);
	}
	
	// Update is called once per frame
	void Update () {
		PageUpdate();
	}
	
	public void TweenEnd(){
		switch(mode){
		case MODE.IN:
			mode=MODE.IDLE;
			break;
		case MODE.OUT:
			oya.ReturnMenu();
			Destroy(gameObject);
			break;
		}
	}
	
	public void eventPress(){
		if(mode==MODE.IDLE){
			Singleton<GameMain>.Instance.SEPlay(SE.CANCEL);
			mode=MODE.OUT;
			pTa.PlayReverse();
			pTp.PlayReverse();		
		}
	}
	
	/// <summary>
	/// Going back slides the page toward +posT. The index is clamped, so nothing happens on the
	/// first page.
	/// </summary>
	public void eventArrowL(){
		if(pageMode!=PAGEMODE.IDLE)	return;

		int nowPage=pageNo;
		int nextPage=pageNo-1;
		if(nextPage<pageMin)	nextPage=pageMin;
		if(nowPage!=nextPage){
			pageNo=nextPage;
			pTpPage.from=Vector3.zero;
			pTpPage.to=new Vector3(posT,0f,0f);			
			pTpPage.ResetToBeginning();
			pTpPage.PlayForward();
			pTaPage.from=1f;
			pTaPage.to=0f;
			pTaPage.ResetToBeginning();
			pTaPage.PlayForward();
			pageMode=PAGEMODE.OUTL;
		}
	}
	
	public void eventArrowR(){
		if(pageMode!=PAGEMODE.IDLE)	return;
		
		int nowPage=pageNo;
		int nextPage=pageNo+1;
		if(nextPage>pageMax)	nextPage=pageMax;
		if(nowPage!=nextPage){
			pageNo=nextPage;
			pTpPage.from=Vector3.zero;
			pTpPage.to=new Vector3(-posT,0f,0f);			
			pTpPage.ResetToBeginning();
			pTpPage.PlayForward();
			pTaPage.from=1f;
			pTaPage.to=0f;
			pTaPage.ResetToBeginning();
			pTaPage.PlayForward();
			pageMode=PAGEMODE.OUTR;
		}
	}
	
	public void OnDrag(Vector2 delta){
		// Atan2(x, y) measures the angle from straight up toward +x. Between 3/16 and 5/16 of a
		// turn (67.5° to 112.5°) the drag is mostly rightward and goes back a page, while the
		// mirrored range goes forward. For example, delta (10, 0) gives 90°, so eventArrowL runs.
		float angle=Mathf.Atan2(delta.x, delta.y);
		if(angle>(3f/16f)*2f*Mathf.PI && angle<(5f/16f)*2f*Mathf.PI){
			eventArrowL();
		}else if(angle<-(3f/16f)*2f*Mathf.PI && angle>-(5f/16f)*2f*Mathf.PI){
			eventArrowR();
		}
	}
	
	void ChildDestroy(){
		foreach(Transform obj in childRoot){
			Destroy(obj.gameObject);
		}
	}
	void PageSet(int pageNo){
		ChildDestroy();
		GameObject op=(GameObject)Instantiate(Resources.Load(pageName[pageNo]));
		op.transform.parent=childRoot;
		op.transform.localPosition=Vector3.zero;
		op.transform.localScale=Vector3.one;
		if(pageNo==pageMin){
			gpArrowL.SetActive(false);
			gpArrowR.SetActive(true);
		}else if(pageNo==pageMax){
			gpArrowL.SetActive(true);
			gpArrowR.SetActive(false);
		}else{
			gpArrowL.SetActive(true);
			gpArrowR.SetActive(true);
		}
		// Shows the page number counting from one, so index 2 gives "3/5".
		labelPage.text=""+(pageNo+1)+"/"+(pageMax+1);
	}
	void TweenSet(PAGEMODE mode){
		switch(mode){
		case PAGEMODE.INL:
			break;
		case PAGEMODE.OUTL:
			break;
		}
	}
	void PageUpdate(){
		switch(pageMode){
		case PAGEMODE.LOADL:
			PageSet(pageNo);
			pageMode=PAGEMODE.INR;
			pTpPage.from=new Vector3(-posT,0f,0f);
			pTpPage.to=Vector3.zero;			
			pTpPage.ResetToBeginning();
			pTpPage.PlayForward();
			pTaPage.from=0f;
			pTaPage.to=1f;
			pTaPage.ResetToBeginning();
			pTaPage.PlayForward();
			break;
		case PAGEMODE.LOADR:
			PageSet(pageNo);
			pageMode=PAGEMODE.INL;
			pTpPage.from=new Vector3(posT,0f,0f);
			pTpPage.to=Vector3.zero;			
			pTpPage.ResetToBeginning();
			pTpPage.PlayForward();
			pTaPage.from=0f;
			pTaPage.to=1f;
			pTaPage.ResetToBeginning();
			pTaPage.PlayForward();
			break;
		}	
		
	}
	public void eventTweenPageEnd(){
		switch(pageMode){
		case PAGEMODE.OUTL:
			pageMode=PAGEMODE.LOADL;
			break;
		case PAGEMODE.OUTR:
			pageMode=PAGEMODE.LOADR;
			break;
		case PAGEMODE.INL:
		case PAGEMODE.INR:
			pageMode=PAGEMODE.IDLE;
			break;
		}
	}
}
