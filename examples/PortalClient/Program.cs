// Example of the portal client (002): signs a player in through the mobile login page, then sends the
// four portal requests with PortalAPI (web path) to the portal at PORTAL_ENDPOINT and prints the answers.
using System;
using System.Net.Http;
using System.Text.Json;

using LionRush.PortalAPI;
using LionRush.PortalAPI.Data;
using LionRush.PortalAPI.Request;

public static class Program
{
    public static void Main()
    {
        string endpoint = Environment.GetEnvironmentVariable("PORTAL_ENDPOINT") ?? "http://127.0.0.1:8765";
        const int worldId = 16;

        // The login page sends the web view on to uniwebview://login_ok?playerId=ID.
        var web = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        Uri signedIn = web.GetAsync(endpoint + "/secure/m-login.aspx?gameid=" + worldId).Result.Headers.Location;
        string playerId = signedIn.Query.Substring("?playerId=".Length);
        Console.WriteLine("Login page: " + signedIn.OriginalString);

        var api = new PortalAPI();
        api.Initialise(endpoint);

        Print(api.GetLoginRequest(new LoginRequest { WorldID = worldId, Platform = "Android" }));
        Print(api.GetPlayerProfile(new GetPlayerProfileRequest { PlayerID = playerId, WorldID = worldId, Platform = "Android" }));
        Print(api.SetWorldProgress(new SetWorldProgressRequest
        {
            PlayerID = playerId, WorldID = worldId, Score = 1250, TreasurePoints = 40, CharacterID = 1, Quest = "quest-progress",
            Spin = new SpinData { Count = 1, Time = DateTime.UtcNow.Date },
            Inventory = new InventoryData { ReviveToken = 2, StepMultiplier = 1 },
            Stats = new StatisticData { TotalSteps = 500, TotalOrbs = 30, TotalCoins = 40, MostSteps = 500, MostOrbs = 30, MostCoins = 40 }
        }));
        Print(api.GetWorldProgress(new GetWorldProgressRequest { PlayerID = playerId, WorldID = worldId }));
    }

    private static void Print(PortalJob job)
    {
        Console.WriteLine("{0}: {1} {2}", job.Resource, job.State,
            job.Response == null ? job.RawStatus : JsonSerializer.Serialize(job.Response, job.ResponseType, new JsonSerializerOptions { IncludeFields = true }));
    }
}
