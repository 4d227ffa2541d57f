/*
 * Replaces a child named fixed with one named broken, lets physics move the object and destroys it
 * after two seconds.
 */
using UnityEngine;

public class BreakableObject : MonoBehaviour {

	
	
	private void BreakMe(ShootObject shootObj){
		
		print ("jarron is dead");
		
		Transform theFixed = null;
		Transform theBroken = null;
		
		foreach (Transform trans in transform) {
			if(trans.name == "fixed"){
				theFixed = trans;
			}else if(trans.name == "broken"){
				theBroken = trans;
			}
		}
		
		if(theFixed && theBroken){
			theFixed.gameObject.SetActiveRecursively(false);
			theBroken.gameObject.SetActiveRecursively(true);
			gameObject.rigidbody.isKinematic = false;
		}
		Destroy(gameObject,2.0f);
		enabled = false;
		// Disabling and removing this component keeps it from breaking again.
		Destroy(this);
	}
}
