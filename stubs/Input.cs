// Stand-in for UnityEngine.Input: keys and the mouse as the host sets them, read per frame with down and up edges.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> _now = new HashSet<KeyCode>();
		private static HashSet<KeyCode> _before = new HashSet<KeyCode>();
		private static Vector3 _pointer;
		private static Vector3 _mousePosition;
		private static bool _pointerHeld;
		private static bool _mouseNow;
		private static bool _mouseBefore;

		/// <summary>Host: the key is held from the next frame on until released.</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
				_held.Add(key);
			else
				_held.Remove(key);
		}

		/// <summary>Host: the pointer's screen position and whether button 0 is held, from the next frame on.</summary>
		public static void SetMouse(Vector3 screenPosition, bool held)
		{
			_pointer = screenPosition;
			_pointerHeld = held;
		}

		internal static void NextFrame()
		{
			_before = _now;
			_now = new HashSet<KeyCode>(_held);
			_mouseBefore = _mouseNow;
			_mouseNow = _pointerHeld;
			_mousePosition = _pointer;
		}

		internal static void Reset()
		{
			_held.Clear();
			_now.Clear();
			_before.Clear();
			_pointer = _mousePosition = Vector3.zero;
			_pointerHeld = _mouseNow = _mouseBefore = false;
		}

		public static bool GetKey(KeyCode key)
		{
			return _now.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return _now.Contains(key) && !_before.Contains(key);
		}

		public static Vector3 mousePosition { get { return _mousePosition; } }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && _mouseNow && !_mouseBefore;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !_mouseNow && _mouseBefore;
		}
	}
}
