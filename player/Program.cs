// The start of the game: the portal stand-in it needs, the scenes, and the player's commands from
// stdin (a terminal, or a file of commands given by redirection), one a line.
using System;
using System.IO;
using Portal;
using UnityEngine;

namespace GameStart
{
    public static class Program
    {
        public static void Main()
        {
            // The portal stand-in runs in-process on loopback unless the game is pointed at another portal.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PORTAL_ENDPOINT")))
            {
                int port = int.Parse(Environment.GetEnvironmentVariable("PORTAL_PORT") ?? "8765");
                Directory.CreateDirectory(PlayerPrefs.Folder);
                // It keeps its players beside the PlayerPrefs, so a player signed in stays known to it across restarts.
                new PortalServer(Environment.GetEnvironmentVariable("PORTAL_DATA") ?? Path.Combine(PlayerPrefs.Folder, "portal.json")).Start(port);
                Environment.SetEnvironmentVariable("PORTAL_ENDPOINT", "http://127.0.0.1:" + port);
            }
            Console.WriteLine("Portal: {0}   PlayerPrefs: {1}", Environment.GetEnvironmentVariable("PORTAL_ENDPOINT"), PlayerPrefs.Folder);
            Console.WriteLine(Commands.Help);

            var commands = new Commands(Console.Out);
            commands.Start();
            for (string line; (line = Console.ReadLine()) != null;)
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                if (!commands.Execute(line)) break;
            }
        }
    }
}
