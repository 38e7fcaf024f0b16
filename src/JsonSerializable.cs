/*
 * Defines an attribute that carries a JSON name, a JsonOption defaulting to Simple, and an
 * optional container type. It also provides a static scan that finds this attribute on a type's
 * properties and looks up each attribute's name in a given dictionary.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

class JsonSerializable : Attribute
{
	internal readonly Type containerType;
	internal readonly string name;
	internal readonly JsonOption option;

	internal JsonSerializable(string name)
	{
		this.name = name;
		this.option = JsonOption.Simple;
		containerType = null;
	}

	internal JsonSerializable(string name, JsonOption option)
	{
		this.name = name;
		this.option = option;
		containerType = null;
	}

	/// <summary>
	/// Only this constructor sets containerType; the other two leave it null.
	/// </summary>
	internal JsonSerializable(string name, JsonOption option, Type containerType)
	{
		this.name = name;
		this.option = option;
		this.containerType = containerType;
		if (option != JsonOption.Simple && containerType.IsPrimitive && containerType != typeof(string) && containerType != typeof(int))
		{
		}
	}

	public static void CheckDeprecated(Type type, Dictionary<string, string> deprecated)
	{
		// Non-public instance properties are included, so private properties with the attribute
		// are found too, while static ones are skipped.
		PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		foreach (PropertyInfo info in properties)
		{
			if (info.MemberType != MemberTypes.Property)
			{
				continue;
			}
			JsonSerializable attribute = null;
			object[] attributes = info.GetCustomAttributes(typeof(JsonSerializable), false);
			// Only the first matching attribute counts; the break stops the loop after it.
			for (int i = 0; i < attributes.Length; i += 1)
			{
				attribute = (JsonSerializable)attributes[i];
				break;
			}
			if (attribute != null)
			{
				string key = attribute.name;
				if (deprecated.ContainsKey(key))
				{
				}
			}
		}
	}
}
