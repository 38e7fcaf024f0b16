// Stand-in for Unity's PlayerPrefs: ints, floats and strings by key, kept in PlayerPrefs.json in
// Application.persistentDataPath. Read at first use and at Player.Reset; written on Save, on
// Application.Quit and at Player.Reset.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static string s_File;

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					Load();
				}
				return s_Values;
			}
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void Save()
		{
			if (s_Values == null)
			{
				return;
			}
			using (FileStream stream = File.Create(s_File))
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
			{
				writer.WriteStartObject();
				foreach (KeyValuePair<string, object> pair in s_Values)
				{
					writer.WriteStartObject(pair.Key);
					if (pair.Value is int)
					{
						writer.WriteNumber("int", (int)pair.Value);
					}
					else if (pair.Value is float)
					{
						writer.WriteNumber("float", (float)pair.Value);
					}
					else
					{
						writer.WriteString("string", (string)pair.Value);
					}
					writer.WriteEndObject();
				}
				writer.WriteEndObject();
			}
		}

		// Saves what is held (to the folder it came from) and reads the current folder's file.
		internal static void Reload()
		{
			Save();
			s_Values = null;
			Load();
		}

		static void Load()
		{
			s_Values = new Dictionary<string, object>();
			s_File = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
			if (!File.Exists(s_File))
			{
				return;
			}
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(s_File)))
			{
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					foreach (JsonProperty v in p.Value.EnumerateObject())
					{
						if (v.Name == "int")
						{
							s_Values[p.Name] = v.Value.GetInt32();
						}
						else if (v.Name == "float")
						{
							s_Values[p.Name] = v.Value.GetSingle();
						}
						else
						{
							s_Values[p.Name] = v.Value.GetString();
						}
					}
				}
			}
		}
	}
}
