/*
 * One movable tile of the play grid. PosSet places it at grid cell (x, y) from an origin, with
 * 0.96 spacing and y growing downward. MoveSet slides it to a new cell over FixedUpdate ticks and
 * then reports to GameMain.Instance.ChipMoveEnd. RouteGet tells a path follower how to cross the
 * tile from a given entry side. It returns three world positions taken from the child anchors, or
 * a RETURN or PIT state.
 */
using UnityEngine;

public class Chip : MonoBehaviour {

	/// <summary>
	/// Anchors read by RouteGet: tL, tT, tR and tB give the entry and exit points for those sides,
	/// tC the middle point of single paths, and tCT and tCB the middle points used by the L2L and
	/// L2R tiles.
	/// </summary>
	public	Transform tL;
	public Transform tT;
	public Transform tR;
	public Transform tB;
	public Transform tC;
	public Transform tCT;
	public Transform tCB;

	public CHIPTYPE chipType;

	public	int x,y;
	float w=0.96f;
	float h=0.96f;
	float sx,sy;	//マップ表示原点

	Vector3	moveTrg;
	Vector3 moveScr;
	enum MODE{
		IDLE,
		MOVE
	}
	MODE	mode = MODE.IDLE;

	/// <summary>
	/// Ticks left in the current move; MoveSet starts it at 8.
	/// </summary>
	int hatoCnt;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate()
	{
		switch(mode){
		case MODE.IDLE:
			break;
		case MODE.MOVE:

			hatoCnt--;
			if(hatoCnt <= 0){
				mode = MODE.IDLE;
				transform.localPosition = moveTrg;
				GameMain.Instance.ChipMoveEnd(this);
			}else{
				// Moving 1/hatoCnt of the remaining distance each tick gives equal steps. From
				// hatoCnt 7 down to 1 the tile covers 1/7 of the path per tick and arrives
				// exactly. On the next tick it snaps, goes idle and notifies GameMain.
				Vector3 hato = (moveTrg - transform.localPosition) / (float)hatoCnt;
				transform.localPosition += hato;
			}
			break;
		}
	}

	/// <summary>
	/// Stops a move in progress without snapping to the target or calling ChipMoveEnd.
	/// </summary>
	public void	ChipReset()
	{
		mode = MODE.IDLE;
	}

	/// <summary>
	/// Stores the origin used by every later PosSet and MoveSet, so it has to run before them.
	/// </summary>
	public void	PosSet(Transform oya, float _sx, float _sy, int _x, int _y)
	{
		sx = _sx;
		sy = _sy;
		x = _x;
		y = _y;
		transform.parent = oya;
		transform.localScale = Vector3.one;
		transform.localPosition = new Vector3(sx+w*x, sy-h*y, 0);
	}

	//チップの場所移動
	public void	PosSet(int _x, int _y)
	{
		// Jumps at once, with no animation and no ChipMoveEnd call.
		x = _x;
		y = _y;
		transform.localPosition = new Vector3(sx+w*x, sy-h*y, 0);
	}

	//チップの場所移動
	public void	MoveSet(int _x, int _y)
	{
		// Grid coordinates change at once, before the animation ends.
		x = _x;
		y = _y;
		hatoCnt = 8;
		moveTrg = new Vector3(sx+w*x, sy-h*y, 0);
		mode = MODE.MOVE;
		// BLANK tiles skip the animation and report completion within this call.
		if(chipType == CHIPTYPE.BLANK){
			mode = MODE.IDLE;
			transform.localPosition = moveTrg;
			GameMain.Instance.ChipMoveEnd(this);
		}
	}

