/*
 * Checks UpdateChecker2 against a local HTTP listener that serves an update XML. The address is
 * stored encrypted in the static settings dictionary, just as the settings hold it. The reply text
 * is swapped between checks to cover the cases where the version is the same, newer without an
 * updater, newer with an updater, and forced.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BrineNix.ToolBox.Common;
using Tests.ToolBoxRepository;
using Xunit;

namespace Tests.ToolBox
{
    /// <summary>UpdateChecker2 looks for the updater in the current directory.</summary>
    [Collection("CurrentDirectory")]
    public class UpdateCheckerTests
    {
        /// <summary>
        /// The checker reads its address encrypted from the settings, so the plain loopback URL is
        /// encrypted first.
        /// </summary>
        private static string Address(int port)
        {
            return EncryptHelper.Encrypt("http://" + IPAddress.Loopback + ":" + port + "/update.xml");
        }

        /// <summary>As App2 starts it: the address from the settings, the XML from the update server.</summary>
        [Fact]
        public async Task ComparesTheServersVersionWithThisOne()
        {
            int port = ToolServerFixture.FreePort();
            string info = null;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://" + IPAddress.Loopback + ":" + port + "/");
            listener.Start();
            // Each request is answered with whatever info holds at that moment, so later
            // assignments change the reply without restarting the listener.
            _ = Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes(info);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            // This writes a shared static entry, so the last test to set it decides which address
            // the checker uses.
            BrineNix.ToolBox.Common.AppSession.Public_UpdateCodeDic["PublicAddr1"] = Address(port);
            string updater = Environment.CurrentDirectory + @"\UpdateVersion.exe";
            try
            {
                info = "<UpdateInfo><Version>1.0.0.0</Version><ForceUpdate>false</ForceUpdate></UpdateInfo>";
                // Same version as the server, so no update; LatestVersion is still filled from the
                // reply.
                Assert.False(await UpdateChecker2.CheckForUpdateAsync(string.Empty));
                Assert.Equal("1.0.0.0", UpdateChecker2.LatestVersion);

                info = "<UpdateInfo><Version>2.0.0.0</Version><ForceUpdate>false</ForceUpdate></UpdateInfo>";
                // A newer version alone is not enough: with no UpdateVersion.exe in the current
                // directory the check gives false.
                Assert.False(await UpdateChecker2.CheckForUpdateAsync(string.Empty));
                // Any file with the updater's name is enough to turn the result to true, so the
                // test copies an assembly it has at hand.
                File.Copy(typeof(Assert).Assembly.Location, updater, true);
                Assert.True(await UpdateChecker2.CheckForUpdateAsync(string.Empty));
                Assert.Equal("2.0.0.0", UpdateChecker2.LatestVersion);

                info = "<UpdateInfo><Version>2.0.0.0</Version><ForceUpdate>true</ForceUpdate></UpdateInfo>";
                // ForceUpdate is read from the XML, and the check still gives true for the newer
                // version.
                Assert.True(await UpdateChecker2.CheckForUpdateAsync(string.Empty));
                Assert.True(UpdateChecker2.ForceUpdate);
            }
            finally
            {
                listener.Close();
                // The updater copy is removed so that later tests in the same directory again see
                // it missing.
                File.Delete(updater);
            }
        }

        [Fact]
        public async Task AnUnreachableServerFailsTheCheck()
        {
            // A free port with nothing listening makes the request fail to connect.
            BrineNix.ToolBox.Common.AppSession.Public_UpdateCodeDic["PublicAddr1"] = Address(ToolServerFixture.FreePort());
            // The HTTP failure reaches the caller as an exception instead of being turned into a
            // false result.
            await Assert.ThrowsAsync<HttpRequestException>(() => UpdateChecker2.CheckForUpdateAsync(string.Empty));
        }
    }
}
