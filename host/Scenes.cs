// The scenes the game loads, registered as Unity's build settings list them.
public static class Scenes
{
	public const string SPLASH = "splash";

	public static void RegisterAll()
	{
		MenuScenes.Register();
		PlayScenes.Register();
		ToolScenes.Register();
		// The project's 2D layer collision matrix: a zombie's scanner finds what it fights, not the intros' triggers.
		UnityEngine.Physics2D.IgnoreLayerCollision(FightPrefabs.UNBLOCK_LAYER, Prefabs.INTRO_TRIGGER_LAYER);
	}
}
