/*
 * Holds tunable gameplay numbers as static settings backed by PlayerPrefs and lets a settings
 * screen edit some of them through input fields. Each GameSetting reads its stored float, or a
 * default, when the static field is initialised, caches it, and writes through to PlayerPrefs on
 * every Set. Start fills the fields from the cached values and then calls OnSet. OnSet parses
 * every field, shows the spawn-group total and stores all edited values back. Spawn-group and
 * splitter values are shown as percentages but stored as fractions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameSettings : MonoBehaviour
{
	/// <summary>
	/// Get returns the value cached at construction or at the last Set; it does not re-read
	/// PlayerPrefs.
	/// </summary>
	public class GameSetting
	{
		private string _key;
		private float _value;

		public GameSetting(string prefKey, float defaultValue)
		{
			_key = prefKey;
			_value = PlayerPrefs.GetFloat(_key, defaultValue);
		}

		public float Get()
		{
			return _value;
		}

		public void Set(float value)
		{
			_value = value;
			PlayerPrefs.SetFloat(_key, value);
		}
	}


    [SerializeField]
    private InputField[] _cellGroups;

    [SerializeField]
    private Text _total;

    [SerializeField]
    private InputField _splitters;

    [SerializeField]
	private InputField _interval;

    [SerializeField]
    private InputField _cellsPerInterval;

    [SerializeField]
    private InputField _minSpeed;

    [SerializeField]
    private InputField _maxSpeed;

    /// <summary>
    /// Holds the seven spawn-group fractions in the same order as _cellGroups; the loops index this
    /// array by _cellGroups.Length.
    /// </summary>
    private float[] _spawnGroup = new float[7];
    private float _percentageOfSplitters = 0f;

    private string _startMass;
	private string _targetMass;
	private string _playerDragFactor;
	private string _aiDragFactor;
	private string _playerPushForce;
	private string _aiPushForce;

	private static string SPAWN_INTERVAL = "SPAWN_INTERVAL";      // 0.15
	private static string CELL_PER_INTERVAL = "CELL_PER_INTERVAL";
	private static string TARGET_MASS = "TARGET_MASS";
	private static string START_MASS = "START_MASS";


    private static string SPLITTER_PERCENTAGE_KEY = "SPLITTER_PERCENTAGE"; // 30%
	private static string MAX_SPEED	= "MAX_SPEED";
	private static string MIN_SPEED = "MIN_SPEED";
    private static string SPAWN_GROUP_1 = "SPAWN_GROUP_1"; // 20%
	private static string SPAWN_GROUP_2 = "SPAWN_GROUP_2"; // 26%
	private static string SPAWN_GROUP_3 = "SPAWN_GROUP_3"; // 19%
	private static string SPAWN_GROUP_4 = "SPAWN_GROUP_4"; // 15%
	private static string SPAWN_GROUP_5 = "SPAWN_GROUP_5"; // 13%
	private static string SPAWN_GROUP_6 = "SPAWN_GROUP_6"; // 5%
	private static string SPAWN_GROUP_7 = "SPAWN_GROUP_7"; // 2%

	/// <summary>
	/// Each of these reads PlayerPrefs once, when the class's static fields are initialised.
	/// </summary>
	public static GameSetting SpawnInterval = new GameSetting(SPAWN_INTERVAL, 0.15f);
	public static GameSetting CellsPerInterval = new GameSetting(CELL_PER_INTERVAL, 1f);
	public static GameSetting StartMass = new GameSetting(START_MASS, 100f);
	public static GameSetting TargetMass = new GameSetting(TARGET_MASS, 10000f);
	public static GameSetting MinSpeed = new GameSetting(MIN_SPEED, 1f);
	public static GameSetting MaxSpeed = new GameSetting(MAX_SPEED, 1.9f);
	public static GameSetting PercentageOfSplitters = new GameSetting(SPLITTER_PERCENTAGE_KEY, 0.3f);

	public static GameSetting SpawnGroup1 = new GameSetting(SPAWN_GROUP_1, 0.20f);
	public static GameSetting SpawnGroup2 = new GameSetting(SPAWN_GROUP_2, 0.26f);
	public static GameSetting SpawnGroup3 = new GameSetting(SPAWN_GROUP_3, 0.19f);
	public static GameSetting SpawnGroup4 = new GameSetting(SPAWN_GROUP_4, 0.15f);
	public static GameSetting SpawnGroup5 = new GameSetting(SPAWN_GROUP_5, 0.13f);
	public static GameSetting SpawnGroup6 = new GameSetting(SPAWN_GROUP_6, 0.05f);
	public static GameSetting SpawnGroup7 = new GameSetting(SPAWN_GROUP_7, 0.02f);

    public static string RISE_MASS = "RISE_MASS";
    public static string RISE_MAX = "RISE_MAX";
    public static string RISE_MIN = "RISE_MIN";
    public static string FALL_MASS = "FALL_MASS";
    public static string FALL_MAX = "FALL_MAX";
    public static string FALL_MIN = "FALL_MIN";
    public static string SPLIT_FACTOR = "SPLIT_FACTOR";

    /// <summary>
    /// These fall, rise and split settings are defined and persisted here but have no input field
    /// on this screen.
    /// </summary>
    public static GameSetting FallSpeedMass = new GameSetting(FALL_MASS, 3000f);
    public static GameSetting FallSpeedMax = new GameSetting(FALL_MAX, 1.0f);
    public static GameSetting FallSpeedMin = new GameSetting(FALL_MIN, 0.5f);
    public static GameSetting RiseSpeedMass = new GameSetting(RISE_MASS, 3000f);
    public static GameSetting RiseSpeedMax = new GameSetting(RISE_MAX, 1.0f);
    public static GameSetting RiseSpeedMin = new GameSetting(RISE_MIN, 0.5f);
    public static GameSetting SplitFactor = new GameSetting(SPLIT_FACTOR, 2f);

    void Start()
	{
        _interval.text = SpawnInterval.Get().ToString();

        _cellsPerInterval.text = CellsPerInterval.Get().ToString();

        _spawnGroup[0] = SpawnGroup1.Get(); _spawnGroup[1] = SpawnGroup2.Get(); _spawnGroup[2] = SpawnGroup3.Get();
		_spawnGroup[3] = SpawnGroup4.Get(); _spawnGroup[4] = SpawnGroup5.Get(); _spawnGroup[5] = SpawnGroup6.Get();
		_spawnGroup[6] = SpawnGroup7.Get();

		_percentageOfSplitters = PercentageOfSplitters.Get();
		// Example: a stored 0.3 is displayed as "30.00".
		_splitters.text = (_percentageOfSplitters * 100f).ToString("F2");
		for (int i = 0; i < _cellGroups.Length; i++)
		{
			_cellGroups[i].text = (_spawnGroup[i] * 100f).ToString("F2");
		}

		_minSpeed.text = MinSpeed.Get().ToString();
        _maxSpeed.text = MaxSpeed.Get().ToString();

		// Running OnSet once shows the total and its colour for the loaded values and writes them
		// back unchanged; its group argument is not used.
		OnSet(0);
	}

	public void OnSet(int group)
	{
		float sum = 0;

		for(int i = 0; i < _cellGroups.Length; i++)
		{
			// float.Parse throws on empty or non-numeric text, which ends OnSet early, so no
			// settings after the failing field are stored in that call.
			_spawnGroup[i] = float.Parse(_cellGroups[i].text) / 100f;
			sum += _spawnGroup[i];
		}

		_total.text = (sum * 100f).ToString("F2") + "%";
		// The total turns green only when the fractions sum to 1 within 0.00001; groups summing to
		// 99.00% show red. The values are saved either way.
		if (Mathf.Abs(sum - 1f) >= 0.00001f)
		{
			_total.color = Color.red;
		}
		else
		{
			_total.color = Color.green;
		}

		SpawnGroup1.Set(_spawnGroup[0]); SpawnGroup2.Set(_spawnGroup[1]); SpawnGroup3.Set(_spawnGroup[2]);
		SpawnGroup4.Set(_spawnGroup[3]); SpawnGroup5.Set(_spawnGroup[4]); SpawnGroup6.Set(_spawnGroup[5]);
		SpawnGroup7.Set(_spawnGroup[6]);

		// An entry of 25 is stored as 0.25.
		_percentageOfSplitters = (float.Parse(_splitters.text) / 100f);
		PercentageOfSplitters.Set(_percentageOfSplitters);

		MinSpeed.Set(float.Parse(_minSpeed.text)); MaxSpeed.Set(float.Parse(_maxSpeed.text));

        SpawnInterval.Set(float.Parse(_interval.text));
        CellsPerInterval.Set(float.Parse(_cellsPerInterval.text));
	}

    public void OnBack()
    {
        // Returns to the scene named "prototype".
        SceneManager.LoadScene("prototype");
    }

    void Update()
    {

    }
}
