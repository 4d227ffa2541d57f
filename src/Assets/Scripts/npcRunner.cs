/*
 * Moves an NPC along its facing direction for a set time, then passes control to a chained
 * behaviour and disables itself. enableMe or onActivation picks the running animation and starts
 * runAndStop. That coroutine sets isWalking, which FixedUpdate reads to move the object. When it
 * ends, it enables nextScript, calls its enableMe and turns the object by newAngle.
 */
using System;
using System.Collections;
using UnityEngine;

public class npcRunner : MonoBehaviour {

		public float velocity = 0.03f;
		
		public float time = 2.0f;

		public Component nextScript;

		public Quaternion newAngle;

		private bool isWalking;

		public bool isAiming;

		private Vector3 direction;

		private npcAnimator npcanim;

		public bool invert;
		
		void Awake() {
				npcanim = GetComponent<npcAnimator>();
		}
		
		void FixedUpdate() {
				if(  enabled == true&& isWalking )  {
		    		// Scaled by frame time, so velocity is units per second; for example, 0.03
		    		// over the default 2 s covers 0.06 units.
		    		gameObject.transform.position += direction * (velocity * Time.deltaTime); 
		}
		}
		
		
		IEnumerator runAndStop() {
		
		if(  enabled == true )  {
				isWalking = true;
		      // Captured once per run, so rotations during the run do not bend the path.
		      direction = gameObject.transform.TransformDirection(Vector3.forward);
		      yield return new WaitForSeconds(time);
		      isWalking = false;
		      
		      
		      // Matches the lowercased type name, so only these four types are chained; any other
		      // type is skipped, but this script still disables itself.
		      if( nextScript.GetType().ToString().ToLower() == "npccroucher" ) {
		      	((npcCroucher)nextScript).enabled=true;
		      	((npcCroucher)nextScript).enableMe();
		      }else if( nextScript.GetType().ToString().ToLower() == "npcwalker" ) {
		      	((npcWalker)nextScript).enabled=true;
		      	((npcWalker)nextScript).enableMe();
		      }else if( nextScript.GetType().ToString().ToLower() == "npcrunner" ) {
		      	((npcRunner)nextScript).enabled=true;
		      	((npcRunner)nextScript).enableMe();
		      }else if( nextScript.GetType().ToString().ToLower() == "npcidleshooting" ) {
		      	((npcIdleShooting)nextScript).enabled=true;
		      	((npcIdleShooting)nextScript).enableMe();
		      }
		      gameObject.transform.Rotate(newAngle.x,newAngle.y,newAngle.z);
		      		
		      enabled = false;	
		}
    }
    
    public void enableMe() {
    		// Restarting cancels a running coroutine so two runs never toggle isWalking together.
    		StopAllCoroutines ();
			 Debug.Log( "enableMe runner" );
	    if(isAiming) {
	    		npcanim.setAnim("running_aiming", false);
	    }else{
	    		npcanim.setAnim("running", false);
	    }

		    
		    StartCoroutine("runAndStop");
    }
    
    void onActivation() {
    		
    		if (enabled == true) {
		    if(isAiming) {
			    npcanim.setAnim("running_aiming", invert);
			 }else{
   			 npcanim.setAnim("running", invert);
   		 			}
	   
	    StartCoroutine("runAndStop");
		  }
    }
}
