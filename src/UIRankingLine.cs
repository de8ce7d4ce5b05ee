/**
 * プレーヤーのランキング一行
 * 
 */
using UnityEngine;

public class UIRankingLine : MonoBehaviour 
{
	//レイアウトデータ(Inspectorからセットする)
	[SerializeField]private UILabel strRank;
	[SerializeField]private UILabel strLevel;
	[SerializeField]private UILabel strScore;
	
	void Start() {
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void RankSet(RANKINGDATA r)
	{
		strLevel.text = ""+r.level;
		// The #,0 format groups thousands and always prints one digit. For example, 1234567
		// becomes 1,234,567 with a comma separator, and 0 stays 0.
		strScore.text = string.Format ("{0:#,0}", r.score);	
	}
}
