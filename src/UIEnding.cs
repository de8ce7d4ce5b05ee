/*
 * Ending screen moved along by tween-end events. The event in WOUT shows the images and an opening
 * burst of 25 sparkles. The event in WIN starts IDLE with a 50-second timer. While idle, Update
 * spawns fireworks and sparkles until the timer runs out or the button sets it to zero. It then
 * calls the delegate once and switches to OUT.
 */
using UnityEngine;

public class UIEnding : MonoBehaviour {

	enum MODE{
		WOUT,
		WIN,
		IDLE,
		OUT,
		END,
	}

	[SerializeField]
	TweenAlpha pTa;

	[SerializeField]
	GameObject gpHanabi;

	[SerializeField]
	GameObject gpKamiFubuki;

	[SerializeField]
	Transform[] pos;

	[SerializeField]
	GameObject gpImgBack;

	[SerializeField]
	GameObject gpImgUsa;

	[SerializeField]
	GameObject gpImgNinjin;

	[SerializeField]
	GameObject gpEffKira;

	MODE mode;

	float lifeTime;

	delegateStd del;

	int hanabiCnt;
	float hanabiWait;
	float kiraWait;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		switch (mode) {
		case MODE.IDLE:
			Hanabi ();
			Kira ();

			// 一定時間立つと次へ行く
			lifeTime -= Time.deltaTime;
			if (lifeTime <= 0) {
				mode = MODE.OUT;
				del ();
			}
			break;
		}

	}

	public void eventTweenEnd(){
		switch (mode) {
		case MODE.WOUT:
			mode = MODE.WIN;
			gpImgBack.SetActive (true);
			gpImgUsa.SetActive (true);
			gpImgNinjin.SetActive (true);

			kirasaishyo ();
			break;

		case MODE.WIN:
			mode = MODE.IDLE;
			lifeTime = 50;
			break;
		}

	}

	public void DelSet(delegateStd _del){
		del = _del;
	}

	public void eventBtn(){// ボタンイベント
		lifeTime = 0;
	}

	void Hanabi(){
		hanabiWait -= Time.deltaTime;
		if (hanabiWait <= 0) {
			hanabiWait = 0.7f;
			// One firework every 0.7 seconds, at pos[0] through pos[5]. After the sixth, the count
			// moves to 7 and no more spawn.
			if (hanabiCnt < 6) {
				GameObject obj = Instantiate (gpHanabi);
				obj.transform.parent = pos [hanabiCnt++];
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				obj.SetActive (true);
			} else if (hanabiCnt == 6) {
				hanabiCnt++;
			}
		}
	}

	void kirasaishyo(){
		for (int i = 0; i < 25; i++) {
			_kira ();
		}
	}

	void Kira(){
		kiraWait -= Time.deltaTime;

		if (kiraWait <= 0) {
			kiraWait = 0.4f;
			// Random.value lies in [0, 1], so n is 3 to 14, and 15 only when the value is exactly
			// 1.
			int n = 3 + (int)(12 * Random.value);
			for (int i = 0; i < n; i++) {
				_kira ();
			}
		}

	}

	void _kira(){
		GameObject obj = Instantiate(gpEffKira);
		obj.transform.parent = transform;

		// A random offset of up to 240 units sideways and 250 units up or down around this object.
		Vector3 vec = new Vector3 (-240 + 480 * Random.value, -250 + 500 * Random.value, 0);

		obj.transform.localPosition = vec;
		obj.transform.localScale = Vector3.one;
		obj.SetActive (true);


	}

}
