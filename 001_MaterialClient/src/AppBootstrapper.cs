/*
 * Sets up and starts the Caliburn.Micro application. The constructor runs the base Initialize and
 * then InitializeModules. OnStartup, Launch and InitializeModules each put this instance and their
 * own arguments into an object array and pass it, with ResourceProvider's resource stream and a
 * key string, to crv on the shared store, so their actual work is done there. The other members
 * relaunch the process elevated, pass exit on to the base, start an update, and rewrite one
 * PowerShell registry value.
 */
using Caliburn.Micro;
using MaterialClient;
using MaterialClient.Config;
using MaterialClient.FileUpload;
using MaterialClient.Log;
using MaterialClient.ViewModels;
using BrineNix.Common.IOC.Autofac;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

public sealed class AppBootstrapper : BootstrapperBase {
    /// <summary>
    /// Passing true tells the Caliburn.Micro base class to attach to the WPF Application, so its
    /// startup and exit events reach OnStartup and OnExit.
    /// </summary>
    public AppBootstrapper() : base(true) {
        this.Initialize();

        this.InitializeModules();
    }

    protected override void OnStartup(object sender, StartupEventArgs e) {
        // The callee gets its inputs only by position in this array: this first, then sender, then
        // e.
        object[] args = new object[3];
        args[0] = this;
        args[1] = sender;
        args[2] = e;
        ResourceProvider.GetSharedStore().crv(ResourceProvider.GetResourceStream(), "VD\"pIYHG\"/", args);
    }

    private void Launch(bool p) {
        object[] args = new object[2];
        args[0] = this;
        args[1] = p;
        ResourceProvider.GetSharedStore().crv(ResourceProvider.GetResourceStream(), "GpKAfYHG\"/", args);
    }

    private void EnsureAdministrator() {
        WindowsIdentity identity = WindowsIdentity.GetCurrent();
        WindowsPrincipal principal = new WindowsPrincipal(identity);
        bool IsAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
        // When the current Windows identity is not in the Administrators role, a new copy of the
        // executing assembly is started and this process then exits with code 0, whether or not
        // that start succeeded.
        if (!IsAdmin) {
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            startInfo.UseShellExecute = true;
            // The runas verb makes Windows show its elevation prompt, and it only works because
            // UseShellExecute is true; a declined prompt throws, and that is logged through
            // LogErrorSendWeb before the exit.
            startInfo.Verb = "runas";
            try {
                System.Diagnostics.Process.Start(startInfo);
            }
            catch (Exception exe) {
                LogError.LogErrorSendWeb(this.GetType(), "2", this.ToString(), exe, true);
            }
            System.Environment.Exit(0);
        }
    }

    protected override void OnExit(object sender, EventArgs e) {
        base.OnExit(sender, e);
    }
    private void LaunchDefault() {
        this.Launch(true);
    }
    private void StartUpdate() {
        AppUpdate.StartUpdate();
    }
    protected void InitializeModules()
    {
        object[] args = new object[1];
        args[0] = this;
        ResourceProvider.GetSharedStore().crv(ResourceProvider.GetResourceStream(), "+kWcmYHG\"/", args);
    }

    /// <summary>
    /// Opens the HKLM PowerShell engine key for writing and, when RuntimeVersion converts to the
    /// integer 1, replaces it with the string v2.0.50727. A missing key changes nothing, and every
    /// exception is swallowed, such as having no write access to HKLM. Once the string has been
    /// written it no longer converts to an integer, so on later runs Convert.ToInt32 throws and
    /// that is swallowed too.
    /// </summary>
    private static void ResetPowerShellRuntimeVersion() {
        try {
            int value = 0;
            Microsoft.Win32.RegistryKey root = Microsoft.Win32.Registry.LocalMachine;
            using (Microsoft.Win32.RegistryKey k = root.OpenSubKey("Software\\Microsoft\\PowerShell\\1\\PowerShellEngine", true)) {
                if (k != null) {
                    object oValue = k.GetValue("RuntimeVersion");
                    value = Convert.ToInt32(oValue);
                    if (value == 1) {
                        k.SetValue("RuntimeVersion", "v2.0.50727");
                    }
                }
            }
        }
        catch {
        }
    }
}
