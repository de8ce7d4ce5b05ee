/*
 * ゲームスタートのカウントダウン
 */

using UnityEngine;

/// <summary>
/// Start countdown. YouiEnd shows the start sign and switches to START. Update then counts 1.5
/// seconds down before calling the CountSet callback, if one is set, and destroying the object.
/// </summary>
public class UIStart : MonoBehaviour 
{
	[SerializeField]private GameObject gpYoui;
	[SerializeField]private GameObject gpStart;

	private float Cnt;
	enum MODE{
		IN,
		IDLE,
		START,
		OUT,
		END
	}
	MODE mode;
	delegateStd del;		//終了処理。マネージャー（GameMain）にする
	//スタートが終わった時に呼び出す
	int cntLast = -1;

	void Start() {
	}
	
	// Update is called once per frame
	void Update () {
		switch (mode) {
		case MODE.IDLE:
			break;
		case MODE.START:
			Cnt -= Time.deltaTime;
			// With Cnt at 1.5, this fires on the first frame where the summed deltaTime passes 1.5
			// seconds.
			if(Cnt < 0){
				if(del != null){
					del();
				}
				Destroy(gameObject);
			}
			break;
		}	
	}
	public void eventTweenEnd (){
		switch (mode) {
		case MODE.IN:
			mode = MODE.IDLE;
			break;
		case MODE.OUT:
			//終了通知、マネージャ側でこの時点で盤面のドラッグを可能にしておく
			mode = MODE.END;
			if(del != null){
				del();
			}
			Destroy(gameObject);
			break;
		}	
	}
	private void CountStartSet(){
	}
	/// <summary>
	/// Returns true when the whole-second part of Cnt differs from the last one seen, and records
	/// it. cntLast starts at -1, so the first call with Cnt of 0 or more returns true.
	/// </summary>
	private bool CountNumSet(){
		if(cntLast != (int)Cnt){
			cntLast = (int)Cnt;
			return true;
		}
		return false;
	}
	public void CountSet(int n, delegateStd _d){
		Cnt = n;
		
		CountNumSet ();
		del = _d; 
	}
	public void YouiEnd(){
		gpStart.SetActive(true);
		mode = MODE.START;
		// Overwrites any count set by CountSet with the fixed wait after the start sign.
		Cnt = 1.5f;
		Singleton<GameMain>.Instance.SEPlay (SE.OP2);

	}
	public void StartEnd(){
	}
}
