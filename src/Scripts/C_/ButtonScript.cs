/*
 * Holds a button's size and y position; Start places it below the screen.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {
	public int posY;
	public int heightOriginal = 74;
	public int width = 212;
	public int height = 74;
	public int posYOriginal = 72;
	
	void Start(){
		posY = Screen.height + height;
	}
}
