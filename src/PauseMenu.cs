/*
 * Shows the pause panel and turns its Touch button events into the parameterless OnResume,
 * OnRestart and OnMainMenu Actions that MenuManager listens to. The high-score and sound buttons
 * act directly, without raising an Action.
 */
using UnityEngine;
using System;
using Ixrito.UI;
using Ixrito.Core;

public class PauseMenu : MonoBehaviour
{
	[SerializeField]
	private GameObject _menu;
	[SerializeField]
	private Touch _resumeButton;
	[SerializeField]
	private Touch _restartButton;
	[SerializeField]
	private Touch _mainMenuButton;
	[SerializeField]
	private Touch _highScoreButton;
	[SerializeField]
	private Touch _soundToggleButton;
	[SerializeField]
	private SoundToggle _soundToggle;

	public Action OnResume;
	public Action OnRestart;
	public Action OnMainMenu;

	private void OnSoundToggle(int buttonId)
	{
		_soundToggle.Toggle();
	}

	void Start ()
	{

		_resumeButton.OnUp += OnResumeButton;
		_restartButton.OnUp += OnRestartButton;
		_mainMenuButton.OnUp += OnMainMenuButton;
		_highScoreButton.OnUp += OnHighscore;
		// The sound toggles on press, while the other buttons act on release.
		_soundToggleButton.OnDown += OnSoundToggle;
	}
	
	void Update ()
	{
		
	}

	public void OnResumeButton(int buttonId)
	{
		// Raised only when a listener is attached; the button id is dropped.
		if (OnResume != null)
			OnResume();
	}

	public void OnRestartButton(int buttonId)
	{
		if (OnRestart != null)
			OnRestart();
	}

	public void OnHighscore(int buttonId)
	{
		Leaderboards.ShowLeaderboards(true);
	}

	public void OnMainMenuButton(int buttonId)
	{
		if (OnMainMenu != null)
			OnMainMenu();
	}

	public void ShowCanvas(bool show)
	{
		_menu.SetActive(show);
	}
}
