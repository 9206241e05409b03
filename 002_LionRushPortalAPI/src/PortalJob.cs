/*
 * Base for both transports, holding what they share: the POST and text/xml constants, the secure
 * headers, the URL built from endpoint, service path and resource, and XML mapping in both
 * directions. A transport calls GetRequestData for the body and sends SecureHeaders with it. It
 * then passes a successful body to CompleteResponse, which sets RawResponse and Response and moves
 * the job to Completed or Failed. Mapping errors are reported through NotifyException rather than
 * thrown to the transport.
 */
using System;
using System.Text;
using System.Collections.Specialized;

using UnityWebServiceAPI;

using LionRush.PortalAPI.Request;

namespace LionRush.PortalAPI
{
    public abstract class PortalJob : WebServiceJob
    {
        #region Constants

        public const string HttpMethod = "POST";

        public const string AcceptType = "text/xml";

        public const string ContentType = "text/xml";

        public const string ServicePath = "secure/webservice/GameService.svc";

        #endregion

        #region Public Members

        /// <summary>
        /// Dictionary of secure headers to be added in header
        /// </summary>
        /// <value>a name value collection.</value>
        public NameValueCollection SecureHeaders { get; protected set; }

        #endregion

        private PortalMapper mapper;

        public PortalJob(PortalMapper mapper) : base()
        {
            this.mapper = mapper;

            // Each job gets its own collection, so the Authorization entry added by
            // ResolveSecureHeaders stays with this job.
            SecureHeaders = new NameValueCollection();
            //Secure headers
            SecureHeaders.Add("Authentication", "<authentication-token>");
            SecureHeaders.Add("X-Origin", "<origin-token>");
        }

        /// <summary>
        /// Example: endpoint E and resource R give E/secure/webservice/GameService.svc/R. Without a
        /// resource, the path ends at the service and no Authorization header is added; without an
        /// endpoint, Path is null.
        /// </summary>
        protected sealed override void ResolvePath()
        {
            if (string.IsNullOrEmpty(this.Endpoint))
            {
                this.Path = null;
            }
            else if (string.IsNullOrEmpty(this.Resource))
            {
                this.Path = string.Format("{0}/{1}", this.Endpoint, PortalJob.ServicePath);
            }
            else
            {
                this.Path = string.Format("{0}/{1}/{2}", this.Endpoint, PortalJob.ServicePath, this.Resource);

                //basicauth
                ResolveSecureHeaders(this.Endpoint);
            }
        }

        #region Secure Header

        /// <summary>
        /// Resolve all secure headers
        /// </summary>
        /// <param name="endPoint">the endpoint with basic auth information</param>
        /// 
        private void ResolveSecureHeaders(string endPoint)
        {
            if (!string.IsNullOrEmpty(endPoint))
            {
                // The endpoint must be an absolute URI here, or the Uri constructor throws
                // UriFormatException.
                Uri uri = new Uri(endPoint);

                // basic auth
                if (!string.IsNullOrEmpty(uri.UserInfo))
                {
                    // User info such as user:p%40ss is unescaped to user:p@ss before Base64
                    // encoding, as Basic authentication expects.
                    string unescapeString = Uri.UnescapeDataString(uri.UserInfo);
                    string base64String = Convert.ToBase64String(Encoding.UTF8.GetBytes(unescapeString));
                    this.SecureHeaders.Add("Authorization", "Basic " + base64String);
                }
            }
        }

        #endregion

        #region Common

        protected byte[] GetRequestData()
        {
            if (this.Request == null || this.mapper == null)
            {
                return null;
            }

            // Cleared first, so a mapping failure leaves no stale request text.
            this.RawRequest = null;

            byte[] data = null;

            try
            {
                var dataAsXML = this.mapper.ToXML(this.Request);
                this.RawRequest = dataAsXML;

                if (!string.IsNullOrEmpty(dataAsXML))
                {
                    data = Encoding.UTF8.GetBytes(dataAsXML);
                }
            }
            catch (Exception exception)
            {
                // The error is reported and null is returned, so the job goes on with no body.
                this.NotifyException("Fail to map request", exception);
            }

            return data;
        }

        protected void CompleteResponse(string xml)
        {

            try
            {
                this.NotifyDebug(xml);
                this.RawResponse = xml;

                // With no mapper, Response stays unset but the job still completes; a mapping or
                // cast failure lands in the catch and fails the job.
                if (mapper != null) this.Response = (PortalResponse)this.mapper.FromXML(xml, this.ResponseType);

                this.ChangeState(JobState.Completed);
            }
            catch (Exception exception)
            {
                this.NotifyException("Fail to map response", exception);
                this.ChangeState(JobState.Failed);
            }
        }

        #endregion
    }
}
