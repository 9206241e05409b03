using System;
using System.Collections;
using System.IO;
using System.Linq;
using Drarevio.Library.Data;
using UnityEngine;

namespace Tests
{
    /// <summary>Loads the game data files through the game's own loader, once: the tables are process-wide.</summary>
    public static class GameDataFixture
    {
        private static bool loaded;

        public static void Load()
        {
            if (loaded) return;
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
                assistant.JsonDataList = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Database"))
                    .Select(file => (TextAsset)Resources.Load("Database/" + Path.GetFileNameWithoutExtension(file))).ToList();
            });
            bool done = false;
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
