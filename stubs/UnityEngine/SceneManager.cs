// Plain stand-in for Unity's scene loading: LoadSceneAsync queues the load, and at the next frame
// EngineLoop destroys the open scene's objects (except DontDestroyOnLoad ones) and calls the
// builder that the player registered for that name. There are no scene files.
namespace UnityEngine
{
    /// <summary>A load that completes at the next frame (or later, while allowSceneActivation is false).</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal float progressValue;
        private bool done;

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get { return done ? 1f : progressValue; }
        }

        /// <summary>While false, a scene load waits at progress 0.9 without replacing the scene.</summary>
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            done = true;
            progressValue = 1f;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads the scenes registered with EngineLoop.RegisterScene.</summary>
    public static class SceneManager
    {
        /// <summary>Null (after an error line) when no builder is registered for that name.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!EngineLoop.HasScene(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            AsyncOperation op = new AsyncOperation { sceneName = sceneName };
            EngineLoop.pendingOperations.Add(op);
            return op;
        }
    }
}
