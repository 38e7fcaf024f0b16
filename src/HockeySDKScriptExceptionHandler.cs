/*
 * Catches unhandled managed exceptions and logged exceptions or asserts, writes each one to a
 * timestamped log file with device headers, marks a crash in stored prefs, then uploads the
 * pending logs if online and quits the app. Creating the handler uploads logs left by earlier
 * sessions and subscribes both hooks. The first caught crash unsubscribes both, so a session
 * produces at most one report. Each upload is a form carrying the user ID, contact, settings
 * attachment and log, with large logs cut down to their tail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class HockeySDKScriptExceptionHandler
{
    protected const string HOCKEYAPP_BASEURL = "https://rink.hockeyapp.net/";
    protected const string HOCKEYAPP_CRASHESPATH = "api/2/apps/[APPID]/crashes/upload";
    protected const string LOG_FILE_DIR = "/logs/";
    /// <summary>
    /// Checked against the file length in bytes; a longer log is cut to its last 199800 bytes.
    /// </summary>
    protected const int MAX_CHARS = 199800;

    private string appID;
    private string packageID;

    /// <summary>
    /// Stored in prefs so it is still there after a restart, when logs left from a crash are sent.
    /// </summary>
    public string Contact
    {
        get 
        {
            return SynetroPlayerPrefs.GetSecuredString("HockeySDKScriptExceptionHandlerContact", string.Empty);
        }
        set
        {
            SynetroPlayerPrefs.SetSecuredString("HockeySDKScriptExceptionHandlerContact", value);
        }
    }

    public string UserID
    {
        get 
        {
            return SynetroPlayerPrefs.GetSecuredString("HockeySDKScriptExceptionHandlerUserID", string.Empty);
        }
        set
        {
            SynetroPlayerPrefs.SetSecuredString("HockeySDKScriptExceptionHandlerUserID", value);
        }
    }

    public HockeySDKScriptExceptionHandler(string appID, string packageID)
    {
        this.appID = appID;
        this.packageID = packageID;

        // Leftover logs go out only when online; otherwise they stay on disk for a later start.
        if (IsConnected())
        {
            List<string> logs = GetLogFiles();
            if (logs.Count > 0)
                FiberCtrl.Pool.Run(SendLogs(logs), false);
        }

        // Managed exceptions can arrive through either hook; whichever fires first removes both.
        AppDomain.CurrentDomain.UnhandledException += OnHandleUnresolvedException;
        Application.RegisterLogCallback(OnHandleLogCallback);
    }

    protected virtual WWWForm CreateForm(string log)
    {
        WWWForm form = new WWWForm();
        byte[] crashFileTruncatedViaSeek = null;

        if (!string.IsNullOrEmpty(UserID))
        {
            form.AddField("userID", UserID);
        }
        
        if (!string.IsNullOrEmpty(Contact))
        {
            form.AddField("contact", Contact);
        }

        string attachment = HockeySDKCommon.getAttachment();
        // The settings attachment is always added; off Android it is empty.
        form.AddBinaryData("attachment0", Encoding.UTF8.GetBytes(attachment), "settings.json", "application/json");

        using (FileStream fileStream = File.OpenRead(log))
        {
            // Example: for a 250000-byte log it seeks to byte 50200 and reads the rest, then puts
            // the headers and a "[...]" marker in front.
            if (fileStream.Length > MAX_CHARS)
            {
                string contents = null;
                using (StreamReader sr = new StreamReader(fileStream))
                {
                    sr.BaseStream.Seek(fileStream.Length - MAX_CHARS, SeekOrigin.Begin);
                    contents = sr.ReadToEnd();
                }

                List<string> headers = GetLogHeaders();
                string crashFileLog = string.Empty;
                foreach (string logHeader in headers)
                {
                    crashFileLog += logHeader + "\n";
                }
                contents = crashFileLog + "\n[...]" + contents;

                try
                {
                    crashFileTruncatedViaSeek = Encoding.Default.GetBytes(contents);
                }
                catch (ArgumentException ex)
                {
                    if (Debug.isDebugBuild)
                    {
                        Debug.LogError(ex.Message);
                    }
                }
            }
            else
            {
                try
                {
                    crashFileTruncatedViaSeek = File.ReadAllBytes(log);
                }
                catch (SystemException ex)
                {
                    if (Debug.isDebugBuild)
                    {
                        Debug.LogError(ex.Message);
                    }
                }
            }
        }

        // If reading failed, the form is sent without a log part.
        if (crashFileTruncatedViaSeek != null)
        {
            form.AddBinaryData("log", crashFileTruncatedViaSeek, log, "text/plain");
        }

        return form;
    }

    /// <summary>
    /// Reads and clears the flag, so each recorded crash is reported as true only once.
    /// </summary>
    public bool DidCrashInLastSession()
    {
        bool hasCrashed = SynetroPlayerPrefs.GetBool("HockeySDKScriptExceptionHandlerDidCrashInLastSession", false);
        SynetroPlayerPrefs.SetBool("HockeySDKScriptExceptionHandlerDidCrashInLastSession", false);
        return hasCrashed;
    }

    ~HockeySDKScriptExceptionHandler()
    {
        Application.RegisterLogCallback(null);
    }

    protected virtual string GetBaseURL()
    {
        return HOCKEYAPP_BASEURL;
    }

    /// <summary>
    /// Creates the log folder if it is missing and deletes any file there without a .log extension.
    /// On error it returns whatever was collected so far, logging the message only in debug builds.
    /// </summary>
    protected virtual List<string> GetLogFiles()
    {
        List<string> result = new List<string>();

        string path = Application.persistentDataPath + LOG_FILE_DIR;

        try
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            FileInfo[] logFiles = new DirectoryInfo(path).GetFiles();
            if (logFiles.Length <= 0)
                return result;

            foreach (FileInfo file in logFiles)
            {
                if (file.Extension == ".log")
                {
                    result.Add(file.FullName);
                }
                else
                {
                    File.Delete(file.FullName);
                }
            }
        }
        catch (Exception ex)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogError(ex.Message);
            }
        }

        return result;
    }

    protected virtual List<string> GetLogHeaders()
    {
        List<string> result = new List<string>();
        result.Add("Package: " + packageID);
        result.Add("Version: " + SystemInfoHelper.BundleVersion);

        // Only the text before the first '/' is kept, with the leading OS name prefix removed.
        string[] osInfo = SystemInfo.operatingSystem.Split('/');
        string osVersion = "Android: " + osInfo[0].Replace("Android OS ", string.Empty);
        result.Add(osVersion);

        result.Add("Model: " + SystemInfo.deviceModel);
        // The {} placeholder in the formatted text is replaced with GMT.
        result.Add("Date: " + DateTime.UtcNow.ToString("ddd MMM dd HH:mm:ss {}zzzz yyyy").Replace("{}", "GMT"));

        return result;
    }

    protected virtual void HandleException(string logString, string stackTrace)
    {
        // The flag is stored before writing and sending, so it stays set even if a later step
        // throws.
        SynetroPlayerPrefs.SetBool("HockeySDKScriptExceptionHandlerDidCrashInLastSession", true);

        WriteLogToDisk(logString, stackTrace);

        FiberCtrl.Pool.Run(SendLogsAndQuit(), false);
    }

    protected virtual bool IsConnected()
    {
        bool connected = false;
        // Only local network or carrier data reachability counts as connected.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            connected = true;
        }
        return connected;
    }

    public void OnHandleLogCallback(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Assert)
        {
            // Both hooks are removed before handling, so an error raised while reporting cannot
            // start another report.
            AppDomain.CurrentDomain.UnhandledException -= OnHandleUnresolvedException;
            Application.RegisterLogCallback(null);
            HandleException(logString, stackTrace);
        }
    }

    public void OnHandleUnresolvedException(object sender, UnhandledExceptionEventArgs args)
    {
        // Exceptions of every type are handled; anything else thrown returns here.
        if (args == null || args.ExceptionObject == null || !(args.ExceptionObject is Exception))
        {
            return;
        }
        AppDomain.CurrentDomain.UnhandledException -= OnHandleUnresolvedException;
        Application.RegisterLogCallback(null);

        Exception e = (Exception)args.ExceptionObject;
        HandleException(e.GetType().Name + ": " + e.Message, e.StackTrace ?? string.Empty);
    }

    protected IEnumerator SendLogs(List<string> logs)
    {
        // The app ID is put into the upload path once and used for every file.
        string url = GetBaseURL() + HOCKEYAPP_CRASHESPATH.Replace("[APPID]", appID);
        foreach (string log in logs)
        {
            WWWForm form = CreateForm(log);
            using (WWW www = new WWW(url, form))
            {
                // Waits for the request to finish before checking for an error.
                yield return www;
                // A log is deleted once it is sent; one that failed stays for the next session.
                if (string.IsNullOrEmpty(www.error))
                {
                    File.Delete(log);
                }
            }
        }
    }

    private IEnumerator SendLogsAndQuit()
    {
        if (IsConnected())
        {
            // Sends every pending log, including ones from earlier sessions, then quits whether or
            // not sending worked; when offline it quits at once and the logs stay on disk.
            yield return SendLogs(GetLogFiles());
        }
        Application.Quit();
    }

    /// <summary>
    /// Writes the message as a single line, then each non-empty stack line with "  at " in front.
    /// For example, the trace "A\nB\n" becomes "  at A" and "  at B". The header lines come first
    /// in the file, and the file name carries a timestamp down to milliseconds.
    /// </summary>
    protected virtual void WriteLogToDisk(string logString, string stackTrace)
    {
        string date = DateTime.Now.ToString("yyyy-MM-dd-HH_mm_ss_fff");

        string log = logString.Replace("\n", " ");
        string[] stacks = stackTrace.Split('\n');
        log = "\n" + log + "\n";
        foreach (string line in stacks)
        {
            if (line.Length > 0)
            {
                log += "  at " + line + "\n";
            }
        }

        List<string> headers = GetLogHeaders();
        // Has no effect if the folder already exists.
        Directory.CreateDirectory(Application.persistentDataPath + LOG_FILE_DIR);
        using (StreamWriter writer = new StreamWriter(Application.persistentDataPath + LOG_FILE_DIR + "LogFile_" + date + ".log", true))
        {
            foreach (string header in headers)
            {
                writer.WriteLine(header);
            }
            writer.WriteLine(log);
        }
    }
}
