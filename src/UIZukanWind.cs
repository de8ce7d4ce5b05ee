/*
 * Runs the open and close animation of the picture-book window with a position and alpha tween
 * pair. Opening activates the object and plays both tweens forward; closing plays them in reverse.
 * The shared tween-end callback uses mode to either notify UIZukan that the window is open or
 * deactivate the object after closing.
 */
using UnityEngine;

/*
 * 図鑑ウインドウ用
*/

public class UIZukanWind : MonoBehaviour {
	
	/******************************************************/
	/* 状態による定義                                     */
	/******************************************************/
	private enum MODE
	{
		IN,
		IDLE,
		OUT,
		END
	}

	/******************************************************/
	/* メンバ変数                                         */
	/******************************************************/
	[SerializeField]
	private UIZukan uiZukan;
	[SerializeField]
	TweenPosition pTp;
	[SerializeField]
	TweenAlpha pTa;
	private MODE mode;

	/******************************************************/
	/* UIZukanWindIn()                                    */
	/* 図鑑ウインドウ用のインアニメーション               */
	/******************************************************/
	public void UIZukanWindIn()
	{
		// The object must be active before its tweens can play.
		this.gameObject.SetActive( true );
		pTp.PlayForward();
		pTa.PlayForward();
		// mode is set after the tweens start. eventTweenEnd still reads IN as long as the end
		// event arrives on a later frame.
		mode = MODE.IN;
	}
	
	/******************************************************/
	/* UIZukanWindOut()                                   */
	/* 図鑑ウインドウ用のアウトアニメーション             */
	/******************************************************/
	public void UIZukanWindOut()
	{
		mode = MODE.OUT;
		pTp.PlayReverse();
		pTa.PlayReverse();
	}

	/******************************************************/
	/* eventTweenEnd()                                    */
	/* トゥイーン終了時                                   */
	/******************************************************/
	public void eventTweenEnd()
	{
		switch( mode )
		{
		case MODE.IN:
			mode = MODE.IDLE;
			// Notifies the parent only after the opening animation has fully finished.
			uiZukan.eventWindZukanInEnd();
			break;
		case MODE.OUT:
			mode = MODE.END;
			// Deactivating after the reverse tween keeps the closing fade visible.
			this.gameObject.SetActive( false );
			break;
		}
	}
}
