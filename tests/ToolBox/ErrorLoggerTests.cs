/*
 * Logs an exception through the shared logger and checks that its message appears in the current
 * directory's daily log file.
 */
using System;
using System.IO;
using Xunit;

namespace Tests.ToolBox
{
    /// <summary>The log lies under the current directory.</summary>
    [Collection("CurrentDirectory")]
    public class ErrorLoggerTests
    {
        [Fact]
        public void AnExceptionIsAppendedToTodaysFile()
        {
            // A fresh GUID keeps the search from matching entries that earlier runs left in the
            // same daily file.
            string message = Guid.NewGuid().ToString();
            ErrorLogger.GetInstance().LogException(new InvalidOperationException(message));

            // The file name comes from the local date as yyyyMMdd under the Log folder.
            string file = Environment.CurrentDirectory + "\\Log\\" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            Assert.Contains("Message:" + message, File.ReadAllText(file));
        }
    }
}
