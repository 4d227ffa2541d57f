// The lose and win screens, the contest entry form and the popup list.
using System;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// End-of-game tests drive the levels through Host and Play, checking the GUI controls, the log and
/// the loaded level.
/// </summary>
public class EndTests {
	// The form's text fields (name, lastname, day, month, year, email, phone, phone2, state, city, cablecompany) and a good entry.
	static readonly int[][] At = { new[] { 200, 83 }, new[] { 200, 109 }, new[] { 200, 161 }, new[] { 262, 161 }, new[] { 324, 161 }, new[] { 200, 187 },
		new[] { 200, 213 }, new[] { 200, 239 }, new[] { 200, 317 }, new[] { 200, 343 }, new[] { 200, 369 } };
	/// <summary>
	/// Values are typed field by field in At order; the phone, date and email entries pass the
	/// checks that FormRefuses... and PhonesAndDateKeepDigitsOnly exercise.
	/// </summary>
	static readonly string[] Good = { "juan", "perez", "5", "6", "1990", "juan@mail.com", "555", "666", "bs as", "lomas", "cable" };
	/// <summary>
	/// Static, so the server thread is started at most once per test process, however many tests
	/// call ContestServer.
	/// </summary>
	static bool serverStarted;

	// The contest server stand-in, once per test process, answering before the form is sent.
	static void ContestServer() {
		if (!serverStarted) {
			serverStarted = true;
			MethodInfo main = Assembly.Load("ContestServer").EntryPoint;
			new Thread(() => { try { main.Invoke(null, new object[] { new string[0] }); } catch (Exception) { } }) { IsBackground = true }.Start();
		}
		// Polls the port up to 50 times, 100 ms apart, so it waits at most about 5 s. It returns
		// as soon as a TCP connection succeeds.
		for (int i = 0; i < 50; i++) {
			try { new TcpClient("127.0.0.1", 8089).Dispose(); return; }
			catch (SocketException) { Thread.Sleep(100); }
		}
	}

	// The form with StartUp there (texts and formURL of the page language), shown once it has faded in.
	static void Form() {
		Play.Start("form");
		// 1.2 s lets the fade-in finish before clicks reach the fields.
		Host.Run(1.2f);
	}

	static void Type(int field, string text) {
		// At holds each text field's top-left corner, which is the same Rect x,y that FieldText
		// matches. Clicking 5 px inside the corner focuses the field.
		Host.Click(At[field][0] + 5, At[field][1] + 5);
		Host.Frame();
		Host.Type(text);
		Host.Frame();
	}

	// Fills the good entry, one field changed, and agrees to the terms if asked.
	static void Fill(int field = -1, string value = null, bool terms = true) {
		// Passing field -1 changes no field. An empty value skips typing, so that field stays
		// blank.
		for (int i = 0; i < At.Length; i++) {
			string text = i == field ? value : Good[i];
			if (text.Length > 0) { Type(i, text); }
		}
		if (terms) { Host.Click(209, 402); Host.Frame(); }
	}

	/// <summary>
	/// Finds the text field by its exact rect corner from At.
	/// </summary>
	static string FieldText(int field) { return Host.Controls.Find(c => c.Kind == "TextField" && c.Rect.x == At[field][0] && c.Rect.y == At[field][1]).Text; }
	static string[] Labels() { return Host.Controls.FindAll(c => c.Kind == "Label").ConvertAll(c => c.Text).ToArray(); }
	static ScoreSaveScript Score { get { return Play.Find<ScoreSaveScript>("scoreSave"); } }

	// The game with the page's promo: a headshot and a miss (half the shots hit).
	static void PlayHalfHits(bool promo) {
		// Sets promo explicitly, because the later level choice (form or menu) depends on it.
		Play.Start("game", "lang=es&promo=" + (promo ? "true" : "false"));
		Host.Run(3.5f);
		// One headshot and one shot at the wall give 2 shots with 1 hit, which is the 50 %
		// effectiveness checked on the end screens.
		Play.Shoot("walker/head");
		Host.Run(0.2f);
		Play.Shoot("wall");
		Host.Run(0.2f);
	}

