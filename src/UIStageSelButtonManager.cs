/**
 * ステージ選択画面のボタンあつめ
 */
using UnityEngine;

/// <summary>
/// Holds the twelve stage buttons and runs the page slide. DragL or DragR moves the buttons off one
/// side. buttonTweenEnd then reloads the page data and brings the buttons back from the other side
/// before a new slide is accepted.
/// </summary>
public class UIStageSelButtonManager : MonoBehaviour
{
	[SerializeField]private UIStageButton[]button;
	[SerializeField]private UIStageSel oya_StageSel;
	[SerializeField]private  TweenPosition tpPos;
	
	enum BUTTONTWEENMODE{
		IDLE,
		LOUT1,
		LOUT2,
		ROUT1,
		ROUT2
	}
	/// <summary>
	/// IDLE means no slide is running. The states ending in 1 mean the buttons are leaving, and
	/// those ending in 2 mean they are coming back in.
	/// </summary>
	BUTTONTWEENMODE btMode;
	
	void Start (){
	}
	void Update () {
	}
	public void DataSet(int no,int stageno, SCORENORMAL sc){
		// no is the slot from 0 to 11, and stageno is the overall stage index passed on for the
		// label.
		button[no].DataSet(stageno,sc);
	}
	
	
	private void StageSel(int n){
		oya_StageSel.eventStageButton(n);
	}	
	public void eventSelButton00(){
		StageSel(0);
	}	
	public void eventSelButton01(){
		StageSel(1);
	}	
	public void eventSelButton02(){
		StageSel(2);
	}	
	public void eventSelButton03(){
		StageSel(3);
	}	
	public void eventSelButton04(){
		StageSel(4);
	}	
	public void eventSelButton05(){
		StageSel(5);
	}	
	public void eventSelButton06(){
		StageSel(6);
	}	
	public void eventSelButton07(){
		StageSel(7);
	}	
	public void eventSelButton08(){
		StageSel(8);
	}	
	public void eventSelButton09(){
		StageSel(9);
	}	
	public void eventSelButton10(){
		StageSel(10);
	}	
	public void eventSelButton11(){
		StageSel(11);
	}	
	/// <summary>
	/// Slide distance along x. A page leaves by 640 to one side and comes back from 640 on the
	/// other side.
	/// </summary>
	private float posT = 640;
	public void buttonTweenEnd(){
		switch(btMode){
		case BUTTONTWEENMODE.LOUT1:
			tpPos.from = new Vector3(posT,0,0);
			tpPos.to = new Vector3(0,0,0);
			tpPos.ResetToBeginning();
			tpPos.PlayForward();	
			// Data is reloaded while the buttons are off screen. UIStageSel changed pageNo as soon
			// as the slide was accepted, so the new page slides in already filled.
			oya_StageSel.StageDataGetCall();
	btMode = BUTTONTWEENMODE.LOUT2;
			break;
		case BUTTONTWEENMODE.LOUT2:
			btMode = BUTTONTWEENMODE.IDLE;
			break;

		case BUTTONTWEENMODE.ROUT1:
			tpPos.from = new Vector3(-posT,0,0);
			tpPos.to = new Vector3(0,0,0);
			tpPos.ResetToBeginning();
			tpPos.PlayForward();	
			oya_StageSel.StageDataGetCall();
			btMode = BUTTONTWEENMODE.ROUT2;
			break;
		case BUTTONTWEENMODE.ROUT2:
			btMode = BUTTONTWEENMODE.IDLE;
			break;
		}	
	}
	public bool DragL(){
		// Refuses while any slide phase runs. On false, UIStageSel leaves its page unchanged.
		if( btMode != BUTTONTWEENMODE.IDLE){
			return false;
		}
		tpPos.from = Vector3.zero;
		tpPos.to = new Vector3(-posT,0,0);
		tpPos.ResetToBeginning();
		tpPos.PlayForward();	
		btMode = BUTTONTWEENMODE.LOUT1;
		return true;
	}
	public bool DragR(){
		if( btMode != BUTTONTWEENMODE.IDLE){
			return false;
		}
		tpPos.from = Vector3.zero;
		tpPos.to = new Vector3(posT,0,0);
		tpPos.ResetToBeginning();
		tpPos.PlayForward();	
		btMode = BUTTONTWEENMODE.ROUT1;
		return true;
	}
}
