// Stand-in for Unity's engine (UnityEngine.SceneManagement), written from its callers: scenes are ways
// to build them, registered by the host (Host.RegisterScene); loading one destroys the old scene's root
// objects except those kept by DontDestroyOnLoad.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string _name;

        internal Scene(string name)
        {
            _name = name;
        }

        public string name
        {
            get { return _name; }
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveScene);
        }

        /// <summary>
        /// Reaches 0.9 progress on the next frame, then switches scenes on the first frame on which
        /// allowSceneActivation is true. An unknown scene logs an error and gives null, as Unity.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.LoadSceneAsync(sceneName);
        }
    }
}
