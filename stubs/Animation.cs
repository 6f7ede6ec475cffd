// Stand-in for UnityEngine's legacy Animation and the Animator: the art is blank, so a clip only lasts its set length and parameters are only kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		/// <summary>Length in seconds of the default clip; 0 (a blank clip) is over at once.</summary>
		[SerializeField] private float _length;
		private float _start = float.NegativeInfinity;

		public bool isPlaying { get { return Time.time < _start + _length; } }

		public bool Play()
		{
			_start = Time.time;
			return true;
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		private Dictionary<string, bool> _bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			_bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool value;
			return _bools.TryGetValue(name, out value) && value;
		}
	}
}
