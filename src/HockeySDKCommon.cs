/*
 * Gives callers a platform-neutral entry point. Every method forwards its call unchanged to the
 * Android bridge, which does the platform checks itself, so calls that go through here are subject
 * to the same ordering rule: call init before anything that reads crash state.
 */
using UnityEngine;

public class HockeySDKCommon
{
    public static bool didCrashInLastSession()
    {
        return HockeySDKAndroid.didCrashInLastSession();
    }

    public static void forceCrashNullPointer()
    {
        HockeySDKAndroid.forceCrashNullPointer();
    }

    public static void forceCrashRaiseException()
    {
        HockeySDKAndroid.forceCrashRaiseException();
    }

    public static void forceCrashThrowException()
    {
        HockeySDKAndroid.forceCrashThrowException();
    }

    public static string getAttachment()
    {
        return HockeySDKAndroid.getAttachment();
    }

    public static void init()
    {
        HockeySDKAndroid.init();
    }

    public static void setCrashReportContact(string userContact)
    {
        HockeySDKAndroid.setCrashReportContact(userContact);
    }

    public static void setCrashReportUserID(string userId)
    {
        HockeySDKAndroid.setCrashReportUserID(userId);
    }
}
