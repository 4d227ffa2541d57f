using UnityEngine;

public class OutDoorScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void loadNextScene () {
		Application.LoadLevel ("Placas");
	}
}
