// Part of the engine stand-in: scene loading (recorded only; no scenes exist).

namespace UnityEngine
{
    // Only completed operations are handed out: the stand-in loads nothing.
    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation() { }

        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            lastLoadedScene = sceneName;
            return new AsyncOperation();
        }

        // Stand-in only: the scene name last passed to LoadSceneAsync.
        public static string lastLoadedScene { get; private set; }

        internal static void ResetState() { lastLoadedScene = null; }
    }
}
