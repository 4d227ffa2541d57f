/*
 * Tracks an NPC's health from bullet hits, scoring each hit and killing the NPC once health runs
 * out. Each hit arrives through OnBulletHit, which scores it, shows floating score text and adds
 * its damage to a short window. acummulateDamage then applies that total at once and calls
 * checkIfDead. On death the timer's bonus is awarded, the NPC is replaced by a ragdoll posed like
 * it, and the shot pushes the rigidbody its ray hits; a surviving boss instead becomes briefly
 * unhittable.
 */
using UnityEngine;
using System.Collections;
using System;

public class npcScript : MonoBehaviour {
	
	public int health = 1;
	public Transform ragdoll;
	public float ragdollTime = 5f;
	public float invulnerableTime = 0.1f;
	private Transform _newragdoll;
	private AvatarScript _avatar;
	
	public System.Random rand;
	
	private GameObject _currentScoreSpawner;
	
	private Configuration _config;
	
	private LayerMask rayCastLayerMask;
	
	private GameObject npcTimer;
	
	private enemyTimerScript _enemyTimerScript;
	
	private npcTimerScript _npcTimerScriptInstance;
	
	private Transform _mesh;
	
	private bool _damageAcummulating;
	private int _accumulatedDammage;
	
	public npcTimerScript npcTimerScriptInstance {
		get { return _npcTimerScriptInstance; }
		set { _npcTimerScriptInstance = value; }
	}
	
	public Transform mesh {
		get { return _mesh; }
	}
	
	void Awake() {
		_config = Configuration.instance;
		_avatar = _config.avatarScript;
		rand = new System.Random ();
		// Holds only layer 2, the layer invulnerability moves child objects onto, so the death
		// raycast sees nothing else.
		rayCastLayerMask = (1 << 2);
		_mesh = gameObject.transform.Find("mesh");
	}
	
	void StopCoroutines() {
		MonoBehaviour[] behaviours = gameObject.GetComponents<MonoBehaviour>();

		foreach(MonoBehaviour behaviour in behaviours)
			behaviour.StopAllCoroutines();
	}
	
	/// <summary>
	/// Hits landing within 0.1 seconds of the first are summed, so health drops once: with health
	/// 1, hits of 1 and 2 inside the window leave health at -2 and checkIfDead runs a single time.
	/// </summary>
	IEnumerator acummulateDamage(ShootObject obj) {
		_damageAcummulating = true;
		yield return new WaitForSeconds(0.1f);
		_damageAcummulating = false;
		health -= _accumulatedDammage;
		_accumulatedDammage = 0;
		checkIfDead(obj);
	}
	
	void checkIfDead(ShootObject shootObj) {
		if (health <= 0 ) {
			//enviar score y bonus
			
			if (_npcTimerScriptInstance) {
				Debug.LogWarning (" ACA !!! " + _npcTimerScriptInstance.bonusPoints);
				_avatar.addCurrentScore(_npcTimerScriptInstance.bonusPoints);
			}
			

			
			gameObject.GetComponent<npcTimerScript>().enabled = false;
			
			// Destroy only takes effect at the end of the frame, so this object's transforms can
			// still be read below to pose the ragdoll.
			if(ragdoll) {               	
				StopCoroutines();
				Destroy(gameObject);
			
				gameObject.active = false;
				_newragdoll = (Transform)Instantiate (ragdoll, transform.position, transform.rotation);
						
			   //copio las posiciones del ragdoll con el original
				CopyTransformsRecurse (transform, _newragdoll, "Blood");
				//el ragdoll es destruido luego de un tiempo
				Destroy (_newragdoll.gameObject, ragdollTime);
			}else{
				print("ERROR: RAGDOLL NO DEFINIDO");	
			}    		
		    	RaycastHit hit;
            // The shot's ray is cast again after death so its force lands on a rigidbody it hits.
            if(Physics.Raycast(shootObj.ray, out hit, Mathf.Infinity, rayCastLayerMask)) {
            		if(hit.rigidbody != null && hit.collider != null) {
            			shootObj.hit = hit;
            			shootObj.part = hit.collider;
            			shootForceGenerator(shootObj);
            		}
            }
			
		} else {
			//le decimos al script de actions que recibio daño
			SendMessage("actionChange",SendMessageOptions.DontRequireReceiver);
			
			// Only objects carrying a bossAIScript get the invulnerability window after surviving
			// a hit.
			if(gameObject.GetComponent<bossAIScript>() != null)
				StartCoroutine("invulnerability",invulnerableTime);
		}
		
	}
	
