/*
 * Draws the pause menu shown while the game is paused. It has four stacked buttons for resume,
 * instructions, sound toggle and quit, or, once quit is chosen, a yes/no confirmation over the
 * quit texture. Labels come from the StartUp object's localization table when that exists;
 * otherwise built-in labels are used with the same layout. exitConfirm picks between the two
 * screens and is also read by HUDScript, so a resume request first only cancels the confirmation.
 */
using UnityEngine;
using System.Collections;

public class MenuInGame : MonoBehaviour {

	private GameObject _menuInGame;
	public float buttonWidth = 280f;
	public float buttonHeight = 74f;
	/// <summary>
	/// The negative spacing makes consecutive buttons overlap vertically by 20 pixels with the
	/// defaults.
	/// </summary>
	public int space = -20;
	private Configuration _config;
	private HUDScript _hud;
	/// <summary>
	/// fix shifts the menu buttons horizontally. The instructions button sets it to 1000 to push
	/// them off screen, and restartFix sets it back to 0.
	/// </summary>
	public int fix;
	
	private PlacasScript _placas;
	
	public int buttonQuitPosY = 120;
	public int quitSpace = 80;
	/// <summary>
	/// When true, the quit confirmation screen replaces the button list.
	/// </summary>
	public bool exitConfirm;
	
	private GUISkin mainMenuSkin;
	private Texture2D _quitTexture;
	
	private Hashtable dictionary;
	
