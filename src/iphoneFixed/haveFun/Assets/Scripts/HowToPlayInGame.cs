/*
 * Shows a how-to-play image chosen by the language index read from the Placas object, with a
 * continue button at the screen's right edge. Pressing it starts a fade-out and sets a flag.
 * Update polls the fade and calls restartFix on MenuInGame once the fade reports it has finished.
 */
using UnityEngine;

public class HowToPlayInGame : MonoBehaviour {
	public GUISkin mainMenuSkin;

	public float areaWidth = 240;
	public float areaHeight = 246.1882f;
	public int x = 300;
	public int y = 170;
	public int ancho = 168;
	public int alto = 45;
	
	public bool _nextStep;
	private int _buttonWidth;
	private int _buttonHeight;
	
	private FadeInOut _fadeInOut;
	private ButtonScript _button;
	
	private GameObject _placasObject;
	private PlacasScript _placas;
	private int idioma;
	
	void Start () {
		_placasObject = GameObject.Find("Placas");
		if(_placasObject != null){
			_placas = _placasObject.GetComponent<PlacasScript>();
			idioma = _placas.idioma;
			print(idioma+" idioma");
			// The language index must fall within textureHTP's bounds.
			guiTexture.texture = _placas.textureHTP[idioma];
		}else{
			print("no hay placas");
		}
		_fadeInOut = GetComponent<FadeInOut>();
		_button = GetComponent<ButtonScript>();
		// Starts the image at the fade component's current color so it matches the fade state from
		// the first frame.
		guiTexture.color = _fadeInOut._color;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(_nextStep){
			if(_fadeInOut.finishFade){
				// The flag is cleared before nextStep so restartFix runs only once per press.
				_nextStep = false;
				nextStep();
			}
		}
	}
	
	void OnGUI(){
		GUI.skin = mainMenuSkin;
		// Puts the button flush right, pushed 2 pixels past the screen edge.
		float _x = (Screen.width - _button.width)+2;
		Rect _buttonRect=new Rect(_x,_button.posY,_button.width,_button.height);
		if(GUI.Button(_buttonRect,"CONTINUAR","Custom1")){
			_fadeInOut.fadeOut();
			_nextStep = true;
		}
	}
	
	void nextStep(){
		gameObject.GetComponent<MenuInGame>().restartFix();
	}
	
	private void selectLanguaje() {
		if(PELVAVIOParameters.IsReady()) {
			PELVAVIOParameters parameters = PELVAVIOParameters.GetInstance();
			// Maps language "pt" to index 1 and any other language to 0.
			idioma = ( parameters.Lang == "pt" ) ? 1 : 0;
		}
	}

}
