/*
 * Runs one AI-controlled cell as a per-frame state machine. On the first Update it hooks its
 * Cell's split, death and mass events. It then waits until Go is called or the cell wakes on
 * start, settles its speed, and caches its animator, the BoxCollider under it and its attack mode.
 * While moving, each frame it translates along local x, updates its behaviour state and tries to
 * attack, until a death event sends it to a state that does nothing more. Physics callbacks only
 * raise flags that Update reads later, and split children inherit the parent's speed.
 */
using UnityEngine;
using Ixrito.Core;
using Ixrito.Animation;


public class CellAI : MonoBehaviour
{
    /// <summary>
    /// Selects the branches taken in Move and UpdateBehaviour; STATIONARY has no UpdateBehaviour
    /// branch, so it only drifts at the environment speed.
    /// </summary>
    public enum BEHAVIOUR { STATIONARY, STATIONARY_RUN_AWAY, BERSERKER, STOP_N_GO }
    /// <summary>
    /// RANDOM rolls a speed between min and max at wake and SET wakes at the minimum. MASS_DRIVEN
    /// leaves speed to OnMassChange, which runs only when the cell's mass changes.
    /// </summary>
    public enum SPEED_MODE { RANDOM, SET, MASS_DRIVEN }

    //ANIMATIONS FOR A3 ANIM SHEET
    //Animation 0: dead
    //Animation 1: walk, look down anim
    //Animation 2: shoot
    //Animation 3: escape
    //Animation 4: gulp air
    //Animation 5: swim
    //Animation 6: vanish
    //Animation 7: appear
    private enum STATE { LIMBO, IDLE, MOVING, SPLITTING, DYING }
    /// <summary>
    /// RUNNING_AWAY cancels attacks and switches the taunt; only UpdateBehaviour's
    /// STATIONARY_RUN_AWAY branch enters it.
    /// </summary>
    private enum BEHAVIOUR_STATE { STANDING_STILL, MOVING, RUNNING_AWAY }

    #region global properties
    [SerializeField]
    private Cell                _cell;

    /// <summary>
    /// Replaced at wake by GetComponentInChildren, which leaves it null if no SpriteAnimator is
    /// found on this object or its children.
    /// </summary>
    [SerializeField]
    private SpriteAnimator      _animator;
    /// <summary>
    /// Found under the animator at wake; Attack enables it only while the attack animation is
    /// current and disables it otherwise.
    /// </summary>
    private BoxCollider         _collider;

    private AttackMode          _attackMode;

    /// <summary>
    /// When set, every attack that starts in Attack, whatever the mode, also spawns a bomb at the
    /// cell's position.
    /// </summary>
    public bool                 HasBombs;
    private bool                _swimming;
    /// <summary>
    /// _swim is raised by collisions and _swimming latches after the first Swim call, so Swim runs
    /// at most once per cell.
    /// </summary>
    private bool                _swim;

    private STATE               _state;
    [SerializeField]
    private float               _speedX = 1.0f;
    /// <summary>
    /// Applied to the Cell on the first Update, before any event is hooked.
    /// </summary>
    private int                 _cellGroup = Ixrito.CellEngine.SETTINGS.HERD_GROUP;

    public CellShapeList.SHAPE_SET  ShapeSet;
    #endregion

    #region local properties
    private bool                _go;
    /// <summary>
    /// _go and _die are set by Go and the death event and consumed in Update, so the work they
    /// trigger happens inside the frame loop.
    /// </summary>
    private bool                _die;
    #endregion

    #region speed mode
    public SPEED_MODE           SpeedMode = SPEED_MODE.MASS_DRIVEN;
    private float               _minSpeed = 0.5f;
    private float               _maxSpeed = 2.0f;
    /// <summary>
    /// Static, so every CellAI shares it: it doubles run-away speed and lets any standing
    /// STATIONARY_RUN_AWAY cell flee without being in range.
    /// </summary>
    public static bool          EndOfLevel = false;
    #endregion

