/*
 * Checks start-up behaviour. The login view model reads a remembered password back from the
 * settings, and clearing the session user leaves no current user. LogError writes an exception
 * through log4net at Error level. The login test writes the settings before it constructs the view
 * model. The logging test configures log4net itself and takes its appender off again in finally.
 */
using System;
using System.Globalization;
using BrineNixVVVV.Utility.Security;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Repository.Hierarchy;
using MaterialClient.Log;
using MaterialClient.Models;
using MaterialClient.Properties;
using MaterialClient.ViewModels;
using Xunit;

namespace Tests.MaterialStart
{
    [Collection("Store")]
    public class StartTests
    {
        [Fact]
        public void RememberedPasswordIsReadBackUnderTheUserName()
        {
            // As Login_Click stores it.
            Settings.Default.UserName = "素材";
            // These are the settings the login view model reads when it is constructed.
            Settings.Default.RememberPW = true;
            Settings.Default.IsAutoLogin = false;
            // The password is encrypted with the user name as the second argument, so the view
            // model must use the same stored name to get "abc123" back.
            Settings.Default.EncryptPW = new EncryptionUtils().EncryptString("abc123", "素材");
            Assert.DoesNotContain("abc123", Settings.Default.EncryptPW);

            // Constructed only after the settings are written, so it sees them.
            var login = new LoginViewModel(false);
            Assert.Equal("abc123", login.UserPW);
            Assert.True(login.RememberPW);
        }

        /// <summary>Signing out clears the session's user.</summary>
        [Fact]
        public void SigningOutClearsTheCurrentUser()
        {
            // The session needs a signed-in user first, so that clearing it changes something.
            AppSession.SetCurrentUser(new UserInfo { Name = "user", LoginTime = DateTime.Now.ToString(StringTable.aor(-1786574295), CultureInfo.CurrentCulture) });
            try
            {
                AppSession.SetCurrentUser(null);
                Assert.Null(AppSession.GetCurrentUser());
            }
            finally
            {
                AppSession.StopSessionTimer();
            }
        }

        [Fact]
        public void LogErrorWritesTheExceptionThroughLog4net()
        {
            // On Windows log4net.config configures the client's loggers; here the test does.
            var appender = new MemoryAppender();
            // Takes the repository of the assembly holding LogError, so the appender sees the
            // loggers that code writes to.
            var repository = LogManager.GetRepository(typeof(LogError).Assembly);
            // Adds the memory appender to that repository's root logger.
            BasicConfigurator.Configure(repository, appender);
            var root = ((Hierarchy)repository).Root;
            try
            {
                var error = new InvalidOperationException("连接失败");
                // The logged message is the exception's message, and the logger is named after the
                // type passed first.
                LogError.LogErrorSendWeb(typeof(StartTests), "2", "ignored", error, true);

                // Picks only the event carrying this exception, so other events already in the
                // appender do not break the check.
                LoggingEvent logged = Assert.Single(appender.GetEvents(), e => e.ExceptionObject == error);
                Assert.Equal(Level.Error, logged.Level);
                Assert.Equal("连接失败", logged.RenderedMessage);
                Assert.Equal(typeof(StartTests).FullName, logged.LoggerName);
            }
            finally
            {
                // Takes the appender off the root again so later tests do not write into it.
                root.RemoveAppender(appender);
            }
        }
    }
}