	//入口に対する出口の情報取得
	public ROUTE RouteGet(ENTER dir)
	{
		ROUTE	buf;
		buf = new ROUTE();
		// pos holds the entry, middle and exit points in world space. It stays all zero for
		// RETURN, and for PIT only pos[1] is set.
		buf.pos = new Vector3[3];
		buf.x = x;
		buf.y = y;
		buf.state = ROUTESTATE.ROUTE;

		switch(chipType){
			case CHIPTYPE.SV:
			switch(dir){
			case ENTER.L:
				buf.state = ROUTESTATE.RETURN;
				break;
			case ENTER.T:
				buf.pos[0] = tT.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tB.position;
				break;
			case ENTER.R:
				buf.state = ROUTESTATE.RETURN;
				break;
			case ENTER.B:
				buf.pos[0] = tB.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tT.position;
				break;
			}
			break;
			case CHIPTYPE.SH:
			switch(dir){
			case ENTER.L:
				buf.pos[0] = tL.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tR.position;
				break;
			case ENTER.T:
				buf.state = ROUTESTATE.RETURN;
				break;
			case ENTER.R:
				buf.pos[0] = tR.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tL.position;
				break;
			case ENTER.B:
				buf.state = ROUTESTATE.RETURN;
				break;
			}
			break;
			case CHIPTYPE.LLT:
			switch(dir){
			case ENTER.L:
				buf.pos[0] = tL.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tT.position;
				break;
			case ENTER.T:
				buf.pos[0] = tT.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tL.position;
				break;
			case ENTER.R:
				buf.state = ROUTESTATE.RETURN;
				break;
			case ENTER.B:
				buf.state = ROUTESTATE.RETURN;
				break;
			}
			break;
			case CHIPTYPE.LRT:
			switch(dir){
			case ENTER.L:
				buf.state = ROUTESTATE.RETURN;
				break;
			case ENTER.T:
				buf.pos[0] = tT.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tR.position;
				break;
			case ENTER.R:
				buf.pos[0] = tR.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tT.position;
				break;
			case ENTER.B:
				buf.state = ROUTESTATE.RETURN;
				break;
			}
			break;
			case CHIPTYPE.LRB:
			switch(dir){
			case ENTER.L:
				buf.state = ROUTESTATE.RETURN;
				break;
			case ENTER.T:
				buf.state = ROUTESTATE.RETURN;
				break;
			case ENTER.R:
				buf.pos[0] = tR.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tB.position;
				break;
			case ENTER.B:
				buf.pos[0] = tB.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tR.position;
				break;
			}
			break;
			case CHIPTYPE.LLB:
			switch(dir){
			case ENTER.L:
				buf.pos[0] = tL.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tB.position;
				break;
			case ENTER.T:
				buf.state = ROUTESTATE.RETURN;
				break;
			case ENTER.R:
				buf.state = ROUTESTATE.RETURN;
				break;
			case ENTER.B:
				buf.pos[0] = tB.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tL.position;
				break;
			}
			break;
			case CHIPTYPE.C:
			switch(dir){
			case ENTER.L:
				buf.pos[0] = tL.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tR.position;
				break;
			case ENTER.T:
				buf.pos[0] = tT.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tB.position;
				break;
			case ENTER.R:
				buf.pos[0] = tR.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tL.position;
				break;
			case ENTER.B:
				buf.pos[0] = tB.position;
				buf.pos[1] = tC.position;
				buf.pos[2] = tT.position;
				break;
			}
			break;
			// L2L holds two separate curves: left to top through tCT, and right to bottom through
			// tCB.
			case CHIPTYPE.L2L:
			switch(dir){
			case ENTER.L:
				buf.pos[0] = tL.position;
				buf.pos[1] = tCT.position;
				buf.pos[2] = tT.position;
				break;
			case ENTER.T:
				buf.pos[0] = tT.position;
				buf.pos[1] = tCT.position;
				buf.pos[2] = tL.position;
				break;
			case ENTER.R:
				buf.pos[0] = tR.position;
				buf.pos[1] = tCB.position;
				buf.pos[2] = tB.position;
				break;
			case ENTER.B:
				buf.pos[0] = tB.position;
				buf.pos[1] = tCB.position;
				buf.pos[2] = tR.position;
				break;
			}
			break;
			// L2R pairs left with bottom through tCB, and top with right through tCT.
			case CHIPTYPE.L2R:
			switch(dir){
			case ENTER.L:
				buf.pos[0] = tL.position;
				buf.pos[1] = tCB.position;
				buf.pos[2] = tB.position;
				break;
			case ENTER.T:
				buf.pos[0] = tT.position;
				buf.pos[1] = tCT.position;
				buf.pos[2] = tR.position;
				break;
			case ENTER.R:
				buf.pos[0] = tR.position;
				buf.pos[1] = tCT.position;
				buf.pos[2] = tT.position;
				break;
			case ENTER.B:
				buf.pos[0] = tB.position;
				buf.pos[1] = tCB.position;
				buf.pos[2] = tL.position;
				break;
			}
			break;
			case CHIPTYPE.ROCK:
			// ROCK returns RETURN for every entry side.
			buf.state = ROUTESTATE.RETURN;
			break;
			case CHIPTYPE.BLANK:
			// A BLANK tile reports PIT, with its center as the only point.
			buf.pos[1] = tC.position;
			buf.state = ROUTESTATE.PIT;
			break;
		}

		return(buf);
	}

}
