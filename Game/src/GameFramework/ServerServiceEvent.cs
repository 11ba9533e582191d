using System;
using System.Net;

namespace GameFramework
{
    /// <summary>
    /// The reply (or the failure) of one HTTP request of HttpConnection.
    /// </summary>
    public class ServerServiceEvent : GameEvent
    {
        public const string EVENT_NAME = "ServerServiceEvent";

        public int seqID;
        public string serviceName;
        public byte[] responseData;
        public HttpStatusCode statusCode;
        public ServerConnectError serverConnectError = ServerConnectError.NONE;
        public string errorMessage;

        public ServerServiceEvent() : base(EVENT_NAME)
        {
        }
    }

    /// <summary>
    /// A message from the action server (realType is its result type), or the failure of a send.
    /// </summary>
    public class SocketServerServiceEvent : GameEvent
    {
        public const string EVENT_NAME = "SocketServerServiceEvent";

        public int seqID;
        public Type realType;
        public byte[] responseData;
        public ServerConnectError serverConnectError = ServerConnectError.NONE;

        public SocketServerServiceEvent() : base(EVENT_NAME)
        {
        }
    }

    /// <summary>
    /// The action server closed the connection or it broke (not raised by disconnect()).
    /// </summary>
    public class SocketServerDisconnectServiceEvent : GameEvent
    {
        public const string EVENT_NAME = "SocketServerDisconnectServiceEvent";

        public SocketServerDisconnectServiceEvent() : base(EVENT_NAME)
        {
        }
    }
}
