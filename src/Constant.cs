/*
 * Holds the shared enums, structs and delegate type that the game's scripts pass between each
 * other, with no logic of its own. ROUTE carries a rabbit's waypoints across one map chip, plus
 * the chip's grid cell and what happens there. Usa reads pos[1] and pos[2] and swaps pos[0] with
 * pos[2] to turn back. ZUKANINFO feeds the picture-book window, where flag chooses the background
 * and allows the zoom view. The other structs group score, result and ranking values into single
 * records.
 */
using UnityEngine;

/******************************************************/
/* 定数置き場                                         */
/******************************************************/
public enum MODE
{
	INIT,
	TITLE,
	MENU,
	GAMEENDLESS,
	GAMENORMAL,
	MAX
}
public enum CHIPTYPE
{
	SV,
	SH,
	LLT,
	LRT,
	LRB,
	LLB,
	C,
	L2L,
	L2R,
	ROCK,
	BLANK,
	MAX
}
//ENTER
//L 0
//T 1
//R 2
//B 3
//MAP用
public enum ENTER
{
	/// <summary>
	/// Usa's DirSet stores the side opposite its motion here. For example, moving toward +x records
	/// L and moving toward -y records T.
	/// </summary>
	L,
	T,
	R,
	B,
	C
	//逆順不可ENTER計算用
}
public enum BGM
{
	GAME0,
	MENU,
	TITLE,
	ENDING
}
public enum EVENTTYPE
{
	NONE,
	START,
	GOAL,
	ANIMAL,
	ITEM_TIME,
	ITEM_SCORE
}
public enum SE
{
	CLICK,
	CANCEL,
	GET,
	MAPCHIP,
	FALL,
	GAMEOVER,
	TIMEUP,
	STAGECLEAR,
	OP1,
	OP2,
	RESULT,
	ANIMALGET,
	NEXT
}
public enum UIGAMEINIT
{
	NORMAL,
	ENDLESS
}
public enum GAMEMODESEL
{
	NORMAL,
	ENDLESS
}
public enum GAMENORMALNEXT
{
	RETURN_MENU,
	RETRY,
	NEXT,
	TITLE
}
public enum MAPSIZE
{
	/// <summary>
	/// Each value equals its size number, so a cast to int gives 3, 4 or 5 directly.
	/// </summary>
	SIZE3 = 3,
	SIZE4 = 4,
	SIZE5 = 5
}
public enum ITEMTYPE
{
	SCORENORMAL,
	SCOREENDLESS,
	TIME
}

/******************************************************/
/* ウサギが移動する先を示す構造体                     */
/******************************************************/
public enum ROUTESTATE
{
	ROUTE,
	PIT,
	RETURN
}
/// <summary>
/// Usa indexes pos at 0, 1 and 2, so every ROUTE handed to it needs at least three points.
/// </summary>
public struct ROUTE
{
	/// <summary>
	/// Usa walks to pos[1] first and then to pos[2]. It also treats pos[0] as the point it came
	/// from when reversing.
	/// </summary>
	public Vector3[] pos;
	/// <summary>
	/// x and y are grid indices. Usa stores them truncated from floats when the rabbit is placed or
	/// re-parented.
	/// </summary>
	public int x;
	public int y;
	/// <summary>
	/// Usa turns back on RETURN, walks into a pit on PIT, and otherwise keeps walking to pos[1].
	/// </summary>
	public ROUTESTATE state;
}

/******************************************************/
/* スコアの状態を示す構造体                           */
/******************************************************/
public enum SCORENORMALSTATUS
{
	CLOSE,
	OPEN,
	CLEAR
}
public struct SCORENORMAL
{
	public SCORENORMALSTATUS status;
	public int star;
	public int score;
}
public enum SCORE
{
	MAX = 10
}

/******************************************************/
/* 図鑑の情報を示す構造体                             */
/******************************************************/
public struct ZUKANINFO
{
	public Sprite spr;
	public Sprite sprBack;
	public Sprite sprBack_l;
	/// <summary>
	/// When true, UIZukanAnimalWindow shows sprBack_l instead of sprBack and allows the enlarged
	/// view to open.
	/// </summary>
	public bool flag;
	public string name;
	public string info;
}

/******************************************************/
/* 通常ゲーム終了時の動物の情報を示す構造体           */
/******************************************************/
public struct PLAYSEINFO
{
	public string name;
	public Vector3 pos;
	/// <summary>
	/// deley is kept under this name; the struct only groups it with a name and a position.
	/// </summary>
	public float deley;
}

/******************************************************/
/* 通常ゲーム終了時リザルトで使う構造体               */
/******************************************************/
public struct RESULTNORMALDATA
{
	public int stage;
	public int bestScore;
	public bool newRecord;
	public int star;
	public int clearTime;
	public int timeBonus;
	public int moveCnt;
	public int moveBonus;
	public int totalScore;
};

/******************************************************/
/* ランキング用の構造体                               */
/******************************************************/
public struct RANKINGDATA
{
	public int level;
	public int score;
}

/******************************************************/
/* Usapiyoがゴールしないで退散する用                  */
/******************************************************/
internal enum USA_STOP
{
	TOGOAL,
	TORETIRE,
	TORETRY
}

/******************************************************/
/* 汎用delegate                                       */
/******************************************************/
public delegate void delegateStd();
