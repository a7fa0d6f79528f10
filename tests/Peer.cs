/*
 * A TCP listener on a free loopback port that accepts one connection, collects each framed message
 * it receives and can write framed messages back. The reader thread fills Received until the
 * stream ends or fails, then sets Closed.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ConLink.Enthernet;
using Xunit;

/// <summary>Plays the 3D view's part: a TCP peer on 127.0.0.1 speaking the ConLink stand-in's framing.</summary>
public sealed class Peer : IDisposable
{
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    private TcpClient client;
    public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
    public readonly ManualResetEventSlim Closed = new ManualResetEventSlim();
    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
    public string Address => "127.0.0.1:" + Port + ",DalmeVex";

    public Peer()
    {
        listener.Start();
        new Thread(() =>
        {
            try
            {
                client = listener.AcceptTcpClient();
                var stream = client.GetStream();
                var head = new byte[8];
                // Each message is an 8-byte head, whose bytes 4–7 hold the body length, followed
                // by the UTF-8 body. The first four bytes are not read.
                while (ReadAll(stream, head))
                {
                    var body = new byte[BitConverter.ToInt32(head, 4)];
                    if (!ReadAll(stream, body)) break;
                    Received.Add(Encoding.UTF8.GetString(body));
                }
            }
            catch (Exception) { }
            Closed.Set();
        }) { IsBackground = true }.Start();
    }

    public NetComplexClient Connect()
    {
        var c = new NetComplexClient { ClientAlias = "DalmeVex", EndPointServer = new IPEndPoint(IPAddress.Loopback, Port) };
        c.ClientStart();
        // The client's first message must be its alias, so a failed handshake surfaces here.
        Assert.Equal("DalmeVex", Next());
        return c;
    }

    public string Next()
    {
        Assert.True(Received.TryTake(out string s, 5000), "the peer got nothing");
        return s;
    }

    public void Send(string text)
    {
        while (client == null) Thread.Sleep(10);
        var body = Encoding.UTF8.GetBytes(text);
        var frame = new byte[8 + body.Length];
        BitConverter.GetBytes(1).CopyTo(frame, 0);
        BitConverter.GetBytes(body.Length).CopyTo(frame, 4);
        body.CopyTo(frame, 8);
        client.GetStream().Write(frame, 0, frame.Length);
    }

    /// <summary>
    /// Loops because a read can return fewer bytes than asked for. False means the peer closed
    /// before the buffer was filled.
    /// </summary>
    private static bool ReadAll(NetworkStream s, byte[] b)
    {
        int read = 0;
        while (read < b.Length)
        {
            int n = s.Read(b, read, b.Length - read);
            if (n <= 0) return false;
            read += n;
        }
        return true;
    }

    public void Dispose()
    {
        // Closing the connection ends the reader loop, which then sets Closed.
        client?.Close();
        listener.Stop();
    }
}
