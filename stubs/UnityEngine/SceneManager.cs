// Plain stand-in for the Unity engine's scene loading. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public class SceneManager
    {
        static readonly List<Action> scenes = new List<Action>();
        static int active;

        /// The host registers a scene by the code that builds it, and gets its build index.
        public static int AddScene(Action build)
        {
            scenes.Add(build);
            return scenes.Count - 1;
        }

        /// Ends every object of the scene, builds the scene again, then wakes it.
        public static void LoadScene(int sceneBuildIndex)
        {
            active = sceneBuildIndex;
            Engine.Load(scenes[sceneBuildIndex]);
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = active };
    }
}
