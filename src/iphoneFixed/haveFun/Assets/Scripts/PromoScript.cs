/*
 * Shows a promo image chosen by the Placas language index, keeps Placas alive across scene loads
 * and fades in. The continue button starts a fade-out. FixedUpdate waits for finishFade, then
 * hides the promo object and activates the loader.
 */
using UnityEngine;

public class PromoScript : MonoBehaviour {
	private PlacasScript _placas;
	public GUISkin mainMenuSkin;
	private bool _nextStep;
	private int _buttonWidth;
	private int _buttonHeight;

	public float areaWidth = 240;
	public float areaHeight = 246.1882f;
	public int x = 300;
	public int y = 170;
	public int ancho = 168;
	public int alto = 45;

	private FadeInOut _fadeInOut;
	private ButtonScript _button;

	private int _idioma;

	// Use this for initialization
	void Start () {
		_placas = GameObject.Find("Placas").GetComponent<PlacasScript>();
		// Placas must survive scene loads because it holds the promo and loader objects.
		DontDestroyOnLoad(GameObject.Find("Placas"));
		_idioma = _placas.idioma;
		guiTexture.texture = _placas.texturePromo[_idioma];
		_fadeInOut = GetComponent<FadeInOut>();
		_button = GetComponent<ButtonScript>();
		_fadeInOut.fadeIn();
	}
	
	void FixedUpdate () {
		if(_nextStep){
			if(_fadeInOut.finishFade){
				// The flag is reset first so the promo-to-loader swap happens only once.
				_nextStep = false;
				nextStep();
			}
		}
	}
	
	void OnGUI(){
		GUI.skin = mainMenuSkin;
		
		float _x = (Screen.width - _button.width);
		Rect _buttonRect=new Rect(_x,_button.posY,_button.width,_button.height);
		if(GUI.Button(_buttonRect,"CONTINUAR","Custom1")){
			_fadeInOut.fadeOut();
			_nextStep = true;
		}
	}
	
	void nextStep(){
		_placas.promo.active = false;
		_placas.loader.active = true;
	}
}
