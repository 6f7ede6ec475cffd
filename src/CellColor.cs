/*
 * Tints a renderer by mass along a blue, cyan, green, yellow, red ramp, moving one colour channel
 * per band.
 */
using UnityEngine;

public class CellColor : MonoBehaviour
{
    [SerializeField]
    private Renderer _renderer;
    [SerializeField]
    private Color    _color;

    private float range1 = 150.0f;
    private float range2 = 1250.0f;
    private float range3 = 1250.0f;

    //---------------------------------------------------------------------------
    private void Start()
    {

    }

    //---------------------------------------------------------------------------
    private void Update()
    {

    }

    //----------------------------------------------------
    public void SetColor( float mass )
    {
        float red;
        float green;
        float blue;

        // Bands: below 150 green rises (mass 75 gives 0, 0.5, 1); up to 1400 blue falls; up to
        // 2650 red rises; beyond that green falls, reaching 0 at 10000.
        if (mass < range1)
        {
            red = 0;
            green = 1 * (mass / range1);
            blue = 1;
        }
        else if (mass < range1 + range2)
        {
            red = 0;
            green = 1;
            blue = 1 - (((mass) - range1) / range2);
        }
        else if (mass < range1 + range2 + range3)
        {
            blue = 0;
            green = 1;
            red = ((mass) - (range1 + range2)) / range3;
        }
        else
        {
            blue = 0;
            red = 1;

            green = 1 - (((mass) - (range1 + range2 + range3)) / ((10000) - (range1 + range2 + range3)));
        }

        _renderer.material.color = new Color(red, green, blue);
    }
}
