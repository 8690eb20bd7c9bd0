// Stand-in for Unity's UnityEngine.SceneManagement: the game only imports the namespace; the one scene is the host's.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
