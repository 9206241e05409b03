using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class CoroutineTests : EngineTest
    {
        private class Counter : MonoBehaviour
        {
            public List<string> Log = new List<string>();

            public IEnumerator Count()
            {
                Log.Add("start");
                yield return null;
                Log.Add("frame");
                yield return new WaitForSeconds(1f);
                Log.Add("second");
            }
        }

        [Fact]
        public void CoroutineRunsToFirstYieldAtOnceAndStopsWhenItsObjectIsDeactivated()
        {
            var counter = new GameObject("counter").AddComponent<Counter>();
            counter.StartCoroutine(counter.Count());
            Assert.Equal(new[] { "start" }, counter.Log);
            Engine.Step(0.1f);
            Assert.Equal(new[] { "start", "frame" }, counter.Log);
            counter.gameObject.SetActive(false);
            Engine.Run(2f);
            Assert.Equal(new[] { "start", "frame" }, counter.Log);
        }
    }
}
