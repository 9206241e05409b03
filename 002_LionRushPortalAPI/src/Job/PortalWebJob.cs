/*
 * Sends one job's request over HttpWebRequest, blocking the calling thread, and maps the outcome
 * to a job state. SendRequest builds the request in SetupWebRequest from the secure headers, the
 * POST and text/xml constants, the optional timeout and the body from GetRequestData. It then
 * blocks on GetResponse, and ProcessWebResponse turns the HTTP status into Completed, TimeOut or
 * Failed, passing a 200 body to CompleteResponse. A WebException is sorted by its status, and an
 * HTTP error response carried inside it goes through the same status mapping. AbortRequest acts
 * only while webRequest is set, and the finally block in SendRequest clears it.
 */
using System;
using System.Net;
using System.IO;
using System.Text;

using UnityWebServiceAPI;

using LionRush.PortalAPI.Response;

namespace LionRush.PortalAPI.Job
{
    public class PortalWebJob : PortalJob
    {
        /// <summary>
        /// Set only while SendRequest runs; AbortRequest reads it, so aborting before or after that
        /// window does nothing.
        /// </summary>
        private HttpWebRequest webRequest;
        private HttpWebResponse webResponse;

        public PortalWebJob(PortalMapper mapper) : base(mapper)
        {
        }

        #region Request / Response

        protected override void SendRequest()
        {
            try
            {
                this.SetupWebRequest();

                // request
                this.webResponse = (HttpWebResponse)this.webRequest.GetResponse();

                // handle response
                this.ProcessWebResponse();
            }
            catch (WebException exception)
            {
                var status = exception.Status;
                // Holds the WebExceptionStatus here; ProcessWebResponse replaces it with the HTTP
                // status code when the exception carries a response.
                this.RawStatus = status;
                this.NotifyException(this.Path, exception);

                // is cancel or timeout based
                if (status == WebExceptionStatus.RequestCanceled)
                {
                    // HttpWebRequest.Abort, as called by AbortRequest, surfaces here as
                    // RequestCanceled.
                    this.ChangeState(JobState.Aborted);
                }
                else if (status == WebExceptionStatus.Timeout)
                {
                    this.ChangeState(JobState.TimeOut);
                }
                else if (exception.Response is HttpWebResponse)
                {
                    // an error status: its code tells a timeout from a failure, and the response is closed below
                    this.webResponse = (HttpWebResponse)exception.Response;
                    // For example, a 504 carried by the exception ends as TimeOut and a 500 ends
                    // as Failed.
                    this.ProcessWebResponse();
                }
                else
                {
                    // A failure with no HTTP response at all, such as a connection or name
                    // resolution failure, counts as Failed.
                    this.ChangeState(JobState.Failed);
                }
            }
            finally
            {
                if (this.webResponse != null)
                {
                    this.webResponse.Close();
                }

                // Clearing both fields makes a later AbortRequest do nothing and drops the closed
                // response.
                this.webRequest = null;
                this.webResponse = null;
            }
        }

        protected override void AbortRequest()
        {
            if (this.webRequest != null)
            {
                this.webRequest.Abort();
            }
        }

        #endregion

        #region Web Request / Response

        private void SetupWebRequest()
        {
            webRequest = (HttpWebRequest)WebRequest.Create(this.Path);
            // Copies every secure header, including the Authorization entry when ResolvePath
            // derived one from the endpoint.
            webRequest.Headers.Add(this.SecureHeaders);
            webRequest.Method = PortalJob.HttpMethod;
            webRequest.Accept = PortalJob.AcceptType;
            webRequest.ContentType = PortalJob.ContentType;

            // Each request uses its own connection, which is closed after the response.
            webRequest.KeepAlive = false;

            if (this.Timeout > 0)
            {
                // A Timeout above int.MaxValue makes Convert throw OverflowException, which leaves
                // SendRequest because only WebException is caught there.
                webRequest.Timeout = Convert.ToInt32(this.Timeout);
            }

            var requestData = this.GetRequestData();

            // A null body from a failed or empty mapping is sent as zero length without opening
            // the request stream.
            if (requestData == null || requestData.Length == 0)
            {
                webRequest.ContentLength = 0;
            }
            else
            {
                webRequest.ContentLength = requestData.Length;
                using (Stream stream = webRequest.GetRequestStream())
                {
                    stream.Write(requestData, 0, requestData.Length);
                }
            }
        }

        private void ProcessWebResponse()
        {
            if (this.webResponse == null)
            {
                this.ChangeState(JobState.Failed);
                return;
            }

            var httpStatusCode = this.webResponse.StatusCode;
            this.RawStatus = httpStatusCode;

            // Only 200 counts as success; any other 2xx code, such as 204, falls to the default
            // branch and fails.
            switch (httpStatusCode)
            {
                // success codes
                case HttpStatusCode.OK:
                    // XML-to-object conversion
                    if (typeof(PortalResponse).IsAssignableFrom(this.ResponseType))
                    {
                        string message = null;
                        // The body is decoded as UTF-8 whatever charset the response declares; it
                        // is read only when ResponseType derives from PortalResponse.
                        using (StreamReader reader = new StreamReader(this.webResponse.GetResponseStream(), Encoding.UTF8))
                        {
                            message = reader.ReadToEnd();
                        }

                        this.CompleteResponse(message);
                    }
                    else
                    {
                        this.ChangeState(JobState.Completed);
                    }
                    break;

                // timeout codes
                case HttpStatusCode.RequestTimeout:     // 408
                case HttpStatusCode.GatewayTimeout:     // 504
                    this.ChangeState(JobState.TimeOut);
                    break;

                // error codes
                default:
                    this.ChangeState(JobState.Failed);
                    break;
            }
        }

        #endregion
    }
}
