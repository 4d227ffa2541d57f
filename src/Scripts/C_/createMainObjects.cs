using UnityEngine;

public class createMainObjects : MonoBehaviour {
	public GameObject startupPrefab;
	void Start () {
		// if there's no object, we create it and set it's name to the same one this class's prefab has
		GameObject gameObject = GameObject.Find(startupPrefab.name);
		if (gameObject == null) {
			gameObject = (GameObject)Instantiate(startupPrefab, Vector3.zero, Quaternion.identity);
			// Instantiate appends "(Clone)" to the name, so the name is reset to keep the Find
			// above matching next time.
			gameObject.name = startupPrefab.name;
		}
		
		// cleanup other objects created before and not destroied, for example when going back from gameplay to some level using back
		GameObject unDestroyedObjets = GameObject.Find("unDestroyedObjets");
		if(unDestroyedObjets) {
			Destroy(unDestroyedObjets);
		}
		
		GameObject placas = GameObject.Find("Placas");
		if(placas) {
			Destroy(placas);
		}
		
		// we don't need this script anymore, so let's destroy it.
		Destroy(this);
	}
}
