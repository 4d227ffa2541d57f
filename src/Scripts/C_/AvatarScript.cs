/*
 * Drives the player avatar along a camera animation named "MoV_CAM", whose speed eases toward 1
 * while animState is WALKING and toward 0 while STOPPED. It also tracks pistol (weaponMode 0) and
 * shotgun (weaponMode 5) ammunition, lives with a short invulnerability window after each hit, and
 * three child cameras for hit, idle and death effects. Hit streaks build a combo that is paid into
 * the shared score object when a shot misses, the tolerance runs out, or the game ends. Start must
 * run initialize first, because almost every method reads the Configuration instance and the child
 * objects cached there.
 */
using UnityEngine;
using System.Collections;

public class AvatarScript : MonoBehaviour {
	public static int WALKING = 2;
	public static int STOPPED = 1;
	
	/// <summary>
	/// FixedUpdate pays the open combo once Time.time passes lastHitTime plus this many seconds.
	/// For example, a last hit at 12 s with tolerance 5 is paid on the first fixed step after 17 s.
	/// </summary>
	public float comboTimeTolerance = 5f;
	public int shootsAmmount;
	public int shootsHitAmmount;
	public int hitsCombo;
	/// <summary>
	/// Zero means no combo is open; payCombo resets it to zero so FixedUpdate stops checking.
	/// </summary>
	public float lastHitTime;
	public int score;
	public int aditionalScore;
		
	public bool canShoot = true;
	public int weaponMode;
	
	private int animState;

	private GameObject deadCam;
	private GameObject idleCam;
	private GameObject hitCam;
	
	private GameObject _stepsSounds;
	public GameObject stepsSounds { get { return _stepsSounds; } }
	
	private GameObject _breathingSound;
	public GameObject breathingSound { get { return _breathingSound; } }
	
	private int _currentScore;
	public int currentScore { get { return _currentScore; } }

	public bool isReloading;
	public int currentBullets;
	public int currentSGBullets = 10;
	public float timeBeforeHit = 0.8f;

	GameObject _currentScene;
	CurrentSceneScript _currentSceneScript;
	StepSoundSelector _stepSoundSelector;
	
	public bool invulnerability;
	public int currentLifes;
	ScoreSaveScript _scoreSave;



	public float camVelocity = 0.04f;

	public System.Random rand;

	Configuration _config;
	
	void Start() {
		initialize();
		// initialize must come first because this line reads _config.
		audio.PlayOneShot(_config.sounds.snd_fallVoice);
		rand = new System.Random(); 
	}
	
	void initialize() {
		_config = Configuration.instance;
		_scoreSave = _config.scoreGlobal;
		
		// While shotgun bullets remain this toggles between modes 0 and 5, so the starting weapon
		// depends on the weaponMode value set before Start.
		switchWeaponMode();
		animation.Play();
		animState = WALKING;
		// transform.Find returns null for a missing child, and reading .gameObject on that throws,
		// so these child names must exist under the avatar.
		deadCam = gameObject.transform.Find("Camara_Dead").gameObject;
		idleCam = gameObject.transform.Find("Camara_Idle").gameObject;
		hitCam = gameObject.transform.Find("Camara_Hit").gameObject;
		_stepsSounds = transform.Find("StepsSounds").gameObject;
		_breathingSound = transform.Find("BreathingSound").gameObject;
		
		deadCam.active = false;
		idleCam.active = false;
		hitCam.active = false;
		currentBullets = _config.avatar_maxBullets;
		
		_currentScene = _config.currentScene;
		_currentSceneScript = _currentScene.GetComponent<CurrentSceneScript>();
		_stepSoundSelector = _config.avatar.GetComponent<StepSoundSelector>();
		
		// The whole scene hierarchy is switched off and only its root is switched back on before
		// its script's initialize runs.
		_currentScene.SetActiveRecursively(false);
		_currentScene.active = true;	
		currentLifes = _config.avatar_maxLifes;
		
		_currentSceneScript.initialize();
	}
	
	public void addCurrentScore(int score) {
		_currentScore += score;
	}
	
	public void payCurrentScore(int comboMulti) {
	}
	
	void FixedUpdate() {
		setCameraSpeed();
		if(lastHitTime != 0 && Time.time > lastHitTime + comboTimeTolerance){
			payCombo();
		}
		// Recomputed every fixed step: 100 points per hit shot plus aditionalScore, so 7 hits and
		// 250 extra give 950.
		score = (shootsHitAmmount * 100) + aditionalScore;
	}
	
