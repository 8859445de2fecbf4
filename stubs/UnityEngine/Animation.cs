// Stand-in for the Unity engine's legacy Animation component: no curves are sampled; the clip's
// time runs while its object is active, and each AnimationEvent's function is sent to the
// GameObject at its time, as Unity does. Written for this project so that the game's scripts run
// outside Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }

    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public sealed class AnimationClip : Object
    {
        private readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();

        public float length { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationEvent[] events
        {
            get { return clipEvents.ToArray(); }
        }

        public void AddEvent(AnimationEvent animationEvent)
        {
            clipEvents.Add(animationEvent);
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;

        [NonSerialized]
        private float time;
        [NonSerialized]
        private bool playing;

        public bool Play()
        {
            time = 0;
            playing = clip != null;
            if (playing) Fire(-1, 0);
            return playing;
        }

        internal override void Enabled()
        {
            if (playAutomatically) Play();
        }

        internal override void Disabled()
        {
            playing = false;
        }

        private void Update()
        {
            if (!playing) return;
            float from = time;
            time += Time.deltaTime;
            if (time < clip.length)
            {
                Fire(from, time);
                return;
            }
            Fire(from, clip.length);
            if (clip.wrapMode != WrapMode.Loop)
            {
                playing = false;
                return;
            }
            time -= clip.length;
            if (playing) Fire(-1, time);
        }

        // Sends every event with from < time <= to, stopping once the clip is stopped.
        private void Fire(float from, float to)
        {
            foreach (var animationEvent in clip.events.Where(e => e.time > from && e.time <= to).OrderBy(e => e.time))
            {
                if (!playing || !gameObject.activeInHierarchy) return;
                gameObject.SendMessage(animationEvent.functionName);
            }
        }
    }
}
