/*
 * Tests the game message bus: messages popped from the shared pool or sent by key reach the
 * listeners of their key or one given receiver. The message loop's coroutine dispatches them while
 * Engine runs frames, so each test runs frames before it checks what was received.
 */
using System;
using System.Collections.Generic;
using Drarevio.Library.Event;
using Drarevio.Library.Pattern;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class EventBusTests : EngineTest
    {
        /// <summary>
        /// Each listener appends "name:message" here, in the order the loop delivers the messages.
        /// </summary>
        private readonly List<string> received = new List<string>();

        public EventBusTests()
        {
            GameMessagePool.Instance.CreateMessagePool();
            GameMessageLoop.Instance.Initialize(new GameObject("loop").AddComponent<Runner>());
            GameMessageLoop.Instance.EnableLoop();
        }

        private class Watcher : ITaskObserver
        {
            public ITaskObserver Observer { get { return this; } }

            public void OnTaskUpdate(ITaskSubject subject, GameMessage message = null)
            {
            }
        }

        private GameMessageListener Listen(string key, string name, bool keep = false)
        {
            // The handler returns true unless keep is set, and a false result keeps the message
            // out of the pool, as the second test checks.
            return new GameMessageListener(key, message => { received.Add(name + ":" + message.Message); return !keep; });
        }

        [Fact]
        public void MessageReachesItsSubscribersOrOnlyItsReceiverAndReturnsToThePool()
        {
            Listen("Score", "hud");
            Listen("Score", "quests");
            // Although its key is Other, this listener gets the Score message sent to it as
            // receiver, and the two Score listeners do not get that one.
            var receiver = Listen("Other", "direct");
            GameMessage sent;
            GameMessagePool.Instance.PopMessage("Score", out sent);
            sent.Message = "10";
            GameMessenger.SendMessage(sent);
            GameMessenger.SendMessage("Score", "20", receiver);
            Engine.Run(0.2f);
            Assert.Equal(new[] { "hud:10", "quests:10", "direct:20" }, received);
            // A message back in the pool has its ID cleared to the empty string.
            Assert.Equal(string.Empty, sent.ID);
        }

        [Fact]
        public void MessageKeptByItsListenerIsNotHandedOutAgain()
        {
            Listen("Kept", "a", keep: true);
            Listen("Done", "b");
            GameMessage kept;
            GameMessagePool.Instance.PopMessage("Kept", out kept);
            GameMessenger.SendMessage(kept);
            GameMessenger.SendMessage("Done", "x");
            Engine.Run(0.2f);
            Assert.Equal(2, received.Count);
            // Forty pops each give another message, so the kept one was never put back.
            for (int i = 0; i < 40; i++)
            {
                GameMessage popped;
                GameMessagePool.Instance.PopMessage("New", out popped);
                Assert.NotSame(kept, popped);
            }
            Assert.Equal("Kept", kept.ID);
        }

        [Fact]
        public void LoopEnabledAgainAfterAStopDispatchesLaterMessages()
        {
            Listen("Score", "hud");
            GameMessageLoop.Instance.DisableLoop();
            Engine.Run(0.2f);
            GameMessageLoop.Instance.EnableLoop();
            GameMessenger.SendMessage("Score", "5");
            Engine.Run(0.2f);
            Assert.Equal(new[] { "hud:5" }, received);
        }

        [Fact]
        public void SubjectStopsAnObserverItNeverHad()
        {
            ITaskSubject subject = new TaskSubject();
            // Passes only if stopping an observer that was never added throws nothing.
            subject.StopObserve(new Watcher());
        }
    }
}
