using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

namespace com.adjust.sdk
{
	public class AdjustEditor : IAdjust
	{
		#region IAdjust implementation

		public void appDidLaunch (string appToken, 
			AdjustUtil.AdjustEnvironment environment,
			string sdkPrefix,
			AdjustUtil.LogLevel logLevel,
			bool eventBuffering)
		{

		}


		#region Methods

		public void trackEvent( string eventToken, Dictionary<string, string> parameters )
		{
		}

		public void trackRevenue( double cents, string eventToken, Dictionary<string, string> parameters )
		{
			}

		public void setEnabled( bool enabled )
		{
		}

		public bool isEnabled()
		{
			// Always reports tracking as disabled.
			return false;
		}

		public void setResponseDelegate( string sceneName )
		{
			
		}

		public void onResume()
		{
			
		}

		public void onPause()
		{
			
		}
			/// JSON formatting/parsing methods

			private string ConvertDicToJson( Dictionary<string, string> dictionary )
		{
			// A null dictionary gives a null string instead of "{}".
			if ( null == dictionary )
			{
				return null;
			}

			JSONClass json = new JSONClass();
			foreach( KeyValuePair<string, string> pairs in dictionary )
			{
				// Entries with null values are dropped. Example: {a:"1", b:null} becomes
				// {"a":"1"}.
				if ( pairs.Value != null )
				{
					json.Add( pairs.Key, new JSONData( pairs.Value ) );
				}
			}

			return json.ToString();
		}

		public void setResponseDelegateString( System.Action<string> responseDelegate )
		{

		}
		#endregion

		#endregion
	}
}
