using System.Collections;

/// <summary>
/// String and collection shortcuts over MyMiniJSON.
/// </summary>
public static class MyMiniJsonExtensions
{
	/// <summary>
	/// Null when the text is not a JSON object.
	/// </summary>
	public static Hashtable hashtableFromJson(this string json)
	{
		return MyMiniJSON.jsonDecode(json) as Hashtable;
	}

	/// <summary>
	/// Null when the text is not a JSON array.
	/// </summary>
	public static ArrayList arrayListFromJson(this string json)
	{
		return MyMiniJSON.jsonDecode(json) as ArrayList;
	}

	public static string toJson(this Hashtable obj)
	{
		return MyMiniJSON.jsonEncode(obj);
	}

	public static string toJson(this ArrayList obj)
	{
		return MyMiniJSON.jsonEncode(obj);
	}
}
