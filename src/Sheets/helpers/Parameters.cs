using System;
using System.Collections;
using UnityEngine;

/**
 * Parameters of the page that holds the player, read from the query string of Application.absoluteURL.
 * Lives on the StartUp object; once read, it sends "ParametersLoaded" to its object.
 */
public class Parameters : MonoBehaviour
{
	private static Parameters instance;
	private static bool creatingFake;
	private Hashtable values = new Hashtable();



	void Awake()
	{
		if( instance != null ) { return; }
		instance = this;
		if( !creatingFake )
		{
			string url = Application.absoluteURL;
			int query = url.IndexOf( '?' );
			if( query >= 0 )
			{
				foreach( string pair in url.Substring( query + 1 ).Split( '&' ) )
				{
					int eq = pair.IndexOf( '=' );
					if( eq > 0 ) { values[Uri.UnescapeDataString( pair.Substring( 0, eq ) )] = Uri.UnescapeDataString( pair.Substring( eq + 1 ).Replace( '+', ' ' ) ); }
				}
			}
		}
		gameObject.SendMessage( "ParametersLoaded", SendMessageOptions.DontRequireReceiver );
	}



	/**
	 * @return the value of a page parameter, or null when the page did not give it
	 */
	public string this[string key]
	{
		get { return (string)values[key]; }
	}



	public static Parameters GetInstance()
	{
		return instance;
	}



	public static bool IsReady()
	{
		return instance != null;
	}



	/**
	 * @return the folder of the player's URL, ending in '/'
	 */
	public static string GetRootUrl()
	{
		string url = Application.absoluteURL;
		int query = url.IndexOf( '?' );
		if( query >= 0 ) { url = url.Substring( 0, query ); }
		return url.Substring( 0, url.LastIndexOf( '/' ) + 1 );
	}



	/**
	 * Adds an instance with no parameters where none exists, so the defaults apply.
	 */
	public static void CreateFakeIfNotCreated( GameObject go )
	{
		if( instance != null ) { return; }
		creatingFake = true;
		go.AddComponent<Parameters>();
		creatingFake = false;
	}
}
