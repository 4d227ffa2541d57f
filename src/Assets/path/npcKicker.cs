/*
 * Runs a timed kick for an NPC. It optionally idles for prevTime seconds, then kicks for time
 * seconds. It then enables nextScript, rotates the object by newAngle and disables itself.
 * enableMe or onActivation starts the sequence.
 */
using UnityEngine;
using System.Collections;

public class npcKicker : MonoBehaviour {

	public Component nextScript;
	public float time = 2;
	
	private npcAnimator npcanim;
	public int currentState;
	public Quaternion newAngle;
	
	public float prevTime;
	
	public enum CurrentStateEnum{
		Idle,
		Kicking
	};
	
	void Awake(){
		npcanim = GetComponent<npcAnimator>();
	}
	
	void FixedUpdate () {
	}
	
	IEnumerator kickAndStop(){
		if(enabled){
			
			if(prevTime > 0){
				currentState = (int) CurrentStateEnum.Idle;
				setAnim();
				yield return new WaitForSeconds(prevTime);
			}
			
			currentState = (int) CurrentStateEnum.Kicking;
			setAnim();
			yield return new WaitForSeconds(time);

			// The type name is compared in lower case, so only npcCroucher, npcWalker, npcRunner
			// or npcIdleShooting are enabled and told to start; any other type is skipped.
			if(nextScript.GetType().ToString().ToLower() == "npccroucher"){
				
				((npcCroucher)nextScript).enabled = true;
				((npcCroucher)nextScript).enableMe();
			}
			else if(nextScript.GetType().ToString().ToLower() == "npcwalker"){
				
				((npcWalker)nextScript).enabled = true;
				((npcWalker)nextScript).enableMe();
			}
			else if(nextScript.GetType().ToString().ToLower() == "npcrunner"){
				
				((npcRunner)nextScript).enabled = true;
				((npcRunner)nextScript).enableMe();
			}
			else if(nextScript.GetType().ToString().ToLower() == "npcidleshooting"){
				
				((npcIdleShooting)nextScript).enabled = true;
				((npcIdleShooting)nextScript).enableMe();
			}
			
			// Rotate reads the quaternion's raw x, y and z fields as Euler degrees about world
			// axes.
			gameObject.transform.Rotate(newAngle.x, newAngle.y, newAngle.z, Space.World);

			enabled = false;
			
		}
		
	}
	
	// al activarse la clase reinicio las corroutinas y llmo a kickAndStop
	void onActivation(){
		if(enabled){
			StopAllCoroutines();
			setAnim();
			StartCoroutine("kickAndStop");
		}
	}
	
	void setAnim(){
		if(currentState == (int) CurrentStateEnum.Idle){
			npcanim.setAnim("idle", false);
		}
		else if (currentState == (int) CurrentStateEnum.Kicking){
			npcanim.setAnim("kick", false);
		}
	}
	
	
	public void enableMe(){
		// Stopping earlier coroutines first keeps a repeated call from running two kick sequences
		// at once.
		StopAllCoroutines();
		Debug.Log("enableMe kicker");
		setAnim();
		StartCoroutine("kickAndStop");
	}
	
}
