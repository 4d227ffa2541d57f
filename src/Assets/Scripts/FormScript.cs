/*
 * Runs a registration form screen. OnGUI draws text fields, a split date entry, two radio-style
 * checkbox groups and a terms toggle, copying every value into the data hashtable each frame. When
 * the send button is pressed, checkData fills in points and an HMAC key and rejects incomplete
 * input, flagging it for drawCrosses. sendData then posts the form in a coroutine. FixedUpdate
 * watches the FadeInOut component both to show or hide the form and to load the "Menu" scene once
 * a fade started by cancel or a successful send has finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;


public
	class FormScript:MonoBehaviour {
		private const string gameCode = "YOUR_GAME_CODE";

		public GUISkin guiskin;
		private FadeInOut _fadeInOut;
		private ButtonScript _button;
		/// <summary>
		/// Field name to submitted value; rebuilt from the widgets on every OnGUI pass while the
		/// form is shown.
		/// </summary>
		private Hashtable data = new Hashtable ();
		private bool isAgree;
		public bool invalidMail;
		public bool invalidDate;
		/// <summary>
		/// Index order matters: OnGUI and checkData refer to positions such as 3 (birthdate), 4
		/// (email) and 5/6 (phones) by number.
		/// </summary>
		private string[] fields = {
			"name",
			"lastname",
			"gender",
			"birthdate",
			"email",
			"phone",
			"phone2",
			"country",
			"state",
			"city",
			"cablecompany",
			"agreeterms"
		};
		private string[] gen = {
			"m",
			"f"
		};
		private string[] country = {
			"argentina",
			"brasil",
			"chile",
			"latinoamerica",
			"mexico",
			"paraguay",
			"uruguay"
		};
		/// <summary>
		/// Selection state for the gender checkboxes; drawCheckBoxs keeps exactly one entry true
		/// and its index picks from gen.
		/// </summary>
		private bool[] genVal = {
			true,
			false
		};
		/// <summary>
		/// Selection state for the country checkboxes, parallel to the country array; starts on the
		/// first entry.
		/// </summary>
		private bool[] countryVal = {
			true,
			false,
			false,
			false,
			false,
			false,
			false
		};
		private bool _nextStep;
		//date
		private string _date = "";

		private string _day = "";

		private string _month = "";

		private string _year = "";

		/// <summary>
		/// Raw text shown in each field, one slot per entry in fields; Start fills it with empty
		/// strings so OnGUI can index it.
		/// </summary>
		private ArrayList dataEntry = new ArrayList ();

		private string formURL = "http://cgi.contests.example/contests/entry-form";

		public Texture2D[]placa;

		public int screenY = 50;
		public int screenX = 200;
		public int lineHeight = 20;
		public int lineWidth = 234;
		public int linceSpace = 6;
		public int buttonX = 539; 
		public int buttonX2 = 2; 
		public int buttonY = 429;

		public int dateY = 161;
		public int dateWidth = 37;
		private string code = "es";

		private bool missingData;

		private bool sendError;

		private bool showForm;
		//cruces
		public Texture2D crossTexture;
		//checks
		public int agreeTermsY = 390;
		public int space01 = 122;
		public int posY01 = 134;
		//paises
		public int posY02 = 261;
		public int checkX = 197;
		public int checkWidth = 25;
		public int checkHeight = 20;
		public int checkY = 136;
		public bool[]values = new bool[6];
		public string[]countrys = new string[6];

		private string buttonSendText;

		/// <summary>
		/// The language code chooses the background texture and the terms link position. Localized
		/// texts must be loaded before the first OnGUI so the send button has a caption.
		/// </summary>
		void Start () {
			if (PELVAVIOParameters.IsReady ()) {
				code = PELVAVIOParameters.GetInstance ().Lang;
			} else {
				code = "es";
			}

			foreach (var a in fields) {
				dataEntry.Add ("");
			
			}
			getLozalizedData ();
			_fadeInOut = GetComponent<FadeInOut> ();
			_button = GetComponent<ButtonScript> ();
			_fadeInOut.fadeIn ();
		}

		void FixedUpdate () {
			if (_nextStep) {
				if (_fadeInOut.finishFade) {
					_nextStep = false;
					nextStep ();
				}
			}
			// The gap between 0.3 and 0.4 keeps showForm unchanged while the fade value is between
			// them, so the form does not flicker around a single threshold.
			if (_fadeInOut.color > 0.4) {
				showForm = true;
			} else if (_fadeInOut.color < 0.3) {
				showForm = false;
			}

		}

		void OnGUI () {
			if (code == "es") { 
				guiTexture.texture = placa [0];
			} else if (code == "pt") {
				guiTexture.texture = placa [1];
			}
			GUI.skin = guiskin;

			// Reset every pass because the field loop below advances screenY by lineHeight +
			// linceSpace (26 with the defaults) for each field.
			screenY = 83; 
			int i = 0;
	

			if (showForm) {
				foreach (var field in fields) {
					
					// Indices 2, 3, 7 and 11 (gender, birthdate, country, agreeterms) have no text
					// field; they are drawn by the date boxes, checkbox groups and toggle further
					// down.
					if (i != 2 && i != 3 && i != 7 && i != 11 && i != 12) {
						if (i <= 10 && i >= 0) {
							// Text is displayed upper case, but the copy stored in data is lower
							// case.
							dataEntry [i] = GUI.TextField (new Rect (screenX, screenY, 2 * lineWidth, lineHeight), ((string)dataEntry [i]).ToUpper (), 40);
							
							data [field] = dataEntry [i].ToString ().ToLower ();
						}
					
						
					}
					screenY += lineHeight + linceSpace;
					if (i == 7) {
						// The country field takes two rows because drawCheckBoxs wraps it onto a
						// second line, so one extra row of space is added.
						screenY += lineHeight + linceSpace;
					}
					if (i == 5 || i == 6) {
						// Phone filtering runs after the field is drawn, so a typed non-digit is
						// stripped before the next frame shows it.
						dataEntry [i] = valdiateNum ((string)dataEntry [i]);
					}
									
				
					if (i == 3) {
									
						_day = GUI.TextField (new Rect (screenX, dateY, dateWidth, lineHeight), _day, 2);
									
						_day = valdiateNum (_day);
									
						_month = GUI.TextField (new Rect (screenX + dateWidth + 25, dateY, dateWidth, lineHeight), _month, 2);
						_month = valdiateNum (_month);
									
						_year = GUI.TextField (new Rect (screenX + (2 * dateWidth) + 50, dateY, dateWidth, lineHeight), _year, 4);
						_year = valdiateNum (_year);
						// The three boxes are joined even when some are empty, e.g. day "5", month
						// "" and year "1990" give "5//1990". This is why checkData checks the
						// parts separately.
						_date = _day + "/" + _month + "/" + _year;
									
						data [field] = _date;
					}
								

					i++;

				
				}
			

			
				// gen and country map the selected checkbox index to the value sent; countries use
				// lineSkip 4 to wrap after the fourth box.
				data ["gender"] = gen [drawCheckBoxs (genVal, space01, posY01, 0)];
				data ["country"] = country [drawCheckBoxs (countryVal, space01, posY02, 4)];
			

			
				Rect terms = new Rect (checkX, agreeTermsY, checkWidth, checkWidth);
				isAgree = GUI.Toggle (terms, isAgree, "");
				data ["agreeterms"] = isAgree.ToString ().ToLower ();


				int textX;
				if (code == "es") {
					textX = 256;
				} else {
					textX = 269;
				}
				// Invisible button over the terms label; its x depends on the language because the
				// label's text length differs.
				if (GUI.Button (new Rect (textX, agreeTermsY, checkWidth * 5, checkWidth), "", "void")) {
					onTermsCLickeds();
				}
			

				if (missingData) {
					GUI.Label (new Rect (250, Screen.height - 30, 250, 30), "CAMPOS INCOMPLETOS");
				}
				if (sendError) {
					GUI.Label (new Rect (250, Screen.height - 60, 250, 30), "ERROR AL ENVIAR");
				}
				drawCrosses ();
			}


			buttonX = Screen.width - _button.width;



		

			 if (GUI.Button (new Rect (buttonX2, _button.posY, _button.width, _button.height), "CANCELAR", "Custom1")) {
				_fadeInOut.fadeOut ();
				_nextStep = true;
			}	 
			//mando el formulario
			if (GUI.Button (new Rect (buttonX, _button.posY, _button.width, _button.height), buttonSendText, "Custom1")) {
				// On success the fade-out starts at once, but scene change waits for
				// WaitForRequest to set _nextStep after the post completes.
				if (checkData ()) {
					Debug.Log ("i can send data");
					sendData ();
					_fadeInOut.fadeOut ();
				}
			}

		}



		//control de que el form este completo
		bool checkData () {
			// An invalid address replaces dataEntry[4] with the sentinel "email invalido". Copying
			// that into data makes the field loop below reject it.
			if (!validateMail ((string)dataEntry [4])) {
				data ["email"] = dataEntry [4];
				Debug.Log (data ["email"] + "    el email es");
			}
			if (GameObject.Find ("scoreSave") != null) {
				// The score comes from a persisted "scoreSave" object when present, otherwise
				// "000".
				data ["points"] = GameObject.Find ("scoreSave").GetComponent<ScoreSaveScript> ().score.ToString ();
			} else {
				data ["points"] ="000";
			}

		


		
			string str = (string)data ["name"] + "|" + (string)data ["lastname"] + "|" + (string)data ["points"];
			// The key signs name, last name and points, e.g. "ana|diaz|120", so all three must
			// already be in data here.
			data ["key"] = getKey (str, gameCode);
				

			if (!isAgree) {
				Debug.Log ("no acepto los terminos");
				missingData = true;
				return false;
			}
			int i;
			for (i = 0; i <= fields.Length - 1; i++) {

				// Any field that is missing, empty or still holding the invalid-email sentinel
				// stops submission and sets missingData so drawCrosses marks it.
				if (data [fields [i]] == null || (string)data [fields [i]] == "" || data[fields[i]].ToString().ToLower() == "email invalido") {
					Debug.Log ("falta:  " + fields [i]);
					missingData = true;
					return false;
				} 
			}
			// The parts contain only digits (valdiateNum) and are checked for emptiness first, so
			// the int.Parse calls below receive numeric text.
			if (_day == "" || _month == "" || _year == "") {
				missingData = true;
				invalidDate = true;
				Debug.Log ("error de date");
				return false;
			}
			// An out-of-range part is reset to a default (day 1, month 1, year 2000) that the user
			// sees on the next frame, and submission is refused.
			if (int.Parse (_day) <= 0 || int.Parse (_day) > 31) {
				_day = "1";
				missingData = true;
				invalidDate = true;
				return false;
			}
			if (int.Parse (_month) <= 0 || int.Parse (_month) > 12) {
				_month = "1";
				missingData = true;
				invalidDate = true;
				return false;
			}
			if (int.Parse (_year) <= 1899 || int.Parse (_year) > 2099) { 
				_year = "2000";
				missingData = true;
				invalidDate = true;
				return false;
			}
			invalidDate = false;

			return true;
		}

		/// <summary>
		/// Cross positions are fixed screen coordinates beside each field; they appear only after a
		/// failed checkData has set missingData.
		/// </summary>
		void drawCrosses () {
			if (missingData) {
				if (invalidMail) {
					GUI.DrawTexture (new Rect (650, 210-21, 17, 13), crossTexture);
				}
				if (invalidDate) {
					GUI.DrawTexture (new Rect (400, 165, 17, 13), crossTexture);
				}

				if (!isAgree) {
					GUI.DrawTexture (new Rect (400, 397, 17, 13), crossTexture);
				}


				int i;
				for (i = 0; i <= fields.Length - 1; i++) {

					if (data [fields [i]] == null || (string)data [fields [i]] == "") {
						switch (fields [i]) {
						case "name":
							GUI.DrawTexture (new Rect (650, 87, 17, 13), crossTexture);
							break;
						case "lastname":
							GUI.DrawTexture (new Rect (650, 113, 17, 13), crossTexture);
							break;

						case "phone":
							GUI.DrawTexture (new Rect (650, 216, 17, 13), crossTexture);
							break;
						case "phone2":
							GUI.DrawTexture (new Rect (650, 242, 17, 13), crossTexture);
							break;

						
						case "state":
							GUI.DrawTexture (new Rect (650, 320, 17, 13), crossTexture);
							break;
						
						
						case "city":
							GUI.DrawTexture (new Rect (650, 346, 17, 13), crossTexture);
							break;
						
						
						case "cablecompany":
							GUI.DrawTexture (new Rect (650, 372, 17, 13), crossTexture);
							break;
					
						
				
					
						} 
					}

				}
				if (_day == "" || _month == "" || _year == "") {
					missingData = true;
				}
			}
		}

		/// <summary>
		/// Draws one toggle per entry and makes them act as radio buttons, returning the selected
		/// index. With lineSkip n above 0, entries from index n onward go on a second row 27 pixels
		/// lower and restart at column 0. For 7 countries with lineSkip 4, indices 0–3 form row one
		/// and 4–6 row two.
		/// </summary>
		int drawCheckBoxs (bool[]val, int space, int posY, int lineSkip) {
			int toReturn = 0;
			int x = 0;
			// checkY holds the first-row y so the rows can be restored; the field is overwritten
			// on each call.
			checkY = posY;
			for (int i = 0; i <= val.Length - 1; i++) {

				if (lineSkip != 0) {
					if (i >= lineSkip) {
						x = lineSkip;
					} else {
						x = 0;
						posY = checkY;
					}
					if (i == lineSkip) {
						posY = checkY + 27;
					}
				}
				val [i] = GUI.Toggle (new Rect (checkX + (space * (i - x)), posY, checkWidth, checkHeight), val [i], "");
				if (val [i]) {
					// A newly checked box clears all others, so the last true entry in index order
					// becomes the selection.
					for (int j = 0; j <= val.Length - 1; j++) {
						if (j != i) {
							val [j] = false;
						}

					}
					toReturn = i;


				}
				bool tempVal = true;
				for (int j = 0; j <= val.Length - 1; j++) {
					if (val [j]) {
						tempVal = false;
						break;
					} 
				
				}
				// If the loop ever finds no box checked, it re-checks the current one. Clicking
				// the selected box therefore cannot leave the group empty.
				if (tempVal) {
					val [i] = true;
				}
			}

			return toReturn;
		}
		//genera la key para validacion
		string getKey (string str, string key) {
			byte[] strBytes = Encoding.UTF8.GetBytes (str);
			byte[] keyBytes = Encoding.UTF8.GetBytes (key);
			HMACSHA1 hmac = new HMACSHA1 (keyBytes);
			byte[] result = hmac.ComputeHash (strBytes);
			string toReturn = "";
			for (int i = 0; i < result.Length; i++) {
				toReturn += result [i].ToString ("x2").ToLower ();
			}
			return toReturn;
		}
		//manda los datos a la url 
		void sendData () {
			Debug.Log ("sending data");
			WWWForm form = new WWWForm ();
			foreach (var field in fields) {
				form.AddField (field, (string)data [field]);
			}
			form.AddField ("points", data ["points"].ToString ());
			form.AddField ("key", (string)data ["key"]);
			form.AddField("suscribe","false");
			WWW www = new WWW (formURL, form);
			StartCoroutine (WaitForRequest (www));
		}
		//espera a que el www termine; si fallo, vuelve al formulario con los datos
		IEnumerator WaitForRequest (WWW www) {
			yield return www;
			sendError = www.error != null;
			if (sendError) {
				Debug.Log ("error sending data: " + www.error);
				_fadeInOut.fadeIn ();
			} else {
				_nextStep = true;
			}
		}

		void nextStep () {
			if (GameObject.Find ("music") != null) {
				Destroy (GameObject.Find ("music"));
			}
			Application.LoadLevel ("Menu");
		}
		//valida que solo se ingreseln numero en str
		string valdiateNum (string str) {
			int temp;
			string toReturn = "";
			foreach (char ch in str) {
				try {
					temp = int.Parse (ch.ToString ());
					toReturn += ch;
				} catch {
				
				}
			}
			return toReturn;
		}
		bool validateMail (string str) {
			// The pattern has upper-case classes only and no IgnoreCase option; the text it
			// receives is the upper-cased display value from OnGUI.
			Regex RegexMail = new Regex (@"^[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,4}");
			bool isEmail = RegexMail.IsMatch (str);

			if (!isEmail) {


				dataEntry [4] = "email invalido";
				invalidMail = true;
				return false;
			}
			invalidMail = false;
			Debug.Log ("mail valido");
			return true;
		}

		void onTermsCLickeds () {
			// Opens the localized terms document through JavaScript in the hosting page.
			string option ="window.open('" + PELVAVIOParameters.GetInstance ().GetLocalizedUrl ("data/terms.pdf")+ "')";
			Application.ExternalEval(option );
		}

		void getLozalizedData () {
			// Without a "StartUp" object the send caption falls back to a default and formURL
			// keeps its initial value.
			if (GameObject.Find ("StartUp") != null) {
				Hashtable temp = GameObject.Find ("StartUp").GetComponent<LocalizationScript> ().textsDic;
			
				buttonSendText = (string)temp["btnEnviar"];
				formURL =  (string)temp["formURL"];
			} else {
				buttonSendText = "ENVIAR";
			}


		}
	}
