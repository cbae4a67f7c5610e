// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): loading a scene only raises
// sceneLoaded; there is no scene content to load.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            if (sceneLoaded != null)
            {
                sceneLoaded(new Scene { name = sceneName }, LoadSceneMode.Single);
            }
        }
    }
}
