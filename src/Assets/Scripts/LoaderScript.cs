/*
 * Shows a loading screen for the scene named in nextLevel. Level streaming progress and texture
 * loading each count for half of a percentage label, and a spinner rotates by one degree per
 * FixedUpdate. Once the level can be loaded and all textures are in, the screen fades out, and
 * after the fade finishes it loads the level and deactivates itself.
 */
using UnityEngine;

public class LoaderScript : MonoBehaviour {
	public GUISkin mainMenuSkin;
	private PlacasScript _placas;
	private TextureLoader _textureLoader;
	private FadeInOut _fadeInOut;
	public float progress = 0;

	private bool _nextStep;
	public string texto;

	public Texture2D _loaderTexture;
	public Vector2 pivotPoint;
	public float angle = 0;

	public string nextLevel;

	void Start () {
		_placas = GameObject.Find("Placas").GetComponent<PlacasScript>();
		_textureLoader = GameObject.Find("StartUp").GetComponent<TextureLoader>();
		Debug.Log("LoaderScript " + _textureLoader.textureAmount +" / " + _textureLoader.totalTextures);
		guiTexture.texture = _placas.textureLoader;
		_fadeInOut = GetComponent<FadeInOut>();
		_fadeInOut.fadeIn();
	}

	void FixedUpdate () {
		if (_nextStep) {
			if (_fadeInOut.finishFade) {
				nextStep();
			}
		}
		progress = Application.GetStreamProgressForLevel (nextLevel);
		// This stays true on every later frame, so fadeOut is called repeatedly until the fade
		// finishes and nextStep runs.
		if (Application.CanStreamedLevelBeLoaded (nextLevel) && _textureLoader.texturesLoaded) {
			_fadeInOut.fadeOut();
			_nextStep = true;
		}
		angle ++;

	}

	public void OnGUI () {
		double texturePerc;
		// With no textures to load, the texture half counts as complete instead of dividing by
		// zero.
		if (_textureLoader.totalTextures <= 0) {
			texturePerc = 1d;
		}else{
			texturePerc = ((double)_textureLoader.textureAmount / (double)_textureLoader.totalTextures);
			}
				
		Debug.Log ("porcentaje de texturas:  " + texturePerc);
			
		GUI.skin = mainMenuSkin;
		// Each half is weighted by 50. For example, level progress 0.6 and 3 of 4 textures give 30
		// + 37.5, truncated to "67%".
		texto = (int)(progress * 50f + texturePerc * 50) + "%";

		Debug.Log ("total de texturas: " + _textureLoader.totalTextures + "       Cargadas: " + _textureLoader.textureAmount);
		Debug.Log ("perc de level: " + (progress * 50f) + "       perc de textures: " + (texturePerc * 50d));
		
		
		GUI.TextField(new Rect(363f,270f,35f,20f),texto);

		// The rotation changes the GUI matrix for the drawing that follows, so only the spinner
		// turns and the percentage field above stays upright.
		GUIUtility.RotateAroundPivot(angle, pivotPoint);
		
		

		GUI.DrawTexture (new Rect (Screen.width / 2 - 30, Screen.height / 2 - 30, 60, 60), _loaderTexture);
	}



	void nextStep () {
		Application.LoadLevel (nextLevel);
		gameObject.active = false;
	}
}
