// Stand-in for Unity's UnityEngine.SceneManagement: scenes are built by code registered with Player.RegisterScene; loading them is Player's work.

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }
        public string name { get { return Player.SceneName(m_Handle); } }
        /// <summary>
        /// Unlike Unity's Scene, this stub defines no == or != operators, so two scenes compare
        /// only through Equals.
        /// </summary>
        public override bool Equals(object other) { return other is Scene && ((Scene)other).m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(Player.CurrentSceneHandle); }

        public static void LoadScene(string sceneName) { Player.LoadScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return Player.LoadSceneAsync(sceneName); }
    }
}
