/*
 * Destroys this object during a physics step once the configuration disables decals.
 */
using UnityEngine;

public class decalDestroyScript : MonoBehaviour {

	private Configuration _config;
	// Use this for initialization
	void Start () {
		_config = Configuration.instance;
	}
	
	public void FixedUpdate(){
		if(!_config.shouldDisplayDecals){
			Destroy(gameObject);	
		}
	}
}
