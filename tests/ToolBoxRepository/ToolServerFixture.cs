using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BrineNix.ToolBox.Common;

namespace Tests.ToolBoxRepository
{
    /// <summary>
    /// The toolbox server replacement on a free loopback port, over a copy of its data file; Url is
    /// its address encrypted, as the toolbox hands it to ToolRepository.
    /// </summary>
    public class ToolServerFixture : IDisposable
    {
        private readonly ToolBoxServer.Server server;

        public string DataFile { get; } = Path.GetTempFileName();

        public string Url { get; }

        public ToolServerFixture()
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "toolbox.json"), DataFile, true);
            int port = FreePort();
            server = new ToolBoxServer.Server(port, DataFile);
            server.Start();
            Url = EncryptHelper.Encrypt("http://127.0.0.1:" + port + "/");
        }

        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            server.Stop();
            File.Delete(DataFile);
        }
    }
}
