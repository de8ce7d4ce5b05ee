/*
 * Runs the game's ads from one component. Awake computes a letterbox rectangle for a 640x960
 * layout and preloads a Google Mobile Ads interstitial. Start hands this object to the
 * movie-reward utility `au`. Callers use BunnerOn and BunnerOff for the bottom banner, and PopUpOn
 * or PopupOnCnt for full-screen ads, which rotate between the movie reward and the interstitial on
 * each call. Ad events come back through the handler methods into callbacks kept in the `admob`
 * struct, and status text goes to the optional `strOut` label.
 */
using System;
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class AdMan: Singleton<AdMan>
{
#region マネージャ本体

	#region 初期化など

	/// <summary>
	/// Rectangle in 0–1 screen units covering the part that the 640x960 layout fills after
	/// letterboxing; ScaleSizeGet reads its xMax.
	/// </summary>
	private Rect screenRect = new Rect();
	float width = 640;
	float height = 960;

	/// <summary>
	/// Calls counted by PopupOnCnt since the last popup; it is reset to 0 each time one fires.
	/// </summary>
	int popupCnt = 0;

	void Awake()
	{
		ScreenRectSize();
		// Requesting here means an interstitial is already loading before the first PopUpOn.
		AdMabInit(admobPopupError, admobPopupEnd);
	}

	void Start()
	{
		AdfurikunStart();
	}

	void ScreenRectSize()
	{
		// Compares height/width ratios. A 1080x1920 screen gives 1.78 against the target 1.5, so
		// the else branch scales by 640/1080 and gets h = 960/(1920*0.5926) = 0.844, a full-width
		// rect with bars of about 0.078 top and bottom. A 1536x2048 screen (1.33) takes the first
		// branch and gets w = 0.889 with side bars.
		float screenAspect = (float)Screen.height / (float)Screen.width;
		float targetAspect = height / width;
		if(targetAspect > screenAspect){
			float scale = height / Screen.height;
			float w = width / (Screen.width * scale);
			screenRect = new Rect((1f - w) / 2f, 0f, w, 1f);
		}else{
			float scale = width / Screen.width;
			float h = height / (Screen.height * scale);
			screenRect = new Rect(0f, (1f - h) / 2f, 1f, h);
		}
	}

	[SerializeField] UILabel	strOut;

	void BunnerError(){log("admob bunner error!");}

	void BunnerEnd(){
		log("admob bunner end");
	}

	void admobPopupError(string str){log("admob popup error " + str);}

	void admobPopupEnd(string str){
		log("admob popup end " + str);
		}

	#endregion

	#region バナー、ポップアップアド

	[SerializeField]	AdfurikunMovieRewardUtility au;

	#endregion

	#region banner

	private enum BUNNERMODE{
		ADMOB,
		MAX
	}

	BUNNERMODE bunnerMode = BUNNERMODE.ADMOB;

	public void BunnerOn()
	{
		switch(bunnerMode) {
		case BUNNERMODE.ADMOB:
			log("bunner admob on");
			AdMob_BunnerOn(BunnerError, BunnerEnd);
			break;
		default: break;
		}
	}

	private BUNNERMODE BunnerModeGet(){ return bunnerMode;}
	private void BunnerModeNext(){
		int n = (int)bunnerMode+1;
		if(n >= (int)BUNNERMODE.MAX) n = 0;
		bunnerMode = (BUNNERMODE)n;
	}

	public void BunnerOff()
	{
		switch(bunnerMode) {
		case BUNNERMODE.ADMOB:
			AdMob_BunnerOff();
			break;
		default: break;
		}
		// Advancing after hiding picks the network for the next BunnerOn; with ADMOB the only mode
		// before MAX, it wraps back to ADMOB.
		BunnerModeNext();
	}

	#endregion

	#region popup

	private enum POPUPMODE{
		ADFURIKUN,
		ADMOB,
		MAX
	}

	POPUPMODE popupMode = POPUPMODE.ADFURIKUN;

	private POPUPMODE PopupModeGet(){ return popupMode;}
	private void PopupModeNext(){
		int n = (int)popupMode+1;
		if(n >= (int)POPUPMODE.MAX) n = 0;
		popupMode = (POPUPMODE)n;
	}

	#endregion

	#endregion

	#region ここがpopupトリガー部分

	public void PopUpOn()
	{
		switch(popupMode) {
		case POPUPMODE.ADFURIKUN:
			AU_Movie();
			break;
		case POPUPMODE.ADMOB:
			AdMob_InterstitialOn();
			break;
		default: break;
		}
		// Rotation happens on every call, so popups alternate ADFURIKUN, ADMOB, ADFURIKUN, whether
		// or not the chosen ad was actually shown.
		PopupModeNext();
	}

	/// <summary>
	/// Fires on every n-th call. With n = 3 the counter goes 1, 2, 3, and the third call shows a
	/// popup and resets it to 0. An n of 1 or less fires on every call.
	/// </summary>
	public void PopupOnCnt(int n)
	{
		popupCnt++;
		if(n <= popupCnt){
			popupCnt = 0;
			PopUpOn();
		}
	}

	#endregion

	#region ログ

	/// <summary>
	/// Each message replaces the previous label text; with no label assigned, messages are dropped.
	/// </summary>
	void log(string str)
	{
		if(strOut != null){
			strOut.text = str;
		}
	}

	#endregion

#region admob

	#region admob管理変数
	//設定するIDは、admobから発行してもらったもの
	string adUnitId_b = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	string adUnitId_i = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

	/// <summary>
	/// Held by value in the `admob` field, so every member is written through that field and not
	/// through a copy.
	/// </summary>
	public struct ADMOB{
		public GoogleMobileAds.Api.BannerView bannerView;
		public GoogleMobileAds.Api.InterstitialAd interstitial;
		public Action del_bunnerErr;
		public Action del_bunnerEnd;
		public Action<string> del_interErr;
		public Action<string> del_interEnd;
		public bool isError;
	}

	ADMOB admob = new ADMOB();

	/// <summary>
	/// Converts a size in 640x960 layout units to pixels. xMax is 1 when the layout fills the full
	/// width, so the factor is Screen.width/640; 1080 wide gives 1.6875, turning 100 into 168.
	/// Otherwise the factor is Screen.height/960. The result is truncated toward zero.
	/// </summary>
	int ScaleSizeGet(float org)
	{
		float n;
		if(screenRect.xMax == 1.0f){
			n = (float)Screen.width / width;
		}else{
			n = (float)Screen.height / height;
		}
		return (int)(org * n);
	}

	#endregion

	#region アドマブバナー

	public void AdMob_RequestBanner(Action errDel, Action endDel)
	{
		// バナービューを作成する
		admob.bannerView = new BannerView(adUnitId_b, AdSize.SmartBanner, AdPosition.Bottom);

		// 広告リクエストを作成
		AdRequest request = new AdRequest.Builder().Build();
		// バナービューに広告リクエストを読み込ませる
		admob.bannerView.LoadAd(request);

		//リスナー追加

		// called when an ad request failed to load.
		admob.bannerView.OnAdFailedToLoad += this.AdMob_HandleBunnerFail;
		// called when the user returned from the app after an ad click.
		admob.bannerView.OnAdClosed += this.AdMob_HandleBunnerClose;

		// Callbacks are stored only when the banner is created; later AdMob_BunnerOn calls reuse
		// the view and do not store the callbacks they pass.
		admob.del_bunnerErr = errDel;
		admob.del_bunnerEnd = endDel;
	}

	#region :mobilead
	void AdMob_HandleBunnerFail(object sender, AdFailedToLoadEventArgs arg)
	{
		admob.del_bunnerErr();
	}

	void AdMob_HandleBunnerClose(object sender, System.EventArgs arg)
	{
		admob.del_bunnerEnd();
	}
#endregion

	#endregion

	#region アドマブインターステシャル

	//インステシャルだけを動かす
	void AdMob_RequestInterstitial()
	{
		// A new ad object is built for each request; the close handler destroys the old one and
		// then calls back here.
		admob.interstitial = new InterstitialAd(adUnitId_i);
		AdRequest result = new AdRequest.Builder().Build();
		admob.interstitial.OnAdLoaded += this.AdMob_HandleIsLoaded;
		admob.interstitial.OnAdFailedToLoad += this.AdMob_HandleIsFail;
		admob.interstitial.OnAdClosed += this.AdMob_HandleIsClose;
		admob.interstitial.LoadAd(result);
		// Clears the flag that AdMob_HandleIsFail sets, so ShowIs_co treats the new request as
		// usable.
		admob.isError = false;
	}

	/// <summary>
	/// Waits one frame when the ad is loaded and no error is flagged, then shows it unless a load
	/// failure is flagged.
	/// </summary>
	IEnumerator ShowIs_co()
	{
		if(admob.interstitial.IsLoaded() && !admob.isError){
			yield return null;
		}
		if(!admob.isError){	admob.interstitial.Show();}
	}

#region :mobileAd
	void AdMob_HandleIsLoaded(object sender, EventArgs args)
	{
	}

	void AdMob_HandleIsFail(object sender, AdFailedToLoadEventArgs arg)
	{
		// The flag keeps ShowIs_co from showing this ad; no new request is made after a failure.
		admob.isError = true;
		admob.del_interErr(arg.Message);
	}

	void AdMob_HandleIsClose(object sender, EventArgs arg)
	{
		admob.del_interEnd("is end");
		admob.interstitial.Destroy();
		// Requesting again right after closing keeps an interstitial loading for the next popup.
		AdMob_RequestInterstitial();
	}

	#endregion

#endregion

	void AdMob_BunnerOn(Action errDel, Action endDel)
	{
		// The banner is built and loaded on the first call only; later calls just show it again.
		if(admob.bannerView != null){
			admob.bannerView.Show();
		}else{
			AdMob_RequestBanner(errDel, endDel);
		}
	}

	public void AdMob_BunnerOff()
	{
		if(admob.bannerView != null){
			admob.bannerView.Hide();
		}
	}

	public void AdMob_InterstitialOn()
	{
		if(admob.interstitial != null){	admob.interstitial.Show();}
	}

	void AdMobDestroy()
	{
		if(admob.bannerView != null) admob.bannerView.Destroy();
		if(admob.interstitial != null) admob.interstitial.Destroy();
		// Nulling the references makes the next AdMob_BunnerOn build and load a new banner.
		admob.bannerView = null;
		admob.interstitial = null;
	}

	void AdMabInit(Action<string> delErr, Action<string> delEnd)
	{
		// These callbacks receive the interstitial failure message and the closing note "is end".
		admob.del_interErr = delErr;
		admob.del_interEnd = delEnd;

		AdMob_RequestInterstitial();
	}
#endregion

#region アドフリくん

	void AdfurikunStart()
	{
		// Registers this game object with `au` as the receiver of its movie events.
		au.setMovieRewardSrcObject(this.gameObject);
		Debug.LogWarning("アドフリくん　読み込み開始");
	}

	void MovieRewardCallback(System.Collections.ArrayList array)
	{
		// The array is read as three ints: status, movie app id and viewing value. Statuses not
		// listed leave the method without logging.
		int movieStatus = (int)array[0];
		int movieAppId  = (int)array[1];
		int viewing     = (int)array[2];

		switch ((AdfurikunMovieRewardUtility.ADF_MovieStatus)movieStatus) {
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_PREPARED:
			Debug.LogWarning(""+movieAppId+":準備が未完了");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_PLAYABLE:
			Debug.LogWarning(""+movieAppId+":準備完了");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_START:
			Debug.LogWarning(""+movieAppId+":再生開始("+viewing+")");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_FINISH:
			Debug.LogWarning(""+movieAppId+":再生完了");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_FAILED:
			Debug.LogWarning(""+movieAppId+":再生失敗");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_CLOSED:
			Debug.LogWarning(""+movieAppId+":動画を閉じた");
			break;
		default:
			return;
		}

	}

	void AU_Movie()
	{
		Debug.LogWarning("アドフリくん　再生呼び出し");
		//ボタンなどから動画再生を行う
		au.playMovieReward();
	}

#endregion

}
