/*
 * Drives a boss NPC through a timed, random state machine across three spots: center, left and
 * right. getStateBoss loops through three steps: dealState picks the animation and wait time for
 * the current state at the current spot; after the wait, chooseNewState takes the next state from
 * a forcedStates queue or from cumulative percentage bands; and ifRoll turns a Roll into a new
 * spot plus a burst of movement. FixedUpdate moves the body while _rolling is set, keeps the mesh
 * facing the avatar, and advances the npcTimerScript during Idle and Shoot. actionChange
 * interrupts the loop to force a roll.
 */
using UnityEngine;
using System.Collections;

public class bossAIScript: MonoBehaviour {
	public int currentPosition;
	public int currentState;
	private float waitingTime;
	private npcTimerScript _timer;
	private npcAnimator npcanim;
	private npcScript _npcScript;
	public bool side; //right=false left=true

	//posibles estados
	public enum StatesEnum{
		Idle, Shoot, Hide,Unhide,Roll
		};
	//posibles posiciones
	public enum PositionsEnum{
		Center, Left, Right
	};
	public enum directionsEnum{
		Left=1, Right=2
	}

	//Tiempo de espera para cada estado por cada posicion como publicas por si quieres edutarlas en el inspector
	public float centerIdleTime=2;
	public float centerShootTime=2;
	public float centerHideTime=2;
	public float centerUnhideTime=2;
	public float leftIdleTime=2;
	public float leftShootTime=2;
	public float leftHideTime=2;
	public float leftUnhideTime=2;
	public float rightIdleTime=2;
	public float rightShootTime=2;
	public float rightHideTime=2;
	public float rightUnhideTime=2;

	public float rollTime=1.5f;
	Vector3 _direction;
	public int whereRoll;

	//porcentaje de cada estado
	public int attack_perc=10;
	public int idle_perc=10;
	public int hide_perc=10;
	public int roll_perc=10;
	/// <summary>
	/// Cumulative upper bounds built by fillArray; index 3 is the total that each random draw is
	/// taken against.
	/// </summary>
	public int[] actionChances=new int[4];
	public float velocity=1f;
	public float timeRoll=1f;

	/// <summary>
	/// States queued to run before random choice resumes; chooseNewState takes them from the front
	/// while any remain.
	/// </summary>
	public int[] forcedStates;
	public bool _rolling=false;

	void Awake(){
		npcanim = GetComponent<npcAnimator>();
		fillArray ();
		_timer=GetComponent<npcTimerScript>();
		_npcScript=GetComponent<npcScript>();
	}

	//rellena el array de porcentajes
	void fillArray(){
		// Runs only from Awake, so percentages changed later in the inspector take effect only
		// after a new Awake. With the default of 10 each, the bands end at 10, 20, 30 and 40,
		// which chooseNewState reads as Shoot, Idle, Hide and Roll in that order.
		actionChances [0] = attack_perc;
		actionChances [1] = actionChances[0] +  idle_perc;
		actionChances [2] = actionChances[1]  + hide_perc;
		actionChances [3] = actionChances[2]  + roll_perc;
	}
	void onActivation(){
		if (this.enabled) {
			StopAllCoroutines();
			StartCoroutine ("getStateBoss");
		}
	}
	void Start(){
	}
	//corutina que va cambiando de estado
	IEnumerator getStateBoss(){
			// Coroutines keep running on a disabled component, so the enabled check ends the loop.
			// The state chosen after the wait is animated at the top of the next pass, after
			// ifRoll has already moved currentPosition, so a roll is animated by the handler for
			// the spot it heads to.
			while (this.enabled) {
				dealState();
				//cambiar timepo de espera segun la posicion
				yield return new WaitForSeconds (waitingTime);
				chooseNewState ();
				ifRoll ();
			}
	}

	void hitted(){
		// Forces a roll and picks its direction by the same rules chooseNewState uses: random left
		// or right from the center, otherwise back toward the center.
		currentState=(int)StatesEnum.Roll;

		switch(currentPosition){
			case (int)PositionsEnum.Center: 
				whereRoll=Configuration.instance.rand.Next(2)+1;
				break;
			case (int)PositionsEnum.Left:
				whereRoll=(int)directionsEnum.Right; 
				
				break;
			case (int)PositionsEnum.Right: 
				whereRoll=(int)directionsEnum.Left;
				break;
	
		}
	}

	void actionChange(){
		// Only Idle or Shoot can be interrupted. Stopping the loop first keeps it from overwriting
		// the forced Roll, and the restart runs dealState at once, so the roll animation plays for
		// rollTime before a new state is drawn.
		if ((currentState != (int)StatesEnum.Roll) && (currentState != (int)StatesEnum.Hide) && (currentState != (int)StatesEnum.Unhide)) {
			StopCoroutine ("getStateBoss");

			hitted ();
			ifRoll ();

			StartCoroutine ("getStateBoss");
		}
	}

	public void enableMe(){
		StopAllCoroutines();
		Debug.Log ("enableMe croucher");
		StartCoroutine ("getStateBoss");
	}

