/*
 * Passes drag deltas on this object to UIPlayManual's swipe handling.
 */
using UnityEngine;

public class UIPlayManualDrag : MonoBehaviour {
	
	[SerializeField]	UIPlayManual	uiPlayManual;
	void OnDrag(Vector2 delta){
		uiPlayManual.OnDrag(delta);
	}

}