    #region behaviour
    private BEHAVIOUR           _behaviour = BEHAVIOUR.BERSERKER;  
    private BEHAVIOUR_STATE     _behaviourState = BEHAVIOUR_STATE.MOVING;  
    /// <summary>
    /// Attack and stop/go times are Time.timeSinceLevelLoad seconds; starting at 0 means the first
    /// attack fires on the first check after attacks are unblocked.
    /// </summary>
    private float               _timeToAttack;
    private float               _timeToStopAttacking;
    private bool                _attacking;
    /// <summary>
    /// Starts blocked; only a trigger on layer 26 in OnTriggerStay2D clears it, and nothing in this
    /// class blocks it again.
    /// </summary>
    private bool                _attackBlocked = true;
    private float               _attackFrequency = 5.0f;
    private float               _attackDuration = 1.0f;
    private float               _bulletInterval = 2.0f;
    /// <summary>
    /// These drive STOP_N_GO: with the defaults below each stop lasts a random 1 to 2 seconds and
    /// each run 1 to 5 seconds.
    /// </summary>
    private float               _timeToStop;
    private float               _timeToMove;
    private float               _stopTimeMin = 1.0f;
    private float               _stopTimeMax = 2.0f;
    private float               _moveTimeMin = 1.0f;
    private float               _moveTimeMax = 5.0f;
    /// <summary>
    /// Set by triggers on layers 11 or 12 and cleared when a standing STATIONARY_RUN_AWAY cell
    /// reads it.
    /// </summary>
    private bool                _inRange;
    /// <summary>
    /// Kept negative by SetRunAwaySpeed; Move adds it to the environment speed along local x after
    /// the cell has turned around.
    /// </summary>
    private float               _runAwaySpeed = -0.5f;
    #endregion

    #region setters
    /// <summary>
    /// Sword cells swing for duration seconds, then rest for frequency seconds; gun and NONE modes
    /// repeat every bulletInterval seconds.
    /// </summary>
    public void SetAttackRate(float frequency, float duration, float bulletInterval)
    {
        _attackFrequency = frequency;
        _attackDuration = duration;
        _bulletInterval = bulletInterval;
    }
    public void SetRunAwaySpeed(float speed)
    {
        // Forces the sign: SetRunAwaySpeed(3) and SetRunAwaySpeed(-3) both store -3.
        _runAwaySpeed = -Mathf.Abs(speed);
    }
    public void SetBehaviour(BEHAVIOUR behaviour)
    {
        _behaviour = behaviour;

        // Every behaviour starts STANDING_STILL, overriding the MOVING default. A BERSERKER
        // therefore holds still until attacks are unblocked. On a fresh STOP_N_GO cell _timeToMove
        // is still 0, so its opening stop ends on the first check.
        switch (_behaviour)
        {
            case BEHAVIOUR.BERSERKER:
                {
                    _behaviourState = BEHAVIOUR_STATE.STANDING_STILL;
                }
                break;
            case BEHAVIOUR.STATIONARY:
                {
                    _behaviourState = BEHAVIOUR_STATE.STANDING_STILL;
                }
                break;
            case BEHAVIOUR.STATIONARY_RUN_AWAY:
                {
                    _behaviourState = BEHAVIOUR_STATE.STANDING_STILL;
                }
                break;
            case BEHAVIOUR.STOP_N_GO:
                {
                    _behaviourState = BEHAVIOUR_STATE.STANDING_STILL;
                }
                break;
        }
    }
    #endregion


    //---------------------------------------------------------------------------
    private void Start()
    {
    }

