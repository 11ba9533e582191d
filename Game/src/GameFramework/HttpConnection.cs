/*
 * Sends one binary POST per call on a thread-pool task and turns every outcome into a single
 * ServerServiceEvent. SetSetting fixes the base URL and the per-request timeout. AsycPostRequest
 * captures them, builds {url}/{serviceName}, and fills statusCode and responseData on a 2xx reply,
 * or serverConnectError and errorMessage on a non-2xx status, a timeout, a network failure or any
 * other exception, then dispatches the event.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace GameFramework
{
    /// <summary>
    /// Posts a boxed command (gzip of its UTF-8 JSON) to the server: POST {url}/{serviceName}, body the
    /// bytes as they are, Content-Type application/octet-stream. The reply body (status 200) is the
    /// boxed result. The request runs on a background task; its ServerServiceEvent, with the seqID
    /// given, reaches the listeners through EventService on the main thread.
    /// </summary>
    public class HttpConnection
    {
        /// <summary>
        /// One client is shared by all requests. Its own timeout is switched off so that only the
        /// per-request CancellationTokenSource decides when a call times out.
        /// </summary>
        private static readonly HttpClient sClient = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private string mUrl;
        private TimeSpan mTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// timeoutTicks is in 100-nanosecond ticks, so 10 seconds is 100,000,000.
        /// </summary>
        public void SetSetting(string url, long timeoutTicks)
        {
            mUrl = url;
            mTimeout = TimeSpan.FromTicks(timeoutTicks);
        }

        public void AsycPostRequest(int seqID, string serviceName, byte[] data)
        {
            // Copied before the task starts, so a SetSetting call made while the request is
            // running does not change it.
            string url = mUrl;
            TimeSpan timeout = mTimeout;
            Task.Run(async () =>
            {
                ServerServiceEvent evt = new ServerServiceEvent();
                evt.seqID = seqID;
                evt.serviceName = serviceName;
                using (CancellationTokenSource cts = new CancellationTokenSource(timeout))
                {
                    try
                    {
                        ByteArrayContent content = new ByteArrayContent(data);
                        content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                        using (HttpResponseMessage response = await sClient.PostAsync(url.TrimEnd('/') + "/" + serviceName, content, cts.Token))
                        {
                            evt.statusCode = response.StatusCode;
                            // Any 2xx status counts as success; other statuses leave responseData
                            // unset.
                            if (response.IsSuccessStatusCode)
                            {
                                evt.responseData = await response.Content.ReadAsByteArrayAsync();
                            }
                            else
                            {
                                evt.serverConnectError = ServerConnectError.SYSTEM_EXCEPTION;
                                evt.errorMessage = (int)response.StatusCode + " " + response.ReasonPhrase;
                            }
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // The token source firing after the configured timeout lands here, as does
                        // any other cancellation of the request.
                        evt.serverConnectError = ServerConnectError.TIMEOUT;
                        evt.errorMessage = "timeout: " + url + serviceName;
                    }
                    catch (HttpRequestException e)
                    {
                        evt.serverConnectError = ServerConnectError.NO_NETWORK;
                        evt.errorMessage = e.Message;
                    }
                    catch (Exception e)
                    {
                        evt.serverConnectError = ServerConnectError.SYSTEM_EXCEPTION;
                        evt.errorMessage = e.Message;
                    }
                }
                // Runs exactly once per request on every path, after the response has been
                // disposed.
                EventService.Instance.DispatchEvent(evt);
            });
        }
    }
}
