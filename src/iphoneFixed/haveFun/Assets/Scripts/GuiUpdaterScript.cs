/*
 * Each frame, routes input by whether the in-game menu object is active: gameplay input plus a
 * scoreboard refresh while it is hidden, and menu-only input while it is shown.
 */
using UnityEngine;

public class GuiUpdaterScript : MonoBehaviour {

	private ShootScript _shootscript;
	private InputScript _inputscript;

	void Start() {
		_shootscript = GetComponent<ShootScript>();
		_inputscript = GetComponent<InputScript>();
	}

	void Update() {
		if(!GameObject.Find("Game").GetComponent<Configuration>().menuInGame.active){
			_inputscript.CustomUpdate();
			Configuration.instance.scoreGlobal.updateScoreBoard();
		}else{
			_inputscript.CustomUpdateInMenu();	
		}
	}
}
