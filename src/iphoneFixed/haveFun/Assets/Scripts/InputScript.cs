/*
 * Polls buttons for GuiUpdaterScript, which calls one of the two update methods each frame.
 * Gameplay input fires, reloads or opens the pause menu through the HUD, while menu input only
 * closes the menu.
 */
using UnityEngine;

public class InputScript : MonoBehaviour {
	private GameObject _avatar;
	private Configuration _conf;
	private AvatarScript _avatarScript;
	private HUDScript _hud;
	private ShootScript _shoot;

	void Start() { 
		_conf = Configuration.instance;
		_avatar		= _conf.avatar;
		_avatarScript = _conf.avatarScript;
		_shoot = gameObject.GetComponent("ShootScript") as ShootScript;
		_hud = _conf.hudScript;
	}
	
	public void CustomUpdate() {
		if(Input.GetButtonDown("Fire1") == true) { 
			_shoot.shoot(); 
		}

		// Reload is ignored in any weapon mode other than 0.
		if(Input.GetButtonDown("Reload") == true && _avatarScript.weaponMode == 0) { 
			_avatarScript.reload(false); 
		}
		if(!_conf.menuInGame.active && Input.GetButtonDown("menu")) {
			print("pone menu");
			_hud.SendMessage("pauseGame",SendMessageOptions.DontRequireReceiver); 
		}
	}
	
	public void CustomUpdateInMenu() {
		if(Input.GetButtonDown("menu")) {
			print("saca menu");
			_hud.SendMessage("continuePLaying",SendMessageOptions.DontRequireReceiver);
		}
	}
}
