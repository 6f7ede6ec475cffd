using System;
using UnityEngine;

namespace Ixrito.UI
{
	/// <summary>
	/// A tap button on the object's Collider2D: a press that starts on it raises OnDown and keeps
	/// it down until release; a release over it raises OnUp. Both pass the button id.
	/// </summary>
	public class Touch : MonoBehaviour
	{
		[SerializeField] private int _buttonId;

		public Action<int> OnDown;
		public Action<int> OnUp;

		private bool _down;

		public bool IsDown()
		{
			return _down;
		}

		private void Update()
		{
			if (Input.GetMouseButtonDown(0) && IsUnderPointer())
			{
				_down = true;
				if (OnDown != null)
				{
					OnDown(_buttonId);
				}
			}
			else if (_down && Input.GetMouseButtonUp(0))
			{
				_down = false;
				if (IsUnderPointer() && OnUp != null)
				{
					OnUp(_buttonId);
				}
			}
		}

		private bool IsUnderPointer()
		{
			Collider2D area = GetComponent<Collider2D>();
			Camera camera = Camera.main;
			return area != null && camera != null && area.OverlapPoint(camera.ScreenToWorldPoint(Input.mousePosition));
		}
	}
}
