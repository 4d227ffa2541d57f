using UnityEngine;
using System.Collections;

public class invColliderScript : MonoBehaviour {
	
	public Vector3 movement;
	public float destroyTime = 5f;
	public float time;
	
	public float soundTime = 1f;
	
	public AudioClip soundEffect;
	public GameObject soundObjective;
	
	// Use this for initialization
	void Start () {
	}
	
	
	// Initializar el sonido con un tiempo de sleep para que coincida con la ejecución de la física.
    IEnumerator playSound(){
		
		yield return new WaitForSeconds(soundTime);
		AudioSource.PlayClipAtPoint(soundEffect, soundObjective.transform.position, 1);
		print("FUCKER!!!!");
	}
	
	public void iKick(){
		// Reproduce el sonido de colisión en el objetivo.
		if(soundObjective){
			
			StartCoroutine("playSound");
		}
		
		rigidbody.AddForce(movement, ForceMode.VelocityChange);
		
		Destroy(gameObject,time);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	// Activarse cuando el GameObject se inicia en el juego.
	void onActivation(){

		Destroy(gameObject, destroyTime);
	}
}
