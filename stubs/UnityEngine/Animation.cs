// Plain stand-in of the Unity engine (stubs/UnityEngine): the legacy Animation component, its
// AnimationStates made from the AnimationClips a scene gives it, and AnimationClip. Nothing is posed;
// a playing state's time advances with the game clock (Engine.Step), so isPlaying and normalizedTime
// follow it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Loop = 2 }

    public class AnimationClip : Object
    {
        public float length { get; internal set; }
        public WrapMode wrapMode { get; internal set; }
    }

    [Serializable]
    public class AnimationState
    {
        internal string stateName;
        internal AnimationClip clip;
        internal bool playing;
        public string name { get { return stateName; } }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get { return clip.length; } }
        public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
        public float normalizedSpeed { get { return length > 0 ? speed / length : 0f; } set { speed = value * length; } }

        internal void Stop() { playing = false; time = 0; }

        // Default clips stop and rewind at their end (at 0 when played backwards); Loop clips run on.
        internal void Advance(float dt)
        {
            if (!playing) return;
            time += dt * speed;
            if (clip.wrapMode == WrapMode.Loop) return;
            if (speed > 0 && time >= length || speed < 0 && time <= 0) Stop();
        }
    }

    // The scene gives the clips ("clips": [{"name": "Swing", "length": 1.2, "wrapMode": "Loop"}]);
    // each makes a state of its name, and the first is the default clip that Play() and
    // playAutomatically (when the object becomes active) play.
    public class Animation : Behaviour, IEnumerable
    {
        AnimationClip[] clipList;
        List<AnimationState> states;
        public AnimationClip[] clips { get { return clipList; } set { clipList = value; states = null; } }
        public bool playAutomatically = true;
        internal static readonly List<Animation> running = new List<Animation>();

        List<AnimationState> States
        {
            get
            {
                if (states != null) return states;
                states = new List<AnimationState>();
                foreach (AnimationClip c in clipList ?? new AnimationClip[0])
                    if (c != null && State(c.name) == null) states.Add(new AnimationState { stateName = c.name, clip = c });
                return states;
            }
        }
        AnimationState State(string name) { return States.Find(s => s.stateName == name); }

        public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }
        public bool isPlaying { get { return States.Exists(s => s.playing); } }

        public bool Play() { return clips != null && clips.Length > 0 && clips[0] != null && Play(clips[0].name); }
        // Stops the other states; a state already playing goes on without rewinding.
        public bool Play(string animation)
        {
            AnimationState state = State(animation);
            if (state == null) return false;
            foreach (AnimationState s in States) if (s != state) s.Stop();
            state.playing = true;
            if (!running.Contains(this)) running.Add(this);
            return true;
        }
        public void Stop() { foreach (AnimationState s in States) s.Stop(); }

        public AnimationClip GetClip(string name) { AnimationState s = State(name); return s != null ? s.clip : null; }
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            RemoveClip(newName);
            States.Add(new AnimationState { stateName = newName, clip = clip });
        }
        public void RemoveClip(string clipName) { States.RemoveAll(s => s.stateName == clipName); }

        void OnEnable()
        {
            if (playAutomatically) Play();
            if (isPlaying && !running.Contains(this)) running.Add(this);
        }

        // Once a frame, after Update and the coroutines, as the engine samples animations.
        internal static void AdvanceAll(float dt)
        {
            foreach (Animation a in running.ToArray())
            {
                if (!a) { running.Remove(a); continue; }
                if (!a.isEnabled || !a.owner.inScene || !a.owner.activeInHierarchy) continue;
                foreach (AnimationState s in a.States) s.Advance(dt);
                if (!a.isPlaying) running.Remove(a);
            }
        }
    }
}
