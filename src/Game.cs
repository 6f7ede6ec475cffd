/*
 * Runs one level as a state machine stepped in Update. It loads skin sprites and shows hints for a
 * few unscaled seconds, then waits for the background scroller. It plays intro animations and runs
 * play until the herd reaches the level's target, then handles level complete, ads, game over,
 * pause and scene loads. Button and event callbacks only raise boolean flags, and each state reads
 * and clears the flags it checks, so a press acts on a later frame and is ignored by states that
 * don't check it. GameMode and the game-over counter are static, so they outlive scene reloads.
 */
using UnityEngine;

using Ixrito.UI;
using Ixrito.Core;
using Ixrito.Core.Timers;
using Ixrito.Animation;

using UnityEngine.Advertisements;

using Ixrito.Advertisements;

public class Game : MonoBehaviour
{
	[SerializeField]
	private GameObject _herdMaxMessage;

	[SerializeField]
	private GameObject _herdSizeLabel;

	[SerializeField]
	private SpriteNumber _herdSizeValue;

	[SerializeField]
	private SpriteNumber _herdSizeTotal;

	[SerializeField]
	private TextMesh _debugDamageValue;

	[SerializeField]
	private SpriteNumber _currentLevel;

	[SerializeField]
	private Ixrito.UI.Touch _rewardButton;
	/// <summary>
	/// The -1 start makes the first UpdateHerdSize call see a change. This value is also what IDLE
	/// compares with the target and what level complete adds to the score.
	/// </summary>
	private int _lastHerdSize = -1;
	private int _score;

	[SerializeField]
	private GameObject _hints;

	[SerializeField]
	private GameObject _musicLoop;

	[SerializeField]
	private GameObject _loadingCamera;
	/// <summary>
	/// Seconds of unscaled time the hints stay up after sprites load, before the pirate list is
	/// checked.
	/// </summary>
	private float _loadDelay = 3f;

	private ILevelAnimation _animation;

	[SerializeField]
	private BackgroundScroller _backgroundScroller;

	[SerializeField]
	private Ixrito.UI.Touch _nextLevelButton;

	[SerializeField]
	private Ixrito.UI.Touch _mainMenuButton;

	[SerializeField]
	private Ixrito.UI.Touch _newSkinButton;

	[SerializeField]
	private Ixrito.UI.Touch _tapAreaUp;

	[SerializeField]
	private Ixrito.UI.Touch _tapAreaDown;

	[SerializeField]
	private Ixrito.UI.Touch[] _powerUpButton;
	[SerializeField]
	private Ixrito.UI.Touch _skipButton;

	[SerializeField]
	private SpriteNumber[] _powerUpCost;
	[SerializeField]
	private SpriteRenderer[] _powerUpSprite;
	/// <summary>
	/// One flag per power-up button, indexed by the button id OnPowerUp receives; created in
	/// Initialize.
	/// </summary>
	private bool[] _powerUp;

	private bool _boost;
	private bool _flameOn;
	private bool _increaseHerd;
	private bool _berserker;

	[SerializeField]
	private CooldownTimer _booster;

	[SerializeField]
	private Player _player;

	[SerializeField]
	private MenuManager _menuManager;

	[SerializeField]
	private SpriteNumber _money;

	private float _playTime;

	public enum GAME_MODE
	{
		EAT,
		GIGANTICUS,
		SURVIVAL,
		GOLD_RUSH
	}

	public static GAME_MODE GameMode = GAME_MODE.EAT;

	/// <summary>
	/// Static, so it keeps counting across scene loads. It is incremented on game over and on
	/// leaving from pause, and reset when a game-over ad is shown.
	/// </summary>
	private static int _gameOverCounter = 0;

	private bool _invincible;

	/// <summary>
	/// Invincibility ends once timeSinceLevelLoad reaches _timeToBeMortal; an animation ending at
	/// 12.0 gives mortality at 13.0.
	/// </summary>
	private float _invinciblePeriod = 1f;
	private float _timeToBeMortal;

	private bool _nextLevel;

	private bool _animationDone;
	private bool _skipAnimation;

	private bool _pause;
	private bool _resume;
	private bool _restart;
	private bool _mainMenu;
	private bool _newSkin;
	private bool _reward;

