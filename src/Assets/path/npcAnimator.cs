/*
 * Plays an NPC's animations on its "mesh" child and ties gameplay to them: a shooting animation
 * starts a repeating muzzle-flash, sound and bullet loop, and a kick notifies scene objects
 * halfway through the clip. Callers change animations through setAnim, which mirrors the model and
 * replays the clip only when the name differs from the previous one or forced is set. Whether a
 * shot is aimed or scattered depends on the npcTimerScript's timeElapsed flag, which this class
 * clears after each aimed shot.
 */
using UnityEngine;
using System.Collections;

public class npcAnimator : MonoBehaviour {

	public string currentAnim;
	
	private string prevAnim;
	private Animation anim;
	
	private bool _invertAnim;
	private Transform _gunPivot;
	private GameObject _flash;
	private Transform _avatar;
	private Configuration _config;
	private GameObject bullet;
	private Transform _avatarRandomPoint;
	private npcScript _npcScript;
	private npcTimerScript _npcTimer;
	
	/// <summary>
	/// Set by other code to make the next setAnim replay the clip even when the name is unchanged;
	/// newAnim clears it after use.
	/// </summary>
	public bool forced;
	
	public bool getInvertAnim{
		get{
			return _invertAnim;
		}
	}
	
	void Awake(){
		_config = Configuration.instance;
		anim = transform.Find("mesh").GetComponent<Animation>();
		_avatar = _config.avatar.transform;
		_gunPivot = null;
		findGun(gameObject.transform);
		prevAnim = "idle";
		_npcScript = gameObject.GetComponent<npcScript>();
		_npcTimer = gameObject.GetComponent<npcTimerScript>();
	}
	
	public void setAnim(string animName, bool invertAnim){
		prevAnim = currentAnim;
		currentAnim = animName;
		_invertAnim = invertAnim;
		newAnim();
	}
	
	void newAnim(){
		// With currentAnim already "shooting", calling setAnim("shooting", ...) again does nothing
		// unless forced is set.
		if(prevAnim != currentAnim || forced){
			forced = false;
			anim.Play(currentAnim);
			if(!_invertAnim){
				// A negative x scale mirrors the whole object and its children, gun pivot
				// included.
				gameObject.transform.localScale = new Vector3(1,1,1);
			}
			else{
				gameObject.transform.localScale = new Vector3(-1,1,1);
			}
			
			if(currentAnim == "shooting" || currentAnim == "shooting_down" || currentAnim == "shooting_up"){
				// Stopping first keeps a single flash loop running when switching between the
				// three shooting poses.
				StopCoroutine("waitDisplayShootFlash");
				StartCoroutine("waitDisplayShootFlash", 0.4f);
			}
			else{
				StopCoroutine("waitDisplayShootFlash");
			}
			
			if(currentAnim == "kick"){
				StartCoroutine("kickAndAffect");
			}
		}
	}
	
	
	IEnumerator kickAndAffect(){
		// Waits half the clip length, e.g. 0.5 s of a 1 s kick, then sends "iKick" to each direct
		// child of the current scene; children without a receiver are ignored.
		yield return new WaitForSeconds(anim["kick"].clip.length * 0.5f);
		
		foreach(Transform t in _config.currentSceneScript.currentScene.transform){
			t.SendMessage("iKick", SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
	
	IEnumerator waitDisplayShootFlash(float time){
		// The condition is rechecked after every wait, so the loop ends within one interval once
		// another animation takes over.
		while(currentAnim == "shooting" || currentAnim == "shooting_down" || currentAnim == "shooting_up"){
			displayShootFlash();
			yield return new WaitForSeconds(time);
		}
	}
	
	void displayShootFlash(){
		// Gives 1, 2 or 3 to pick one of three shot sounds, which play even when the NPC is dead
		// or has no gun pivot.
		int rand = _config.rand.Next(3) + 1;
		if(currentAnim == "shooting" || currentAnim == "shooting_down" || currentAnim == "shooting_up"){
			
			if(_npcScript.isAlive() && _gunPivot != null){
				_flash = (GameObject) Instantiate(_config.prefabs.enemyShootFlash);
			
				_flash.transform.parent = _gunPivot;
				_flash.transform.localPosition = Vector3.zero;
				
				_flash.transform.LookAt(_avatar);
				
				Destroy(_flash, 0.05f);
				
				// An elapsed timer makes this shot a direct hit: the bullet flies straight,
				// npcScript handles the hit, and the flag is cleared so later shots scatter until
				// it elapses again.
				if(_npcTimer.timeElapsed){
					throwBullet(false);
					_npcScript.shootAndHit();
					_npcTimer.timeElapsed = false;
				}
				else{
					throwBullet(true);
				}
				
			}
			
		}
		
		if(rand == 1){
			AudioSource.PlayClipAtPoint(_config.sounds.snd_enemyShoot1, gameObject.transform.position);
		}
		else if(rand == 2){
			AudioSource.PlayClipAtPoint(_config.sounds.snd_enemyShoot2, gameObject.transform.position);
		}
		else if(rand == 3){
			AudioSource.PlayClipAtPoint(_config.sounds.snd_enemyShoot3, gameObject.transform.position);
		}
	}
	
	
	
	/// <summary>
	/// Depth-first search for a child named "WPIVOT"; if none exists _gunPivot stays null and no
	/// flashes or bullets are created.
	/// </summary>
	void findGun(Transform src){
		foreach (Transform child in src)
        {
			if(child.name == "WPIVOT"){
              	_gunPivot = child;
				return;
			}
			else{
				findGun(child);
			}
        }
	}
	
	public void throwBullet(bool random){
		_avatarRandomPoint = _avatar.transform;
		
		float dist = Vector3.Distance(gameObject.transform.position, _avatar.transform.position);
		
		// No bullet is spawned when the avatar is 2.5 units away or closer.
		if(dist > 2.5f){
			if(_gunPivot){
				bullet = (GameObject) Instantiate(_config.prefabs.shoot_model,_gunPivot.transform.position, _gunPivot.transform.rotation);
				
				Vector3 target = _avatarRandomPoint.position;
				if(random){
					// Next(10) - 5 ranges from -5 to 4, scaled by distance / 300; at distance 30
					// the target shifts between -0.5 and 0.4 units in x and y, so farther shots
					// spread wider.
					target = new Vector3(target.x + (_config.rand.Next(10) - 5) * dist / 300, target.y + (_config.rand.Next(10) - 5) * dist / 300, target.z);
				}
				
				bullet.transform.LookAt(target);
				
				Destroy(bullet, 3);
			}
		}
	}
	
}
