/*
 * Turns typed request objects into queued portal jobs. Both constructors build one PortalCipher
 * from CipherPhrase and one PortalMapper around it, and every job created here shares that mapper.
 * Initialise stores the endpoint and timeout in the base class and picks the transport, and the
 * request methods read Endpoint and Timeout from it. Each request method creates a job,
 * initialises it with the endpoint, response type, request identifier and timeout, and queues it
 * through the base AddJob.
 */
using System;
using System.Security.Cryptography;

using UnityWebServiceAPI;

using LionRush.PortalAPI.Job;
using LionRush.PortalAPI.Request;
using LionRush.PortalAPI.Response;

namespace LionRush.PortalAPI
{
    public class PortalAPI : WebServiceAPI
    {
        /// <summary>
        /// The key of every cipher built here is derived from this phrase.
        /// </summary>
        public const string CipherPhrase = "<cipher-pass-phrase>";

        #region Public Members

        /// <summary>
        /// Flag to use UnityJob implementation instead WebJob
        /// </summary>
        /// <value><c>true</c> if use unity; otherwise, <c>false</c>.</value>
        public bool UseUnity;

        /// <summary>
        /// The mapper use to blow up XML.
        /// </summary>
        public readonly PortalMapper Mapper;

        #endregion

        private readonly PortalCipher cipher;

        public PortalAPI()
        {
            this.cipher = new PortalCipher(CipherPhrase);
            this.Mapper = new PortalMapper(this.cipher);
        }

        /// <summary>
        /// The padding modes go to PortalCipher; the parameterless constructor keeps PortalCipher's
        /// defaults of zero padding for both directions.
        /// </summary>
        public PortalAPI(PaddingMode encryptPadding, PaddingMode decryptPadding)
        {
            this.cipher = new PortalCipher(CipherPhrase, encryptPadding, decryptPadding);
            this.Mapper = new PortalMapper(this.cipher);
        }

        public void Initialise(string endpoint, long timeout = 0, bool useUnity = false)
        {
            base.Initialise(endpoint, timeout);

            this.UseUnity = useUnity;
        }

        #region Request Methods

        public PortalJob GetLoginRequest(LoginRequest request)
        {
            // create job
            var job = this.CreateJob();

            var requestIdentifier = request as IPortalRequestIdentifier;
            // Unlike AddJob, this gives a null request the identifier "Unknown" instead of an
            // empty string.
            job.Initialise(this.Endpoint, typeof(LoginResponse), requestIdentifier == null ? "Unknown" : requestIdentifier.Id, request, this.Timeout);
            base.AddJob(job);
            return job;
        }

        public PortalJob GetPlayerProfile(GetPlayerProfileRequest request)
        {
            return this.AddJob(request, typeof(GetPlayerProfileResponse), request as IPortalRequestIdentifier);
        }

        public PortalJob GetWorldProgress(GetWorldProgressRequest request)
        {
            return this.AddJob(request, typeof(GetWorldProgressResponse), request as IPortalRequestIdentifier);
        }

        public PortalJob SetWorldProgress(SetWorldProgressRequest request)
        {
            return this.AddJob(request, typeof(SetWorldProgressResponse), request as IPortalRequestIdentifier);
        }

        #endregion

        #region Common

        public void CancelAll()
        {
            base.ClearJob();
        }

        /// <summary>
        /// Shared path for the non-login calls; a request that does not supply an identifier gets
        /// an empty job id.
        /// </summary>
        private PortalJob AddJob(PortalRequest request, Type responseType, IPortalRequestIdentifier requestIdentifier = null)
        {
            var job = this.CreateJob();

            string jobId = string.Empty;
            if (requestIdentifier != null)
                jobId = requestIdentifier.Id;
            job.Initialise(this.Endpoint, responseType, jobId, request, this.Timeout);

            base.AddJob(job);

            return job;
        }

        public PortalJob CreateJob()
        {
            // UseUnity is read each time a job is created, so changing it affects only jobs
            // created afterwards, choosing between the coroutine-driven PortalUnityJob and the
            // blocking PortalWebJob.
            if (this.UseUnity)
            {
                return new PortalUnityJob(this.Mapper);
            }
            else
            {
                return new PortalWebJob(this.Mapper);
            }
        }

        #endregion
    }
}
