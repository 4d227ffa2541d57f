/*
 * Waits for ParametersLoaded, fetches the localized texts file and keeps its key=value lines in
 * textsDic. textsDic stays null until a load succeeds, and a failed load only logs an error.
 */
using UnityEngine;
using System.Collections;

// Textos del idioma de la pagina: lineas clave=valor de data/texts.txt.
public class LocalizationScript : MonoBehaviour {
	public Hashtable textsDic;

	private void ParametersLoaded() {
		StartCoroutine(LoadTexts());
	}

	private IEnumerator LoadTexts() {
		string url = PELVAVIOParameters.GetInstance().GetLocalizedUrl("data/texts.txt");
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null) {
			Debug.LogError("Error loading texts " + url + ": " + www.error);
			yield break;
		}
		Hashtable texts = new Hashtable();
		foreach (string line in www.data.Split('\n')) {
			int eq = line.IndexOf('=');
			// The check eq > 0 skips lines with no '=' or starting with one; a later duplicate key
			// overwrites the earlier one.
			if (eq > 0) {
				texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
		textsDic = texts;
	}
}
