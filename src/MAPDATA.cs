/*
 * Serializable plain-field classes describing one map: its grid arrays, its start, goal and other
 * event entries, and a score record. They hold no logic.
 */
using UnityEngine;

[System.Serializable]
public class EVENTDATA{
	public int type;
	public string name;
	public int dir;
	public int x;
	public int y;
	public int data;
	public int Offflag;
	public int Onflag;
	public int Setflag;
}


[System.Serializable]
public class MAPSCOREDATA{
	public int turn;
	public int star2;
	public int star1;
	public int star0;
}

[System.Serializable]
public class MAPDATA
{
	public int mapSize;
	public int index;
	public string name;
	public int[] mapData;
	public int[] mapDataShuffle;
	public EVENTDATA evStart;
	public EVENTDATA evGoal;
	public EVENTDATA[] eventData;
	public  MAPSCOREDATA  scoreData;
}
