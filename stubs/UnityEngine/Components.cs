// Stand-in for Unity's UnityEngine.Camera, Animator and AudioSource (engine host program; not rebuilt, plain working replacement).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Draws nothing. Screen/viewport conversions use the whole screen. Every canvas that is
    /// not world space is laid out like an overlay canvas (world space = screen pixels).</summary>
    public sealed class Camera : Behaviour
    {
        public float depth;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", else the first
        /// enabled camera; null when there is none.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.SceneObjects(false))
                    foreach (Component c in go.components)
                    {
                        Camera cam = c as Camera;
                        if (cam == null || !cam.enabledFlag) continue;
                        if (go.CompareTag("MainCamera")) return cam;
                        if (first == null) first = cam;
                    }
                return first;
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

    }

    /// <summary>Plays no animation; records the triggers set.</summary>
    public sealed class Animator : Behaviour
    {
        /// <summary>Every SetTrigger name, in order (for tests and the example).</summary>
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name) { triggers.Add(name); }
    }

    /// <summary>Plays nothing; keeps volume, clip and the playing state.</summary>
    public sealed class AudioSource : Behaviour
    {
        float vol = 1f;
        public AudioClip clip;
        bool playing;

        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
}
