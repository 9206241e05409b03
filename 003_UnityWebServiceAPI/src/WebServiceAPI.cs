/*
 * Runs web service jobs one at a time, in the order they are added. AddJob enqueues a job, and
 * when no job is active, ActivateJob dequeues it, subscribes to its events and calls Execute.
 * After that, the job's state changes drive the queue: a finishing state reaches EndActiveJob,
 * which detaches the handlers, reports the end and starts the next job. RemoveJob aborts the
 * active job at once but only marks queued jobs by identifier.
 */
using System;
using System.Collections.Generic;

namespace UnityWebServiceAPI
{
    public abstract class WebServiceAPI
    {
        public Action<WebServiceJob> OnJobQueued = null;
        public Action<WebServiceJob> OnJobStarted = null;
        public Action<WebServiceJob> OnJobEnded = null;
        public Action<string> OnDebug = null;
        public Action<string, Exception> OnException = null;

        /// <summary>
        /// Only the endpoint decides this, so a zero timeout still counts as initialised.
        /// </summary>
        public bool Initialised { get { return !string.IsNullOrEmpty(Endpoint); } }

        public int JobCount { get { return HasActiveJob ? JobQueued + 1 : JobQueued; } }
        public int JobQueued { get { return jobQueue.Count; } }
        public bool HasActiveJob { get { return ActiveJob != null; } }
        public WebServiceJob ActiveJob { get; private set; }
        protected string Endpoint { get; private set; }
        protected long Timeout { get; private set; }
        private Queue<WebServiceJob> jobQueue = null;
        /// <summary>
        /// Identifiers of queued jobs marked for removal. A Queue cannot drop items from its
        /// middle, so ActivateJob skips these jobs when it dequeues them. An entry stays until a
        /// job matches it or ClearJob runs.
        /// </summary>
        private IList<string> jobRemovals = null;

        public WebServiceAPI()
        {
            jobQueue = new Queue<WebServiceJob>();
            jobRemovals = new List<string>();
            ActiveJob = null;
        }

        ~WebServiceAPI()
        {
            ClearJob();
        }

        protected void ClearJob()
        {
            jobQueue.Clear();
            jobRemovals.Clear();
            if (HasActiveJob) RemoveJob(ActiveJob);
        }

        protected void AddJob(WebServiceJob job)
        {
            if (job == null) return;
            jobQueue.Enqueue(job);
            // Queued listeners hear only about jobs that must wait; with no active job, the new
            // job starts straight away.
            if (HasActiveJob) NotifyJobQueued(job);
            else ActivateJob();
        }

        protected void RemoveJob(WebServiceJob job)
        {
            if (job == null) return;

            // Jobs are matched by Identifier, not by reference. For an executing job, Abort
            // reaches Aborted, which ends it through HandleActiveJobState and may already activate
            // the next job, so ActiveJob is cleared only if it still holds the aborted job.
            if (HasActiveJob && ActiveJob.Identifier.Equals(job.Identifier))
            {
                WebServiceJob aborted = ActiveJob;
                aborted.Abort();
                if (ActiveJob == aborted) ActiveJob = null;
            }
            else
            {
                if (!jobRemovals.Contains(job.Identifier)) jobRemovals.Add(job.Identifier);
            }
        }

        protected void Initialise(string endpoint, long timeout = 0)
        {
            Endpoint = endpoint;
            Timeout = timeout;
        }

        private void ActivateJob()
        {
            if (HasActiveJob || JobQueued == 0) return;
            ActiveJob = jobQueue.Dequeue();
            bool isEligible = true;
            // A marked job is consumed here: its mark is dropped and it is aborted before any
            // handler is attached, so no listener hears of it. The next job is then tried
            // recursively.
            if (jobRemovals.Count > 0 && jobRemovals.Contains(ActiveJob.Identifier))
            {
                isEligible = false;
                jobRemovals.Remove(ActiveJob.Identifier);
            }

            if (isEligible)
            {
                // Handlers go on before Execute because a job can end inside Execute; that end
                // runs EndActiveJob and starts the next job within the same call.
                ActiveJob.OnStateChanged += HandleActiveJobState;
                ActiveJob.OnDebug += HandleActiveJobDebug;
                ActiveJob.OnException += HandleActiveJobException;
                ActiveJob.Execute();
            }
            else
            {
                ActiveJob.Abort();
                ActiveJob = null;
                ActivateJob();
            }
        }

        private void EndActiveJob()
        {
            if (!HasActiveJob) return;

            // Listeners see the job before ActiveJob is cleared, and detaching the handlers makes
            // later events from it ignored.
            NotifyJobEnded(ActiveJob);
            ActiveJob.OnStateChanged -= HandleActiveJobState;
            ActiveJob.OnDebug -= HandleActiveJobDebug;
            ActiveJob.OnException -= HandleActiveJobException;
            ActiveJob = null;
            ActivateJob();
        }

        private void HandleActiveJobState()
        {
            if (!HasActiveJob) return;

            // Pending and Aborting are ignored, Executing reports a start, and every other state
            // ends the job and advances the queue.
            switch (ActiveJob.State)
            {
                case JobState.Executing:
                    NotifyJobStarted(ActiveJob);
                    break;
                case JobState.Completed:
                case JobState.Invalid:
                case JobState.TimeOut:
                case JobState.Failed:
                case JobState.Aborted:
                    EndActiveJob();
                    break;
            }
        }

        private void HandleActiveJobDebug(string message)
        {
            if (HasActiveJob) NotifyDebug(message);
        }

        private void HandleActiveJobException(string message, Exception exception)
        {
            if (HasActiveJob) NotifyException(message, exception);
        }

        private void NotifyJobQueued(WebServiceJob job)
        {
            if (OnJobQueued != null) OnJobQueued(job);
        }

        private void NotifyJobStarted(WebServiceJob job)
        {
            if (OnJobStarted != null) OnJobStarted(job);
        }

        private void NotifyJobEnded(WebServiceJob job)
        {
            if (OnJobEnded != null) OnJobEnded(job);
        }

        private void NotifyDebug(string message)
        {
            if (OnDebug != null) OnDebug(message);
        }

        private void NotifyException(string message, Exception exception)
        {
            if (OnException != null) OnException(message, exception);
        }
    }
}
