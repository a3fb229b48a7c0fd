using UnityEngine;

public class ActionButtonBehavior : MonoBehaviour {

	public GUITexture ButtonTexture;
	public float MarginRight;

	// Use this for initialization
	void Start () {
		Rect newRect = ButtonTexture.pixelInset;

		// Pins the button's right edge MarginRight pixels from the screen's right edge, e.g. width
		// 1280, button 100, margin 20 gives x = 1160.
		newRect.x = Screen.width - newRect.width - MarginRight;

		ButtonTexture.pixelInset = newRect;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
