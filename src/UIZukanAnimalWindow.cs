/*
 * Drives the picture-book page for one animal: it opens and closes with a position and alpha tween
 * pair, shows one entry at a time, and lets the player flip between entries. Flipping, by arrow
 * buttons or a horizontal swipe, is a two-phase tween on a second pair: the page slides out and
 * fades, the new entry is loaded, then it slides in from the opposite side. wtMode guards the
 * slide so only one page change runs at a time. STOP blocks flips while the enlarged view that
 * UIZukan opens is shown. UIZukan is told when the opening tween ends and is asked to open and
 * close the zoom view.
 */
using UnityEngine;

/*
 * 動物図鑑用ウインドウ
*/

public class UIZukanAnimalWindow : MonoBehaviour {
	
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
	/* スワイプ時の定義                                   */
	/******************************************************/
	private enum WINDTWEENMODE
	{
		IDLE,
		LOUT1,
		LOUT2,
		ROUT1,
		ROUT2,
		STOP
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
	[SerializeField]
	TweenPosition pTpwind;
	[SerializeField]
	TweenAlpha pTawind;
	[SerializeField]
	private GameObject gpR;
	[SerializeField]
	private GameObject gpL;
	[SerializeField]
	private UI2DSprite spr;
	[SerializeField]
	private UI2DSprite sprBack;
	[SerializeField]
	private UILabel labelName;
	[SerializeField]
	private UILabel labelInfo;
	[SerializeField]
	private UILabel labelPage;
	private MODE mode;
	/// <summary>
	/// Slide distance for page changes, used as the off-screen x offset in both directions.
	/// </summary>
	private float posT = 640f;
	/// <summary>
	/// Index of the entry shown. It is set to the new value as soon as a slide-out starts, before
	/// that entry is actually loaded.
	/// </summary>
	private int pageNo = 0;
	/// <summary>
	/// Fixed number of entries. It is used to clamp paging, to hide the right arrow on the last
	/// page and as the total in the page label.
	/// </summary>
	private int pageMax = 10;
	/// <summary>
	/// Copy of the shown entry's flag. eventAnimalBtn opens the zoom view only when it is true.
	/// </summary>
	private bool animalGetFlag = false;
	private WINDTWEENMODE wtMode = WINDTWEENMODE.IDLE;

	/******************************************************/
	/* UIZukanAnimalWindowIN()                            */
	/* 動物図鑑ウインドウ用のインアニメーション           */
	/******************************************************/
	public void UIZukanAnimalWindowIN(int no)
	{
		// mode is set before the tweens start so that eventTweenEnd knows this completion belongs
		// to the opening animation.
		mode = MODE.IN;
		this.gameObject.SetActive( true );
		pTp.PlayForward();
		pTa.PlayForward();
		// The entry is loaded while the window animates in, so content is already in place when
		// the tween finishes.
		PageSet(no);
	}
	
	/******************************************************/
	/* UIZukanAnimalWindowOUT()                           */
	/* 動物図鑑ウインドウ用のアウトアニメーション         */
	/******************************************************/
	public void UIZukanAnimalWindowOUT()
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
		// The close tween reuses the same end event, so mode tells the two apart. Calls in IDLE or
		// END do nothing.
		switch( mode )
		{
		case MODE.IN:
			mode = MODE.IDLE;
			// Tells the parent that the window is fully open and ready for input.
			uiZukan.eventWindAnimalInEnd();
			break;
		case MODE.OUT:
			mode = MODE.END;
			// The window is deactivated only after the reverse tween completes, so the fade-out is
			// visible.
			this.gameObject.SetActive( false );
			break;
		}
	}

