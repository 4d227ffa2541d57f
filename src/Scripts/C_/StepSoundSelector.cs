/*
 * Plays looping footstep and breathing sounds for the avatar, with the clips chosen by surface or
 * gait in soundSelector and silenced by stopStepsSounds. Update pauses both sources while the game
 * is paused and resumes them afterwards, but only if steps were started and not stopped since.
 * Start takes the sources from the configuration singleton, so the other methods rely on it having
 * run.
 */
using UnityEngine;

public class StepSoundSelector : MonoBehaviour {
	Configuration _config;
	
	
	AvatarScript _avatar;
	
	GameObject _stepsSounds;
	GameObject _breathingSound;
	
	bool mustContinue, playing;
	
	void Start() {
		_config = Configuration.instance;
		_stepsSounds = _config.avatarScript.stepsSounds;
		_breathingSound = _config.avatarScript.breathingSound;
	}
	
	void Update() {
		if (playing) {
			if (_config.isPaused) {
				print("pauseo pasos");
				_stepsSounds.audio.Pause();
				_breathingSound.audio.Pause();
				playing = false;
			}
		} else {
			// mustContinue separates a pause, which resumes here, from an explicit stop, which
			// clears it so nothing restarts.
			if (mustContinue && !_config.isPaused) {
				_stepsSounds.audio.Play();
				_breathingSound.audio.Play();
				playing = true;
			}
		}
	}
		
	public void soundSelector(string stepType){
		// Matching ignores case; an unknown type keeps the previous clips but still restarts the
		// steps source below.
		switch(stepType.ToLower()) {		
		case "walk":
			this._stepsSounds.audio.clip = _config.sounds.snd_stepWalk;
			_breathingSound.audio.clip = null;
			break;
		case "run":
			this._stepsSounds.audio.clip = _config.sounds.snd_stepRun;
			_breathingSound.audio.clip = _config.sounds.snd_breathing;
			_breathingSound.audio.loop = true;
			_breathingSound.audio.Play();
			break;
		case "runtile":
			this._stepsSounds.audio.clip = _config.sounds.snd_tilesRunning;
			_breathingSound.audio.clip = _config.sounds.snd_breathing;
			_breathingSound.audio.loop = true;
			_breathingSound.audio.Play();
			break;
		case "runwood":
			this._stepsSounds.audio.clip = _config.sounds.snd_woodRunning;
			_breathingSound.audio.clip = _config.sounds.snd_breathing;
			_breathingSound.audio.loop = true;
			_breathingSound.audio.Play();
			break;
		case "stair":
			this._stepsSounds.audio.clip = _config.sounds.snd_stepStair;
			_breathingSound.audio.clip = null;
			break;
		case "metal":
			this._stepsSounds.audio.clip = _config.sounds.snd_stepMetal;
			_breathingSound.audio.clip = null;
			break;
		case "concrete":
			this._stepsSounds.audio.clip = _config.sounds.snd_stepConcrete;
			_breathingSound.audio.clip = null;
			break;
		case "carpet":
			this._stepsSounds.audio.clip = _config.sounds.snd_stepCarpet;
			_breathingSound.audio.clip = null;
			break;
		case "tiles":
			this._stepsSounds.audio.clip = _config.sounds.snd_stepTile;
			_breathingSound.audio.clip = null;
			break;
		case "lockeddoor":
			this._stepsSounds.audio.clip = _config.sounds.snd_lockedDoor;
			_breathingSound.audio.clip = null;
			break;
		}
		
		// Setting both flags lets Update treat the sounds as running and pause them if the game
		// pauses.
		mustContinue = true;
		playing = true;
		this._stepsSounds.audio.loop = true;
		this._stepsSounds.audio.Play();
	}
	
	public void stopStepsSounds() {
		_stepsSounds.audio.Stop();
		_breathingSound.audio.Stop();
		_stepsSounds.audio.clip = null;
		
		mustContinue = false;
		playing = false;
	}
	
	/// <summary>
	/// The flags are left unchanged, so a pause and resume during a walk would play the fall clip
	/// again, once.
	/// </summary>
	public void fallStep(){
		_stepsSounds.audio.clip = _config.sounds.snd_fall;
		_stepsSounds.audio.loop = false;
		_stepsSounds.audio.Play();
	}
	
}
