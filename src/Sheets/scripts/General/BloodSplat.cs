using UnityEngine;

public class BloodSplat : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnParticleCollision(GameObject obj){
		print("------------------> particula collide <-----------------------------");
	}
}
