/*
 * Picks an audio source from the Audio object, or from GUI if Audio is absent, and assigns it a
 * clip loaded from a URL that PELVAVIOParameters builds from the music path. Update then starts
 * playback once the clip is ready.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {

	public AudioSource audioS;
	public string audiotext = "http://giss.tv:8000/fmr.ogg";
	private Configuration _config;
	
	// Use this for initialization
	void Start () {	
		GameObject sonido = GameObject.Find("Audio");
		
		if(sonido != null){
			audioS = sonido.GetComponent<AudioSource>();
		}else{
			audioS = GameObject.Find("GUI").GetComponent<AudioSource>();	
		}
				
		_config = Configuration.instance;
		
		PELVAVIOParameters param = PELVAVIOParameters.GetInstance();
		
		WWW myWWW  = new WWW(param.GetUrl("music/"+audiotext));
		if(audioS != null && myWWW.error == null){
			audioS.clip = myWWW.audioClip;
		}else{
			print(myWWW.error);	
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame, so a clip that has finished is started again.
		if(audioS != null && !audioS.isPlaying){ 
			if(audioS.clip != null && audioS.clip.isReadyToPlay){
				print ("play music");
				audioS.Play();
			}
		}
	}
}
