using UnityEngine;
using System.Collections;

public class musicManager : MonoBehaviour {
	public AudioSource music1;
	public AudioSource music2;
	public AudioSource currentSource;
	public musicInfo newInfo; //information for the new source of music
	public musicInfo oldInfo; //information for the old source of music to insert the fadeoff of it 

	Configuration _config;
	public float timeToFade;


	void Start () {
		currentSource = music1;
		_config = Configuration.instance;
		GameObject audio= GameObject.Find("Audio");
		if(audio!=null){
			audio.audio.Stop();
		}


		oldInfo = this.gameObject.AddComponent<musicInfo>();
		newInfo = this.gameObject.AddComponent<musicInfo>();
		startMusicStream();
		StartCoroutine("startWhenYouCan");
		

	}
	IEnumerator startWhenYouCan(){
		while(true){
			if(currentSource==newInfo.audioSource){
				if(!currentSource.isPlaying && currentSource.clip.isReadyToPlay)
					currentSource.Play();
			}
			yield return new WaitForSeconds(0.5f);
		}
		
	}

	void startMusicStream(){
		Parameters.CreateFakeIfNotCreated(gameObject);
		PELVAVIOParameters pars_singleton = PELVAVIOParameters.GetInstance();
		WWW w = new WWW(pars_singleton.GetUrl("music/" + _config.sounds.mus_action));
		if (w.error != null) {
			Debug.LogError("ERROR CARGANDO STREAM DE MUSICA "+pars_singleton.GetUrl("tools/music/"+_config.sounds.mus_action));
			Destroy(this);
		} else {
			_config.sounds.mus_action_clip = w.audioClip;
		}

		WWW w2 = new WWW( pars_singleton.GetUrl ("music/" + _config.sounds.mus_suspense));
		if (w2.error != null) {
			Debug.LogError("ERROR CARGANDO STREAM DE MUSICA "+pars_singleton.GetUrl("tools/music/" + _config.sounds.mus_suspense));
			Destroy(this);
		} else {
			_config.sounds.mus_suspense_clip = w2.audioClip;
		}
		
		WWW w3 = new WWW( pars_singleton.GetUrl ("music/" + _config.sounds.mus_actionsuspense));
		if (w3.error != null) {
			Debug.LogError("ERROR CARGANDO STREAM DE MUSICA "+pars_singleton.GetUrl("tools/music/"+_config.sounds.mus_actionsuspense));
			Destroy(this);
		} else {
			_config.sounds.mus_actionsuspense_clip = w3.audioClip;
		}
	}

	//In this function we call a corroutine for changing the source of the music.
	//It is important to stop the other corroutine before change the newInfo or oldInfo to avoid errors.
	//
	public void musicCrossfade (string newClip){
		StopCoroutine ("slowFadeOut");
		StopCoroutine ("slowFadeIn");
		if (newInfo.audioSource) {
			oldInfo.audioSource = newInfo.audioSource;
			oldInfo.time = timeToFade;
			StartCoroutine ("slowFadeOut", oldInfo);
		}
		
	
		if (newInfo.audioSource == music1) {
			newInfo.audioSource = music2;
			currentSource=music2;
		} else {
			newInfo.audioSource = music1;
			currentSource=music1;
		}

		newInfo.time = timeToFade;
		if (newClip.ToLower()=="sus") {
			newInfo.audioSource.clip=_config.sounds.mus_suspense_clip;
		} else if (newClip.ToLower()=="accsus"){
			newInfo.audioSource.clip=_config.sounds.mus_actionsuspense_clip;
		} else if (newClip.ToLower()=="acc"){
			newInfo.audioSource.clip=_config.sounds.mus_action_clip;
		}
		newInfo.audioSource.loop = true;
		StartCoroutine ("slowFadeIn", newInfo);
	}

	//Corroutine for handling the stop of the src of sound. 
	//Stops the sound completely once the fading of the sound has completed
	//
	IEnumerator slowFadeOut(musicInfo info){
		while(info.audioSource.audio.volume>0){
			info.audioSource.audio.volume-=(info.time/100);
			yield return new WaitForFixedUpdate();
		}
		info.audioSource.Stop ();
	}

	//Corroutine for handling the changing of the src of sound. 
	//Increases the volume of the sound time by time until reachs 1
	IEnumerator slowFadeIn(musicInfo info){
		while(info.audioSource.audio.volume<1){
			info.audioSource.audio.volume += info.time / 100;
			yield return new WaitForFixedUpdate();
		}
	}
}
