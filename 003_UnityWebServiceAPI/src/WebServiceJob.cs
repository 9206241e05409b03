/*
 * Models one web service request with a life cycle. A job starts Pending, Execute moves it to
 * Executing and calls SendRequest, and the subclass reports the outcome through ChangeState. Every
 * state change raises OnStateChanged, which WebServiceAPI uses to advance its queue. Initialise
 * should run before Execute, since it builds the Path that Execute checks. A stopwatch times the
 * span from the start to the next state change.
 */
using System;
using System.Diagnostics;

namespace UnityWebServiceAPI
{
    public enum JobState
    {
        Pending,
        Executing,
        Completed,
        Invalid,
        TimeOut,
        Failed,
        Aborting,
        Aborted
    }

    public abstract class WebServiceJob
    {
        public Action OnStateChanged = null;
        public Action<string> OnDebug = null;
        public Action<string, Exception> OnException = null;

        protected const char PATH_SEPARATOR = '/';

        /// <summary>
        /// A new GUID string for each job; WebServiceAPI matches and removes jobs by it.
        /// </summary>
        public string Identifier { get; private set; }
        public string Endpoint { get; private set; }
        public string Resource { get; private set; }
        public string Path { get; protected set; }
        public WebServiceData Request { get; private set; }
        public WebServiceData Response { get; protected set; }
        public object RawStatus { get; protected set; }
        public object RawRequest { get; protected set; }
        public object RawResponse { get; protected set; }
        public Type ResponseType { get; private set; }
        public long Timeout { get; private set; }
        public JobState State { get; private set; }
        public long TimeTaken { get; private set; }
        /// <summary>
        /// Live milliseconds while the job is timed; 0 before Execute and after timing stops, when
        /// TimeTaken holds the result.
        /// </summary>
        public long ElapsedTime { get { return watch != null && watch.IsRunning ? watch.ElapsedMilliseconds : 0; } }
        private Stopwatch watch = null;

        public WebServiceJob()
        {
            Identifier = Guid.NewGuid().ToString();
            State = JobState.Pending;
            TimeTaken = 0;
            Path = null;
            watch = null;
        }

        public void Initialise(string endpoint, Type responseType, string resource = null, WebServiceData request = null, long timeout = 0)
        {
            Endpoint = endpoint;
            ResponseType = responseType;
            Resource = resource;
            Request = request;
            Timeout = timeout;

            // Remove trailing path separator from the endpoint, if present
            if (!string.IsNullOrEmpty(Endpoint)) Endpoint = Endpoint.TrimEnd(PATH_SEPARATOR);

            // For example, endpoint "base//" trims to "base" because all trailing separators go,
            // and resource "items" gives Path "base/items". No resource leaves Path as "base", and
            // no endpoint leaves it null.
            ResolvePath();
        }

        public void Execute()
        {
            // Execute runs at most once, so a later call, or one after Abort, does nothing.
            if (State != JobState.Pending) return;

            // Transition to the executing state
            ChangeState(JobState.Executing);

            // A listener may have aborted the job on its start.
            if (State != JobState.Executing) return;

            // Start timing execution
            watch = Stopwatch.StartNew();
            
            // This is checked after timing starts, so an invalid job still passes through
            // Executing, records a TimeTaken and ends as Invalid.
            if (string.IsNullOrEmpty(Path) || ResponseType == null)
            {
                ChangeState(JobState.Invalid);
                return;
            }

            SendRequest();
        }

        public void Abort()
        {
            // Only Pending and Executing jobs can be aborted. An executing job passes through
            // Aborting, so listeners see that state while AbortRequest runs. Jobs in other states
            // are left as they are.
            switch (State)
            {
                case JobState.Pending:
                    ChangeState(JobState.Aborted);
                    break;
                case JobState.Executing:
                    ChangeState(JobState.Aborting);
                    AbortRequest();
                    ChangeState(JobState.Aborted);
                    break;
            }
        }

        protected abstract void SendRequest();
        protected abstract void AbortRequest();

        protected void ChangeState(JobState newState)
        {
            if (State == newState) return;

            State = newState;

            // The stopwatch exists only from Execute's start to the first later change, so that
            // change fixes TimeTaken. For example, the move from Executing to Aborting records the
            // time, and the following Aborted leaves it unchanged.
            if (watch != null)
            {
                watch.Stop();
                TimeTaken = watch.ElapsedMilliseconds;
                watch.Reset();
                watch = null;
            }

            NotifyStateChanged();
        }

        protected virtual void ResolvePath()
        {
            if (string.IsNullOrEmpty(Endpoint))
            {
                Path = null;
                return;
            }

            if (string.IsNullOrEmpty(Resource))
            {
                Path = Endpoint;
            }
            else Path = string.Format("{0}/{1}", Endpoint, Resource);
        }

        protected void NotifyDebug(string message)
        {
            if (OnDebug != null) OnDebug(message);
        }

        protected void NotifyException(string message, Exception exception)
        {
            if (OnException != null) OnException(message, exception);
        }

        private void NotifyStateChanged()
        {
            if (OnStateChanged != null) OnStateChanged();
        }
    }
}
