// Stand-ins for Unity's rendering, physics and effect components (Unity engine): Camera, Collider,
// ParticleSystem, GUIText and the legacy Animation. Nothing is drawn; they keep the state callers set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }

    public class Collider : Component
    {
    }

    public sealed class ParticleSystem : Component
    {
        internal bool playing;

        public void Play(bool withChildren)
        {
            Set(true, withChildren);
        }

        public void Pause(bool withChildren)
        {
            Set(false, withChildren);
        }

        private void Set(bool value, bool withChildren)
        {
            foreach (var each in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) each.playing = value;
        }
    }

    public sealed class GUIText : Behaviour
    {
        public string text;
        public Vector2 pixelOffset;
    }

    public sealed class Animation : Behaviour
    {
        private readonly List<AnimationState> playing = new List<AnimationState>();

        /// <summary>Queues the named clip; with PlayMode.StopAll the clips playing are stopped first.</summary>
        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            if (mode == PlayMode.StopAll) playing.Clear();
            var state = new AnimationState(animation);
            playing.Add(state);
            return state;
        }

        public void Stop()
        {
            playing.Clear();
        }
    }

    public sealed class AnimationState
    {
        internal readonly string clipName;

        internal AnimationState(string clipName)
        {
            this.clipName = clipName;
        }
    }

    public enum QueueMode
    {
        PlayNow
    }

    public enum PlayMode
    {
        StopAll
    }
}
