/*
 * Decoding is a recursive descent over one string. Each Parse method starts at the shared index
 * and moves it past what it read. On bad input it sets the shared success flag to false and
 * returns null, and every caller checks that flag before going on. Encoding goes the other way:
 * SerializeValue picks by runtime type and recurses through SerializeObject and SerializeArray
 * into one StringBuilder, one indent level deeper per nesting.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// Reads JSON into Hashtable (objects), ArrayList (arrays), string, double (every number), bool and
/// null, and writes those back, along with any IDictionary, IList and numeric type.
/// </summary>
public static class MyMiniJSON
{
	/// <summary>
	/// Returns null when the text is not valid JSON.
	/// </summary>
	public static object jsonDecode(string json)
	{
		if (json == null)
		{
			return null;
		}
		// The whole text must be a single value with only whitespace after it, so "[1] x" fails
		// because the index stops before the x. The text null also decodes to null, so a null
		// result alone does not tell a failure from that value.
		int index = 0;
		bool success = true;
		object value = ParseValue(json, ref index, ref success);
		SkipWhitespace(json, ref index);
		if (!success || index != json.Length)
		{
			return null;
		}
		return value;
	}

	public static string jsonEncode(object json)
	{
		return jsonEncode(json, false, 0);
	}

	/// <summary>
	/// With prettyPrint each member goes on its own line, indented by tabs from indentLevel.
	/// </summary>
	public static string jsonEncode(object json, bool prettyPrint, int indentLevel)
	{
		StringBuilder builder = new StringBuilder();
		SerializeValue(json, builder, prettyPrint, indentLevel);
		return builder.ToString();
	}

	static void SkipWhitespace(string json, ref int index)
	{
		while (index < json.Length && char.IsWhiteSpace(json[index]))
		{
			index++;
		}
	}

	static object ParseValue(string json, ref int index, ref bool success)
	{
		SkipWhitespace(json, ref index);
		if (index >= json.Length)
		{
			success = false;
			return null;
		}
		char c = json[index];
		if (c == '{')
		{
			return ParseObject(json, ref index, ref success);
		}
		if (c == '[')
		{
			return ParseArray(json, ref index, ref success);
		}
		if (c == '"')
		{
			return ParseString(json, ref index, ref success);
		}
		if (c == '-' || char.IsDigit(c))
		{
			return ParseNumber(json, ref index, ref success);
		}
		// CompareOrdinal compares at most the characters left, so a text ending in "tr" does not
		// match, while "trueX" matches here and the X then fails in the caller.
		if (string.CompareOrdinal(json, index, "true", 0, 4) == 0)
		{
			index += 4;
			return true;
		}
		if (string.CompareOrdinal(json, index, "false", 0, 5) == 0)
		{
			index += 5;
			return false;
		}
		if (string.CompareOrdinal(json, index, "null", 0, 4) == 0)
		{
			index += 4;
			return null;
		}
		success = false;
		return null;
	}

	static Hashtable ParseObject(string json, ref int index, ref bool success)
	{
		Hashtable table = new Hashtable();
		index++;
		SkipWhitespace(json, ref index);
		if (index < json.Length && json[index] == '}')
		{
			index++;
			return table;
		}
		while (success)
		{
			SkipWhitespace(json, ref index);
			// A key must be a quoted string, so a comma followed by a closing brace, as in
			// {"a":1,}, stops here and fails.
			if (index >= json.Length || json[index] != '"')
			{
				break;
			}
			string key = ParseString(json, ref index, ref success);
			SkipWhitespace(json, ref index);
			if (!success || index >= json.Length || json[index] != ':')
			{
				break;
			}
			index++;
			object value = ParseValue(json, ref index, ref success);
			if (!success)
			{
				break;
			}
			// A repeated key keeps its last value.
			table[key] = value;
			SkipWhitespace(json, ref index);
			if (index < json.Length && json[index] == ',')
			{
				index++;
			}
			else if (index < json.Length && json[index] == '}')
			{
				index++;
				return table;
			}
			else
			{
				break;
			}
		}
		success = false;
		return null;
	}

	static ArrayList ParseArray(string json, ref int index, ref bool success)
	{
		ArrayList list = new ArrayList();
		index++;
		SkipWhitespace(json, ref index);
		if (index < json.Length && json[index] == ']')
		{
			index++;
			return list;
		}
		while (success)
		{
			// An element missing after a comma, as in [1,], reaches ParseValue at the bracket and
			// fails there.
			object value = ParseValue(json, ref index, ref success);
			if (!success)
			{
				break;
			}
			list.Add(value);
			SkipWhitespace(json, ref index);
			if (index < json.Length && json[index] == ',')
			{
				index++;
			}
			else if (index < json.Length && json[index] == ']')
			{
				index++;
				return list;
			}
			else
			{
				break;
			}
		}
		success = false;
		return null;
	}

	static string ParseString(string json, ref int index, ref bool success)
	{
		StringBuilder builder = new StringBuilder();
		index++;
		while (index < json.Length)
		{
			char c = json[index++];
			if (c == '"')
			{
				return builder.ToString();
			}
			if (c != '\\')
			{
				builder.Append(c);
				continue;
			}
			if (index >= json.Length)
			{
				break;
			}
			c = json[index++];
			switch (c)
			{
			case 'b':
				builder.Append('\b');
				break;
			case 'f':
				builder.Append('\f');
				break;
			case 'n':
				builder.Append('\n');
				break;
			case 'r':
				builder.Append('\r');
				break;
			case 't':
				builder.Append('\t');
				break;
			case 'u':
				int code;
				if (index + 4 > json.Length || !int.TryParse(json.Substring(index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
				{
					success = false;
					return null;
				}
				builder.Append((char)code);
				index += 4;
				break;
			// Any other escaped character stands for itself. This covers \" \\ and \/, and also
			// turns an unknown escape such as \x into x.
			default:
				builder.Append(c);
				break;
			}
		}
		// Reaching the end without a closing quote, or with a backslash as the last character,
		// fails.
		success = false;
		return null;
	}

	static object ParseNumber(string json, ref int index, ref bool success)
	{
		int start = index;
		// Takes the longest run of number characters and lets double.TryParse judge it, so
		// "-1.5e3" gives -1500 while "1-2" is taken whole and fails. Every number comes back as a
		// double, even 3.
		while (index < json.Length && "0123456789+-.eE".IndexOf(json[index]) >= 0)
		{
			index++;
		}
		double number;
		if (!double.TryParse(json.Substring(start, index - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
		{
			success = false;
			return null;
		}
		return number;
	}

	static void SerializeValue(object value, StringBuilder builder, bool prettyPrint, int indentLevel)
	{
		if (value == null)
		{
			builder.Append("null");
		}
		else if (value is string)
		{
			SerializeString((string)value, builder);
		}
		else if (value is bool)
		{
			builder.Append((bool)value ? "true" : "false");
		}
		else if (value is IDictionary)
		{
			SerializeObject((IDictionary)value, builder, prettyPrint, indentLevel);
		}
		else if (value is IEnumerable)
		{
			SerializeArray((IEnumerable)value, builder, prettyPrint, indentLevel);
		}
		else if (value is float)
		{
			// "R" writes text that reads back to the same value, with a dot whatever the culture.
			builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
		}
		else if (value is double)
		{
			builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
		}
		else if (value is char)
		{
			SerializeString(value.ToString(), builder);
		}
		else if (value.GetType().IsPrimitive || value is decimal)
		{
			builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
		else
		{
			// Any other value, such as an enum, is written as the quoted text from
			// Convert.ToString.
			SerializeString(Convert.ToString(value, CultureInfo.InvariantCulture), builder);
		}
	}

	static void SerializeObject(IDictionary table, StringBuilder builder, bool prettyPrint, int indentLevel)
	{
		builder.Append('{');
		bool first = true;
		foreach (DictionaryEntry entry in table)
		{
			if (!first)
			{
				builder.Append(',');
			}
			// Each entry starts on a new line one tab deeper than the braces. The closing brace
			// goes back to the outer level only when there was an entry, so an empty table stays
			// {}.
			NewLine(builder, prettyPrint, indentLevel + 1);
			// Keys of any type are written as strings, so an int key 5 becomes "5".
			SerializeString(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), builder);
			builder.Append(prettyPrint ? ": " : ":");
			SerializeValue(entry.Value, builder, prettyPrint, indentLevel + 1);
			first = false;
		}
		if (!first)
		{
			NewLine(builder, prettyPrint, indentLevel);
		}
		builder.Append('}');
	}

	static void SerializeArray(IEnumerable list, StringBuilder builder, bool prettyPrint, int indentLevel)
	{
		builder.Append('[');
		bool first = true;
		foreach (object item in list)
		{
			if (!first)
			{
				builder.Append(',');
			}
			NewLine(builder, prettyPrint, indentLevel + 1);
			SerializeValue(item, builder, prettyPrint, indentLevel + 1);
			first = false;
		}
		if (!first)
		{
			NewLine(builder, prettyPrint, indentLevel);
		}
		builder.Append(']');
	}

	static void NewLine(StringBuilder builder, bool prettyPrint, int indentLevel)
	{
		if (prettyPrint)
		{
			builder.Append('\n');
			builder.Append('\t', indentLevel);
		}
	}

	static void SerializeString(string text, StringBuilder builder)
	{
		builder.Append('"');
		foreach (char c in text)
		{
			switch (c)
			{
			case '"':
				builder.Append("\\\"");
				break;
			case '\\':
				builder.Append("\\\\");
				break;
			case '\b':
				builder.Append("\\b");
				break;
			case '\f':
				builder.Append("\\f");
				break;
			case '\n':
				builder.Append("\\n");
				break;
			case '\r':
				builder.Append("\\r");
				break;
			case '\t':
				builder.Append("\\t");
				break;
			default:
				if (c < ' ')
				{
					builder.Append("\\u");
					builder.Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
				}
				else
				{
					builder.Append(c);
				}
				break;
			}
		}
		builder.Append('"');
	}
}
