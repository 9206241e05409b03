using System;
using System.Collections;
using System.Net.Sockets;
using Drarevio.Game.LionRush;
using Drarevio.Library.Data;
using GameData.LionRush;
using LionRush.PortalAPI;
using LionRush.PortalAPI.Data;
using LionRush.PortalAPI.Request;
using LionRush.PortalAPI.Response;
using UnityEngine;
using UnityWebServiceAPI;

/// <summary>
/// The player's connection to the game portal of the resolved portal country: sign-in through the
/// mobile login page, and the world-progress requests. Requests run as Unity jobs, one at a time,
/// on worker objects driven by the frame loop, so the game never waits on the network; results
/// come back in a later frame.
/// </summary>
public class ConnectionController : MonoBehaviour
{
    /// <summary>
    /// Setting (environment variable) that replaces the portal endpoint of the game data, for
    /// the game service and the mobile login page alike.
    /// </summary>
    public const string PortalEndpointSetting = "PORTAL_ENDPOINT";

    /// <summary>
    /// Milliseconds the reachability check waits for the portal host to accept a connection.
    /// </summary>
    const int ReachTimeout = 1000;

    private static ConnectionController _instance;
    private static PortalCountry _resolvedPortalCountry;

    private PortalAPI _portal;
    private SapientSignIn _signIn;
    private string _playerId;

    /// <summary>
    /// Created on first use and kept across scene loads.
    /// </summary>
    public static ConnectionController Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("ConnectionController");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ConnectionController>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The game data's portal country for the player's country; null until the game data holds it.
    /// </summary>
    public static PortalCountry ResolvedPortalCountry
    {
        get
        {
            if (_resolvedPortalCountry == null)
            {
                ResolvePortalCountry();
            }
            return _resolvedPortalCountry;
        }
    }

    /// <summary>
    /// The portal country code the last resolution looked for, e.g. "Max_EN".
    /// </summary>
    public static string ResolvedCountryId { get; private set; }

    public static IntellectualProperty GetIntellectualProperty()
    {
        PortalCountry country = ResolvedPortalCountry;
        if (country == null || country.IntellectualProperty == null)
        {
            return null;
        }
        return country.IntellectualProperty.As<IntellectualProperty>();
    }

