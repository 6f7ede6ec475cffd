/// <summary>
/// Clip ids for SoundManager.PlaySound(int). They share one table with the literal ids used
/// elsewhere (1 rock hit, 2 wood hit, 3 gun shot, 4 coin, 6 sword, 18 to 23 power-ups and level
/// events), so these take free slots.
/// </summary>
public static class SoundClipManager
{
	public enum SOUND
	{
		HIT_PLAYER = 8,
		DIE_HERD = 9,
		DIE_PLAYER = 10,
		DIE_FOOD = 11,
		COLLECT_BP = 12
	}
}
