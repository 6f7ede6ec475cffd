/*
 * Drives an animal sprite through a per-frame state machine. It waits in LIMBO until a child
 * SpriteAnimator exists, then subscribes to the cell's death event and the animator's completion
 * event. After that it alternates between drifting at the environment speed while idle and short
 * moves in a flipped direction, each timed by a random delay. The event handlers only set flags,
 * and Update turns those flags into state changes: death plays the dying animation, then destroys
 * the object.
 */
using UnityEngine;
using Ixrito.Animation;

public class AnimalAI : MonoBehaviour {
    private enum STATE { LIMBO, IDLE, MOVING, DYING, DEAD };
    private enum DIRECTION { LEFT, RIGHT };
    private SpriteAnimator _animator;
    private DIRECTION _direction = DIRECTION.RIGHT;
    /// <summary>
    /// Starts at LIMBO, the enum default, so early frames keep polling for the animator before any
    /// other state runs.
    /// </summary>
    private STATE _state;

    [SerializeField] private Cell _cell;
    [SerializeField] private Taunt _taunt;

    private float _speed = 0.5f;
    private float _timeToMove;
    private float _timeToStopMoving;

    private bool _die;
    private bool _dead;

    void Update()
    {
        switch (_state) {
            case STATE.LIMBO:
                _animator = GetComponentInChildren<SpriteAnimator>();
                if (_animator != null) {
                    // These subscriptions run once, since the state leaves LIMBO in this same
                    // branch.
                    _cell.OnDie += OnDie;
                    _animator.OnDone += OnAnimationDone;
                    _animator.Play(0, false);
                    // The first move starts 0 to 2 seconds after setup.
                    _timeToMove = Time.timeSinceLevelLoad + Random.Range(0.0f, 2.0f);
                    if (_cell.GetShape() == CellShapeList.SHAPE.CHICKEN) {
                        _taunt.SetMode(Taunt.MODE.CHICKEN);
                    }
                    _state = STATE.IDLE;
                }
                break;

            case STATE.IDLE:
                if (_die) {
                    _die = false;
                    _animator.Play(2, false);
                    _state = STATE.DYING;
                }
                else {
                    transform.Translate((EnvironmentSettings.Speed) * Time.deltaTime, 0.0f, 0.0f);
                    if (Time.timeSinceLevelLoad >= _timeToMove) {
                        if (_direction == DIRECTION.LEFT) _direction = DIRECTION.RIGHT;
                        else _direction = DIRECTION.LEFT;
                        // Rotating the animator's object 180 degrees about world Y mirrors the
                        // sprite to face the new direction.
                        _animator.gameObject.transform.Rotate(0.0f, 180.0f, 0.0f, Space.World);
                        _animator.Play(1, false);

                        _timeToStopMoving = Time.timeSinceLevelLoad + Random.Range(1.0f, 2.0f);
                        _state = STATE.MOVING;
                    }
                }
                break;

            case STATE.MOVING:
                if (_die) {
                    _die = false;
                    _animator.Play(2, false);
                    _state = STATE.DYING;
                }
                else {
                    // Own speed is added to the drift: with drift 1 and _speed 0.5, LEFT moves at
                    // 1.5 and RIGHT at 0.5 units per second.
                    transform.Translate((EnvironmentSettings.Speed + (_direction == DIRECTION.LEFT? _speed : -_speed)) * Time.deltaTime, 0.0f, 0.0f);
                    if (Time.timeSinceLevelLoad >= _timeToStopMoving) {
                        _animator.Play(0, false);
                        _timeToMove = Time.timeSinceLevelLoad + Random.Range(0.0f, 5.0f);
                        _state = STATE.IDLE;
                    }
                }
                break;

            case STATE.DYING:
                if (_dead) {
                    _dead = false;
                    // The object is removed five seconds later, and DEAD then does nothing.
                    Destroy(gameObject, 5.0f);
                    _state = STATE.DEAD;
                }
                break;

            case STATE.DEAD:
                break;
        }
    }

    private void OnDie(Cell cell) {
        _die = true;
    }

    private void OnAnimationDone(ANIMATION_ID animation, int animationIndex) {
        // Only these two death animations set _dead, and other completions are ignored.
        if (animation == ANIMATION_ID.CHICKEN_DIE || animation == ANIMATION_ID.PIG_DIE) {
            _dead = true;
        }
    }
}
