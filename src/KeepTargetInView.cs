/*
 * Moves this object vertically to follow a target, using a small state machine stepped in
 * FixedUpdate. It waits in IDLE until the target is more than _lag above or below it. It then
 * moves toward the target each step until the target's height is crossed, slowing as it gets
 * closer because each step shrinks with the remaining distance. Movement stays between _minY and
 * _maxY, which RecalculateVerticalBorders derives from the camera view and the top and bottom
 * markers. The horizontal target position is computed, but only y drives movement.
 */
using UnityEngine;

public class KeepTargetInView : MonoBehaviour
{
    private enum STATE
    {
        LIMBO = 0,
        IDLE,
        TRACKING_UP,
        TRACKING_DOWN
    }

    [SerializeField]
    private Camera _camera;

    [SerializeField]
    private Transform _target;

    [SerializeField]
    private Transform _top;

    [SerializeField]
    private Transform _bottom;
    
    [SerializeField]
    private Vector3 _targetPos = Vector3.zero;

    [SerializeField]
    private float _maxY = 4.0f;

    [SerializeField]
    private float _minY = -1.0f;
    
    [SerializeField]
    private float _lag;

    [SerializeField]
    private float _speed = 1.0f;

    public float TargetX;

    [SerializeField]
    private float _offsetX;

    /// <summary>
    /// LIMBO lasts a single fixed step before switching to IDLE.
    /// </summary>
    [SerializeField]
    private STATE _state = STATE.LIMBO;

    void Start()
    {
    }
    
    void FixedUpdate()
    {
        switch (_state)
        {
            case STATE.LIMBO:
                _state = STATE.IDLE;
                break;
            case STATE.IDLE:
                if (_target != null)
                {
                    _targetPos = _target.position;
                    _targetPos.x += TargetX;
                    _targetPos.x -= _offsetX;
                }
                else
                {
                    // Without a target, the object aims at the world origin.
                    _targetPos = Vector3.zero;
                }

                TrackX();

                // _lag acts as a dead zone: with _lag 0.5 and the object at y 2, tracking starts
                // only once the target goes above 2.5 or below 1.5.
                if ((_targetPos.y - transform.position.y) > _lag)
                {
                    _state = STATE.TRACKING_UP;
                }
                else if ((_targetPos.y - transform.position.y) < (-_lag))
                {
                    _state = STATE.TRACKING_DOWN;
                }
                break;
            case STATE.TRACKING_UP:
                if (_target != null)
                {
                    _targetPos = _target.position;
                    _targetPos.x += TargetX;
                    _targetPos.x -= _offsetX;
                }
                else
                {
                    _targetPos = Vector3.zero;
                }

                TrackX();
                // Tracking ends once the target is below the object, and starting again needs the
                // full _lag gap.
                if ((_targetPos.y - transform.position.y) < 0)
                {
                    _state = STATE.IDLE;
                }
                else
                {
                    Track(false);
                }
                break;
            case STATE.TRACKING_DOWN:
                if (_target != null)
                {
                    _targetPos = _target.position;
                    _targetPos.x += TargetX;
                    _targetPos.x -= _offsetX;
                }
                else
                {
                    _targetPos = Vector3.zero;
                }

                TrackX();
                if ((_targetPos.y - transform.position.y) > 0)
                {
                    _state = STATE.IDLE;
                }
                else
                {
                    Track(true);
                }
                break;
        }
    }

    private void TrackX()
    {
    }

    private void Track(bool down)
    {
        float delta;

        // The step is proportional to the remaining gap: a gap of 2 with _speed 1 and deltaTime
        // 0.02 gives a step of 0.04.
        float step = Mathf.Abs((_targetPos.y - transform.position.y)) * _speed * Time.deltaTime;
        if (down)
        {
            delta = -step;

            // A step that would cross a border is skipped rather than clamped, so the object can
            // stop short of _minY or _maxY.
            if ((transform.position.y + delta) > _minY)
            {
                transform.Translate(0, delta, 0);
            }
        }
        else
        {
            delta = step;
            if ((transform.position.y + delta) < _maxY)
            {
                transform.Translate(0, delta, 0);
            }
        }
    }

    public void SetTarget(Transform target)
    {
        _target = target;
    }

    /// <summary>
    /// Borders keep the camera's view inside _top and _bottom, measured from the viewport top edge
    /// at depth 10 above the camera; call it again after the screen or those markers change.
    /// </summary>
    public void RecalculateVerticalBorders()
    {
        // For a view centred on the camera this is the distance from the camera to the top edge;
        // an offset of 5 with the top marker at 20 gives _maxY 15.
        float viewportOffsetY = _camera.ViewportToWorldPoint(new Vector3(0f, 1f, 10f)).y - _camera.transform.position.y;

        _maxY = _top.position.y - viewportOffsetY;
        _minY = _bottom.position.y + viewportOffsetY;
    }
}
