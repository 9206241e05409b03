/*
 * Sets up the game's data and services for tests: Load runs the game's own data loader coroutine
 * once per process on objects built inside Engine.Build, and PrepareGame adds the message loop, a
 * GameManager, the local cache and the quest tracker on top.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Drarevio.Library.Data;
using Drarevio.Library.Event;
using UnityEngine;

namespace Tests
{
    /// <summary>Runs the coroutines of the message loop in tests.</summary>
    public class Runner : MonoBehaviour
    {
    }

    /// <summary>Loads the game data files through the game's own loader, once: the tables are process-wide.</summary>
    public static class GameDataFixture
    {
        private static bool loaded;

        /// <summary>What the Game scene's Init has set up before a run: data, message loop, local cache, quests.</summary>
        public static void PrepareGame()
        {
            Load();
            GameMessagePool.Instance.CreateMessagePool();
            var runner = new GameObject("runner");
            GameMessageLoop.Instance.Initialize(runner.AddComponent<Runner>());
            runner.AddComponent<GameManager>();
            Drarevio.Game.LionRush.GamePersistent.GetCacheInterface.InitializeLocalPersistent();
            // The tracker is one shared instance, so its Achievement is cleared before it is
            // initialized again.
            Drarevio.Game.LionRush.QuestTracker.Instance.Achievement = null;
            Drarevio.Game.LionRush.QuestTracker.Instance.Initialize();
        }

        public static void Load()
        {
            if (loaded) return;
            // Set before loading starts, so each later call returns at once.
            loaded = true;
            GameDataLoader loader = null;
            GameDataLoaderAssistant assistant = null;
            Engine.Build(() =>
            {
                var holder = new GameObject("GameData");
                holder.AddComponent<MainController>();
                loader = holder.AddComponent<GameDataLoader>();
                assistant = holder.AddComponent<GameDataLoaderAssistant>();
                assistant.ConfigurationJsonData = (TextAsset)Resources.Load("configuration");
                // The file names come from the Resources folder beside the program, while each
                // file is loaded through Resources.Folder, which an environment variable can point
                // elsewhere.
                assistant.JsonDataList = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Database"))
                    .Select(file => (TextAsset)Resources.Load("Database/" + Path.GetFileNameWithoutExtension(file))).ToList();
            });
            bool done = false;
            // Then wraps ProcessData so done is set only after it finishes; RunUntil drives frames
            // until then, with 30f as its limit.
            loader.StartCoroutine(Then(loader.ProcessData(assistant), () => done = true));
            Engine.RunUntil(() => done, 30f);
        }

        private static IEnumerator Then(IEnumerator routine, Action after)
        {
            yield return routine;
            after();
        }
    }
}
