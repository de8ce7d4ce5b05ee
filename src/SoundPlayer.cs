/*
 * Singleton that plays sound effects and background music loaded from Resources under "snd/".
 * SoundPlayerInit registers clip names and loads each clip. playSE looks up a name, loads the clip
 * again if it is missing, and plays it once through one reused AudioSource child. Background music
 * is a prefab created under this object and kept in pBGM until BGMEnd destroys it. Volumes are
 * stored as master and current pairs, and the setters keep each pair equal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundPlayer : Singleton<SoundPlayer> 
{

	private GameObject soundPlayerObj;           // SE用のオブジェクト.

	private AudioSource audioSource;                // Soundの管理.

	private float volume_master_se;
	private float volume_master_bgm;
	private float volume_current_se;
	private float volume_current_bgm;

	private bool initFlag;


	class AudioClipInfo{
		public string resourceName;
		public string name;
		public AudioClip clip;
		public AudioClipInfo(string resourceName,string name){
			this.resourceName = resourceName;
			this.name = name;
		}
	}

	private Dictionary<string,AudioClipInfo> audioClips = new Dictionary<string,AudioClipInfo>();

	public SoundPlayer()
	{
		initFlag = false;
	}

	/// <summary>
	/// Returns null for a name that was never registered, and loads the clip on first use.
	/// </summary>
	AudioClipInfo InitLoad(string name){
		if (!audioClips.ContainsKey (name)) {
			Debug.Log("?? sound nai."+name);
			return null;
		}
		AudioClipInfo info = audioClips [name];
		if (info.clip == null) {
			info.clip = Resources.Load (info.resourceName) as AudioClip;
		}
		return info;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void SoundPlayerInit(string[] sndName)
	{
		// Dictionary.Add throws on a key that is already present, so registering the same name
		// twice fails. Each clip is loaded from "snd/" plus its name.
		for (int i = 0; i < sndName.Length; i++) {
			audioClips.Add (sndName[i],new AudioClipInfo(sndName[i],sndName[i]));
		}
		for (int i = 0; i < sndName.Length; i++) {
			AudioClipInfo info = audioClips [sndName [i]];
			info.clip = Resources.Load ("snd/"+info.resourceName) as AudioClip;
		}

		initFlag = true;
	}


	public bool InitEnd(){
		return initFlag;
	}

	/// <summary>
	/// SE 再生
	/// </summary>
	public bool playSE(string seName, Vector3 vec)
	{
		if (!audioClips.ContainsKey (seName)) {
			Debug.Log("?? sound nai."+seName);
			return false;
		}
		AudioClipInfo info = audioClips [seName];
		if (info.clip == null) {
			info.clip = Resources.Load ("snd/"+info.resourceName) as AudioClip;
		}

		// All effects share one AudioSource. PlayOneShot lets effects overlap, but each call moves
		// that shared source to vec.
		if (soundPlayerObj == null) {
			soundPlayerObj = new GameObject ("SoundPlayer");
			audioSource = soundPlayerObj.AddComponent<AudioSource> ();
		}

		soundPlayerObj.transform.parent = transform;
		soundPlayerObj.transform.localPosition = vec;
		audioSource.volume = volume_current_se;
		audioSource.PlayOneShot (info.clip);

		return true;	// 戻り値を返す
	}

	public bool playSE(string seName)
	{
		return playSE (seName, Vector3.zero);
	}

	/// <summary>
	/// playSEの遅延版
	/// </summary>
	public void playSE( string seName ,float deley , Vector3 vec ){
		PLAYSEINFO pi = new PLAYSEINFO ();
		pi.name = seName;
		pi.deley = deley;
		pi.pos = vec;
		// The effect plays after deley seconds of scaled time, because WaitForSeconds follows
		// Time.timeScale.
		StartCoroutine ("playse_co", pi);
	}
	IEnumerator playse_co(PLAYSEINFO info){
		yield return new WaitForSeconds (info.deley);
		playSE (info.name, info.pos);
	}




	/// <summary>
	/// SEのボリュームをセット : 0.0f ~ 1.0f
	/// </summary>
	public void ValumeSetSE(float n)
	{
		volume_master_se = n;
		volume_current_se = n;
	}
	/// <summary>
	/// SEのボリュームを取得
	/// </summary>
	public float ValumeGetSE()
	{
		return volume_master_se;
	}

	AudioSource pBGM;

	/// <summary>
	/// BGM 再生
	/// </summary>
	public void BGMPlay(string name)
	{
		// The prefab at "snd/" plus name must carry an AudioSource, which becomes pBGM.
		GameObject so = GameObject.Instantiate( Resources.Load("snd/"+name) as GameObject);
		so.transform.parent = this.transform;
		pBGM = so.GetComponent<AudioSource> ();
		pBGM.volume = volume_current_bgm;
	}


	public void BGMPause(){
		if (pBGM != null) {
			pBGM.Pause ();

		}
	}
	public void BGMResume(){
		if (pBGM != null) {
			pBGM.UnPause ();
		}
	}

	/// <summary>
	/// BGM 終了
	/// </summary>
	public void BGMEnd()
	{
		if (pBGM != null) {
			pBGM.Pause ();
			Destroy ( pBGM.gameObject );
			pBGM = null;
		}
	}

	/// <summary>
	/// BGMのボリュームをセット。
	/// </summary>
	public void ValumeSetBGM(float n)
	{
		volume_master_bgm = n;
		volume_current_bgm = n;
		if (pBGM != null) {
			pBGM.volume = volume_current_bgm;
		}
	}

	/// <summary>
	/// BGMのボリューム取得
	/// </summary>
	public float ValumeGetBGM()
	{
		return volume_master_bgm;
	}

	int bgmFadeCnt;
	System.Action fadeOutEndDel;

	/// <summary>
	/// n counts frames. With n = 3 and volume 0.9, the volume goes 0.9 to 0.6, then 0.3, then 0.
	/// After that the source stops, and BGMEnd destroys it before the callback runs.
	/// </summary>
	public void BGMFadeOut(int n,System.Action _del=null){
		if (pBGM == null) {
			return;
		}
		fadeOutEndDel = _del;

		bgmFadeCnt = n;

		StartCoroutine ("bgmfadeout_co");
	}
	IEnumerator bgmfadeout_co(){
		while (bgmFadeCnt > 0) {
			// Takes an equal share of what is left each frame, so the last step reaches zero.
			pBGM.volume -= (pBGM.volume/bgmFadeCnt);
			bgmFadeCnt--;
			yield return null;
		}
		pBGM.Stop ();
		yield return null;
		BGMEnd ();
		if(fadeOutEndDel != null){
			fadeOutEndDel ();
			fadeOutEndDel = null;
		}
	}


}
