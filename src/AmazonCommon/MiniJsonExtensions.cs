/*
 * Extension methods that pass strings, dictionaries and hashtables through the MyMiniJSON encoder
 * and decoder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON = MyMiniJSON;



namespace AmazonCommon
{
	public static class MiniJsonExtensions
	{
		public static Hashtable hashtableFromJson( this string json )
		{
			// The as cast returns null when the decoded value is not a Hashtable.
			return MiniJSON.jsonDecode( json ) as Hashtable;
		}

		public static ArrayList arrayListFromJson( this string json )
		{
			// Likewise null when the decoded value is not an ArrayList.
			return MiniJSON.jsonDecode( json ) as ArrayList;
		}

		public static string toJson( this Dictionary<string,double> obj )
		{
			 return MiniJSON.jsonEncode( obj );
		}


		public static string toJson( this Dictionary<string,string> obj )
		{
			 return MiniJSON.jsonEncode( obj );
		}



		public static string toJson( this Hashtable obj )
		{
			 return MiniJSON.jsonEncode( obj );
		}

	}

}
