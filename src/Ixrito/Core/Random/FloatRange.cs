using System;

namespace Ixrito.Core.Random
{
	[Serializable]
	public class FloatRange
	{
		public float Min;
		public float Max;

		/// <summary>
		/// A value from Min to Max, both included.
		/// </summary>
		public float GetRandomValue()
		{
			return UnityEngine.Random.Range(Min, Max);
		}
	}
}
