/*
 * Lays out every sprite of the TileSet as child objects in a grid of 16 columns, 0.7 units apart,
 * with rows going downward. It then scales the whole palette to 0.75 and moves it to (-10, 5).
 */
using UnityEngine;

public class TilePainter : MonoBehaviour 
{
    public TileSet Tiles;

    private SpriteRenderer[] _sprites;

	// Use this for initialization
	void Start () 
    {
        InitPallet();
	}

    void Update()
    {
    }

    private void InitPallet()
    {
        GameObject tile;
        int x = 0;
        int y = 0;
        _sprites = new SpriteRenderer[Tiles.Tiles.Length];
        for (int i = 0; i < Tiles.Tiles.Length; i++)
        {
            tile = new GameObject();
            _sprites[i] = tile.AddComponent<SpriteRenderer>();
            _sprites[i].sprite = Tiles.Tiles[i];
            tile.transform.parent = transform;
            tile.transform.position = new Vector3(x * 0.7f, -y * 0.7f, 0);
            tile.name = "Sprite" + i;
            x++;
            // Sprite 17 lands in column 1 of row 1, at (0.7, -0.7) before scaling.
            if (x >= 16)
            {
                x = 0;
                y++;
            }
        }
        transform.localScale = new Vector3(0.75f, 0.75f, 1);
        transform.position = new Vector3(-10.0f, 5, 0);
    }
}
