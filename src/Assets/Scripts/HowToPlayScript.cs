/*
 * Shows the how-to-play panel in the language set by the shared PlacasScript, fades it in and
 * waits for the continue button. A click starts a fade-out and sets a flag, and FixedUpdate polls
 * FadeInOut until the fade has finished before switching to the promo or loader panel.
 */
using UnityEngine;

public
	class HowToPlayScript : MonoBehaviour {
		private PlacasScript _placas;
		public GUISkin mainMenuSkin;

		private bool _nextStep;
		private int _buttonWidth;
		private int _buttonHeight;
		private FadeInOut _fadeInOut;
		private ButtonScript _button;

		private int _idioma;
	
		public float areaWidth = 240;
		public float areaHeight = 246.1882f;
		public int x = 300;
		public int y = 170;
		public int ancho = 168;
		public int alto = 45;

		void Start () {
			_placas = GameObject.Find("Placas").GetComponent<PlacasScript>();
			// Keeps the Placas object across scene loads, so its panels and settings persist.
			DontDestroyOnLoad (GameObject.Find ("Placas"));
			_idioma = _placas.idioma;
			// The texture index is the language from PlacasScript, for example "pt" gives 1 and
			// anything else gives 0.
			guiTexture.texture = _placas.textureHTP [_idioma];
			_fadeInOut = GetComponent<FadeInOut> ();
			_button = GetComponent<ButtonScript> ();
			_fadeInOut.fadeIn ();
		}

		void FixedUpdate () {
			if (_nextStep) {
				if (_fadeInOut.finishFade) {
					_nextStep = false;
					nextStep ();
				}
			}
		}

		void OnGUI () {

			GUI.skin = mainMenuSkin;
			// Right-aligns the button, for example a 168-wide button on an 800-wide screen starts
			// at x 632.
			float buttonX = Screen.width - _button.width;
		
			if (GUI.Button (new Rect (buttonX, _button.posY, _button.width, _button.height), "CONTINUAR", "Custom1")) {
				_fadeInOut.fadeOut ();
				_nextStep = true;
			}
		}

	/// <summary>
	/// HowToPlay is switched off in both branches, and havePromo picks which panel comes next.
	/// </summary>
	void nextStep () {
		if (_placas.havePromo) {
			_placas.howToPlay.active = false;
			_placas.promo.active = true;
		} else {
			_placas.howToPlay.active = false;
			_placas.loader.active = true;
		}
	}
	}
