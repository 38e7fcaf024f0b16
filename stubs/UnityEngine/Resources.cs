// Stand-in for Unity's Resources: loads the files under Resources/ in the build output. A
// .prefab (JSON, read by PrefabLoader) gives a prefab GameObject; .txt/.json/.bytes/.xml/.csv a
// TextAsset; pictures, sounds, materials, shaders, meshes and clips a blank placeholder named
// after the path. Paths are matched without regard to case, as in Unity. Loaded assets are kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly string[] TextExtensions = new string[] { ".txt", ".json", ".bytes", ".xml", ".csv" };
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = Load(path, typeof(GameObject)) as GameObject;
				return prefab != null ? prefab.GetComponent(type) : null;
			}
			// With type Object, only a .prefab or a text file is looked for here, so a picture or
			// sound path gives null. Unity's untyped Load finds an asset of any type.
			bool prefabWanted = type == typeof(Object) || type == typeof(GameObject);
			bool textWanted = type == typeof(Object) || type == typeof(TextAsset);
			string key = (prefabWanted ? "prefab:" : textWanted ? "text:" : type.FullName + ":") + path.ToLowerInvariant();
			Object cached;
			if (s_Cache.TryGetValue(key, out cached) && cached != null)
			{
				return cached;
			}
			Object asset = null;
			if (prefabWanted)
			{
				string file = FindFile(path + ".prefab");
				if (file != null)
				{
					asset = PrefabLoader.Load(File.ReadAllText(file), path);
				}
			}
			if (asset == null && textWanted)
			{
				foreach (string ext in TextExtensions)
				{
					string file = FindFile(path + ext);
					if (file != null)
					{
						asset = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
						break;
					}
				}
			}
			// Any other type gets a blank placeholder even when no file exists at the path. Unity
			// returns null when there is no asset there.
			if (asset == null && !prefabWanted && !textWanted && typeof(Object).IsAssignableFrom(type))
			{
				asset = Placeholder(type, path);
			}
			if (asset != null)
			{
				s_Cache[key] = asset;
			}
			return asset;
		}

		static Object Placeholder(Type type, string path)
		{
			if (type == typeof(Texture))
			{
				type = typeof(Texture2D);
			}
			if (type.IsAbstract)
			{
				return null;
			}
			Object asset;
			ConstructorInfo sized = type.GetConstructor(new Type[] { typeof(int), typeof(int) });
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null && sized != null)
			{
				asset = (Object)sized.Invoke(new object[] { 1, 1 });
			}
			else
			{
				asset = (Object)Object.CreateInstance(type);
			}
			asset.name = Path.GetFileName(path);
			return asset;
		}

		// The file under Resources/ for a Unity path, found without regard to case.
		static string FindFile(string relative)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string exact = Path.Combine(dir, relative);
			if (File.Exists(exact))
			{
				return exact;
			}
			string[] parts = relative.Split('/', '\\');
			for (int i = 0; i < parts.Length; i++)
			{
				if (!Directory.Exists(dir))
				{
					return null;
				}
				string found = null;
				string[] entries = i == parts.Length - 1 ? Directory.GetFiles(dir) : Directory.GetDirectories(dir);
				foreach (string entry in entries)
				{
					if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase))
					{
						found = entry;
						break;
					}
				}
				if (found == null)
				{
					return null;
				}
				dir = found;
			}
			return dir;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(s_Cache))
			{
				if (ReferenceEquals(pair.Value, assetToUnload))
				{
					s_Cache.Remove(pair.Key);
				}
			}
		}

		/// <summary>
		/// Unloads nothing here, unlike Unity.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		internal static void Reset()
		{
			s_Cache.Clear();
		}
	}
}
