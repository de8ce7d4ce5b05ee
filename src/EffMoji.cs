/*
 * Shows a number as a row of digit sprites that removes itself 1.3 seconds after SetScore.
 */
using UnityEngine;

public class EffMoji : MonoBehaviour {

	[SerializeField]	Transform				pTrPos;
	[SerializeField]	UnityEngine.SpriteRenderer[]		spr;
	[SerializeField]	UnityEngine.Sprite[]				num;
	public float	lifeTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		lifeTime -= Time.deltaTime;
		if(lifeTime <= 0){
			GameObject.Destroy(this.gameObject);
		}
	}

	public void	SetScore(int _n)
	{
		lifeTime = 1.3f;
		int keta = 9;
		int[]	suuji = new int[keta];
		int n,i;


		// Splits the value into nine decimal digits, with suuji[0] as the ones digit; values must
		// stay below 1,000,000,000 so each digit indexes num. For example, 305 gives 5,0,3,0,… and
		// ketaStart becomes 3, so spr[0..2] show and the rest hide.
		int zan = 100000000;
		for(i=0;i<keta;i++){
			n = _n/zan;
			suuji[keta-1-i] = n;
			_n = _n - (n * zan);
			zan /= 10;
		}
		int ketaStart = -1;
		for(i=0;i<keta;i++){
			if(suuji[keta-1-i] > 0){
				ketaStart = keta-i;
				break;
			}
		}
		for(i=0;i<keta;i++){
			spr[i].sprite = num[suuji[i]];
			if(i < ketaStart){
				spr[i].gameObject.SetActive(true);
			}else{
				spr[i].gameObject.SetActive(false);
			}
		}
		// Shifts the row by half its width; 3 digits give 24*0.01 = 0.24. A value of 0 leaves
		// ketaStart at -1, which hides every digit and gives -0.08.
		pTrPos.localPosition = new Vector3(ketaStart*16/2*0.01f, 0, 0);
	}

}
