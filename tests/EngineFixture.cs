using System;
using UnityEngine;

namespace Tests
{
    /// <summary>The frame loop is static: tests that drive it run one at a time, each on a fresh player.</summary>
    [Xunit.CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }

    public abstract class EngineTest : IDisposable
    {
        protected EngineTest()
        {
            Engine.Reset();
        }

        public virtual void Dispose()
        {
            Engine.Reset();
        }
    }
}
