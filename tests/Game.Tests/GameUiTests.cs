// J19–J23: the HUD, the in-game menu, the sounds, the performance tweaker and the rail events on objects.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameUiTests {
	static Configuration Config { get { return Configuration.instance; } }
	static AnimationState Rail { get { return Play.Find<Animation>("Avatar")["MoV_CAM"]; } }

	// Rides the rail to clip time t, clearing each action scene as it comes, as a player who shoots everything would.
	static void RideTo(float t) {
		for (int i = 0; i < 2000 && Rail.time < t; i++) {
			Transform scene = Config.currentSceneScript.currentScene;
			if (scene != null && scene.GetChildCount() > 0) { foreach (Transform c in scene) { Object.Destroy(c.gameObject); } }
			Host.Frame();
		}
	}

	static int Count(string texture) { return Host.Controls.FindAll(c => c.Texture == texture).Count; }
	static GuiControl Styled(string style) { return Host.Controls.Find(c => c.Style == style); }
	static List<string> MenuTexts() {
		return Host.Controls.FindAll(c => c.Style == "Custom1" && c.Rect.x < Screen.width && c.Rect.y < Screen.height).ConvertAll(c => c.Text);
	}
	static void Pause() {
		Host.Press("menu");
		Host.Frame();
	}

	[Fact]
	public void HudShowsBulletsLivesWeaponScoreComboAndButtonsWithTheCursorHidden() {
		Play.Start("game");
		Host.Run(3.5f);
		Assert.False(Screen.showCursor);
		Assert.Equal(6, Count("bullet"));
		Assert.Equal(1, Count("gun_on"));
		Assert.Equal(1, Count("life_full"));
		Assert.Equal("3", Styled("lifes_hud").Text);
		Assert.Equal("0 PTS", Styled("ingame_score").Text);
		Assert.NotNull(Styled("menu_ingame"));
		Assert.NotNull(Styled("ingame_sound_on"));
		foreach (string target in new[] { "walker/head", "runner/body", "medicKit", "star", "shotgun" }) {
			Play.Shoot(target);
			Host.Run(0.6f);
		}
		Assert.Equal(10, Count("shell"));
		Assert.Equal(1, Count("shotgun_on"));
		Assert.Matches(@"^5 hits   \+\d+ x2$", Styled("ingame_score_tiny").Text);
		Play.Shoot("wall");
		Assert.Equal(9, Count("shell"));
		Assert.Equal(Config.scoreGlobal.scoreToShow + " PTS", Styled("ingame_score").Text);
		Assert.NotEqual("0 PTS", Styled("ingame_score").Text);
	}

	[Fact]
	public void MenuButtonPausesAndTheMenuMutesShowsHowToPlayContinuesAndQuits() {
		Play.Start("game");
		Host.Run(1);
		GuiControl menu = Styled("menu_ingame");
		Host.Click(menu.Rect.x + 5, menu.Rect.y + 5);
		Host.Frame();
		Assert.Equal(0, Time.timeScale);
		Assert.True(Screen.showCursor);
		Assert.Equal(new[] { "CONTINUAR", "HOW TO PLAY", "SONIDO ON/OFF", "SALIR" }, MenuTexts());
		Play.Click("SONIDO ON/OFF");
		Assert.Equal(0, AudioListener.volume);
		Assert.NotNull(Styled("ingame_sound_off"));
		Play.Click("SONIDO ON/OFF");
		Assert.Equal(1, AudioListener.volume);
		Play.Click("HOW TO PLAY");
		Host.Run(3);
		Assert.Equal(new[] { "CONTINUAR" }, MenuTexts());
		Assert.True(Play.Find<GUITexture>("MenuInGame").color.a > 0.4f);
		Play.Click(MenuTexts()[0] == "CONTINUAR" ? "CONTINUAR" : null, onScreen: true);
		Host.Run(3);
		Assert.Equal(4, MenuTexts().Count);
		Play.Click("CONTINUAR");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Screen.showCursor);
		Assert.Null(GameObject.Find("MenuInGame"));
		Pause();
		Play.Click("SALIR");
		Assert.NotNull(Play.Control("DESEA SALIR?"));
		Play.Click("YES");
		Play.UntilLevel("lose");
		Assert.Equal("lose", Application.loadedLevelName);
	}
}
