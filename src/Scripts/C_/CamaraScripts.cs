using UnityEngine;

public class CamaraScripts : MonoBehaviour {
	public void desactivateGameObject(string gameObject){
		GameObject.Find(gameObject).active = false;
	}
}
