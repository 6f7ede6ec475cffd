/*
 * Runs the front-end menus as a per-frame state machine. Button and event callbacks only raise
 * boolean flags. Update checks the flags that belong to the current STATE, clears the one it acts
 * on, switches panels through SetView and moves to the next state, so all menu logic runs inside
 * Update. From the main menu the player reaches the loadout panel. From there the player goes to
 * the skin picker, which has an optional ad offer, or to the level load. Purchases spend
 * MoneyBlocks and change static game settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;
using Ixrito.UI;
using Ixrito.Core;
using UnityEngine.Advertisements;
using Ixrito.Advertisements;

public class MainMenu : MonoBehaviour
{
	[SerializeField]
	private GameObject _mainMenu;
	[SerializeField]
	private GameObject _modeMenu;
	[SerializeField]
	private GameObject _cellMenu;
	[SerializeField]
	private GameObject _loading;
	[SerializeField]
	private SpriteNumber _money;


	[SerializeField]
	private SkinButton[] _cellButtons;
	[SerializeField]
	private GameObject _goldOffer;
	[SerializeField]
	private GameObject _goldOfferButton;
	[SerializeField]
	private GameObject _logo;
	[SerializeField]
	private GameObject _poles;

	[SerializeField]
	private Touch _startButton;
	[SerializeField]
	private Touch _moreGamesButton;
	[SerializeField]
	private Touch _soundToggleButton;
	[SerializeField]
	private SoundToggle _soundToggle;
	[SerializeField]
	private Touch _highScoreButton;

	[SerializeField]
	private LoadoutMenu _loadoutMenu;


	[SerializeField]
	private Touch _continueButton;
	[SerializeField]
	private Touch _newGameButton;
	[SerializeField]
	private Touch _backButton;
	[SerializeField]
	private Touch _skinBackButton;

	/// <summary>
	/// Each Update handles only the state stored in _state.
	/// </summary>
	enum STATE
	{
		LIMBO,
		SHOWING_MAIN_MENU,
		SHOWING_MODE_MENU,
		SHOWING_CELL_MENU,
		SHOWING_GOLD_OFFER,
		LOADING_AD,
		SHOWING_AD,
		LOADING_LEVEL,
		SHOWING_LOADOUT_MENU
	}

	/// <summary>
	/// A callback sets its flag, and Update clears the flag when it acts on it. A flag stays set
	/// until a state that checks it runs.
	/// </summary>
	private bool _start = false;
	private bool _moreGames = false;
	private bool _continue = false;
	private bool _newGame = false;
	private bool _back = false;
	private bool _skinMenu = false;
	private bool _cell = false;
	private bool _showGoldOffer = false;
	private bool _startGame = false;
	private bool _no = false;
	private bool _yes = false;
	private bool _adDone = false;
	private bool _nextLevel = false;
	private bool _prevLevel = false;

	private bool _removeAds = false;
	private bool _biggerHerd = false;

	[System.Serializable]
	public enum CELL_TYPE
	{
		STANDARD,
		FAST,
		DOUBLE_MASS,
		SPIKED
	}

	private STATE _state;
	/// <summary>
	/// Index of the last tapped cell button, written by OnCell together with _cell and used to
	/// index both SkinLocker and _cellButtons.
	/// </summary>
	private int _skin;

	/// <summary>
	/// Static, so it keeps its value across scene loads. When it is true, the first frame opens the
	/// loadout panel instead of the main menu.
	/// </summary>
	public static bool Restart = false;

	private void OnSoundToggle(int buttonId)
	{
		_soundToggle.Toggle();
	}	

	void Start ()
	{
		_startButton.OnUp += OnStart;
		_soundToggleButton.OnDown += OnSoundToggle;
		_moreGamesButton.OnUp += OnMoreGames;
		_continueButton.OnUp += OnContinue;
		_newGameButton.OnUp += OnNewGame;
		_backButton.OnUp += OnBack;
		_loadoutMenu.OnBack += OnBack;
		_loadoutMenu.OnSkin += OnSkin;
		_loadoutMenu.OnGo += OnGo;
		_loadoutMenu.OnNextLevel += OnNextLevel;
		_loadoutMenu.OnPreviousLevel += OnPrevLevel;
		_loadoutMenu.OnBiggerHerd += OnBiggerHerd;
		_loadoutMenu.OnRemoveAds += OnRemoveAds;
		_skinBackButton.OnUp += OnBack;
		_highScoreButton.OnUp += OnHighscore;
		// Keeps the money display in step with every change of the block count.
		MoneyBlocks.OnChanged += OnBlocksChanged;

		for (int i = 0; i < _cellButtons.Length; i++)
		{
			// Each skin button reports its own SkinIndex through OnCell.
			_cellButtons[i].OnClick += OnCell;
		}
	}

	void OnDestroy()
	{
		_startButton.OnUp -= OnStart;
		_soundToggleButton.OnDown -= OnSoundToggle;
		_moreGamesButton.OnUp -= OnMoreGames;
		_continueButton.OnUp -= OnContinue;
		_newGameButton.OnUp -= OnNewGame;
		_backButton.OnUp -= OnBack;
		_loadoutMenu.OnBack -= OnBack;
		_loadoutMenu.OnSkin -= OnSkin;
		_loadoutMenu.OnGo -= OnGo;
		_loadoutMenu.OnNextLevel -= OnNextLevel;
		_loadoutMenu.OnPreviousLevel -= OnPrevLevel;
		_loadoutMenu.OnBiggerHerd -= OnBiggerHerd;
		_loadoutMenu.OnRemoveAds -= OnRemoveAds;
		_skinBackButton.OnUp -= OnBack;
		MoneyBlocks.OnChanged -= OnBlocksChanged;
	}
	
	void Update ()
	{
		switch (_state)
		{
			// First frame: shows the current money, hides the loading panel and loads the skin
			// lock data before any view that reads SkinLocker appears.
			case STATE.LIMBO:
				_money.SetNumber(MoneyBlocks.Blocks);
				_loading.SetActive(false);
				SkinLocker.Load();
				if (Restart)
				{
					SetView(VIEW.LOADOUT);
					_state = STATE.SHOWING_LOADOUT_MENU;
				}
				else
				{
					SetView(VIEW.MAIN);
					_state = STATE.SHOWING_MAIN_MENU;	
				}
				break;

			case STATE.SHOWING_MAIN_MENU:
				if (_start)
				{
					_start = false;
					
					if (ScoreStore.SavedScore > 0)
						LevelManager.SetMostCurrentLevel(); // continuing
					else
						LevelManager.SetLevel(LevelManager.GetHighestLevel()); // new game

					SetView(VIEW.LOADOUT);
					Game.GameMode = Game.GAME_MODE.EAT; 
					_state = STATE.SHOWING_LOADOUT_MENU;
				}
				else if (Input.GetKeyDown(KeyCode.Escape))
				{
					// On the main menu Escape quits. In the other menu states it acts like the
					// back button.
					Application.Quit();	
				}
				break;

			case STATE.SHOWING_MODE_MENU:
				if (_continue)
				{
					_continue = false;
					LevelManager.SetMostCurrentLevel();
					SetView(VIEW.LOADOUT);
					Game.GameMode = Game.GAME_MODE.EAT;
					_state = STATE.SHOWING_LOADOUT_MENU;
				}
				else if (_newGame)
				{
					_newGame = false;
					LevelManager.SetLevel(LevelManager.GetHighestLevel());
					SetView(VIEW.LOADOUT);
					Game.GameMode = Game.GAME_MODE.EAT; 
					_state = STATE.SHOWING_LOADOUT_MENU;
				}
				else if (_back || Input.GetKeyDown(KeyCode.Escape))
				{
					_back = false;
					SetView(VIEW.MAIN);
					_state = STATE.SHOWING_MAIN_MENU;
				}
				break;

			case STATE.SHOWING_GOLD_OFFER:
				if (_no)
				{
					_no = false;
					_goldOffer.SetActive(false);
					SetView(VIEW.SKIN);
					_state = STATE.SHOWING_CELL_MENU;
				}
				else if (_yes)
				{
					_yes = false;
					_goldOffer.SetActive(false);
					// _adDone is cleared first so a result left from an earlier ad cannot end this
					// one at once.
					_adDone = false;
					_state = STATE.LOADING_AD;
				}
				break;

			case STATE.LOADING_AD:
				// If ads are unsupported or the placement isn't ready, the player goes straight
				// back to the skin picker.
				if (Advertisement.isSupported && Advertisement.IsReady(UniAds.ITEM_OFFER))
				{
					Advertisement.Show(UniAds.ITEM_OFFER,
						new ShowOptions
						{
							resultCallback = (result) =>
							{
								// Any result counts as done, skipped or failed included. The
								// callback only sets a flag, and a later Update changes the state.
								_adDone = true;
							}
						});
					_state = STATE.SHOWING_AD;
				}
				else
				{
					SetView(VIEW.SKIN);
					_state = STATE.SHOWING_CELL_MENU;
				}
				break;

			case STATE.SHOWING_AD:
				if (_adDone)
				{
					_adDone = false;
					SetView(VIEW.SKIN);
					_state = STATE.SHOWING_CELL_MENU;
				}
				break;

			case STATE.SHOWING_LOADOUT_MENU:
				// Only one flag is handled per frame, in this order, so back wins over any other
				// press made in the same frame.
				if (_back || Input.GetKeyDown(KeyCode.Escape))
				{
					_back = false;
					SetView(VIEW.MAIN);
					_state = STATE.SHOWING_MAIN_MENU;
				}
				else if (_skinMenu)
				{
					_skinMenu = false;
					SetView(VIEW.SKIN);
					_state = STATE.SHOWING_CELL_MENU;
				}
				else if (_nextLevel)
				{
					_nextLevel = false;
					LevelManager.SelectNextLevel();
					_loadoutMenu.Refresh();
				}
				else if (_prevLevel)
				{
					_prevLevel = false;
					LevelManager.SelectPreviousLevel();
					_loadoutMenu.Refresh();
				}
				else if (_biggerHerd)
				{
					_biggerHerd = false;
					// Because of short-circuiting, blocks are only spent while the start size is
					// below 3. A failed spend changes nothing, so with 150 blocks the upgrade is
					// not bought.
					if (Loadout.HerdStartSize < 3 && MoneyBlocks.SpendBlocks(200))
					{
						Analytics.CustomEvent("bigger.herd", new Dictionary<string, object> { {string.Empty, 0} });
						Loadout.HerdStartSize = 3;
						_loadoutMenu.Refresh();
					}
				}
				else if (_removeAds)
				{
					_removeAds = false;
					// A purchase is allowed only when no postponement is running. A successful
					// 300-block spend calls Postpone(12), and Refresh then shows the timer in
					// place of the cost.
					if (AdPostponer.Postponed().TotalHours <= 0 && MoneyBlocks.SpendBlocks(300))
					{	
						AdPostponer.Postpone(12);
						_loadoutMenu.Refresh();
					}
				}
				else if (_startGame)
				{
					_startGame = false;
					SetView(VIEW.LOADING);
					_state = STATE.LOADING_LEVEL;
				}
				break;

			case STATE.SHOWING_CELL_MENU:
				if (_showGoldOffer)
				{
					_showGoldOffer = false;
					_goldOffer.SetActive(true);
					_cellMenu.SetActive(false);
					_state = STATE.SHOWING_GOLD_OFFER;
				}
				else if (_cell)
				{
					_cell = false;
					// Entries whose Skin is -1 are ignored. An unlocked skin is equipped and the
					// loadout reopens. A locked skin is bought only if the block count covers its
					// cost, and the picker then stays open with the button shown unlocked, so a
					// second tap equips it. An unaffordable skin does nothing.
					if (SkinLocker.Skins.Skins[_skin].Skin != -1)
					{
						if (SkinLocker.Unlocked[_skin])
						{
							// Equipping also resets the cell type to STANDARD and the start mass
							// to 100.
							Player.CellType = CELL_TYPE.STANDARD;
							GameSettings.StartMass.Set(100);
							Player.Shape = SkinLocker.Skins.Skins[_skin].Shape;
							Loadout.Skin = SkinLocker.Skins.Skins[_skin].Skin;
							SetView(VIEW.LOADOUT);
							_state = STATE.SHOWING_LOADOUT_MENU;
						}
						else if (SkinLocker.Skins.Skins[_skin].Cost <= MoneyBlocks.Blocks)
						{
							MoneyBlocks.SpendBlocks(SkinLocker.Skins.Skins[_skin].Cost);
							Analytics.CustomEvent("buy.skin." + _skin, new Dictionary<string, object> { {string.Empty, 0} });
							SkinLocker.Unlocked[_skin] = true;
							// The unlock is saved at once so the purchase persists.
							SkinLocker.Save();
							_cellButtons[_skin].SetMode(false, 0);
							SoundManager.PlaySound(1);
						}
					}
				}
				else if (_back || Input.GetKeyDown(KeyCode.Escape))
				{
					_back = false;
					SetView(VIEW.LOADOUT);
					_state = STATE.SHOWING_LOADOUT_MENU;
				}
				break;

			case STATE.LOADING_LEVEL:
				// Starting any level other than the furthest one reached counts as a new game and
				// discards the saved score before the chosen level is stored.
				if (LevelManager.MostCurrentLevel() != LevelManager.CurrentLevel()) 	// new game 
					ScoreStore.SavedScore = 0;
				LevelManager.SaveCurrentLevel();
				SceneManager.LoadScene("piratebay");
				break;
		}
	}

	private enum VIEW { MAIN, MODE, SKIN, LOADOUT, LOADING }

	/// <summary>
	/// Each view sets the main, mode, cell and loadout panels plus the logo and poles, so switching
	/// never leaves an earlier panel showing. LOADOUT also refreshes that panel.
	/// </summary>
	private void SetView(VIEW view)
	{
		switch (view)
		{
			case VIEW.LOADING:
				_mainMenu.gameObject.SetActive(false);
				_modeMenu.gameObject.SetActive(false);
				_cellMenu.gameObject.SetActive(false);
				_loadoutMenu.gameObject.SetActive(false);
				_logo.SetActive(false);
				_poles.SetActive(false);
				_loading.SetActive(true);
				break;

			case VIEW.LOADOUT:
				_mainMenu.gameObject.SetActive(false);
				_modeMenu.gameObject.SetActive(false);
				_cellMenu.gameObject.SetActive(false);
				_loadoutMenu.gameObject.SetActive(true);
				_logo.SetActive(true);
				_poles.SetActive(false);
				_loadoutMenu.Refresh();
				break;

			case VIEW.MAIN:
				_mainMenu.gameObject.SetActive(true);
				_modeMenu.gameObject.SetActive(false);
				_cellMenu.gameObject.SetActive(false);
				_loadoutMenu.gameObject.SetActive(false);
				_logo.SetActive(true);
				_poles.SetActive(true);
				break;

			case VIEW.MODE:
				_mainMenu.gameObject.SetActive(false);
				_modeMenu.gameObject.SetActive(true);
				_cellMenu.gameObject.SetActive(false);
				_loadoutMenu.gameObject.SetActive(false);
				_logo.SetActive(true);
				_poles.SetActive(true);
				// Continue is offered only when the furthest level recorded is above 0.
				_continueButton.gameObject.SetActive(LevelManager.MostCurrentLevel() > 0);
				break;

			case VIEW.SKIN:
				_mainMenu.gameObject.SetActive(false);
				_modeMenu.gameObject.SetActive(false);
				_cellMenu.gameObject.SetActive(true);
				_loadoutMenu.gameObject.SetActive(false);
				_logo.SetActive(false);
				_poles.SetActive(true);

				for (int i = 0; i < _cellButtons.Length; i++)
				{
					// Button i shows the lock state and cost of skin i, so both arrays share index
					// order.
					_cellButtons[i].SetMode(!SkinLocker.Unlocked[i], SkinLocker.Skins.Skins[i].Cost);
				}
				break;
		}
	}

	public void OnStart(int buttonId)
	{
		_start = true;
	}

	/// <summary>
	/// Opens an external store page directly, with no state change.
	/// </summary>
	public void OnMoreGames(int buttonId)
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
	}

	public void OnContinue(int buttonId)
	{
		_continue = true;
	}

	public void OnNewGame(int buttonId)
	{
		_newGame = true;
	}

	public void OnBack(int buttonId)
	{
		_back = true;
	}

	public void OnSkin(int buttonId)
	{
		_skinMenu = true;
	}

	public void OnCell(int skinIndex)
	{
		_cell = true;
		_skin = skinIndex;
	}

	public void OnYes()
	{
		_yes = true;
	}

	public void OnNo()
	{
		_no = true;
	}

	void OnGo(int buttonId)
	{
		_startGame = true;
	}

	/// <summary>
	/// Raises the flag that SHOWING_CELL_MENU turns into the gold offer. Outside that state the
	/// flag waits.
	/// </summary>
	public void ShowOffer()
	{
		_showGoldOffer = true;
	}

    /// <summary>
    /// The passed count is ignored, and the display reads MoneyBlocks.Blocks directly.
    /// </summary>
    void OnBlocksChanged(int blocks)
    {
		_money.SetNumber(MoneyBlocks.Blocks);
    }

	void OnNextLevel(int id)
	{
		_nextLevel = true;
	}

	void OnPrevLevel(int id)
	{
		_prevLevel = true;
	}

	public void OnHighscore(int buttonID)
	{
		// Opens the leaderboards immediately rather than through the state machine.
		Leaderboards.ShowLeaderboards(true);
	}

	void OnBiggerHerd(int id)
	{
		_biggerHerd = true;
	}

	void OnRemoveAds(int id)
	{
		_removeAds = true;
	}
}
