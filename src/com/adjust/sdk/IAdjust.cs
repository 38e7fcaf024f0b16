// Replacement for Adjust's com.adjust.sdk.IAdjust: the calls every platform's Adjust
// implementation answers. It sits beside the SDK's own AdjustUtil, whose enums it names.
using System.Collections.Generic;

namespace com.adjust.sdk
{
	public interface IAdjust
	{
		void appDidLaunch(string appToken, AdjustUtil.AdjustEnvironment environment, string sdkPrefix, AdjustUtil.LogLevel logLevel, bool eventBuffering);

		void trackEvent(string eventToken, Dictionary<string, string> parameters);

		void trackRevenue(double cents, string eventToken, Dictionary<string, string> parameters);

		void setEnabled(bool enabled);

		bool isEnabled();

		void setResponseDelegate(string sceneName);

		void setResponseDelegateString(System.Action<string> responseDelegate);

		void onResume();

		void onPause();
	}
}
