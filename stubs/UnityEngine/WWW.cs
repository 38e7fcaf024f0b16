// Stand-in for Unity's WWW: fetches a URL at once (isDone is true from the start). file:// (and
// jar:file://<apk>!/<path>, read as <apk>/<path>) reads a local file or bundle folder. http(s)://
// goes first to the server stand-in that claimed the start of the URL in WWW.Server (each stand-in
// in the Servers namespace claims its addresses when WWW is first used); else a POST
// fails with "no network" and a GET reads the URL's path under the folder named by the
// THEME_SERVER_DIR environment variable (the theme download server), failing with
// "404 Not Found" when the variable is unset or no such file or folder is there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		/// <summary>
		/// The server stand-ins by the address they claim (the start of the URLs they answer): given
		/// an http(s) URL and the posted bytes (null for a GET), the answer's text, or null to leave
		/// the URL alone.
		/// </summary>
		public static readonly Dictionary<string, Func<string, byte[], string>> Server = new Dictionary<string, Func<string, byte[], string>>();

		static WWW()
		{
			foreach (Type type in typeof(WWW).Assembly.GetTypes())
			{
				if (type.Namespace == "Servers")
				{
					RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				}
			}
		}

		private string m_Url;
		private byte[] m_Bytes;
		private string m_Error;
		private string m_LocalPath;
		private AssetBundle m_AssetBundle;
		private bool m_BundleRead;

		public WWW(string url) : this(url, (byte[])null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			m_Url = url;
			Fetch(postData);
		}

		/// <summary>As WWW(url), and the URL is then cached at that version (see Caching).</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW www = new WWW(url);
			if (www.m_Error == null)
			{
				Caching.Add(url, version);
			}
			return www;
		}

		private void Fetch(byte[] postData)
		{
			string url = m_Url ?? string.Empty;
			if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = url.Substring("jar:file://".Length);
				int bang = path.IndexOf("!/");
				ReadLocal(bang >= 0 ? Path.Combine(path.Substring(0, bang), path.Substring(bang + 2)) : path);
			}
			else if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				ReadLocal(Uri.UnescapeDataString(url.Substring("file://".Length)));
			}
			else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				string answer = null;
				foreach (KeyValuePair<string, Func<string, byte[], string>> server in Server)
				{
					if (answer == null && url.StartsWith(server.Key, StringComparison.OrdinalIgnoreCase))
					{
						answer = server.Value(url, postData);
					}
				}
				if (answer != null)
				{
					m_Bytes = Encoding.UTF8.GetBytes(answer);
				}
				else if (postData != null)
				{
					m_Error = "no network";
				}
				else
				{
					string root = Environment.GetEnvironmentVariable("THEME_SERVER_DIR");
					string path = new Uri(url).AbsolutePath;
					if (string.IsNullOrEmpty(root))
					{
						m_Error = "404 Not Found";
					}
					else
					{
						ReadLocal(Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/')), "404 Not Found");
					}
				}
			}
			else
			{
				m_Error = "unsupported URL";
			}
			if (m_Bytes == null)
			{
				m_Bytes = new byte[0];
			}
		}

		private void ReadLocal(string path)
		{
			ReadLocal(path, "Couldn't open file " + path);
		}

		// A file gives its bytes; a folder (a bundle) gives no bytes but an assetBundle.
		private void ReadLocal(string path, string missing)
		{
			if (File.Exists(path))
			{
				m_Bytes = File.ReadAllBytes(path);
				m_LocalPath = path;
			}
			else if (Directory.Exists(path))
			{
				m_LocalPath = path;
			}
			else
			{
				m_Error = missing;
			}
		}

		public string url
		{
			get { return m_Url; }
		}

		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}

		/// <summary>Null when the fetch worked.</summary>
		public string error
		{
			get { return m_Error; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_Bytes); }
		}

		/// <summary>The bundle at the fetched file or folder, or null if it is none.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_BundleRead)
				{
					m_BundleRead = true;
					m_AssetBundle = m_LocalPath != null ? AssetBundle.CreateFromFile(m_LocalPath) : null;
				}
				return m_AssetBundle;
			}
		}

		public void Dispose()
		{
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+");
		}
	}
}
