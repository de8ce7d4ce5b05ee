/*
 * OPENING!!!!!!!
 */
using UnityEngine;

/// <summary>
/// Logo sequence split between Update and eventTweenEnd. It waits for the splash screen to end,
/// fades in, holds for 2.5 seconds, fades out, then tells GameMain and destroys itself.
/// </summary>
public class UITitleLogo : MonoBehaviour 
{
	[SerializeField]private TweenAlpha tweenAlpha;

	enum Mode{
		InitializeFadeIn,
		FadeIn,
		FadeInWait,
		DisplayInit,
		Display,
		FadeOut,
		FadeOutWait,
	}
	
	private Mode mode;
	private float wait;
	
	// Use this for initialization
	void Start () 
	{
		mode = Mode.InitializeFadeIn;
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch (mode) {
		case Mode.InitializeFadeIn:
			if (!Application.isShowingSplashScreen) {
				mode = Mode.FadeIn;
			}
			break;
		case Mode.FadeIn:
			tweenAlpha.PlayForward ();
			// Moving to a wait state at once means PlayForward runs only once. The next step then
			// comes from eventTweenEnd, not from Update.
			mode = Mode.FadeInWait;
			break;
		case Mode.DisplayInit:
			wait = 2.5f;	//待つ時間
			mode = Mode.Display;
			break;
		case Mode.Display:
			wait -= Time.deltaTime;
			// Counts down with Time.deltaTime, so at a steady 60 frames per second the logo stays
			// for about 150 frames.
			if (wait <= 0) {
				mode = Mode.FadeOut;
			}
			break;
		case Mode.FadeOut:
			tweenAlpha.PlayReverse ();
			mode = Mode.FadeOutWait;
			break;
		}
	}
	public void eventTweenEnd (){
		switch (mode) {
		case Mode.FadeInWait:
			mode = Mode.DisplayInit;
			break;
			
		case Mode.FadeOutWait:
			Singleton<GameMain>.Instance.LogoEnd();
			Destroy(gameObject);
			break;
		}	
	}
}
