// Stand-in for UnityEngine.ParticleSystem (engine not available here): no particles, only their timing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        /// <summary>
        /// These are plain fields here, whereas in Unity they are properties: duration is
        /// read-only, and loop, startLifetime and playOnAwake are obsolete shortcuts to the main
        /// module.
        /// </summary>
        public float duration = 5f;
        public float startLifetime = 5f;
        public bool loop = true;
        public bool playOnAwake = true;

        bool emitting, hasParticles;
        float startTime, stopTime;

        // Emitting while playing: until duration has passed, for ever when looping.
        public bool isPlaying => emitting && (loop || Time.time < startTime + duration);

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            if (!isPlaying) startTime = Time.time;
            emitting = hasParticles = true;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Play(false);
        }

        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            if (emitting) stopTime = loop ? Time.time : Mathf.Min(Time.time, startTime + duration);
            emitting = false;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Stop(false);
        }

        public void Clear() { Clear(true); }
        public void Clear(bool withChildren)
        {
            hasParticles = false;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Clear(false);
        }

        public bool IsAlive() { return IsAlive(true); }
        // Alive while emitting or while the last particles live out their lifetime.
        public bool IsAlive(bool withChildren)
        {
            bool alive;
            if (isPlaying) alive = true;
            else if (emitting) alive = Time.time < startTime + duration + startLifetime;
            else alive = hasParticles && Time.time < stopTime + startLifetime;
            if (!alive && withChildren) foreach (ParticleSystem c in Children()) if (c.IsAlive(false)) return true;
            return alive;
        }

        System.Collections.Generic.IEnumerable<ParticleSystem> Children()
        {
            foreach (ParticleSystem c in GetComponentsInChildren<ParticleSystem>(true)) if (c != this) yield return c;
        }

        void OnEnable()
        {
            if (playOnAwake) Play(false);
        }
    }
}
