/*
 * Deactivates a scene object found by name; only active objects are found.
 */
using UnityEngine;

public class CamaraScripts : MonoBehaviour {
	public void desactivateGameObject(string objectName){
		GameObject.Find(objectName).active = false;
	}
}
