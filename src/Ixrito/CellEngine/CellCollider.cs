using System;
using UnityEngine;

namespace Ixrito.CellEngine
{
	/// <summary>
	/// Relays the trigger contacts of this object's colliders: 2D ones, and the entries of 3D ones (blades, blasts).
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

		private void OnTriggerEnter(Collider other)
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
