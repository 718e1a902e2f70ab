// Stand-in for Unity's UnityEngine.SceneManagement (Scene, SceneManager) (engine host program; not rebuilt, plain working replacement).
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int index;
        internal Scene(int index) { this.index = index; }

        public int buildIndex { get { return index; } }
        public string name { get { return IsValid() ? Engine.scenes[index].name : ""; } }
        public bool isLoaded { get { return IsValid() && Engine.activeScene == index; } }
        public bool IsValid() { return index >= 0 && index < Engine.scenes.Count; }

        /// <summary>The scene's root objects in order (DontDestroyOnLoad ones are not in it).</summary>
        public GameObject[] GetRootGameObjects()
        {
            System.Collections.Generic.List<GameObject> list = new System.Collections.Generic.List<GameObject>();
            if (isLoaded) foreach (GameObject go in Engine.roots) if (!go.ddol) list.Add(go);
            return list.ToArray();
        }
    }

    /// <summary>The build's scenes are those registered with Host.AddScene (build index = order).
    /// A load happens at the end of the current frame.</summary>
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings { get { return Engine.scenes.Count; } }
        public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }

        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Engine.RequestLoad(Index(sceneName)); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.RequestLoad(sceneBuildIndex); }

        static int Index(string sceneName)
        {
            int i = Engine.SceneIndex(sceneName);
            if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            return i < 0 ? int.MinValue : i;
        }
    }
}
