// Stand-in for Unity's UnityEngine.SceneManagement: scenes are built by code registered with Player.RegisterScene; loading them is Player's work.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public int handle { get { return m_Handle; } }
        public string name { get { return Player.SceneName(m_Handle); } }
        public int buildIndex { get { return Player.SceneBuildIndex(m_Handle); } }
        public bool isLoaded { get { return m_Handle != 0 && m_Handle == Player.CurrentSceneHandle; } }
        public bool IsValid() { return m_Handle != 0; }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Player.LiveObjects())
            {
                if (go.transform.parent == null && go.m_SceneHandle == m_Handle && !go.m_Kept) roots.Add(go);
            }
            return roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return 1; } }

        public static Scene GetActiveScene() { return new Scene(Player.CurrentSceneHandle); }

        public static void LoadScene(string sceneName) { Player.LoadScene(sceneName); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Player.LoadScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Player.LoadScene(Player.SceneNameAt(sceneBuildIndex)); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return Player.LoadSceneAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Player.LoadSceneAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Player.LoadSceneAsync(Player.SceneNameAt(sceneBuildIndex)); }
    }
}
