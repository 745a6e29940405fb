/*
 * Runs a TcpMessenger server and client on the loopback address and checks message exchange in
 * both directions, then how the server notices that its peer has gone. Received messages and
 * disconnect events arrive through event handlers, so the test passes them to its own thread
 * through blocking collections and a reset event, waiting at most 5000 ms for each.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Tests.ToolBoxRepository;
using Xunit;

namespace Tests.ToolBox
{
    public class TcpMessengerTests
    {
        /// <summary>The main window's server and a client on a free loopback port.</summary>
        [Fact]
        public void ServerAndClientExchangeMessagesAndTheServerSeesTheClientLeave()
        {
            string host = IPAddress.Loopback.ToString();
            int port = ToolServerFixture.FreePort();
            // Handlers add to these collections, and the test waits on them with TryTake and a
            // timeout, so a lost message fails the test instead of hanging it.
            BlockingCollection<string> atServer = new BlockingCollection<string>();
            BlockingCollection<string> atClient = new BlockingCollection<string>();
            ManualResetEventSlim disconnected = new ManualResetEventSlim();

            TcpMessenger server = new TcpMessenger(host, port);
            server.MessageReceived += message => atServer.Add(message);
            server.Disconnected += () => disconnected.Set();
            // The server must be listening before the client connects on the same port.
            Assert.True(server.StartServer());
            TcpMessenger client = new TcpMessenger(host, port);
            client.MessageReceived += message => atClient.Add(message);
            Assert.True(client.Connect());
            try
            {
                string received;
                Assert.True(client.Send("reload"));
                Assert.True(atServer.TryTake(out received, 5000));
                Assert.Equal("reload", received);

                Assert.True(server.SendToClient("done"));
                Assert.True(atClient.TryTake(out received, 5000));
                Assert.Equal("done", received);

                // When the client stops, the server must raise Disconnected, clear ClientSocket
                // and then refuse to send.
                client.Stop();
                Assert.True(disconnected.Wait(5000));
                Assert.Null(server.ClientSocket);
                Assert.False(server.SendToClient("gone"));
            }
            finally
            {
                // Stop runs here even after the earlier call, so a failed assertion still closes
                // both ends; a second Stop on the client is expected to be harmless.
                client.Stop();
                server.Stop();
            }
        }

        /// <summary>A peer that closes its end normally (no reset) is seen leaving, and sends no empty message.</summary>
        [Fact]
        public void APeerThatClosesNormallyIsSeenLeaving()
        {
            int port = ToolServerFixture.FreePort();
            BlockingCollection<string> atServer = new BlockingCollection<string>();
            ManualResetEventSlim disconnected = new ManualResetEventSlim();
            TcpMessenger server = new TcpMessenger(IPAddress.Loopback.ToString(), port);
            server.MessageReceived += message => atServer.Add(message);
            server.Disconnected += () => disconnected.Set();
            Assert.True(server.StartServer());
            try
            {
                // A raw TcpClient is used so that the close is an ordinary shutdown and not a
                // reset.
                using (TcpClient peer = new TcpClient())
                {
                    peer.Connect(IPAddress.Loopback, port);
                    peer.GetStream().Write(Encoding.ASCII.GetBytes("reload"));
                    // Shutting down both directions sends an orderly close, which the server sees
                    // as a read of zero bytes.
                    peer.Client.Shutdown(SocketShutdown.Both);
                }
                Assert.True(disconnected.Wait(5000));
                // Only the one real message may arrive; the zero-byte read at close must not
                // produce an empty message.
                Assert.Equal(new[] { "reload" }, atServer.ToArray());
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
