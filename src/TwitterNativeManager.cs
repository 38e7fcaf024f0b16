/*
 * Receives native Twitter plugin callbacks as Unity messages by method name and re-raises them as
 * static events. The static constructor registers this type with AbstractManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;


public class TwitterNativeManager : AbstractManager
{
	// Fired when the composer closes
	public static event Action<int> tweetComposerHiddenEvent;
	
	// Called when you request the account list
	public static event Action<bool, List<string>> twitterUsernamesResultEvent;
	
	
	static TwitterNativeManager()
	{
		AbstractManager.initialize( typeof( TwitterNativeManager ) );
	}

	#region Unity Messages
	
	// Response from a username request
	public void TwitterUsersnamesResult( string json )
	{
		// The payload is parsed only when someone is subscribed. Empty JSON yields granted false
		// and an empty list, and missing keys keep those defaults.
		if( twitterUsernamesResultEvent != null )
		{
			var granted = false;
			var usernames = new List<string>();
			if( !string.IsNullOrEmpty( json ) )
			{
				var dict = json.hashtableFromJson();
				if( dict.ContainsKey( "granted" ) )
					granted = (bool)dict["granted"];
				if( dict.ContainsKey( "usernames" ) )
					usernames = JsonSerializer.ArrayListToGenericList<string>( (ArrayList)dict["usernames"] );
			}

			twitterUsernamesResultEvent( granted, usernames );
		}
	}


	public void TweetComposerHidden( string resultCode )
	{
		if( tweetComposerHiddenEvent != null ){
			// int.Parse throws if the result code is not an integer string.
			tweetComposerHiddenEvent( int.Parse( resultCode ) );
		}
	}

	#endregion
}
