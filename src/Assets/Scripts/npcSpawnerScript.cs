/*
 * Brings foes into play one at a time, each after its own delay, and destroys itself once the last
 * one is gone.
 */
using UnityEngine;
using System.Collections;

public class npcSpawnerScript : MonoBehaviour {

	public GameObject[] foes;
	public float[] times;
	public int currentControlledFoe;
	public bool destroyMe;
	public bool notCheck;
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// A destroyed foe compares equal to null, which moves on to the next index; checking is
	/// skipped while notCheck is set, which waitAndActivate does during each delay.
	/// </summary>
	void FixedUpdate() {
		if(!notCheck && foes[currentControlledFoe] == null) {
			
			currentControlledFoe++;
			
			if (currentControlledFoe > foes.Length-1 ){
				notCheck = true;
				Destroy(gameObject);
			}
			else{
				StartCoroutine("waitAndActivate");
			}
		}
	}
	
	public void activate() {
		
		if(foes.Length != times.Length)
			Debug.LogError("CHE!!!!!!! LOS ARRAYS SON DIFERENTES!!!!");
		
		if(foes.Length > 0 ) {
			hideAll();
		StartCoroutine("waitAndActivate");
		}
	}
	
	void hideAll() {
		for(int i=0;i<=foes.Length-1;i++) {
						foes[i].SetActiveRecursively(false);
		}
	}
	
	IEnumerator waitAndActivate() {
		if(enabled == true) {
		
			notCheck = true;
			// times[i] is the wait before foes[i] appears, so times needs at least as many entries
			// as foes.
			yield return new WaitForSeconds(times[currentControlledFoe]);
			notCheck = false;
			
		 	activateFoe(foes[currentControlledFoe]);
		}
	}
	
	void activateFoe(GameObject foe) {
		print("activo foe " + foe.name);
		foe.SetActiveRecursively(true);
		foe.GetComponent<npcAnimator>().forced = true;
		foe.SendMessage("onActivation",SendMessageOptions.DontRequireReceiver);
	}
}
