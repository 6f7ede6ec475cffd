/*
 * Controls the player's group of cells through a state machine in Update. It hooks into the Herd
 * component and, once the herd is ready, collects the child cells, sets their masses and wires
 * their events. It then sleeps until Go is called and wakes every cell. Split, death and herding
 * events keep the cell list and the view tracker's target in step, while Push and Stop steer the
 * herd's root or, with no herd, every cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
    private enum STATE
    {
        LIMBO,
        INITIALIZING,
        SLEEPING,
        IDLE,
    }

    /// <summary>
    /// A class to store a split event for a faked network cell.
    /// </summary>
    private class SplitEvent
    {
        public Vector3 Pos;
        public float Mass;

        public SplitEvent(Vector3 pos, float mass)
        {
            Pos = pos;
            Mass = mass;
        }
    }

    /// <summary>
    /// All child cells.
    /// </summary>
    [SerializeField]
    private List<Cell> _cells = new List<Cell>();

	private Herd _herd;

    [SerializeField]
    private KeepTargetInView _tracker;


    /// <summary>
    /// The type of cell the player should use.
    /// </summary>
    public static MainMenu.CELL_TYPE CellType;
    /// <summary>
    /// The type of shape the player should use.
    /// </summary>
    public static CellShapeList.SHAPE Shape = CellShapeList.SHAPE.ZOMBIE_1_1;
	/// <summary>
	/// The largest mass cell.
	/// </summary>
	public Cell LargestMassCell;


    /// <summary>
    /// The state.
    /// </summary>
    private STATE _state;

 	/// <summary>
 	/// Read once from GameSettings during initialization and applied to every attached cell,
 	/// including cells added later.
 	/// </summary>
 	private float _targetMass;

    /// <summary>
    /// Every attached cell gets this group, and OnCellGrow ignores growth reported with the same
    /// group.
    /// </summary>
    private int _cellGroup = Ixrito.CellEngine.SETTINGS.PLAYER_GROUP;

	bool _resetPos;
	Vector3 _newPos;

	public System.Action<float> OnGrow;
	public System.Action OnSplit;
	public System.Action OnDie;

    /// <summary>
    /// Set by Go and consumed once in the SLEEPING state, so a Go call made during initialization
    /// waits until SLEEPING is reached.
    /// </summary>
    private bool _go;

    public void Go()
    {
        _go = true;
	}


	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () 
    {

    }
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () 
    {
        switch (_state)
        {
            case STATE.LIMBO:
                // Subscribes once to the herd's depth and size changes; the INITIALIZING state
                // that follows calls into the herd.
                _herd = GetComponent<Herd>();
				if (_herd != null) 
				{
					_herd.OnDepthChange += OnDepthChange;
					_herd.OnSizeChange += OnHerdSizeChanged;
				}
                _state = STATE.INITIALIZING;
                break;
            case STATE.INITIALIZING:
                if (_herd.IsReady())
                {
                    _targetMass = GameSettings.TargetMass.Get();
					GetCells();
                    // The first gathered cell gets the start mass; AttachCells below also applies
                    // the target mass to every cell.
                    _cells[0].SetTargetMass(_targetMass);
                    _cells[0].SetMass(GameSettings.StartMass.Get());
				    AttachCells();
                    _state = STATE.SLEEPING;
                }
                break;
            case STATE.SLEEPING:
                if (_go)
                {
                    _go = false;
                    for (int i = 0; i < _cells.Count; i++)
                    {
                        _cells[i].WakeUp();
                    }
					if (_tracker != null) 
					{
						_tracker.RecalculateVerticalBorders();
						if (LargestCell() != null)
						_tracker.SetTarget( LargestMassCell.transform);
					}
                    _state = STATE.IDLE;
                }
                break;
            case STATE.IDLE:
				// Moves the largest cell to the position SetPos stored earlier, once per request.
				if(_resetPos)
				{
					_resetPos = false;
					LargestMassCell.transform.position = _newPos;
				}
                break;
        }
    }

	public void ChangeFormation(Herd.FORMATION newFormation)
	{
		_herd.ChangeFormation(newFormation);
	}

    /// <summary>
    /// Retargets the tracker and shifts its horizontal target by 0.7 for each depth level beyond 2:
    /// depth 4 gives TargetX 1.4, while any depth up to 2 gives 0.
    /// </summary>
    private void OnDepthChange(int depth)
    {
        if (_cells.Count > 0 && LargestCell() != null)
        {
            _tracker.SetTarget(LargestMassCell.transform);
		}
        if (depth > 2)
        {
            _tracker.TargetX = (depth-2)  * 0.7f;
        }
        else
        {
            _tracker.TargetX = 0;
        }
    }

	private void GetCells()
	{
		// Replaces the list, including any cells set in the inspector, with the active Cell
		// components on this object and its children.
		Cell[] cells = GetComponentsInChildren<Cell>();
		_cells = new List<Cell>(cells);
	}

	private void AttachCells()
	{
		for (int i = 0; i < _cells.Count; i++) 
		{
			AttachCell(_cells[i]);
		}
	}

	/// <summary>
	/// Subscribes to the cell's events and sets its group, target mass, split prefab, shape and
	/// speeds; DetachCell undoes only the subscriptions. Calling this twice on one cell subscribes
	/// each handler twice.
	/// </summary>
	private void AttachCell(Cell cell)
	{
        cell.SetGroup(_cellGroup);
        cell.OnSplit += HandleSplit;
        cell.OnDie += HandleDie;
		cell.OnGrow += OnCellGrow;
		cell.SetTargetMass(_targetMass);
        // The cell spawned in split is the type of the player (i.e couple of zombies, more zombies ...)
        cell.SetSplitPrefab("Prefabs/PlayerCell");
		cell.SetShape();
		// FAST cells get twice the configured minimum and maximum speeds, and their drop uses the
		// rise settings. Other types use 1 for both bounds and keep only the mass settings.
		if (CellType == MainMenu.CELL_TYPE.FAST)
		{
            cell.SetRiseProperties(GameSettings.RiseSpeedMin.Get() * 2, GameSettings.RiseSpeedMax.Get() * 2, GameSettings.RiseSpeedMass.Get());
            cell.SetDropProperties(GameSettings.RiseSpeedMin.Get() * 2, GameSettings.RiseSpeedMax.Get() * 2, GameSettings.RiseSpeedMass.Get());
			cell.SetFallProperties(GameSettings.FallSpeedMin.Get() * 2, GameSettings.FallSpeedMax.Get() * 2, GameSettings.FallSpeedMass.Get());
		}
		else
		{
            cell.SetRiseProperties(1, 1, GameSettings.RiseSpeedMass.Get());
            cell.SetDropProperties(1, 1, GameSettings.RiseSpeedMass.Get());
            cell.SetFallProperties(1, 1, GameSettings.FallSpeedMass.Get());
		}
        cell.OnHerd += OnHerd;
    }

	private void DetachCell(Cell cell)
	{
        cell.OnSplit -= HandleSplit;
        cell.OnDie -= HandleDie;
        cell.OnGrow -= OnCellGrow;
        cell.OnHerd -= OnHerd;
    }

    private void HandleSplit(Cell newCell1, Cell newCell2)
    {
        // Both new cells are attached, placed under the player and added to the list before the
        // tracker is retargeted, so a search over the list includes them.
        AttachCell(newCell1);
        newCell1.transform.parent = transform;
        _cells.Add(newCell1);
        AttachCell(newCell2);
        newCell2.transform.parent = transform;
        _cells.Add(newCell2);

        if (_cells.Count > 0 && LargestCell() != null)
        {
            _tracker.SetTarget(LargestMassCell.transform);
		}

		if(OnSplit != null)
		{
			OnSplit();
		}
    }

	private void HandleDie(Cell cell)
	{
        // The herd is told first, then the cell leaves the list. When the last cell dies, IsDead
        // becomes true and the tracker keeps its old target.
        _herd.DeleteCell(cell);
        _cells.Remove(cell);

        if (_cells.Count > 0 && LargestCell() != null)
        {
            _tracker.SetTarget(LargestMassCell.transform);
        }

        if (OnDie != null)
        {
            OnDie();
        }
	}

    public bool IsDead()
    {
        return (_cells.Count == 0);
	}

	/// <summary>
	/// Push this part of the shroom.
	/// </summary>
	public void Push(bool up)
    {
        // With a herd, only its root zombie is pushed; without one, every listed cell is pushed in
        // the same direction.
        if (_herd != null)
        {
            if (_herd.Root != null && _herd.Root.Zombie != null)
            {
                if (up)
                {
                    _herd.Root.Zombie.PushUp();
                }
                else
                {
                    _herd.Root.Zombie.PushDown();
                }
            }
        }
        else
        {
            for (int i = 0; i < _cells.Count; i++)
            {
                if (up)
                {
                    _cells[i].PushUp();
                }
                else
                {
                    _cells[i].PushDown();
                }
            }
        }
	}


	/// <summary>
	/// Stop pushing this zombie.
	/// </summary>
	public void Stop()
	{
        if (_herd != null)
        {
            if (_herd.Root != null && _herd.Root.Zombie != null)
            {
                _herd.Root.Zombie.StopPushingUp();
                _herd.Root.Zombie.StopPushingDown();
            }
        }
        else
        {
            for (int i = 0; i < _cells.Count; i++)
            {
                _cells[i].StopPushingUp();
                _cells[i].StopPushingDown();
            }
        }
	}

    public void StopHerd(bool stop)
    {
        if (stop)
        {
            _herd.StandStill();
        }
        else
        {
            _herd.ResumeWalking();
        }
    }

    /// <summary>
    /// Returns the largest cell.
    /// </summary>
    /// <returns></returns>
    private Cell LargestCell()
    {
        // If the herd has a root, its zombie counts as largest whatever its mass. Otherwise the
        // heaviest listed cell wins, a tie keeps the first, and a cell of mass 0 or less is never
        // chosen, which leaves null.
        float max = 0;
        Cell largest = null;
        if (_herd != null && _herd.Root != null)
        {
            largest = _herd.Root.Zombie;
		}
		else
		{
        	for (int i = 0; i < _cells.Count; i++)
        	{
            	float mass = _cells[i].Mass;
            	if (mass > max)
            	{
                	max = mass;
                	largest = _cells[i];
            	}
        	}
		}
        LargestMassCell = largest;
        return largest;
    }

    /// <summary>
    /// Gets the mass of the largest cell.
    /// </summary>
    /// <returns>The largest mass.</returns>
    public float GetLargestMass()
    {
        // Unlike LargestCell, this always scans the list and ignores the herd root; an empty list
        // gives 0.
        float max = 0;
        for (int i = 0; i < _cells.Count; i++)
        {
            float mass = _cells[i].Mass;
            if (mass > max)
            {
                max = mass;
            }
        }
        return max;
    }

    /// <summary>
    /// Gets Speed of the largest cell
    /// </summary>
    /// <returns></returns>
    public float GetSpeed()
    {
        Cell cell = LargestCell();
        if (cell != null)
            return cell.RiseSpeed;
        else
            return 0;
    }

	public void OnCellGrow(float grow, int group)
	{
		// Only growth reported with a group other than the player's own raises OnGrow.
		if(OnGrow != null && group != _cellGroup)
		{
			OnGrow(grow);
		}
	}

    public void OnHerd(Cell other)
    {
        // Takes the shape from the first row of ReincarnationList.ReincarnatedShape, indexed by
        // the other cell's shape. It looks up the Herd on this object and its children rather than
        // using _herd.
        Cell newCell = GetComponentInChildren<Herd>().AddNode(ReincarnationList.ReincarnatedShape[0][(int)other.GetShape()]);
        if (newCell != null)
        {
            AttachCell(newCell);
            newCell.transform.parent = transform;
            _cells.Add(newCell);
            newCell.SetGravityMode(Ixrito.CellEngine.CellBase.GRAVITY_MODE.UP_DOWN_WARP);
            // The new cell is woken through WakeOnDone with the herded cell, not through WakeUp.
            newCell.WakeOnDone(other);
        }
    }

    public void OnHerdSizeChanged()
    {
        DestructableObject.SetHerdDamageMultiplier(_herd.Size);
    }

	public void SetPos (Vector3 pos)
	{
		// With no largest cell known yet, the position waits for the IDLE state in Update;
		// otherwise that cell moves at once.
		if(LargestMassCell == null)
		{
			_resetPos = true;
			_newPos = pos;
		}
		else
		{
			LargestMassCell.transform.position = pos;
		}
	}

    public int HerdSize()
    {
        return _herd.Size;
    }

	public void BurnAll()
	{
        for (int i = 0; i < _cells.Count; i++)
        {
            _cells[i].Burn();
        }
	}

    [ContextMenu("HerdPlus")]
    public void IncreaseHerd()
    {
        // Same steps as OnHerd, but with a fixed ZOMBIE_1_1 shape, the cached herd and an
        // immediate WakeUp.
        Cell newCell = _herd.AddNode(CellShapeList.SHAPE.ZOMBIE_1_1);
        if (newCell != null)
        {
            AttachCell(newCell);
            newCell.transform.parent = transform;
            _cells.Add(newCell);
            newCell.SetGravityMode(Ixrito.CellEngine.CellBase.GRAVITY_MODE.UP_DOWN_WARP);
            newCell.WakeUp();
        }
    }

    [ContextMenu("Berserker")]
    public void DoubleRootSize()
    {
        // Each call raises one cell to mass and health 200: the root first, then the first listed
        // cell whose mass is not 200. Once all are at 200, it does nothing.
        if (_herd.Root.Zombie.Mass != 200.0f)
        {
            _herd.Root.Zombie.SetMass(200.0f);
            _herd.Root.Zombie.Health = 200;
        }
        else
        {
            bool changed = false;
            for (int i = 0; !changed && i < _cells.Count; i++)
            {
                if (_cells[i].Mass != 200.0f)
                {
                    _cells[i].SetMass(200.0f);
                    _cells[i].Health = 200;
                    changed = true;
                }
            }
        }
    }

    [ContextMenu("Burn")]
    public void BurnNext()
    {
        // Likewise sets one more cell burning per call: the root first, then the first listed cell
        // not yet burning.
        if (!_herd.Root.Zombie.Burning)
        {
            _herd.Root.Zombie.Burn();
        }
        else
        {
            bool changed = false;
            for (int i = 0; !changed && i < _cells.Count; i++)
            {
                if (!_cells[i].Burning)
                {
                    _cells[i].Burn();
                    changed = true;
                }
            }
        }
    }
}
