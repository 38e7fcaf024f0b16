/*
 * Environment and log-level choices; log levels are numbered from 1.
 */
namespace com.adjust.sdk
{
	public class AdjustUtil
	{
		public enum AdjustEnvironment { Sandbox, Production };

		public enum LogLevel { Verbose = 1, Debug, Info, Warn, Error, Assert };
	}
}
