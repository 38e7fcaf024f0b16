// Helper of the service stand-ins (no service of its own): reads and writes their JSON data files,
// with objects as Hashtables, arrays as ArrayLists and whole numbers as ints, as the game's JSON
// reader gives them.
using System;
using System.Collections;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Servers
{
	static class DataFile
	{
		class PlainConverter : JsonConverter<Hashtable>
		{
			public override Hashtable Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
			{
				using (JsonDocument document = JsonDocument.ParseValue(ref reader))
				{
					return (Hashtable)Plain(document.RootElement);
				}
			}

			public override void Write(Utf8JsonWriter writer, Hashtable value, JsonSerializerOptions options)
			{
				JsonSerializer.Serialize(writer, (IDictionary)value, options);
			}
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Converters = { new PlainConverter() } };

		/// <summary>
		/// The file's data as a T, or null when there is no such file.
		/// </summary>
		public static T Read<T>(string path) where T : class
		{
			return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path), options) : null;
		}

		public static void Write(string path, object data)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, JsonSerializer.Serialize(data, options));
		}

		static object Plain(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					table[property.Name] = Plain(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(Plain(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				int whole;
				return element.TryGetInt32(out whole) ? (object)whole : element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			}
			return null;
		}
	}
}