	void FixedUpdate(){
			if (this.enabled) {
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so over timeRoll seconds the
			// body travels about velocity × timeRoll, which is 1 unit with the defaults.
			if (_rolling){
				print ("VELOCIDAD    "+(_direction.x * (velocity * Time.deltaTime)));
				gameObject.transform.Translate (_direction * (velocity * Time.deltaTime), Space.World);
			}
			Vector3 avatar_pos=Configuration.instance.avatar.transform.position;
			// Takes the avatar's x and z with the NPC's own height so that LookAt turns the mesh
			// toward the avatar without tilting it.
			Vector3 point_on_npc_level = new Vector3 (avatar_pos.x, _npcScript.transform.position.y, Configuration.instance.avatar.transform.position.z);
			_npcScript.mesh.LookAt(point_on_npc_level);
			if(npcanim.getInvertAnim){
				// For a rotation purely about the vertical axis, negating y gives the same turn in
				// the opposite direction, mirroring the facing.
				_npcScript.mesh.rotation = new Quaternion(_npcScript.mesh.rotation.x,-_npcScript.mesh.rotation.y,_npcScript.mesh.rotation.z,_npcScript.mesh.rotation.w);
			}
		}
		// The timer advances only while the boss is in Idle or Shoot, and stops once it reports
		// timeElapsed.
		if(currentState==(int)StatesEnum.Idle || currentState==(int)StatesEnum.Shoot){
			if((_timer.enabled) && (!_timer.timeElapsed)){
				_timer.addTime();
			}
		}
	}


	private IEnumerator keepRolling(){
		_rolling=true;
		yield return new WaitForSeconds (timeRoll);
		_rolling=false;
	}

	//Funcion para mirar en que estado se encuentra
	void dealState(){
		switch (currentPosition) {
			case (int)PositionsEnum.Center: 
				manageCenter();
				break;
			case (int)PositionsEnum.Left:
				manageLeft ();
				break;
			case (int)PositionsEnum.Right: 
				manageRight();
				break;
		}
	}

	//funcionamiento de estados en el centro
	void manageCenter(){
		switch (currentState) {
			case (int)StatesEnum.Idle:
				npcanim.setAnim ("idle",side);
				waitingTime = centerIdleTime;
				break;
			case (int)StatesEnum.Hide: 
				npcanim.setAnim("covering_down",side);
				waitingTime=centerHideTime;
				break;
			case (int)StatesEnum.Unhide:
				npcanim.setAnim ("uncovering_up",side);
				waitingTime=centerUnhideTime;
				break;
			case (int)StatesEnum.Shoot: 
				npcanim.setAnim("shooting",side);
				waitingTime=centerShootTime;
				break;
			case (int)StatesEnum.Roll:
				// Reached when rolling from a side back to the center. A whereRoll of Right
				// (coming from Left) sets side true and Left sets it false, matching manageLeft
				// and manageRight: a roll toward Vector3.left leaves side false and a roll toward
				// the right leaves it true.
				if(whereRoll==(int)directionsEnum.Left){
					side=false;
					npcanim.setAnim ("roll",side);
				}else if(whereRoll==(int)directionsEnum.Right){
					side=true;
					npcanim.setAnim ("roll",side);
				}
				waitingTime=rollTime;
				break;
		
		}
	}

	//funcionamiento de estados a la izquierda
	void manageLeft(){
		switch (currentState) {
			case (int)StatesEnum.Idle:
				npcanim.setAnim("idle",side);
				waitingTime=leftIdleTime;
				break;
			case (int)StatesEnum.Hide: 
				npcanim.setAnim("covering_left",side);
				waitingTime=leftHideTime;
				break;
			case (int)StatesEnum.Unhide:
				npcanim.setAnim ("uncovering_left",side);
				waitingTime=leftUnhideTime;
				break;
			case (int)StatesEnum.Shoot: 
				npcanim.setAnim("shooting",side);
				waitingTime=leftShootTime;
				break;
			case (int)StatesEnum.Roll:
				side=false;
				npcanim.setAnim("roll",side);
				waitingTime=rollTime;
				break;
		}
	}

	//funcionamiento de estados a la derecha
	void manageRight(){
		switch (currentState) {
			case (int)StatesEnum.Idle:
				npcanim.setAnim("idle",side);
				waitingTime=rightIdleTime;
				break;
			case (int)StatesEnum.Hide: 
				npcanim.setAnim("covering_down",side);
				waitingTime=rightHideTime;
				break;
			case (int)StatesEnum.Unhide:
				npcanim.setAnim("uncovering_up",side);
				waitingTime=rightUnhideTime;
				break;
			case (int)StatesEnum.Shoot: 
				npcanim.setAnim("shooting",side);
				waitingTime=rightShootTime;
				break;
			case (int)StatesEnum.Roll:
				side=true;
				npcanim.setAnim("roll",side);
				waitingTime=rollTime;
				break;
				
		}
	}

