/*
 * Stateless conversion in both directions with no shared state. Writing starts at
 * ObjectToHashtable, which takes each marked, readable property and passes its value to ToJson.
 * ToJson branches on the attribute's option: nested objects become Hashtables, and lists and
 * dictionaries have each element sent through ElementToJson, which recurses back into
 * ObjectToHashtable for non-plain objects. Reading mirrors this, running HashtableToObject,
 * FromJson, ElementFromJson and ValueFromJson in that order. Plain leaves go through ValueToJson
 * when written and ValueFromJson when read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Moves objects to and from the Hashtable/ArrayList trees that MyMiniJSON reads and writes. Only
/// properties marked JsonSerializable are taken, each under its attribute's key. Enums are written
/// by name and DateTime as round-trip text; numbers read back from any numeric form.
/// </summary>
public static class JsonSerializer
{
	/// <summary>
	/// Non-public properties are scanned as well, so a private property carrying the attribute is
	/// serialized; static properties never are.
	/// </summary>
	const BindingFlags PropertyFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

	public static ArrayList GenericListToArrayList<T>(List<T> list)
	{
		if (list == null)
		{
			return null;
		}
		ArrayList arrayList = new ArrayList();
		// A null list gives null and an empty list gives an empty ArrayList; each item is
		// converted as a container element is.
		foreach (T item in list)
		{
			arrayList.Add(ElementToJson(item));
		}
		return arrayList;
	}

	public static List<T> ArrayListToGenericList<T>(ArrayList arrayList)
	{
		if (arrayList == null)
		{
			return null;
		}
		List<T> list = new List<T>();
		foreach (object item in arrayList)
		{
			// The cast unboxes the converted element, so a null element fails here when T is a
			// value type.
			list.Add((T)ElementFromJson(item, typeof(T)));
		}
		return list;
	}

	/// <summary>
	/// Only plain values (numbers, bools, strings, enums, dates) are stored; false for anything else.
	/// </summary>
	public static bool GetPropertyToTableEntry(object source, PropertyInfo propertyInfo, out object value)
	{
		// Nullable and struct property types are not plain; an int? property, for example, returns
		// false with a null value.
		if (propertyInfo.CanRead && IsPlainType(propertyInfo.PropertyType))
		{
			value = ValueToJson(propertyInfo.GetValue(source, null));
			return true;
		}
		value = null;
		return false;
	}

	public static T HashtableToObject<T>(Hashtable table)
	{
		return (T)HashtableToObject(typeof(T), table);
	}

	/// <summary>
	/// Keys missing from the table leave the property as the constructor set it.
	/// </summary>
	static object HashtableToObject(Type type, Hashtable table)
	{
		if (table == null)
		{
			return null;
		}
		// Passing true lets a private parameterless constructor be used; a type with no
		// parameterless constructor throws here.
		object obj = Activator.CreateInstance(type, true);
		foreach (PropertyInfo info in type.GetProperties(PropertyFlags))
		{
			JsonSerializable attribute = GetAttribute(info);
			// A property is skipped if it has no attribute, has no setter, or its key is absent
			// from the table.
			if (attribute == null || !info.CanWrite || !table.ContainsKey(attribute.name))
			{
				continue;
			}
			object value = FromJson(table[attribute.name], info.PropertyType, attribute);
			// A null read for a value-type property leaves it untouched instead of being set.
			if (value != null || !info.PropertyType.IsValueType)
			{
				info.SetValue(obj, value, null);
			}
		}
		return obj;
	}

	public static Hashtable ObjectToHashtable(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		Hashtable table = new Hashtable();
		foreach (PropertyInfo info in obj.GetType().GetProperties(PropertyFlags))
		{
			JsonSerializable attribute = GetAttribute(info);
			if (attribute != null && info.CanRead)
			{
				// Every marked, readable property gets an entry, including a null one.
				table[attribute.name] = ToJson(info.GetValue(obj, null), attribute);
			}
		}
		return table;
	}

	/// <summary>
	/// The value is text, as ToString() gave it, and is parsed into the property's type.
	/// </summary>
	public static void SetPropertyFromTableEntry(object target, PropertyInfo propertyInfo, string value)
	{
		Type type = propertyInfo.PropertyType;
		object parsed;
		// String values are kept as they are, and enums are parsed by name; anything else goes
		// through Convert.ChangeType using the current culture, so the decimal separator follows
		// the device's culture.
		if (type == typeof(string))
		{
			parsed = value;
		}
		else if (type.IsEnum)
		{
			parsed = Enum.Parse(type, value);
		}
		else
		{
			parsed = Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
		}
		propertyInfo.SetValue(target, parsed, null);
	}

	static object ElementFromJson(object json, Type type)
	{
		Hashtable table = json as Hashtable;
		// A Hashtable is passed through unchanged when the target type can hold one, such as
		// object or Hashtable; otherwise it is built into an instance of that type.
		if (table != null && !type.IsAssignableFrom(typeof(Hashtable)))
		{
			return HashtableToObject(type, table);
		}
		return ValueFromJson(json, type);
	}

	static object ElementToJson(object item)
	{
		// Null, plain values and raw Hashtables or ArrayLists are kept as leaves, and any other
		// object becomes a Hashtable of its marked properties.
		if (item == null || IsPlainType(item.GetType()) || item is Hashtable || item is ArrayList)
		{
			return ValueToJson(item);
		}
		return ObjectToHashtable(item);
	}

	static object FromJson(object json, Type type, JsonSerializable attribute)
	{
		if (json == null)
		{
			return null;
		}
		if (attribute.option == JsonOption.Embedded)
		{
			// Embedded data must be a Hashtable; any other JSON value fails this cast.
			return HashtableToObject(type, (Hashtable)json);
		}
		if (attribute.option == JsonOption.Container)
		{
			Type[] arguments = type.GetGenericArguments();
			// Without containerType, the element type is the last generic argument: int for
			// List<int>, Foo for Dictionary<string, Foo>.
			Type elementType = attribute.containerType != null ? attribute.containerType : arguments[arguments.Length - 1];
			object container = Activator.CreateInstance(type, true);
			IDictionary dictionary = container as IDictionary;
			if (dictionary != null)
			{
				foreach (DictionaryEntry entry in (Hashtable)json)
				{
					// Keys come back as JSON text and are converted to the first generic argument,
					// so "3" becomes int 3 and "Red" becomes an enum value.
					dictionary.Add(ValueFromJson(entry.Key, arguments[0]), ElementFromJson(entry.Value, elementType));
				}
			}
			else
			{
				IList list = (IList)container;
				foreach (object item in (ArrayList)json)
				{
					list.Add(ElementFromJson(item, elementType));
				}
			}
			return container;
		}
		return ValueFromJson(json, type);
	}

	static JsonSerializable GetAttribute(PropertyInfo info)
	{
		object[] attributes = info.GetCustomAttributes(typeof(JsonSerializable), false);
		return attributes.Length > 0 ? (JsonSerializable)attributes[0] : null;
	}

	static bool IsPlainType(Type type)
	{
		// Decimal and DateTime are not primitive, so they are listed explicitly.
		return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal);
	}

	static object ToJson(object value, JsonSerializable attribute)
	{
		if (value == null)
		{
			return null;
		}
		if (attribute.option == JsonOption.Embedded)
		{
			return ObjectToHashtable(value);
		}
		if (attribute.option == JsonOption.Container)
		{
			IDictionary dictionary = value as IDictionary;
			if (dictionary != null)
			{
				Hashtable table = new Hashtable();
				foreach (DictionaryEntry entry in dictionary)
				{
					// JSON object keys must be text, so keys are converted with the invariant
					// culture: int 3 becomes "3" and enum Red becomes "Red".
					table[Convert.ToString(ValueToJson(entry.Key), CultureInfo.InvariantCulture)] = ElementToJson(entry.Value);
				}
				return table;
			}
			ArrayList arrayList = new ArrayList();
			// Any non-dictionary enumerable, a List or an array, becomes an ArrayList.
			foreach (object item in (IEnumerable)value)
			{
				arrayList.Add(ElementToJson(item));
			}
			return arrayList;
		}
		return ValueToJson(value);
	}

	static object ValueFromJson(object json, Type type)
	{
		// A value already of the target type is returned as is, as is null.
		if (json == null || type.IsInstanceOfType(json))
		{
			return json;
		}
		if (type.IsEnum)
		{
			string name = json as string;
			// Enums are read from either a name or a number: "Red" is parsed, while a numeric 2
			// goes through Convert.ToInt64 and Enum.ToObject.
			return name != null ? Enum.Parse(type, name) : Enum.ToObject(type, Convert.ToInt64(json, CultureInfo.InvariantCulture));
		}
		if (type == typeof(DateTime))
		{
			// RoundtripKind restores the Kind that the "o" format wrote, so UTC stays UTC.
			return DateTime.Parse((string)json, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}
		// Numbers are converted with the invariant culture, so a long 5 read for an int property
		// becomes int 5.
		return Convert.ChangeType(json, type, CultureInfo.InvariantCulture);
	}

	static object ValueToJson(object value)
	{
		if (value is Enum)
		{
			return value.ToString();
		}
		if (value is DateTime)
		{
			// The "o" format keeps ticks and time-zone kind, so ValueFromJson gets the same value
			// back.
			return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
		}
		return value;
	}
}
