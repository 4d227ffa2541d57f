/*
 * Fades in and shows a continue button near the right edge. A click fades out, and FixedUpdate
 * waits for FadeInOut to report the finished fade before activating the shared loader panel.
 */
using UnityEngine;

public class IntroScript : MonoBehaviour {
	public GUISkin _guiSkin;
	private ButtonScript _button;
	private FadeInOut _fadeInOut;
	private bool _nextStep;
	private PlacasScript _placas;

	// Use this for initialization
	void Start () {
		_placas = GameObject.Find("Placas").GetComponent<PlacasScript>();
		_fadeInOut = GetComponent<FadeInOut>();
		_button = GetComponent<ButtonScript>();
		_fadeInOut.fadeIn();
		print("intro start");
	}

	//animacion fadein y fadeout
	void FixedUpdate () {
		if (_nextStep) {
			if (_fadeInOut.finishFade) {
				// Clearing the flag first makes nextStep run once per click.
				_nextStep = false;
				nextStep();
			}
		}
	}

	void OnGUI () {
		GUI.skin = _guiSkin;
		float buttonX = Screen.width - _button.width -15;
		
		if (GUI.Button(new Rect(buttonX,_button.posY,_button.width,_button.height) ,"CONTINUAR","button_cell")){
			_fadeInOut.fadeOut();

			_nextStep = true;

		}
	}

	void nextStep () {
		_placas.loader.active = true;
	}
}