    /// <summary>
    /// Whether the portal host accepts a connection right now. Blocks at most ReachTimeout; a
    /// host that does not resolve fails at once.
    /// </summary>
    public static bool CheckIfAbleToReachInternet()
    {
        Uri endpoint;
        if (!Uri.TryCreate(ResolvePortalEndpoint(), UriKind.Absolute, out endpoint))
        {
            return false;
        }

        try
        {
            using (var client = new TcpClient())
            {
                return client.ConnectAsync(endpoint.Host, endpoint.Port).Wait(ReachTimeout) && client.Connected;
            }
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Signed in once the player's world progress has been fetched, so nothing is uploaded over
    /// the server's progress before the local cache was synced with it.
    /// </summary>
    public bool IsUserSignedIn
    {
        get { return !string.IsNullOrEmpty(_playerId) && Progress != null; }
    }

    /// <summary>
    /// The player's world progress as last fetched from the portal.
    /// </summary>
    public GetWorldProgressResponse Progress { get; private set; }

    /// <summary>
    /// Resolves the portal country and prepares the portal client and the sign-in for it.
    /// </summary>
    public void Setup()
    {
        ResolvePortalCountry();
        PortalCountry country = _resolvedPortalCountry;
        string endpoint = ResolvePortalEndpoint();

        _portal = new PortalAPI();
        _portal.Initialise(endpoint, 0, true);

        // The login job also carries the secure headers for the login page.
        var login = _portal.GetLoginRequest(new LoginRequest { WorldID = MultiPlatformHelper.GetWorldId(), Platform = MultiPlatformHelper.GetPlatformId() });

        // When the setting replaces the endpoint, the login page is taken from that host too.
        PortalCountry loginCountry = country;
        if (country == null || !string.Equals(endpoint, country.PortalEndpoint))
        {
            loginCountry = new PortalCountry { CountryCode = country == null ? null : country.CountryCode, MobileLogin = endpoint };
        }
        _signIn = new SapientSignInMobile(loginCountry, login.SecureHeaders);
    }

    /// <summary>
    /// Completes with an empty message once signed in, with the reason otherwise. The player id
    /// and portal country are cached in the player profile, so later sign-ins are automatic.
    /// </summary>
    public void AttemptSignIn(Action<string> onComplete)
    {
        if (_signIn == null)
        {
            Setup();
        }

        _signIn.AttemptLogin(result =>
        {
            if (string.IsNullOrEmpty(result.PlayerId))
            {
                onComplete(string.IsNullOrEmpty(result.Error) ? "sign-in cancelled" : result.Error);
                return;
            }

            _playerId = result.PlayerId;
            PlayerProfileData profile = GamePersistent.GetCacheInterface.PlayerProfile;
            profile.PlayerID = _playerId;
            profile.CountryCode = ResolvedPortalCountry == null ? null : ResolvedPortalCountry.CountryCode;
            GamePersistent.GetCacheInterface.SetCache(CacheType.PlayerProfile, profile);

            onComplete(string.Empty);
        });
    }

    /// <summary>
    /// Forgets the player, also in the cached profile, and drops pending requests.
    /// </summary>
    public void AttemptSignOut()
    {
        _playerId = null;
        Progress = null;
        if (_portal != null)
        {
            _portal.CancelAll();
        }

        PlayerProfileData profile = GamePersistent.GetCacheInterface.PlayerProfile;
        profile.PlayerID = null;
        GamePersistent.GetCacheInterface.SetCache(CacheType.PlayerProfile, profile);
    }

    /// <summary>
    /// Progress holds the response before onComplete runs; a failed request gives a response
    /// whose Error says why.
    /// </summary>
    public void RequestWorldProgress(Action<GetWorldProgressResponse, string> onComplete)
    {
        var request = new GetWorldProgressRequest { PlayerID = _playerId, WorldID = MultiPlatformHelper.GetWorldId() };

        StartCoroutine(WaitForResponse(_portal.GetWorldProgress(request), (response, error) =>
        {
            var progress = response as GetWorldProgressResponse ?? new GetWorldProgressResponse();
            progress.Error = error;
            if (string.IsNullOrEmpty(error))
            {
                Progress = progress;
                // Signed in now: the options' login entry says so from here on.
                OptionsData options = GamePersistent.GetCacheInterface.Options;
                options.OptionLogin = true;
                GamePersistent.GetCacheInterface.SetCache(CacheType.Options, options);
            }
            onComplete(progress, error);
        }));
    }

    /// <summary>
    /// Uploads the player's progress; treasurePointDelta is what the treasure points changed by
    /// since the last upload. onComplete gets an empty message on success.
    /// </summary>
    public void SetWorldProgress(Action<string> onComplete, int characterIndex, InventoryData inventory, string quest, int score, SpinData spin, StatisticData stats, int treasurePointDelta)
    {
        var request = new SetWorldProgressRequest
        {
            PlayerID = _playerId,
            WorldID = MultiPlatformHelper.GetWorldId(),
            Score = score,
            TreasurePoints = treasurePointDelta,
            CharacterID = characterIndex,
            Spin = spin,
            Inventory = inventory,
            Stats = stats,
            Quest = quest
        };

        StartCoroutine(WaitForResponse(_portal.SetWorldProgress(request), (response, error) =>
        {
            var result = response as SetWorldProgressResponse;
            if (string.IsNullOrEmpty(error) && result != null && result.ProgressStatus == false)
            {
                error = "world progress refused";
            }
            onComplete(error);
        }));
    }

    private static void ResolvePortalCountry()
    {
        ResolvedCountryId = MultiPlatformHelper.GetSapientCountryCode();
        _resolvedPortalCountry = GameDataManager<PortalCountry>.List.Find(country => string.Equals(country.CountryCode, ResolvedCountryId, StringComparison.OrdinalIgnoreCase));
    }

    private static string ResolvePortalEndpoint()
    {
        string endpoint = Environment.GetEnvironmentVariable(PortalEndpointSetting);
        if (string.IsNullOrEmpty(endpoint) && ResolvedPortalCountry != null)
        {
            endpoint = ResolvedPortalCountry.PortalEndpoint;
        }
        return endpoint;
    }

    /// <summary>
    /// Waits for the job to end, then hands over its response and the error (null on success).
    /// </summary>
    private IEnumerator WaitForResponse(PortalJob job, Action<PortalResponse, string> onEnded)
    {
        while (job.State == JobState.Pending || job.State == JobState.Executing || job.State == JobState.Aborting)
        {
            yield return null;
        }

        var response = job.Response as PortalResponse;
        string error;
        if (job.State == JobState.Completed)
        {
            error = response == null ? null : response.Error;
        }
        else
        {
            error = job.RawStatus as string ?? job.State.ToString();
        }

        onEnded(response, string.IsNullOrEmpty(error) ? null : error);
    }
}
