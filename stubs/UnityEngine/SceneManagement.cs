// Stand-in for UnityEngine.SceneManagement: the game only names the namespace; scenes load through Application.LoadLevel.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Application.LoadLevel(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Application.LoadLevelAsync(sceneName);
        }
    }
}
