// Stand-in for Unity's AssetBundle: a bundle is a folder of asset files, or a text file listing
// asset paths one a line (a listed file that exists beside the list is read, one that does not
// is a placeholder). Assets load as from Resources: a .prefab (JSON) as a prefab GameObject,
// .txt/.json/.bytes/.xml/.csv as a TextAsset, anything else as a blank placeholder of the type
// asked for (or of the file's kind: pictures Texture2D, sounds AudioClip, .mat Material, .anim
// AnimationClip). An asset is named by its file name without extension, or by its whole path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		private static readonly string[] TextExtensions = new string[] { ".txt", ".json", ".bytes", ".xml", ".csv" };

		// Asset path (as named in the bundle) -> file on disk, or null for a listed placeholder.
		private Dictionary<string, string> m_Entries = new Dictionary<string, string>();
		private Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
		private bool m_Unloaded;

		private AssetBundle()
		{
		}

		/// <summary>The bundle in a folder or list file, or null when there is none.</summary>
		public static AssetBundle CreateFromFile(string path)
		{
			AssetBundle bundle = new AssetBundle();
			bundle.name = Path.GetFileNameWithoutExtension(path);
			if (Directory.Exists(path))
			{
				foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
				{
					bundle.m_Entries[file.Substring(path.Length).TrimStart('/', '\\').Replace('\\', '/')] = file;
				}
				return bundle;
			}
			if (File.Exists(path))
			{
				string dir = Path.GetDirectoryName(Path.GetFullPath(path));
				foreach (string line in File.ReadAllLines(path))
				{
					string entry = line.Trim();
					if (entry.Length == 0 || entry.StartsWith("#"))
					{
						continue;
					}
					string file = Path.Combine(dir, entry);
					bundle.m_Entries[entry] = File.Exists(file) ? file : null;
				}
				return bundle;
			}
			return null;
		}

		public Object Load(string name)
		{
			return Load(name, typeof(Object));
		}

		public Object Load(string name, Type type)
		{
			string entry = Find(name);
			return entry != null ? LoadEntry(entry, type ?? typeof(Object)) : null;
		}

		/// <summary>Closes the bundle; with true the assets loaded from it are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in m_Loaded.Values)
				{
					Object.DestroyImmediate(o, true);
				}
			}
			m_Loaded.Clear();
			m_Unloaded = true;
		}

		// The entry of an asset name or path, ignoring case.
		private string Find(string name)
		{
			if (m_Unloaded || name == null)
			{
				return null;
			}
			foreach (string entry in m_Entries.Keys)
			{
				if (string.Equals(entry, name, StringComparison.OrdinalIgnoreCase) ||
					string.Equals(Path.GetFileNameWithoutExtension(entry), name, StringComparison.OrdinalIgnoreCase) ||
					string.Equals(Path.ChangeExtension(entry, null), name, StringComparison.OrdinalIgnoreCase))
				{
					return entry;
				}
			}
			return null;
		}

		private Object LoadEntry(string entry, Type type)
		{
			string key = type.FullName + ":" + entry;
			Object cached;
			if (m_Loaded.TryGetValue(key, out cached) && cached != null)
			{
				return cached;
			}
			string file = m_Entries[entry];
			string assetName = Path.GetFileNameWithoutExtension(entry);
			string ext = Path.GetExtension(entry).ToLowerInvariant();
			Object asset = null;
			if (ext == ".prefab")
			{
				if (file != null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
				{
					GameObject prefab = PrefabLoader.Load(File.ReadAllText(file), entry);
					asset = typeof(Component).IsAssignableFrom(type) ? (Object)prefab.GetComponent(type) : prefab;
				}
			}
			else if (Array.IndexOf(TextExtensions, ext) >= 0)
			{
				if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
				{
					asset = new TextAsset(assetName, File.ReadAllBytes(file));
				}
			}
			else
			{
				asset = Placeholder(type == typeof(Object) ? KindOf(ext) : type, assetName);
			}
			if (asset != null)
			{
				m_Loaded[key] = asset;
			}
			return asset;
		}

		private static Type KindOf(string ext)
		{
			switch (ext)
			{
				case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".gif": case ".bmp":
					return typeof(Texture2D);
				case ".wav": case ".ogg": case ".mp3": case ".aif":
					return typeof(AudioClip);
				case ".mat":
					return typeof(Material);
				case ".anim":
					return typeof(AnimationClip);
			}
			return null;
		}

		private static Object Placeholder(Type type, string assetName)
		{
			if (type == typeof(Texture))
			{
				type = typeof(Texture2D);
			}
			if (type == null || type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || type == typeof(Object) ||
				type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(TextAsset))
			{
				return null;
			}
			Object asset = type == typeof(Texture2D) ? new Texture2D(2, 2) : (Object)Object.CreateInstance(type);
			asset.name = assetName;
			return asset;
		}
	}
}
