using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameFramework
{
    /// <summary>
    /// TCP connection to the action (battle) server. Framing, the same both ways; each message is
    ///   int32 big-endian N, N bytes: the type name in UTF-8,
    ///   int32 big-endian M, M bytes: the body, StringBoxer.Box of the JSON (gzip of UTF-8).
    /// Client to server: the command's type name (e.g. "Action_ActorLoginCommand") and the boxed
    /// command, whose "_q" is its CommandSeq. Server to client: the name of a result class of
    /// Dravalix.MWKShareLib (e.g. "Action_ActorLoginResult") and the boxed result; a reply carries
    /// the command's CommandSeq in "_q", a push carries a sequence nobody waits for and its
    /// ResultValue (e.g. P2P_S2C_ON_READY_GO) says what it is. Messages are read on a background
    /// thread and handed over through EventService.
    /// </summary>
    public class SocketConnection
    {
        private TcpClient mClient;
        private NetworkStream mStream;
        private readonly object mSendLock = new object();
        private TimeSpan mTimeout = TimeSpan.FromSeconds(10);

        public bool Connected
        {
            get
            {
                TcpClient client = mClient;
                return client != null && client.Connected;
            }
        }

        public void SetSetting(long timeoutTicks)
        {
            mTimeout = TimeSpan.FromTicks(timeoutTicks);
        }

        /// <summary>
        /// Connects and waits (at most the timeout) until it is done; a failure leaves Connected false.
        /// </summary>
        public void connect(string host, int port)
        {
            Drop();
            TcpClient client = new TcpClient();
            try
            {
                if (!client.ConnectAsync(host, port).Wait(mTimeout))
                    throw new TimeoutException("connect " + host + ":" + port);
            }
            catch (Exception e)
            {
                client.Close();
                UnityEngine.Debug.Log("[SocketConnection] " + e.Message);
                return;
            }
            client.NoDelay = true;
            mClient = client;
            mStream = client.GetStream();
            Thread thread = new Thread(() => ReceiveLoop(client));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Closes an open connection and reports its loss (SocketServerDisconnectServiceEvent), as when the
        /// server closes it: a connection dropped on purpose (the D key in the round) is lost all the same.
        /// </summary>
        public void disconnect()
        {
            if (Drop())
                EventService.Instance.DispatchEvent(new SocketServerDisconnectServiceEvent());
        }

        /// <summary>Closes the connection, if one is open (true).</summary>
        private bool Drop()
        {
            TcpClient client = mClient;
            mClient = null;
            mStream = null;
            if (client == null)
                return false;
            client.Close();
            return true;
        }

        /// <summary>
        /// A send that fails raises a SocketServerServiceEvent with seqID and NO_NETWORK.
        /// </summary>
        public void send(int seqID, byte[] data, string commandName)
        {
            try
            {
                byte[] name = Encoding.UTF8.GetBytes(commandName);
                MemoryStream frame = new MemoryStream(8 + name.Length + data.Length);
                WriteInt(frame, name.Length);
                frame.Write(name, 0, name.Length);
                WriteInt(frame, data.Length);
                frame.Write(data, 0, data.Length);
                lock (mSendLock)
                {
                    mStream.Write(frame.GetBuffer(), 0, (int)frame.Length);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("[SocketConnection] send " + commandName + ": " + e.Message);
                SocketServerServiceEvent evt = new SocketServerServiceEvent();
                evt.seqID = seqID;
                evt.serverConnectError = ServerConnectError.NO_NETWORK;
                EventService.Instance.DispatchEvent(evt);
            }
        }

        private void ReceiveLoop(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                while (true)
                {
                    string typeName = Encoding.UTF8.GetString(ReadBlock(stream));
                    byte[] body = ReadBlock(stream);
                    SocketServerServiceEvent evt = new SocketServerServiceEvent();
                    evt.realType = typeof(Dravalix.MWKShareLib.MWKUserResult).Assembly.GetType("Dravalix.MWKShareLib." + typeName);
                    if (evt.realType == null)
                    {
                        UnityEngine.Debug.Log("[SocketConnection] unknown result type " + typeName);
                        continue;
                    }
                    evt.responseData = body;
                    EventService.Instance.DispatchEvent(evt);
                }
            }
            catch (Exception e)
            {
                // A connection closed here (disconnect) has reported its loss already.
                if (mClient == client)
                {
                    UnityEngine.Debug.Log("[SocketConnection] " + e.Message);
                    disconnect();
                }
            }
        }

        private static byte[] ReadBlock(Stream stream)
        {
            byte[] length = ReadExactly(stream, 4);
            return ReadExactly(stream, (length[0] << 24) | (length[1] << 16) | (length[2] << 8) | length[3]);
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException("the action server closed the connection");
                read += n;
            }
            return buffer;
        }

        private static void WriteInt(Stream stream, int value)
        {
            stream.WriteByte((byte)(value >> 24));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }
    }
}
