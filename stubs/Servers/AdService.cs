// Stand-in for the ad networks' servers (Fyber, Amazon): every request has an ad ready and every
// ad shown is watched to the end at once. It counts the ads shown per network and type.
using System.Collections.Generic;

namespace Servers
{
	public static class AdService
	{
		private static Dictionary<string, int> shown = new Dictionary<string, int>();

		/// <summary>Asks the network for an ad of the type; one is always there.</summary>
		public static bool Request(string network, string adType)
		{
			return true;
		}

		/// <summary>Plays the ad; it is watched to the end. Returns whether it completed.</summary>
		public static bool Show(string network, string adType)
		{
			string key = network + "/" + adType;
			int count;
			shown.TryGetValue(key, out count);
			shown[key] = count + 1;
			return true;
		}

		public static int ShownCount(string network, string adType)
		{
			int count;
			shown.TryGetValue(network + "/" + adType, out count);
			return count;
		}
	}
}
