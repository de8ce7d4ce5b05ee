/**
 * エンドレスリザルト画面
 * 
 */
using UnityEngine;

/// <summary>
/// Result screen. UIResultInit stores the score figures and two callbacks and fills the labels.
/// Each button runs its callback or the share once the mode is IDLE.
/// </summary>
public class UIResult : MonoBehaviour 
{
	//レイアウトデータ(Inspectorからセットする)
	[SerializeField]private UILabel	  strScore;				//スコア数字
	[SerializeField]private UILabel	  strStage;				//ステージ数字
	[SerializeField]private UILabel	  strStageBonus;		//ステージボーナス数字
	[SerializeField]private UILabel	  strScoreBest;			//歴代スコア最高記録
	[SerializeField]private UILabel	  strTotalScore;		//スコア合計
	[SerializeField]private GameObject	  gpNewRecord;		//新記録表示用

	//手順ごとの記録
	enum MODE {
		IN,
		IDLE,
		END,
		SHARE
	}
	/// <summary>
	/// Defaults to IN, and only TweenEnd moves it to IDLE. Nothing here changes it after that, so
	/// once IDLE every press reaches its callback.
	/// </summary>
	private MODE mode;
	//マネージャーが現在のスコア欄の値をノートしておき、このクラスがオープン後に呼び出されて、初期化ファンクションが呼び出されてスコア記録（スコア、ステージ、ステージボーナス）を表示する。
	private delegateStd del;			//Returnボタン処理呼び出し
	private delegateStd retrydel;		//リトライボタン処理呼び出し
	private int score;					//内部記録　スコア
	private int stage;					//内部記録　ステージ
	private int stageBonus;				//内部記録　ステージボーナス
	
	void Start() {
	}
	
	//動作管理用(On update)
	void Update () {
	}
	public void TweenEnd(){
		switch(mode){
		case MODE.IN:
			mode = MODE.IDLE;
			break;
		}	
	}
	// Resultを表示する
	public void UIResultInit (int _sc,int scoreBest , int _st ,int _sb, int _rank,delegateStd d,delegateStd rd){
		score = _sc;
		stage = _st;
		stageBonus = _sb;
		del = d;
		retrydel = rd;

		// Scores are shown with #,0 grouping. The total label is score plus stageBonus, so 12000
		// and 3500 show 15,500. The stored fields themselves are not changed.
		strScore.text = string.Format ("{0:#,0}", score);	
		strStage.text = ""+stage;
		strStageBonus.text = string.Format ("{0:#,0}", stageBonus);
		
		strScoreBest.text = string.Format ("{0:#,0}", scoreBest);		
		// A rank of 0 counts as a new record, so the marker shows only then and is hidden for any
		// other rank.
		if(_rank == 0){
			gpNewRecord.SetActive(true);
		}
		else{
			gpNewRecord.SetActive(false);
		}
		
		// 合計表示
		strTotalScore.text = string.Format ("{0:#,0}", (score + stageBonus));
	}
	public void eventButtonOK(){
		if(mode != MODE.IDLE){
			return;	
		}
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);	
		// Runs the delegate given to UIResultInit. The screen is not closed or destroyed here.
		del();
	}
	public void eventButtonRetry(){
		if(mode != MODE.IDLE){
			return;	
		}		
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);	
		retrydel();
	}
	public void eventButtonTwi(){
		OnShare ();
	}
	public void OnShare()
	{
		if(mode != MODE.IDLE){
			return;
		}
		// Shares GameMain's prepared text through UniTwitter. It is gated by the same IDLE check
		// as the other buttons.
		UniTwitter.Share(Singleton<GameMain>.Instance.strTwieet2);
	}
}