    //---------------------------------------------------------------------------
    private void Update()
    {
        switch( _state )
        {
            case STATE.LIMBO:
            {
                // Runs once: LIMBO is left at the end of this frame and never re-entered, so the
                // handlers are added a single time, and children of a split are built from the
                // AICell prefab.
                _cell.SetGroup( _cellGroup );
                _cell.SetSplitPrefab( "Prefabs/AICell" );
                _cell.OnSplit += OnSplit;
                _cell.OnDie += OnDie;
                _cell.OnMassChange += OnMassChange;
                                                
                _state = STATE.IDLE;
            }
            break;
        
            case STATE.IDLE:
            {
                // WakeOnStart lets the cell wake without Go being called.
                if( _go || _cell.WakeOnStart )
                {
                    _go = false;

                    //Set speed
                    if (SpeedMode == SPEED_MODE.RANDOM)
                    {
                        // Example: with the defaults 0.5 and 2.0 any speed from 0.5 to 2.0 can
                        // come out; MASS_DRIVEN keeps whatever OnMassChange last set.
                        _speedX = Random.Range(_minSpeed, _maxSpeed);
                    }
                    else if (SpeedMode == SPEED_MODE.SET)
                    {
                        _speedX = _minSpeed;
                    }

                    _animator = GetComponentInChildren<SpriteAnimator>();

                    if (_animator != null)
                    { 
                        // Passing true includes inactive children, so a collider that starts
                        // disabled is still found.
                        _collider = _animator.GetComponentInChildren<BoxCollider>(true);

                        _animator.Play((int)SpriteAnimator.ANIMATION_STATE.INERT, false);
                    }

                    _attackMode = GetComponentInChildren<AttackMode>();                    

                    _state = STATE.MOVING;
                }
            }
            break;
           
            case STATE.MOVING:
            {
                if( !_swimming && _swim )
                {
                    _swim = false;
                    Swim();
                    _swimming = true;
                }

                // Death is checked before movement, so a dead cell does not move that frame, but
                // Attack still runs once more before DYING takes over.
                if( _die )
                {
                    _die = false;
                    // Awards one pirate score point at the cell's current position.
                    ScoreCatcher.AddPirateScore(1, transform.position);
                    _state = STATE.DYING;
                }
              
                else
                {
                    Move();
                    UpdateBehaviour();
                }

                Attack();
            }
            break;
                   
            case STATE.SPLITTING:
            break;
            
            // SPLITTING and DYING do nothing, so after death the cell stops moving, attacking and
            // changing behaviour.
            case STATE.DYING:
            break;
        }
    }

    //-------------------------------------------------------------------
    private void Attack()
    {
        // Records whether an attack began this frame, so a bomb drops at most once per attack
        // start.
        bool  fired = false;

        if (_attackMode != null && !_attackBlocked)
        {
            // Fleeing ends an active swing but leaves _timeToAttack unchanged, and no attack
            // starts while the state is RUNNING_AWAY.
            if (_behaviourState == BEHAVIOUR_STATE.RUNNING_AWAY)
            {
                if (_attacking)
                {
                    _attacking = false;
                }
            }
            else if (_attackMode.Mode == AttackMode.MODE.SWORD)
            {
                if (_attacking)
                {
                    // Sword cycle example: a swing starting at t=10 with duration 1 and frequency
                    // 5 ends at t=11, and the next swing starts at t=16, checked once per frame.
                    if (Time.timeSinceLevelLoad >= _timeToStopAttacking)
                    {
                        _timeToAttack = Time.timeSinceLevelLoad + _attackFrequency;
                        _attacking = false;
                    }
                }
                else
                {
                    if (Time.timeSinceLevelLoad >= _timeToAttack)
                    {
                        _timeToStopAttacking = Time.timeSinceLevelLoad + _attackDuration;
                        // The blade collider further down depends on this animation index.
                        if (_animator != null)
                        {
                            _animator.Play((int)SpriteAnimator.ANIMATION_STATE.ATTACK, true);
                        }
                        _attacking = true;
                        fired = true;
                        SoundManager.PlaySound(6);
                    }
                }
            }
            else if (_attackMode.Mode == AttackMode.MODE.GUN)
            {
                if (Time.timeSinceLevelLoad >= _timeToAttack)
                {
                    // Gun example: with interval 2, a shot at t=4 schedules the next at t=6; each
                    // shot spawns one bullet at the cell's position.
                    _timeToAttack = Time.timeSinceLevelLoad + _bulletInterval;
                    Instantiate(PirateList.BulletPrefab, transform.position, Quaternion.identity);
                    SoundManager.PlaySound(3);
                    fired = true;
                }
            }
            else if (_attackMode.Mode == AttackMode.MODE.NONE)
            {
                // NONE mode spawns nothing itself; it only plays the sound on the bullet interval,
                // which still counts as firing for bombs.
                if (Time.timeSinceLevelLoad >= _timeToAttack)
                {
                    _timeToAttack = Time.timeSinceLevelLoad + _bulletInterval;
                    SoundManager.PlaySound(6);
                    fired = true;
                }
            }

            if (HasBombs && fired)
            {
                Instantiate(PirateList.BombPrefab, transform.position, Quaternion.identity);
            }

            // Runs every frame while unblocked, so the collider follows the animation; _collider
            // is only set when _animator was found, so _animator is present here.
            if( _collider != null )
            {
                if( _animator.GetCurrentAnimationIndex() == (int)SpriteAnimator.ANIMATION_STATE.ATTACK )
                {
                    _collider.enabled = true;
                }
                else
                {
                    _collider.enabled = false;
                }
            }
        }
	}

