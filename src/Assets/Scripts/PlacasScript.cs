/*
 * Holds the shared panel state: the language index, the promo flag and the three panels. Awake
 * reads the parameters when they are ready, finds the panels by name and leaves only HowToPlay
 * active before the other scripts' Start runs.
 */
using UnityEngine;

public class PlacasScript : MonoBehaviour {
	public GameObject howToPlay;
	public GameObject loader;
	public GameObject promo;
	
	public int idioma;
	
	public Texture2D[] textureHTP;
	public Texture2D textureLoader;

	public bool havePromo = true;
	
	public Texture2D[] texturePromo;
	// Use this for initialization
	void Awake () {
		if (PELVAVIOParameters.IsReady ()) {
			PELVAVIOParameters p = PELVAVIOParameters.GetInstance ();
			idioma = (p.Lang == "pt" ? 1 : 0);
			havePromo = p.HasPromo;
		}
		
		howToPlay = GameObject.Find("HowToPlay");
		loader = GameObject.Find("Loader");
		promo = GameObject.Find ("Promo");
		promo.active = false;
		loader.active = false;
		howToPlay.active = true;



	}
}
