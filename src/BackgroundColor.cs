/*
 * Fades a renderer's material color through three stored target colors, one channel at a time.
 * Update runs a fixed phase order: raise red, lower blue, raise green, lower red, raise blue,
 * lower green. Each phase steps its channel toward the current target until it reaches it, then
 * NEXT_COLOR advances the index and wraps it to 0. Every frame clamps the channels to 0..1 and
 * writes them to the material.
 */
using UnityEngine;

public class BackgroundColor : MonoBehaviour
{
    private enum STATE { LIMBO, INCREASING_RED, DECREASING_BLUE, INCREASING_GREEN, DECREASING_RED, INCREASING_BLUE, DECREASING_GREEN, NEXT_COLOR }
    [SerializeField] private Renderer _renderer;

    [SerializeField] private float _red;
    [SerializeField] private float _green;
    [SerializeField] private float _blue;

    /// <summary>
    /// The step is per second: at 60 frames per second each frame moves about 0.0000417, so a
    /// change of 0.27 takes roughly 108 seconds.
    /// </summary>
    private float _step = 0.0025f;

    private int _currentIndex;

    private STATE _state = STATE.INCREASING_RED;

    /// <summary>
    /// The three arrays are read in parallel by _currentIndex and must share a length, since only
    /// _reds.Length bounds the wrap.
    /// </summary>
    private float[] _reds = { 0.0f, 0.13671875f, 0.015625f };
    private float[] _greens = { 0.2734375f, 0.40234375f, 0.0f };
    private float[] _blues = { 0.6953125f, 0.0f, 0.40234375f };

    /// <summary>
    /// Start copies target 0, so the first pass finds every channel already at its target and moves
    /// on to index 1.
    /// </summary>
    void Start() {
        _red = _reds[0];
        _green = _greens[0];
        _blue = _blues[0];
    }

    void Update()
    {
        float amount = _step * Time.deltaTime;
        switch (_state) {
            case STATE.LIMBO:
                _red = _reds[0];
                _green = _greens[0];
                _blue = _blues[0];
                _currentIndex = 0;
                _state = STATE.INCREASING_RED;
                break;

            case STATE.INCREASING_RED:
                // Each phase moves only one way, so a channel already above its target passes
                // straight through here and falls later in DECREASING_RED. It can overshoot by one
                // step.
                if (_red < _reds[_currentIndex]) {
                    _red += amount;
                }
                else {
                    _state = STATE.DECREASING_BLUE;
                }
                break;

            case STATE.DECREASING_BLUE:
                if (_blue > _blues[_currentIndex]) {
                    _blue -= amount;
                }
                else {
                    _state = STATE.INCREASING_GREEN;
                }
                break;

            case STATE.INCREASING_GREEN:
                if (_green < _greens[_currentIndex]) {
                    _green += amount;
                }
                else {
                    _state = STATE.DECREASING_RED;
                }
                break;

            case STATE.DECREASING_RED:
                if (_red > _reds[_currentIndex]) {
                    _red -= amount;
                }
                else {
                    _state = STATE.INCREASING_BLUE;
                }
                break;

            case STATE.INCREASING_BLUE:
                if (_blue < _blues[_currentIndex]) {
                    _blue += amount;
                }
                else {
                    _state = STATE.DECREASING_GREEN;
                }
                break;

            case STATE.DECREASING_GREEN:
                if (_green > _greens[_currentIndex]) {
                    _green -= amount;
                }
                else {
                    _state = STATE.NEXT_COLOR;
                }
                break;

            case STATE.NEXT_COLOR:
                ++_currentIndex;
                if (_currentIndex >= _reds.Length) {
                    _currentIndex = 0;
                }
                _state = STATE.INCREASING_RED;
                break;
        }

        // Clamping keeps any overshoot within 0..1.
        if (_red > 1.0f) {
            _red = 1.0f;
        }
        else if (_red < 0.0f) {
            _red = 0.0f;
        }

        if (_green > 1.0f) {
            _green = 1.0f;
        }
        else if (_green < 0.0f) {
            _green = 0.0f;
        }

        if (_blue > 1.0f) {
            _blue = 1.0f;
        }
        else if (_blue < 0.0f) {
            _blue = 0.0f;
        }

        _renderer.material.color = new Color(_red, _green, _blue);
    }

    public void SetColor() {

    }
}
