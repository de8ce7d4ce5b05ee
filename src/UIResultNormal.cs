/*
 * ミニゲーム ～ 総合リザルト画面
 */
using UnityEngine;

/// <summary>
/// Stage result screen. ResultNormalInit fills the labels, new-record marker and stars from a
/// RESULTNORMALDATA. The three buttons send the player's choice to GameMain.ResultNormalSel.
/// </summary>
public class UIResultNormal : MonoBehaviour 
{
	//Inspectorからセットされるやつ
	[SerializeField]private UILabel strStage;
	[SerializeField]private UILabel strBestScore;
	[SerializeField]private UILabel strClearTime;
	[SerializeField]private UILabel strTimeBonus;
	[SerializeField]private UILabel strMoveCount;
	[SerializeField]private UILabel strMoveBonus;
	[SerializeField]private UILabel strTotalScore;
	
	[SerializeField]private UI2DSprite[]sprStar;
	
	[SerializeField]private TweenAlpha pTa;
	[SerializeField]private TweenPosition pTp;
	
	[SerializeField]private GameObject gpNewRecord;
	
	//マネージャがセットする内容のぼたんにに応じて処理用enum
	enum MODE {
		IN,
		IDLE,
		OUT,
		END
	}
	MODE mode;
	//選択肢のノート用
	GAMENORMALNEXT sel;
	
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	// トゥイーン終わったらよぶ
	public void TweenEnd (){
		switch (mode) {
		case MODE.IN:
			//ここでぼたん操作が有効になる
			mode = MODE.IDLE;
			break;

		// OUT is entered in SelEnd, and GameMain has already received the choice by then, so
		// closing only destroys the object.
		case MODE.OUT:
			Destroy(gameObject);
			break;
		}	
	}
	//ボタンハンドリング用、返事するだけ
	void SelEnd(GAMENORMALNEXT sel){
		if(mode != MODE.IDLE){	
			return;
		}
		// Switching to OUT before notifying GameMain means a second press returns early and sends
		// no second choice.
		mode = MODE.OUT;
		Singleton<GameMain>.Instance.ResultNormalSel(sel);
	}

	public void buttunReturnMenu(){
		SelEnd(GAMENORMALNEXT.RETURN_MENU);
		// The click sound plays even when SelEnd returned early because the screen was not IDLE.
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);
	}
	public void buttonRetry(){
		SelEnd(GAMENORMALNEXT.RETRY);
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);
	}
	public void buttonNext(){
		SelEnd(GAMENORMALNEXT.NEXT);
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);
	}
	
	//マネージャがクリアデータをセットして参照を指示する
	public void ResultNormalInit(RESULTNORMALDATA rd){
		
		//ステージ
		strStage.text = "ステージ"+(rd.stage + 1);	//現在のステージ表記(0始まりなので、1始まりに変えるもの)
		
		//記録表
		strBestScore.text = string.Format ("{0:#,0}", rd.bestScore);	//経歴スコア
		// Clear time and move count are shown as plain numbers, without digit grouping.
		strClearTime.text = ""+rd.clearTime;							//クリアタイム
		strTimeBonus.text = string.Format ("{0:#,0}", rd.timeBonus);	//タイムボーナス
		strMoveCount.text = ""+rd.moveCnt;								//動物移動数
		strTotalScore.text =string.Format ("{0:#,0}", rd.totalScore);	//トータルスコア
		strMoveBonus.text =string.Format ("{0:#,0}", rd.moveBonus);	//移動ボーナス

		//新記録のON/OFF
		gpNewRecord.SetActive(rd.newRecord);
		
		//星表示のON/OFF
		for(int i = 0;i < 3;i++)
		{
			bool isSet;
			// Lights the first rd.star stars. With star 2, sprStar[0] and [1] are on and [2] is
			// off, and any value of 3 or more lights all three. sprStar needs at least three
			// entries.
			if(rd.star > i){
				isSet = true;
			}else{
				isSet = false;
			}
			sprStar[i].gameObject.SetActive(isSet);
		}
		
	}
}