	/// <summary>
	/// Speed moves by camVelocity per second of fixed time, so at 0.04 a full ramp from 0 to 1
	/// takes 25 seconds. The clamps below catch a last step that overshoots.
	/// </summary>
	void setCameraSpeed() {
		if (animState == AvatarScript.STOPPED && animation["MoV_CAM"].speed > 0) {
			animation["MoV_CAM"].speed -= this.camVelocity * Time.deltaTime;
		} else if (animState == AvatarScript.WALKING && animation["MoV_CAM"].speed < 1) {
			animation["MoV_CAM"].speed += this.camVelocity * Time.deltaTime;
		}
		
		if (animation["MoV_CAM"].speed < 0) {
			animation["MoV_CAM"].speed = 0;
		}
		
		if (animation["MoV_CAM"].speed > 1) {
			animation["MoV_CAM"].speed = 1;
		}		
	}
	
	public void switchToShootGun(){
		currentSGBullets = _config.avatar_maxSBullets;
		weaponMode = 5;
	}
	
	public void switchWeaponMode() {
		if (currentSGBullets > 0) {
			if(weaponMode == 0){
				weaponMode = 5;
			} else {
				weaponMode = 0;
			}
		}
	}
	
	public void actionScene(string scene) {
		animState = AvatarScript.STOPPED;
	}
	
	/// <summary>
	/// Turns off all three effect cameras before flipping between walking and stopped.
	/// </summary>
	public void switchAnimState() {
		deadCam.active = false;
		hitCam.active = false;
		idleCam.active = false;

		if (animState == AvatarScript.STOPPED) {
			animState = AvatarScript.WALKING;
		} else if (animState == AvatarScript.WALKING) {
			animState = AvatarScript.STOPPED;
		}
	}
	
	public void createActionScene(string scene) {
		_currentSceneScript.activate(scene, true);
	}
	
	public void createOptionalActionScene(string scene) {
		_currentSceneScript.activateOpcional(scene, _config.optionalSceneDestroyTime);
	}
	
	public void playCamera() {
		animState = AvatarScript.WALKING;
	}
		
	/// <summary>
	/// Unlike pauseCamera, this zeroes the speed at once instead of letting setCameraSpeed ramp it
	/// down.
	/// </summary>
	public void stopCameraNow() {
		animState = AvatarScript.STOPPED;
		animation["MoV_CAM"].speed = 0;
	}
	
	public void pauseCamera() {
		animState = AvatarScript.STOPPED;
	}
	
	/// <summary>
	/// Started by name from recieveHit, so renaming the method breaks that call. Hits are ignored
	/// for two seconds.
	/// </summary>
	IEnumerator tempInvulnerabilidy() {
		invulnerability = true;
		yield return new WaitForSeconds(2);
		invulnerability = false;
		
	}
	

	public void animDead() {
		deadCam.active = true;
		deadCam.animation.Play("CAM_dead");
	}
	
	/// <summary>
	/// The hit camera plays once, or is stopped when damage effects are disabled. The blood stain
	/// shows for one second either way.
	/// </summary>
	public void hit(){
		hitCam.active = true;
		hitCam.animation.wrapMode = WrapMode.Once;
		if(_config.shouldDisplayDamageEffect) {
			hitCam.animation.Play("CAM_balazo");
		} else {
			hitCam.animation.Stop();
		}
		StartCoroutine("displayBloodStain");
	}
	
	public void idlecam(){
		idleCam.active = true;
		idleCam.animation.Play("CAM_idle");
	}
	
	IEnumerator displayBloodStain() {
		_config.prefabs.avatarBloodStain.SetActiveRecursively(true);
		yield return new WaitForSeconds(1);
		_config.prefabs.avatarBloodStain.SetActiveRecursively(false);
	}
		
	/// <summary>
	/// Bullets are only subtracted while some remain. The shoot check follows, so running out
	/// blocks pistol fire.
	/// </summary>
	public void substractPistolBullets(int num) {
		if (currentBullets > 0) {
			currentBullets -= num;
		}

		checkIfCanShoot();
	}
	
	/// <summary>
	/// An empty pistol blocks shooting. An empty shotgun falls back to the pistol with a full
	/// magazine and clears any reload.
	/// </summary>
	void checkIfCanShoot() {
		if((weaponMode == 0) && (currentBullets <= 0)) {
			canShoot = false;
		} else if((weaponMode == 5) && (currentSGBullets <= 0)) {
			canShoot = true;
			weaponMode = 0;
			currentBullets = _config.avatar_maxBullets;
			isReloading = false;
		}
	}

