// The HUD, the in-game menu, the sounds, the performance tweaker and the rail events on objects.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game through the Play and Host helpers. Each fact starts a fresh world, drives it
/// frame by frame with clicks, key presses and shots, and then checks the drawn controls, the
/// component state or the console log.
/// </summary>
public class GameUiTests {
	/// <summary>
	/// The getter runs on each use, so it always returns the Configuration of the world the current
	/// test started.
	/// </summary>
	static Configuration Config { get { return Configuration.instance; } }
	/// <summary>
	/// The time of the Avatar's MoV_CAM state is the position along the rail that RideTo and the
	/// pause fact measure.
	/// </summary>
	static AnimationState Rail { get { return Play.Find<Animation>("Avatar")["MoV_CAM"]; } }

	// Rides the rail to clip time t, clearing each action scene as it comes, as a player who shoots everything would.
	static void RideTo(float t) {
		// The cap of 2000 frames ends the loop even if the rail never reaches t. The fact then
		// fails on its asserts instead of hanging.
		for (int i = 0; i < 2000 && Rail.time < t; i++) {
			Transform scene = Config.currentSceneScript.currentScene;
			// Destroying every child of the current scene empties the action scene that is holding
			// the rail. A null scene or one with no children is left alone.
			if (scene != null && scene.GetChildCount() > 0) { foreach (Transform c in scene) { Object.Destroy(c.gameObject); } }
			Host.Frame();
		}
	}

	/// <summary>
	/// Counts the controls drawn with one texture, so six "bullet" controls mean six rounds on the
	/// HUD.
	/// </summary>
	static int Count(string texture) { return Host.Controls.FindAll(c => c.Texture == texture).Count; }
	static GuiControl Styled(string style) { return Host.Controls.Find(c => c.Style == style); }
	static List<string> MenuTexts() {
		// Only Custom1 controls whose corner is inside the screen count, because sliding plates
		// hold buttons off screen before they arrive. The texts keep the order Host.Controls lists
		// them in.
		return Host.Controls.FindAll(c => c.Style == "Custom1" && c.Rect.x < Screen.width && c.Rect.y < Screen.height).ConvertAll(c => c.Text);
	}
	/// <summary>
	/// One press of the menu key and one frame. The facts call it once to pause and again to
	/// continue, or to back out of the quit question.
	/// </summary>
	static void Pause() {
		Host.Press("menu");
		Host.Frame();
	}

	[Fact]
	public void HudShowsBulletsLivesWeaponScoreComboAndButtonsWithTheCursorHidden() {
		Play.Start("game");
		Host.Run(3.5f);
		Assert.False(Screen.showCursor);
		// With a full load after 3.5 s, six bullet icons show the pistol's rounds.
		Assert.Equal(6, Count("bullet"));
		Assert.Equal(1, Count("gun_on"));
		Assert.Equal(1, Count("life_full"));
		Assert.Equal("3", Styled("lifes_hud").Text);
		Assert.Equal("0 PTS", Styled("ingame_score").Text);
		Assert.NotNull(Styled("menu_ingame"));
		Assert.NotNull(Styled("ingame_sound_on"));
		// Each shot gets 0.6 s to register. The last pickup, the shotgun, swaps the pistol's six
		// rounds for ten shells.
		foreach (string target in new[] { "walker/head", "runner/body", "medicKit", "star", "shotgun" }) {
			Play.Shoot(target);
			Host.Run(0.6f);
		}
		Assert.Equal(10, Count("shell"));
		Assert.Equal(1, Count("shotgun_on"));
		// The five hits show up in the small combo text as a points gain with a x2 multiplier.
		Assert.Matches(@"^5 hits   \+\d+ x2$", Styled("ingame_score_tiny").Text);
		Play.Shoot("wall");
		Vector3 mouse = Input.mousePosition;
		// The crosshair is drawn 16 px up and left of the cursor, with y flipped from Input's
		// bottom-left origin. For example, a mouse at (400, 300) on a 600 px high screen gives a
		// rect at (384, 284).
		Assert.Contains(Host.Controls, c => c.Texture == "crosshair" && c.Rect.x == mouse.x - 16 && c.Rect.y == Screen.height - mouse.y - 16);
		// The missed shot at the wall still spends a shell, so 10 becomes 9.
		Assert.Equal(9, Count("shell"));
		Assert.Equal(Config.scoreGlobal.scoreToShow + " PTS", Styled("ingame_score").Text);
		Assert.NotEqual("0 PTS", Styled("ingame_score").Text);
	}

