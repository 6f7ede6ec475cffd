/*
 * Cycles a text mesh through one, two and three dots every half second. It uses unscaled time, so
 * the animation keeps running when the time scale is slowed or zero.
 */
using UnityEngine;

public class LoadingDots : MonoBehaviour
{
    [SerializeField]
    private TextMesh _dots;

    private int _currentDot = 0;
    /// <summary>
    /// Starts at zero, so the first Update shows one dot immediately.
    /// </summary>
    private float _timeForNextDot;
    private float _cycleTime = 0.5f;

    void Update()
    {
        if (Time.unscaledTime >= _timeForNextDot)
        {
            switch(_currentDot)
            {
                case 0: 
                    _dots.text = ".";
                    _currentDot = 1;
                    break;
                case 1: 
                    _dots.text = "..";
                    _currentDot = 2;
                    break;
                case 2: 
                    _dots.text = "...";
                    _currentDot = 0;
                    break;
            }
            _timeForNextDot = Time.unscaledTime + _cycleTime;
        }
    }
}
