// Stand-in for Unity's scene manager here, not the engine: a load unloads the live objects that are
// not kept and tells sceneLoaded, whose listener builds the scene's objects.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static Scene active;

        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            Object.live.RemoveAll(g => !Object.kept.Contains(g));
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active);
        }
    }
}
