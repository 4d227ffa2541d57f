/*
 * Hides the system cursor and draws the configured crosshair texture centered on the mouse on
 * every GUI pass.
 */
using UnityEngine;

public class DrawCrosshair : MonoBehaviour {

	private Texture2D _crosshairTexture;
	private Rect _position;
	public Vector3 coor = new Vector3();
	private Configuration _config;
	
	void Start(){
		_config = Configuration.instance;
		
		_crosshairTexture = _config.crosshairTexture;
		Screen.showCursor = false;
	}
	
	void OnGUI(){
		coor = Input.mousePosition;
		// GUI coordinates grow downward and mouse coordinates grow upward, so y is flipped against
		// Screen.height before centering.
		_position = new Rect(coor.x - _crosshairTexture.width / 2, Screen.height - coor.y - _crosshairTexture.height / 2, _crosshairTexture.width, _crosshairTexture.height);
		GUI.DrawTexture(_position, _crosshairTexture);
	}
}
