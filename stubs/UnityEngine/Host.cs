// Stand-in for the Unity host program itself (the player that loads scenes and runs frames); stub-only API that the example and the tests drive (README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity player does, driven by the example and the tests: register the build's
    /// scenes, start, run frames, feed input. Frame order (as Unity): input; Start of components
    /// not yet started; FixedUpdate; WaitForFixedUpdate coroutines; Update; Invoke calls due;
    /// coroutines (null, WaitForSeconds, ...); AfterUpdate; LateUpdate; end of frame:
    /// WaitForEndOfFrame coroutines, pending Destroy, then a pending scene load.
    /// </summary>
    public static class Host
    {
        /// <summary>Set by Application.Quit (after OnApplicationQuit and "[Quit]"); the host program stops.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Raised by Reset; other stand-ins clear their statics here.</summary>
        public static event Action OnReset;

        /// <summary>Raised each frame after Update and the coroutines (before LateUpdate).</summary>
        public static event Action AfterUpdate
        {
            add { Engine.AfterUpdate += value; }
            remove { Engine.AfterUpdate -= value; }
        }

        /// <summary>Forgets every object (they compare equal to null), scene, coroutine, invoke,
        /// input and cached asset; Time back to 0; settings and PlayerPrefs re-read on next use.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            Screen.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            QuitRequested = false;
            if (OnReset != null) OnReset();
        }

        /// <summary>Registers a build scene; its build index is the order of the calls. The build
        /// action creates the scene's objects: while it runs AddComponent calls no Awake/OnEnable,
        /// so the action can set fields first (as the Inspector does); they run for all objects
        /// when it returns.</summary>
        public static void AddScene(string name, Action build)
        {
            Engine.scenes.Add(new Engine.SceneEntry { name = name, build = build });
        }

        /// <summary>Loads build index 0 and runs its first frame.</summary>
        public static void Start()
        {
            Engine.LoadNow(0);
            Frame();
        }

        /// <summary>One frame; Time.deltaTime = 1/60.</summary>
        public static void Frame() { Engine.Frame(); }

        /// <summary>Runs frames until that many seconds of frames (1/60 s each) have passed, or the game quits.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Engine.FrameStep - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>Next frame: mouse button 0 goes down at pos (GetMouseButtonDown(0), GetButtonDown("Fire1")).</summary>
        public static void PointerDown(Vector2 screenPos) { Enqueue(Input.Kind.Down, screenPos); }
        public static void PointerMove(Vector2 screenPos) { Enqueue(Input.Kind.Move, screenPos); }
        /// <summary>Next frame: mouse button 0 goes up at pos (GetMouseButtonUp(0), GetButtonUp("Fire1")).</summary>
        public static void PointerUp(Vector2 screenPos) { Enqueue(Input.Kind.Up, screenPos); }
        /// <summary>Next frame: Input.GetKeyDown(key) (KeyCode.Escape is Android's back button).</summary>
        public static void KeyDown(KeyCode key) { Input.queue.Enqueue(new Input.Event { kind = Input.Kind.Key, key = key }); }

        static void Enqueue(Input.Kind kind, Vector2 pos) { Input.queue.Enqueue(new Input.Event { kind = kind, pos = pos }); }

        /// <summary>Moves go (and its children) out of the scene: an asset that gets no messages,
        /// is not found by Find and stays across scene loads; Instantiate copies it into the scene.</summary>
        public static GameObject AsPrefab(GameObject go)
        {
            Engine.MakeAsset(go);
            return go;
        }

        /// <summary>Root objects of the loaded scene, then the DontDestroyOnLoad ones, in order.</summary>
        public static List<GameObject> Roots() { return Engine.OrderedRoots(); }
    }
}