    //-------------------------------------------------------------------
    private void Move()
    {
        // Regular taunts fire only once the cell's x is past -1.5; a fleeing cell uses the
        // run-away taunt at any position.
        if (_behaviourState != BEHAVIOUR_STATE.RUNNING_AWAY)
        {
            if (this.transform.position.x > -1.5f)
            {
                _cell.Taunt();
            }
        }
        else
        {
            _cell.RunawayTaunt();
        }

        if (_behaviour == BEHAVIOUR.BERSERKER)
        {
            if (_behaviourState == BEHAVIOUR_STATE.MOVING)
            {
                // Own speed adds to the shared EnvironmentSettings.Speed, and standing still means
                // drifting at the environment speed alone. Translate works in local space, so a
                // turned cell moves the other way in world space.
                transform.Translate((_speedX + EnvironmentSettings.Speed) * Time.deltaTime, 0, 0);
            }
            else
            {
                transform.Translate((EnvironmentSettings.Speed) * Time.deltaTime, 0, 0);
            }
        }

        else if (_behaviour == BEHAVIOUR.STATIONARY)
        {
            transform.Translate((EnvironmentSettings.Speed) * Time.deltaTime, 0, 0);
        }

        else if (_behaviour == BEHAVIOUR.STATIONARY_RUN_AWAY)
        {    
            switch (_behaviourState)
            { 
                case BEHAVIOUR_STATE.STANDING_STILL:
                    {
                        transform.Translate((EnvironmentSettings.Speed) * Time.deltaTime, 0, 0);
                    }
                    break;
                case BEHAVIOUR_STATE.RUNNING_AWAY:
                    {
                        // Example: the default -0.5 becomes -1.0 while EndOfLevel is set, then the
                        // environment speed is added before scaling by frame time.
                        transform.Translate(((_runAwaySpeed * (EndOfLevel ? 2.0f : 1.0f)) + EnvironmentSettings.Speed) * Time.deltaTime, 0, 0);
                    }
                    break;
            }
        }

        else if (_behaviour == BEHAVIOUR.STOP_N_GO)
        {
            switch (_behaviourState)
            { 
                case BEHAVIOUR_STATE.STANDING_STILL:
                    {
                        transform.Translate((EnvironmentSettings.Speed) * Time.deltaTime, 0, 0);
                    }
                    break;
                case BEHAVIOUR_STATE.MOVING:
                    {
                        transform.Translate((_speedX + EnvironmentSettings.Speed) * Time.deltaTime, 0, 0);
                    }
                    break;
            }
        }
    }