	void playReloadSound(bool slow) {
		if(slow) {
			audio.PlayOneShot(_config.sounds.snd_reload01);
		} else {
			audio.PlayOneShot(_config.sounds.snd_reload02);
		}
	}

	public void disableHitCameraUntilNextScene() {
		_config.shouldDisplayDamageEffect = false;
	}

	/// <summary>
	/// Shooting is blocked for the given time, then the pistol magazine is refilled.
	/// </summary>
	IEnumerator reloading(float time) {
		canShoot = false;
		isReloading = true;
		yield return new WaitForSeconds(time);
		canShoot = true;
		isReloading = false;
		currentBullets = _config.avatar_maxBullets;
	}
	
	public void substractSGBullets(int num) {
		if (currentSGBullets > 0) {
			currentSGBullets -= num;
		}
	}
	
	/// <summary>
	/// The reload sound plays on every call, but a reload starts only with the pistol selected and
	/// no reload already running. A slow reload takes 1 s and a fast one 0.5 s.
	/// </summary>
	public void reload(bool slow) {
		float reloadTime;
		
		if(slow) {
			reloadTime = 1f;
			playReloadSound(slow);
		} else {
			reloadTime = 0.5f;
			playReloadSound(slow);
		}
		
		if (!isReloading && weaponMode == 0) {
			StartCoroutine("reloading", reloadTime);
		}
	}
	
	/// <summary>
	/// With more than one life, a hit costs a life and plays the hit effect, with a separate sound
	/// when mode is not 0. At exactly one life the avatar dies; at zero nothing happens. Three
	/// lives therefore survive two hits.
	/// </summary>
	public void recieveHit(int mode){
		if (!invulnerability) {
			StartCoroutine("tempInvulnerabilidy");
			if(currentLifes > 1){
				currentLifes--;
				hit();
				if (mode == 0) {
					audio.PlayOneShot(_config.sounds.snd_hit01);
				} else {
					audio.PlayOneShot(_config.sounds.snd_hithoustage);
				}
				
			} else if(currentLifes == 1) {
				currentLifes--;
				pauseCamera();
				avatarDies();
			}
		}
	}
		
	public void addLife() {
		if ( currentLifes < _config.avatar_maxLifes ) {
			currentLifes++;
		}
	}
	
	public void avatarDies() {
		payCombo();
		Destroy(GameObject.Find("Audio"));
		_scoreSave.payScore(hitsCombo);
		_scoreSave.endGame();
		stopStepsSounds();
		audio.PlayOneShot(_config.sounds.snd_avatarDies01);
		deadCam.active = false;
		idleCam.active = false;
		hitCam.active = false;
		animDead();
		// The time scale is restored to 1 before the next level loads.
		Time.timeScale = 1;
		Application.LoadLevel("lose");
	}
	
	public void startSteps(string stepType){
		_stepSoundSelector.soundSelector(stepType);
	}
	
	public void stopStepsSounds() {
		_stepSoundSelector.stopStepsSounds();
	}
	
	public void fallSound(){
		_stepSoundSelector.fallStep();
		audio.PlayOneShot(_config.sounds.snd_hit01);
	}
	
	public void callWin() {
		 payCombo();
		 Destroy(GameObject.Find("Audio")); 
		 _scoreSave.endGame();
		 Time.timeScale = 1;
		 Application.LoadLevel("win");
	}
	
	/// <summary>
	/// A miss closes the current combo; a hit extends it and restarts its tolerance timer.
	/// </summary>
	public void addShoots(bool hit){
		shootsAmmount++;
		if (hit) {
			shootsHitAmmount++;
			hitsCombo++;
			lastHitTime = Time.time;
		} else {
			payCombo();
		}
	}
	
	/// <summary>
	/// Nothing is paid for an empty combo. Paying also resets the combo, the timer and the running
	/// current score.
	/// </summary>
	private void payCombo() {
		if(hitsCombo > 0){
			lastHitTime = 0;
			Debug.LogWarning("combo end: " + hitsCombo);
			_scoreSave.payScore(hitsCombo);
			hitsCombo = 0;
			_currentScore = 0;		// we also reset the currentScore counter here.
		}
	}

	public void addStarScore() {
		 _scoreSave.addStar(1);
	}
}
