/*
 * Shows a clock by moving one of clockLayers to initPosition and the rest to awayPosition.
 * updateTimer picks the layer from the elapsed share of maxTime, one layer per 10 percent, and
 * returns the remaining percent.
 */
using UnityEngine;

public class enemyTimerScript : MonoBehaviour {
	
	public GameObject[] clockLayers = new GameObject[9];
	public float size = 0.4f;
	int prevClockLayer;
	
	public Vector3 initPosition;
	public Vector3 awayPosition;
		
	public void createTimer(GameObject npc) {
		gameObject.transform.rotation = Quaternion.identity;
		
		setClockLayer(0);
	}
	
	public void updateTimer(float curTime, float maxTime, out int percent) {
		gameObject.transform.rotation = Quaternion.identity;
		// With curTime 3 and maxTime 10, newPercent is 30, the layer is 3 and percent comes out as
		// 70.
		var newPercent = (curTime * 100)/maxTime;
		var newClockLayer = (int)(newPercent / 10);
		// Layers are moved only when the index changes, not on every call.
		if (prevClockLayer != newClockLayer) {			// just in case there is a change in the layer
			setClockLayer(newClockLayer);
			prevClockLayer = newClockLayer;
		}
		percent = (int)(100 - newPercent);
	}
	
	// clockLayers is set from editor by hand
	void setClockLayer(int unit) {
		for (int i = 0; i < clockLayers.Length; i++) {
			clockLayers[i].transform.localPosition = awayPosition;
		}
		clockLayers[unit].transform.localPosition = initPosition;
	}
}
