/*
 * Serves as a central table of audio clips, plus music given both as name strings and as clips,
 * filled in through the Inspector for other scripts to read. On Start it prints an error for some
 * of the clips left unassigned. The step surface sounds other than walk, stair and run, the locked
 * door, breathing, power-up, enemy shot, hit-hostage, NPC-fall and running sounds, and all music
 * fields, are not checked and may be null.
 */
using UnityEngine;

public class SoundsDefinitions : MonoBehaviour {
	public AudioClip snd_shoot01;
	public AudioClip snd_bounce01;
	public AudioClip snd_sgshoot01;
	public AudioClip snd_reload01;
	public AudioClip snd_reload02;
	public AudioClip[] snd_npcDies;
	public AudioClip snd_npcFall01;
	public AudioClip snd_hit01;
	public AudioClip snd_hithoustage;
	public AudioClip snd_avatarDies01;
	public AudioClip snd_stepWalk;
	public AudioClip snd_stepStair;
	public AudioClip snd_stepRun;
	public AudioClip snd_stepMetal;
	public AudioClip snd_stepConcrete;
	public AudioClip snd_stepCarpet;
	public AudioClip snd_stepTile;
	public AudioClip snd_lockedDoor;
	public AudioClip snd_fall;
	public AudioClip snd_fallVoice;
	public AudioClip snd_breathing;
	public AudioClip snd_powerUpShootgun;
	public AudioClip snd_powerUpSheriffStar;
	public AudioClip snd_powerUpMedicKit;
	public AudioClip snd_enemyShoot1;
	public AudioClip snd_enemyShoot2;
	public AudioClip snd_enemyShoot3;
	
	public string mus_action;
	public string mus_suspense;
	public string mus_actionsuspense;
	
	public AudioClip mus_action_clip;
	public AudioClip mus_suspense_clip;
	public AudioClip mus_actionsuspense_clip;

	public AudioClip snd_tilesRunning;
	public AudioClip snd_woodRunning;
	

	
	void Start() {
		if (!snd_shoot01) {
			print("ERROR: falta especificar snd_shoot01");
		}
		if (!snd_bounce01) {
			print("ERROR: falta especificar snd_bounce01");
		}
		if (!snd_sgshoot01) {
			print("ERROR: falta especificar snd_sgshoot01");
		}
		if (!snd_reload01) {
			print("ERROR: falta especificar snd_reload01");
		}
		if (!snd_reload02) {
			print("ERROR: falta especificar snd_reload02");
		}
		// Only a null array is reported; an empty array passes, so code indexing snd_npcDies must
		// still check its length.
		if (snd_npcDies == null) {
			print("ERROR: falta especificar snd_npcDies");
		}
		if (!snd_hit01) {
			print("ERROR: falta especificar snd_hit01");
		}
		if (!snd_avatarDies01) {
			print("ERROR: falta especificar snd_avatarDies01");
		}
		if (!snd_stepWalk) {
			print("ERROR: falta especificar snd_stepWalk");
		}
		if (!snd_stepStair) {
			print("ERROR: falta especificar snd_stepStair");
		}
		if (!snd_stepRun) {
			print("ERROR: falta especificar snd_stepRun");
		}
		if (!snd_fallVoice) {
			print("ERROR: falta especificar snd_fallVoice");
		}
		if (!snd_fall) {
			print("ERROR: falta especificar snd_fall");
		}
		if (!snd_fallVoice) {
			print("ERROR: falta especificar snd_fallVoice");
		}
	}
}