	// Use this for initialization
	void Start () {
		_config = Configuration.instance;
		// Without the StartUp object, dictionary stays null and OnGUI uses the hard-coded labels.
		if(GameObject.Find("StartUp") != null){
			dictionary = GameObject.Find("StartUp").GetComponent<LocalizationScript>().textsDic;
		}
		
		_hud = _config.hudScript;
		_quitTexture = _config.quitTexture;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI(){
		
		if(dictionary != null){
			if(!exitConfirm){
				GUI.skin = _config.menuSkin;
				float _x = ((Screen.width * 0.5f) - (buttonWidth * 0.5f))+fix;
				// The starting y centers a block of four button steps. With the defaults each step
				// is 74 + (-20) = 54, so the block is 216 tall and _y starts 108 above the screen
				// center.
				float _y = (Screen.height / 2) - ((buttonHeight + space) * 4f) * 0.5f;
				Rect _buttonRect=new Rect(_x,_y,buttonWidth,buttonHeight);
				// Each label is looked up by key and cast to string before uppercasing, so every
				// key read here must be present in the table.
				if(GUI.Button(_buttonRect,((string)dictionary["btnContinue"]).ToUpper(),"Custom1")){
					print("boton Play");
					_hud.SendMessage("continuePLaying",SendMessageOptions.DontRequireReceiver);
				}
				
				_y += buttonHeight + space;
				Rect _buttonRect2=new Rect(_x,_y,buttonWidth,buttonHeight);
				if(GUI.Button(_buttonRect2,((string)dictionary["btnHTPlay"]).ToUpper(),"Custom1")){
					print("boton instrucciones");
					// The instructions screen fades in while fix moves the buttons 1000 pixels
					// right, keeping them out of view until restartFix is called.
					gameObject.GetComponent<FadeInOut>().fadeIn();
					fix = 1000;
				}
				
				_y += buttonHeight + space;
				Rect _buttonRect3=new Rect(_x,_y,buttonWidth,buttonHeight);
				if(GUI.Button(_buttonRect3,((string)dictionary["btnSNDOnOff"]).ToUpper(),"Custom1")){
					if(AudioListener.volume >0.0f){
						GameObject.Find("Avatar").SendMessage("volumeSilence",SendMessageOptions.DontRequireReceiver);
					}else{
						GameObject.Find("Avatar").SendMessage("restartVolume",SendMessageOptions.DontRequireReceiver);
					}
				}
				
				_y += buttonHeight + space;
				Rect _buttonRect4=new Rect(_x,_y,buttonWidth,buttonHeight);
				if(GUI.Button(_buttonRect4,((string)dictionary["btnQut"]).ToUpper(),"Custom1")){
					print("boton salir");
					exitConfirm = true;
				}
				
			}else{
				GUI.skin = _config.menuSkin;
				float _x = (Screen.width * 0.5f) - (_quitTexture.width * 0.5f);
				// The dialog is centered, but space shifts it: with the default -20 it sits 10
				// pixels below exact center.
				float _y = (Screen.height / 2) - ((_quitTexture.height + space) * 0.5f);
				Rect _buttonRect=new Rect(_x, _y,_quitTexture.width,_quitTexture.height);
				GUI.Box(_buttonRect, _quitTexture);
				Rect _titleRect=new Rect(_x+25, _y+20,_quitTexture.width-50,80);
				GUI.Label(_titleRect,((string)dictionary["txtQut"]).ToUpper());
				
				// The Yes and No buttons are 113 by 48 each and sit buttonQuitPosY below the
				// dialog top, either side of center with a quitSpace gap. With quitSpace 80, Yes
				// ends 40 pixels left of center and No starts 40 pixels right of it.
				Rect _buttonRectYes=new Rect((Screen.width * 0.5f)-(quitSpace * 0.5f)-113, _y+buttonQuitPosY,113f,48f);
				if(GUI.Button(_buttonRectYes,((string)dictionary["btnYes"]).ToUpper(),"Quit_ingame")){
					// Quitting ends the run through the avatar's own death path. Time is unfrozen
					// first, since pausing set timeScale to 0, and lives are forced to 0 before
					// avatarDies is called.
					Destroy(GameObject.Find("Audio"));
					Time.timeScale = 1;
					_config.avatarScript.currentLifes = 0;
					_config.avatarScript.avatarDies();
				}
				Rect _buttonRectNo=new Rect((Screen.width * 0.5f)+(quitSpace * 0.5f), _y+buttonQuitPosY,113f,48f);
				if(GUI.Button(_buttonRectNo,((string)dictionary["btnNo"]).ToUpper(),"Quit_ingame")){
					exitConfirm = false;
				}
			}
		}else if(!exitConfirm){
			GUI.skin = _config.menuSkin;
			float _x = ((Screen.width * 0.5f) - (buttonWidth * 0.5f))+fix;
			float _y = (Screen.height / 2) - ((buttonHeight + space) * 4f) * 0.5f;
			Rect _buttonRect=new Rect(_x,_y,buttonWidth,buttonHeight);
			if(GUI.Button(_buttonRect,"CONTINUAR","Custom1")){
				print("boton Play");
				_hud.SendMessage("continuePLaying",SendMessageOptions.DontRequireReceiver);
			}
			
			_y += buttonHeight + space;
			Rect _buttonRect2=new Rect(_x,_y,buttonWidth,buttonHeight);
			if(GUI.Button(_buttonRect2,"HOW TO PLAY","Custom1")){
				print("boton instrucciones");
				gameObject.GetComponent<FadeInOut>().fadeIn();
				fix = 1000;
			}
			
			_y += buttonHeight + space;
			Rect _buttonRect3=new Rect(_x,_y,buttonWidth,buttonHeight);
			if(GUI.Button(_buttonRect3,"SONIDO ON/OFF","Custom1")){
				if(AudioListener.volume >0.0f){
					GameObject.Find("Avatar").SendMessage("volumeSilence",SendMessageOptions.DontRequireReceiver);
				}else{
					GameObject.Find("Avatar").SendMessage("restartVolume",SendMessageOptions.DontRequireReceiver);
				}
			}
			
			_y += buttonHeight + space;
			Rect _buttonRect4=new Rect(_x,_y,buttonWidth,buttonHeight);
			if(GUI.Button(_buttonRect4,"SALIR","Custom1")){
				print("boton salir");
				exitConfirm = true;
			}
			
		}else{
			GUI.skin = _config.menuSkin;
			float _x = (Screen.width * 0.5f) - (_quitTexture.width * 0.5f);
			float _y = (Screen.height / 2) - ((_quitTexture.height + space) * 0.5f);
			Rect _buttonRect=new Rect(_x, _y,_quitTexture.width,_quitTexture.height);
			GUI.Box(_buttonRect, _quitTexture);
			Rect _titleRect=new Rect(_x+25, _y+20,_quitTexture.width-50,80);
			GUI.Label(_titleRect,"DESEA SALIR?");
			
			Rect _buttonRectYes=new Rect((Screen.width * 0.5f)-(quitSpace * 0.5f)-113, _y+buttonQuitPosY,113f,48f);
			if(GUI.Button(_buttonRectYes,"YES","Quit_ingame")){
				Destroy(GameObject.Find("Audio"));
				Time.timeScale = 1;
				_config.avatarScript.currentLifes = 0;
				_config.avatarScript.avatarDies();
			}
			Rect _buttonRectNo=new Rect((Screen.width * 0.5f)+(quitSpace * 0.5f), _y+buttonQuitPosY,113f,48f);
			if(GUI.Button(_buttonRectNo,"NO","Quit_ingame")){
				exitConfirm = false;
			}
		}
	}
	
	/// <summary>
	/// Resets fix so the buttons return to their centered position after the instructions button
	/// moved them off screen.
	/// </summary>
	public void restartFix(){
		print("restart fix");
		fix = 0;
	}
}
