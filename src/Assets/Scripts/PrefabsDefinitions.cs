/*
 * Holds prefab references assigned in the Inspector for other scripts to instantiate, and on Start
 * prints an error for each of seven of them left empty.
 */
using UnityEngine;

public class PrefabsDefinitions : MonoBehaviour {
	public GameObject partEmiterPrefab;
	public GameObject bloodEmiterPrefab;
	public GameObject woodEmiterPrefab;
	public GameObject shootLightPrefab;
	public GameObject bulletHolePrefab;
	public GameObject bloodHolePrefab;
	public GameObject scoreSpawn;
	public GameObject enemyShootFlash;
	public GameObject enemyTimer;
	public GameObject shoot_model;
	public GameObject avatarBloodStain;

	void Start() {
		// Unity's bool conversion is false both for unassigned and for destroyed objects;
		// scoreSpawn, enemyShootFlash and enemyTimer are never checked and may stay null.
		if (!bulletHolePrefab) {
			print ("ERROR: falta especificar bulletHolePrefab");
		}
		if (!bloodHolePrefab) {
			print ("ERROR: falta especificar bloodHolePrefab");
		}
		if (!partEmiterPrefab) {
			print ("ERROR: falta especificar partEmiterPrefab");
		}
		if (!shootLightPrefab) {
			print ("ERROR: falta especificar shootLightPrefab");
		}
		if (!bloodEmiterPrefab) {
			print ("ERROR: falta especificar bloodEmiterPrefab");
		}
		if (!shoot_model) {
			print ("ERROR: falta especificar shoot_model");
		}
		if (!avatarBloodStain) {
			print ("ERROR: falta especificar avatarBloodStain");
		}
	}

}
