/*
 * Treats each child of this object as a named scene, hidden until it is activated as the current
 * scene or shown briefly as an optional one. initialize must run before activate. activate wakes
 * the scene's children first and its npcSpawner after them. FixedUpdate switches back to the play
 * camera once the current scene has no children left.
 */
using UnityEngine;
using System.Collections;



public class CurrentSceneScript : MonoBehaviour {
	private Transform _currentScene;
	private Transform optionalScene;
	Hashtable scenesDictionary;
	
	private Configuration _config;
	private AvatarScript _avatarScript;
	
	public string scenename = "";
	public int objInScene;
	public Transform currentScene{
		get{return _currentScene;}
	}
	
	
	void Start () {
	}
	
	public void initialize(){
		_config = Configuration.instance;
		_avatarScript = _config.avatarScript;
		scenesDictionary = new Hashtable();
		foreach (Transform trans in gameObject.transform) {
			// Hashtable.Add throws on a duplicate key, so child names must be unique.
			scenesDictionary.Add(trans.name,trans);
			trans.gameObject.SetActiveRecursively(false);
		}
	}
	
	
	void FixedUpdate () {
		if(currentScene != null){
			scenename = currentScene.name;
			objInScene = currentScene.GetChildCount();
		}
		// This repeats on every physics step while the scene stays current and empty, until
		// removeScene clears it.
		if(currentScene != null && currentScene.GetChildCount() <= 0 ){
			_avatarScript.playCamera();
			currentScene.gameObject.SetActiveRecursively(false);
			
		}
	}
	
	public void activate(string scene,bool mustDestroyPrev){
		_config.shouldDisplayDamageEffect = true;
		// Destroy is deferred to the end of the frame, so the old scene still exists while the new
		// one is chosen.
		if(mustDestroyPrev && currentScene != null) Destroy(currentScene.gameObject);
		
		
		foreach ( DictionaryEntry child in scenesDictionary)
		{
			if(child.Key.ToString() == scene){
				_currentScene = child.Value as Transform;
				_currentScene.gameObject.SetActiveRecursively(true);
				
				foreach (Transform scenechild in currentScene.gameObject.transform) {
					if(scenechild.name != "npcSpawner"){
						scenechild.SendMessage("onActivation",SendMessageOptions.DontRequireReceiver); 
					}
				}
				
				// Spawners are started in a second pass, after every other child has received
				// onActivation.
				foreach (Transform scenechild in currentScene.gameObject.transform) {
					if(scenechild.name == "npcSpawner"){
						npcSpawnerScript spawner = scenechild.GetComponent<npcSpawnerScript>();
						if(spawner){
							spawner.activate(); 
						}
					}
				}
			}
		}
	}
	
	public void activateOpcional(string scene,float time){
		foreach ( DictionaryEntry child in scenesDictionary)
		{
			if(child.Key.ToString() == scene){
				optionalScene = child.Value as Transform;
				optionalScene.gameObject.SetActiveRecursively(true);
				
				foreach (Transform scenechild in optionalScene.gameObject.transform) {
					if(scenechild.name != "npcSpawner"){
						scenechild.SendMessage("onActivation",SendMessageOptions.DontRequireReceiver); 
					}
				}
				
				// Spawners in an optional scene are never started, and the whole scene is
				// destroyed after time seconds.
				Destroy(optionalScene.gameObject,time);
			}
		}
	}

	public void removeScene(){
		// Only drops the reference and leaves the scene's active state as it is.
		if(_currentScene != null) _currentScene = null;
	}
}
