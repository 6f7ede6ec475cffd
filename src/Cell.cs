/*
 * Runs a game cell as a per-frame state machine in Update: the first frame (LIMBO) finds
 * components and subscribes to shape contact events, INERT waits to be woken, ACTIVE resolves
 * damage, death, splitting, attacks, cell contacts and queued growth, SPLITTING pushes two spawned
 * halves apart, DYING drifts until DoneDying is called, and DEAD destroys the object. Collision
 * callbacks and most public methods only set flags such as _die, _split, _destroy or the hit
 * flags, which the ACTIVE branch consumes on a later frame, one action per frame in priority
 * order. Every mass change goes through IncreaseMass, which clamps the mass, rescales the
 * transform, sets drag and colour and raises OnMassChange. A cell given WakeOnDone waits for
 * another cell's death animation, snoozes, jumps to that cell's position and then releases it to
 * DEAD.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Ixrito.CellEngine;
using Ixrito.Core;
using Ixrito.Animation;

public class Cell : CellBase
{
    /// <summary>
    /// Found again in ResetShape among the shape's children, so it stays null until a shape is set
    /// and every use checks for null.
    /// </summary>
    SpriteAnimator _spriteAnimator;
    /// <summary>
    /// Set by OnDieAnimationDone; another cell that called WakeOnDone with this cell polls it from
    /// its INERT state.
    /// </summary>
    [UnityEngine.HideInInspector] public bool DieAnmationDone = false;
    /// <summary>
    /// Remembers which object last supplied _enteringCell, so that repeated contacts from the same
    /// object keep the existing entering cell.
    /// </summary>
    GameObject _lastCollision;

    /// <summary>
    /// Queued by Grow and consumed first-in first-out, one event per ACTIVE frame with nothing else
    /// pending, by HandleGrowEvents.
    /// </summary>
    private class GrowEvent
    {
        public float Amount;
        public int Group;
        public GrowEvent(float amount, int group)
        {
            Group = group;
            Amount = amount;
        }
    }

    public bool SetShapeOnWake = true;
    [SerializeField] TextMesh _percentageText;
    [SerializeField] TextMesh _percentageTextShadow;
    public Herd HerdContainer;
    [SerializeField] protected CellShapeList.FUNCTION _function;
    [SerializeField] protected CellShapeList.SHAPE _shape;
    [SerializeField] protected CellShapeList.SHAPE_SET _shapeSet = CellShapeList.SHAPE_SET.VIRUS;
    [SerializeField] protected bool _randomShape = false;
    CellShape _cellShape;
    [SerializeField] protected int _skin = 0;

    /// <summary>
    /// A cell starts in LIMBO, the default value; SNOOZING returns to INERT, and DESTROYED is
    /// terminal once Destroy has been requested.
    /// </summary>
    enum STATE
    {
        LIMBO,
        INERT,
        ACTIVE,
        SPLITTING,
        DYING,
        DEAD,
        SNOOZING,
        DESTROYED
    }

    [SerializeField] CellColor _color;
    [SerializeField] Taunt _taunt;
    [SerializeField] Taunt _runawayTaunt;

    [SerializeField] HerdInstinct _herdInstinct;
    [SerializeField] AttackDrive _attackDrive;

    /// <summary>
    /// With the default damage values of 100, a single counted hit takes Health from 100 to 0 and
    /// kills the cell.
    /// </summary>
    public int Health = 100;  
    int _clawDamage = 100;
    int _swordDamage = 100;
    int _projectileDamage = 100;


    /// <summary>
    /// Denominator of the percentage text: a mass of 250 against 1000 reads "25.00%".
    /// </summary>
    float _targetMass = 1000f;

    /// <summary>
    /// Bounds for the uniform scale sqrt(mass) * 0.1 computed in IncreaseMass.
    /// </summary>
    float _minSizeScale = 0.1f;
    float _maxSizeScale = 10f;

    [SerializeField] GameObject _shieldContainer;
    Rigidbody2D _shield;

    public bool Eaten = false;

    /// <summary>
    /// Set by Die, Burned and the spike trigger; the ACTIVE branch clears it after acting, and
    /// invincibility clears it without acting.
    /// </summary>
    bool _die = false;
    bool _doneDying = false;

    /// <summary>
    /// Created only in the LIMBO step, so Grow calls made before the first Update are discarded.
    /// </summary>
    List<GrowEvent> _grow;
    bool _split;
    bool _destroy;
    /// <summary>
    /// Deferred requests from SetMass and SetShape(), carried out on the next ACTIVE frame.
    /// </summary>
    bool _refreshMass = false;
    bool _resetShape = false;

    /// <summary>
    /// Drag is (mass - 1) * factor, so a mass of 1001 gives a drag of 1.0.
    /// </summary>
    float _massToDragFactor = 0.001f;

    /// <summary>
    /// Another EAT cell swallows this one only when its mass exceeds this mass times 1.5, for
    /// example 160 against 100.
    /// </summary>
    float _eatPercentage = 1.5f;
    float _splitSpeed = 0.75f;
    [SerializeField] private bool _scaleToMass = true;
    /// <summary>
    /// Overwritten in DoSplit from the current mass each time the cell splits.
    /// </summary>
    [SerializeField] float _splitDistance;
    [SerializeField] float _splitFactor = 1f;

    /// <summary>
    /// Resources path of the prefab that DoSplit instantiates twice; it is empty until
    /// SetSplitPrefab is called.
    /// </summary>
    private string _splitPrefab = string.Empty;
    private Cell[] _splitCell = new Cell[2];
    /// <summary>
    /// Set by OnCellEnter; the ACTIVE branch then runs CellEnter with _enteringCell.
    /// </summary>
    protected bool _cellEnter;
    protected Cell _enteringCell;
    Collider2D _collider;
    /// <summary>
    /// The pair set by WakeOnDone; _victimCell is the cell whose death animation this cell waits
    /// for before reviving in its place.
    /// </summary>
    bool _wakeOnDone = false;
    Cell _victimCell = null;
    STATE _cellState;
    /////////////////////#####################/////////

    public System.Action<Cell, Cell> OnSplit;
    public System.Action<Cell> OnDie;
    public System.Action<Cell> OnMassChange;
    public System.Action<float, int> OnGrow;
    public System.Action<Cell> OnHerd;

    /// <summary>
    /// Seconds spent in SNOOZING after the victim's death animation has finished.
    /// </summary>
    float _snoozeTime = 2.0f;
    float _timeToStopSnoozing = 0f;

    bool _hitBySword = false;
    bool _hitByProjectile = false;
    bool _hitByClaw = false;

    /// <summary>
    /// Player cells are invincible for _invincibleDuration seconds after activation; meanwhile the
    /// renderer is shown for 0.1 s and hidden for 0.2 s in turn.
    /// </summary>
    bool _invincible = false;
    float _invincibleDuration = 2f;
    float _timeToBeMortal = 0f;
    float _blinkOnTime = 0.1f;
    float _blinkOffTime = 0.2f;
    float _timeToToggleBlink = 0f;
    bool _singleAttack;
    bool _stopAttack;
    [SerializeField] Renderer _renderer;
    AttackMode _attackMode;

    [SerializeField] Flammable _ignitable;
    /// <summary>
    /// False when no Flammable is assigned.
    /// </summary>
    public bool Burning { get { return (_ignitable != null) ? _ignitable.IsOnFire() : false; } }

    public float Mass
    {
        get { return _mass; }
    }

    public float MaxMass
    {
        get { return _maxMass; }
    }

    #region Unity interface
    /// <summary>
    /// Setup is done in the LIMBO step of Update, not here, so fields such as _cellShape and _grow
    /// stay null until the first Update.
    /// </summary>
    protected void Start () 
	{	
        base.Start();

    }



    /// <summary>
    /// _cellShape is still null if the object is destroyed before its first Update, in which case
    /// there is nothing to unsubscribe.
    /// </summary>
    void OnDestroy()
    {
        if (_cellShape != null)
        {
            _cellShape.CellEnter -= OnCellEnter;
            _cellShape.CellStay -= OnCellStay;
        }
    }


    /// <summary>
    /// Called on the step from INERT to ACTIVE to turn collisions, the taunt and the alive
    /// animation back on.
    /// </summary>
    void WakeyWakey()
    {
        if (_collider != null)
        {
            _collider.enabled = true;
        }

        if (_taunt != null)
        {
            _taunt.gameObject.SetActive(true);
        }

        if (_spriteAnimator != null)
        {
            _spriteAnimator.Play((int)SpriteAnimator.ANIMATION_STATE.ALIVE);
        }

    }

    /// <summary>
    /// Swaps the normal taunt for the runaway taunt and speaks it at once.
    /// </summary>
    public void RunawayTaunt()
    {
        if (_runawayTaunt != null)
        {
            _runawayTaunt.gameObject.SetActive(true);
            _runawayTaunt.Speak();
        }

        if (_taunt != null)
        {
            _taunt.gameObject.SetActive(false);
        }
    }

    public void Taunt()
    {
        _taunt.Speak();
        }

    // Update is called once per frame
    void Update () 
	{
        // The base update runs before this state machine on every frame.
        base.Update();

        switch (_cellState)
        {
            case STATE.LIMBO:
                // The one-time setup runs on the first frame, then the cell moves to INERT; later
                // frames never come back here.
                _collider = GetComponent<Collider2D>();
                _cellShape = GetComponent<CellShape>();
                _splitFactor = GameSettings.SplitFactor.Get();

                _cellShape.CellEnter += OnCellEnter;
                _cellShape.CellStay += OnCellStay;

                if (SetShapeOnWake)
                {
                    ResetShape();
                }

                _grow = new List<GrowEvent>();

                if (_shieldContainer != null)
                {
                    _shield = _shieldContainer.GetComponentInChildren<Rigidbody2D>();
                }

                if (_ignitable != null)
                {
                    // Burning to completion routes through Burned, which sets _die for the ACTIVE
                    // branch.
                    _ignitable.OnBurned += Burned;
                }

                _cellState = STATE.INERT;
                break;
            case STATE.SNOOZING:
                // When the snooze ends, the cell moves onto the victim's position and wakes, and
                // the victim's DoneDying moves it from DYING to DEAD.
                if (Time.timeSinceLevelLoad >= _timeToStopSnoozing)
                {
                    transform.position = _victimCell.transform.position;
                    WakeUp();
                    _victimCell.DoneDying();
                    _victimCell = null;
                    _cellState = STATE.INERT;
                }
                break;
            case STATE.INERT: 
				// A cell waiting on a victim wakes only after the victim's death animation ends;
				// if no victim was given, it wakes at once.
				if (_wakeOnDone)
				{
					if (_victimCell != null) 
					{
						if (_victimCell.DieAnmationDone)
						{
							_wakeOnDone = false;

							_timeToStopSnoozing = Time.timeSinceLevelLoad + _snoozeTime;
							_cellState = STATE.SNOOZING;
						}
					} else {
						_wakeOnDone = false;
						WakeUp();
					}
				}
				else if (_awake)
				{
                    // Runs once per wake, because the state moves to ACTIVE straight after.
                    WakeyWakey();		

				    // Only player cells get the spawn invincibility and blinking.
				    if (Group == SETTINGS.PLAYER_GROUP)
				    {
				            _invincible = true;
				            InitBlink();
				            _timeToBeMortal = Time.timeSinceLevelLoad + _invincibleDuration;
				    }

                    _cellState = STATE.ACTIVE;
				}
				break;
            case STATE.ACTIVE:
                // Adding zero reapplies the clamp, scale, drag and colour for a mass set directly
                // by SetMass.
                if (_refreshMass)
                {
                    _refreshMass = false;
                    IncreaseMass(0);
                }

                if (_resetShape)
                {
                    _resetShape = false;
                    ResetShape();
                }

                // Until the timer runs out, pending death and hit flags are dropped every frame,
                // so spikes, burns and weapons have no effect; once it expires the renderer is
                // left on.
                if (_invincible)
                {

                    UpdateBlink();

                    if (Time.timeSinceLevelLoad >= _timeToBeMortal)
                    {
                        StopBlink();
                        _invincible = false;
                    } else {
                        _die = false;
                        _hitBySword = false;
                        _hitByProjectile = false;
                        _hitByClaw = false;
                    }

                }

                // While a shield rigidbody is present, weapon hits are dropped, but _die is left
                // untouched, so other causes of death still apply.
                if (_shield != null)
                {
                    _hitByClaw = false;
                    _hitBySword = false;
                    _hitByProjectile = false;
                }

                // Branches are in priority order and only one runs per frame, so growth is handled
                // only on frames with no hit, death, split, attack or contact pending.
                if (_hitByClaw)
			    {
			        _hitByClaw = false;

					// Arm hits damage only non-player cells, and only when the entering cell has
					// the HERD function; a food cell killed this way requests a power-up instead
					// of raising the attacker's OnHerd.
					if (_enteringCell != null && _enteringCell._function == CellShapeList.FUNCTION.HERD && Group != SETTINGS.PLAYER_GROUP)
                    {
                        Health -= _clawDamage;
					    SoundManager.PlaySound((int)SoundClipManager.SOUND.HIT_PLAYER);

                        if (Health <= 0)
                        {
                            Eaten = true;

							if (Group == SETTINGS.FOOD_GROUP)
							{
								PowerUpManager.RequestPowerUp(transform.position);
                                                        
							} else if (_enteringCell.OnHerd != null)
                            {
                                _enteringCell.OnHerd(this);
                            }

                            DoDie();
                            _cellState = STATE.DYING;
                        }

                    }
			    }
                else if (!_invincible && _hitBySword)
                {
                    // Unlike the claw branch, Eaten is set as soon as a HERD attacker hits a
                    // non-player cell, before Health is checked.
                    _hitBySword = false;

                    if (_enteringCell != null)
					{
						// When the attacker is not a HERD cell, damage applies only across groups,
						// and it is skipped for a player cell whose attack mode is SEEK.
						if (_enteringCell._function == CellShapeList.FUNCTION.HERD && Group != SETTINGS.PLAYER_GROUP)
	                    {
	                        Eaten = true;
	                        
					        SoundManager.PlaySound((int)SoundClipManager.SOUND.HIT_PLAYER);

	                        Health -= _swordDamage;

	                        if (Health <= 0)
	                        {

								if (Group == SETTINGS.FOOD_GROUP)
								{
									PowerUpManager.RequestPowerUp(transform.position);

								} else if (_enteringCell.OnHerd != null) 
	                            {
	                                _enteringCell.OnHerd(this);
	                            }
							
	                            DoDie();
	                            _cellState = STATE.DYING;
	                        }
	                    } else if (Group != _enteringCell.Group && (_attackMode == null || _attackMode.Mode != AttackMode.MODE.SEEK || Group != SETTINGS.PLAYER_GROUP))
	                    {
					        Health -= _swordDamage;

	                        if (Health <= 0)
	                        {
	                            DoDie();
	                            _cellState = STATE.DYING;
	                        }
	                    }
					}

                } else if (!_invincible && (_die || _hitBySword || _hitByProjectile))
                {
                    // A pending _die kills the cell without applying damage; otherwise projectile
                    // damage is subtracted, and the cell dies if Health reaches 0 or below.
                    if (!_die)
                    {
                        SoundManager.PlaySound((int)SoundClipManager.SOUND.HIT_PLAYER);
                        if (_hitBySword)
                        {
                            Health -= _swordDamage;
                        }

                        if (_hitByProjectile)
                        {
                            Health -= _projectileDamage;
                        }

                    }

                    if (_die || Health <= 0)
                    {
                        DoDie();
                        _cellState = STATE.DYING;
                    }

                    _die = false;
                    _hitBySword = false;
                    _hitByProjectile = false;
                }
                else if (_destroy)
                {
                    // A destroy request skips DYING and the death animation and goes straight to
                    // DEAD.
                    _destroy = false;
                    _cellState = STATE.DEAD;
                }
                else if (_split)
                {
                    // The collider is disabled before the halves spawn so that they do not collide
                    // with their parent; the shape is hidden and the parent becomes a carrier for
                    // the halves.
                    _split = false;
                    if (_collider != null)
                    {
                        _collider.enabled = false;
                    }
                    DoSplit();
                    HidePercentageText();
                    _cellShape.DisableShape(true);
					
                    _cellState = STATE.SPLITTING;
                }
                else if (_singleAttack)
                {
                    // A single attack plays the attack animation for one frame, and the next
                    // ACTIVE frame goes back to the alive animation.
                    _singleAttack = false;
                    _stopAttack = true;
                    SetAttackAnimation(true);
                }
                else if (_stopAttack)
                {
                    _stopAttack = false;
                    SetAttackAnimation(false);
                } else if (_cellEnter)
                {
                    _cellEnter = false;
                    CellEnter(_enteringCell);
                }

                else if (!_awake)
                {
                    // Falling asleep while ACTIVE returns the cell to INERT with collisions off
                    // until it is woken again.
                    _collider.enabled = false;
                    _cellState = STATE.INERT;
                } else {

                    HandleGrowEvents();
                }
                // Offset is rebuilt every ACTIVE frame from the herd instinct plus the attack
                // drive, or zero when neither is present.
                if (_herdInstinct != null)
                {
                    Offset = _herdInstinct.Offset;
                }
                else
                {
                    Offset.x = 0f;
                    Offset.y = 0f;
                }

                if (_attackDrive != null)
                {
                    Offset += _attackDrive.Offset;
                }
                break;
            case STATE.SPLITTING:

                // While the halves are still INERT they are parented to this cell, so they follow
                // it as they are pushed apart.
                if (_splitCell[0]._cellState == STATE.INERT)
                {
                    _splitCell[0].transform.parent = transform;
                    _splitCell[1].transform.parent = transform;
                }
				// Once the halves are far enough apart they are unparented, announced through
				// OnSplit, woken and given the parent's velocity, and the parent then dies.
				if (MoveSplitCells())
                {
                    _splitCell[0].transform.parent = null;
                    _splitCell[1].transform.parent = null;

                    if (OnSplit != null)
                    {
                        OnSplit(_splitCell[0], _splitCell[1]);
                    }

                    _splitCell[0].WakeUp();
                    _splitCell[1].WakeUp();

                    _splitCell[0]._body.velocity = _body.velocity;
                    _splitCell[1]._body.velocity = _body.velocity;

                    DoDie();
                    StopPushingUp();
                    StopPushingDown();
                    _cellState = STATE.DYING;
                }
				break;
            case STATE.DYING:
                // The dying cell drifts with the environment until DoneDying is called, either by
                // a reviving cell or from elsewhere.
                if (_doneDying)
                {
                    _doneDying = false;
                    _cellState = STATE.DEAD;
                } else {
                    StopPushingUp();
                    StopPushingDown();
                    MoveWithEnvironment();
                }

                Offset = Vector2.zero;
                break;
            case STATE.DEAD:
                // DESTROYED stops this branch from requesting Destroy again on frames that run
                // before the object is removed.
                Destroy(gameObject);
                _cellState = STATE.DESTROYED;
                break;
        }

        // Refreshed every frame in every state.
        SetPercentageText();
    }
            
    public bool IsActive()
    {
        return _cellState == STATE.ACTIVE;
    }

    

    /// <summary>
    /// Each call moves the two halves in opposite directions along their own up axes by _splitSpeed
    /// per second and reports true once the gap between them exceeds _splitDistance.
    /// </summary>
    bool MoveSplitCells()
    {
        bool split = false;

        _splitCell[0].transform.Translate(0f, _splitSpeed * Time.deltaTime, 0f);
        _splitCell[1].transform.Translate(0f, -_splitSpeed * Time.deltaTime, 0f);

        if (Vector3.Distance(_splitCell[0].transform.position, _splitCell[1].transform.position) > _splitDistance)
        {
            split = true;
        }

        return split;
    }

    void HidePercentageText()
    {
        if (_percentageText != null)
        {
            _percentageText.gameObject.SetActive(false);
            _percentageTextShadow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Expects the shadow text to be assigned whenever the main text is.
    /// </summary>
    void SetPercentageText()
    {
        if (_percentageText != null)
        {
            _percentageText.text = GetPercentageText();
            _percentageTextShadow.text = GetPercentageText();
        }
    }

    public string GetPercentageText()
    {
        // A mass of 500 against a target of 1000 gives "50.00%".
        return ((_mass / _targetMass) * 100).ToString("F2") + "%";
    }
    #endregion Unity interface

    #region Cell

    /// <summary>
    /// Queues the growth; it is applied later by HandleGrowEvents, and dropped if the cell has not
    /// yet run its LIMBO setup.
    /// </summary>
    public void Grow(float amount, int group)
    {
        if (_grow != null)
        {
            _grow.Add(new GrowEvent(amount, group));
        }
    }

    /// <summary>
    /// Only raises the flag; the ACTIVE branch performs the death unless the cell is invincible at
    /// that moment.
    /// </summary>
    public void Die()
    {
        _die = true;
    }

    /// <summary>
    /// Moves a DYING cell to DEAD on its next Update.
    /// </summary>
    public void DoneDying()
    {
        _doneDying = true;
    }
    #endregion Cell

    #region Actions
    /// <summary>
    /// Handles at most one queued event per call, so a burst of Grow calls is spread over that many
    /// ACTIVE frames.
    /// </summary>
    private void HandleGrowEvents()
    {
        if (_grow != null && _grow.Count > 0)
        {
            IncreaseMass(_grow[0].Amount);

            if (OnGrow != null)
            {
                OnGrow(_grow[0].Amount, _grow[0].Group);
            }
            _grow.RemoveAt(0);
        }
    }

    /// <summary>
    /// The scale is sqrt(mass) * 0.1, clamped: a mass of 400 gives 2.0, a mass of 10000 gives the
    /// maximum 10, and a mass of 0.5 gives 0.0707, which is raised to 0.1.
    /// </summary>
    private void IncreaseMass(float amount)
    {
        _mass += amount;

        // _minMass and _maxMass come from the base class; a negative amount can shrink the cell
        // down to the minimum.
        if (_mass < _minMass)
        {
            _mass = _minMass;
        } else if (_mass > _maxMass)
        {
            _mass = _maxMass;
        }

        if (_scaleToMass)
	    {
		    float sqrtScale = Mathf.Sqrt(_mass) * 0.1f;

		    if (sqrtScale > _maxSizeScale)
	    	{
	        	sqrtScale = _maxSizeScale;
	    	} else if (sqrtScale < _minSizeScale)
	    	{
	        	sqrtScale = _minSizeScale;
	    	}
	    	
		    transform.localScale = new Vector3(sqrtScale, sqrtScale, sqrtScale);
		}

        SetDrag(MassToDrag(_massToDragFactor));
        SetPercentageText();

        if (_color != null)
        {
            _color.SetColor(_mass);
        }

        if (OnMassChange != null)
        {
            OnMassChange(this);
        }

        SetSpeed();
    }

    private float MassToDrag(float dragFactor)
	{
        return (_mass - 1) * dragFactor;
	}

	#endregion Actions

    #region Collision

    /// <summary>
    /// Cells with the SPLIT or PAY function, and cells already eaten, never act here; the other
    /// cell must be alive and not eaten.
    /// </summary>
    private void CellEnter(Cell other)
    {
		if (other == null)
		{
			return;
		}
        if (!Eaten && _function != CellShapeList.FUNCTION.SPLIT && _function != CellShapeList.FUNCTION.PAY 
            && other._cellState != STATE.DEAD && other._cellState != STATE.DYING
            && !other.Eaten)
        {
            // Touching a SPLIT cell consumes it and splits this cell, except for herd cells whose
            // mass is at least HERD_LARGE_SIZE.
            if (other._function == CellShapeList.FUNCTION.SPLIT)
            {
                other.Eaten = true;
                other.Die();

                if (!(Group == SETTINGS.HERD_GROUP && _mass >= SETTINGS.HERD_LARGE_SIZE))
                {
                    Split();
                }
            } else if (other._function == CellShapeList.FUNCTION.PAY && Group == SETTINGS.PLAYER_GROUP)
            {
                MoneyBlocks.AddBlocks(1);
                other.Die();
            } else if (other._function == CellShapeList.FUNCTION.EAT && other._mass > _mass * _eatPercentage)
            {
                Eaten = true;
                Die();
                other.Grow(_mass / 2, Group);
                
            }
        }
    }

    private void MoveWithEnvironment()
    {
        transform.Translate(EnvironmentSettings.Speed * Time.deltaTime, 0, 0);
    }

    public void Split()
    {
        _split = true;
    }

    public void SetSplitPrefab(string prefabPath)
    {
        _splitPrefab = prefabPath;
    }

    /// <summary>
    /// Both halves come from _splitPrefab at this position; with a mass of 800 and a split factor
    /// of 1, the split distance is sqrt(400) * 0.04 = 0.8.
    /// </summary>
    private void DoSplit()
    {
        for (int i = 0; i < 2; i++)
        {
            Cell cell = (Instantiate(Resources.Load(_splitPrefab), transform.position, Quaternion.identity) as GameObject).GetComponent<Cell>();

            SplitCell(cell);

            _splitCell[i] = cell;
        }

        _splitDistance = Mathf.Sqrt(_mass / 2) * 0.04f * _splitFactor;

        if (Group == SETTINGS.PLAYER_GROUP)
        {
            SoundManager.PlaySound((int) SoundClipManager.SOUND.HIT_PLAYER);
        }
    }

    /// <summary>
    /// The halves copy shape, skin and physics settings and take half the mass; WakeOnStart is
    /// false so that they stay INERT until the SPLITTING step wakes them.
    /// </summary>
    private void SplitCell(Cell newCell)
    {
        newCell._randomShape = false;
        newCell._shapeSet = _shapeSet;
        newCell._shape = _shape;
        newCell._skin = _skin;
        newCell._pushUpForce = _pushUpForce;
        newCell._gravityMode = _gravityMode;
        newCell._massToDragFactor = _massToDragFactor;
        newCell._mass = _mass / 2;
        newCell.Group = Group;
        newCell.WakeOnStart = false;
    }

    /// <summary>
    /// Plays the inert animation before the base sleep.
    /// </summary>
    public void Sleep()
    {
        if (_spriteAnimator != null)
        {
            _spriteAnimator.Play((int)SpriteAnimator.ANIMATION_STATE.INERT);
        }
        
        base.Sleep();
    }
    /// <summary>
    /// Silences the taunts, disables behaviours and the collider, plays the die animation once
    /// while listening for its end, raises OnDie, and for PAY cells also plays the collect sound.
    /// </summary>
    private void DoDie()
    {
        Sleep();

        if (Group == SETTINGS.HERD_GROUP)
        {
            SoundManager.PlaySound((int)SoundClipManager.SOUND.DIE_HERD);
        } else if (Group == SETTINGS.PLAYER_GROUP)
        {
            SoundManager.PlaySound((int)SoundClipManager.SOUND.DIE_PLAYER);
        } else if (Group == SETTINGS.FOOD_GROUP)
        {
            SoundManager.PlaySound((int)SoundClipManager.SOUND.DIE_FOOD);
        }
        if (_taunt != null)
        {
            _taunt.gameObject.SetActive(false);
        }

        if (_runawayTaunt != null)
        {
            _runawayTaunt.gameObject.SetActive(false);
        }

        if (_herdInstinct != null)
        {
            _herdInstinct.enabled = false;
        }

        if (_attackDrive != null)
        {
            _attackDrive.enabled = false;
        }

        if (_collider != null)
        {
            _collider.enabled = false;
        }

        if (_spriteAnimator != null)
        {
            _spriteAnimator.OnDone += OnDieAnimationDone;
            _spriteAnimator.Play((int)SpriteAnimator.ANIMATION_STATE.DIE, false);
        }

        if (OnDie != null)
        {
            OnDie(this);
        }

        if (_function == CellShapeList.FUNCTION.PAY)
        {
            SoundManager.PlaySound((int)SoundClipManager.SOUND.COLLECT_BP);
        }
        
    }
    public void SetGroup(int group)
    {
        Group = group;
    }

    /// <summary>
    /// The new mass is clamped and applied to scale and drag only on the next ACTIVE frame.
    /// </summary>
    public void SetMass(float mass)
    {
        _mass = mass;
        _refreshMass = true;
    }

    /// <summary>
    /// Records the shape without requesting a reset, so it shows only at the next ResetShape.
    /// </summary>
    public void SetShape(CellShapeList.SHAPE shape)
    {
        _randomShape = false;
        _shape = shape;
    }

    public void SetShape()
    {
        _resetShape = true;
    }

    public void SetShape(CellShapeList.SHAPE shape, int skin)
    {
        _shape = shape;
        _skin = skin;
        _randomShape = false;
        _resetShape = true;
    }

    /// <summary>
    /// Rebuilds the visible shape, then refetches the renderer, animator and attack mode, because
    /// they live on the shape's children, which can change here.
    /// </summary>
    private void ResetShape()
    {
		CellShapeList.SHAPE newShape;
        if (_randomShape)
        {
			newShape = CellShapeList.GetRandomShape(_shapeSet, _function);
        } else
        {
			newShape = _shape;
        }

        _cellShape.PrefabString = CellShapeList.ShapePrefab(newShape);
        _cellShape.SetShape(_randomShape, _skin);

		// For a SKIN_CIRCLE shape with any skin other than 13, the colour component is dropped, so
		// IncreaseMass skips recolouring.
		if (_shape == CellShapeList.SHAPE.SKIN_CIRCLE && _skin != 13)
        {
            _color = null;
        } else
        {
            _color = _cellShape.GetComponentInChildren<CellColor>();
        }
        IncreaseMass(0);

        _renderer = GetComponentInChildren<Renderer>();
        if (_ignitable != null && _renderer != null)
        {
            _ignitable.Renderer = _cellShape.ShapeObject.GetComponentInChildren<SpriteRenderer>();
        }

        _spriteAnimator = GetComponentInChildren<SpriteAnimator>();
        _attackMode = GetComponentInChildren<AttackMode>();
    }

    #region Animations

    public void SetAttackAnimation(bool attack)
    {
        if (_spriteAnimator != null)
        {
            _spriteAnimator.Play((attack) ? (int)SpriteAnimator.ANIMATION_STATE.ATTACK : (int)SpriteAnimator.ANIMATION_STATE.ALIVE);
        }
    }
    #endregion Animations

    public void SetRandomShape(CellShapeList.SHAPE_SET shapeSet, int skin)
    {
		SetShape(CellShapeList.GetRandomShape(shapeSet, _function), skin);
    }

    public void SetDragToMassFactor(float factor)
	{
		_massToDragFactor = factor;	
	}

    public void SetTargetMass(float mass)
    {
        _targetMass = mass;
    }

    public void PushUp()
    {
        base.PushUp();
    }

    public void PushDown()
    {
        base.PushDown();
    }
    #endregion Collision

    #region Events

	/// <summary>
	/// A spike kills only an ACTIVE, mortal player cell; the destroy-agent layer removes any cell,
	/// and the destroy-group layer removes only herd cells.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
		if (other.gameObject.layer == SETTINGS.SPIKE_LAYER)
		{
			if (Group == SETTINGS.PLAYER_GROUP)
			{
				if (_cellState == STATE.ACTIVE && !_invincible)
				{
					_die = true;

                    EffectManager.RequestSpawn(EffectManager.EFFECT.DEATH, new Vector3(5.5f, transform.position.y, transform.position.z));

				}
			}
		} else if (other.gameObject.layer == SETTINGS.DESTROYAGENT_LAYER)
		{
			_destroy = true;
		} else if (other.gameObject.layer == SETTINGS.DESTROYGROUP_LAYER)
		{
			if (Group == SETTINGS.HERD_GROUP)
			{
				_destroy = true;
			}
		}
	}


	/// <summary>
	/// Runs on every stay contact, so weapon flags are raised again for each frame the contact
	/// lasts.
	/// </summary>
	void OnCellStay(GameObject other)
	{	
        HitBySomething(other);

        if (other.gameObject.layer == SETTINGS.PIRANHA_SPIT_LAYER && _ignitable != null)
        {
            _ignitable.Burn();
        }
	}

    public void Burn()
    {
        if (_ignitable != null)
        {
            _ignitable.Burn();
        }
    }
	
	/// <summary>
	/// Only contacts whose object has a Cell in its parents become cell-entry events.
	/// </summary>
	void OnCellEnter(GameObject other)
	{	
		HitBySomething(other);
		if (other.GetComponentInParent<Cell>() != null)
		{
			SetEnteringCell(other);
			_cellEnter = true;
		}
	}

    /// <summary>
    /// The WEAPON_CLAW layer raises the sword flag; shots hurt only player cells and are destroyed
    /// unless tagged as bombs; the bait arm marks herd or food cells as claw-hit, at most once
    /// until that flag is consumed.
    /// </summary>
    void HitBySomething(GameObject other)
    {
        if (other.layer == SETTINGS.WEAPON_CLAW_LAYER)
        {
            _hitBySword = true;
            SetEnteringCell(other);
        }
        else if (other.layer == SETTINGS.WEAPON_SHOT_LAYER && Group == SETTINGS.PLAYER_GROUP)
        {
            _hitByProjectile = true;

            if (!other.CompareTag(SETTINGS.BOMB_TAG))
            {
                Destroy(other.gameObject);
            }
        }
        else if (other.layer == SETTINGS.BAIT_SETAE_LAYER)
        {
            if (_attackDrive != null)
            {
                _attackDrive.StartAttack();
            }
        }
		else if (_hitByClaw == false && other.layer == SETTINGS.BAIT_ARM_LAYER)
		{
			if (Group == SETTINGS.HERD_GROUP || Group == SETTINGS.FOOD_GROUP)
			{
				_hitByClaw = true;
				SetEnteringCell(other);
			}
        }
    }

    /// <summary>
    /// Contacts without a parent Cell leave the last entering cell in place.
    /// </summary>
    private void SetEnteringCell(GameObject other)
    {
        if (_lastCollision == null || other != _lastCollision)
        {
            Cell cell = other.GetComponentInParent<Cell>();
            if (cell != null)
            {
                _lastCollision = other;
                _enteringCell = cell;
            }
        }
    }
    #endregion


	public void SetShapeSet(CellShapeList.SHAPE_SET set)
	{
        _shapeSet = set;
	}


    public void SetGravityMode(GRAVITY_MODE mode)
    {
        _gravityMode = mode;
    }

	/// <summary>
	/// Puts the INERT state on the path that waits for other's death animation.
	/// </summary>
	public void WakeOnDone(Cell other)
	{
		_wakeOnDone = true;
		_victimCell = other;
	}


    private void InitBlink()
    {
        _timeToToggleBlink = Time.timeSinceLevelLoad + _blinkOnTime;
    }
    /// <summary>
    /// Toggles the renderer whenever the current interval has passed: on for _blinkOnTime, off for
    /// _blinkOffTime.
    /// </summary>
    private void UpdateBlink()
	{
		if (_renderer != null)
        {
            if (_renderer.enabled)
            {
                if (Time.timeSinceLevelLoad > _timeToToggleBlink)
                {
                    _timeToToggleBlink = Time.timeSinceLevelLoad + _blinkOffTime;
                    _renderer.enabled = false;
                }
            } else 
            {
                if (Time.timeSinceLevelLoad > _timeToToggleBlink)
                {
                    _timeToToggleBlink = Time.timeSinceLevelLoad + _blinkOnTime;
                    _renderer.enabled = true;
                }                
            }
        }
    }

    /// <summary>
    /// Leaves the renderer enabled, so a cell never ends invincibility hidden.
    /// </summary>
    private void StopBlink()
    {
        if (_renderer != null)
        {
            _renderer.enabled = true;
        }
    }

	public CellShapeList.SHAPE GetShape()
	{
		return _shape;
	}

	/// <summary>
	/// _shield is not cleared here, but Unity's null comparison treats the destroyed rigidbody as
	/// null once destruction completes, so the ACTIVE branch stops dropping hits.
	/// </summary>
	public void DestroyShield()
	{
		Destroy(_shieldContainer);
		_shieldContainer = null;
	}

    private void Burned()
    {
        _die = true;
    }

    /// <summary>
    /// Unsubscribes after the first completion it is told about, whether or not that completion was
    /// the die animation.
    /// </summary>
    private void OnDieAnimationDone(ANIMATION_ID animation, int animationIndex)
    {
        if (animationIndex == (int)SpriteAnimator.ANIMATION_STATE.DIE)
        {
            DieAnmationDone = true;
        }
        _spriteAnimator.OnDone -= OnDieAnimationDone;
    }
}
