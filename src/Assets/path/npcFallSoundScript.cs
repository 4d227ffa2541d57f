/*
 * Plays the configured NPC fall sound a single time, on the first collision with an object named
 * floor in any letter case; later collisions are ignored.
 */
using UnityEngine;

public class npcFallSoundScript : MonoBehaviour {
	
	private Configuration _config;
	private bool hasFell;
	// Use this for initialization
	void Start () {
		_config = Configuration.instance;
	}
	
	void OnCollisionEnter(Collision collision) {
    	
		if(!hasFell){
			print("colision con: " + collision.collider.name);
			if(collision.collider.name.ToLower() == "floor"){
				hasFell = true;
				print("colisiono con piso: " + collision.collider.name);
				gameObject.audio.PlayOneShot(_config.sounds.snd_npcFall01);
				print("sonido de muerte");
			}
		}
    	
	}
}
