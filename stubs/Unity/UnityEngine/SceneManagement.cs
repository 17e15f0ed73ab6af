// Stand-in for Unity's UnityEngine.SceneManagement: SceneManager (LoadScene by name or build index, taking effect at
// the start of the next frame; GetActiveScene; the sceneLoaded event), Scene and LoadSceneMode. The scenes are the
// host's build list (Engine.RegisterScene).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly int index;
        readonly string sceneName;

        internal Scene(int index, string name) { this.index = index; sceneName = name; }

        public int buildIndex => index;
        public string name => sceneName;
        /// <summary>
        /// In this stub isLoaded is the same test as IsValid, so any scene with a build index of
        /// zero or more counts as loaded, unlike Unity, where a valid scene still loading reports
        /// false.
        /// </summary>
        public bool isLoaded => index >= 0;
        public bool IsValid() => index >= 0;

        public static bool operator ==(Scene a, Scene b) => a.index == b.index && a.sceneName == b.sceneName;
        public static bool operator !=(Scene a, Scene b) => !(a == b);
        public override bool Equals(object other) => other is Scene s && this == s;
        public override int GetHashCode() => index;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => Engine.activeScene;
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName, -1);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(null, sceneBuildIndex);

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            var handlers = sceneLoaded;
            if (handlers == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> h in handlers.GetInvocationList())
            {
                try { h(scene, mode); }
                catch (System.Exception e) { Engine.Report(e, "sceneLoaded handler " + h.Method.Name); }
            }
        }

        internal static void ClearHandlers() => sceneLoaded = null;
    }
}
