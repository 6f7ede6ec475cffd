/*
 * Builds a grid of tile sprites in the editor, where each byte of TileIndexes picks a sprite from
 * Tiles, row by row. Save and Load store the grid under Resources/TileSet as a .bytes file whose
 * first two bytes are Width and Height.
 */
using UnityEngine;
using System.IO;

public class TileSprite : MonoBehaviour {
	public TileSet Tiles;
	public byte[] TileIndexes;
	[SerializeField]
	SpriteRenderer[] _sprites;
	public int Width = 10;
	public int Height = 10;
	public float TileWidth = 0.64f;
	public float TileHeight = 0.64f;
	public string ResourceName = "smallFence";

	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	[ContextMenu ("Create sprites")]
	void CreateSprites() {
		GameObject g;
		int i = 0;
		int j = 0;

		_sprites = new SpriteRenderer[Width * Height];
		for (int c = 0; c < Width * Height; c++) {
			// 255 marks an empty cell that gets no sprite; the column and row counters still
			// advance.
			if (TileIndexes[c] != 255) {
				g = new GameObject ();
				_sprites [c] = g.AddComponent<SpriteRenderer> ();
				_sprites [c].sprite = Tiles.Tiles [TileIndexes [c]];
				g.transform.parent = transform;
				// Rows go downward: cell c with Width 10 and c = 23 sits at column 3, row 2, that
				// is (3*TileWidth, -2*TileHeight).
				g.transform.position = new Vector3 (i * TileWidth, -j * TileHeight, 0f);
				g.name = "Sprite" + c;
			}
			i++;
			if (i >= Width) {
				i = 0;
				j++;
			}
		}
	}

	[ContextMenu ("Save")]
	void Save() {
		byte[] bytes = new byte[2+TileIndexes.Length];

		// Each size is cast to one byte, so it must be 0 to 255 to read back unchanged.
		bytes [0] = (byte)Width;
		bytes [1] = (byte)Height;
		for (int i = 2; i < bytes.Length; i++) {
			bytes [i] = TileIndexes [i - 2];
		}
		File.WriteAllBytes ("Assets/Resources/TileSet/"+ResourceName+".bytes", bytes);
	}

	[ContextMenu ("Load")]
	void Load() {
		TextAsset asset = Resources.Load ("TileSet/" + ResourceName) as TextAsset;
		Debug.Log ("data"+asset);
		// The file length, not Width*Height, sets the size of TileIndexes.
		TileIndexes = new byte[asset.bytes.Length - 2];
		Width = asset.bytes [0];
		Height = asset.bytes [1];
		for (int i = 2; i < asset.bytes.Length; i++) {
			TileIndexes[i-2] = asset.bytes[i];
		}
	}
}
