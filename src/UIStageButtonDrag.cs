/**
 * ボタンのドラッグ用、少々強引だが、確実に機能してるよ
 * おしてっではなくて、UIにドラッグをさせるのに必要
 */
using UnityEngine;

public class UIStageButtonDrag : MonoBehaviour 
{
	void Start (){
	}	
	void Update () {
	}
	/// <summary>
	/// Forwards every drag delta received on this button to UIManager's stage-select drag handler.
	/// </summary>
	void OnDrag(Vector2 delta){
		Singleton<UIManager>.Instance.OnDragStageSel(delta);
	}	
}
