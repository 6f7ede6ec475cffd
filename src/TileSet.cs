/*
 * Holds tile sprites that its Populate menu loads from the Resources sprite sheet named by
 * Filename.
 */
using UnityEngine;

public class TileSet : MonoBehaviour {
	public Sprite[] Tiles;
	public string Filename = "Grassland@64x64";
	[ContextMenu ("Populate")]
	void PopulateTileSet() {
		Tiles = Resources.LoadAll<Sprite>(Filename);
	}
}
