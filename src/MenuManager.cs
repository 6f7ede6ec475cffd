/*
 * Coordinates the in-game menus. It relays pause, resume, restart and main-menu events from the
 * in-game, pause and game-over menus to its own Actions, which fire only when subscribed. Its Show
 * methods set which of these panels is visible. OnMainMenu is raised with 0 whichever menu
 * triggered it.
 */
using UnityEngine;
using System;

public class MenuManager : MonoBehaviour
{
	[SerializeField]
	private IngameMenu _gameMenu;
	[SerializeField]
	private PauseMenu _pauseMenu;
	[SerializeField]
	private GameOverMenu _gameOverMenu;
	[SerializeField]
	private GameObject _loading;
	[SerializeField]
	private GameObject _introMenu;
	[SerializeField]
	private GameObject _endLevelMenu;
	[SerializeField]
	private GameObject _tap;

	public Action OnPause;
	public Action OnResume;
	public Action OnRestart;
	public Action<int> OnMainMenu;

	void Start ()
	{
		_gameMenu.OnPause += OnPauseButton;
		_pauseMenu.OnResume += OnResumeButton;
		_pauseMenu.OnRestart += OnRestartButton;
		_pauseMenu.OnMainMenu += OnMainMenuButton;
		_gameOverMenu.OnMainMenu += OnMainMenuButton;
		_gameOverMenu.OnRestart += OnRestartButton;
	}
	
	void Update ()
	{
	}

	private void OnPauseButton()
	{
		if (OnPause != null)
			OnPause();
	}

	private void OnResumeButton()
	{
		if (OnResume != null)
			OnResume();
	}

	private void OnRestartButton()
	{
		if (OnRestart != null)
			OnRestart();
	}

	private void OnMainMenuButton()
	{
		// The int carries no button id here, and 0 is always passed.
		if (OnMainMenu != null)
			OnMainMenu(0);
	}

	public void ShowTapCamera(bool show)
	{
		_tap.SetActive(show);
	}

	public void ShowIntroMenu(bool show)
	{
		_introMenu.SetActive(show);
	}

	/// <summary>
	/// The in-game menu is hidden whether the end-level menu is being shown or hidden.
	/// </summary>
	public void ShowEndLevelMenu(bool show)
	{
		_gameMenu.Show(false);
		_endLevelMenu.SetActive(show);
	}

	public void ShowAnimationMenu()
	{
		_gameMenu.Show(false);
	}

	/// <summary>
	/// This method, ShowPauseMenu and ShowLoading each show one of the in-game menu, the pause
	/// canvas and the loading object and hide the other two, and all three hide the game-over menu.
	/// </summary>
	public void ShowIngameMenu(Game.GAME_MODE mode)
	{
		_gameMenu.Show(true);
		_pauseMenu.ShowCanvas(false);
		_loading.SetActive(false);
		_gameOverMenu.Show(false);
	}

	public void ShowPauseMenu()
	{
		_gameMenu.Show(false);
		_pauseMenu.ShowCanvas(true);
		_loading.SetActive(false);
		_gameOverMenu.Show(false);
	}

	public void ShowLoading()
	{
		_gameMenu.Show(false);
		_pauseMenu.ShowCanvas(false);
		_loading.SetActive(true);
		_gameOverMenu.Show(false);
	}

	/// <summary>
	/// Hides the tap prompt and the other panels, and fills the game-over UI before showing it.
	/// </summary>
	public void ShowGameOverMenu(Game.GAME_MODE mode, bool won, int score, string time, bool showButtons)
	{
		ShowTapCamera(false);
		_gameMenu.Show(false);
		_pauseMenu.ShowCanvas(false);
		_loading.SetActive(false);
		_gameOverMenu.SetUI(mode, won, score, time, showButtons);
		_gameOverMenu.Show(true);
	}
}
