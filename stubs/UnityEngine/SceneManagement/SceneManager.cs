// Stands in for UnityEngine.SceneManagement.SceneManager. A plain stand-in: loading a scene asks
// the host to do it (EngineLoop.SceneLoadRequested).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            System.Action<int> load = EngineLoop.SceneLoadRequested;
            if (load != null)
                load(sceneBuildIndex);
            else
                Debug.LogWarning(string.Format("LoadScene({0}): the host handles no scene loads.", sceneBuildIndex));
        }
    }
}