	private bool _deadPlayer;

	private bool _startAnimation;
	private bool _startSizeGiven;

	/// <summary>
	/// Only IDLE or STORMING_BEACH end up here, since UpdateIdle is the only place that pauses.
	/// </summary>
	private STATE _pauseReturnState;

	[SerializeField]
	private STATE _state = STATE.LIMBO;

	private bool _adDone;

	private float _timeToSpawn;

	private float _timeToContinue;

	private enum STATE
	{
		LIMBO,
		INITIALIZING,
		INITIALIZE_COOLDOWN,
		WAITING_FOR_INTRO,
		SHOWING_ANIMATION,
		IDLE,
		PAUSED,
		LOADING_MAIN_MENU,
		LOADING,
		LOADING_AD,
		SHOWING_AD,
		SHOWING_GAME_OVER,
		SHOWING_OUTTRO,
		STORMING_BEACH,
		SHOWING_LEVEL_COMPLETE,
		PRE_LOADING_NEXT_LEVEL,
		LOADING_NEXT_LEVEL,
		LOADING_SPRITES,
		LOADING_REWARDED_AD,
		SHOWING_REWARDED_AD,
		SHOWING_HINTS
	};

	private void Start()
	{
		// Restores normal time in case a previous scene left it at 0 from a pause.
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Only the most recent animation is kept; its start and done events just raise flags for
	/// Update to read.
	/// </summary>
	private void IncomingAnimation( ILevelAnimation anim )
	{
		_animation = anim;
		anim.OnStart += OnStartAnimation;
		anim.OnDone += OnAnimationDone;
	}

	private void OnStartAnimation( ILevelAnimation anim )
	{
		_startAnimation = true;
	}

	private void OnAnimationDone( ILevelAnimation anim )
	{
		_animationDone = true;
	}

	private bool _backgroundScrollerInitialized;
	private void OnBackgroundScrollerInitialized()
	{
		_backgroundScrollerInitialized = true;
	}

	private void Update()
	{
		// LevelManager counts from 0, so the label shows level index plus one.
		_currentLevel.SetNumber( LevelManager.CurrentLevel() + 1 );

		switch( _state )
		{
		case STATE.LIMBO:
			CellAI.EndOfLevel = false;
			// The skin override must be set before Load so the chosen skin's sprites are the ones
			// loaded.
			SpriteAnimationManager.OverrideAnimation( SkinAnimationSets._animationID, SkinAnimationSets._prefabStrings[ Loadout.Skin ] );
			SpriteAnimationManager.Load();
			_state = STATE.LOADING_SPRITES;
			break;

		case STATE.LOADING_SPRITES:
			if( SpriteAnimationManager.IsReady() )
			{
				// Unscaled time keeps the hint delay independent of timeScale, while world speed
				// stays 0 meanwhile.
				_timeToContinue = Time.unscaledTime + _loadDelay;
				EnvironmentSettings.Speed = 0f;

				_hints.SetActive( true );

				PirateList.Go();

				_state = STATE.SHOWING_HINTS;
			}

			break;

		case STATE.SHOWING_HINTS:
			if( Time.unscaledTime >= _timeToContinue )
			{
				if( PirateList.IsReady() )
				{
					// Handlers are attached before Init so the scroller's initialized and
					// animation events reach this object.
					_backgroundScroller.OnInitialized += OnBackgroundScrollerInitialized;
					_backgroundScroller.OnIncomingAnimation += IncomingAnimation;

					Difficulty.Load();
					_backgroundScroller.Init();

					_state = STATE.INITIALIZING;
				}
			}
			break;

		case STATE.INITIALIZING:
			if( _backgroundScrollerInitialized )
			{
				_backgroundScroller.Go();

				Initialize();

				// The grace period starts here, so a collision right at the start cannot end the
				// game.
				_player.SetPos( new Vector3( 3.5f, 0f, 0f ) );
				_invincible = true;
				_timeToBeMortal = _invinciblePeriod + Time.timeSinceLevelLoad;

				UpdatePowerUpUI();

				_state = STATE.INITIALIZE_COOLDOWN;
			}
			break;

		case STATE.INITIALIZE_COOLDOWN:
			// Runs for a single frame: it hides loading visuals and sets the world moving at speed
			// 1, with difficulty paused until the first animation request.
			_loadingCamera.SetActive( false );
			_hints.SetActive( false );
			_menuManager.ShowIntroMenu( false );
			_menuManager.ShowAnimationMenu();
			Difficulty.PauseDifficultyTimer( true );
			EnvironmentSettings.Speed = 1f;

			_state = STATE.WAITING_FOR_INTRO;
			break;

		case STATE.WAITING_FOR_INTRO:
			UpdateHerdSize();

			if( _startAnimation )
			{
				_startAnimation = false;
				Debug.Log( "Start animation" );
				_animation.StartAnimation();
				_menuManager.ShowIntroMenu( true );
				Difficulty.PauseDifficultyTimer( true );
				EnvironmentSettings.Speed = 0f;
				_player.StopHerd( true );
				_menuManager.ShowTapCamera( false );
				_menuManager.ShowAnimationMenu();

				_state = STATE.SHOWING_ANIMATION;
			}
			break;

		case STATE.SHOWING_ANIMATION:
			UpdateHerdSize();

			// The animation ends when it finishes or when skip is pressed; Skip is called only for
			// a press, then both paths stop and hide the animation.
			if( _animationDone || _skipAnimation )
			{
				_animationDone = false;

				if( _skipAnimation )
				{
					_skipAnimation = false;
					_animation.Skip();
				}

				_animation.StopAnimation();
				_animation.SetActive( false );
				_playTime = 0f;
				EnvironmentSettings.Speed = 1f;
				_player.Go();
				_player.StopHerd( false );
				_menuManager.ShowIntroMenu( false );
				_menuManager.ShowIngameMenu( GameMode );
				_menuManager.ShowTapCamera( true );
				// The grace period restarts after every animation.
				_invincible = true;
				_timeToBeMortal = _invinciblePeriod + Time.timeSinceLevelLoad;

				// The player starts with one member, so HerdStartSize 3 adds two, after the first
				// animation only.
				if( Loadout.HerdStartSize > 1 && !_startSizeGiven )
				{
					_startSizeGiven = true;
					for( int i = 1; i < Loadout.HerdStartSize; ++i )
					{
						_player.IncreaseHerd();
					}
				}

				Difficulty.PauseDifficultyTimer( false );

				_startAnimation = false;

				_herdSizeLabel.SetActive( true );
			
				_state = STATE.IDLE;
			}
			break;

		case STATE.IDLE:
			// Difficulty rises only in IDLE and is paused during animations.
			Difficulty.IncreaseDifficulty();

			UpdateHerdSize();

			if( _startAnimation )
			{
				_startAnimation = false;
				_animation.StartAnimation();
				_menuManager.ShowIntroMenu( true );
				Difficulty.PauseDifficultyTimer( true );
				EnvironmentSettings.Speed = 0f;
				_player.StopHerd( true );
				_menuManager.ShowTapCamera( false );
				_menuManager.ShowAnimationMenu();

				_state = STATE.SHOWING_ANIMATION;
			}
			else if( _lastHerdSize >= _backgroundScroller.Levels.TargetHerdSize() )
			{
				// Reaching the target herd size sends the scroller to its last sequence and
				// switches to STORMING_BEACH; the message object is destroyed after 3 seconds.
				_backgroundScroller.Levels.GoToLastSequence();
				_herdMaxMessage.SetActive( true );
				Destroy( _herdMaxMessage.gameObject, 3f );
				SoundManager.PlaySound( 22 );
				_state = STATE.STORMING_BEACH;
			}
			else
			{
				UpdateIdle();
			}

			_playTime += Time.deltaTime;
			break;

		case STATE.STORMING_BEACH:
			UpdateHerdSize();
			
			// Steering, power-ups, pause and game over keep working through UpdateIdle until the
			// level's sequence ends.
			if( _backgroundScroller.Levels.CurrentLevelDone() )
			{
				CellAI.EndOfLevel = true;
				EnvironmentSettings.Speed = 0f;
				_player.StopHerd( true );
				_menuManager.ShowTapCamera( false );
				_menuManager.ShowEndLevelMenu( true );

				// The final herd size is added to the score before it is saved and submitted, then
				// the next level is unlocked.
				ScoreCatcher.AddZombieScore( _lastHerdSize, Vector3.zero );
				ScoreCatcher.SaveScore();
				Leaderboards.SubmitScore( 0, ScoreStore.SavedScore, true, true );

				LevelManager.UnlockNextLevel();

				if( _rewardButton != null )
				{
					// The reward button appears only if the rewarded placement is ready at this
					// moment.
					if( Advertisement.isSupported && Advertisement.IsReady( UniAds.ITEM_OFFER ) )
					{
						_rewardButton.gameObject.SetActive( true );
					}
				}

				SoundManager.PlaySound( 23 );

				_state = STATE.SHOWING_LEVEL_COMPLETE;
			}
			else
			{
				UpdateIdle();
			}
			break;

		case STATE.SHOWING_LEVEL_COMPLETE:
			// Only one flag is handled per frame, in the order reward, next level, main menu, new
			// skin.
			if( _reward )
			{
				// Start and ad!
				// After add add 250 cash
				_reward = false;
				_rewardButton.gameObject.SetActive( false );
				_state = STATE.LOADING_REWARDED_AD;
			}
			else if( _nextLevel )
			{
				_nextLevel = false;
				_menuManager.ShowEndLevelMenu( false );
				_loadingCamera.SetActive( true );
				_state = STATE.PRE_LOADING_NEXT_LEVEL;
			}
			else if( _mainMenu )
			{
				_mainMenu = false;
				_menuManager.ShowEndLevelMenu( false );
				_loadingCamera.SetActive( true );
				MainMenu.Restart = false;
				_state = STATE.LOADING_MAIN_MENU;
			}
			else if( _newSkin )
			{
				_newSkin = false;
				_menuManager.ShowEndLevelMenu( false );
				_loadingCamera.SetActive( true );
				// The skin choice also advances the level before going to the main menu with
				// Restart set.
				LevelManager.GoToNextLevel();
				MainMenu.Restart = true;
				_state = STATE.LOADING_MAIN_MENU;
			}
			break;

		case STATE.PRE_LOADING_NEXT_LEVEL:
			LevelManager.GoToNextLevel();
			_state = STATE.LOADING_NEXT_LEVEL;

			UnityEngine.SceneManagement.Scene scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();

			// Reloads the current scene by build index; the level it shows comes from LevelManager
			// after GoToNextLevel.
			UnityEngine.SceneManagement.SceneManager.LoadScene( scene.buildIndex );
			
			break;

		case STATE.LOADING_REWARDED_AD:
			_adDone = false;
			// If the ad is no longer available, this returns to level complete with no reward.
			if( Advertisement.isSupported && Advertisement.IsReady( UniAds.ITEM_OFFER ) )
			{
				Advertisement.Show( UniAds.ITEM_OFFER, new ShowOptions
				{
					resultCallback = delegate( ShowResult result )
					{
						_adDone = true;
					}
				} );

				_state = STATE.SHOWING_REWARDED_AD;
			}
			else
			{
				_state = STATE.SHOWING_LEVEL_COMPLETE;
			}
			break;

		case STATE.SHOWING_REWARDED_AD:
			if( _adDone )
			{
				_adDone = false;
				// The 250 blocks are granted once the ad callback fires, whatever the show result.
				MoneyBlocks.AddBlocks( 250 );
				CoinCatcher.ThrowCoins( 10, Vector3.zero );

				_state = STATE.SHOWING_LEVEL_COMPLETE;
			}
			break;

		case STATE.LOADING_AD:
			// Waits 3 seconds of level time, set in UpdateIdle, before the ad. If no ad can show,
			// _adDone is set at once so SHOWING_AD moves on next frame.
			if( Time.timeSinceLevelLoad >= _timeToContinue )
			{
				_adDone = false;
				// Load ad.
				if( Advertisement.isSupported && Advertisement.IsReady( UniAds.GAME_OVER ) )
				{
					Advertisement.Show( UniAds.GAME_OVER, new ShowOptions
					{
						resultCallback = delegate( ShowResult result )
						{
							_adDone = true;
						}
					} );
				}
				else
				{
					_adDone = true;
				}
			
				_state = STATE.SHOWING_AD;
			}
			break;

		case STATE.SHOWING_AD:
			if( _adDone )
			{
				_adDone = false;
				_menuManager.ShowGameOverMenu( GameMode, !_deadPlayer, _score, string.Empty, true );
				_state = STATE.SHOWING_GAME_OVER;
			}
			break;
		case STATE.SHOWING_GAME_OVER:
			if( _mainMenu )
			{
				_mainMenu = false;
				_menuManager.ShowLoading();
				_loadingCamera.SetActive( true );
				MainMenu.Restart = false;
				_state = STATE.LOADING_MAIN_MENU;
			}
			else if( _restart )
			{
				_restart = false;
				// A restart from game over clears the saved score before going to the main menu
				// with Restart set.
				ScoreStore.SavedScore = 0;
				_menuManager.ShowLoading();
				_loadingCamera.SetActive( true );
				MainMenu.Restart = true;
				_state = STATE.LOADING_MAIN_MENU;
			}
			break;
		case STATE.PAUSED:
			
			// Escape resumes as well as pauses.
			if( _resume || Input.GetKeyDown( KeyCode.Escape ) )
			{
				_resume = false;
				_pause = false;
				Time.timeScale = 1f;
				_menuManager.ShowTapCamera( true );
				_menuManager.ShowIngameMenu( GameMode );
				_state = _pauseReturnState;
			}
			else if( _restart )
			{
				_restart = false;
				_gameOverCounter++;
				MainMenu.Restart = true;
				_loadingCamera.SetActive( true );
				_menuManager.ShowLoading();
				_state = STATE.LOADING_MAIN_MENU;
			}
			else if( _mainMenu )
			{
				_mainMenu = false;
				_gameOverCounter++;
				MainMenu.Restart = false;
				_loadingCamera.SetActive( true );
				_menuManager.ShowLoading();
				_state = STATE.LOADING_MAIN_MENU;
			}
			break;

		case STATE.LOADING_MAIN_MENU:
			// Time scale goes back to 1 before loading, since a pause may have left it at 0.
			// LOADING has no case, so the object waits there until the scene changes.
			Time.timeScale = 1f;
			UnityEngine.SceneManagement.SceneManager.LoadScene( "MainMenu" );
			_state = STATE.LOADING;
			break;
		}
	}

	private void UpdateHerdSize()
	{
		// Labels are rewritten only when the size changes.
		if( _lastHerdSize != _player.HerdSize() )
		{
			_lastHerdSize = _player.HerdSize();
			_herdSizeValue.SetNumber( _lastHerdSize );
			_herdSizeTotal.SetNumber( _backgroundScroller.Levels.TargetHerdSize() );
		}
	}

	private void UpdateIdle()
	{
		// Handles at most one action per frame; the first true branch wins, and later flags wait
		// for following frames. Needs at least three power-up buttons, since slots 0 to 2 are read
		// directly; with no input and no game over the player is stopped.
		if( _invincible )
		{
			if( Time.timeSinceLevelLoad >= _timeToBeMortal )
			{
				_invincible = false;
			}
		}
		
		if( ( _pause || Input.GetKeyDown( KeyCode.Escape ) ) && ( _state == STATE.IDLE || _state == STATE.STORMING_BEACH ) )
		{
			_pause = false;
			_resume = false;
			Time.timeScale = 0f;
			_menuManager.ShowTapCamera( false );
			_menuManager.ShowPauseMenu();

			_pauseReturnState = _state;
			_state = STATE.PAUSED;
		}
		else if( _tapAreaUp.IsDown() || Input.GetKey( KeyCode.UpArrow ) )
		{
			_player.Push( true );
		}
		else if( _tapAreaDown.IsDown() || Input.GetKey( KeyCode.DownArrow ) )
		{
			_player.Push( false );
		}
		else if( _boost )
		{
			_boost = false;
			SoundManager.PlaySound( 18 );
			_booster.Go();
		}
		else if( _flameOn )
		{
			_flameOn = false;
			_player.BurnNext();
		}
		else if( _increaseHerd )
		{
			_increaseHerd = false;
			SoundManager.PlaySound( 20 );
			_player.IncreaseHerd();
		}
		else if( _berserker )
		{
			_berserker = false;
			SoundManager.PlaySound( 19 );
			_player.DoubleRootSize();
		}
		else if( _powerUp[ 0 ] )
		{
			_powerUp[ 0 ] = false;
			PowerUpManager.UsePowerUp( 0 );
		}
		else if( _powerUp[ 1 ] )
		{
			_powerUp[ 1 ] = false;
			PowerUpManager.UsePowerUp( 1 );
		}
		else if( _powerUp[ 2 ] )
		{
			_powerUp[ 2 ] = false;
			PowerUpManager.UsePowerUp( 2 );
		}
		else if( IsGameOver() )
		{
			_gameOverCounter++;

			// Only EAT mode saves and submits the score, while every mode resets perks and the
			// saved score.
			switch( GameMode )
			{
			case GAME_MODE.EAT:
				ScoreCatcher.SaveScore();
				Leaderboards.SubmitScore( 0, ScoreStore.SavedScore, true, true );
				_score = ScoreStore.SavedScore;
				break;

			case GAME_MODE.GIGANTICUS:
				break;

			case GAME_MODE.SURVIVAL:
				break;
			}

			Loadout.ResetPerks();
			ScoreStore.SavedScore = 0;

			if( _musicLoop != null )
			{
				_musicLoop.SetActive( false );
			}

			SoundManager.PlaySound( 21 );

			if( _state == STATE.STORMING_BEACH )
			{
				EnvironmentSettings.Speed = 0f;
			}

			// The ad path needs no active postponement, a dead player and a ready ad; it resets
			// the counter and waits 3 seconds in LOADING_AD.
			if( AdPostponer.Postponed().TotalHours <= 0 &&
			    _deadPlayer == true && Advertisement.isSupported && Advertisement.IsReady( UniAds.GAME_OVER ) )
			{
				_gameOverCounter = 0;
				_menuManager.ShowGameOverMenu( GameMode, _deadPlayer == false, _score, string.Empty, false );
				_timeToContinue = Time.timeSinceLevelLoad + 3f;
				_state = STATE.LOADING_AD;
			}
			else
			{
				_menuManager.ShowGameOverMenu( GameMode, _deadPlayer == false, _score, string.Empty, true );
				_state = STATE.SHOWING_GAME_OVER;
			}
		}
		else
		{
			_player.Stop();
		}
	}

	/// <summary>
	/// Subscribes to UI, power-up, player and booster events. OnDestroy removes only the
	/// MoneyBlocks and PowerUpManager handlers.
	/// </summary>
	private void Initialize()
	{
		_money.SetNumber( MoneyBlocks.Blocks );
		MoneyBlocks.OnChanged += OnBlocksChanged;

		if( _rewardButton != null )
		{
			_rewardButton.OnUp += OnReward;
		}

		_menuManager.OnPause += OnPause;
		_menuManager.OnResume += OnResume;
		_menuManager.OnRestart += OnRestart;
		_menuManager.OnMainMenu += OnMainMenu;

		_powerUp = new bool[ _powerUpButton.Length ];
		for( int i = 0; i < _powerUpButton.Length; ++i )
		{
			_powerUp[ i ] = false;
			_powerUpButton[ i ].OnUp += OnPowerUp;
		}

		_skipButton.OnUp += OnSkipIntro;

		PowerUpManager.PowerUpUsed += PowerUpUsed;
		PowerUpManager.OnPowerUpsChanged += UpdatePowerUpUI;

		_player.OnGrow += OnGrow;
		_player.OnDie += OnDie;
		_player.OnSplit += OnSplit;

		_booster.OnStart += OnBoost;
		_booster.OnReady += OnBoostReady;
		_booster.OnStop += OnRevert;

		_booster.Init( 4f, 0f );

		DestructableObject.SetHerdDamageMultiplier( 1 );

		_nextLevelButton.OnUp += OnNextLevel;
		_mainMenuButton.OnUp += OnMainMenu;
		_newSkinButton.OnUp += OnSkinMenu;
	}

	private void OnDestroy()
	{
		MoneyBlocks.OnChanged -= OnBlocksChanged;

		PowerUpManager.PowerUpUsed -= PowerUpUsed;
		PowerUpManager.OnPowerUpsChanged -= UpdatePowerUpUI;
	}

	[ContextMenu( "BOOST" )]
	private void BoostTest()
	{
		_boost = true;
	}

	[ContextMenu( "XL" )]
	private void BerserkerTest()
	{
		_berserker = true;
	}

	[ContextMenu( "HERD" )]
	private void HerdTest()
	{
		_increaseHerd = true;
	}

	[ContextMenu( "BURN" )]
	private void BurnTest()
	{
		_flameOn = true;
	}

	private void PowerUpUsed( PowerUpManager.POWER_UP powerUp )
	{
		switch( powerUp )
		{
		case PowerUpManager.POWER_UP.BOOST:
			_boost = true;
			break;

		case PowerUpManager.POWER_UP.FLAME_ON:
			_flameOn = true;
			break;

		case PowerUpManager.POWER_UP.INCREASE_HORDE:
			_increaseHerd = true;
			break;

		case PowerUpManager.POWER_UP.BERSERKER:
			_berserker = true;
			break;
		}
	}

	private void OnBlocksChanged( int blocks )
	{
		UpdatePowerUpUI();
		_money.SetNumber( blocks );
	}

	private void OnPause()
	{
		_pause = true;
	}

	private void OnResume()
	{
		_resume = true;
	}

	private void OnRestart()
	{
		_restart = true;
	}

	private void OnMainMenu( int buttonId )
	{
		_mainMenu = true;
	}

	private void OnSkinMenu( int buttonId )
	{
		_newSkin = true;
	}

	private void OnGrow( float mass )
	{
	}

	private void OnSplit()
	{
	}

	private void OnDie()
	{
	}

	private bool IsGameOver()
	{
		bool gameOver = false;

		// Death counts only after the grace period; _deadPlayer then selects the ad path and is
		// negated for the game-over menu.
		if( _invincible == false )
		{
			if( _player.IsDead() )
			{
				_deadPlayer = true;
				gameOver = true;
			}
		}

		return( gameOver );
	}

	public void OnSkipIntro( int buttonId )
	{
		_skipAnimation = true;
	}

	public void OnPowerUp( int buttonId )
	{
		// buttonId indexes _powerUp, so button ids must run from 0 to the button count minus one.
		_powerUp[ buttonId ] = true;
	}

	private void OnBoost()
	{
		// Boost changes formation and sets speed 2 only while the world moves; at speed 0, as in
		// animations or the level end, it does nothing.
		if( EnvironmentSettings.Speed != 0f )
		{
			_player.ChangeFormation( Herd.FORMATION.SINGLE_FILE_MERGED );
			EnvironmentSettings.Speed = 2f;
		}
	}

	private void OnRevert()
	{
		_player.ChangeFormation( Herd.FORMATION.PYRAMID );
		// The formation always reverts, but speed returns to 1 only if the world wasn't stopped
		// meanwhile.
		if( EnvironmentSettings.Speed != 0f )
		{
			EnvironmentSettings.Speed = 1f;
		}
	}

	private void OnBoostReady()
	{

	}

	public void OnNextLevel( int buttonId )
	{
		_nextLevel = true;
	}

	private void UpdatePowerUpUI()
	{
		PowerUpManager.POWER_UP powerUp;
		int cost;

		// _powerUpCost and _powerUpSprite share the button index, so they need at least as many
		// entries as buttons. Empty slots are hidden, and a cost shows red when the blocks can't
		// cover it, yellow otherwise.
		for( int i = 0; i < _powerUpButton.Length; ++i )
		{
			powerUp = PowerUpManager.PowerUp( i );
			if( powerUp == PowerUpManager.POWER_UP.NONE )
			{
				_powerUpButton[ i ].gameObject.SetActive( false );
			}
			else
			{
				_powerUpButton[ i ].gameObject.SetActive( true );
				cost = PowerUpManager.Cost( powerUp );
				_powerUpSprite[ i ].sprite = PowerUpManager.Background( powerUp );

				if( MoneyBlocks.Blocks < cost )
				{
					_powerUpCost[ i ].Colour = Color.red;
				}
				else
				{
					_powerUpCost[ i ].Colour = Color.yellow;
				}

				_powerUpCost[ i ].SetNumber( cost );
				_powerUpCost[ i ].UpdateColour();
			}
		}
	}

	private void OnReward( int buttonID )
	{
		_reward = true;
	}
}
