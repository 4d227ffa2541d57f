/*
 * Drives a crouching shooter through a loop of Hidding, Unhidding, Idle and Shooting states, each
 * played through npcAnimator with a pose picked by HideState or IdleState. A coroutine plays the
 * current state's animation, waits that state's time, then picks the next state from forced states
 * or a weighted roll. Each physics step advances the shared npcTimerScript while the NPC is
 * exposed and turns its mesh toward the avatar, so the timer decides when npcAnimator's next shot
 * is an aimed hit.
 */
using UnityEngine;
using System.Collections;

public class npcCroucher : MonoBehaviour {

	
	/// <summary>
	/// Holds a CurrentStateEnum value as an int; left unset it is 0, so the NPC starts hiding.
	/// </summary>
	public int currentState;
	public float randomTime;
    
	
	private npcScript _npc;
	private npcTimerScript _timer;
	private float waitingTime; //segundos a esperar
	
	public enum CurrentStateEnum{
		Hidding,
		Unhidding,
		Idle,
		Shooting
	}
	
	private enum HideStateEnum{
		Left,
		Right,
		Down
	}
	
	private enum IdleShootStateEnum{
		Up,
		Center,
		Down
	}
	
	private npcAnimator npcanim;
	
	public int[] forcedStates;
	
	public int IdleState = (int)IdleShootStateEnum.Center;
	public int HideState = (int)HideStateEnum.Down;
	
	public int attack_perc = 99;
	public int idle_perc = 50;
	public int hide_perc = 30;
	
	/// <summary>
	/// Cumulative thresholds built in Awake from the three percentages, 99, 149 and 179 with the
	/// defaults; later changes to the percentages take effect only when fillArray runs again.
	/// </summary>
	public int[] actionChances = new int[3];
	
	public float attack_time = 3.0f;
	public float idle_time = 3.0f;
	public float hide_time = 3.0f;
	public float unhide_time = 1.5f;
	
	void Awake(){
		npcanim = GetComponent<npcAnimator>();
		fillArray();
		_timer = GetComponent<npcTimerScript>();
		_npc = GetComponent<npcScript>();

	}
	
	void fillArray(){
		actionChances[0] = attack_perc;
		actionChances[1] = actionChances[0] + idle_perc;
		actionChances[2] = actionChances[1] + hide_perc;
	}
	
	void dealState(){
		if(currentState == (int)CurrentStateEnum.Hidding){
			switch(HideState){
				case (int)HideStateEnum.Left:
					npcanim.setAnim("covering_left", false);	
					break;
				case (int)HideStateEnum.Right:
					npcanim.setAnim("covering_right", false);	
					break;
				case (int)HideStateEnum.Down:
					npcanim.setAnim("covering_down", false);	
					break;
			}
			waitingTime = hide_time;
		}
		else if(currentState == (int)CurrentStateEnum.Unhidding){
			switch(HideState){
				case (int)HideStateEnum.Left:
					npcanim.setAnim("uncovering_left", false);	
					break;
				case (int)HideStateEnum.Right:
					npcanim.setAnim("uncovering_right", false);	
					break;
				case (int)HideStateEnum.Down:
					// Crouching down is undone with the "uncovering_up" clip.
					npcanim.setAnim("uncovering_up", false);	
					break;
			}
			waitingTime = unhide_time;
		}
		else if(currentState == (int)CurrentStateEnum.Idle){
			switch(IdleState){
				case (int)IdleShootStateEnum.Center:
					npcanim.setAnim("idle", false);	
					break;
				case (int)IdleShootStateEnum.Up:
					npcanim.setAnim("idle_shooting_up", false);	
					break;
				case (int)IdleShootStateEnum.Down:
					npcanim.setAnim("idle_shooting_down", false);	
					break;
			}
			waitingTime = idle_time;
		}
		else if(currentState == (int)CurrentStateEnum.Shooting){
			switch(IdleState){
				case (int)IdleShootStateEnum.Center:
					npcanim.setAnim("shooting", false);	
					break;
				case (int)IdleShootStateEnum.Up:
					npcanim.setAnim("shooting_up", false);	
					break;
				case (int)IdleShootStateEnum.Down:
					npcanim.setAnim("shooting_down", false);	
					break;
			}
			waitingTime = attack_time;
		}
	}
	
	
	// se dispara al activar esta clase o al activarme
	void onActivation(){
		if(enabled){
			// Stopping first, as enableMe also does, keeps a single state loop driving the NPC.
			StopAllCoroutines();
			StartCoroutine("getStateCroucher");
		}
	}
	
	
	
