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
}
