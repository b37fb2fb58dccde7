// Stand-in of the Unity engine: the built-in components that the game's scripts use. No animation,
// sound or physics is simulated: each keeps only the state that the scripts set and read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>The host sends the trigger messages with a collider of the object that enters.</summary>
    public class Collider2D : Component
    {
    }

    public class Rigidbody2D : Component
    {
        Vector2? target;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void MovePosition(Vector2 position) => target = position;

        /// <summary>The physics step: the last MovePosition takes effect only while time runs.</summary>
        internal void Step(bool running)
        {
            if (running && target.HasValue) transform.position = new Vector3(target.Value.x, target.Value.y, transform.position.z);
            target = null;
        }
    }
}
