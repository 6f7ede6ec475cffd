/*
 * Scrolls a row of background tiles and spawns hazards and scenery on them. A FixedUpdate state
 * machine waits for Init, initializes Hazards and Levels and fires OnInitialized, then waits for
 * Go and fills every tile from the level sequence. While scrolling, each step it advances by
 * EnvironmentSettings.Speed times the step and publishes that distance in
 * EnvironmentSettings.Distance. When _maxDistance would be reached, it shifts the sprites one slot
 * toward index 0 and refills the last slot. Spawned environment objects are moved every step and
 * dropped once Move returns true.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundScroller : MonoBehaviour {
	private enum STATE {
		LIMBO,
		INITIALIZING,
		IDLE,
		SCROLLING
	}

	private STATE _state = STATE.LIMBO;
	private float _maxDistance = 5.12f;
	private float _displaced = 0.0f;
	public LevelManager Levels = new LevelManager();
	[SerializeField] private List<EnvironmentObject> _envObjects = new List<EnvironmentObject>();
	/// <summary>
	/// _initialize and _go are flags that FixedUpdate consumes, so Init and Go can be called at any
	/// time; each flag is cleared once it has been acted on.
	/// </summary>
	private bool _initialize = false;
	private bool _go = false;
	[SerializeField] private TextMesh _difficultyText;
	[SerializeField] private SpriteRenderer[] _tiles;
	public Sprite[] Backgrounds;
	[SerializeField] private GameObject _environmentContainer;
	[SerializeField] private GameObject _endOfTheWorld;
	[SerializeField] private GameObject[] BackgroundPrefabs;
	[SerializeField] private TextMesh _pixelToggleText;

	public System.Action OnInitialized;
	public System.Action<ILevelAnimation> OnIncomingAnimation;

	public void SetDifficultyText() {
		// Shows the level 1-based: CurrentDifficulty 0 out of 5 levels reads "1/5".
		_difficultyText.text = string.Empty + (Difficulty.CurrentDifficulty+1) + "/" + Difficulty.DifficultyLevels;
	}

	public void Init() {
		_initialize = true;
	}

	public void Go() {
		_go = true;
	}

	// Use this for initialization
	void Start () {
		
	}

	void FillTiles() {
		for(int i = 0; i < _tiles.Length; ++i) {
			SetTile(i);
		}
	}

	void SetTile(int tileIndex) {
		// Each call consumes the next sequence part; a null part leaves the tile's sprite
		// unchanged and spawns nothing.
		SequencePart part = Levels.GetNextPart(Difficulty.CurrentDifficulty);
		if(part != null) {
			int backgroundIndex = part.BackgroundIndex;
			_tiles[tileIndex].sprite = Backgrounds[part.BackgroundIndex];

			GameObject hazardGo = Hazards.GetHazard(part.Hazard);
			if(hazardGo != null) {
				EnvironmentObject envObject = (GameObject.Instantiate(hazardGo, _tiles[tileIndex].transform.position, Quaternion.identity) as GameObject).GetComponent<EnvironmentObject>();
				// Spawned objects are bound to their tile and to the end-of-world x, and any
				// ILevelAnimation found in them is announced to OnIncomingAnimation.
				envObject.Go(_tiles[tileIndex].gameObject, _endOfTheWorld.transform.position.x);
				_envObjects.Add(envObject);
				if(_environmentContainer != null) {
					envObject.transform.parent = _environmentContainer.transform;
				}
				ILevelAnimation animation = envObject.GetComponentInChildren<ILevelAnimation>();
				if(animation != null && OnIncomingAnimation != null) {
					OnIncomingAnimation(animation);
				}
			}

			//set background prefab object
			if(BackgroundPrefabs[backgroundIndex] != null) {
				EnvironmentObject envObject = (GameObject.Instantiate(BackgroundPrefabs[backgroundIndex], _tiles[tileIndex].transform.position, Quaternion.identity) as GameObject).GetComponent<EnvironmentObject>();
				envObject.Go(_tiles[tileIndex].gameObject, _endOfTheWorld.transform.position.x);
				_envObjects.Add(envObject);
				if(_environmentContainer != null) {
					envObject.transform.parent = _environmentContainer.transform;
				}
			}
		}
	}

	void MoveObjects() {
		int count = _envObjects.Count;
		// The loop walks backward, so RemoveAt does not shift an unvisited entry into the current
		// slot.
		for(int i = count-1; i >= 0; --i) {
			if(_envObjects[i].Move()) {
				_envObjects.RemoveAt(i);
			}
		}
	}
	
	void FixedUpdate () {
		switch(_state) {
		case STATE.LIMBO:
			if(_initialize) {
				_initialize = false;
				_state = STATE.INITIALIZING;
			}
			break;
		case STATE.INITIALIZING:
			Hazards.Initialize();
			Levels.Initialize();
			if(OnInitialized != null) {
				Debug.Log("Initialized!");
				OnInitialized();
			}
			_state = STATE.IDLE;
			break;

		case STATE.IDLE:
			if(_go) {
				_go = false;
				Levels.StartLevel();
				FillTiles();
				_displaced = 0.0f;
				_state = STATE.SCROLLING;
			}
			break;

		case STATE.SCROLLING:
			SetDifficultyText();	
			float distance = EnvironmentSettings.Speed * Time.fixedDeltaTime;
			EnvironmentSettings.Distance = distance;
			// With Speed 2 and a 0.02 s step, each step moves 0.04. After 127 steps _displaced is
			// 5.08, and 5.08 + 0.04 is not below 5.12, so the 128th step takes the else branch.
			if(_displaced + distance < _maxDistance) {
				_displaced += EnvironmentSettings.Distance;
				transform.position = new Vector3(9.5f + _displaced, 0, 0);
			}
			else {
				//shift tiles
				for(int i = 0; i < _tiles.Length-1; ++i) {
					_tiles[i].sprite = _tiles[i+1].sprite;
				}
				transform.position = new Vector3(9.5f + EnvironmentSettings.Distance, 0, 0);
				SetTile(_tiles.Length-1);
				_displaced = EnvironmentSettings.Distance;
			}
			MoveObjects();
			break;
		}
	}
}
