using UnityEngine;

/// <summary>
/// Lays out every tile sprite in a grid for viewing.
/// </summary>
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
        GameObject game;
        int x = 0;
        int y = 0;
        _sprites = new SpriteRenderer[Tiles.Tiles.Length];
        for (int i = 0; i < Tiles.Tiles.Length; i++)
        {
            game = new GameObject();
            _sprites[i] = game.AddComponent<SpriteRenderer>();
            _sprites[i].sprite = Tiles.Tiles[i];
            game.transform.parent = transform;
            game.transform.position = new Vector3(x * 0.7f, -y * 0.7f, 0);
            game.name = "Sprite" + i;
            x++;
            // Rows of 16 tiles spaced 0.7 units apart, e.g. tile 17 goes to column 1 of row 1.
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
