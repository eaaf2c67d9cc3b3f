// Stand-in for the Unity engine; not part of the game. Values, animation and sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public bool Equals(Color other) => r == other.r && g == other.g && b == other.b && a == other.a;

        public override string ToString() => string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public class Sprite : Object
    {
    }

    // A blank placeholder clip: a name and a length.
    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float time;
        internal bool playing;

        internal void Stop()
        {
            playing = false;
            time = 0;
        }
    }

    public class Animation : Component, IEnumerable
    {
        List<AnimationState> _states = new List<AnimationState>();
        Queue<string> _queue = new Queue<string>();

        public AnimationState this[string name] => _states.Find(s => s.name == name);
        public bool isPlaying => _states.Any(s => s.playing);

        public void AddClip(AnimationClip clip, string newName) => _states.Add(new AnimationState { clip = clip, name = newName });
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public int GetClipCount() => _states.Count;
        public bool IsPlaying(string name) => this[name].playing;
        public IEnumerator GetEnumerator() => _states.GetEnumerator();

        public bool Play() => Play(_states[0].name);

        // Plays from the clip's time, which is 0 unless it was set while the clip was stopped.
        public bool Play(string animation)
        {
            if (!gameObject.activeInHierarchy) return false;
            foreach (AnimationState state in _states.Where(s => s.name != animation)) state.Stop();
            _queue.Clear();
            // A name with no clip throws here, whereas Unity's Play returns false.
            this[animation].playing = true;
            return true;
        }

        public AnimationState PlayQueued(string animation)
        {
            if (isPlaying) _queue.Enqueue(animation);
            else Play(animation);
            return this[animation];
        }

        internal void Stop()
        {
            foreach (AnimationState state in _states) state.Stop();
            _queue.Clear();
        }

        internal void Advance(float deltaTime)
        {
            foreach (AnimationState state in _states.Where(s => s.playing).ToList())
            {
                state.time += deltaTime;
                if (state.time < state.clip.length) continue;
                state.Stop();
                if (_queue.Count > 0) Play(_queue.Dequeue());
            }
        }

        internal override Component Clone()
        {
            Animation copy = (Animation)base.Clone();
            copy._states = _states.Select(s => new AnimationState { clip = s.clip, name = s.name }).ToList();
            copy._queue = new Queue<string>();
            return copy;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        /// <summary>
        /// This only logs the clip's name, where Unity plays the sound; Stop does nothing.
        /// </summary>
        public void Play() => Debug.Log("sound: " + clip.name);
        public void Stop() { }
    }
}
