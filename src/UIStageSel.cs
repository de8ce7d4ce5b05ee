/*
 * ミニゲームのステージ選択画面の処理
 * ステージ選択はすべてボタンのクラスにまかせる
 * あとはルートとしてつかう
 */
using UnityEngine;

/// <summary>
/// Stage select screen with 12 stages per page. Arrows and horizontal drags change the page by
/// asking the button manager to slide, and a pressed slot is turned into an overall stage index for
/// UIMenu.
/// </summary>
public class UIStageSel : MonoBehaviour 
{
	[SerializeField]private UIMenu oyaMenu;
	[SerializeField]private UIStageSelButtonManager stageButtons;
	[SerializeField]private TweenAlpha pTa;
	[SerializeField]private TweenPosition pTp;
	
	[SerializeField]private UIStageSelButtonManager uiStageSelButtonManager;
	[SerializeField]private UILabel serStarTotal;
	[SerializeField]private GameObject pArrowL;
	[SerializeField]private GameObject pArrowR;
	[SerializeField]private UILabel labelPage;
	
	enum MODE{
		IN,
		IDLE,
		OUT,
		END
	}
	MODE mode;
	int pageNo;
	int pageMin = 0;
	/// <summary>
	/// Pages 0 to 2 at 12 stages each cover indices 0 to 35, so ScoreNormalGet must return at least
	/// 36 entries.
	/// </summary>
	int pageMax = 2;    	
	
	void Start() {
		// Restores the page stored in GameMain, so the screen reopens on the page last shown.
		pageNo = Singleton<GameMain>.Instance.SelectStagePageGet();
		int ofi = pageNo * 12;
		StageDataSet (Singleton<GameMain>.Instance.ScoreNormalGet (), ofi);

		arrowActiveSet ();
		PageStrSet ();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void eventArrowL(){
		int cur = pageNo;
		int next = pageNo - 1;
		if(next < pageMin){
			next = pageMin;
		}

		if(cur != next) {
			// Going back slides the buttons right. pageNo changes only if DragR accepted the
			// slide, and DragR refuses while an earlier slide runs. The manager later calls
			// StageDataGetCall, which reads the new pageNo.
			if( uiStageSelButtonManager.DragR()) {
				pageNo = next;
				Singleton<GameMain>.Instance.SelectStagePageSet (pageNo);
				PageStrSet ();
			}
		}
		arrowActiveSet ();
	}
	public void eventArrowR(){
		int cur = pageNo;
		int next = pageNo + 1;
		if(next > pageMax){
			next = pageMax;
		}
		
		if(cur != next) {
			if( uiStageSelButtonManager.DragL()) {
				pageNo = next;
				Singleton<GameMain>.Instance.SelectStagePageSet (pageNo);
				PageStrSet ();
			}
		}

		arrowActiveSet ();
	}
	private void arrowActiveSet(){
		// At either end only the inward arrow shows. Page 1, between the ends, shows both arrows.
		if(pageNo <= pageMin){
			pArrowL.SetActive(false);
			pArrowR.SetActive(true);
		}else if(pageNo >= pageMax){
			pArrowL.SetActive(true);
			pArrowR.SetActive(false);
		}else{
			pArrowL.SetActive(true);
			pArrowR.SetActive(true);
		}
	}

	public void StageDataGetCall (){
		StageDataSet (Singleton<GameMain>.Instance.ScoreNormalGet (), pageNo * 12);
	}
	private void StageDataSet(SCORENORMAL[] data,int ofi){
		for (int i = 0; i < 12; i++) {
			// Slot i shows stage ofi+i, so on page 1 slots 0 to 11 show stages 12 to 23.
			uiStageSelButtonManager.DataSet (i,ofi+i, data [ofi + i]);
		}	
		
		serStarTotal.text = ""+Singleton<GameMain>.Instance.ScoreStartTotalGet();
	}
	public void eventButton(){
		if(mode != MODE.IDLE){
			return;
		}

		mode = MODE.OUT;
		// The menu is reopened at once while the fade-out tweens run. The object is destroyed when
		// TweenEnd then sees OUT.
		oyaMenu.MenuOpen();
		pTa.PlayReverse();
		pTp.PlayReverse();
		Singleton<GameMain>.Instance.SEPlay (SE.CANCEL);
	}
	
	public void eventStageButton(int n){
		if(mode != MODE.IDLE){
			return;
		}
		// END blocks any further stage or return presses. The index sent is page*12+slot, so slot
		// 3 on page 2 gives stage 27.
		mode = MODE.END;
		oyaMenu.eventStageSel(pageNo*12 +n);
	}
	
	public void TweenEnd (){
		switch (mode) {
		case MODE.IN:
			mode = MODE.IDLE;
			break;
		case MODE.OUT:
			mode = MODE.END;
			Destroy(gameObject);
			break;
		}	
	}

	public void OnDrag(Vector2 delta){
		// Atan2(x, y) measures the angle from straight up, so a rightward drag gives about +π/2
		// and a leftward one about -π/2. Only drags within 22.5 degrees of horizontal count:
		// rightward goes to the previous page, leftward to the next.
		float dir = Mathf.Atan2(delta.x,delta.y);
		if( dir > Mathf.PI * 0.375f && dir < Mathf.PI * 0.625f){
			eventArrowL();
		}else if( dir < -Mathf.PI * 0.375f && dir > -Mathf.PI * 0.625f){
			eventArrowR();
		}
	}
	private void PageStrSet(){
		// Shows the 1-based page over the page count; for example, pageNo 0 shows 1/3.
		labelPage.text = ""+(pageNo+1)+"/"+(pageMax+1);	
	}
}
