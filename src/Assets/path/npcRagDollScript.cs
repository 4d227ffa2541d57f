/*
 * Handles a ragdolled NPC. On Start it plays a random death sound. Each later bullet hit scores
 * headshot or normal points, shows that score at the hit point, adds it to the avatar's score and
 * pushes the hit rigidbody along the ray.
 */
using UnityEngine;

public class npcRagDollScript : MonoBehaviour {
	
	private Configuration _config;
	private GameObject _currentScoreSpawner;
	private AvatarScript _avatar;
	
	private System.Random rand;
	
	private bool started;
	
	// Use this for initialization
	void Start () {
		_config = Configuration.instance;
		_avatar = _config.avatarScript;
		rand = new System.Random();
		started = true;
		
		// Next's upper bound is exclusive, so with three clips the index is 0, 1 or 2.
		if(audio && _config.sounds.snd_npcDies.Length > 0){
			audio.PlayOneShot(_config.sounds.snd_npcDies[rand.Next(0, _config.sounds.snd_npcDies.Length)]);
		}
	}
	
	void OnBulletHit(ShootObject shootObj){
		
		// Hits that arrive before Start has run are ignored, because _config and _avatar are still
		// unset.
		if(!started){
			return;
		}
		
		
		if(shootObj.isHead){
			shootObj.score = _config.points_headshot;
		}
		else{
			shootObj.score = _config.points_normalshot;
		}
		
		spawnScore(shootObj);
		
		_avatar.addCurrentScore(shootObj.score);
		
		if(shootObj.hit.rigidbody){
			shootObj.hit.rigidbody.AddForceAtPosition(shootObj.ray.direction * shootObj.shootForce, shootObj.hit.point);
		}
	}
	
	public void hitMe(){
		 print("this.gameObject.name: " + this.gameObject.name);
	}
	
	
	void spawnScore(ShootObject shootObj){
		if(_config.prefabs.scoreSpawn){
			_currentScoreSpawner = (GameObject) Instantiate(_config.prefabs.scoreSpawn, shootObj.hit.point, new Quaternion(0,180,0,0));
			_currentScoreSpawner.transform.localScale = new Vector3(_currentScoreSpawner.transform.localScale.x * -1, _currentScoreSpawner.transform.localScale.y, _currentScoreSpawner.transform.localScale.z);
			_currentScoreSpawner.GetComponent<TextMesh>().text = shootObj.score.ToString();
			
			// The score popup is removed after one second; before that it is turned once toward
			// the avatar.
			Destroy(_currentScoreSpawner, 1);
			
			_currentScoreSpawner.transform.LookAt(_avatar.gameObject.transform);
			
		}
	}
	
}
