/*
 * A static bridge to a native Android crash-reporting plugin, paired with a script-level handler
 * for managed exceptions. Plugin calls happen only on Android; elsewhere they do nothing or return
 * an empty string. init must run before didCrashInLastSession or the setters, because those use
 * the handler that init creates.
 */
using UnityEngine;

public class HockeySDKAndroid
{
    private static AndroidJavaObject _plugin;

    private static HockeySDKScriptExceptionHandler scriptExceptionHandler;

    static HockeySDKAndroid()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The plugin is looked up once, when the class is first used, and only on Android.
            _plugin = AndroidPluginManager.GetPlugin("calletra.hockeysdk.HockeySDKPlugin");
        }
    }

    /// <summary>
    /// The native result is checked first. The script handler, which clears its stored flag when
    /// read, is asked only when the native side reports no crash.
    /// </summary>
    public static bool didCrashInLastSession()
    {
        bool crash = false;

        if (Application.platform == RuntimePlatform.Android)
        {
            crash = _plugin.Call<bool>("didCrashInLastSession");
        }

        if (!crash)
        {
            crash = scriptExceptionHandler.DidCrashInLastSession();
        }

        return crash;
    }

    public static void forceCrashNullPointer()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _plugin.Call("forceCrashNullPointer");
        }
    }

    public static void forceCrashRaiseException()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _plugin.Call("forceCrashRaiseException");
        }
    }

    public static void forceCrashThrowException()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _plugin.Call("forceCrashThrowException");
        }
    }

    /// <summary>
    /// Outside Android there is no attachment, and the empty string is returned.
    /// </summary>
    public static string getAttachment()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return string.Empty;
        }
        return _plugin.Call<string>("getAttachment");
    }

    public static void init()
    {
        // Creating the handler sends logs left by earlier sessions and hooks the exception
        // callbacks.
        scriptExceptionHandler = new HockeySDKScriptExceptionHandler(Constants.HOCKEYAPP_APP_ID, SystemInfoHelper.BundleIdentifier);
    }

    /// <summary>
    /// On Android the contact goes to both the native plugin and the script handler's stored prefs;
    /// on other platforms nothing is stored.
    /// </summary>
    public static void setCrashReportContact(string userContact)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            object[] args = new object[]{userContact};
            _plugin.Call("setCrashReportContact", args);

            scriptExceptionHandler.Contact = userContact;
        }
    }

    public static void setCrashReportUserID(string userId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            object[] args = new object[]{userId};
            _plugin.Call("setCrashReportUserID", args);

            scriptExceptionHandler.UserID = userId;
        }
    }
}
