/*
 * Applies a sorting layer name and order to the object's MeshRenderer on Awake, and again on
 * demand from the inspector context menu.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour {
	public int SortingOrder;
	public string SortingLayerName = "Default";
	
	// Use this for initialization
	void Awake () {
		Set();
	}

	[ContextMenu("Set")]
	public void Set() {
		// Needs a MeshRenderer on this same object.
		gameObject.GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
		gameObject.GetComponent<MeshRenderer>().sortingOrder = SortingOrder;
	}
}
