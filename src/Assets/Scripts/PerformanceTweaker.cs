/*
 * Every half second, once the level has been loaded for more than three seconds, the last frame
 * time is compared with the configured tolerance; a slow frame turns off one visual feature chosen
 * by the current flags: decals first, then SSAO and colour correction on the Avatar object, then
 * shadows under this object.
 */
using UnityEngine;
using System.Collections;


public class PerformanceTweaker : MonoBehaviour {
	private Configuration _config;

	// Use this for initialization
	void Start () {
		_config = (Configuration)GameObject.Find("Game").GetComponent("Configuration");
		StartCoroutine("performanceTester");
	}
	
	IEnumerator performanceTester () {
		while(true) {
			if (Time.timeSinceLevelLoad > 3) {
				if (Time.deltaTime > _config.deltaTolerance) {
					// The flag checks are mutually exclusive, so each slow tick moves at most one
					// step down the decals, colour correction, shadows sequence.
					if (_config.shouldDisplayDecals == false && _config.shouldDisplayColorCorrection == false && _config.shouldDisplayShadows == true) {
						disableAllShadows(this.gameObject.transform);
					}
					else if (_config.shouldDisplayDecals == false && _config.shouldDisplayColorCorrection == true && _config.shouldDisplayShadows == true) {
						SSAOEffect _camerassao = (SSAOEffect)GameObject.Find("Avatar").GetComponent("SSAOEffect");
						_camerassao.enabled = false;						
						ColorCorrectionEffect _camera = (ColorCorrectionEffect)GameObject.Find("Avatar").GetComponent("ColorCorrectionEffect");
						_camera.enabled = false;						
						_config.shouldDisplayColorCorrection = false;
					}
					else if (_config.shouldDisplayDecals == true && _config.shouldDisplayColorCorrection == true && _config.shouldDisplayShadows == true) {
						print ("decals out");
						_config.shouldDisplayDecals = false;
					}
				}
			}
			yield return new WaitForSeconds (0.5f);
		}
	}
	
    /// <summary>
    /// Recurses depth-first over every descendant of scr and clears shadows on each Light it finds;
    /// scr's own Light, if any, is left alone.
    /// </summary>
    void disableAllShadows(Transform scr) {	
        foreach (Transform child in scr) {
            Light scrLight = child.GetComponent<Light>();

            if (scrLight) {
                scrLight.shadows = LightShadows.None;
            }
            disableAllShadows(child);
        }
    }
}
