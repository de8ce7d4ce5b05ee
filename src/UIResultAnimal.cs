/**
 * 脱走動物結果画面
 * 
 */
using UnityEngine;
using System;

/// <summary>
/// Escaped-animal result card. ResultanimalInit sets the picture, name and completion callback. A
/// press while IDLE disables the button and reports completion through that callback.
/// </summary>
public class UIResultAnimal : MonoBehaviour 
{
	//レイアウトデータ(Inspectorからセットする)
	[SerializeField]private TweenPosition tpPos;			//動物の画像をズームさせるやつ
	[SerializeField]private UI2DSprite spr;					//動物の写真
	[SerializeField]private UILabel strName;				//動物の名前
	[SerializeField]private BoxCollider btnCol;				//ボタンを押したとき用コライダーのon/off
	//手順ごとの記録
	private System.Action del;
	enum MODE{
		IN,
		IDLE,
		OUT,
		END
	}
	private MODE mode;
	
	void Start() {
	}
	
	// Update is called once per frame
	void Update () {
		switch (mode) {
			case MODE.IN:
				break;
			case MODE.IDLE:
				break;
		}
	}
	
	public void AnimalSet()
	{
	}
	
	private void Out()
	{
		mode = MODE.OUT;
		// Turning off the collider stops any further presses from reaching the button.
		btnCol.enabled = false;
		// Because the mode ends as END, a later eventTweenEnd call matches neither case, so the
		// callback is not run a second time from there.
		mode = MODE.END;
		//マネージャーに終了を報告する
		del();
	}
	public void eventTweenEnd (){
		switch (mode) {
		case MODE.IN:
			mode = MODE.IDLE;
			break;
		case MODE.OUT:
			mode = MODE.END;
			//マネージャーに終了を報告する
			del();
			Destroy(gameObject);
			break;
		}	
	}
	
	
	/// <summary>
	/// This must run before any press reaches Out, because Out invokes del directly.
	/// </summary>
	public void ResultanimalInit(Sprite _spr,string _name,Action d)
	{
		//画像代入
		spr.sprite2D = _spr;
		//マネージャーの返事用
		del = d;

		strName.text = _name;
	}
	public void eventButton(){
		if(mode != MODE.IDLE){
			return;
		}
		Singleton<GameMain>.Instance.SEPlay (SE.CLICK);
		Out();
	}
}
