using UnityEngine;

/// <summary>
/// Settings screen: SE and BGM switches turned by UIConfigThum drags, a data reset button and a
/// return button that hands control back to the menu.
/// </summary>
public class UIMenuConfig : MonoBehaviour {

	public enum CONFIGSW{
		SE,
		BGM
	}

	[SerializeField]	UIMenu		oya;
	[SerializeField]	TweenAlpha	pTa;
	[SerializeField]	UILabel[]	labelSw;
	[SerializeField]	GameObject	gpDataReset;

	enum MODE{
		IN,
		IDLE,
		OUT,
		END
	}
	MODE	mode;

	// Use this for initialization
	void Start () {
		SwShow(CONFIGSW.SE, Singleton<SoundPlayer>.Instance.ValumeGetSE() > 0f);
		SwShow(CONFIGSW.BGM, Singleton<SoundPlayer>.Instance.ValumeGetBGM() > 0f);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void eventTweenEnd(){
		switch(mode){
		case MODE.IN:
			mode=MODE.IDLE;
			break;
		case MODE.OUT:
			oya.ConfigEnd();
			Destroy(gameObject);
			break;
		}
	}

	/// <summary>
	/// A drag that UIConfigThum reads as L turns the sound on, one read as R turns it off.
	/// </summary>
	public void eventSw(CONFIGSW sw, ENTER dir){
		bool on = (dir == ENTER.L);
		float vol = on ? 1f : 0f;
		if(sw == CONFIGSW.SE){
			Singleton<SoundPlayer>.Instance.ValumeSetSE(vol);
		}else{
			Singleton<SoundPlayer>.Instance.ValumeSetBGM(vol);
		}
		SwShow(sw, on);
		Singleton<GameMain>.Instance.DataSave();
	}

	void SwShow(CONFIGSW sw, bool on){
		labelSw[(int)sw].text = on ? "ON" : "OFF";
	}

	public void eventPress(){
		if(mode != MODE.IDLE){
			return;
		}
		Singleton<GameMain>.Instance.SEPlay(SE.CANCEL);
		mode = MODE.OUT;
		pTa.PlayReverse();
	}

	public void eventDataReset(){
		if(mode != MODE.IDLE){
			return;
		}
		Singleton<GameMain>.Instance.SEPlay(SE.CLICK);
		GameObject op=Instantiate(gpDataReset);
		Singleton<UIManager>.Instance.OyaSet(op);
		op.SetActive(true);
	}
}