	public void enableMe(){
		StopAllCoroutines();
		Debug.Log("enableMe croucher");
		
		StartCoroutine("getStateCroucher");
	}
	
	IEnumerator getStateCroucher(){
		while(true){
			dealState();
			
			yield return new WaitForSeconds(waitingTime);
			chooseNewState();
		}
	}
	
	
	void chooseNewState(){
		if(forcedStates.Length > 0){
			// Queued states override the roll; the state comes from npcScript.popFirst, which also
			// replaces forcedStates through its out parameter.
			currentState = npcScript.popFirst(forcedStates, out forcedStates);
		}
		else{
			bool cambio = false;
			while(!cambio){
			// The roll runs from 0 to actionChances[2] - 1; with defaults 0 to 178, where 0-98
			// means Shooting, 99-148 Idle and 149-178 Hidding for the three exposed states.
			int action = _npc.rand.Next(actionChances[2]);
			// From Hidding only a roll in the idle band leads out, to Unhidding; other rolls
			// repeat the loop, so a hidden NPC unhides before it can shoot or idle.
			if(currentState == (int)CurrentStateEnum.Hidding){
				if (action < actionChances[0]){
					
				}
				else if (action < actionChances[1]){
					currentState = (int)CurrentStateEnum.Unhidding;
					cambio = true;
				}
				else if (action < actionChances[2]){
				}
			}
			else if(currentState == (int)CurrentStateEnum.Shooting){
				if (action < actionChances[0]){
					// Choosing Shooting again keeps the same animation name, so npcAnimator does
					// not restart the clip and its flash loop keeps running.
					currentState = (int) CurrentStateEnum.Shooting;
					cambio = true;
				}
				else if (action < actionChances[1]){
					currentState = (int) CurrentStateEnum.Idle;
					cambio = true;
				}
				else if (action < actionChances[2]){
					currentState = (int) CurrentStateEnum.Hidding;
					cambio = true;
				}
			}
			else if(currentState == (int)CurrentStateEnum.Idle){
				if (action < actionChances[0]){
					currentState = (int) CurrentStateEnum.Shooting;
					cambio = true;
				}
				else if (action < actionChances[1]){
					currentState = (int) CurrentStateEnum.Idle;
					cambio = true;
				}
				else if (action < actionChances[2]){
					currentState = (int) CurrentStateEnum.Hidding;
					cambio = true;
				}
			}
			else if(currentState == (int)CurrentStateEnum.Unhidding){
				if (action < actionChances[0]){
					currentState = (int) CurrentStateEnum.Shooting;
					cambio = true;
				}
				else if (action < actionChances[1]){
					currentState = (int) CurrentStateEnum.Idle;
					cambio = true;
				}
				else if (action < actionChances[2]){
					currentState = (int) CurrentStateEnum.Hidding;
					cambio = true;
				}
			}
			}
		}
		
	}
	
	
	void FixedUpdate () {
		if(enabled){
			if(currentState == (int)CurrentStateEnum.Shooting ||
			   currentState == (int)CurrentStateEnum.Idle ||
			   currentState == (int)CurrentStateEnum.Unhidding){
				// The timer advances only while the NPC is exposed, so time spent hiding does not
				// bring the next aimed shot closer.
				if(_timer.enabled){
					if(!_timer.timeElapsed){
						_timer.addTime();
					}
				}
			}
			
			Vector3 ap = Configuration.instance.avatar.transform.position;
			// Uses the NPC's own height so the mesh turns only around the vertical axis.
			Vector3 destination = new Vector3(ap.x, _npc.transform.position.y, Configuration.instance.avatar.transform.position.z);
			
			_npc.mesh.LookAt(destination);
		}
	}
}
