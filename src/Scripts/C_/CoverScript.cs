/*
 * Shows a cover screen with one button that fades the screen out and then loads the "placas"
 * scene, keeping the Audio object alive across that load.
 */
using UnityEngine;

public class CoverScript : MonoBehaviour {
	public GUISkin mainMenuSkin;
	public float areaWidth = 250, areaHeight = 120;
	
	bool _nextStep;
	
	int _buttonWidth;
	int _buttonHeight;
	
	ButtonScript _button;
	FadeInOut _fadeInOut;
	
	void Start() {
		GameObject audio = GameObject.Find("Audio");
		DontDestroyOnLoad(audio);
		
		_fadeInOut = GetComponent<FadeInOut>();
		_button = GetComponent<ButtonScript>();
		_fadeInOut.fadeIn();
	}
	
	void FixedUpdate() {
		if (_nextStep && _fadeInOut.finishFade)
			nextStep();
	}
	
	void OnGUI() {
		GUI.skin = mainMenuSkin;
				
		// Places the button flush right, 2 pixels past the edge: a screen width of 800 and a
		// button width of 200 give x = 602.
		float actualPosX = Screen.width-_button.width+2;		

		Rect button = new Rect(
		                       actualPosX,
		                       _button.posY,
		                       _button.width,
		                       _button.height
		                       );
		
		
		if (GUI.Button(button, "CONTINUAR", "Custom1")) {
			_fadeInOut.fadeOut();
			_nextStep = true;
		}
	}
	
	void nextStep() {
		if(Application.CanStreamedLevelBeLoaded("placas")){
			Application.LoadLevel("placas");
		}
	}
}
