/*
 * Shows a score gain as "+n" on a text and its shadow, and drifts up and right at one unit per
 * second on each axis.
 */
using UnityEngine;

public class Points : MonoBehaviour
{
    public TextMesh Text;
    public TextMesh Shadow;

    private Vector3 _step = Vector3.zero;

    public void SetScore(int score)
    {
        string s = "+" + score;
        Text.text = s;
        Shadow.text = s;
    }

	// Update is called once per frame
	void Update () 
	{
        _step.y = 1.0f * Time.deltaTime;
        _step.x = 1.0f * Time.deltaTime;
	    transform.position += _step;
	}
}
