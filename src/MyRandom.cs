using UnityEngine;

/// <summary>
/// Preinitialized random generator to just poll some random.
/// </summary>
public class MyRandom 
{
    /// <summary>
    /// buffer for random values.
    /// </summary>
    private float[] _random;

    /// <summary>
    /// Current index of this random array.
    /// </summary>
    private int _index;

    private int _maxBuffer = 256;

    /// <summary>
    /// Initializes this instance of preinitialized random.
    /// </summary>
    public void Init()
    {
        // One slot more than _maxBuffer, so indices 0 through 256 are all valid and 257 values
        // exist.
        _random = new float[_maxBuffer + 1];
        for (int i = 0; i <= _maxBuffer; i++) 
        {
            _random [i] = Random.Range (0.0f, 1.0f);
        }
        _index = 0;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <value>The value.</value>
    public float Value
    {
        // Returns the next buffered value and wraps after index 256 back to 0, so the sequence
        // repeats every 257 reads. Init must be called first.
        get
        {
            float result = _random [_index];
            if (_index < _maxBuffer) 
            {
                _index++;
            } 
            else 
            {
                _index = 0;
            }
            return result;
        }
    }
}