    //-------------------------------------------------------------------
    void OnTriggerStay2D( Collider2D other )
    {
        // Only flags are set here; Update acts on them on a later frame.
        int     layer = other.gameObject.layer;

        if (layer == 11 ||
            layer == 12)  
        {
            _inRange = true;
        }

        if (layer == 26)
        {
            _attackBlocked = false;
        }

    }

    //-------------------------------------------------------------------
    void OnCollisionStay2D( Collision2D other )
    {
        int     layer = other.gameObject.layer;

        // Only raises a request; Update calls Swim once the cell is in MOVING.
        if( layer == 23 )
        {
            _swim = true;
        }
    }

    //-------------------------------------------------------------------
    void Swim()
    {
        // Disables the first BoxCollider2D on this object or its children, then plays animation 5
        // if an animator was found.
        BoxCollider2D collider = GetComponentInChildren<BoxCollider2D>();

        if( collider != null )
        {
            collider.enabled = false;
        }

        if( _animator != null )
        {
            _animator.Play(5, false);
        }
    }

    //-------------------------------------------------------------------
    private void UpdateBehaviour()
    {
        // A BERSERKER switches to MOVING once attacks are unblocked and never switches back.
        if (_behaviour == BEHAVIOUR.BERSERKER)
        {
            if (!_attackBlocked)
            {
                _behaviourState = BEHAVIOUR_STATE.MOVING;
            }
        }

        else if (_behaviour == BEHAVIOUR.STOP_N_GO)
        {
            switch (_behaviourState)
            {
                case BEHAVIOUR_STATE.MOVING:
                    {
                        // Stop/go example: a run ending at t=8 starts a stop of 1 to 2 seconds;
                        // when that ends, a run of 1 to 5 seconds is timed from that moment.
                        if (Time.timeSinceLevelLoad >= _timeToStop)
                        {
                            _timeToMove = Time.timeSinceLevelLoad + Random.Range(_stopTimeMin, _stopTimeMax);
                            if (_animator != null)
                            {
                                _animator.Play((int)SpriteAnimator.ANIMATION_STATE.INERT, false);
                            }
                            _behaviourState = BEHAVIOUR_STATE.STANDING_STILL;
                        }
                    }
                    break;
                case BEHAVIOUR_STATE.RUNNING_AWAY:
                    {
                        //do nothing            
                    }
                    break;
                case BEHAVIOUR_STATE.STANDING_STILL:
                    {
                        if (Time.timeSinceLevelLoad >= _timeToMove)
                        {
                            _timeToStop = Time.timeSinceLevelLoad + Random.Range(_moveTimeMin, _moveTimeMax);
                            if (_animator != null)
                            {
                                _animator.Play((int)SpriteAnimator.ANIMATION_STATE.ALIVE, false);
                            }
                            _behaviourState = BEHAVIOUR_STATE.MOVING;
                        }
                    }
                    break;
            }
        }

        else if (_behaviour == BEHAVIOUR.STATIONARY_RUN_AWAY)
        {
            switch (_behaviourState)
            {
                case BEHAVIOUR_STATE.STANDING_STILL:
                    {
                        // _inRange is cleared here whether or not the cell then flees.
                        if (_inRange || EndOfLevel)
                        {
                            _inRange = false;

                            // Only cells without a sword mode flee: gun, NONE, or no AttackMode at
                            // all.
                            if (_attackMode == null || (_attackMode.Mode == AttackMode.MODE.GUN || _attackMode.Mode == AttackMode.MODE.NONE))
                            {
                                // Turns 180 degrees about y, flipping the local x axis that Move
                                // translates along.
                                transform.Rotate(new Vector3(0, 180, 0));

                                if (_animator != null)
                                {
                                    _animator.Play((int)SpriteAnimator.ANIMATION_STATE.ALIVE);
                                }
                                _behaviourState = BEHAVIOUR_STATE.RUNNING_AWAY;
                            }
                        }
                    }
                    break;
                case BEHAVIOUR_STATE.RUNNING_AWAY:
                    {
                        //do nothing            
                    }
                    break;
            }
        }
    }

