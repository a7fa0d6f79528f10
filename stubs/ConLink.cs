// Stand-in for the 3D view's link library (ConLink), which can't be had: a real TCP client with
// a small framing of its own, so that a peer on 127.0.0.1 can talk to it both ways.
// Framing, both ways: 4 bytes handle (little-endian int), 4 bytes length (little-endian int),
// then that many bytes of UTF-8 text.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ConLink
{
    public struct NetHandle
    {
        public int CodeValue;

        public NetHandle(int value)
        {
            CodeValue = value;
        }

        public static implicit operator NetHandle(int value)
        {
            return new NetHandle(value);
        }
    }
}

namespace ConLink.Enthernet
{
    public class NetComplexClient
    {
        private TcpClient tcpClient;
        private NetworkStream stream;
        private readonly object sendLock = new object();

        public string ClientAlias { get; set; }
        public IPEndPoint EndPointServer { get; set; }

        public event Action<NetComplexClient, NetHandle, string> AcceptString;
        public event Action<string> MessageAlerts;

        public void ClientStart()
        {
            try
            {
                tcpClient = new TcpClient();
                tcpClient.Connect(EndPointServer);
                stream = tcpClient.GetStream();
                WriteFrame(0, ClientAlias ?? "");
                Thread reader = new Thread(ReadLoop) { IsBackground = true };
                reader.Start();
            }
            catch (Exception ex)
            {
                MessageAlerts?.Invoke(ex.Message);
            }
        }

        public void Send(NetHandle handle, string text)
        {
            try
            {
                WriteFrame(handle.CodeValue, text);
            }
            catch (Exception ex)
            {
                MessageAlerts?.Invoke(ex.Message);
            }
        }

        public void ClientClose()
        {
            if (tcpClient != null) tcpClient.Close();
            tcpClient = null;
        }

        private void WriteFrame(int handle, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            byte[] frame = new byte[8 + body.Length];
            BitConverter.GetBytes(handle).CopyTo(frame, 0);
            BitConverter.GetBytes(body.Length).CopyTo(frame, 4);
            body.CopyTo(frame, 8);
            lock (sendLock)
            {
                if (stream == null) throw new IOException("not connected");
                stream.Write(frame, 0, frame.Length);
            }
        }

        private void ReadLoop()
        {
            try
            {
                byte[] head = new byte[8];
                while (ReadAll(head))
                {
                    byte[] body = new byte[BitConverter.ToInt32(head, 4)];
                    if (!ReadAll(body)) break;
                    AcceptString?.Invoke(this, BitConverter.ToInt32(head, 0), Encoding.UTF8.GetString(body));
                }
            }
            catch (Exception ex)
            {
                MessageAlerts?.Invoke(ex.Message);
            }
        }

        private bool ReadAll(byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }
    }
}