	public IEnumerator invulnerability(float time) {
		deactivateColliderRecursive(gameObject.transform);
		yield return new WaitForSeconds(time);
		activateColliderRecursive(gameObject.transform);
	}
	
	/// <summary>
	/// Moves every descendant, not the root itself, onto layer 2; activateColliderRecursive puts
	/// them on layer 0, whatever layer they had before.
	/// </summary>
	public static void deactivateColliderRecursive(Transform src) {
		foreach (Transform srcChild in src) {
			srcChild.gameObject.layer=2;
			deactivateColliderRecursive(srcChild);
		}
	}
	
	public static void activateColliderRecursive(Transform src) {
		foreach (Transform srcChild in src) {
			srcChild.gameObject.layer=0;
			activateColliderRecursive(srcChild);
		}
	}
	
	void OnBulletHit (ShootObject shootObj) {
		
		// The coroutine runs up to its wait at once, so the damage added just below still counts
		// when the window closes.
		if (!_damageAcummulating)
			StartCoroutine("acummulateDamage",shootObj);
		
		_accumulatedDammage += shootObj.damage;
		
		_npcTimerScriptInstance.damagePenalty();
		
		//capturo tipo de disparo
		//head shoot, golpe critico
		if (shootObj.isHead)
			shootObj.score = _config.points_headshot;
		else
			shootObj.score = _config.points_normalshot;
		
		
		spawnScore(shootObj);
		
		_avatar.addCurrentScore(shootObj.score);
		
		_npcTimerScriptInstance.timeElapsed = false;
	}

	void shootForceGenerator(ShootObject shootObj) {
	
		if(shootObj.hit.rigidbody != null) {
		 		shootObj.hit.rigidbody.AddForceAtPosition(shootObj.ray.direction * shootObj.shootForce, shootObj.hit.point);
		}	
	}
	
	/// <summary>
	/// Walks dst's hierarchy copying world position and rotation from the src child with the same
	/// name; dst children with no match keep their spawned pose, and each dst collider met gets the
	/// tag.
	/// </summary>
	static void CopyTransformsRecurse(Transform src, Transform dst, string tag)
	{
	    dst.position = src.position;
	    dst.rotation = src.rotation;
	    
	    if(dst.collider)
	    		dst.collider.tag = tag;
	    
	    foreach (Transform child in dst) {
	        // Match the transform with the same name
	        var curSrc = src.Find(child.name);
	        if (curSrc)
	            CopyTransformsRecurse(curSrc, child,tag);
	    }
	}
	
	public void shootAndHit() {
		_avatar.recieveHit(0);
	}
	
	public bool isAlive() {
		if(health > 0)
			return true;
		else
			return false;
	}
	
	void spawnScore(ShootObject shootObj) {
		
		if(_config.prefabs.scoreSpawn ) {
			// The text object is flipped on x, turned toward the avatar, shows the hit's score and
			// lasts one second.
			_currentScoreSpawner = (GameObject)Instantiate(_config.prefabs.scoreSpawn, shootObj.hit.point , new Quaternion(0,180,0,0));
			_currentScoreSpawner.transform.localScale = new Vector3(_currentScoreSpawner.transform.localScale.x*-1,_currentScoreSpawner.transform.localScale.y,_currentScoreSpawner.transform.localScale.z);
			_currentScoreSpawner.GetComponent<TextMesh>().text = shootObj.score.ToString();
			Destroy(_currentScoreSpawner,1);
			_currentScoreSpawner.transform.LookAt(_avatar.gameObject.transform);
		}
		
	}
	
	/// <summary>
	/// Returns the first element and hands back the rest as a new array: {4,7,9} returns 4 with
	/// dest {7,9}; src must hold at least one element.
	/// </summary>
	public static int popFirst( int[] src, out int[] dest) {
		
		int[] copy = new int[src.Length-1];		
					
		for (int j = 1; j < src.Length; j++) {
				copy[j-1] = src[j];
		}
		
		dest = copy;
		return src[0];
	}
	
}
