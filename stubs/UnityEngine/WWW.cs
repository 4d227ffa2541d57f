// Stand-in for the Unity engine: WWW downloads (file:// from disk, http:// through HttpClient, GET or a form POST),
// done when made, and asset bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	/// <summary>
	/// Fetches the URL in full inside the WWW constructor, unlike Unity's asynchronous WWW; file
	/// URLs are read from disk, others use one shared HttpClient.
	/// </summary>
	public sealed class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public sealed class AssetBundle : Object {
		/// <summary>
		/// This stub always returns an empty array; Unity returns the bundle's assets.
		/// </summary>
		public Object[] LoadAll() { return new Object[0]; }
	}

	public sealed class WWW {
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public readonly string url;
		public string error;
		public byte[] bytes = new byte[0];

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) {
			this.url = url;
			try {
				Uri uri = new Uri(url);
				if (uri.IsFile) {
					if (File.Exists(uri.LocalPath)) { bytes = File.ReadAllBytes(uri.LocalPath); }
					else { error = "Couldn't open file " + uri.LocalPath; }
					return;
				}
				HttpResponseMessage r = form == null ? http.GetAsync(uri).Result : http.PostAsync(uri, new FormUrlEncodedContent(form.fields)).Result;
				bytes = r.Content.ReadAsByteArrayAsync().Result;
				if (!r.IsSuccessStatusCode) { error = (int)r.StatusCode + " " + r.ReasonPhrase; }
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
		}

		public string data { get { return Encoding.UTF8.GetString(bytes); } }
		string FileName { get { return Path.GetFileName(new Uri(url).AbsolutePath); } }
		public AudioClip audioClip { get { return new AudioClip(FileName, 0); } }
		public AssetBundle assetBundle { get { return new AssetBundle { name = FileName }; } }
	}
}
