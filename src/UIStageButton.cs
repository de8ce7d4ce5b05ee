/**
 * ハードモード(総合モード)のステージ選択ボタン
 */
using UnityEngine;

/// <summary>
/// One stage button. DataSet shows the 1-based stage number, locks the button for a CLOSE stage,
/// and lights as many of the three stars as the stage has.
/// </summary>
public class UIStageButton : MonoBehaviour 
{
	//Inspectorからセットされるやつ
	[SerializeField]private UILabel strLabel;
	[SerializeField]private UI2DSprite[] sprStar;
	[SerializeField]private GameObject gpLock;
	[SerializeField]private BoxCollider col;
	[SerializeField]private UIButton uiButton;
	void Start() {
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void DataSet(int no,SCORENORMAL data){

		//ステージ番号のセット
		strLabel.text = ""+(no+1);

		//完全クローズならロック
		switch(data.status){
		// CLOSE shows the lock and disables both the collider and UIButton so the button cannot be
		// pressed. OPEN and CLEAR are handled identically here.
		case SCORENORMALSTATUS.CLOSE:
			gpLock.SetActive(true);
			col.enabled = false;
			uiButton.enabled = false;
			break;
		case SCORENORMALSTATUS.OPEN:
			gpLock.SetActive(false);
			col.enabled = true;
			uiButton.enabled = true;
			break;
		case SCORENORMALSTATUS.CLEAR:
			gpLock.SetActive(false);
			col.enabled = true;
			uiButton.enabled = true;
			break;
		}
		
		//星表示のON/OFF
		for(int i = 0;i < 3;i++)
		{
			bool isSet;
			// With star 0 no star shows. sprStar must hold at least three entries.
			if(data.star > i){
				isSet = true;
			}else{
				isSet = false;
			}
			sprStar[i].gameObject.SetActive(isSet);
		}
	}
	
}
