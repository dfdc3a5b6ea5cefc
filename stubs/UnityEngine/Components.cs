// Stand-in for the Unity engine (UnityEngine): the built-in components the game's scripts use. They
// keep their state; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        // The first active camera tagged "MainCamera".
        public static Camera main => Host.FindMainCamera();
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;

        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        // Sends the animation events that the host bound to this trigger, each when its time has passed.
        public void SetTrigger(string name) => Host.AnimatorTriggered(this, name);

        public void ResetTrigger(string name)
        {
        }

        public void SetBool(string name, bool value) { _bools[name] = value; }

        public bool GetBool(string name) => _bools.TryGetValue(name, out bool value) && value;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool loop;
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        // Host side: the clip this source played last, looped or one-shot.
        public AudioClip lastPlayed { get; private set; }

        public void Play()
        {
            isPlaying = true;
            lastPlayed = clip;
        }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip oneShot) => PlayOneShot(oneShot, 1f);

        public void PlayOneShot(AudioClip oneShot, float volumeScale) { lastPlayed = oneShot; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Material(string name) { this.name = name; }

        public void SetFloat(string name, float value) { _values[name] = value; }
        public float GetFloat(string name) => _values.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetVector(string name, Vector3 value) { _values[name] = value; }
        public Vector3 GetVector(string name) => _values.TryGetValue(name, out object v) ? (Vector3)v : Vector3.zero;
    }
}
