// Stand-in for UnityEngine.SceneManagement: the active scene and loading by name or build index (at the end of the frame).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name, int buildIndex)
		{
			this.name = name;
			this.buildIndex = buildIndex;
		}

		public string name { get; }

		public int buildIndex { get; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return Engine._scene;
		}

		public static void LoadScene(string sceneName)
		{
			Engine.RequestScene(sceneName, sceneName);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.RequestScene(Engine.SceneName(sceneBuildIndex), sceneBuildIndex.ToString());
		}
	}
}
