// Stand-in for the Unity engine's SceneManager: LoadScene asks EngineHost to destroy every scene object at the
// end of the frame and run the builder the host registered for that name.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.m_loadScene = sceneName; }
	}
}
