/*
 * Shows the end-of-level screen. It picks a background texture by language and computes a final
 * score and accuracy from the scoreSave object. The continue button starts a fade-out, and the
 * next scene loads once the fade finishes. Scene and language come from PELVAVIOParameters when it
 * is ready; otherwise the defaults apply.
 */
using UnityEngine;

public class WinScript : MonoBehaviour {
	public GUISkin mainMenuSkin;
	public Texture2D[] textura;
	
	private bool _nextStep;
	private int _buttonWidth;
	private int _buttonHeight;

	public int areaWidth = 240;
	public int areaHeight = 60;
	
	public int space = 185;
	public int width = 170;
	
	private string score = "";
	private string efec = "";
	
	public int idioma;
	
	private FadeInOut _fadeInOut;
	private ButtonScript _button;
	
	private int textY = 14;
	
	private ScoreSaveScript _score;
	
	private GameObject scoreSave;
	
	public string nextScene = "Menu";
	
	// Use this for initialization
	void Start () {
		
		Screen.showCursor = true;
		
		_fadeInOut = GetComponent<FadeInOut>();
		_button = GetComponent<ButtonScript>();
		if(PELVAVIOParameters.IsReady()) {
			PELVAVIOParameters parameters = PELVAVIOParameters.GetInstance();
			// idioma indexes textura, so for "pt" the array needs at least two entries.
			idioma = ( parameters.Lang == "pt" ) ? 1 : 0;
			nextScene = parameters.HasPromo ? "form" : "Menu";
			
			if(parameters.HasPromo){
				DontDestroyOnLoad(GameObject.Find("music"));
			}
		}
		guiTexture.texture = textura[idioma];
		
		scoreSave = GameObject.Find("scoreSave");
		if(scoreSave != null){
			_score = GameObject.Find("scoreSave").GetComponent<ScoreSaveScript>();
		}
		
		_fadeInOut.fadeIn();
		
	}
	
	void FixedUpdate () {
		// Polled every physics step so the scene switch waits for the fade to finish; _nextStep is
		// cleared first so the load is requested only once.
		if(_nextStep){
			if(_fadeInOut.finishFade){
				_nextStep = false;
				nextStep();
			}
		}
	}
	
	void OnGUI(){
		GUI.skin = mainMenuSkin;
		
		float _x = (Screen.width - _button.width)+2;
		Rect _buttonRect=new Rect(_x,_button.posY,_button.width,_button.height);
		if(GUI.Button(_buttonRect,"CONTINUAR","Custom1")){
			_fadeInOut.fadeOut();
			_nextStep = true;
		}
		
		if(scoreSave != null && _score != null){
			int efectivity = 0;
			if(_score.shoots>0){
				// Accuracy is a truncated percentage, and each point adds 50 to the score. For
				// example, 7 hits from 9 shots gives 77 percent and adds 3850; with no shots it
				// stays 0.
				efectivity = (int)(((float)_score.hits/(float)_score.shoots)*100);
			}
			
			score = (_score.score+(efectivity*50))+"";
			efec = efectivity + "";
		}
		
		Rect shadowRect=new Rect((Screen.width-space),2*textY,width,100);
		GUI.Label(shadowRect,score+ " PTS","winlose_score");
		
		Rect shadowRect2=new Rect((Screen.width-space),(2*textY)+areaHeight,width,100);
		GUI.Label(shadowRect2,"EFECTIVIDAD\n"+efec+" %","winlose_score");
		
	}
	
	void nextStep(){
		Application.LoadLevel(nextScene);
	}
}
