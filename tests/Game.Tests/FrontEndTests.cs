// The cover, the start-up objects, the page parameters, the texts, the plates and the loader.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FrontEndTests {
	/// <summary>
	/// Reaches the plates level with the given page query, through the cover's CONTINUAR.
	/// </summary>
	static void ToPlacas(string query) {
		Play.Start("Menu", query);
		Play.Click("CONTINUAR");
		Play.UntilLevel("placas");
	}

	[Fact]
	public void CoverFadesInAndContinuarLoadsPlacas() {
		Play.Start("Menu");
		// The cover starts nearly transparent and is more than half faded in after 3 s.
		Assert.True(Play.Find<GUITexture>("Cover").color.a < 0.1f);
		Host.Run(3);
		Assert.True(Play.Find<GUITexture>("Cover").color.a > 0.4f);
		// A drag across the cover must not leave the Menu level; only CONTINUAR does.
		Host.Drag(100, 300, 690, 560);
		Host.Run(3);
		Assert.Equal("Menu", Application.loadedLevelName);
		Play.Click("CONTINUAR");
		Play.UntilLevel("placas");
		Assert.Equal("placas", Application.loadedLevelName);
	}

	[Fact]
	public void MenuCreatesStartUpOnceKeepsItAndRemovesLeftOvers() {
		Play.Start("Menu");
		Host.Frame();
		Parameters first = Parameters.GetInstance();
		// These objects survive the reload through DontDestroyOnLoad. Menu must remove them by
		// name while it keeps the first StartUp's Parameters.
		foreach (string name in new[] { "unDestroyedObjets", "Placas" }) { UnityEngine.Object.DontDestroyOnLoad(new GameObject(name)); }
		Host.LoadLevel("Menu");
		Host.Run(0.1f);
		Assert.Null(GameObject.Find("unDestroyedObjets"));
		Assert.Null(GameObject.Find("Placas"));
		// Exactly one Parameters must be alive, and it must be the instance from the first load.
		Assert.Same(first, Assert.Single(Host.Live<Parameters>()));
	}

	[Fact]
	public void PageParametersBuildTheContentUrls() {
		Play.Start("Menu", "lang=pt&country=br&promo=true&selfContentURL=file%3A%2F%2F%2Fsite%2F");
		PELVAVIOParameters p = PELVAVIOParameters.GetInstance();
		Assert.Equal("pt", p.Lang);
		Assert.Equal("br", p.Country);
		Assert.True(p.HasPromo);
		// Plain URLs sit under game/tools, localized ones add the language, and country ones add
		// the language and the country. An absolute URL is returned unchanged.
		Assert.Equal("file:///site/game/tools/data/materials.txt", p.GetUrl("data/materials.txt"));
		Assert.Equal("file:///site/game/pt/tools/data/texts.txt", p.GetLocalizedUrl("data/texts.txt"));
		Assert.Equal("file:///site/game/pt/br/tools/data/terms.pdf", p.GetLocalizedCountryUrl("data/terms.pdf"));
		Assert.Equal("http://other/a.txt", p.GetUrl("http://other/a.txt"));
	}

	[Fact]
	public void WithoutParametersTheRootIsThePlayersFolderAndNoPromo() {
		// With an empty query there is no language and no promo, and URLs fall back to the web
		// root folder.
		Play.Start("Menu", "");
		PELVAVIOParameters p = PELVAVIOParameters.GetInstance();
		Assert.False(p.HasPromo);
		Assert.Null(p.Lang);
		Assert.Equal(new Uri(Levels.WebRoot + "/").AbsoluteUri + "game/tools/music/a.ogg", p.GetUrl("music/a.ogg"));
	}

	[Fact]
	public void TextsOfThePageLanguageReachTheForm() {
		string[] sent = new string[2];
		string[] langs = { "es", "pt" };
		for (int i = 0; i < 2; i++) {
			Play.Start("form", "lang=" + langs[i]);
			// Reads the send button's text from the texts loaded for each language. The text must
			// appear as a control and must differ between es and pt.
			string text = (string)Play.Find<LocalizationScript>("StartUp").textsDic["btnEnviar"];
			Assert.NotNull(Play.Control(text));
			sent[i] = text;
		}
		Assert.NotEqual(sent[0], sent[1]);
	}

	[Fact]
	public void HowToPlayShowsThePageLanguageThenThePromo() {
		ToPlacas("lang=pt&promo=true");
		// The how-to-play texture is picked by language, and after CONTINUAR the promo's texture
		// is too.
		Assert.Equal("htp_pt", Play.Find<GUITexture>("HowToPlay").texture.name);
		Play.Click("CONTINUAR");
		Host.Run(2);
		Assert.Equal("promo_pt", Play.Find<GUITexture>("Promo").texture.name);
		Assert.Null(GameObject.Find("HowToPlay"));
	}

	[Fact]
	public void HowToPlayWithoutPromoGoesToTheLoader() {
		ToPlacas("lang=es&promo=false");
		// Marking the textures as not loaded keeps the loader waiting, so it is still there to
		// find.
		Play.Find<TextureLoader>("StartUp").texturesLoaded = false;
		Play.Click("CONTINUAR");
		Host.Run(1.5f);
		Assert.Null(GameObject.Find("Promo"));
		Assert.NotNull(GameObject.Find("Loader"));
	}

	[Fact]
	public void PromoContinuarHidesItAndShowsTheLoader() {
		ToPlacas("lang=es&promo=true");
		Play.Find<TextureLoader>("StartUp").texturesLoaded = false;
		Play.Click("CONTINUAR");
		Play.Click("CONTINUAR");
		Host.Run(1.5f);
		Assert.Null(GameObject.Find("Promo"));
		Assert.NotNull(GameObject.Find("Loader"));
	}

	[Fact]
	public void IntroContinuarFadesOutAndShowsTheLoader() {
		Play.Start("intro");
		Play.Find<TextureLoader>("StartUp").texturesLoaded = false;
		Play.Click("CONTINUAR");
		Assert.Null(GameObject.Find("Loader"));
		Host.Run(1.5f);
		Assert.True(Play.Find<GUITexture>("HowToPlay").color.a < 0.1f);
		Assert.NotNull(GameObject.Find("Loader"));
	}

	[Fact]
	public void OutdoorClipEndsIntoThePlates() {
		Play.Start("outdoor");
		Play.UntilLevel("placas");
		Assert.Equal("placas", Application.loadedLevelName);
	}

	// The loader waits for every texture; meanwhile it shows the percentage and the chat.
	[Fact]
	public void LoaderWaitsForEveryTextureThenLoadsTheGame() {
		Play.Start("Menu", "lang=es&promo=false");
		Host.Run(0.2f);
		TextureLoader textures = Play.Find<TextureLoader>("StartUp");
		// Setting textureAmount to 1 with texturesLoaded false holds the loader on placas at a
		// partial percentage.
		textures.texturesLoaded = false;
		textures.textureAmount = 1;
		Host.LoadLevel("placas");
		Play.Click("CONTINUAR");
		Host.Run(2);
		Assert.Equal("placas", Application.loadedLevelName);
		Assert.Equal("66%", Host.Controls.Find(c => c.Kind == "TextField").Text);
		// Once the textures count as loaded, the loader moves on to the game.
		textures.texturesLoaded = true;
		Play.UntilLevel("game");
		Assert.Equal("game", Application.loadedLevelName);
	}

	[Fact]
	public void ChatAddsALineEveryThreeSecondsAndStopsAtItsLast() {
		Play.Start("Menu", "lang=es&promo=false");
		Host.Run(0.2f);
		Play.Find<TextureLoader>("StartUp").texturesLoaded = false;
		Host.LoadLevel("placas");
		Play.Click("CONTINUAR");
		// 1.5 s after CONTINUAR the loader is shown and its chat has started.
		Host.Run(1.5f);
		ChatGenerator chat = Play.Find<ChatGenerator>("Loader");
		Host.Run(3);
		Assert.Equal(1, chat.i);
		// After 3 s the chat is on its second line, and two loader icons are drawn rotated.
		Assert.Equal(2, Host.Controls.FindAll(c => c.Texture == "loader_icon" && c.Angle != 0).Count);
		// Another 12 s reach the last chat line. The index stops there, every line is a label, and
		// one icon remains.
		Host.Run(12);
		Assert.Equal(chat.chatTexts.Length - 1, chat.i);
		Assert.Equal(chat.chatTexts.Length, Host.Controls.FindAll(c => c.Kind == "Label").Count);
		Assert.Single(Host.Controls.FindAll(c => c.Texture == "loader_icon"));
	}

	[Fact]
	public void MissingTextureBundleIsLoggedAndTheRestLoad() {
		// Works on a copy of the web root in a unique temp folder, so deleting a bundle leaves the
		// shared files untouched.
		string site = Path.Combine(Path.GetTempPath(), "site-" + Guid.NewGuid().ToString("N"));
		CopyFolder(Levels.WebRoot, site);
		File.Delete(Path.Combine(site, "game/tools/unity/textures/props.unity3d"));
		// Points the content root at the copy through an escaped file URI.
		Play.Start("Menu", "lang=es&selfContentURL=" + Uri.EscapeDataString(new Uri(site + "/").AbsoluteUri));
		Host.Run(0.2f);
		TextureLoader textures = Play.Find<TextureLoader>("StartUp");
		// A missing bundle is logged, yet the loader still counts as done.
		Assert.Contains("Error: Error loading texture props.unity3d", Play.Log);
		Assert.True(textures.texturesLoaded);
		Directory.Delete(site, true);
	}

	static void CopyFolder(string from, string to) {
		// Folders are created first, so that File.Copy has its target folders. The root is created
		// as well, for a source with no subfolders.
		foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories)) { Directory.CreateDirectory(dir.Replace(from, to)); }
		Directory.CreateDirectory(to);
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) { File.Copy(file, file.Replace(from, to)); }
	}
}
