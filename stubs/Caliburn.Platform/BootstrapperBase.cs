// Plain stand-in for the bootstrapper of Caliburn.Micro's WPF platform package (not served; its
// Core package is): the application's start and exit handed to OnStartup and OnExit, and Caliburn's
// UI work run on the application's dispatcher.
using System;
using System.Windows;

namespace Caliburn.Micro
{
    public abstract class BootstrapperBase
    {
        private readonly bool useApplication;
        private bool isInitialized;

        /// <summary>With useApplication, Initialize hooks the running application's events.</summary>
        protected BootstrapperBase(bool useApplication = true)
        {
            this.useApplication = useApplication;
        }

        /// <summary>Runs once: hooks Application.Current's Startup and Exit to OnStartup and OnExit, and
        /// hands Caliburn's UI work to its dispatcher.</summary>
        public void Initialize()
        {
            if (isInitialized)
            {
                return;
            }
            isInitialized = true;
            if (useApplication)
            {
                PlatformProvider.Current = new DispatcherPlatformProvider();
                Application.Current.Startup += OnStartup;
                Application.Current.Exit += OnExit;
            }
        }

        protected virtual void OnStartup(object sender, StartupEventArgs e)
        {
        }

        protected virtual void OnExit(object sender, EventArgs e)
        {
        }

        /// <summary>Raises bound collections' and properties' changes on the application's thread.</summary>
        private sealed class DispatcherPlatformProvider : DefaultPlatformProvider
        {
            public override void OnUIThread(Action action)
            {
                Application.Current.Dispatcher.Invoke(action);
            }
        }
    }
}