	void ifRoll(){
		// Moves currentPosition to the roll's destination and sets _direction as a world vector
		// from the object's local axes. Left and Right always return to Center, so the center lies
		// to the right of Left and to the left of Right.
		if (currentState == (int)StatesEnum.Roll) {
			switch (currentPosition) {
                case (int)PositionsEnum.Center:
				
				//1 left 2 right
				if (whereRoll == (int)directionsEnum.Left) {
						//GO LEFT
						print("GOING LEFT!"+Time.time);
						currentPosition = (int)PositionsEnum.Left;
						_direction=gameObject.transform.TransformDirection(Vector3.left);
					} else if (whereRoll == (int)directionsEnum.Right) {
						//GO RIGHT
						print ("GOING RIGHT"+Time.time);

						currentPosition = (int)PositionsEnum.Right;
						_direction=gameObject.transform.TransformDirection(Vector3.right);
					}
					break;
                case (int)PositionsEnum.Left:
					currentPosition = (int)PositionsEnum.Center;
					print ("GOING CENTER"+Time.time);
					_direction=gameObject.transform.TransformDirection(Vector3.right);
					break;
                case (int)PositionsEnum.Right:
					currentPosition = (int)PositionsEnum.Center;
					print ("GOING CENTER"+Time.time);
					_direction=gameObject.transform.TransformDirection(Vector3.left);
					break;
			}
			StartCoroutine("keepRolling");
		}
	}

	//Funcion que elige un nuevo estado siguiendo los porcentajes
	void chooseNewState(){
		if (forcedStates.Length>0){
			// popFirst returns the front state and replaces forcedStates through out. Queued
			// states skip the whereRoll step below, so a queued Roll uses whatever whereRoll was
			// last set.
			currentState = npcScript.popFirst(forcedStates, out forcedStates);
		}
		else{
		bool change = false;
		while (!change) {
			int action = Configuration.instance.rand.Next (actionChances [3]);
			
			//cambiar el estado en concreto si acaso atacar, en caso de que ataquemos nos movemos a else if y salimos al for para que haga el estado que le toca
			switch (currentState) {
				// Draws repeat until a band maps to an allowed move. From Hide only the Idle band
				// is accepted, and it leads to Unhide, so Hide is always followed by Unhide.
				case (int)StatesEnum.Hide:
					if (action < actionChances [0]) {
					}else if(action < actionChances[1]){
						currentState=(int)StatesEnum.Unhide;
						change=true;
					}else if(action < actionChances[2]){
					}else if(action < actionChances[3]){
					}
					
					break;
				case (int)StatesEnum.Shoot:
					if (action < actionChances [0]) {
						currentState = (int)StatesEnum.Shoot;
						change=true;
					}else if(action < actionChances[1]){
						currentState=(int)StatesEnum.Idle;
						change=true;
					}else if(action < actionChances[2]){
						currentState=(int)StatesEnum.Hide;
						change=true;
					}else if(action < actionChances[3]){
						currentState=(int)StatesEnum.Roll;
						change=true;
					}
					break;
				case (int)StatesEnum.Idle:
					if (action < actionChances [0]) {
						currentState = (int)StatesEnum.Shoot;
						change=true;
					}else if(action < actionChances[1]){
						currentState=(int)StatesEnum.Idle;
						change=true;
					}else if(action < actionChances[2]){
						currentState=(int)StatesEnum.Hide;
						change=true;
					}else if(action < actionChances[3]){
						currentState=(int)StatesEnum.Roll;
						change=true;
					}
					break;
				case (int)StatesEnum.Unhide:
					if (action < actionChances [0]) {
						currentState = (int)StatesEnum.Shoot;
						change=true;
					}else if(action < actionChances[1]){
						currentState=(int)StatesEnum.Idle;
						change=true;
					}else if(action < actionChances[2]){
						currentState=(int)StatesEnum.Hide;
						change=true;
					}else if(action < actionChances[3]){
						currentState=(int)StatesEnum.Roll;
						change=true;
					}
					break;
				// From Roll, a draw in the Roll band is repeated, so random choice never gives two
				// rolls in a row.
				case (int)StatesEnum.Roll:
					if (action < actionChances [0]) {
						currentState = (int)StatesEnum.Shoot;
						change=true;
					}else if(action < actionChances[1]){
						currentState=(int)StatesEnum.Idle;
						change=true;
					}else if(action < actionChances[2]){
						currentState=(int)StatesEnum.Hide;
						change=true;
					}else if(action < actionChances[3]){
						
					}
					break;
				
			}
			}
			//Donde puede girar
			if(currentState==(int)StatesEnum.Roll){
			switch (currentPosition) {
                
			case (int)PositionsEnum.Center:
				whereRoll=Configuration.instance.rand.Next(2)+1;
					break;
			case (int)PositionsEnum.Left:
				whereRoll=(int)directionsEnum.Right; 
				
				break;
			case (int)PositionsEnum.Right: 
				whereRoll=(int)directionsEnum.Left;
				break;
				
			}
		}
		}
	
	}
}
