/*
 * Drives a standing NPC that alternates between Idle and Shooting in one pose chosen by IdleState,
 * using the same loop as the crouching variant without hiding. A coroutine plays the state's
 * animation through npcAnimator, waits that state's time, then takes a forced state or a weighted
 * roll. Every frame advances the npcTimerScript toward the next aimed shot and turns the mesh
 * toward the avatar.
 */
using UnityEngine;
using System.Collections;

public class npcIdleShooting : MonoBehaviour {

	public int currentState;
	
	
	
	private npcScript _npc;
	private npcTimerScript _timer;
	private float waitingTime; //segundos a esperar
	
	public enum CurrentStateEnum{
		Idle,
		Shooting
	}
	
	private enum IdleStateEnum{
		Up,
		Center,
		Down
	}
	
	private npcAnimator npcanim;
	
	public int[] forcedStates;
	
	public int IdleState = (int)IdleStateEnum.Center;
	
	public int attack_perc = 50;
	public int idle_perc = 50;
	
	/// <summary>
	/// Cumulative thresholds, 50 and 100 with the defaults, so a roll of 0-49 gives Shooting and
	/// 50-99 Idle.
	/// </summary>
	public int[] actionChances = new int[2];
	
	public float attack_time = 3.0f;
	public float idle_time = 3.0f;
	
	void Awake(){
		// Awake sets Idle as the starting state, so the first cycle plays an idle animation.
		currentState = (int)CurrentStateEnum.Idle;
		npcanim = GetComponent<npcAnimator>();
		fillArray();
		_timer = GetComponent<npcTimerScript>();
		_npc = GetComponent<npcScript>();

	}
	
	void fillArray(){
		actionChances[0] = attack_perc;
		actionChances[1] = actionChances[0] + idle_perc;
	}
	
	void dealState(){
		if(currentState == (int)CurrentStateEnum.Idle){
			switch(IdleState){
				case (int)IdleStateEnum.Center:
					npcanim.setAnim("idle", false);	
					break;
				case (int)IdleStateEnum.Down:
					npcanim.setAnim("idle_shooting_down", false);
					break;
				case (int)IdleStateEnum.Up:
					npcanim.setAnim("idle_shooting_up", false);
					break;
			}
			waitingTime = idle_time;
		}
		else if(currentState == (int)CurrentStateEnum.Shooting){
			switch(IdleState){
				case (int)IdleStateEnum.Center:
					npcanim.setAnim("shooting", false);	
					break;
				case (int)IdleStateEnum.Down:
					npcanim.setAnim("shooting_down", false);
					break;
				case (int)IdleStateEnum.Up:
					npcanim.setAnim("shooting_up", false);
					break;
			}
			waitingTime = attack_time;
		}
	}
	
	
	public void enableMe(){
		StopAllCoroutines();
		Debug.Log("enableMe idleshooting");
		
		StartCoroutine("getStateIdleShooter");
		
	}
	
	// se dispara al activar esta clase o al activarme
	void onActivation(){
		if(enabled){
			StopAllCoroutines();
			StartCoroutine("getStateIdleShooter");
		}
	}
	
	IEnumerator getStateIdleShooter(){
		while(true){
			print("getStateIdleShooter" + Time.time);
			dealState();
			yield return new WaitForSeconds(waitingTime);
			chooseNewState();
		}
	}
	
	void chooseNewState(){
		
		// Queued states override the roll; every roll yields a state here, so no retry loop is
		// needed.
		if(forcedStates.Length > 0){
			currentState = npcScript.popFirst(forcedStates, out forcedStates);
		}
		else{
		print("chooseNewState " + Time.time);
		
		int action = _npc.rand.Next(actionChances[1]);
		
		if (action < actionChances[0]){
			print("sale attack" + Time.time);
			currentState = (int) CurrentStateEnum.Shooting;
		}
		else if (action < actionChances[1]){
			print("sale idle" + Time.time);
			currentState = (int) CurrentStateEnum.Idle;
		}
		}
		
	}
	
	
	// Update is called once per frame
	void Update () {
		if(enabled){
		// Both states count as exposed, so the timer advances throughout, once per frame rather
		// than per physics step.
		if(currentState == (int)CurrentStateEnum.Shooting || currentState == (int)CurrentStateEnum.Idle){
				if(_timer.enabled){
					if(!_timer.timeElapsed){
						_timer.addTime();
					}
				}
		}
			
			Vector3 ap = Configuration.instance.avatar.transform.position;
			Vector3 destination = new Vector3(ap.x, _npc.transform.position.y, Configuration.instance.avatar.transform.position.z);
			
			_npc.mesh.LookAt(destination);

		}
	}
	
}
