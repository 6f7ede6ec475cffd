// Stand-in for UnityEngine's KeyCode (the keys the game reads) and Space enums, with Unity's values.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		UpArrow = 273,
		DownArrow = 274
	}

	public enum Space
	{
		World = 0,
		Self = 1
	}
}
