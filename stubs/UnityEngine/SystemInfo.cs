// Stand-in for Unity's SystemInfo: the values of a plain Android phone. The unique identifier
// is made from the machine's name, so it stays the same from run to run.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		public static string operatingSystem
		{
			get { return "Android OS 4.4.2 / API-19 (KOT49H/20140313)"; }
		}

		public static string deviceModel
		{
			get { return "Generic Android Phone"; }
		}

		public static string deviceName
		{
			get { return "<unknown>"; }
		}

		public static string deviceUniqueIdentifier
		{
			get
			{
				using (MD5 md5 = MD5.Create())
				{
					byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
					return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
				}
			}
		}

		public static int systemMemorySize
		{
			get { return 2048; }
		}

		public static int graphicsMemorySize
		{
			get { return 512; }
		}

		public static int processorCount
		{
			get { return Environment.ProcessorCount; }
		}
	}
}
