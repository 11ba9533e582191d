// Stand-in for the legacy Duck pay server's client (DuckSimulate.DuckClient): that server is gone, so no payment is ever made.
namespace DuckSimulate
{
    /// <summary>
    /// A reply of the legacy pay server: an HTTP-like code (UIServerData reads 401, 402, 630, 631,
    /// 633; AsynServerUtil makes 501 on time-out) and its text.
    /// </summary>
    public class ResponseState
    {
        public int ResponseCode;
        public string Message;
    }

    /// <summary>
    /// Client of the legacy "Duck" pay server, used only by UIServerData.BuyDiammand (which nothing calls). Every payment is
    /// answered as failed (503), never paid.
    /// </summary>
    public class DuckClient
    {
        public const int SERVICE_UNAVAILABLE = 503;

        private string mServerName;

        public DuckClient(string serverName)
        {
            mServerName = serverName;
        }

        /// <summary>
        /// Called on a worker thread by AsynServerUtil. Nothing is charged or granted.
        /// </summary>
        public ResponseState Pay(string outTradeNo, string subject, string quantity, string fee, string sign)
        {
            return new ResponseState() { ResponseCode = SERVICE_UNAVAILABLE, Message = "No pay service at " + mServerName + ": order " + outTradeNo + " not paid" };
        }
    }
}
