// Stand-in for UnityEngine.Animation, AnimationState and WrapMode (engine not available here): clips only keep time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        public string name;
        public float length;
        public float speed = 1f;
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        // Length given to every clip (clips have no data here).
        public float clipLength = 1f;

        Dictionary<string, AnimationState> states;
        AnimationState current;
        float started;

        public AnimationState this[string name]
        {
            get
            {
                if (states == null) states = new Dictionary<string, AnimationState>();
                AnimationState s;
                // Any unknown name gets a new state of clipLength here, so Play always returns
                // true; Unity's indexer gives null for a clip it lacks, and Play then returns
                // false.
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name, length = clipLength };
                return s;
            }
        }

        public bool Play(string name)
        {
            current = this[name];
            started = Time.time;
            return true;
        }

        public void Stop() { current = null; }

        public override string Describe() => isPlaying ? "Animation " + current.name : null;

        public bool isPlaying
        {
            get
            {
                if (current == null) return false;
                WrapMode w = current.wrapMode != WrapMode.Default ? current.wrapMode : wrapMode;
                if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
                return Time.time < started + current.length / (current.speed > 0f ? current.speed : 1f);
            }
        }
    }
}
