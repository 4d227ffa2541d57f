/*
 * Holds the game's settings and the references its scripts share. Awake publishes the component in
 * the static instance, so other scripts reach everything through Configuration.instance once it
 * has woken. The values here are defaults, and Levels.Game replaces most of them.
 */
using UnityEngine;

// Configuracion del juego: va en el objeto "Game"; las referencias se asignan desde el inspector.
public class Configuration : MonoBehaviour {
	/// <summary>
	/// This is null until Awake runs, and a second Configuration that wakes replaces the first.
	/// </summary>
	public static Configuration instance;
	/// <summary>
	/// A single random generator, shared through the instance.
	/// </summary>
	public System.Random rand = new System.Random();

	// avatar
	public GameObject avatar;
	public AvatarScript avatarScript;
	public int avatar_maxBullets = 6;
	public int avatar_maxSBullets = 10;
	public int avatar_maxLifes = 3;

	// puntos
	public int points_normalshot = 10;
	public int points_headshot = 50;
	public int points_hostage = 100;
	public int points_star = 200;
	public int points_lives = 100;

	// disparos
	public float pistol_force = 5f;
	public float shotgun_force = 10f;
	public float bulletHoleDrawDistance = 50f;
	public float bulletHoleDestroyTime = 5f;

	// escenas
	public GameObject currentScene;
	public CurrentSceneScript currentSceneScript;
	public float optionalSceneDestroyTime = 10f;
	public GameObject house;

	// rendimiento
	public float deltaTolerance = 0.1f;
	public bool shouldDisplayDecals = true;
	public bool shouldDisplayColorCorrection = true;
	public bool shouldDisplayShadows = true;
	public bool shouldDisplayDamageEffect = true;

	public bool isPaused;

	public ScoreSaveScript scoreGlobal;
	public PrefabsDefinitions prefabs;
	public SoundsDefinitions sounds;
	public HUDScript hudScript;
	public GameObject menuInGame;

	// GUI
	public GUISkin menuSkin;
	public Texture2D bulletTexture;
	public Texture2D shotgunTexture;
	public Texture2D life_full;
	public Texture2D gunTextureOn;
	public Texture2D shotGunTextureOn;
	public Texture2D crosshairTexture;
	public Texture2D quitTexture;

	void Awake() {
		instance = this;
	}
}
