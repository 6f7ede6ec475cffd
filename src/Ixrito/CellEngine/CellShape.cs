using System;
using UnityEngine;

namespace Ixrito.CellEngine
{
	/// <summary>
	/// The cell's visual: the prefab at PrefabString built as a child, whose CellColliders' contacts
	/// are passed on through CellEnter and CellStay.
	/// </summary>
	public class CellShape : MonoBehaviour
	{
		public string PrefabString;
		public GameObject ShapeObject;
		public Action<GameObject> CellEnter;
		public Action<GameObject> CellStay;

		/// <summary>
		/// Replaces the visual with a new copy of PrefabString. The caller has already picked the
		/// shape (at random or not) and its prefab; the shape prefabs here have a single skin.
		/// </summary>
		public void SetShape(bool random, int skin)
		{
			if (ShapeObject != null)
			{
				// Hidden at once, since Destroy waits for the frame's end and the cell looks up the new shape's parts now.
				ShapeObject.SetActive(false);
				Destroy(ShapeObject);
			}
			ShapeObject = Instantiate(Resources.Load(PrefabString), transform.position, Quaternion.identity) as GameObject;
			ShapeObject.transform.parent = transform;
			ShapeObject.transform.localPosition = Vector3.zero;
			ShapeObject.transform.localScale = new Vector3(1f, 1f, 1f);

			foreach (CellCollider cellCollider in ShapeObject.transform.GetComponentsInChildren<CellCollider>())
			{
				cellCollider.OnCellEnter += Enter;
				cellCollider.OnCellStay += Stay;
			}
		}

		public void DisableShape(bool disable)
		{
			if (ShapeObject != null)
			{
				ShapeObject.SetActive(!disable);
			}
		}

		private void Enter(GameObject other)
		{
			if (CellEnter != null)
			{
				CellEnter(other);
			}
		}

		private void Stay(GameObject other)
		{
			if (CellStay != null)
			{
				CellStay(other);
			}
		}
	}
}
