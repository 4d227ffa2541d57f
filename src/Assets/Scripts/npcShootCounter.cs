/*
 * Counts hits on an NPC. Each hit taken while vulnerable spends one shoot, and at zero the NPC's
 * colliders are disabled and it is destroyed five seconds later.
 */
using UnityEngine;
using System.Collections;

public class npcShootCounter : MonoBehaviour {

	public int shoots = 3;
	private bool vulnerable;
	// Use this for initialization
	void Start () {
		vulnerable = true;
	}
		
	void imHit() {
		
		if(vulnerable) {
		
		shoots--;
		
		print("im hit! " + shoots); 
		
		if(shoots <= 0) {
			
			npcScript.deactivateColliderRecursive(gameObject.transform);
			Destroy(gameObject, 5);
			
		} else {
						
			StartCoroutine("invulnerability");
			
		}
		
		}
	}
		
	IEnumerator invulnerability() {
		vulnerable = false;
		// Hits landing within 0.01 seconds of each other count once.
		yield return new WaitForSeconds(0.01f);
		vulnerable = true;
	}
}
