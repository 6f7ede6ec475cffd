using System;
using UnityEngine;

namespace Ixrito.CellEngine
{
	/// <summary>
	/// Relays the trigger contacts of this object's collider.
	/// </summary>
	public class CellCollider : MonoBehaviour
	{
		public Action<GameObject> OnCellEnter;
		public Action<GameObject> OnCellStay;

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (OnCellEnter != null)
			{
				OnCellEnter(other.gameObject);
			}
		}

		private void OnTriggerStay2D(Collider2D other)
		{
			if (OnCellStay != null)
			{
				OnCellStay(other.gameObject);
			}
		}
	}
}
