/*
 * Plays the assigned clip once after delay seconds, then destroys its own game object.
 */
using UnityEngine;
using System.Collections;

public class AudioSpawnerScript : MonoBehaviour {

	public float delay;
	public AudioClip clip;

	// Use this for initialization
	void Start () {
		audio.clip = clip;
		StartCoroutine("waitAndPlay");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	

	
	IEnumerator waitAndPlay() {
	
		yield return new WaitForSeconds(delay);

		if(audio.clip != null) {
			audio.PlayOneShot(audio.clip);
			Debug.Log("play sound");
		}else{
			Debug.LogWarning("El audio no tiene clip");	
		}
		
		// Waits out the clip's length so the one-shot can finish; with no clip, the object goes at
		// once.
		Destroy(gameObject, audio.clip != null ? audio.clip.length : 0f);
	}
	
}
