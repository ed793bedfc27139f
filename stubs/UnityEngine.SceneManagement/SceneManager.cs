// Stands in for UnityEngine.SceneManagement: the active scene's name and LoadScene, which the engine (Engine.cs) carries out at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public class SceneManager
    {
        public static Scene GetActiveScene()
        {
            Scene scene = new Scene();
            scene.name = Engine.ActiveSceneName;
            return scene;
        }

        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
