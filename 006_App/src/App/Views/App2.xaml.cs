/*
 * Application class that sets up crash logging and then runs startup: it seeds the ini file with
 * defaults, picks a theme from a stored setting, handles other running copies of the process,
 * checks the login and shows the main window. Once the window is shown it awaits an update check.
 * If no update is needed, ContinueStartup shows AgreementWindow unless its key reads true and then
 * brings the main window forward. Any exception from the login step to the update step is
 * classified into a resource key for an error dialog, logged, and ends the application.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using BrineNix.ToolBox.Common;

namespace App.Views
{
    public sealed partial class App2 : Application
    {
        /// <summary>
        /// Plain holder for a message string that other code sets and reads through
        /// SetPendingMessage and GetPendingMessage.
        /// </summary>
        private string _pendingMessage;
        private MainWindow _mainWindow = null;

        public App2()
        {
            Current.DispatcherUnhandledException += OnDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marks UI-thread exceptions as handled so the application keeps running after logging
            // them.
            e.Handled = true;
            global::ErrorLogger.GetInstance().LogException(e.Exception);
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Only logs; this event cannot stop the process from terminating.
            global::ErrorLogger.GetInstance().Log(e.ExceptionObject.ToString());
        }

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // A missing file gets five keys under one section, so later reads find values instead
            // of empty strings.
            if (!File.Exists(AppConfig.AppIniFile))
            {
                IniFileHelper.WriteFileKeyContent(ResourceStrings.md(1161745571), ResourceStrings.md(1161745563), ResourceStrings.md(1161745546), AppConfig.AppIniFile);
                IniFileHelper.WriteFileKeyContent(ResourceStrings.md(1161745571), ResourceStrings.md(1161745534), ResourceStrings.md(1161745515), AppConfig.AppIniFile);
                IniFileHelper.WriteFileKeyContent(ResourceStrings.md(1161745571), ResourceStrings.md(1161745502), ResourceStrings.md(1161745485), AppConfig.AppIniFile);
                IniFileHelper.WriteFileKeyContent(ResourceStrings.md(1161745571), ResourceStrings.md(1161745469), ResourceStrings.md(1161745515), AppConfig.AppIniFile);
                IniFileHelper.WriteFileKeyContent(ResourceStrings.md(1161745571), ResourceStrings.md(1161745451), ResourceStrings.md(1161745515), AppConfig.AppIniFile);
            }

            string startMode = IniFileHelper.ReadFileKeyContent(ResourceStrings.md(1161745571), ResourceStrings.md(1161745563), AppConfig.AppIniFile);
            // An empty read falls back to the same default as the seeding above and writes that
            // default back.
            if (startMode == string.Empty)
            {
                startMode = ResourceStrings.md(1161745546);
                IniFileHelper.WriteFileKeyContent(ResourceStrings.md(1161745571), ResourceStrings.md(1161745563), ResourceStrings.md(1161745546), AppConfig.AppIniFile);
            }

            if (startMode == ResourceStrings.md(1161745546))
            {
                ThemeManager.SetThemeName(ResourceStrings.md(1161745420));
            }
            else
            {
                ThemeManager.SetThemeName(ResourceStrings.md(1161745917));
            }

            Process currentProcess = Process.GetCurrentProcess();
            // The count includes this process, so a count above 1 means another copy with the same
            // name is running.
            if (Process.GetProcessesByName(currentProcess.ProcessName).Length > 1)
            {
                MessageBoxResult result = MessageBox.Show(FindResource(ResourceStrings.md(1161745902)).ToString(), ResourceStrings.md(1161745860), MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    // Kills every process of that name except this one; the first failure shows a
                    // message, logs the error and shuts this copy down.
                    foreach (Process process in Process.GetProcessesByName(currentProcess.ProcessName))
                    {
                        try
                        {
                            if (currentProcess.Id != process.Id)
                            {
                                process.Kill();
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ResourceStrings.md(1161745866), ResourceStrings.md(1161745827));
                            global::ErrorLogger.GetInstance().LogException(ex);
                            Shutdown();
                            return;
                        }
                    }
                }
                else
                {
                    Shutdown();
                    return;
                }
            }

            try
            {
                if (!AppSession.LoadLogin())
                {
                    Navigator.ShowDialog(NotificationKind.Warning, FindResource(ResourceStrings.md(1161745815)).ToString(), ResourceStrings.md(1161745795), FindResource(ResourceStrings.md(1161745795)).ToString(), ResourceStrings.md(1161745783));
                    // Returns without creating the main window and without shutting down.
                    return;
                }

                // The window is created and shown before the update check is awaited, so it
                // already exists while that check runs.
                _mainWindow = new MainWindow();
                _mainWindow.Show();

                if (await UpdateChecker2.CheckForUpdateAsync(string.Empty))
                {
                    UpdateChecker2.RequestUpdate();
                }
                else
                {
                    ContinueStartup();
                }
            }
            catch (Exception ex)
            {
                // A non-blank key is also passed to FindResource for the dialog text, so it must
                // exist in the resources.
                string errorKey = ExceptionClassifier.ClassifyException(ex);
                if (!string.IsNullOrWhiteSpace(errorKey))
                {
                    Navigator.ShowDialog(NotificationKind.Error, FindResource(ResourceStrings.md(1161745791)).ToString(), errorKey, FindResource(errorKey).ToString(), ResourceStrings.md(1161745783));
                }
                else
                {
                    Navigator.ShowDialog(NotificationKind.Error, FindResource(ResourceStrings.md(1161745791)).ToString(), ResourceStrings.md(1161745783));
                }
                global::ErrorLogger.GetInstance().LogException(ex);
                Shutdown();
            }
        }

        private void ContinueStartup()
        {
            // Reads the key that AgreementWindow writes; the agreement dialog is shown modally
            // whenever the value does not parse as true.
            if (!StringExtention.ToBool(IniFileHelper.ReadFileKeyContent(ResourceStrings.md(1161745571), ResourceStrings.md(1161745534), AppConfig.AppIniFile)))
            {
                new AgreementWindow().ShowDialog();
            }
            ShowMainWindow();
        }

        private void ShowMainWindow()
        {
            _mainWindow.QueueBackgroundWork();
            // Topmost, Activate and Focus bring the window to the front after the modal agreement
            // dialog closes.
            _mainWindow.Topmost = true;
            _mainWindow.ShowActivated = true;
            _mainWindow.Show();
            _mainWindow.Activate();
            _mainWindow.Focus();
            _mainWindow.NotifyLoaded();
        }

        public string GetPendingMessage()
        {
            return _pendingMessage;
        }

        public void SetPendingMessage(string message)
        {
            _pendingMessage = message;
        }
    }
}
