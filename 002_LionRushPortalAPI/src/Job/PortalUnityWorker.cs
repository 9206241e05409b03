using UnityEngine;

namespace LionRush.PortalAPI.Job
{
    public sealed class PortalUnityWorker : MonoBehaviour
    {
        private const string WorkerName = "PortalUnityWorker";
        private PortalUnityJob job = null;

        private Coroutine coroutineWork = null;

        /// <summary>
        /// Create a worker game object
        /// </summary>
        /// <param name="job">Job object</param>
        /// <returns>non-null worker if success</returns>
        public static PortalUnityWorker CreateWorker(PortalUnityJob job)
        {
            GameObject parent = GameObject.Find(PortalUnityWorker.WorkerName); // get parent object
            if (parent == null) parent = new GameObject(PortalUnityWorker.WorkerName); // not found, create one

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
            this.coroutineWork = this.StartCoroutine(this.job.DoWork());
        }

        public void StopWork()
        {
            if (this.coroutineWork != null) this.StopCoroutine(this.coroutineWork);
            this.coroutineWork = null;
        }

        #endregion
    }
}
