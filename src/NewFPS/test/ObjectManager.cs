/*
 * Hides or shows scene objects by name and prints a message when no object matches.
 */
using UnityEngine;

public class ObjectManager : MonoBehaviour {
	
	private Configuration _config;
	
	// Use this for initialization
	void Start () {
		_config = Configuration.instance;
	}
	
	private void HideScene(string scenename){
		scenename = scenename.ToLower();
		GameObject goScene;
		// Searches only the direct children of the configured house, using the lowercased name.
		Transform trans = _config.house.transform.FindChild(scenename);
		
		if(trans == null){
			print("escribiste mal el nombre de la escena! : " + scenename);
		}else{
			goScene = trans.gameObject;
			goScene.SetActiveRecursively(false);
			// Every descendant is turned off and then the root is turned back on, so the scene
			// stays active but shows nothing.
			goScene.active = true;
		}
	}
	
	private void ShowScene(string scenename){
		
		
		GameObject goScene = GameObject.Find(scenename);
		
		if(goScene == null){
			print("escribiste mal el nombre de la escena! : " + scenename);
			return;
		}
			
		goScene.SetActiveRecursively(true);
		goScene.active = true;
	}
}
