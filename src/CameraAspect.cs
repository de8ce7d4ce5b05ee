/*
 * Fits an orthographic camera to a fixed design size and letterboxes the rest of the screen.
 * CameraSize picks one of three preset width and height pairs, then SizeSet works out the
 * orthographic size and a centred viewport rect.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour {

	private Camera cam;

	private float width = 640f;
	private float height = 1136f;

	/// <summary>
	/// Rows are indexed by SIZE (S, M, L). Column 0 is the width and column 1 is the height.
	/// </summary>
	private float[,] size = new float[3,2] {
		{420f,745.5f},
		{512f,908.8f},
		{640f,960f}
	};

	private float pixelPerUnit = 100f;



	// Use this for initialization
	void Awake () {

	}

	void SizeSet(){

		float screenAspect = (float)Screen.height / (float)Screen.width;		// 小さい値
		float windowAspect = height / width;

		cam = GetComponent<Camera> ();
		// This is half the design height in world units, so a height of 1136 at 100 pixels per
		// unit gives 5.68.
		cam.orthographicSize = height/2 / pixelPerUnit;									// Yサイズを画面と合わせる

		if (windowAspect > screenAspect)												// Xが短い
		{
			float px = height / Screen.height;											// 引き伸ばし値
			float sx = width / (Screen.width * px);										// 比較用
			cam.rect = new Rect( (1-sx)/2, 0, sx, 1);									// 余白区間
		} else {
			// Yが短い
			float px = width / Screen.width;											// 引き伸ばし値
			float sy = height / (Screen.height * px);									// 比較用
			cam.rect = new Rect( 0,(1-sy)/2, 1, sy );									// 余白区間
		}

	}

	public enum SIZE{
		S,
		M,
		L,
	}
	public void CameraSize(SIZE s){

		width  = size [(int)s, 0];
		height = size [(int)s, 1];
		SizeSet ();
	}
}
