/*
 * Shows the end-of-game screen with the score and hit percentage from a "scoreSave" object, when
 * one exists. If PELVAVIOParameters is ready, it sets the language and the next scene. Otherwise
 * index 0 and "Menu" stay. Continue fades out, and Update loads the next scene once the fade has
 * finished.
 */
using UnityEngine;

public class LoseScript : MonoBehaviour {
	public GUISkin mainMenuSkin;
	
	private bool _nextStep;
	private int _buttonWidth;
	private int _buttonHeight;
	private FadeInOut _fadeInOut;
	private ButtonScript _button;

	public int idioma = 0;
	public int areaWidth = 240;
	public int areaHeight = 60;
	public int textY = 14;
	public int space = 185;
	public int width = 170;
	public Texture2D[] textura;
	string score = "";
	string efec = "";
	
	private GameObject scoreSave;
	private ScoreSaveScript _score;

	public string nextScene = "Menu";

	// Use this for initialization
	void Start () {
		Screen.showCursor = true;
		_fadeInOut = GetComponent<FadeInOut>();
		_button = GetComponent<ButtonScript>();
		if (PELVAVIOParameters.IsReady()) {
			PELVAVIOParameters p = PELVAVIOParameters.GetInstance();
			idioma = (p.Lang == "pt" ? 1 : 0);
			// With a promo the next scene is "form", and the music object survives that load.
			nextScene = (p.HasPromo ? "form" : "Menu");
			if (p.HasPromo) {
				DontDestroyOnLoad(GameObject.Find ("music"));
			}
		}

		guiTexture.texture = textura[idioma];
		scoreSave = GameObject.Find ("scoreSave");
		if (scoreSave != null) {
			print ("existe");
			// Without this object, score and efec stay empty strings and the labels show only
			// their fixed text.
			_score = GameObject.Find ("scoreSave").GetComponent<ScoreSaveScript> ();
		}
		
		guiTexture.color = Color.black;
		_fadeInOut.fadeIn();
	}
	
	// Update is called once per frame
	void Update () {
		if (_nextStep) {
			 if(_fadeInOut.finishFade){
				nextStep();
			}
		}
	}
	
	void OnGUI () {
		
		
		GUI.skin = mainMenuSkin;
		float buttonX = Screen.width - _button.width + 2;
		
		if (GUI.Button (new Rect(buttonX,_button.posY,_button.width,_button.height),"CONTINUAR","Custom1")){
			_fadeInOut.fadeOut();
			_nextStep = true;
			
		}	 
	
		if ((scoreSave != null) && (_score != null)) {
			int efe = 0;
			// Gives a truncated whole percent, for example 7 hits in 9 shots gives 77.77, which
			// becomes 77. Zero shots leaves it at 0 and avoids dividing by zero.
			if (_score.shoots > 0){efe = (int)(((float)_score.hits / (float)_score.shoots) * 100f);}
			score = _score.score.ToString();
			efec = efe.ToString();
		}

		
		// Both labels sit `space` pixels from the right edge, and the second one is areaHeight
		// lower.
		GUI.Label (new Rect(Screen.width - space ,(2 * textY),width,100), score +" PTS",
		           "winlose_score");
		GUI.Label(new Rect(Screen.width - space,(2*textY) + areaHeight  ,width,100),"EFECTIVIDAD\n"+efec+" %",
		          "winlose_score");
	}
	
	void nextStep(){
		Application.LoadLevel (nextScene);
	}
}
