using UnityEngine;

public class AudioModeScript : MonoBehaviour 
{
	/// <summary>
	/// Volume levels are 0 and 1.
	/// </summary>
	private const int SILENCE = 0;
	private const int FULL = 1;
	
	// Use this for initialization
	void Start () 
	{
			
	}
	
	// Update is called once per frame
	void Update () 
	{	
		
	}
	
	/// <summary>
	/// Mutes all audio globally, since AudioListener.volume is shared across sources.
	/// </summary>
	public void volumeSilence()
	{
		AudioListener.volume = SILENCE;
	}
	
	public void restartVolume()
	{
		AudioListener.volume = FULL;
	}
}
