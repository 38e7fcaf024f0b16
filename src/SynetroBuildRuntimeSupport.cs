/*
 * Builds a space-separated list of scripting define symbols in a local string.
 */
using UnityEngine;

public static class SynetroBuildRuntimeSupport
{
    public static void DumpScriptConfig()
    {
        string scriptingDefinitions = string.Empty;

        scriptingDefinitions += "UNITY_ANDROID " + "IS_APPSTORE_BUILD " + "ANDROID_GOOGLE " ;
    }
}
