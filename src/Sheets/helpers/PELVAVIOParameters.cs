using System;
using UnityEngine;

public class PELVAVIOParameters
{
	private const string PARAM_SITEID = "site_id";
	private const string PARAM_COUNTRY = "country";
	private const string PARAM_LANG = "lang";
	private const string PARAM_FEED = "Feed";
	private const string PARAM_SELFCONTENTURL = "selfContentURL";
	private const string PARAM_FRIENDLYNAME = "friendlyName";
	private const string PARAM_HASPROMO = "promo";



	// ----- Object instance

	private static PELVAVIOParameters instance;
	public readonly string SiteId;
	public readonly string Country;
	public readonly string Lang;
	public readonly string Feed;
	public readonly string SelfContentUrl;
	public readonly string FriendlyName;
	public readonly bool HasPromo;

	private PELVAVIOParameters( Parameters p	)
	{
		SiteId = p[PARAM_SITEID];
		Country = p[PARAM_COUNTRY];
		Lang = p[PARAM_LANG];
		Feed = p[PARAM_FEED];
		SelfContentUrl = p[PARAM_SELFCONTENTURL];
		// A missing or empty selfContentURL falls back to the root URL, so the URL builders below
		// always have a base.
		if( string.IsNullOrEmpty( SelfContentUrl ) ) { SelfContentUrl = Parameters.GetRootUrl(); }
		FriendlyName = p[PARAM_FRIENDLYNAME];
		// A missing or unparsable promo value (anything other than "true" or "false", ignoring
		// case) means no promo.
		if( !bool.TryParse( p[PARAM_HASPROMO], out HasPromo ) ) { HasPromo = false; }
	}
	


	/**
	 * Initialize or return the current instance.
	 * @return a correctly initialized instance of this class
	 */
	public static PELVAVIOParameters GetInstance()
	{
		// Built lazily once and cached, so later changes to Parameters are not picked up.
		if( instance == null )
		{
			if( !IsReady()  ) { throw new InvalidOperationException( "Parameters instance not ready" ); } 
			instance = new PELVAVIOParameters( Parameters.GetInstance() );
		} 
		return instance;
	}



	/**
	 * Tells if this instance is ready to be used.
	 * @return true after the dependent instances are initialized, false otherwise
	 */
	public static bool IsReady()
	{
		// Stays true once the instance is cached, whatever state Parameters is in by then.
		return instance != null || Parameters.IsReady();
	}



	/**
	 * Tells if a path is an absolute URL.
	 * @return true for an absolute URL, false for a relative path
	 */
	private bool IsAbsoluteUrl( string path )
	{
		return path.IndexOf( "file://" ) == 0 || path.IndexOf( "http://" ) == 0 || path.IndexOf( "https://" ) == 0;
	}



	/**
	 * Builds an absolute URL from a relative path
	 * @return the absolute url for the requested relative path
	 */
	public string GetUrl( string path )
	{
		if( IsAbsoluteUrl( path ) ) { return path; }
		return string.Format( "{0}game/tools/{1}", SelfContentUrl, path );
	}



	/**
	 * Builds an absolute localized URL from a relative path
	 * @return the absolute url for the requested relative path
	 */
	public string GetLocalizedUrl( string path )
	{
		if( IsAbsoluteUrl( path ) ) { return path; }
		return string.Format( "{0}game/{1}/tools/{2}", SelfContentUrl, Lang, path );
	}



	/**
	 * Builds an absolute localized URL from a relative path
	 * @return the absolute url for the requested relative path
	 */
	public string GetLocalizedCountryUrl( string path )
	{
		if( IsAbsoluteUrl( path ) ) { return path; }
		return string.Format( "{0}game/{1}/{2}/tools/{3}", SelfContentUrl, Lang, Country, path );
	}
}
