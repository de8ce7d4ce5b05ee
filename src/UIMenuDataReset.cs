/*
 * Two-step data reset dialog. On Start it opens a confirm dialog. OK deletes the saved data
 * through GameMain and opens a second dialog, while Cancel or the second OK fades this panel out.
 * When the fade-out tween ends, the menu gets input back and the panel is destroyed.
 */
using UnityEngine;

public class UIMenuDataReset : MonoBehaviour{
	
	[SerializeField]	UIMenu			oya;
	
	[SerializeField]	TweenAlpha		pTa;
	[SerializeField]	GameObject		gpDlg1;
	[SerializeField]	GameObject		gpDlg2;
	enum MODE{
		IN,
		IDLE,
		OUT,
		END
	}
	MODE	mode;
	
	// Use this for initialization
	void Start () {
		OpenDlg1(OK,CANCEL);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OpenDlg1(delegateStd ok,delegateStd cancel){
		GameObject		op=Instantiate(gpDlg1);
		Singleton<UIManager>.Instance.OyaSet(op);
		UIDlg			uis=op.GetComponent<UIDlg>();
		uis.DelSet(ok,cancel);
	}
	void OK(){
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);
		Singleton<GameMain>.Instance.DataDelete();		
		OpenDlg2(OK2);
	}

	void CANCEL(){
		Singleton<GameMain>.Instance.SEPlay(SE.CANCEL);
		END();
	}
	void END(){
		mode=MODE.OUT;
		pTa.PlayReverse();	
	}

	/// <summary>
	/// Runs at each tween end. Because mode starts at IN, the first call marks the fade-in as done.
	/// </summary>
	public void eventTweenEnd(){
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
	void OpenDlg2(delegateStd del){
		GameObject		op=Instantiate(gpDlg2);
		Singleton<UIManager>.Instance.OyaSet(op);
		UIDlg			uis=op.GetComponent<UIDlg>();
		uis.DelSet(del);
	}
	void OK2(){
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);
		END();
	}

}
