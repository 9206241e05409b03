using System;
using System.Collections;

using UnityEngine;

namespace LionRush.PortalAPI.Job
{
    /// <summary>
    /// A MonoBehaviour that runs one PortalUnityJob's DoWork as a coroutine. There is one worker
    /// GameObject per request.
    /// </summary>
    public sealed class PortalUnityWorker : MonoBehaviour
    {
        private const string WorkerName = "PortalUnityWorker";
        private PortalUnityJob job = null;

        private Coroutine coroutineWork = null;
        private IEnumerator work = null;

        /// <summary>
        /// Create a worker game object
        /// </summary>
        /// <param name="job">Job object</param>
        /// <returns>non-null worker if success</returns>
        public static PortalUnityWorker CreateWorker(PortalUnityJob job)
        {
            // GameObject.Find matches active objects by name, so any active object with this name
            // becomes the parent.
            GameObject parent = GameObject.Find(PortalUnityWorker.WorkerName); // get parent object
            if (parent == null) parent = new GameObject(PortalUnityWorker.WorkerName); // not found, create one

            // Named after the job identifier, which can be empty or repeated across workers.
            var worker = new GameObject(job.Identifier); // create worker
            worker.transform.parent = parent.transform; // make scene tree organized

            PortalUnityWorker portalWorker = worker.AddComponent<PortalUnityWorker>();
            portalWorker.Initialise(job);

            return portalWorker;
        }

        #region Methods

        public void Initialise(PortalUnityJob job)
        {
            this.job = job;
        }

        public void StartWork()
        {
            this.work = this.job.DoWork();
            // The enumerator is kept alongside the Coroutine handle so that StopWork can dispose
            // it.
            this.coroutineWork = this.StartCoroutine(this.work);
        }

        public void StopWork()
        {
            if (this.coroutineWork != null) this.StopCoroutine(this.coroutineWork);
            this.coroutineWork = null;

            // A stopped coroutine is not finished: disposing it ends its using blocks, which release the request.
            if (this.work != null) ((IDisposable)this.work).Dispose();
            this.work = null;

            // Destroying the object also ends any coroutine still attached to this MonoBehaviour.
            Destroy(this.gameObject);
        }

        #endregion
    }
}
