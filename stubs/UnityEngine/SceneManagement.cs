// Stand-in for the Unity engine's UnityEngine.SceneManagement (scenes built by the host's registered builders).
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    internal class SceneData
    {
        public readonly string Name;

        public SceneData(string name)
        {
            Name = name;
        }
    }

    public struct Scene
    {
        private readonly SceneData _data;

        internal Scene(SceneData data)
        {
            _data = data;
        }

        public string name
        {
            get { return _data?.Name; }
        }

        public bool isLoaded
        {
            get { return _data != null && Engine.Scenes.Contains(_data); }
        }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.Roots(_data);
        }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.QueueLoad(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Engine.QueueLoad(sceneName, mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return Engine.QueueUnload(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveScene);
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(Engine.Scenes.FirstOrDefault(s => s.Name == name));
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return false;
            }
            // The scene is found again by name, so with two loaded scenes of one name the first
            // one becomes active. Unity activates the exact scene passed in.
            Engine.ActiveScene = Engine.Scenes.First(s => s.Name == scene.name);
            return true;
        }
    }
}
