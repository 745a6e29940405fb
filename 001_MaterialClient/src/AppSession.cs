/*
 * Holds process-wide session state in static fields: the signed-in user, a login clock, the
 * file-service configuration and the current login request, plus fixed values read from
 * StringTable when the type is initialised. Setting a new non-null user parses that user's
 * LoginTime into the clock and starts or restarts a one-minute System.Timers.Timer. The timer's
 * handler adds a minute on each tick, so GetLoginTime moves forward with the time elapsed since
 * the login moment. The remaining members pass straight through to Settings.Default, and each
 * setter there calls Save at once, so the value is persisted without a separate save step.
 */
using MaterialClient;
using MaterialClient.Models;
using MaterialClient.Properties;
using System;
using System.Globalization;
using System.Timers;

public static class AppSession
{
    public static string ServerAddress = StringTable.aor(-1786574347);
    public static readonly string AppKey = StringTable.aor(-1786574364);
    public static readonly string AppSecret = StringTable.aor(-1786574328);
    public static readonly string ClientSecret = StringTable.aor(-1786574328);
    private static UserInfo currentUser;
    private static Timer sessionTimer = null;
    private static DateTime loginTime;
    /// <summary>
    /// Guards loginTime, which is written both by callers of SetLoginTime and by the timer's
    /// Elapsed handler on a thread-pool thread.
    /// </summary>
    private static readonly object loginTimeLock = new object();
    public static string DeviceId = StringTable.aor(-1786574278);
    private static FileServiceConfig fileServiceConfig;
    private static LoginRequest currentSession;

    /// <summary>
    /// Runs before any member is first used, so GetCurrentSession returns an empty LoginRequest
    /// rather than null until SetCurrentSession replaces it.
    /// </summary>
    static AppSession()
    {
        AppSession.SetCurrentSession(new LoginRequest());
    }

    public static string GetAppToken()
    {
        return (string)ResourceProvider.GetSharedStore().nv(ResourceProvider.GetResourceStream(), "Vr=bVYHG\"/", null);
    }

    public static UserInfo GetCurrentUser()
    {
        return AppSession.currentUser;
    }

    public static void SetCurrentUser(UserInfo user)
    {
        // Assigning the same reference again leaves the clock running undisturbed; any other user
        // resets it from that user's login time, and null (sign-out) leaves it as it is.
        if (AppSession.currentUser != user)
        {
            AppSession.currentUser = user;
            if (user != null)
                AppSession.StartSessionTimer();
        }
    }

    public static DateTime GetLoginTime()
    {
        return AppSession.loginTime;
    }

    public static void SetLoginTime(DateTime time)
    {
        lock (AppSession.loginTimeLock)
            AppSession.loginTime = time;
    }

    /// <summary>
    /// Needs a current user whose LoginTime matches the StringTable format exactly; ParseExact
    /// throws otherwise, before the timer is touched.
    /// </summary>
    public static void StartSessionTimer()
    {
        AppSession.SetLoginTime(DateTime.ParseExact(AppSession.GetCurrentUser().LoginTime, StringTable.aor(-1786574295), CultureInfo.CurrentCulture));
        if (AppSession.sessionTimer == null)
        {
            AppSession.sessionTimer = new Timer();
            AppSession.sessionTimer.Interval = 60000.0;
            AppSession.sessionTimer.Elapsed += new ElapsedEventHandler(AppSession.OnSessionTimerElapsed);
            AppSession.sessionTimer.Start();
            return;
        }
        // Stop then Start restarts the interval, so the first increment comes a full minute after
        // the freshly parsed login time rather than partway through the old cycle.
        AppSession.sessionTimer.Stop();
        AppSession.sessionTimer.Start();
    }

    private static void OnSessionTimerElapsed(object sender, ElapsedEventArgs e)
    {
        // Holding the lock across both the read and the write keeps a concurrent SetLoginTime from
        // being lost between them. Monitor locks are re-entrant, so the nested lock in
        // SetLoginTime does not block. Example: with a login at 09:00, the clock reads 09:03 after
        // three ticks.
        lock (AppSession.loginTimeLock)
            AppSession.SetLoginTime(AppSession.GetLoginTime().AddMinutes(1.0));
    }

    /// <summary>
    /// Leaves loginTime at its last value; the next StartSessionTimer builds a fresh timer.
    /// </summary>
    public static void StopSessionTimer()
    {
        if (AppSession.sessionTimer != null)
        {
            AppSession.sessionTimer.Stop();
            AppSession.sessionTimer.Dispose();
            AppSession.sessionTimer = null;
        }
    }

    public static FileServiceConfig GetFileServiceConfig()
    {
        return AppSession.fileServiceConfig;
    }

    public static void SetFileServiceConfig(FileServiceConfig config)
    {
        AppSession.fileServiceConfig = config;
    }

    public static bool GetNotifyIcon()
    {
        return Settings.Default.IsNotifyIcon;
    }

    public static void SetNotifyIcon(bool value)
    {
        Settings.Default.IsNotifyIcon = value;
        Settings.Default.Save();
    }

    public static string GetServerUrl()
    {
        return Settings.Default.SEVERURL;
    }

    public static string GetUpdateUrl()
    {
        return Settings.Default.UPDATEURL;
    }

    public static bool IsMerge
    {
        get
        {
            return Settings.Default.IsMerge;
        }
        set
        {
            Settings.Default.IsMerge = value;
            Settings.Default.Save();
        }
    }

    public static bool IsShowDock
    {
        get
        {
            return Settings.Default.IsShowDock;
        }
        set
        {
            Settings.Default.IsShowDock = value;
            Settings.Default.Save();
        }
    }

    public static bool IsProxy
    {
        get
        {
            return Settings.Default.IsProxy;
        }
        set
        {
            Settings.Default.IsProxy = value;
            Settings.Default.Save();
        }
    }

    public static string GetFileUploadUrl()
    {
        return Settings.Default.FILEUPLOADURL;
    }

    public static bool GetUseProxy()
    {
        return Settings.Default.IsUseProxy;
    }

    public static string GetProxyServerUrl()
    {
        return Settings.Default.ProxyServerUrl;
    }

    public static int GetProxyServerPort()
    {
        return Settings.Default.ProxyServerPort;
    }

    public static bool GetFeatureFlag()
    {
        return false;
    }

    public static LoginRequest GetCurrentSession()
    {
        return AppSession.currentSession;
    }

    public static void SetCurrentSession(LoginRequest session)
    {
        AppSession.currentSession = session;
    }
}