	/******************************************************/
	/* PageSet()                                          */
	/* ページ設定                                         */
	/******************************************************/
	private void PageSet(int n)
	{
		pageNo = n;
		ZUKANINFO z = Singleton<GameMain>.Instance.AnimalZukanInfo(n);
		spr.sprite2D = z.spr;
		// Entries whose flag is false get the plain background instead of the _l variant.
		if(z.flag == true)
		{
			sprBack.sprite2D = z.sprBack_l;
		}
		else
		{
			sprBack.sprite2D = z.sprBack;
		}
		labelName.text = z.name;
		labelInfo.text = z.info;
		// Shows the page 1-based. For example, n = 2 with pageMax 10 gives "3/10".
		labelPage.text = "" + (n+1) + "/" + pageMax;
		// ArrowSet reads pageNo, which is assigned at the top of this method before the call.
		ArrowSet();
		animalGetFlag = z.flag;
	}

	/******************************************************/
	/* eventLeft()                                          */
	/* 左ボタンと接続                                     */
	/******************************************************/
	public void eventLeft()
	{
		// Moves to the previous entry, clamped at 0. On the first page n equals pageNo, so nothing
		// happens.
		int n = pageNo - 1;
		if(n < 0 )
		{
			n = 0;
		}
		if(n != pageNo)
		{
			// The previous entry slides out to the right through DragR. pageNo changes only when
			// the slide was accepted, so a press during a running slide is dropped.
			if( DragR() == true)
			{
				pageNo = n;
			}
		}
	}
	
	/******************************************************/
	/* eventRight()                                       */
	/* 右ボタンと接続                                     */
	/******************************************************/
	public void eventRight()
	{
		// Moves to the next entry, clamped at pageMax - 1. The old page slides out to the left
		// through DragL.
		int n = pageNo + 1;
		if(n >= pageMax)
		{
			n = pageMax - 1;
		}
		if(n != pageNo)
		{
			if( DragL() == true)
			{
				pageNo = n;
			}
		}
	}

	/******************************************************/
	/* ArrowSet()                                         */
	/* 矢印ボタンのアクテｨブ設定                         */
	/******************************************************/
	private void ArrowSet()
	{
		// On the first page only the right arrow shows, and on the last page only the left arrow
		// shows. With pageMax 1 the first branch wins and the right arrow stays visible.
		if(pageNo <= 0)
		{
			gpR.SetActive( true );
			gpL.SetActive( false );
		}else if(pageNo >= (pageMax-1))
		{
			gpR.SetActive( false );
			gpL.SetActive( true );
		}
		else
		{
			gpR.SetActive( true );
			gpL.SetActive( true );
		}
	}

	/******************************************************/
	/* windTweenEnd()                                     */
	/* 表示画像をスライドさせる用                         */
	/******************************************************/
	public void windTweenEnd()
	{
		// Called when the inner slide tween ends. LOUT1 and ROUT1 are the slide-out phase: they
		// restart the tween from the opposite side toward the centre, fade back in, and load the
		// already-updated pageNo. LOUT2 and ROUT2 end the cycle and reopen input.
		switch( wtMode )
		{
		case WINDTWEENMODE.LOUT1:
			// After sliding out to the left, the new entry enters from +posT on the right.
			pTpwind.from = new Vector3( posT, 0f, 0f );
			pTpwind.to = new Vector3( 0f, 0f, 0f );
			pTpwind.ResetToBeginning();
			pTpwind.PlayForward();
			pTawind.from = 0f;
			pTawind.to = 1f;
			pTawind.ResetToBeginning();
			pTawind.PlayForward();
			PageSet(pageNo);
			wtMode = WINDTWEENMODE.LOUT2;
			break;
		case WINDTWEENMODE.LOUT2:
			wtMode = WINDTWEENMODE.IDLE;
			break;
		case WINDTWEENMODE.ROUT1:
			// After sliding out to the right, the new entry enters from -posT on the left.
			pTpwind.from = new Vector3( -posT, 0f, 0f );
			pTpwind.to = new Vector3( 0f, 0f, 0f );
			pTpwind.ResetToBeginning();
			pTpwind.PlayForward();
			pTawind.from = 0f;
			pTawind.to = 1f;
			pTawind.ResetToBeginning();
			pTawind.PlayForward();
			PageSet(pageNo);
			wtMode = WINDTWEENMODE.ROUT2;
			break;
		case WINDTWEENMODE.ROUT2:
			wtMode = WINDTWEENMODE.IDLE;
			break;
		}
	}

