using System;
using System.IO;
using UnityEngine;

namespace Tests
{
    /// <summary>The frame loop is static: tests that drive it run one at a time, each on a fresh player.</summary>
    [Xunit.CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }

    /// <summary>Each test gets a fresh player and its own PlayerPrefs folder.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string Folder = Directory.CreateTempSubdirectory("lionrush").FullName;

        protected EngineTest()
        {
            Engine.Reset();
            PlayerPrefs.Folder = Folder;
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            Directory.Delete(Folder, true);
        }
    }
}