	[Fact]
	public void LoseShowsScoreAndEffectivenessThenContinuarLoadsTheFormWithPromo() {
		PlayHalfHits(true);
		// Quitting through the menu ends the game with a loss.
		Host.Press("menu");
		Host.Frame();
		Play.Click("SALIR");
		Play.Click("SÍ");
		Play.UntilLevel("lose");
		Host.Run(0.2f);
		Assert.True(Score.score > 0);
		// The labels come in draw order: the score first, then the effectiveness.
		Assert.Equal(new[] { Score.score + " PTS", "EFECTIVIDAD\n50 %" }, Labels());
		Assert.Contains("[sound] GUI: lose.ogg", Play.Log);
		Play.Click("CONTINUAR");
		Play.UntilLevel("form");
		Assert.Equal("form", Application.loadedLevelName);
	}

	[Fact]
	public void WinAddsFiftyPerEffectivenessPointThenContinuarLoadsTheMenuWithoutPromo() {
		PlayHalfHits(false);
		// Loads the win level directly, skipping the rail, with the score kept from the two shots.
		Host.LoadLevel("win");
		Host.Run(0.2f);
		Assert.True(Score.score > 0);
		// 50 points per effectiveness point at 50 % adds 50 × 50 = 2500 to the shown score.
		Assert.Equal(new[] { Score.score + 50 * 50 + " PTS", "EFECTIVIDAD\n50 %" }, Labels());
		Play.Click("CONTINUAR");
		Play.UntilLevel("Menu");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void FormPostsTheEntryWithItsKeyToTheContestServerThenLoadsTheMenu() {
		ContestServer();
		Form();
		// Fills a good entry except for an email with no dot, which the form rejects.
		Fill(5, "juan@mailcom");
		Play.Click("ENVIAR DATOS");
		// The error text replaces the field's content.
		Assert.Equal("EMAIL INVALIDO", FieldText(5));
		Host.Click(At[5][0] + 5, At[5][1] + 5);
		// "EMAIL INVALIDO" has 14 characters, so 14 backspaces empty the field before the good
		// email is typed.
		for (int i = 0; i < 14; i++) { Host.Press("Backspace"); Host.Frame(); }
		Host.Type("juan@mail.com");
		// Changes the gender toggle from its default. The posted entry must then say gender=f.
		Host.Click(319 + 5, 134 + 5);
		Host.Frame();
		// Picks another country toggle; the posted entry then says country=chile.
		Host.Click(197 + 122 * 2 + 5, 261 + 5);
		Host.Frame();
		// Opens the terms link. The page call must then show up in the log.
		Host.Click(256 + 5, 390 + 5);
		Host.Frame();
		Assert.Matches(@"\[page\] window\.open\('file:.*/game/es/tools/data/terms\.pdf'\)", Play.Log);
		// The field shows the name in upper case, while the posted entry carries it as typed
		// ("name=juan").
		Assert.Equal("JUAN", FieldText(0));
		FieldInfo url = typeof(FormScript).GetField("formURL", BindingFlags.NonPublic | BindingFlags.Instance);
		FormScript form = Play.Find<FormScript>("Form");
		string formURL = (string)url.GetValue(form);
		url.SetValue(form, "http://127.0.0.1:8089/contests/closed");
		Play.Click("ENVIAR DATOS");
		// After a failed send the form stays on its level, shows the error and keeps the typed
		// fields.
		Host.Run(3);
		Assert.Equal("form", Application.loadedLevelName);
		Assert.NotNull(Play.Control("ERROR AL ENVIAR"));
		Assert.Equal("JUAN", FieldText(0));
		// Restores the form's original URL, so the second send reaches the server.
		url.SetValue(form, formURL);
		Play.Click("ENVIAR DATOS");
		// The expected key is HMAC-SHA1 over "name|lastname|points" with the game code as the key,
		// written as lowercase hex without dashes. Points are "000" because the form was reached
		// without playing.
		byte[] hash = new HMACSHA1(Encoding.UTF8.GetBytes("YOUR_GAME_CODE")).ComputeHash(Encoding.UTF8.GetBytes("juan|perez|000"));
		string key = BitConverter.ToString(hash).Replace("-", "").ToLower();
		// The server prints the decoded fields in the order they were posted, and that line is
		// captured in Play.Log.
		Assert.Contains("entry: name=juan lastname=perez gender=f birthdate=5/6/1990 email=juan@mail.com phone=555 phone2=666 country=chile state=bs as"
			+ " city=lomas cablecompany=cable agreeterms=true points=000 key=" + key + " suscribe=false", Play.Log);
		Play.UntilLevel("Menu");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void FormRefusesAMissingFieldABadEmailADateOutOfRangeAndNoTerms() {
		// Each case gives the field to change, its value, whether to agree to the terms, and where
		// the cross must appear. The three date cases share one cross at 400,165.
		object[][] cases = { new object[] { 0, "", true, 650, 87 }, new object[] { 5, "juan", true, 650, 189 }, new object[] { 2, "32", true, 400, 165 },
			new object[] { 3, "13", true, 400, 165 }, new object[] { 4, "1899", true, 400, 165 }, new object[] { -1, null, false, 400, 397 } };
		foreach (object[] c in cases) {
			Form();
			Fill((int)c[0], (string)c[1], (bool)c[2]);
			Play.Click("ENVIAR DATOS");
			Assert.NotNull(Play.Control("CAMPOS INCOMPLETOS"));
			Assert.Contains(Host.Controls, g => g.Texture == "cross" && g.Rect.x == (int)c[3] && g.Rect.y == (int)c[4]);
			Assert.DoesNotContain("sending data", Play.Log);
			// After a second more, the level must still be form, so a refused entry is neither
			// sent nor does it move on.
			Host.Run(1);
			Assert.Equal("form", Application.loadedLevelName);
		}
	}

	[Fact]
	public void PhonesAndDateKeepDigitsOnly() {
		Form();
		// The values go to fields 2 to 7 (day, month, year, email, phone, phone2). The email gets
		// "" and is skipped, so only digits are tested, e.g. "19o9" keeps "199".
		string[] typed = { "0a5", "1b", "19o9", "", "55-1a2", "(11) 4" };
		string[] kept = { "05", "1", "199", "", "5512", "114" };
		for (int i = 0; i < typed.Length; i++) {
			if (typed[i].Length > 0) { Type(i + 2, typed[i]); }
		}
		for (int i = 0; i < typed.Length; i++) {
			if (typed[i].Length > 0) { Assert.Equal(kept[i], FieldText(i + 2)); }
		}
	}

	static int[][] Checked() {
		// A toggle counts as checked when its text starts with "[x]"; its rect corner identifies
		// it.
		return Host.Controls.FindAll(c => c.Kind == "Toggle" && c.Text.StartsWith("[x]")).ConvertAll(c => new[] { (int)c.Rect.x, (int)c.Rect.y }).ToArray();
	}

	[Fact]
	public void OneGenderAndOneCountryAtATime() {
		Form();
		// By default the first gender (row 134) and the first country (row 261) are checked.
		Assert.Equal(new[] { new[] { 197, 134 }, new[] { 197, 261 } }, Checked());
		// Gender and country each keep exactly one box checked. The third and fourth clicks hit
		// the same gender box twice, which must leave it checked rather than clear it.
		int[][] clicks = { new[] { 319, 134 }, new[] { 197 + 122 * 2, 288 }, new[] { 197, 134 }, new[] { 197, 134 }, new[] { 197 + 122 * 3, 261 } };
		int[][][] expected = {
			new[] { new[] { 319, 134 }, new[] { 197, 261 } }, new[] { new[] { 319, 134 }, new[] { 441, 288 } },
			new[] { new[] { 197, 134 }, new[] { 441, 288 } }, new[] { new[] { 197, 134 }, new[] { 441, 288 } }, new[] { new[] { 197, 134 }, new[] { 563, 261 } } };
		for (int i = 0; i < clicks.Length; i++) {
			Host.Click(clicks[i][0] + 5, clicks[i][1] + 5);
			Host.Frame();
			Assert.Equal(expected[i], Checked());
		}
	}

	[Fact]
	public void CancelarSendsNothingAndLoadsTheMenu() {
		Form();
		Fill();
		Play.Click("CANCELAR");
		Play.UntilLevel("Menu");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.DoesNotContain("sending data", Play.Log);
	}

	[Fact]
	public void PopupListOpensOnPressAndPicksTheEntryUnderTheRelease() {
		Play.Start("popup");
		Assert.NotNull(Play.Control("Argentina"));
		// The press at 110 opens the list and the release 40 px lower picks "Chile", so both must
		// happen within one drag.
		Host.Drag(310, 110, 310, 150);
		Host.Frame();
		Assert.Contains("picked: Chile", Play.Log);
		Assert.NotNull(Play.Control("Chile"));
		// Once the pick is made, the list is closed and no selection grid is left.
		Assert.DoesNotContain(Host.Controls, c => c.Kind == "SelectionGrid");
	}
}
