// The editor's scenes: each level's objects, names, components and fields, wired as the inspector held them.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Each level is a build method registered with Host by name. World.Load removes the old root
/// objects, runs the method with Awake held back, and then wakes what it made. So these methods
/// only create objects and set fields, and never rely on Awake having run.
/// </summary>
public static class Levels {
	// The site's folder web/, found by walking up from the current directory or the program's folder.
	public static string WebRoot {
		get {
			// A web/ folder above the current directory wins over one above the program's folder.
			// Each start is walked up until DirectoryInfo.Parent gives null at the root.
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent) {
					string web = Path.Combine(d.FullName, "web");
					// A web folder counts only when it holds game.unity3d, and the first match
					// going upward is returned.
					if (File.Exists(Path.Combine(web, "game.unity3d"))) { return web; }
				}
			}
			// Thrown only after both starts have reached the root; the message names only the
			// current directory.
			throw new DirectoryNotFoundException("no web/ folder above " + Directory.GetCurrentDirectory());
		}
	}

	// The page's start: the player's URL with the page parameters as its query, the levels, the first level.
	public static void Start(string level, string query) {
		Application.absoluteURL = new Uri(Path.Combine(WebRoot, "game.unity3d")).AbsoluteUri + (query.Length > 0 ? "?" + query : "");
		// This matches the default size that Tex gives its textures.
		Host.SetScreen(800, 600);
		// Registration must come before any load, because World.Load looks the name up among the
		// registered levels and only logs an error for an unknown one.
		Register();
		// Every start runs as from the Menu: createMainObjects makes StartUp, which reads the page; a frame later the texts are in.
		if (!string.Equals(level, "Menu", StringComparison.OrdinalIgnoreCase)) {
			// The requested level's World.Load later removes every root object not marked to keep,
			// so only what is kept from this warm-up reaches that level.
			MainObjects();
			// Each Host.Frame runs pending Start calls, then FixedUpdate and Update, coroutine
			// steps, GUI passes and due destroys.
			Host.Frame();
			Host.Frame();
		}
		// Host.LoadLevel calls World.Load directly, unlike Application.LoadLevel, which only
		// queues the name for the end of Host.Frame. So the level is fully built before Start
		// returns.
		Host.LoadLevel(level);
	}

	// Where the main camera sees a collider's centre: GUI point (top-left origin) and depth.
	public static Vector3 ScreenPoint(Collider c) {
		// Only a BoxCollider or a SphereCollider is expected, since any collider that is not a box
		// is cast to SphereCollider. The centre is in the collider's local space, so
		// TransformPoint first moves it to world space.
		Vector3 center = c is BoxCollider ? ((BoxCollider)c).center : ((SphereCollider)c).center;
		Vector3 p = Camera.main.WorldToScreenPoint(c.transform.TransformPoint(center));
		// Screen space counts y up from the bottom and GUI space counts down from the top. On the
		// 600-pixel-high screen, a screen y of 150 becomes 450. z is the camera distance that
		// WorldToScreenPoint gives.
		return new Vector3(p.x, Screen.height - p.y, p.z);
	}

	/// <summary>
	/// World.FindLevel matches names without regard to case, and registering a name again replaces
	/// its build action. placas and intro share Placas and differ only by its flag; lose and win
	/// share End and differ by plate type and music file.
	/// </summary>
	public static void Register() {
		Host.RegisterLevel("Menu", Menu);
		Host.RegisterLevel("placas", () => Placas(false));
		Host.RegisterLevel("intro", () => Placas(true));
		Host.RegisterLevel("game", Game);
		Host.RegisterLevel("lose", () => End<LoseScript>("lose.ogg"));
		Host.RegisterLevel("win", () => End<WinScript>("win.ogg"));
		Host.RegisterLevel("form", Form);
		Host.RegisterLevel("popup", () => Obj("popup").AddComponent<PopupExample>());
		Host.RegisterLevel("outdoor", Outdoor);
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so the coordinates are relative to the parent;
		// with no parent they are world coordinates.
		if (parent != null) { go.transform.parent = parent.transform; }
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	/// <summary>
	/// Only the name and size are set. The 800x600 default matches the screen size that Start sets.
	/// </summary>
	static Texture2D Tex(string name, int w = 800, int h = 600) { return new Texture2D(w, h) { name = name }; }
	static AudioClip Clip(string name, float length = 1) { return new AudioClip(name, length); }
	/// <summary>
	/// center and size are in the object's local space, so the box moves and turns with its object.
	/// </summary>
	static void Box(GameObject go, float cx, float cy, float cz, float sx, float sy, float sz) {
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.center = new Vector3(cx, cy, cz);
		b.size = new Vector3(sx, sy, sz);
	}
	/// <summary>
	/// Kinematic bodies are moved by code rather than by forces. Gravity defaults to on, and only
	/// the crate turns it off.
	/// </summary>
	static Rigidbody Body(GameObject go, bool kinematic, bool gravity = true) {
		Rigidbody r = go.AddComponent<Rigidbody>();
		r.isKinematic = kinematic;
		r.useGravity = gravity;
		return r;
	}
	// A plate: ButtonScript, FadeInOut and GUITexture before its own script (Start runs in that order).
	static T Plate<T>(string name, Texture2D texture, GameObject parent = null) where T : MonoBehaviour {
		GameObject go = Obj(name, parent);
		go.AddComponent<ButtonScript>();
		go.AddComponent<FadeInOut>();
		// Most callers here pass null, which leaves the GUITexture with no texture.
		go.AddComponent<GUITexture>().texture = texture;
		return go.AddComponent<T>();
	}

	static void Menu() {
		// This is the same MainObjects that Start builds before loading any level other than Menu.
		MainObjects();
		Obj("Audio").AddComponent<AudioSource>();
		Plate<CoverScript>("Cover", Tex("cover")).mainMenuSkin = new GUISkin();
	}

	// The Menu's createMainObjects, with the StartUp prefab kept under an inactive holder.
	static void MainObjects() {
		// The holder is made inactive before StartUp is added under it, so the prefab's behaviours
		// are never live and World.Added never wakes them. World.Clone gives a copy no parent and
		// copies StartUp's own active flag, so a clone of the prefab is live and does wake.
		GameObject prefabs = Obj("Prefabs");
		prefabs.active = false;
		Obj("MainObjects").AddComponent<createMainObjects>().startupPrefab = StartUp(prefabs);
	}

	// The page's parameters, the texture loader and the texts: the Menu's prefab.
	static GameObject StartUp(GameObject parent) {
		GameObject startUp = Obj("StartUp", parent);
		// Parameters comes first. Its Awake reads the page URL and sends ParametersLoaded to this
		// object, which LocalizationScript answers by starting its text load.
		startUp.AddComponent<Parameters>();
		startUp.AddComponent<TextureLoader>();
		startUp.AddComponent<LocalizationScript>();
		return startUp;
	}

	static void Placas(bool intro) {
		// One skin is shared by every plate of this level, so a change to it shows on all of them.
		GUISkin skin = new GUISkin();
		PlacasScript placas = Obj("Placas").AddComponent<PlacasScript>();
		// Textures come in pairs with _es first and _pt second, the same order used in End and
		// Form.
		placas.textureHTP = new[] { Tex("htp_es"), Tex("htp_pt") };
		placas.texturePromo = new[] { Tex("promo_es"), Tex("promo_pt") };
		placas.textureLoader = Tex("loader");
		// intro uses IntroScript with an intro texture and sets _guiSkin; placas uses
		// HowToPlayScript with no texture and sets mainMenuSkin. Either way the plate is named
		// HowToPlay under Placas.
		if (intro) { Plate<IntroScript>("HowToPlay", Tex("intro"), placas.gameObject)._guiSkin = skin; }
		else { Plate<HowToPlayScript>("HowToPlay", null, placas.gameObject).mainMenuSkin = skin; }
		Plate<PromoScript>("Promo", null, placas.gameObject).mainMenuSkin = skin;
		LoaderScript loader = Plate<LoaderScript>("Loader", null, placas.gameObject);
		loader.mainMenuSkin = skin;
		loader.nextLevel = "game";
		loader._loaderTexture = Tex("loader_icon", 60, 60);
		ChatGenerator chat = loader.gameObject.AddComponent<ChatGenerator>();
		chat._guiSkin = skin;
		// The chat is given the loader's own icon texture object, not a second texture.
		chat._loaderTexture = loader._loaderTexture;
		chat.chatTexts = new[] { "CENTRAL: ¿ME COPIA, AGENTE?", "AGENTE: FUERTE Y CLARO.", "CENTRAL: HAY REHENES EN LA CASA.", "AGENTE: ENTRO AHORA." };
	}

	/// <summary>
	/// There are 17 clip names. Game turns each one into a one-unit AnimationClip once, and every
	/// enemy's mesh gets those same clip objects.
	/// </summary>
	static readonly string[] npcClips = { "idle", "walking", "running", "running_aiming", "shooting", "shooting_up", "shooting_down",
		"idle_shooting_up", "idle_shooting_down", "covering_left", "covering_right", "covering_down", "uncovering_left",
		"uncovering_right", "uncovering_up", "kick", "roll" };

	static void Game() {
		GUISkin skin = new GUISkin();
		GameObject game = Obj("Game");
		// The three definition components sit on Game. The end of Game stores them, together with
		// the other objects, in Configuration.
		Configuration config = game.AddComponent<Configuration>();
		PrefabsDefinitions prefabs = game.AddComponent<PrefabsDefinitions>();
		SoundsDefinitions sounds = game.AddComponent<SoundsDefinitions>();
		sounds.snd_shoot01 = Clip("snd_shoot01", 0.5f);
		sounds.snd_bounce01 = Clip("snd_bounce01", 0.5f);
		sounds.snd_sgshoot01 = Clip("snd_sgshoot01", 0.8f);
		sounds.snd_reload01 = Clip("snd_reload01");
		sounds.snd_reload02 = Clip("snd_reload02", 0.5f);
		sounds.snd_npcDies = new[] { Clip("snd_npcDies01"), Clip("snd_npcDies02") };
		sounds.snd_npcFall01 = Clip("snd_npcFall01");
		sounds.snd_hit01 = Clip("snd_hit01");
		sounds.snd_hithoustage = Clip("snd_hithoustage");
		sounds.snd_avatarDies01 = Clip("snd_avatarDies01", 2);
		sounds.snd_stepWalk = Clip("snd_stepWalk");
		sounds.snd_stepStair = Clip("snd_stepStair");
		sounds.snd_stepRun = Clip("snd_stepRun");
		sounds.snd_stepMetal = Clip("snd_stepMetal");
		sounds.snd_stepConcrete = Clip("snd_stepConcrete");
		sounds.snd_stepCarpet = Clip("snd_stepCarpet");
		sounds.snd_stepTile = Clip("snd_stepTile");
		sounds.snd_lockedDoor = Clip("snd_lockedDoor");
		sounds.snd_fall = Clip("snd_fall");
		sounds.snd_fallVoice = Clip("snd_fallVoice");
		sounds.snd_breathing = Clip("snd_breathing", 3);
		sounds.snd_powerUpShootgun = Clip("snd_powerUpShootgun");
		sounds.snd_powerUpSheriffStar = Clip("snd_powerUpSheriffStar");
		sounds.snd_powerUpMedicKit = Clip("snd_powerUpMedicKit");
		sounds.snd_enemyShoot1 = Clip("snd_enemyShoot1", 0.5f);
		sounds.snd_enemyShoot2 = Clip("snd_enemyShoot2", 0.5f);
		sounds.snd_enemyShoot3 = Clip("snd_enemyShoot3", 0.5f);
		sounds.snd_tilesRunning = Clip("snd_tilesRunning");
		sounds.snd_woodRunning = Clip("snd_woodRunning");
		// The music fields hold file names, not clips.
		sounds.mus_action = "action.ogg";
		sounds.mus_suspense = "suspense.ogg";
		sounds.mus_actionsuspense = "actionsuspense.ogg";

		// The avatar: the main camera riding the rail clip.
		GameObject avatar = Obj("Avatar");
		// The MainCamera tag is what Camera.main looks for, and ScreenPoint reads the camera
		// through Camera.main.
		avatar.tag = "MainCamera";
		avatar.AddComponent<Camera>();
		// The rail clip is added under its own name, MoV_CAM, and carries the events listed in
		// Rail.
		avatar.AddComponent<Animation>().AddClip(Rail(), "MoV_CAM");
		avatar.AddComponent<AudioSource>();
		AvatarScript avatarScript = avatar.AddComponent<AvatarScript>();
		avatarScript.camVelocity = 1;
		avatar.AddComponent<ShootScript>();
		avatar.AddComponent<InputScript>();
		avatar.AddComponent<GuiUpdaterScript>();
		HUDScript hud = avatar.AddComponent<HUDScript>();
		avatar.AddComponent<DrawCrosshair>();
		avatar.AddComponent<StepSoundSelector>();
		avatar.AddComponent<AudioModeScript>();
		musicManager music = avatar.AddComponent<musicManager>();
		music.timeToFade = 2;
		avatar.AddComponent<ObjectManager>();
		avatar.AddComponent<CamaraScripts>();
		avatar.AddComponent<SSAOEffect>();
		avatar.AddComponent<ColorCorrectionEffect>();
		// Each pair gives a child object's name and the name of that child's one-unit clip.
		foreach (string[] cam in new[] { new[] { "Camara_Dead", "CAM_dead" }, new[] { "Camara_Idle", "CAM_idle" }, new[] { "Camara_Hit", "CAM_balazo" } }) {
			Obj(cam[0], avatar).AddComponent<Animation>().AddClip(new AnimationClip(cam[1], 1), cam[1]);
		}
		Obj("StepsSounds", avatar).AddComponent<AudioSource>();
		Obj("BreathingSound", avatar).AddComponent<AudioSource>();
		music.music1 = Obj("Music1", avatar).AddComponent<AudioSource>();
		music.music2 = Obj("Music2", avatar).AddComponent<AudioSource>();
		// Both music sources start at volume 0.
		music.music1.volume = music.music2.volume = 0;

		// The prefabs, kept under an inactive holder.
		GameObject holder = Obj("Prefabs");
		// The holder is inactive, so everything added under it stays dormant: World.Added does not
		// wake it, and World.Call skips it.
		holder.active = false;
		prefabs.partEmiterPrefab = Emitter("partEmiter", holder, true);
		prefabs.bloodEmiterPrefab = Emitter("bloodEmiter", holder, true);
		// The wood emitter gets a ParticleSpawn only, with no ParticleEmitter.
		prefabs.woodEmiterPrefab = Emitter("woodEmiter", holder, false);
		prefabs.shootLightPrefab = Obj("shootLight", holder);
		prefabs.shootLightPrefab.AddComponent<Light>();
		// Bullet holes and blood holes are one and the same object.
		prefabs.bulletHolePrefab = prefabs.bloodHolePrefab = Obj("bulletHole", holder);
		prefabs.bulletHolePrefab.AddComponent<decalDestroyScript>();
		prefabs.scoreSpawn = Obj("scoreSpawn", holder);
		prefabs.scoreSpawn.AddComponent<TextMesh>();
		prefabs.enemyShootFlash = Obj("enemyShootFlash", holder);
		prefabs.enemyTimer = Obj("enemyTimer", holder);
		enemyTimerScript timer = prefabs.enemyTimer.AddComponent<enemyTimerScript>();
		timer.initPosition = new Vector3(0, 2.3f, 0);
		timer.awayPosition = new Vector3(0, -100, 0);
		// Ten children named clock0 to clock9 fill clockLayers in index order.
		timer.clockLayers = new GameObject[10];
		for (int i = 0; i < timer.clockLayers.Length; i++) { timer.clockLayers[i] = Obj("clock" + i, prefabs.enemyTimer); }
		prefabs.shoot_model = Obj("enemyBullet", holder);
		prefabs.shoot_model.AddComponent<enemyBulletScript>();
		GameObject ragdoll = Obj("ragdoll", holder);
		ragdoll.layer = 2;
		Body(ragdoll, false);
		// A box centre of 1 and a height of 1.8 span local y from 0.1 to 1.9.
		Box(ragdoll, 0, 1, 0, 0.6f, 1.8f, 0.4f);
		ragdoll.AddComponent<AudioSource>();
		ragdoll.AddComponent<npcRagDollScript>();
		ragdoll.AddComponent<npcFallSoundScript>();
		// This object is not under the holder; it sits at the root and is switched off on its own.
		prefabs.avatarBloodStain = Obj("avatarBloodStain");
		prefabs.avatarBloodStain.AddComponent<GUITexture>().texture = Tex("blood_stain");
		prefabs.avatarBloodStain.active = false;

		// The action scenes, 10 units in front of the camera; each blocking scene's children all go in the end.
		GameObject current = Obj("CurrentScene");
		CurrentSceneScript currentScene = current.AddComponent<CurrentSceneScript>();
		AnimationClip[] clips = Array.ConvertAll(npcClips, n => new AnimationClip(n, 1));
		Transform doll = ragdoll.transform;

		GameObject scene1 = Obj("scene1", current);
		// Enemy places by world position, so walker stands at x -4, y -1.5, z 10, turned 90
		// degrees about y.
		GameObject walker = Enemy("walker", scene1, -4, 10, 90, clips, doll);
		npcWalker walk = walker.AddComponent<npcWalker>();
		walk.velocity = 1;
		walk.newAngle = new Quaternion(0, 90, 0, 0);
		// Each enemy's first script starts enabled, while Idle adds the script it hands over to in
		// a disabled state.
		walk.nextScript = Idle<npcCroucher>(walker);
		GameObject runner = Enemy("runner", scene1, 2, 16, 180, clips, doll);
		npcRunner run = runner.AddComponent<npcRunner>();
		run.velocity = 3;
		run.isAiming = true;
		run.nextScript = Idle<npcIdleShooting>(runner);
		GameObject target = Obj("target", scene1, 4, -0.5f, 10);
		target.AddComponent<npcShootCounter>();
		for (int i = 0; i < 3; i++) {
			// The formula 0.6 * (i - 1) puts the three bottles at -0.6, 0 and 0.6 across the
			// target.
			GameObject bottle = Obj("bottle" + i, target, 0.6f * (i - 1), 0, 0);
			Body(bottle, true);
			Box(bottle, 0, 0, 0, 0.3f, 0.5f, 0.3f);
			bottle.AddComponent<npcRagDollScript>();
		}

		GameObject optional1 = Obj("optional1", current);
		GameObject hostage = Obj("hostage", optional1, -1, -1.5f, 11);
		// A box centre of 0.9 and a height of 1.8 make the hostage span 1.8 units up from its
		// origin at y -1.5.
		hostage.tag = "Hostage";
		Box(hostage, 0, 0.9f, 0, 0.6f, 1.8f, 0.4f);
		hostage.AddComponent<hostageScript>();
		// The tag decides which power-up an object is. The tags are used exactly as written here.
		PowerUp("shotgun", "ShootGun", optional1, -3, 1);
		PowerUp("medicKit", "MedicKit", optional1, 0, 1.5f);
		PowerUp("star", "ShreiffStar", optional1, 3, 1.5f);

		GameObject scene2 = Obj("scene2", current);
		GameObject kicker = Enemy("kicker", scene2, -2, 10, 180, clips, doll);
		npcKicker kick = kicker.AddComponent<npcKicker>();
		kick.prevTime = 1;
		kick.time = 1;
		kick.nextScript = Idle<npcCroucher>(kicker);
		GameObject crate = Obj("crate", scene2, -3.2f, -1.1f, 10);
		// The crate is not kinematic but has no gravity, so it stays where it is unless something
		// moves or pushes it.
		Body(crate, false, false);
		Box(crate, 0, 0, 0, 0.8f, 0.8f, 0.8f);
		invColliderScript prop = crate.AddComponent<invColliderScript>();
		prop.movement = new Vector3(-4, 2, 0);
		prop.time = 2;
		prop.soundEffect = Clip("snd_crate");
		prop.soundObjective = crate;
		GameObject spawnerObj = Obj("npcSpawner", scene2);
		npcSpawnerScript spawner = spawnerObj.AddComponent<npcSpawnerScript>();
		GameObject gunman1 = Enemy("gunman1", spawnerObj, 1.5f, 10, 180, clips, doll);
		npcIdleShooting aimsUp = gunman1.AddComponent<npcIdleShooting>();
		aimsUp.forcedStates = new[] { 1 };
		aimsUp.IdleState = 0;
		GameObject gunman2 = Enemy("gunman2", spawnerObj, 3.5f, 12, 180, clips, doll);
		npcCroucher hidesLeft = gunman2.AddComponent<npcCroucher>();
		hidesLeft.forcedStates = new[] { 1, 3 };
		hidesLeft.HideState = 0;
		// foes and times are filled in the same order, one time per foe: gunman1 goes with 0.5 and
		// gunman2 with 1.5.
		spawner.foes = new[] { gunman1, gunman2 };
		spawner.times = new[] { 0.5f, 1.5f };

		GameObject scene3 = Obj("scene3", current);
		GameObject boss = Enemy("boss", scene3, 0, 10, 180, clips, doll);
		// Enemy has already added npcScript, and here the boss's health is raised to 300.
		boss.GetComponent<npcScript>().health = 300;
		bossAIScript ai = boss.AddComponent<bossAIScript>();
		ai.forcedStates = new int[0];
		ai.velocity = 0.2f;

		GameObject saved = Obj("unDestroyedObjets");
		ScoreSaveScript scoreSave = Obj("scoreSave", saved).AddComponent<ScoreSaveScript>();

		MenuInGame menu = Plate<MenuInGame>("MenuInGame", null);
		menu.gameObject.AddComponent<HowToPlayInGame>().mainMenuSkin = skin;
		// The menu is switched off before the level's AwakeAll, so its behaviours do not wake with
		// the rest of the level.
		menu.gameObject.active = false;

		// The house: parts that the rail shows and hides, a wall behind the scenes, a vase, the floor under them.
		GameObject house = Obj("house");
		GameObject hall = Obj("hall", house);
		// The wall stands at z 20, behind every enemy, since the enemies stand at z 10 to 16.
		Box(Obj("wall", hall, 0, 0, 20), 0, 0, 0, 40, 20, 1);
		GameObject curtain = Obj("curtain", hall, 6.5f, 0, 12);
		curtain.tag = "Wood";
		Box(curtain, 0, 0, 0, 1, 4, 0.2f);
		GameObject table = Obj("table", Obj("kitchen", house), -6, -1, 14);
		table.tag = "Wood";
		Box(table, 0, 0, 0, 2, 1, 1);
		GameObject vase = Obj("vase", house, 0, -1.2f, 9);
		vase.tag = "Breakable";
		Body(vase, true);
		Box(vase, 0, 0, 0, 0.4f, 0.6f, 0.4f);
		vase.AddComponent<BreakableObject>();
		Obj("fixed", vase);
		Obj("broken", vase).active = false;
		// A floor centre of y -2 with a height of 1 puts the floor's top at y -1.5, which is where
		// Enemy sets every enemy's feet.
		Box(Obj("floor", null, 0, -2, 10), 0, 0, 0, 40, 1, 40);
		GameObject tweaker = Obj("PerformanceTweaker");
		tweaker.AddComponent<PerformanceTweaker>();
		Obj("lamp1", tweaker).AddComponent<Light>().shadows = LightShadows.Hard;
		Obj("lamp2", tweaker).AddComponent<Light>().shadows = LightShadows.Hard;
		GameObject radio = Obj("radio");
		radio.AddComponent<AudioSource>();
		AudioSpawnerScript radioSpawner = radio.AddComponent<AudioSpawnerScript>();
		radioSpawner.delay = 1;
		radioSpawner.clip = Clip("snd_radio", 2);

		// The wiring comes last, once every referenced object exists. The values below replace
		// Configuration's field defaults; for example, points_normalshot goes from 10 to 100 and
		// bulletHoleDrawDistance from 50 to 30.
		config.avatar = avatar;
		config.avatarScript = avatarScript;
		config.currentScene = current;
		config.currentSceneScript = currentScene;
		config.scoreGlobal = scoreSave;
		config.prefabs = prefabs;
		config.sounds = sounds;
		config.hudScript = hud;
		config.menuInGame = menu.gameObject;
		config.house = house;
		config.menuSkin = skin;
		config.bulletTexture = Tex("bullet", 12, 30);
		config.shotgunTexture = Tex("shell", 12, 30);
		config.life_full = Tex("life_full", 40, 40);
		config.gunTextureOn = Tex("gun_on", 60, 40);
		config.shotGunTextureOn = Tex("shotgun_on", 60, 40);
		config.crosshairTexture = Tex("crosshair", 32, 32);
		config.quitTexture = Tex("quit", 300, 200);
		config.avatar_maxBullets = 6;
		config.avatar_maxSBullets = 10;
		config.avatar_maxLifes = 3;
		config.points_normalshot = 100;
		config.points_headshot = 200;
		config.points_hostage = 300;
		config.points_lives = 500;
		config.points_star = 1000;
		config.pistol_force = 5;
		config.shotgun_force = 10;
		config.bulletHoleDrawDistance = 30;
		config.bulletHoleDestroyTime = 10;
		config.optionalSceneDestroyTime = 10;
		config.deltaTolerance = 0.1f;
		config.shouldDisplayDecals = config.shouldDisplayColorCorrection = config.shouldDisplayShadows = config.shouldDisplayDamageEffect = true;
	}

	// The rail: the avatar's walk through the house, stopping at each action scene until it is cleared.
	static AnimationClip Rail() {
		// The clip length of 13 equals the time of the last event, callWin.
		AnimationClip rail = new AnimationClip("MoV_CAM", 13);
		// The array holds flat triplets of time, function name and string parameter, 26 events in
		// all. Every time must be a float literal such as 2f, because (float) on a boxed int or
		// double throws InvalidCastException. The array length must also stay a multiple of three.
		object[] events = {
			0f, "startSteps", "walk", 0.2f, "musicCrossfade", "sus", 0.5f, "HideScene", "Kitchen", 1.2f, "startSteps", "carpet", 1.6f, "startSteps", "stair",
			2f, "musicCrossfade", "acc", 2f, "actionScene", "scene1", 2f, "createActionScene", "scene1", 2.1f, "createOptionalActionScene", "optional1",
			3f, "startSteps", "concrete", 4f, "desactivateGameObject", "curtain", 4f, "startSteps", "run", 4.5f, "startSteps", "runwood",
			5f, "actionScene", "scene2", 5f, "createActionScene", "scene2", 6f, "startSteps", "runtile",
			7f, "ShowScene", "kitchen", 7f, "startSteps", "tiles", 8f, "musicCrossfade", "accsus", 8.5f, "startSteps", "metal",
			9f, "actionScene", "scene3", 9f, "createActionScene", "scene3", 10.5f, "startSteps", "lockeddoor",
			11f, "fallSound", null, 12f, "stopStepsSounds", null, 13f, "callWin", null };
		// The loop steps by three, reading the function from i + 1 and its parameter from i + 2;
		// the parameter is null for the last three events.
		for (int i = 0; i < events.Length; i += 3) {
			rail.AddEvent(new AnimationEvent { time = (float)events[i], functionName = (string)events[i + 1], stringParameter = (string)events[i + 2] });
		}
		return rail;
	}

	// outdoor: the outdoor clip plays by itself; its event at the end calls loadNextScene.
	static void Outdoor() {
		GameObject outdoor = Obj("Outdoor");
		outdoor.AddComponent<OutDoorScript>();
		AnimationClip clip = new AnimationClip("outdoor", 5);
		// The event's time equals the clip's length of 5, so it fires at the clip's end.
		clip.AddEvent(new AnimationEvent { time = 5, functionName = "loadNextScene" });
		Animation animation = outdoor.AddComponent<Animation>();
		animation.AddClip(clip, clip.name);
		animation.Play();
	}

	static GameObject Emitter(string name, GameObject holder, bool particles) {
		GameObject go = Obj(name, holder);
		if (particles) { go.AddComponent<ParticleEmitter>(); }
		// With particles false, the object gets only this ParticleSpawn.
		go.AddComponent<ParticleSpawn>().lifeTime = 1;
		return go;
	}

	// An enemy standing on the floor: hit colliders, the animated mesh, the gun pivot, its timer and the ragdoll it dies into.
	static GameObject Enemy(string name, GameObject parent, float x, float z, float yaw, AnimationClip[] clips, Transform ragdoll) {
		GameObject e = Obj(name, parent);
		// The world position is set after parenting, so the feet sit at y -1.5 with the given x
		// and z, whatever the parent's position.
		e.transform.position = new Vector3(x, -1.5f, z);
		e.transform.rotation = Quaternion.Euler(0, yaw, 0);
		// The body is kinematic, so forces do not move the enemy itself. npcScript is handed the
		// shared ragdoll prefab's transform.
		Body(e, true);
		e.AddComponent<npcScript>().ragdoll = ragdoll;
		e.AddComponent<npcAnimator>();
		e.AddComponent<npcTimerScript>().timeSpeed = 0.04f;
		GameObject head = Obj("head", e);
		head.tag = "Blood";
		// Head and body are separate children, both tagged Blood. The head is a sphere of radius
		// 0.2 at height 1.7, and the body is a box spanning heights 0.1 to 1.4.
		SphereCollider skull = head.AddComponent<SphereCollider>();
		skull.center = new Vector3(0, 1.7f, 0);
		skull.radius = 0.2f;
		GameObject body = Obj("body", e);
		body.tag = "Blood";
		Box(body, 0, 0.75f, 0, 0.6f, 1.3f, 0.4f);
		Animation anim = Obj("mesh", e).AddComponent<Animation>();
		// The mesh loops by default and holds all the shared clips.
		anim.wrapMode = WrapMode.Loop;
		foreach (AnimationClip clip in clips) { anim.AddClip(clip, clip.name); }
		Obj("WPIVOT", e, 0.3f, 1.3f, 0.3f);
		return e;
	}

	// The behaviour an enemy's first script hands over to: disabled until then.
	static T Idle<T>(GameObject enemy) where T : MonoBehaviour {
		// The script is added disabled. World.Behaviours drops disabled behaviours, so its Start
		// and Update wait until it is enabled.
		T next = enemy.AddComponent<T>();
		next.enabled = false;
		// Only npcCroucher and npcIdleShooting get empty forcedStates here; any other type keeps
		// its own value.
		if (next is npcCroucher) { (next as npcCroucher).forcedStates = new int[0]; }
		if (next is npcIdleShooting) { (next as npcIdleShooting).forcedStates = new int[0]; }
		return next;
	}

	static void PowerUp(string name, string tag, GameObject scene, float x, float y) {
		// The power-up sits at z 10 like the action scenes, at the given x and height, inside a
		// kinematic 0.5 box.
		GameObject go = Obj(name, scene, x, y, 10);
		go.tag = tag;
		Body(go, true);
		Box(go, 0, 0, 0, 0.5f, 0.5f, 0.5f);
		go.AddComponent<AudioSource>();
		go.AddComponent<MeshRenderer>();
	}

	// lose and win: the result plate and its music.
	static void End<T>(string music) where T : MonoBehaviour {
		// T is expected to be LoseScript or WinScript, because any plate that is not a LoseScript
		// goes down the WinScript branch.
		T plate = Plate<T>("GUI", null);
		plate.gameObject.AddComponent<AudioSource>();
		bool lose = plate is LoseScript;
		// Two textures are chosen by the plate type, with _es first and _pt second.
		Texture2D[] textures = { Tex(lose ? "lose_es" : "win_es"), Tex(lose ? "lose_pt" : "win_pt") };
		GUISkin skin = new GUISkin();
		if (lose) { (plate as LoseScript).textura = textures; (plate as LoseScript).mainMenuSkin = skin; }
		else { (plate as WinScript).textura = textures; (plate as WinScript).mainMenuSkin = skin; }
		// MusicPlayer gets a file name: lose.ogg or win.ogg, as passed by Register.
		Obj("music").AddComponent<MusicPlayer>().audiotext = music;
	}

	static void Form() {
		FormScript form = Plate<FormScript>("Form", null);
		form.placa = new[] { Tex("form_es"), Tex("form_pt") };
		form.crossTexture = Tex("cross", 17, 13);
		form.guiskin = new GUISkin();
	}
}

// The one short example of Popup.List: a list of a few entries; the entry picked is printed.
public class PopupExample : MonoBehaviour {
	/// <summary>
	/// showList and entry persist between OnGUI calls because Popup.List takes them by ref. entry
	/// starts at 0, the first country.
	/// </summary>
	bool showList;
	int entry;
	readonly GUIContent[] entries = { new GUIContent("Argentina"), new GUIContent("Brasil"), new GUIContent("Chile"), new GUIContent("México") };

	void OnGUI() {
		if (Popup.List(new Rect(300, 100, 200, 20), ref showList, ref entry, new GUIContent("País"), entries, "button")) {
			// entry indexes entries, so it has to stay within the list's four elements.
			Debug.Log("picked: " + entries[entry].text);
		}
	}
}
