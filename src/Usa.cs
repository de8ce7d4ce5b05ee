/*
 * Moves the rabbit across map chips along waypoints supplied by GameMain. While in MOVE it walks
 * to route.pos[1] and then route.pos[2]. It then asks GameMain for the next chip's route, using
 * dir, the side opposite its last motion. The returned state makes it keep walking, turn back, or
 * walk into a pit. A pit stops the clock, plays a fall animation and sound, and after one second
 * hides the rabbit and reports the fall. External calls place it on a page, re-parent it, retarget
 * it, change its speed or stop it.
 */
using UnityEngine;

//ENTER
//L 0
//T 1
//R 2
//B 3

public class Usa : MonoBehaviour {

	/******************************************************/
	/* 状態による定義                                     */
	/******************************************************/
	private enum MODE{
		IDLE,
		NEXT,
		MOVE,
		TOPIT,
		TOPITFALL,
		STOP
	}
	
	/******************************************************/
	/* メンバ変数                                         */
	/******************************************************/
	private MODE mode;
	private ROUTE route;
	private int posCnt = 0;
	private ENTER dir = ENTER.L;
	[SerializeField]
	private Animator anim;
	/// <summary>
	/// Current waypoint. MoveTowards works in world space while DirSet compares it with
	/// localPosition, so both spaces line up only under an untransformed parent.
	/// </summary>
	private Vector3 trg = new Vector3(0f, 0.96f,0f);
	/// <summary>
	/// Movement speed in world units per second.
	/// </summary>
	private float speed = 0.3f;
	private float fallWait;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		float step;
		switch( mode )
		{
		// IDLE is the initial mode, so the rabbit does not move until UsaStart is called.
		case MODE.IDLE:
			break;
		case MODE.NEXT:
			UsaNext();
			break;
		case MODE.MOVE:
			step = speed * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, trg, step);
			{
				float d = Vector3.Distance( transform.position, trg );
				if( d < 0f )
				{
					d *= -1f;
				}
				// The rabbit counts as arrived within 0.02 units. Since MoveTowards never
				// overshoots, arrival is reached exactly within a few frames.
				if( d < 0.02f )
				{
					// First leg done (reached pos[1]): aim at pos[2]. Second leg done: request the
					// next chip.
					if( posCnt == 0 )
					{
						posCnt++;
						trg = route.pos[2];
						DirSet();
					}
					else
					{
						UsaNext();
					}
				}
			}
			break;
		case MODE.TOPIT:
			step = speed * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, trg, step);
			{
				float d = Vector3.Distance( transform.position, trg );
				if( d < 0f )
				{
					d *= -1f;
				}
				if( d < 0.02f )
				{
					// The rabbit waits one second at the pit before it is hidden and GameMain is
					// notified.
					fallWait = 1f;
					mode = MODE.TOPITFALL;
					anim.SetBool("fall",true);
					Singleton<GameMain>.Instance.SEPlay(SE.FALL);
				}
			}
			break;
		case MODE.TOPITFALL:
			fallWait -= Time.deltaTime;
			if( fallWait <= 0f )
			{
				this.gameObject.SetActive(false);
				Singleton<GameMain>.Instance.UsaFall();
			}
			break;
		}
	}

	/******************************************************/
	/* PosSet()                                           */
	/* 座標設定用                                         */
	/******************************************************/
	private void PosSet(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	/******************************************************/
	/* UsaStart()                                         */
	/* 初期化用                                           */
	/******************************************************/
	public void UsaStart()
	{
		mode = MODE.MOVE;
		anim.SetBool("wolk",true);
		anim.SetBool("fall",false);
	}

	/******************************************************/
	/* UsaStop()                                          */
	/* 止まらせる                                         */
	/******************************************************/
	public void UsaStop()
	{
		// During the fall animation the walk flag is left unchanged.
		if(mode != MODE.TOPITFALL){
			anim.SetBool("wolk",false);
		}
		mode = MODE.STOP;
	}

	/******************************************************/
	/* UsaTurn()                                          */
	/* 引き返し                                           */
	/******************************************************/
	private void UsaTurn()
	{
		// Swapping pos[0] and pos[2] makes the far end of the second leg the point it came from.
		// For example, route (A, M, B) becomes (B, M, A), so the rabbit returns through M to A.
		posCnt = 0;
		trg = route.pos[1];
		Vector3 tmp = route.pos[2];
		route.pos[2] = route.pos[0];
		route.pos[0] = tmp;
		DirSet();
	}

	/******************************************************/
	/* UsaPit()                                           */
	/* 穴に落ちる                                         */
	/******************************************************/
	private void UsaPit(ROUTE r)
	{
		// Walks to the pit's middle point. Stopping the clock and disabling pause keep the game
		// from ending or pausing during the fall. The r parameter is not read; the member route is
		// used instead.
		mode = MODE.TOPIT;
		trg = route.pos[1];
		DirSet();
		Singleton<GameMain>.Instance.TimeStop();
		Singleton<GameMain>.Instance.PuseEnable(false);
	}

	/******************************************************/
	/* DirSet()                                           */
	/* 方向をアニメーションで設定する                     */
	/******************************************************/
	private void DirSet()
	{
		Vector3 p = transform.localPosition;
		// Atan2(dx, dy) is the heading angle from +y. Above 2 or below -2 radians is downward,
		// recorded as T. Between 1 and 2 is toward +x, recorded as L. Between -2 and -1 is toward
		// -x, recorded as R. Anything else is upward, recorded as B. For example, dx = 1, dy = 0
		// gives about 1.57, which sets L and animator dir 2.
		float r = Mathf.Atan2(trg.x - p.x, trg.y - p.y);
		int a = 0;
		if(( r > 2f )||(r < -2f))
		{
			dir = ENTER.T;
			a = 3;
		}else if(( r > 1f && ( r <= 2f )))
		{
			dir = ENTER.L;
			a = 2;
		}else if((r < -1f)&&(r >= -2f ))
		{
			dir = ENTER.R;
			a = 0;
		}
		else
		{
			dir = ENTER.B;
			a = 1;
		}
		anim.SetInteger("dir", a);
	}

	/******************************************************/
	/* UsaNext()                                            */
	/* 座標設定用                                         */
	/******************************************************/
	private void UsaNext()
	{
		posCnt = 0;
		// GameMain receives the finished route and the entry side, and returns the next chip's
		// route.
		route = Singleton<GameMain>.Instance.UsaChipNext( route, dir );
		switch( route.state )
		{
		case ROUTESTATE.RETURN:
			UsaTurn();
			break;
		case ROUTESTATE.PIT:
			UsaPit( route );
			break;
		default:
			// The STOP check applies only to a normal route, so a RETURN or PIT result still takes
			// effect after UsaStop.
			if( mode == MODE.STOP )
			{
				return;
			}
			mode = MODE.MOVE;
			trg = route.pos[1];
			DirSet();
			break;
		}
	}

	/******************************************************/
	/* RouteGet()                                         */
	/* 座標受け渡し用                                     */
	/******************************************************/
	public ROUTE RouteGet()
	{
		return route;
	}

	/******************************************************/
	/* DirGet()                                           */
	/* 方向受け渡し用                                     */
	/******************************************************/
	public ENTER DirGet()
	{
		return dir;
	}

	/******************************************************/
	/* UsaPosSet()                                        */
	/* 座標設定用                                         */
	/******************************************************/
	public void UsaPosSet(float sx, float sy, float ix, float iy, ENTER d)
	{
		PosSet( new Vector3( sx,sy,0f ) );
		dir = d;
		route.x = (int)ix;
		route.y = (int)iy;
		// Grid cell and entry side must be set before this call, because GameMain builds the new
		// route from them.
		route = Singleton<GameMain>.Instance.UsaChipPageChange( route ,d );
		trg = route.pos[1];
		DirSet();
	}

	/******************************************************/
	/* OyaPageInc()                                       */
	/* ページ遷移時にウサギの親を入れ替える用             */
	/******************************************************/
	public void OyaPageInc( Transform oya, float sx, float sy )
	{
		// Re-parenting changes the local frame, so scale is reset to one and the grid cell is
		// updated. Position and target are left for UsaTargetSet.
		transform.parent = oya;
		transform.localScale = Vector3.one;
		route.x = (int)sx;
		route.y = (int)sy;
	}
	
	/******************************************************/
	/* UsaTargetSet()                                     */
	/* ターゲットチップの変更                             */
	/******************************************************/
	public void UsaTargetSet()
	{
		// Rebuilds the current chip's route from the stored cell and dir, and retargets pos[1]
		// without changing the facing.
		route = Singleton<GameMain>.Instance.UsaChipPageChange( route ,dir );
		trg = route.pos[1];
	}

	/******************************************************/
	/* UsaSpeedSet()                                      */
	/* 移動速度の変更                                     */
	/******************************************************/
	public void UsaSpeedSet( float n )
	{
		speed = n;
	}
}
