// The scenes the game loads, registered as Unity's build settings list them.
public static class Scenes
{
	public const string SPLASH = "splash";

	public static void RegisterAll()
	{
		MenuScenes.Register();
		PlayScenes.Register();
		ToolScenes.Register();
	}
}
