/*
 * Hooks the UI-dispatcher and AppDomain unhandled-exception events in the constructor, before the
 * bootstrapper is built, so failures raised while it starts are logged too. Both overloads pass
 * the exception text to LogErrorSendWeb.
 */
using MaterialClient.Log;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace MaterialClient
{
    public sealed partial class App : Application
    {
        private AppBootstrapper bootstrapper;

        public App()
        {
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(this.CaliburnExceptionHandler);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CaliburnExceptionHandler);
            this.bootstrapper = new AppBootstrapper();
        }

        private void CaliburnExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            LogError.LogErrorSendWeb(MethodBase.GetCurrentMethod().DeclaringType, "未捕获异常 委托", e.ExceptionObject.ToString(), true);
        }

        /// <summary>
        /// Handled stays false, so WPF's default handling of the exception still follows the log
        /// call.
        /// </summary>
        private void CaliburnExceptionHandler(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            LogError.LogErrorSendWeb(MethodBase.GetCurrentMethod().DeclaringType, "Caliburn未捕获异常", sender.ToString(), e.Exception, true);
        }
    }
}
