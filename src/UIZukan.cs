/*
 * 動物図鑑のコントロール
 */
using UnityEngine;

/// <summary>
/// Animal encyclopedia screen. ZukanInit fills ten pictures and backgrounds from GameMain. The mode
/// field chooses between the list window, the single-animal window, page slides and the zoom
/// window, so each input acts only in its matching state.
/// </summary>
public class UIZukan : MonoBehaviour 
{
	[SerializeField]private UIMenu OyaMenu;
	[SerializeField]private UI2DSprite[] spr;		//10匹分の写真
	[SerializeField]private UI2DSprite[] sprBack;	//10匹分の背景
	[SerializeField]private TweenAlpha pTa;
	
	[SerializeField]UIZukanWind uiZukanWind;					//図鑑用画面
	[SerializeField]UIZukanAnimalWindow uiZukanAnimalWind;		//個別動物の画面
	[SerializeField]private UILabel labelPar;					//点数表示パーの文字表示
	[SerializeField]private TweenPosition pTp;		
	
	
	enum MODE{
		IN,
		IDLE,
		ANIMALWIND,
		WINDCHANGE,		//動物図鑑、一つの動物図鑑切り替え用
		ANIMALPAGECHANGE,
		ZOOMWIND,		//ズーム表示
		OUT,
		END
	}
	/// <summary>
	/// After WINDCHANGE, the next state is set by whichever window reports the end of its entry:
	/// the list returns to IDLE, and the animal window to ANIMALWIND.
	/// </summary>
	MODE mode;

	public void ZukanInit () {
		//図鑑のデータをセットしよう
		for (int i = 0; i < 10; i++) {
			// Entries 0 to 9 are read, so spr and sprBack each need at least ten elements.
			ZUKANINFO inf = Singleton<GameMain>.Instance.AnimalZukanInfo (i);
			spr [i].sprite2D = inf.spr;
			sprBack [i].sprite2D = inf.sprBack;
		}
		uiZukanWind.UIZukanWindIn();
		//Parを書き込む
		labelPar.text = Singleton<GameMain>.Instance.ZukanParGet();
	}

	public void eventTweenEnd (){
		switch (mode) {
		case MODE.IN:
			mode = MODE.IDLE;
			break;
		case MODE.OUT:
			// Tells the menu to come back before this object is destroyed.
			OyaMenu.ReturnMenu();
			mode = MODE.END;
			Destroy(gameObject);
			break;
		}	
	}

	public void eventReturn(){
		switch (mode) {
		case MODE.IDLE:
			Singleton<GameMain>.Instance.SEPlay (SE.CANCEL);
			uiZukanWind.UIZukanWindOut();
			mode = MODE.OUT;
			pTa.PlayReverse ();
			pTp.PlayReverse ();
			break;
		case MODE.ANIMALWIND:	//リターンが押されたのでもとに戻そう
			Singleton<GameMain>.Instance.SEPlay (SE.CANCEL);
			uiZukanWind.UIZukanWindIn();
			uiZukanAnimalWind.UIZukanAnimalWindowOUT();
			// Input stays blocked until the list window reports through eventWindZukanInEnd, which
			// returns the mode to IDLE.
			mode = MODE.WINDCHANGE;
			break;
		}
	}
	//図鑑画面に戻りました
	public void eventWindZukanInEnd(){
		if (mode == MODE.WINDCHANGE) {
			mode = MODE.IDLE;
		}
	}
	//個別動物ウィンドは画面切り替えが終わった
	public void eventWindAnimalInEnd(){
		if (mode == MODE.WINDCHANGE) {
			mode = MODE.ANIMALWIND;
		}
	}
	private void ZukanSelect(int no){
		//処理タイミング有効？
		if (mode != MODE.IDLE) {	
			return;
		}
		Singleton<GameMain>.Instance.SEPlay (SE.CLICK);
		// WINDCHANGE is set before the windows start moving, so other animal buttons and Return
		// are ignored until eventWindAnimalInEnd sets ANIMALWIND.
		mode = MODE.WINDCHANGE;
		//画面切り替え
		uiZukanWind.UIZukanWindOut ();
		//該当図鑑オープン
		uiZukanAnimalWind.UIZukanAnimalWindowIN (no);
	}
	//動物が選択された
	public void eventAnimal0(){
		ZukanSelect (0);
	}
	public void eventAnimal1(){
		ZukanSelect (1);
	}
	public void eventAnimal2(){
		ZukanSelect (2);
	}
	public void eventAnimal3(){
		ZukanSelect (3);
	}
	public void eventAnimal4(){
		ZukanSelect (4);
	}
	public void eventAnimal5(){
		ZukanSelect (5);
	}
	public void eventAnimal6(){
		ZukanSelect (6);
	}
	public void eventAnimal7(){
		ZukanSelect (7);
	}
	public void eventAnimal8(){
		ZukanSelect (8);
	}
	public void eventAnimal9(){
		ZukanSelect (9);
	}

//個別の動物ページめくりスライドの制御
	public void AnimalPageChangeStart(){
		// Only the single-animal view enters the page-change state. In any other mode the call
		// leaves the mode as it is.
		if (mode == MODE.ANIMALWIND) {
			mode = MODE.ANIMALPAGECHANGE;
		}
	}
	public void AnimalPageChangeEnd(){
		if (mode == MODE.ANIMALPAGECHANGE) {
			mode = MODE.ANIMALWIND;
		}
	}
	//ページめくりのドラッグを個別動物ウィンドに渡す
	public void OnDrag(Vector2 delta){
		// Forwarded in every mode, without checking the current state.
		uiZukanAnimalWind.OnDrag (delta);
	}
	//ズームウィンドの制御
	public bool ZoomWindowInit(int pageNo,System.Action del){
		// Returns false unless the single-animal view is showing, so the caller can tell whether
		// the request reached the menu. ZoomWindowEnd later returns the mode to ANIMALWIND.
		if (mode == MODE.ANIMALWIND) {
			mode = MODE.ZOOMWIND;
			OyaMenu.ZukanZoomWind(pageNo,del);
			return true;
		}
		return false;
	}
	public void ZoomWindowEnd(){
		if (mode == MODE.ZOOMWIND) {
			mode = MODE.ANIMALWIND;
		}
	}
}
