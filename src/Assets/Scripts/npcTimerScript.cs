/*
 * Tracks each NPC's countdown to firing. addTime adds timeSpeed per call, and when the total
 * reaches maxTime while the NPC lives, it resets and raises timeElapsed. Start registers this
 * script with npcScript and spawns a child timer display, which every change refreshes and which
 * writes back bonusPoints.
 */
using UnityEngine;

public class npcTimerScript : MonoBehaviour {
	
	public int maxTime = 10;
	private float _currentTime;
	public float currentTime {
		get { return _currentTime; }
	}
	
	public bool timeElapsed;
	
	public float timeSpeed = 0.1f;
	
	private npcScript _npcScript;	
	
	private Configuration _config;
	
	public GameObject enemyTimer;

	public npcTimerScript _npcTimerScript;
	
	private enemyTimerScript _enemyTimerScript;
	
	private int _bonusPoints;
	
	
	
	void Start() {
		_npcScript = gameObject.GetComponent<npcScript>();
		_npcScript.npcTimerScriptInstance = this;
		_config = Configuration.instance;
		enemyTimer = (GameObject)Instantiate(_config.prefabs.enemyTimer);
		enemyTimer.transform.parent = gameObject.transform;
		enemyTimer.transform.localPosition = Vector3.zero;
		_enemyTimerScript = enemyTimer.GetComponent<enemyTimerScript>();
		_enemyTimerScript.createTimer(gameObject);
		_bonusPoints = 99;
	}
	
	public int bonusPoints {
		get { return _bonusPoints; }
	}
	
	public void damagePenalty() {
		// Halves progress, so 8 becomes 4, delaying the next shot.
		_currentTime /= 2;
		_enemyTimerScript.updateTimer(_currentTime, maxTime, out _bonusPoints);
	}
	
	public void addTime() {
	
		//añado y actualizo el tiempo
		_currentTime += timeSpeed;
		
		//si se cumple el tiempo
		if (currentTime >= maxTime && _npcScript.isAlive()) {
			// With maxTime 10 and timeSpeed 0.1 this takes about 100 calls; any overshoot is
			// discarded by the reset to zero.
			onTimeElapsed();
			Debug.Log("tiempo cumplido, va a disparar");	
		}
		
		//actualizo el timer
		_enemyTimerScript.updateTimer(_currentTime, maxTime, out _bonusPoints);
	}
	
	void onTimeElapsed() {
		_currentTime = 0f;
		
		//devuelvo que se cumplió
		timeElapsed = true;
	}
}
