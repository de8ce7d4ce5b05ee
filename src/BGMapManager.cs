/*
 * Builds the tiled background of the play field under `childRoot`. MapMake clears the old tiles
 * and lays out a 5x8 grid from mapS, or a 6x9 grid from mapM for SIZE4, cloning `gpMap` once per
 * cell and keeping each tile's SpriteRenderer in sprTbl by row-major index. The start and goal
 * cells get the ROUTE sprite. GoalPut4 later moves them on an existing 6x9 grid, using the cells
 * recorded by MapMake4. WakuPut adds a scaled frame sprite under a given parent.
 */
using UnityEngine;

public class BGMapManager : MonoBehaviour {

	[SerializeField]	GameObject gpMap;
	[SerializeField]	Transform childRoot;
	/// <summary>
	/// Indexed by the SPR values, so its order has to match the enum, from FRAME at 0 to FLOWER at
	/// 5.
	/// </summary>
	[SerializeField]	Sprite[]	spr;

	enum SPR{
		FRAME,
		ROUTE,
		PIT,
		GRASS,
		TREE,
		FLOWER,
	};

	/// <summary>
	/// Row-major [y,x] layout for the 3-wide field: two border rows on top, three PIT rows flanked
	/// by grass columns, then tree and flower/grass rows below.
	/// </summary>
	private SPR[,] mapS = new SPR[,]{
		{SPR.FLOWER,SPR.GRASS, SPR.GRASS, SPR.GRASS,SPR.FLOWER},
		{SPR.TREE,  SPR.TREE,  SPR.TREE,  SPR.TREE,SPR.TREE},
		{SPR.GRASS, SPR.PIT, SPR.PIT, SPR.PIT,SPR.GRASS},
		{SPR.GRASS, SPR.PIT, SPR.PIT, SPR.PIT,SPR.GRASS},
		{SPR.GRASS, SPR.PIT, SPR.PIT, SPR.PIT,SPR.GRASS},
		{SPR.TREE,  SPR.TREE,  SPR.TREE,  SPR.TREE,SPR.TREE},
		{SPR.FLOWER,SPR.GRASS, SPR.GRASS, SPR.GRASS,SPR.FLOWER},
		{SPR.FLOWER,SPR.GRASS, SPR.GRASS, SPR.GRASS,SPR.FLOWER}
	};

	/// <summary>
	/// Same pattern for the 4-wide field, with four PIT rows and one extra bottom row.
	/// </summary>
	private SPR[,] mapM = new SPR[,]{
		{SPR.FLOWER,SPR.GRASS, SPR.GRASS, SPR.GRASS, SPR.GRASS,SPR.FLOWER},
		{SPR.TREE,  SPR.TREE,  SPR.TREE,  SPR.TREE,  SPR.TREE,SPR.TREE},
		{SPR.GRASS, SPR.PIT, SPR.PIT, SPR.PIT, SPR.PIT,SPR.GRASS},
		{SPR.GRASS, SPR.PIT, SPR.PIT, SPR.PIT, SPR.PIT,SPR.GRASS},
		{SPR.GRASS, SPR.PIT, SPR.PIT, SPR.PIT, SPR.PIT,SPR.GRASS},
		{SPR.GRASS, SPR.PIT, SPR.PIT, SPR.PIT, SPR.PIT,SPR.GRASS},
		{SPR.TREE,  SPR.TREE,  SPR.TREE,  SPR.TREE,  SPR.TREE,SPR.TREE},
		{SPR.FLOWER,SPR.GRASS, SPR.GRASS, SPR.GRASS, SPR.GRASS,SPR.FLOWER},
		{SPR.FLOWER,SPR.GRASS, SPR.GRASS, SPR.GRASS, SPR.GRASS,SPR.FLOWER}
	};

	/// <summary>
	/// Base depth of every tile; PIT tiles sit 2 lower and the frame from WakuPut 1 lower.
	/// </summary>
	float z = 5f;

	float ChipW = 0.96f;
	float ChipH = 0.96f;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void	ChildDestroy()
	{
		// Drops the renderer references so sprTbl never points at tiles of an old map.
		if(sprTbl != null){
			for(int i=0;i<sprTbl.Length;i++){
				sprTbl[i] = null;
			}
			sprTbl = null;
		}
		foreach(Transform child in childRoot){
			// Unity destroys these at the end of the frame, so the old children still exist while
			// the new map is built right after.
			Object.Destroy(child.gameObject);
		}
	}

	UnityEngine.SpriteRenderer[] sprTbl;

	public void	MapMake(MAPDATA	mapData)
	{
		ChildDestroy();
		// Any size other than SIZE4 falls through to the 5x8 layout.
		switch((MAPSIZE)mapData.mapSize){
		case MAPSIZE.SIZE3:
		default:			MapMake3(mapData);	break;
		case MAPSIZE.SIZE4:	MapMake4(mapData);	break;
		}
	}

