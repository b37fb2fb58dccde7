// Stand-in of the Unity engine: scene loading by name. Scenes are not files here: on each load the
// host builds the scene's objects from SceneManager.sceneLoaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) => this.name = name;

        public string name { get; }
    }

    public enum LoadSceneMode
    {
        Single,
    }

    public static class SceneManager
    {
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// At the end of the frame the open scene's objects are destroyed and sceneName opens.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        internal static void Reset(string sceneName)
        {
            sceneLoaded = null;
            active = new Scene(sceneName);
        }

        internal static void Loaded(string sceneName)
        {
            active = new Scene(sceneName);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
