using UnityEngine;

/// <summary>
/// Shows a score as 8 digit sprites.
/// </summary>
public class Score : MonoBehaviour {
	GameMain gameMain;
	public UI2DSprite[] spr;
	// Use this for initialization

	void Awake(){
		gameMain = Singleton<GameMain>.Instance;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ScoreSet(int n){
		// Values are clamped to 0 to 99999999 so exactly 8 digits fit.
		if (n > 99999999) {
			n = 99999999;
		} else if (n < 0){
			n = 0;
		}

		int keta = 10000000;


		for (int i = 0; i < 8; i++) {
			int r = n/keta;
			n -= r*keta;
			keta /= 10;
			// The most significant digit goes into spr[7]; example: 123 fills spr[2], spr[1] and
			// spr[0] with 1, 2 and 3.
			spr[7-i].sprite2D = gameMain.NumSprGet(r);
		}
	}
}
