/*
 * The loader survives scene loads. Once ParametersLoaded runs, it downloads a list of texture
 * bundle names, then starts one download coroutine per non-blank line, all running at once. Each
 * finished bundle has all of its assets loaded and is kept in assetBundles. texturesLoaded becomes
 * true when the finished count reaches the total.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class TextureLoader : MonoBehaviour {

	private ArrayList assetBundles = new ArrayList();
	public int textureAmount;
	public int totalTextures;
	private PELVAVIOParameters param;
	
	public bool texturesLoaded;
	
	public void Start () {
		Debug.Log("Start TextureLoader");
		DontDestroyOnLoad(this.gameObject);
	}
	
	private void ParametersLoaded() {
		Debug.Log("TextureLoader - parameters loaded");
		param = PELVAVIOParameters.GetInstance();
		StartCoroutine(LoadTexturesFile());
	}
	
	private IEnumerator LoadTexturesFile() {
		string materialsUrl = param.GetUrl ("data/materials.txt");
		Debug.Log ("Load materials from url: "+materialsUrl);
		WWW indexData = new WWW(materialsUrl);
		yield return indexData;
		
		if (indexData.error==null) {
			this.ParseTexturesFile(indexData.data);
		} else {
			Debug.LogError("Error loading textures.xml: "+indexData.error);
		}
	}
	
	private void ParseTexturesFile(string texturesList) {
		
		// Splits on LF or CRLF, and Trim below removes any leftover whitespace, so "a\r\n\r\nb"
		// yields two textures.
		Regex rx = new Regex(@"\r?\n", RegexOptions.Singleline);
		string[] names = rx.Split(texturesList);
		textureAmount = 0;
		totalTextures = 0;
		
		foreach (string assetName in names) {
			string assetAux = assetName.Trim();
			if (assetAux.Length>0) {
				totalTextures++;
				StartCoroutine(LoadTexture(assetAux));
			}
		}		
	}
	
	private IEnumerator LoadTexture(string name) {
		string textureUrl = param.GetUrl ("unity/textures/" + name);
		Debug.Log ("LoadTexture " + name + " -> " +textureUrl);
        WWW www = new WWW(textureUrl);
		yield return www;
		// Failed downloads are counted too, so texturesLoaded means every attempt has finished,
		// not that every one succeeded.
		textureAmount++;
		if (www.error == null) {
			assetBundles.Add (www.assetBundle);
			www.assetBundle.LoadAll();
		} else {
			Debug.LogError("Error loading texture " + name + ": " + www.error);
		}

		// An empty or all-blank list starts no coroutine, so this check never runs and
		// texturesLoaded stays false.
		if (textureAmount==totalTextures) {
			texturesLoaded = true;
			Debug.Log ("termino de cargar las texturas");
		}
    }
}