    //-------------------------------------------------------------------
    public void Go()
    {
        // Takes effect only while in IDLE, on the next Update.
        _go = true;
    }

    #region split and die
    //-------------------------------------------------------------------
    private void OnSplit( Cell newCell1, Cell newCell2 )
    {
        // Called by the Cell's split event with both halves, and each half is set up the same way.
        InitSplitCell( newCell1 );
        InitSplitCell( newCell2 ); 
    }

    //-------------------------------------------------------------------
    private void InitSplitCell( Cell splitCell )
    {
        // Relies on the split prefab carrying a CellAI; each child takes the parent's current
        // speed.
        CellAI  ai = splitCell.GetComponent<CellAI>();

        //Set speed for split cells
        if (SpeedMode == SPEED_MODE.RANDOM)
        {
            // A RANDOM parent makes SET children, so they keep the parent's rolled speed instead
            // of rolling a new one at wake.
            ai.SpeedMode = SPEED_MODE.SET;
        }
        else
        {
            ai.SpeedMode = SpeedMode;
        }

        ai._speedX = _speedX;
        // SET wakes at its minimum speed, so a SET child takes the parent's pace as that.
        if (ai.SpeedMode == SPEED_MODE.SET)
        {
            ai._minSpeed = _speedX;
        }
        // The child runs its own LIMBO frame first, then wakes on its first IDLE frame.
        ai.Go();
    }

    //-------------------------------------------------------------------
    private void OnDie( Cell cell )
    {
        // Only flags death; scoring and the state change happen in Update.
        _die = true;
    }
    #endregion

    #region change shape
    //-------------------------------------------------------------------
    public void SetShape( CellShapeList.SHAPE shape )
    {
        _cell.SetShape( shape );
    }
    //-------------------------------------------------------------------
    public void SetShape( CellShapeList.SHAPE shape, int skin )
    {
        _cell.SetShape( shape, skin );
    }

    //-------------------------------------------------------------------
    public void SetRandomShape( CellShapeList.SHAPE_SET shapeSet )
    {
        // Always uses skin 0.
        _cell.SetRandomShape( shapeSet, 0 );
    }
    //-------------------------------------------------------------------
    public void SetShapeSet( CellShapeList.SHAPE_SET set )
    {
        _cell.SetShapeSet( set );
    }
    #endregion

    #region mass
    //-------------------------------------------------------------------
    public void OnMassChange( Cell cell )
    {
        if( SpeedMode == SPEED_MODE.MASS_DRIVEN )
        {
            float factor = _maxSpeed - _minSpeed;
            // Speed falls from the maximum by sqrt(mass)/100 of the span. Example with 0.5 and
            // 2.0: mass 100 gives 2.0 - 0.1*1.5 = 1.85, mass 10000 gives 0.5, and larger masses go
            // below the minimum. Mass is read from _cell, not from the argument.
            _speedX = _maxSpeed - (((Mathf.Sqrt( _cell.Mass )) * 0.1f) / 10) * factor;
        }
    }
    //-------------------------------------------------------------------
    public void SetSpeedMode( SPEED_MODE mode, float minSpeed, float maxSpeed )
    {
        SpeedMode = mode;
        _minSpeed = minSpeed;
        _maxSpeed = maxSpeed;

        // SET applies at once; RANDOM and MASS_DRIVEN keep the current speed until wake or the
        // next mass change.
        if( mode == SPEED_MODE.SET )
        {
            _speedX = minSpeed;
        }
    }
    #endregion

    #region shield
    public void DestroyShield()
    {
        _cell.DestroyShield();
    }
    #endregion
}
