using UnityEngine;

/// <summary>
/// Turns a horizontal drag into a left or right config event for its switch.
/// </summary>
public class UIConfigThum : MonoBehaviour {
	[SerializeField]
	private UIMenuConfig uiConfig;

	public UIMenuConfig.CONFIGSW sw;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnDrag(Vector2 delta){
		// Atan2 takes x then y, so 0 means straight up and PI/2 means straight right.
		float r = Mathf.Atan2 (delta.x, delta.y);
		// Only angles between 67.5 and 112.5 degrees on either side count; other drags are
		// ignored.
		if (r > Mathf.PI * 0.375f && r < Mathf.PI / 1.6f) {
			// 左
			uiConfig.eventSw (sw, ENTER.L);
		} else if ( r < -(Mathf.PI * 0.375f) && r > -(Mathf.PI/1.6f)) {
			// 右
			uiConfig.eventSw (sw, ENTER.R);
		}
	}
}
