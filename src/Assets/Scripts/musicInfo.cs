using UnityEngine;

public class musicInfo : MonoBehaviour {
	
	public AudioSource audioSource;
	public float time;
	
	// Use this for initialization
	void Start () {}
}
