// Stand-in for Unity's SystemInfo: the values of a plain Android phone.
using System;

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
