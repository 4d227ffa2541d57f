/*
 * Draws the in-game heads-up display on each GUI pass: ammo icons, the life counter, the pause and
 * sound buttons, the current weapon icon and the score panel. All of it is read from the avatar
 * and the shared configuration. It also owns pausing and resuming: pauseGame freezes time and
 * shows the in-game menu, and continuePLaying undoes that, or, if a quit confirmation is open in
 * the menu, only closes it. The input and menu scripts reach these two methods by message.
 */
using UnityEngine;

public class HUDScript : MonoBehaviour {

	private AvatarScript _avatarScript;
	private Configuration _config;
	private MenuInGame _menuScript;
	
	private GUISkin _guiSkin;
	public GUISkin mainMenuSkin;
	
	// Panel a mostrar la puntuacion
	public int scoreWidth = 130;
	public int scoreWidth2 = 130;
	public int scoreHeight = 40;
	public int space = 2;
	/// <summary>
	/// livesSpace is both the margin for the lives icon and the padding around the score panel.
	/// </summary>
	public int livesSpace = 10;

	private ScoreSaveScript _score;

	void Start () {
		_config = Configuration.instance;
		_avatarScript = _config.avatarScript;
		_score = _config.scoreGlobal;
		_guiSkin = _config.menuSkin;
		
		if(!_config.bulletTexture) { 
			print("falta especificar bulletTexture");
		}
		
		if(!_config.shotgunTexture) { 
			print("falta especificar shotgunTexture");
		}
	}

	/// <summary>
	/// Later calls paint over earlier ones wherever their rectangles overlap.
	/// </summary>
	void OnGUI() {
		GUI.skin = _guiSkin;
		drawBullets();
		drawLifes();
		drawMenuButton();
		drawWeaponIcon();
		drawScore();
	}

	public void pauseGame(){
		print("sale menu");
		Screen.showCursor = true;
		_config.isPaused = true;
		// A timeScale of 0 stops time-scaled updates and physics while paused; continuePLaying
		// sets it back to 1.
		Time.timeScale=0;
		_config.menuInGame.active = true;
		_menuScript = GameObject.Find("MenuInGame").GetComponent<MenuInGame>();
	}
	
	private void drawScore(){
		string _score_arg;
		// Combo text appears only for combos above one hit. For example, hitsCombo 3, currentScore
		// 150 and multiplier 2 give "3 hits   +150 x2"; a single hit shows just the number.
		if(_avatarScript.hitsCombo > 1){
			_score_arg = _avatarScript.hitsCombo.ToString() + " hits   +"+(_avatarScript.currentScore);
			if(_score.currentMultiplier > 1){
				_score_arg += " x"+(_score.currentMultiplier.ToString());
			}
		}else{
			_score_arg = _avatarScript.currentScore.ToString();
		}
		
		// A current score of zero blanks the secondary line, whichever format was built above.
		if(_avatarScript.currentScore == 0)	_score_arg = string.Empty;
		
		// The background box is scoreWidth plus 2*livesSpace wide and starts 3*livesSpace from the
		// right edge. With the defaults 130 and 10, it is 150 wide, starts 160 pixels from the
		// right and leaves a 10-pixel margin.
		GUI.Box(new Rect(Screen.width-scoreWidth - 3*livesSpace, 5, scoreWidth + (2*livesSpace), scoreHeight),"");
		
		// String que muestra los puntos que llevas
		Rect _rect=new Rect(Screen.width-scoreWidth - 2*livesSpace,livesSpace,scoreWidth,scoreHeight-10);
		GUI.Label(_rect,_score.scoreToShow.ToString() + " PTS","ingame_score");
		
		// The second line sits at y = scoreHeight, just below the main total, and uses scoreWidth2
		// so its width can be tuned separately.
		Rect _rect2=new Rect(Screen.width-scoreWidth2 - 2*livesSpace,scoreHeight,scoreWidth2,scoreHeight);
		GUI.Label(_rect2,_score_arg,"ingame_score_tiny");
	}
	