	/******************************************************/
	/* DragL()                                            */
	/* 左右のドラッグ中                                   */
	/******************************************************/
	public bool DragL()
	{
		// Refuses while a slide or the zoom view (STOP) is in progress. Callers use the false
		// result to leave pageNo unchanged.
		if( wtMode != WINDTWEENMODE.IDLE )
		{
			return false;
		}
		pTpwind.from = Vector3.zero;
		pTpwind.to = new Vector3( -posT, 0f, 0f );
		// ResetToBeginning lets the same tween component replay with the new from/to values.
		pTpwind.ResetToBeginning();
		pTpwind.PlayForward();
		pTawind.from = 1f;
		pTawind.to = 0f;
		pTawind.ResetToBeginning();
		pTawind.PlayForward();
		wtMode = WINDTWEENMODE.LOUT1;
		return true;
	}

	/******************************************************/
	/* DragR()                                            */
	/* 左右のドラッグ中                                   */
	/******************************************************/
	public bool DragR()
	{
		if( wtMode != WINDTWEENMODE.IDLE )
		{
			return false;
		}
		pTpwind.from = Vector3.zero;
		pTpwind.to = new Vector3( posT, 0f, 0f );
		pTpwind.ResetToBeginning();
		pTpwind.PlayForward();
		pTawind.from = 1f;
		pTawind.to = 0f;
		pTawind.ResetToBeginning();
		pTawind.PlayForward();
		wtMode = WINDTWEENMODE.ROUT1;
		return true;
	}

	/******************************************************/
	/* OnDrag()                                           */
	/* スワイプ                                           */
	/******************************************************/
	public void OnDrag( Vector2 delta )
	{
		// Atan2(x, y) measures the angle from the +y axis. Values between 0.375π and 0.625π mean a
		// mostly rightward drag, which goes to the previous entry. The mirrored negative band
		// means a leftward drag, which goes to the next entry. More vertical drags are ignored.
		// For example, delta (10, 0) gives π/2, so eventLeft runs.
		float r = Mathf.Atan2(delta.x, delta.y);
		if( r > Mathf.PI * 0.375f && r < Mathf.PI * 0.625f )
		{
			// Drag events keep arriving during a swipe, but the wtMode guard in DragR and DragL
			// limits each swipe to one page change until the slide finishes.
			eventLeft();
		}
		else if( r < -Mathf.PI * 0.375f && r > -Mathf.PI * 0.625f )
		{
			eventRight();
		}
	}
	
	/******************************************************/
	/* eventAnimalBtn()                                   */
	/* 台座との接続                                       */
	/******************************************************/
	public void eventAnimalBtn()
	{
		if( wtMode != WINDTWEENMODE.IDLE )
		{
			return;
		}
		
		// Entries whose flag is false cannot be enlarged.
		if(animalGetFlag == false)
		{
			return;
		}
		
		// STOP is set before the request so that no drag or button press starts a slide while the
		// zoom view opens.
		wtMode = WINDTWEENMODE.STOP;
		// The picture book refuses the zoom while it is still switching windows.
		if( !uiZukan.ZoomWindowInit( pageNo, returnZukandel ) )
		{
			wtMode = WINDTWEENMODE.IDLE;
		}
	}
	
	/******************************************************/
	/* returnZukandel()                                   */
	/* 拡大ウインドウよりの返り                           */
	/******************************************************/
	public void returnZukandel()
	{
		// Clears STOP so paging works again once the enlarged view has closed, then lets the
		// parent finish closing it.
		wtMode = WINDTWEENMODE.IDLE;
		uiZukan.ZoomWindowEnd();
	}
}
