// Stand-in for Unity's UnityEngine.SceneManagement: a scene switch destroys what was not kept with
// DontDestroyOnLoad and asks the player (SceneManager.Builder) to build the named scene.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Builds the named scene's objects; set by the player.</summary>
        public static Action<string> Builder;
        static string activeScene = "";
        static string pending;
        static AsyncOperation pendingOperation;
        static int pendingFrames;

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        /// <summary>Switches to the scene at the end of this frame.</summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
            pendingOperation = null;
        }

        /// <summary>Loads over a few frames; the switch waits while allowSceneActivation is false.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
            pendingOperation = new AsyncOperation();
            pendingFrames = 3;
            return pendingOperation;
        }

        internal static void ProcessPending()
        {
            if (pending == null)
                return;
            if (pendingOperation != null)
            {
                if (pendingFrames > 0)
                {
                    pendingFrames--;
                    pendingOperation.progress = pendingFrames == 0 ? 0.9f : 0.3f * (3 - pendingFrames);
                    return;
                }
                if (!pendingOperation.allowSceneActivation)
                {
                    pendingFrames = -1;
                    return;
                }
                if (pendingFrames < 0)
                {
                    // A held switch goes ahead on the frame after it is allowed.
                    pendingFrames = 0;
                    return;
                }
            }
            string name = pending;
            AsyncOperation op = pendingOperation;
            pending = null;
            pendingOperation = null;
            EngineLoop.UnloadScene();
            activeScene = name;
            if (Builder == null)
                throw new InvalidOperationException("No scene builder for " + name);
            Builder(name);
            op?.Complete();
        }
    }
}