	[Fact]
	// Without StartUp the menu shows its own texts; a click where two buttons overlap runs the first drawn.
	public void MenuButtonPausesAndTheMenuMutesContinuesShowsHowToPlayAndQuits() {
		Play.Bare("game");
		Host.Run(1);
		GuiControl menu = Styled("menu_ingame");
		// The click lands 5 px inside the corner of the menu button.
		Host.Click(menu.Rect.x + 5, menu.Rect.y + 5);
		Host.Run(0.04f);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Screen.showCursor);
		Assert.Equal(new[] { "CONTINUAR", "HOW TO PLAY", "SONIDO ON/OFF", "SALIR" }, MenuTexts());
		// The fixed points are known by what the asserts after them show: (400, 360) toggles the
		// sound and (400, 255) continues.
		Host.Click(400, 360);
		Host.Frame();
		Assert.Equal(0, AudioListener.volume);
		Assert.NotNull(Styled("ingame_sound_off"));
		// Muting must not open the quit question.
		Assert.Null(Play.Control("DESEA SALIR?"));
		Host.Click(400, 255);
		Host.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("MenuInGame"));
		Host.Run(0.2f);
		Play.Shoot("wall");
		// A shot is still logged while muted, with the suffix marking it muted.
		Assert.Contains("[sound] Avatar: snd_shoot01 (muted)", Play.Log);
		Pause();
		Play.Click("SONIDO ON/OFF");
		Assert.Equal(1, AudioListener.volume);
		Play.Click("HOW TO PLAY");
		Host.Run(3);
		Assert.Equal(new[] { "CONTINUAR" }, MenuTexts());
		// After the how-to-play page has shown for 3 s, its plate is still visible, with alpha
		// above 0.4.
		Assert.True(Play.Find<GUITexture>("MenuInGame").color.a > 0.4f);
		Play.Click("CONTINUAR");
		Host.Run(3);
		Assert.Equal(4, MenuTexts().Count);
		Play.Click("SALIR");
		Assert.NotNull(Play.Control("DESEA SALIR?"));
		Play.Click("YES");
		Play.UntilLevel("lose");
		Assert.Equal("lose", Application.loadedLevelName);
	}

	[Fact]
	public void TimeStopsWhilePausedAndRunsAgainOnContinue() {
		Play.Start("game");
		Host.Run(1);
		Pause();
		// Both clocks are captured while paused and must stay the same through a further second of
		// frames.
		float time = Time.time, rail = Rail.time;
		Host.Run(1);
		Assert.Equal(time, Time.time);
		Assert.Equal(rail, Rail.time);
		Assert.True(Config.isPaused);
		Pause();
		Host.Run(0.5f);
		// Precision 2 rounds both sides to two decimals before comparing.
		Assert.Equal(time + 0.5f, Time.time, 2);
		Assert.True(Rail.time > rail);
		Assert.False(Config.isPaused);
	}

	[Fact]
	public void SalirThenNoOrTheMenuKeyReturnsToTheMenu() {
		Play.Start("game");
		Host.Run(0.5f);
		Pause();
		Play.Click("SALIR");
		// SALIR hides all four menu entries behind the quit question.
		Assert.Empty(MenuTexts());
		Play.Click("NO");
		Assert.Equal(4, MenuTexts().Count);
		Play.Click("SALIR");
		// The menu key on the quit question returns to the paused menu. It neither unpauses the
		// game nor leaves the level.
		Pause();
		Assert.Equal(4, MenuTexts().Count);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("game", Application.loadedLevelName);
	}

	[Fact]
	public void InGameMenuShowsThePageLanguageTexts() {
		string[][] texts = {
			new[] { "es", "SEGUIR JUGANDO", "CÓMO JUGAR", "SONIDO ON/OFF", "SALIR", "¿DESEA SALIR DEL JUEGO?", "SÍ", "NO" },
			new[] { "pt", "CONTINUAR JOGANDO", "COMO JOGAR", "SOM ON/OFF", "SAIR", "DESEJA SAIR DO JOGO?", "SIM", "NÃO" } };
		foreach (string[] lang in texts) {
			Play.Start("game", "lang=" + lang[0] + "&promo=false");
			Host.Run(0.5f);
			Pause();
			// The range 1..5 excludes its end, so it holds indexes 1 to 4: the four menu texts.
			// Index 4 is also the exit button clicked next.
			Assert.Equal(lang[1..5], MenuTexts());
			Play.Click(lang[4]);
			Assert.NotNull(Play.Control(lang[5]));
			Assert.NotNull(Play.Control(lang[6]));
			Play.Click(lang[7]);
			Assert.Equal(lang[1..5], MenuTexts());
		}
	}

	[Fact]
	public void StepsOfEverySurfaceAlongTheRailOneShotAndRagdollSounds() {
		Play.Start("game");
		AudioSource steps = Play.Find<AudioSource>("StepsSounds");
		Host.Run(1);
		Assert.Equal("snd_stepWalk", steps.clip.name);
		// The radio sound has not played after 1 s. It has played by 3.5 s, and the radio object
		// is destroyed by then.
		Assert.DoesNotContain("snd_radio", Play.Log);
		Host.Run(2.5f);
		Assert.Contains("[sound] radio: snd_radio", Play.Log);
		Assert.Null(GameObject.Find("radio"));
		Play.Shoot("walker/body");
		Host.Run(1);
		// The death clip is one of two variants, so only its last digit may vary.
		Assert.Matches(@"\[sound\] ragdoll\(Clone\): snd_npcDies0[12]", Play.Log);
		Assert.Contains("[sound] ragdoll(Clone): snd_npcFall01", Play.Log);
		RideTo(11.5f);
		Assert.Contains("[sound] BreathingSound: snd_breathing", Play.Log);
		// Riding to 11.5 s must have played the step clip of every surface along the rail.
		foreach (string clip in new[] { "stepWalk", "stepCarpet", "stepStair", "stepConcrete", "stepRun", "woodRunning", "tilesRunning", "stepTile", "stepMetal", "lockedDoor", "fall" }) {
			Assert.Contains("[sound] StepsSounds: snd_" + clip, Play.Log);
		}
		Assert.Equal("snd_fall", steps.clip.name);
		RideTo(12.5f);
		// Past 12.5 s the step source is silent.
		Assert.False(steps.isPlaying);
	}

	[Fact]
	public void StepsPauseWithTheGameAndGoOnWhenItContinues() {
		Play.Start("game");
		Host.Run(0.5f);
		AudioSource steps = Play.Find<AudioSource>("StepsSounds");
		Assert.True(steps.isPlaying);
		Pause();
		Assert.False(steps.isPlaying);
		Pause();
		Assert.True(steps.isPlaying);
	}

	[Fact]
	public void CrossfadePicksTheTrackAndAlternatesTheSources() {
		Play.Start("game");
		musicManager music = Play.Find<musicManager>("Avatar");
		Host.Run(1.5f);
		Assert.Same(music.music1, music.currentSource);
		Assert.Equal("suspense.ogg", music.music1.clip.name);
		// music1 starts the suspense track and reaches full volume within 1.5 s.
		Assert.True(music.music1.volume >= 1);
		Host.Run(2);
		Assert.Same(music.music2, music.currentSource);
		Assert.Equal("action.ogg", music.music2.clip.name);
		Assert.True(music.music2.isPlaying);
		Assert.False(music.music1.isPlaying);
		Assert.True(music.music1.volume <= 0);
		// Each crossfade loads the requested track on the idle source and makes that source
		// current. This one moves back to music1.
		music.musicCrossfade("accsus");
		Host.Run(1.5f);
		Assert.Same(music.music1, music.currentSource);
		Assert.Equal("actionsuspense.ogg", music.music1.clip.name);
		Assert.False(music.music2.isPlaying);
		music.musicCrossfade("sus");
		// The switch of current source happens inside musicCrossfade itself, because no frame runs
		// before this assert.
		Assert.Same(music.music2, music.currentSource);
		Assert.Equal("suspense.ogg", music.music2.clip.name);
	}

	/// <summary>
	/// The four flags, in order: decals, color correction, SSAO, and shadows on both lamps.
	/// </summary>
	static bool[] Tweaks() {
		return new[] { Config.shouldDisplayDecals, Play.Find<ColorCorrectionEffect>("Avatar").enabled, Play.Find<SSAOEffect>("Avatar").enabled,
			Play.Find<Light>("lamp1").shadows != LightShadows.None && Play.Find<Light>("lamp2").shadows != LightShadows.None };
	}

	// On a slow machine's frames (0.15 s, over deltaTolerance) the tweaker waits 3 s, then takes one step each pass.
	[Fact]
	public void SlowFramesSwitchOffDecalsThenEffectsThenShadows() {
		Play.Start("game");
		Host.FrameTime = 0.15f;
		List<string> seen = new List<string> { "True,True,True,True" };
		// 40 frames of 0.15 s cover 6 s, enough for the 3 s wait and every step.
		for (int i = 0; i < 40; i++) {
			Host.Frame();
			string now = string.Join(",", Tweaks());
			// Only changes are recorded, and none of them may come within the first 3 s of the
			// level.
			if (now != seen[seen.Count - 1]) { seen.Add(now); Assert.True(Time.timeSinceLevelLoad > 3); }
		}
		// Decals go first, then color correction and SSAO in the same step, and shadows last.
		Assert.Equal(new[] { "True,True,True,True", "False,True,True,True", "False,False,False,True", "False,False,False,False" }, seen);
	}

	[Fact]
	public void RailHidesAndShowsTheKitchenAndHidesTheCurtain() {
		Play.Start("game");
		Host.Run(1);
		Assert.NotNull(GameObject.Find("kitchen"));
		// At 1 s the kitchen and curtain are present and the table is not. The curtain is gone by
		// 4.5 s, and the table appears by 7.5 s.
		Assert.Null(GameObject.Find("table"));
		Assert.NotNull(GameObject.Find("curtain"));
		RideTo(4.5f);
		Assert.Null(GameObject.Find("curtain"));
		Assert.Null(GameObject.Find("table"));
		RideTo(7.5f);
		Assert.NotNull(GameObject.Find("table"));
	}
}
