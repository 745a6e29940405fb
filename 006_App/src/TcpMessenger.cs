/*
 * Sends and receives ASCII text over one TCP socket, acting either as a server or as a client.
 * StartServer binds and listens on the given IP and port, and a background thread then accepts one
 * client into ClientSocket and reads from it. Connect instead connects the same socket field to a
 * server and reads on a background thread. Both paths share Receive, which raises MessageReceived
 * for each chunk read and Disconnected once the link fails, both on that background thread. Stop
 * sets the stop flag and disposes both sockets, which ends a blocked read.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BrineNix.ToolBox.Common;

/// <summary>
/// TCP 消息收发
/// </summary>
public sealed class TcpMessenger
{
    public delegate void MessageReceivedHandler(string message);
    public delegate void DisconnectedHandler();

    public event MessageReceivedHandler MessageReceived;
    public event DisconnectedHandler Disconnected;

    private Socket socket;
    public Socket ClientSocket;
    /// <summary>
    /// Shared by whichever receive loop is running; 1024 bytes is the most one read can return.
    /// </summary>
    private byte[] buffer = new byte[1024];
    private bool stopped = false;
    private string host = "";
    private int port = 9501;

    public TcpMessenger(string host, int port)
    {
        this.host = host;
        this.port = port;
    }

    public TcpMessenger()
    {
        // Host comes from the TcpHost setting, and port keeps its default of 9501.
        host = AppSession.Settings["TcpHost"];
    }

    public bool StartServer()
    {
        if (socket == null)
        {
            try
            {
                // IPAddress.Parse needs a literal address, not a host name, so a parse or bind
                // failure lands in the catch and makes the method return false.
                var address = IPAddress.Parse(host);
                var endPoint = new IPEndPoint(address, port);
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.Bind(endPoint);
                // The backlog is 10, but AcceptClient accepts only one connection.
                socket.Listen(10);
                Console.WriteLine("{0}", socket.LocalEndPoint.ToString());
                var thread = new Thread(new ThreadStart(AcceptClient));
                thread.Start();
            }
            catch
            {
                try
                {
                    // socket can still be null here when Parse failed, so Dispose can throw, and
                    // the empty catch absorbs that.
                    socket.Dispose();
                }
                catch
                {
                }
                socket = null;
            }
        }
        return socket != null;
    }

    private void AcceptClient()
    {
        try
        {
            // Blocks until one client connects; if Stop disposes the listener first, Accept throws
            // and the thread ends quietly.
            ClientSocket = socket.Accept();
            Receive(ClientSocket);
        }
        catch (Exception)
        {
        }
    }

    public bool SendToClient(string message)
    {
        if (ClientSocket != null)
        {
            var data = Encoding.ASCII.GetBytes(message);
            // Exceptions from Send are not caught here.
            ClientSocket.Send(data);
            return true;
        }
        return false;
    }

    public void Stop()
    {
        stopped = true;
        if (socket != null)
        {
            socket.Dispose();
            socket = null;
        }
        if (ClientSocket != null)
        {
            ClientSocket.Dispose();
            ClientSocket = null;
        }
    }

    public bool Connect()
    {
        if (socket == null)
        {
            try
            {
                var address = IPAddress.Parse(host);
                var endPoint = new IPEndPoint(address, port);
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.Connect(endPoint);
                var thread = new Thread(new ThreadStart(ReceiveFromServer));
                thread.Start();
            }
            catch
            {
                try
                {
                    socket.Dispose();
                }
                catch
                {
                }
                socket = null;
            }
        }
        return socket != null;
    }

    private void ReceiveFromServer()
    {
        Receive(socket);
    }

    public bool Send(string message)
    {
        // With no socket this starts the listener, and a listening socket does not report
        // Connected, so the send below happens only after Connect.
        if (socket == null)
        {
            StartServer();
        }
        if (socket != null && socket.Connected)
        {
            var data = Encoding.ASCII.GetBytes(message);
            socket.Send(data);
            return true;
        }
        return false;
    }

    private void Receive(Socket client)
    {
        while (!stopped && socket != null)
        {
            try
            {
                int received = 1;
                string message = string.Empty;
                int total = 0;
                while (received > 0)
                {
                    // Blocks on the socket, and each call's bytes become one message, so text
                    // split across reads arrives as several messages.
                    received = client.Receive(buffer, buffer.Length, SocketFlags.None);
                    // No bytes: the other side has closed the connection.
                    if (received == 0)
                    {
                        throw new SocketException((int)SocketError.ConnectionReset);
                    }
                    // total is zero on each pass, so remaining equals received: 300 bytes read
                    // gives remaining 300 and total 300, and the 300-character string is raised.
                    int remaining = received - total;
                    if (remaining > 1024)
                    {
                        message += Encoding.ASCII.GetString(buffer, 0, 1024);
                        total += 1024;
                    }
                    else
                    {
                        message += Encoding.ASCII.GetString(buffer, 0, remaining);
                        total += remaining;
                    }
                    if (received == total)
                    {
                        try
                        {
                            // Handler exceptions are swallowed so that they cannot end the read
                            // loop.
                            var handler = MessageReceived;
                            if (handler != null)
                            {
                                handler(message);
                            }
                        }
                        catch
                        {
                        }
                    }
                    total = 0;
                    message = string.Empty;
                }
            }
            catch
            {
                try
                {
                    // Any error, including the remote close above or Stop disposing the socket,
                    // tears down this connection and clears ClientSocket even in client mode. It
                    // then raises Disconnected and ends the thread.
                    client.Shutdown(SocketShutdown.Both);
                    client.Close();
                    client.Dispose();
                    ClientSocket = null;
                }
                catch
                {
                }
                try
                {
                    var handler = Disconnected;
                    if (handler != null)
                    {
                        handler();
                    }
                }
                catch
                {
                }
                return;
            }
        }
    }
}
