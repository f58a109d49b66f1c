// Stand-in for Unity: UnityEngine.SceneManagement. A scene is whatever the host registered under its
// name (UnityHost.RegisterScene); it replaces every object at the end of the frame it is asked for.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => UnityHost.RequestScene(sceneName);

        // Null when no scene has that name, as Unity's.
        public static AsyncOperation LoadSceneAsync(string sceneName) => UnityHost.RequestScene(sceneName);
    }
}