	private void drawBullets(){
		// Weapon mode 0 draws one bullet icon per remaining round, left to right along the bottom
		// edge. Mode 5 does the same with shotgun shells, and any other mode draws no ammo.
		if(_avatarScript.weaponMode == 0) {
			for(int i=0;i<_avatarScript.currentBullets;i++) { 
				// Icon i goes at x = 5*space + (space + width)*i. With space 2 and a 10-pixel-wide
				// texture, that gives 10, 22, 34 and so on.
				Rect _bullet=new Rect(5*space + (space + _config.bulletTexture.width)*i, Screen.height-_config.bulletTexture.height - 4*space, _config.bulletTexture.width, _config.bulletTexture.height);
				GUI.Box(_bullet,_config.bulletTexture, GUIStyle.none);
			}
		}
		else if(_avatarScript.weaponMode == 5) {
			for(int i=0;i<_avatarScript.currentSGBullets;i++) { 
				Rect _bullet=new Rect(6*space + (space + _config.shotgunTexture.width)*i, Screen.height-_config.shotgunTexture.height - 3*space, _config.shotgunTexture.width, _config.shotgunTexture.height);
				GUI.Box(_bullet,_config.shotgunTexture, GUIStyle.none);
			}
		}
	}

	private void drawLifes() {
		Rect _lifeFull = new Rect(livesSpace, livesSpace , _config.life_full.width, _config.life_full.height);
		GUI.DrawTexture(_lifeFull,_config.life_full);
		// The count label box starts at x = icon width - 8 and reuses the icon's size.
		Rect _livesText = new Rect(_config.life_full.width +2 - 10, livesSpace-2, _config.life_full.width, _config.life_full.height);
		GUI.Label(_livesText, _avatarScript.currentLifes.ToString(),"lifes_hud");
	}
	
	private void drawWeaponIcon() {
		int _icnX = 5*space;
		Texture2D _weaponTexture = null;
		// Any mode other than 0 shows the shotgun icon, not only mode 5.
		if(_avatarScript.weaponMode == 0) {
			_weaponTexture = _config.gunTextureOn;
		} else {
			_weaponTexture = _config.shotGunTextureOn;
		}
		// The icon is stacked above the ammo row: its top is the bullet height, plus its own
		// height, plus 15 pixels up from the bottom. The bullet texture height is used even in
		// shotgun mode.
		int _icY = Screen.height - _config.bulletTexture.height - _weaponTexture.height - 15;
		int _icW = _weaponTexture.width;
		int _icH = _weaponTexture.height;
		Rect _wpin=new Rect(_icnX,_icY,_icW,_icH);
		GUI.DrawTexture(_wpin,_weaponTexture);
	}
	
	private void drawMenuButton() {
		GUI.skin = _config.menuSkin;
		// The pause button is a 16x17 box in the bottom-right corner; the same button pauses or
		// resumes depending on isPaused.
		Rect _menuButton = new Rect(Screen.width-25,Screen.height-25,16,17);
        if(GUI.Button(_menuButton,"", "menu_ingame")) {
        	if(_config.isPaused){
        		continuePLaying();
			}else{
				pauseGame();
			}
        }
		
		// The sound button's style follows the current volume, and a click asks the Avatar object
		// to mute or restore. DontRequireReceiver keeps the call quiet if no component handles it.
		if(AudioListener.volume >0.0f){
			Rect _menuSndButton = new Rect(Screen.width-60,Screen.height-25,27,16);
        	if(GUI.Button(_menuSndButton,"","ingame_sound_on")) {
        		GameObject.Find("Avatar").SendMessage("volumeSilence",SendMessageOptions.DontRequireReceiver);
        	}
		}else{
			Rect _menuSndButton = new Rect(Screen.width-60,Screen.height-25,27,16);
			if(GUI.Button(_menuSndButton,"","ingame_sound_off")) {
        		GameObject.Find("Avatar").SendMessage("restartVolume",SendMessageOptions.DontRequireReceiver);	
			}
		}
	}
	
	private void continuePLaying(){
			// While the quit confirmation is open, a resume request only closes it and the game
			// stays paused, so a second request is needed to resume.
			if(_menuScript.exitConfirm){
				_menuScript.exitConfirm = false;
			}else{
				print("continue playing");
				Screen.showCursor = false;
				Time.timeScale=1;
				_config.isPaused = false;
				_config.menuInGame.active = false;
			}
	}
}
