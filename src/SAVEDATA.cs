/*
 * Serializable save record holding an array of map entries.
 */
using UnityEngine;

[System.Serializable]
public class SAVEDATA{
	public int dmy0;
	public int dmy1;
	public MAPDATA[] maps;
}
