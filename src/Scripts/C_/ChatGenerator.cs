using UnityEngine;
using System.Collections;

public class ChatGenerator : MonoBehaviour {
		
	const string RED = "chat_red";
	const string WHITE = "chat_white";
	
    public GUISkin _guiSkin;   
   	
	public int i;
	public int angle;
	public Vector2 pivotPoint;
	
	public Texture2D _loaderTexture;
	public int textHeight = 20; // Height of text areas
	public int space = 14; // Space between text areas
	
	string  style;
	public int posX = 47;
	int xFix = 3;
	public int loaderFix = 20; // Aprox loader to center label
	public int loaderFixX = 10;
	public bool _haveToDoCoroutine = true;

	public string[] chatTexts;
	
	public int chatYfix = 130;
	public int textWidth = 150;
	
	void Start() {
        Time.timeScale = 1f;
	}
	
	void Update() {
		if(_haveToDoCoroutine){
			haveToDoCoroutine();
		}
		if(i < (chatTexts.Length - 1) ) {
			//fix pivotPoint
			pivotPoint.y = chatYfix + (i+2)*space + (i+2)*textHeight + _loaderTexture.height/2 - loaderFix;
			angle += 7;
		}
	}
    
	void OnGUI() {
		GUI.skin = _guiSkin; 
		if(i <= (chatTexts.Length - 1))
			for(int j = i; j >= 0; j--) {

				if (j % 2 == 0) {
					style = RED;
				} else {
					style = WHITE;
				}
				
				// Row j sits at chatYfix + (j+1)*space + j*textHeight, so with the defaults row 0
				// is at 144 and row 1 at 178.
				Rect temp = new Rect(posX + xFix, chatYfix + (j+1)*space + j*textHeight, textWidth, textHeight);
				// Label show text
				GUI.Label (temp, chatTexts[j], style);
			}
		
		if( i < (chatTexts.Length - 1) ) {
			// The rotation applies to the GUI drawing that follows it in this OnGUI call.
			GUIUtility.RotateAroundPivot(angle, pivotPoint);

			Rect temp = new Rect(posX - loaderFixX, chatYfix + (i+2)*space + (i+2)*textHeight - loaderFix,
				_loaderTexture.width, _loaderTexture.height);
			GUI.DrawTexture(temp,_loaderTexture);
            
			// The pivot's x is set after drawing, so it takes effect on the next frame.
			pivotPoint.x = posX - loaderFixX + _loaderTexture.width/2;
		}
	}
	
	void haveToDoCoroutine(){
		// Clearing the flag first keeps Update from starting a second coroutine while one is
		// waiting.
		_haveToDoCoroutine = false;
		StartCoroutine("waitChat");
	}
	
	IEnumerator waitChat() {
		yield return new WaitForSeconds(3);
		if(i < (chatTexts.Length - 1)){
			i++;
			_haveToDoCoroutine = true;
		}
	}
}
