using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using UnityWebServiceAPI;
using UnityEngine;

using LionRush.PortalAPI.Response;

namespace LionRush.PortalAPI.Job
{
    /// <summary>
    /// Sends the request through Unity's WWW inside a coroutine run by a PortalUnityWorker, so the
    /// result arrives over later frames rather than when SendRequest returns.
    /// </summary>
    public class PortalUnityJob : PortalJob
    {
        private PortalUnityWorker worker;
        private Dictionary<string, string> httpHeaders;
        
        public PortalUnityJob(PortalMapper mapper) : base(mapper)
        {
            // The base headers are fixed here, and DoWork merges the secure headers in when it
            // sends.
            this.httpHeaders = new Dictionary<string, string>() { { "Method", HttpMethod }, { "Accept", PortalJob.AcceptType }, { "Content-Type", PortalJob.ContentType } };
        }

        public IEnumerator DoWork()
        {
            // secure header
            if (SecureHeaders != null)
            {
                // Dictionary.Add throws ArgumentException on a key already present, so a secure
                // header must not reuse a base header name.
                foreach (string key in SecureHeaders.AllKeys)
                    httpHeaders.Add(key, SecureHeaders[key]);
            }

            // Null when there is no request or mapping fails; the mapping failure is reported
            // through NotifyException, not here.
            var data = this.GetRequestData();
            using (WWW wwwRequest = new WWW(this.Path, data, httpHeaders))
            {
                // With a timeout the coroutine polls once per frame. Without one it yields the WWW
                // itself, and Unity resumes it when the download completes.
                if (this.Timeout > 0)
                {
                    // Initialise a timer for any requests with a timeout applied
                    var timer = Stopwatch.StartNew();

                    // Indicate external to routine that a timeout has occurred
                    bool timedOut = false;

                    // Execute until either the response is received or a timeout occurrs
                    while (true)
                    {
                        // Determine both response received and timeout based termination
                        if (wwwRequest.isDone || timedOut)
                        {
                            // Once timedOut is set it wins: even if the request finished in that
                            // same frame, the job ends as TimeOut.
                            break;
                        }

                        // Determine when a timeout condition has occurred and signal for termination
                        if (timer.ElapsedMilliseconds > this.Timeout)
                        {
                            // Timeout is compared in milliseconds and checked once per frame, so
                            // the actual wait can run over by up to one frame.
                            timedOut = true;
                        }

                        // Return nothing - goes back to Update routine within Unity engine
                        yield return null;
                    }

                    // Stop the timer to free-up resources
                    timer.Stop();
                    timer = null;

                    // Determine whether a timeout has occurred or a response has been received
                    if (timedOut)
                    {
                        // Flag resource operation as timed out by updating the state
                        this.ChangeState(JobState.TimeOut);
                    }
                    else
                    {
                        // Process outcome of the request
                        this.ProcessResponse(wwwRequest);
                    }
                }
                else
                {
                    // Return WWW object 
                    yield return wwwRequest;

                    // Process outcome of the request
                    this.ProcessResponse(wwwRequest);
                }
            }

            // The request is over: its worker goes with it.
            UnityEngine.Object.Destroy(this.worker.gameObject);
        }

        protected override void SendRequest()
        {
            // Each send creates its own worker GameObject. DoWork destroys it on completion, and
            // StopWork destroys it on abort.
            this.worker = PortalUnityWorker.CreateWorker(this);
            this.worker.StartWork();
        }

        protected override void AbortRequest()
        {
            // stop worker
            if (this.worker != null)
            {
                // StopWork also destroys the worker, so the coroutine makes no further state
                // change after an abort.
                this.worker.StopWork();
            }
        }

        #region Callback

        /// <summary>
        /// Only a null or empty error counts as success, and RawStatus then stays null rather than
        /// holding a status code.
        /// </summary>
        private void ProcessResponse(WWW wwwRequest)
        {
            // verify error
            if (string.IsNullOrEmpty(wwwRequest.error))
            {
                this.RawStatus = null;

                // Response types outside PortalResponse complete without the body being read.
                if (typeof(PortalResponse).IsAssignableFrom(this.ResponseType))
                {
                    this.CompleteResponse(wwwRequest.text);
                }
                else
                {
                    this.ChangeState(JobState.Completed);
                }
            }
            else
            {
                // On failure RawStatus holds WWW's error text, not an HTTP status.
                this.RawStatus = wwwRequest.error;
                this.RawResponse = null;

                this.ChangeState(JobState.Failed);
            }
        }

        #endregion
    }
}
