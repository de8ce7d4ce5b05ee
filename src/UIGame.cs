/*
 * In-game HUD that shows the score, the time, the stage number and a STAGE or LEVEL caption, and
 * passes its buttons on to the GameMain singleton. A two-state mode guards pausing. PauseOn and
 * PauseOff act only in the matching state, play a click, toggle the pause panel and tell GameMain,
 * so repeated presses do nothing.
 */
using UnityEngine;

public class UIGame : MonoBehaviour {
	[SerializeField]
	private UILabel score;
	[SerializeField]
	private UILabel strTime;
	[SerializeField]
	private UILabel strStageNum;
	[SerializeField]
	private UILabel strLevel;

	[SerializeField]
	private GameObject gpPause;
	[SerializeField]
	private UIButton btnPause;
	[SerializeField]
	private UIButton btnFast;

	enum MODE{
		IDLE,
		PAUSE,

	}

	MODE mode;

	// Use this for initialization
	void Start () {
		mode = MODE.IDLE;
		PauseEnable (false);
	}

	// Update is called once per frame
	void Update () {
	}

	public void UIGameInit(UIGAMEINIT ini){
		if(ini == UIGAMEINIT.NORMAL){
			strLevel.text = "STAGE";
		}else{
			strLevel.text = "LEVEL";
		}
		
	}

	public void eventButton(){// ボタンイベント
		Singleton<GameMain> .Instance.GameEndButtun();
	}
	public void ScoreSet(int n){
		// Groups thousands, so 1234567 becomes "1,234,567", with the separator taken from the
		// current culture.
		score.text = string.Format("{0:#,0}",n);
	}
	public void TimeSet(float tt){
		// Casting truncates toward zero, so 9.9 shows as 9.
		int n = (int)tt;
		strTime.text = "" + n;
	}
	public void StageSet(int n){
		strStageNum.text = "" + n;
	}

	public void eventPausePress(){// ポーズボタン
		if (mode == MODE.IDLE) {
			PauseOn ();
		}
	}
	// ポーズでゲームに戻る
	public void eventPauseReturnGame(){
		if (mode == MODE.PAUSE) {
			PauseOff();
		}
	}
	// ポーズでゲーム終了
	public void eventPauseEndGame(){
		// PauseOff acts only in PAUSE, but GameMain is told to end either way.
		PauseOff ();
		Singleton<GameMain>.Instance.PauseToEnd ();
	}
	// リトライ
	public void eventPauseRetryGame(){
		PauseOff ();
		Singleton<GameMain>.Instance.PauseToRetry ();
	}

	void PauseOn(){
		if (mode == MODE.IDLE) {
			Singleton<GameMain>.Instance.SEPlay ( SE.CLICK );
			mode = MODE.PAUSE;
			gpPause.SetActive (true);
			Singleton<GameMain> .Instance.PauseSw (true);
		}
	}
	void PauseOff(){
		if (mode == MODE.PAUSE) {
			Singleton<GameMain>.Instance.SEPlay ( SE.CLICK );
			mode = MODE.IDLE;
			gpPause.SetActive (false);
			Singleton<GameMain> .Instance.PauseSw (false);
		}
	}

	void GameOverOn(){
	}

	void GameOverOff(){
	}



	// 時間切れ、飛ばないとこどっかに行っちゃったときはポーズボタン押せない等
	public void PauseEnable(bool sw){

		btnPause.enabled = sw;
		btnFast.enabled = sw;
	}

	public void buttonGameOver_End(){
	}
	public void buttonGameOver_Ratry(){
	}

	public void btnSpeedUpOm(bool btn){
		// Speed changes are ignored while paused.
		if (mode == MODE.IDLE) {
			Singleton<GameMain>.Instance.SpeedUp(btn);
		}
	}
}