	void MapMake3(MAPDATA	mapData)
	{
		float	PosX = 0;
		float	PosY = 0;
		float	pZ;
		EVENTDATA	start = mapData.evStart;
		EVENTDATA	goal  = mapData.evGoal;

		int SIZE_X = 5;
		int SIZE_Y = 8;
		int sX = 0;
		// The +2 skips the two top border rows, so event row 0 lands on the first PIT row. Start
		// sits in the left grass column and goal in the right one.
		int sY = start.y+2;
		int gX = 4;
		int gY = goal.y+2;

		// Centers the columns: column 0 is at -0.96*5/2 + 0.48 = -1.92, and the top row at
		// 0.96*8/2 - 0.96 = 2.88.
		PosX =  (ChipW * SIZE_X / -2f) + (ChipW / 2f); 
		PosY =  (ChipH * SIZE_Y / 2f)  - (ChipH * 1);
		sprTbl = new UnityEngine.SpriteRenderer[SIZE_Y * SIZE_X];
		for(int y=0;y<SIZE_Y;y++){
			for(int x=0;x<SIZE_X;x++){
				pZ = 0f;
				SPR n;
				if(x == sX && y == sY){
					n = SPR.ROUTE;	//ルート
				}else if(x == gX && y == gY){
					n = SPR.ROUTE;
				}else{
					n = mapS[y,x];
					if(n == SPR.PIT){ pZ = -2f;}
				}
				ChipPut(PosX + ChipW*x, PosY - ChipH*y, pZ, n, y*SIZE_X+x);
			}
		}
	}

	void MapMake4(MAPDATA	mapData)
	{
		float	PosX = 0;
		float	PosY = 0;
		float	pZ;
		EVENTDATA	start = mapData.evStart;
		EVENTDATA	goal  = mapData.evGoal;
		int sX = 0;
		int sY = start.y+2;
		int gX = 5;
		int gY = goal.y+2;

		int SIZE_X = 6;
		int SIZE_Y = 9;
		// Only this 6x9 builder records the start and goal cells, which GoalPut4 needs to restore
		// them.
		lastSX = sX;
		lastSY = sY;
		lastGX = gX;
		lastGY = gY;

		PosX =  (ChipW * SIZE_X / -2f) + (ChipW / 2f); 
		// For 6x9, column 0 is at -2.88 + 0.48 = -2.4 and the top row at 0.96*8/2 - 0.48 = 3.36.
		PosY =  (ChipH * (SIZE_Y-1) / 2f)  - (ChipH / 2f);
		sprTbl = new UnityEngine.SpriteRenderer[SIZE_Y * SIZE_X];
		for(int y=0;y<SIZE_Y;y++){
			for(int x=0;x<SIZE_X;x++){
				pZ = 0f;
				SPR n;
				if(x == sX && y == sY){
					n = SPR.ROUTE;	//ルート
				}else if(x == gX && y == gY){
					n = SPR.ROUTE;
				}else{
					n = mapM[y,x];
					if(n == SPR.PIT){ pZ = -2f;}
				}
				ChipPut(PosX + ChipW*x, PosY - ChipH*y, pZ, n, y*SIZE_X+x);
			}
		}
	}

	void ChipPut(float x, float y, float zp, SPR sno, int index)
	{
		//生成
		GameObject pObj;
		pObj = Object.Instantiate(gpMap);
		pObj.transform.parent = childRoot;
		pObj.transform.localScale = Vector3.one;
		pObj.transform.localPosition = new Vector3(x,y,z+zp);
		pObj.SetActive(true);

		UnityEngine.SpriteRenderer script;
		script = pObj.GetComponent<UnityEngine.SpriteRenderer>();
		script.sprite = spr[(int)sno];
		// Index is y*width+x, matching the lookups in GoalPut4.
		sprTbl[index] = script;
	}

	int lastSX,lastSY,lastGX,lastGY;

	/// <summary>
	/// Needs a prior MapMake4 for the current map, since it indexes sprTbl with width 6 and the
	/// last recorded start and goal cells.
	/// </summary>
	public void	GoalPut4(MAPDATA	mapData)
	{
		EVENTDATA	start = mapData.evStart;
		EVENTDATA	goal  = mapData.evGoal;
		int size = 6;
		// Restores the old start and goal cells to their own mapM sprites.
		sprTbl[lastSY * size + lastSX].sprite = spr[(int)mapM[lastSY,lastSX]];
		sprTbl[lastGY * size + lastGX].sprite = spr[(int)mapM[lastGY,lastGX]];
		lastSX = 0;
		lastSY = start.y+2;
		lastGX = 5;
		lastGY = goal.y+2;
		sprTbl[lastSY * size + lastSX].sprite = spr[(int)SPR.ROUTE];
		sprTbl[lastGY * size + lastGX].sprite = spr[(int)SPR.ROUTE];
	}

	public void	WakuPut(Transform oya, int n)
	{
		GameObject pObj;
		pObj = Object.Instantiate(gpMap);
		// Scale grows with n; n = 3 gives (288+4)/16 = 18.25.
		float s = (96f*n+4f)/16f;
		pObj.transform.parent = oya;
		pObj.transform.localScale = new Vector3(s, s, 1);
		pObj.transform.localPosition = new Vector3(0,0,z-1);
		pObj.SetActive(true);

		UnityEngine.SpriteRenderer script;
		script = pObj.GetComponent<UnityEngine.SpriteRenderer>();
		script.sprite = spr[(int)SPR.FRAME];
	}

}
