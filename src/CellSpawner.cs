/*
 * Spawns AI cells, money boxes and splitters at x = -6 on a fixed interval once Go is called.
 * Start reads speed limits, builds seven weighted mass bands and pre-rolls random numbers; the
 * first Update reads the spawn-rate settings. After Go, each interval spawns a batch. Each spawn
 * picks money, splitter or cell, gives regular cells a mass relative to the player or from the
 * bands, and configures speed and shape set through CellAI. Spawned cells are tracked, and
 * inactive ones are destroyed one per frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixrito.Core;

public class CellSpawner : MonoBehaviour
{
    private enum STATE { LIMBO, IDLE, SPAWNING }
    private enum SPAWN_MODE { ADAPTIVE, CONSTANT }


    /// <summary>
    /// Read only in ADAPTIVE mode, where spawn masses scale with its largest mass.
    /// </summary>
    public Player               PlayerCell;

    private SpawnGroup[]        _spawnGroup;
    /// <summary>
    /// Shared rolls for GetSpawnGroup, read in order and reused after the last one.
    /// </summary>
    private float[]             _spawnGroupRandom;
    private int                 _spawnGroupRandomIndex;

    [SerializeField]
    private CellAI.SPEED_MODE   _speedMode;

    private float               _timeToSpawn;
    /// <summary>
    /// _spawnInterval and _cellsPerInterval are replaced from GameSettings on the first Update.
    /// </summary>
    private float               _spawnInterval = 0.1f;
    private int                 _cellsPerInterval = 1;

    // these are to speed up spawn by pre-generating random numbers
    private float               _percentageOfSplitters = 0.1f;
    /// <summary>
    /// Each random source is read through its Value, a number in the 0 to 1 range once Init has
    /// run.
    /// </summary>
    private MyRandom            _splitterOrEaterRandom = new MyRandom();
    private MyRandom            _posRandom = new MyRandom();

    [SerializeField]
    private SPAWN_MODE          _spawnMode = SPAWN_MODE.CONSTANT;

    //for adaptive mode
    private float               _percentageLargerThanPlayer = 0.1f;
    /// <summary>
    /// ADAPTIVE factors: with a largest player mass of 200, larger cells get 220 to 2000 and
    /// smaller ones 20 to 50.
    /// </summary>
    private float               _largerMinSizeFactor = 1.1f;
    private float               _largerMaxSizeFactor = 10.0f;
    private float               _smallerMinSizeFactor = 0.1f;
    private float               _smallerMaxSizeFactor = 0.25f;
  
    //for Normal mode
    [SerializeField]
    private CellShapeList.SHAPE_SET _set;

    private STATE               _state;
    private bool                _go;
    private float               _minSpeed = 0.5f;
    private float               _maxSpeed = 2.0f;
    private List<CellAI>        _cells = new List<CellAI>();
    //---------------------------------------------------------------------------
    private void Start()
    {
        _minSpeed = GameSettings.MinSpeed.Get();
        _maxSpeed = GameSettings.MaxSpeed.Get();

        // Seeds Unity's generator from the tick count before anything is pre-rolled; the unchecked
        // long-to-int cast keeps only the low 32 bits.
        UnityEngine.Random.seed = (int)System.DateTime.UtcNow.Ticks;

        // Seven bands with fixed mass ranges and weights from settings. GetSpawnGroup sums the
        // weights in order, so a roll above their total falls back to the first band.
        _spawnGroup = new SpawnGroup[]  {   new SpawnGroup( GameSettings.SpawnGroup1.Get(), 1.0f, 25.0f ),
                                            new SpawnGroup( GameSettings.SpawnGroup2.Get(), 26.0f, 100.0f ),
                                            new SpawnGroup( GameSettings.SpawnGroup3.Get(), 101.0f, 200.0f ), 
                                            new SpawnGroup( GameSettings.SpawnGroup4.Get(), 201.0f, 500.0f ),
                                            new SpawnGroup( GameSettings.SpawnGroup5.Get(), 501.0f, 1000.0f ),
                                            new SpawnGroup( GameSettings.SpawnGroup6.Get(), 1001.0f, 5000.0f ),
                                            new SpawnGroup( GameSettings.SpawnGroup7.Get(), 5001.0f, 10000.0f )    
                                        };

        // pre-generate 250 random numbers to refer to
        _spawnGroupRandom = new float[250];
        for( int i = 0; i < _spawnGroupRandom.Length; i++ )
        {
            _spawnGroupRandom[i] = Random.Range( 0.0f, 1.0f );
        }
        _spawnGroupRandomIndex = 0;

        _splitterOrEaterRandom.Init();
        _posRandom.Init();
    }

    //---------------------------------------------------------------------------
    private void Update()
    {
        switch( _state )
        {
            case STATE.LIMBO:
            {
                _percentageOfSplitters = GameSettings.PercentageOfSplitters.Get();
                _spawnInterval = GameSettings.SpawnInterval.Get();
                // The float setting is truncated, so 2.7 cells per interval spawns 2.
                _cellsPerInterval = (int)GameSettings.CellsPerInterval.Get();

                _state = STATE.IDLE;
            }
            break;
        
            case STATE.IDLE:
            {
                if( _go )
                {
                    _go = false;
                    // The first batch comes one interval after Go.
                    _timeToSpawn = Time.timeSinceLevelLoad + _spawnInterval;
                    _state = STATE.SPAWNING;
                }
            }
            break;
           
            case STATE.SPAWNING:
            {
                if( Time.timeSinceLevelLoad >= _timeToSpawn )
                {
                    // The next deadline is timed from this frame, not from the previous deadline,
                    // so slow frames spawn at most one batch each.
                    _timeToSpawn = Time.timeSinceLevelLoad + _spawnInterval;

                    for( int i=0; i<_cellsPerInterval; i++ )
                    {
                        SpawnCell();
                    }
                }
                
                // Runs every frame and removes at most one inactive cell.
                CleanUp();
            }
            break;
                
        }
    }

    //---------------------------------------------------------------------------
    private float GetMass()
    {
        //pick a random spawnGroup to work with
        int spawnGroup = GetSpawnGroup();

        //Return a random mass for this group
        return _spawnGroup[spawnGroup].GetMass();
    }
    //---------------------------------------------------------------------------
    private int GetSpawnGroup()
    {
        //return random spawn group we want to spawn
        int spawnGroup = 0;
        bool found = false;

        //keep your eye on this (it automatically gets the next random num)
        float rand = _spawnGroupRandom[_spawnGroupRandomIndex];
        // Wraps after 250 reads, so the sequence of band choices repeats.
        _spawnGroupRandomIndex++;
        if (_spawnGroupRandomIndex >= _spawnGroupRandom.Length)
        {
            _spawnGroupRandomIndex = 0;
        }

        float curValue = 0.0f;

        // Cumulative walk: weights 0.5, 0.3 and 0.2 with a roll of 0.6 pass 0.5, stop at 0.8 and
        // return band 1; a roll above the total returns 0.
        for (int i = 0; i < _spawnGroup.Length && !found; i++)
        {
            curValue += _spawnGroup[i].PercentageOfTotalCells;
            // Skips leading zero-weight bands even for a roll of 0, so a band with zero weight is
            // never chosen.
            if (curValue > 0)
            {
                if (rand <= curValue)
                {
                    //Spawn this group
                    spawnGroup = i;
                    found = true;
                }
            }
        }

        return spawnGroup;
    }

    //---------------------------------------------------------------------------
    private void SpawnCell()
    {
        Vector3     pos;
        float       mass;
        bool        largerThanPlayer;
        CellAI      ai;
        GameObject  newGO;
        bool        spawnSplitter;

        //Decide if it will be a money cube, splitter, or cell
        bool moneyCube = UnityEngine.Random.Range(0, 100) < 10;
        // Money uses an integer roll of 0 to 99 below 10, a 10% chance independent of the splitter
        // roll; when both hit, money wins.
        spawnSplitter = _splitterOrEaterRandom.Value <= _percentageOfSplitters;

        if (spawnSplitter)
        {
            // y spans -4.5 to 4.5 from the 0 to 1 value.
            pos = new Vector3( -6.0f, _posRandom.Value * 9.0f - 4.5f, 0.0f );
        }
        else
        {
            pos = new Vector3(-6.0f, _posRandom.Value * 9.0f - 4.5f, 0.0f);
        }

        //Figure out what size we want
        //Decide if it will be larger than the player or smaller
        if (!spawnSplitter && !moneyCube)
        {
            if (_spawnMode == SPAWN_MODE.ADAPTIVE)
            {

                largerThanPlayer = UnityEngine.Random.Range(0.0f, 1.0f) <= _percentageLargerThanPlayer;

                //Spawn size has to be relative to player size
                if (largerThanPlayer)
                {
                    // Uses the player's largest mass at the moment of spawning.
                    mass = UnityEngine.Random.Range(PlayerCell.GetLargestMass() * _largerMinSizeFactor, PlayerCell.GetLargestMass() * _largerMaxSizeFactor);
                }
                else
                {
                    mass = UnityEngine.Random.Range(PlayerCell.GetLargestMass() * _smallerMinSizeFactor, PlayerCell.GetLargestMass() * _smallerMaxSizeFactor);
                }
            }
            else
            {
                // CONSTANT mode takes a pre-rolled mass from a weighted band.
                mass = GetMass();

            }
            // Only regular cells get a mass; money boxes and splitters keep their prefab's.
            newGO = Instantiate(Resources.Load("Prefabs/AICell"), pos, Quaternion.identity) as GameObject;
            newGO.GetComponent<Cell>().SetMass(mass);
        }
        else if(moneyCube)
        {
            newGO = Instantiate(Resources.Load("Prefabs/MoneyBox"), pos, Quaternion.identity) as GameObject;
        }
        else
        {
            newGO = Instantiate(Resources.Load("Prefabs/Splitter"), pos, Quaternion.identity) as GameObject;
        }

        //Set the cell type to be much like the rest of the game
        ai = newGO.GetComponent<CellAI>();

        //Set method of speed
        ai.SetSpeedMode(_speedMode, _minSpeed, _maxSpeed);

        // Each of the three prefabs is used as having a CellAI; speed mode, limits and shape set
        // are applied before the new cell's first Update.
        ai.SetShapeSet(_set);

        //Save off a ref to the new cell
        _cells.Add(ai);
    }

    private void CleanUp()
    { 
        bool isFound = false;

        // Stops after the first removal, so at most one inactive cell is destroyed per frame.
        for( int i = 0; i < _cells.Count && !isFound; i++)
        {
            // Entries whose object was already destroyed compare equal to null under Unity's
            // equality and are skipped.
            if(_cells[i] != null && !_cells[i].gameObject.activeSelf)
            {
                Destroy(_cells[i].gameObject);

                _cells[i] = null;
                _cells.RemoveAt(i);
                isFound = true;
            }
        }
    }

    //---------------------------------------------------------------------------
    public void Go()
    {
        _go = true;
    }

    //===================================================================
    private class SpawnGroup
    {
        /// <summary>
        /// Weight added into GetSpawnGroup's cumulative sum.
        /// </summary>
        public float PercentageOfTotalCells;
        public float MinMass;
        public float MaxMass;

        //For efficiency
        private int _randomIndex;
        /// <summary>
        /// 1000 masses pre-rolled in the constructor and cycled by GetMass.
        /// </summary>
        private float[] _randomMasses;
        private int _maxSize = 1000;

        //---------------------------------------------------------------------------
        public SpawnGroup(float percentage, float minMass, float maxMass)
        {
            if (_randomMasses == null)
            {
                _randomMasses = new float[_maxSize];
            }

            this.PercentageOfTotalCells = percentage;
            this.MinMass = minMass;
            this.MaxMass = maxMass;

            for (int i = 0; i < _maxSize; i++)
            {
                // The float Random.Range includes both ends, so the second band gives 26 to 100.
                _randomMasses[i] = Random.Range(this.MinMass, this.MaxMass);
            }
        }

        //---------------------------------------------------------------------------
        public float GetMass()
        {
            float randMass = _randomMasses[_randomIndex];
            // Advances to 999 and then wraps to 0, so every 1000 calls repeat the same masses.
            if (_randomIndex < _maxSize - 1)
            {
                _randomIndex++;
            }
            else
            {
                _randomIndex = 0;
            }
            return randMass;
        }
    }
}
