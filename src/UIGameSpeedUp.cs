using UnityEngine;

public class UIGameSpeedUp : MonoBehaviour {
    [SerializeField]
    UIGame		oya_uiGame;		//	安全な親

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    //-- 押したとき／離した時 --//
    private void OnPress ( bool isDown ) {
        // Forwards both press and release, so the parent sees the button held for as long as the
        // finger stays down.
        oya_uiGame.btnSpeedUpOm( isDown );
    }   //    void OnPress ( bool isDown )
}
