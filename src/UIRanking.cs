/**
 * ランキング画面
 * 
 */
using UnityEngine;

/// <summary>
/// Ranking screen. RankSet copies GameMain's ranking entries into the row objects. A press while
/// IDLE plays the panel tweens backwards, and when TweenEnd then sees OUT it returns to the menu
/// and destroys the screen.
/// </summary>
public class UIRanking : MonoBehaviour 
{
	//レイアウトデータ(Inspectorからセットする)
	[SerializeField]private TweenAlpha pTa;
	[SerializeField]private TweenPosition pTp;
	[SerializeField]private UIMenu oya;
	[SerializeField]private UIRankingLine[]line;

	enum MODE{
		IN,
		IDLE,
		OUT,
		END
	}
	/// <summary>
	/// Starts as IN, the first enum value, so eventPress is ignored until TweenEnd has moved the
	/// screen to IDLE.
	/// </summary>
	MODE mode;
	
	void Start() {
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void TweenEnd(){
		switch(mode){
		case MODE.IN:
			mode = MODE.IDLE;
			break;
		case MODE.OUT:
			oya.ReturnMenu();
			Destroy(gameObject);
			break;
		}	
	}
	public void eventPress(){
		if(mode != MODE.IDLE){
			return;
		}		
		Singleton<GameMain>.Instance.SEPlay(SE.CANCEL);
		mode = MODE.OUT;
		pTa.PlayReverse();
		pTp.PlayReverse();
	}
	public void RankSet()
	{
		RANKINGDATA[] rank = Singleton<GameMain>.Instance.RankingGet();
		// Row i shows rank[i], so both the line array and the returned ranking array need at least
		// SCORE.MAX entries.
		for(int i =0;i < (int)SCORE.MAX;i++)
		{
			line[i].RankSet(rank[i]);
		}
	}
}
