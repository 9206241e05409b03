/*
 * Tests the web service job queue without a network or engine: FakeJob never sends anything, the
 * test ends it through ChangeState, and the queue's hooks log each queued, started and ended job
 * by its Resource, the name given to Initialise.
 */
using System.Collections.Generic;
using UnityWebServiceAPI;
using Xunit;

namespace Tests
{
    public class JobQueueTests
    {
        /// <summary>A job that sends nothing: the test ends it. Its Resource names it in the log.</summary>
        private class FakeJob : WebServiceJob
        {
            public bool Sent, Cancelled;
            protected override void SendRequest() { Sent = true; }
            protected override void AbortRequest() { Cancelled = true; }
            public void End(JobState state) { ChangeState(state); }
        }

        private class Queue : WebServiceAPI
        {
            public readonly List<string> Log = new List<string>();

            public Queue()
            {
                OnJobQueued = job => Log.Add("queued " + job.Resource);
                OnJobStarted = job => Log.Add("started " + job.Resource);
                OnJobEnded = job => Log.Add("ended " + job.Resource);
            }

            public FakeJob Add(string name, string endpoint = "http://portal")
            {
                var job = new FakeJob();
                // The endpoint may be null, which the first test uses for a job that has no path.
                job.Initialise(endpoint, typeof(WebServiceData), name);
                AddJob(job);
                return job;
            }

            public void Remove(WebServiceJob job) { RemoveJob(job); }
        }

        [Fact]
        public void OneJobRunsAtATimeAndEachEndStartsTheNextAJobWithoutPathEndingInvalid()
        {
            var queue = new Queue();
            // The first job starts as soon as it is added; the later ones are only queued.
            var first = queue.Add("first");
            var pathless = queue.Add("pathless", endpoint: null);
            var last = queue.Add("last");
            Assert.False(pathless.Sent || last.Sent);

            // Ending the active job starts the next: pathless ends at once as Invalid without
            // sending, and last then starts and stays active.
            first.End(JobState.Completed);

            Assert.Equal(new[] { "started first", "queued pathless", "queued last", "ended first", "started pathless", "ended pathless", "started last" }, queue.Log);
            Assert.Equal(JobState.Invalid, pathless.State);
            Assert.False(pathless.Sent);
            Assert.Same(last, queue.ActiveJob);
        }

        [Fact]
        public void RemovedQueuedJobIsSkippedAndRemovedActiveJobIsAborted()
        {
            var queue = new Queue();
            var first = queue.Add("first");
            var removed = queue.Add("removed");
            var last = queue.Add("last");

            queue.Remove(removed);
            // Removing a queued job does not change its state right away.
            Assert.Equal(JobState.Pending, removed.State);
            queue.Remove(first);

            Assert.True(first.Cancelled);
            Assert.Equal(JobState.Aborted, first.State);
            // The removed job is marked Aborted once the active job is removed and the queue moves
            // past it, and it never starts.
            Assert.Equal(JobState.Aborted, removed.State);
            Assert.False(removed.Sent);
            Assert.Equal(new[] { "started first", "queued removed", "queued last", "ended first", "started last" }, queue.Log);
            Assert.Same(last, queue.ActiveJob);
        }
    }
}
