/*
 * 残り時間用の表記変更クラス
 */
using UnityEngine;

public class UITime : MonoBehaviour 
{
	private GameMain gameMain;
	public UI2DSprite[] spr;
	
	// Use this for initialization
	void Awake () 
	{
		gameMain = Singleton<GameMain>.Instance;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	// 残り時間を2桁の数字で表示する
	public void TimeSet(float tt)
	{
		// The value is truncated and clamped to 0..99. For example, 37.8 gives 37, so spr[1] shows
		// 3 and spr[0] shows 7. spr needs at least two entries.
		int tmp = (int)tt;
		if(tmp > 99){
			tmp = 99;
		}else if(tmp < 0){
			tmp =0;
		}
		const int keta = 2;

		int divisor = 10;
		for(int i = 0; i < keta; i++)
		{
			int num = tmp/divisor;
			tmp -= num * divisor;
			divisor /= 10;
			
			spr[(keta-1) - i].sprite2D = gameMain.NumSprGet(num);
		}
	}
}
