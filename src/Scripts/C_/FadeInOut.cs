/*
 * Fades a GUITexture button in and out and slides it vertically through its ButtonScript position.
 * fadeIn brightens first and then slides the button up to posYOriginal above the screen bottom,
 * while fadeOut slides it below the screen and then dims it. After a first call sets its flag,
 * Update repeats that step each frame until it sets finishFade and clears the flag, and
 * colorUpdate copies color into all four channels.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour {
	public float colorSpeed;
	public int sizeSpeed;
	public int positionSpeed;
	
	public float color;
	
	public Color _color;
	public bool _fadeIn;
	public bool _fadeOut;
		
	public float initialColorComponent;
	
	ButtonScript _button;
	
	public int _buttonWidth;
	public int _buttonHeight;
	
	public bool finishFade;
	
	public GUITexture _GUI;
	
	/// <summary>
	/// These defaults come before Start, which replaces color with initialColorComponent.
	/// </summary>
	public FadeInOut() {
		colorSpeed = 0.05f;
		sizeSpeed = 12;
		positionSpeed = 2;
		color = 0.5f;
		
		_color = new Color();
		
		finishFade = true;
	}

	void Start()
	{
		_fadeIn = false;
		_fadeOut = false;
		color = initialColorComponent;
		
		_GUI = GetComponent<GUITexture>();
		_button = GetComponent<ButtonScript>();
		_buttonHeight = _button.height;
		_buttonWidth = _button.width;
		
		_color.a = initialColorComponent;
		_color.r = initialColorComponent;
		_color.g = initialColorComponent;
		_color.b = initialColorComponent;
	}

	void Update(){
		// reading state
		if (_fadeIn) {
			fadeIn();
		}
		if (_fadeOut) {
			fadeOut();
		}
			
		colorUpdate();
	}
	
	public void fadeOut() {
		_fadeIn = false;
		_fadeOut = true;
		finishFade = false;
		if (_button.posY <= Screen.height) {
			_button.posY += positionSpeed;
		} else {
			// Dimming happens only while a full step remains, so color never goes below zero.
			if (color >= colorSpeed) {
				color -= colorSpeed;
			}
		}
		if (color < colorSpeed && _button.posY > Screen.height) {
			finishFade = true;
			_fadeOut = false;
		}
			
	}
	
	public void fadeIn() {
		_fadeOut = false;
		_fadeIn = true;
		finishFade = false;
		// Each step adds colorSpeed - 0.04, which is 0.01 with the defaults, until color reaches
		// 0.5 - colorSpeed/4, which is 0.4875.
		if (color < (0.5f - (colorSpeed/4))) {
			color += colorSpeed - 0.04f;
		} else if (_button.posY > Screen.height - _button.posYOriginal) {
			_button.posY -= positionSpeed;
		}
		
		// The fade ends once color passes 0.45 with the defaults and the button has reached its
		// target height.
		if(color > (0.5f - colorSpeed) && _button.posY <= Screen.height - _button.posYOriginal) {
			finishFade = true;
			_fadeIn = false;
		}
	}
		
	void colorUpdate() {
		_color.r = color;
		_color.g = color;
		_color.b = color;
		_color.a = color;
		
		guiTexture.color = _color;
	}
	
	void buttonSizeUpDate() {
		_button.height = _buttonHeight;
	}
}
