namespace Ixrito.CellEngine
{
	/// <summary>
	/// Cell groups, layers and tags. The layers are Unity layer numbers kept apart from the raw
	/// ones used elsewhere (9 attack targets, 11 and 12 herd, 13 zombie sword, 21 power hit,
	/// 23 water, 26 attack unblock).
	/// </summary>
	public static class SETTINGS
	{
		public const int PLAYER_GROUP = 1;
		public const int HERD_GROUP = 2;
		public const int FOOD_GROUP = 3;

		/// <summary>
		/// Herd-group cells this heavy eat split pickups without splitting.
		/// </summary>
		public const float HERD_LARGE_SIZE = 1000f;

		public const int SPIKE_LAYER = 14;
		public const int DESTROYAGENT_LAYER = 15;
		public const int DESTROYGROUP_LAYER = 16;
		public const int PIRANHA_SPIT_LAYER = 17;
		public const int WEAPON_CLAW_LAYER = 18;
		public const int WEAPON_SHOT_LAYER = 19;
		public const int BAIT_SETAE_LAYER = 20;
		public const int BAIT_ARM_LAYER = 22;

		public const string BOMB_TAG = "BOMB";
	}
}
