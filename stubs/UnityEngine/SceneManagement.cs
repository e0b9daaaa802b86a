// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): a load takes effect at the end
// of the frame, through the scene builders the host registered with PlayerLoop.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { PlayerLoop.RequestLoad(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return PlayerLoop.RequestLoad(sceneName); }
    }
}
