/*
 * Runs PortalAPI against a PortalServer on a free loopback port, started in the constructor and
 * stopped in Dispose. Each test gets a new player signed in through the server's login page.
 * Covers jobs that finish within the call, a job driven by the engine's frame loop, and a job
 * against a port where nothing listens. FreePort and SignInThroughLoginPage are also used by
 * PlayerTests and SyncTests.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using LionRush.PortalAPI;
using LionRush.PortalAPI.Data;
using LionRush.PortalAPI.Request;
using LionRush.PortalAPI.Response;
using Portal;
using UnityEngine;
using UnityWebServiceAPI;
using Xunit;

namespace Tests
{
    /// <summary>The portal client against the portal stand-in, started on a free loopback port.</summary>
    [Collection("Engine")]
    public class PortalTests : EngineTest
    {
        private readonly PortalServer server = new PortalServer();
        /// <summary>
        /// Field initializers run before the constructor, so the port is fixed when the server
        /// starts on it.
        /// </summary>
        private readonly string endpoint = "http://127.0.0.1:" + FreePort();
        private readonly string playerId;

        public PortalTests()
        {
            server.Start(new Uri(endpoint).Port);
            playerId = SignInThroughLoginPage(endpoint);
        }

        /// <summary>Signs a new player in as the web view does: the login page sends it on to uniwebview://login_ok?playerId=ID.</summary>
        internal static string SignInThroughLoginPage(string endpoint)
        {
            var web = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            // Redirects are not followed, so the Location header stays readable. The id is the
            // query minus its "?playerId=" prefix: "?playerId=abc" gives "abc".
            return web.GetAsync(endpoint + "/secure/m-login.aspx?gameid=16").Result.Headers.Location.Query.Substring("?playerId=".Length);
        }

        public override void Dispose()
        {
            server.Stop();
            base.Dispose();
        }

        internal static int FreePort()
        {
            // Port 0 lets the system choose a free port, and stopping the listener hands that port
            // back for the caller to use.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private PortalAPI Api(string endpoint, bool useUnity = false)
        {
            var api = new PortalAPI();
            api.Initialise(endpoint, 0, useUnity);
            return api;
        }

        private SetWorldProgressRequest Progress(int score, int treasurePointDelta)
        {
            // TreasurePoints carries an amount for the server to add, while Score is sent as the
            // value to store.
            return new SetWorldProgressRequest { PlayerID = playerId, WorldID = 16, Score = score, TreasurePoints = treasurePointDelta, Stats = new StatisticData { TotalSteps = 300 } };
        }

        [Fact]
        public void WebJobsStoreWorldProgressAddTheTreasureDeltaAndCipherFieldsOnTheWire()
        {
            var api = Api(endpoint);
            var login = api.GetLoginRequest(new LoginRequest { WorldID = 16, Platform = "Android" });
            Assert.Equal(JobState.Completed, login.State);
            Assert.Contains("<Platform>Android</Platform>", (string)login.RawRequest);
            api.SetWorldProgress(Progress(1000, 30));
            var set = api.SetWorldProgress(Progress(98765, 12));
            var get = api.GetWorldProgress(new GetWorldProgressRequest { PlayerID = playerId, WorldID = 16 });

            Assert.Equal(JobState.Completed, set.State);
            Assert.True(((SetWorldProgressResponse)set.Response).ProgressStatus);
            // The score never appears as plain digits in either message on the wire.
            Assert.DoesNotContain("98765", (string)set.RawRequest);
            Assert.DoesNotContain("98765", (string)get.RawResponse);
            var progress = (GetWorldProgressResponse)get.Response;
            Assert.Null(progress.Error);
            Assert.Equal(98765, progress.Score);
            // The treasure deltas add up (30 + 12 = 42), while Score holds only the last value
            // sent.
            Assert.Equal(42, progress.TreasurePoints);
            Assert.Equal(300, progress.Stats.TotalSteps);
        }

        [Fact]
        public void UnityJobRoundTripRunsOnTheFrameLoop()
        {
            var job = Api(endpoint, useUnity: true).GetPlayerProfile(new GetPlayerProfileRequest { PlayerID = playerId, WorldID = 16 });
            // With useUnity the call returns while the job is still Executing, and it only
            // finishes as the engine steps frames.
            Assert.Equal(JobState.Executing, job.State);

            Assert.True(Engine.RunUntil(() => job.State != JobState.Executing, 60f));
            Assert.Equal(JobState.Completed, job.State);
            var profile = (GetPlayerProfileResponse)job.Response;
            Assert.Null(profile.Error);
            Assert.False(string.IsNullOrEmpty(profile.NickName));
            Engine.Step(0.1f);
            // One more step after completion, no GameObject named by the job's Identifier remains.
            Assert.Null(GameObject.Find(job.Identifier));
        }

        [Fact]
        public void JobEndsFailedWhenNothingListens()
        {
            var job = Api("http://127.0.0.1:" + FreePort()).GetWorldProgress(new GetWorldProgressRequest { PlayerID = playerId, WorldID = 16 });
            // With nothing listening, the job is already Failed when the call returns.
            Assert.Equal(JobState.Failed, job.State);
        }
    }
}
