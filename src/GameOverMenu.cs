/*
 * Shows the end-of-game panel and lets the game react to the main-menu and restart buttons through
 * the OnMainMenu and OnRestart callbacks. Start hooks each button's OnUp event to a handler, and
 * the highscore button opens the leaderboards directly. SetUI chooses the visible labels per game
 * mode. EAT shows the score and SURVIVAL shows the time. GIGANTICUS shows the time only when won,
 * shows neither otherwise, and switches between the game-over and cleared headings.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Ixrito.UI;

public class GameOverMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject _menu;

    [SerializeField]
    private GameObject _gameOverText;

    [SerializeField]
    private Text _clearedText;

    [SerializeField]
    private Text _scoreText;

    [SerializeField]
    private Text _scoreValue;

    [SerializeField]
    private Text _timeText;

    [SerializeField]
    private Text _timeValue;

    [SerializeField]
    private Touch _mainMenuButton;

    [SerializeField]
    private Touch _restartButton;

    [SerializeField]
    private Touch _highscoreButton;

    public Action OnMainMenu;
    public Action OnRestart;

    /// <summary>
    /// The button id is ignored, and nothing happens when no action is subscribed.
    /// </summary>
    public void OnMainMenuButton(int buttonId)
    {
        if (OnMainMenu != null)
        {
            OnMainMenu();
        }
    }

    public void OnRestartButton(int buttonId)
    {
        if (OnRestart != null)
        {
            OnRestart();
        }
    }

    public void Show(bool show)
    {
        _menu.SetActive(show);
    }

    void Start()
    {
        // Handlers are attached only in Start, so each button is wired once per component start.
        _mainMenuButton.OnUp += OnMainMenuButton;
        _restartButton.OnUp += OnRestartButton;
        _highscoreButton.OnUp += OnHighscore;
    }

    public void OnHighscore(int buttonId)
    {
        Leaderboards.ShowLeaderboards(true);
    }

    public void SetUI(Game.GAME_MODE mode, bool won, int score, string time, bool showButtons)
    {
        // One flag controls the visibility of all three buttons, whatever the mode.
        _mainMenuButton.gameObject.SetActive(showButtons);
        _restartButton.gameObject.SetActive(showButtons);
        _highscoreButton.gameObject.SetActive(showButtons);

        // A mode not handled below leaves every label exactly as it was.
        switch (mode)
        {
            case Game.GAME_MODE.EAT:
                _gameOverText.SetActive(true);
                _clearedText.gameObject.SetActive(false);

                _scoreText.gameObject.SetActive(true);
                _scoreValue.gameObject.SetActive(true);

                _timeText.gameObject.SetActive(false);
                _timeValue.gameObject.SetActive(false);

                // The score is concatenated onto an empty string to form the label text, so 150
                // becomes "150".
                _scoreValue.text = "" + score;
                break;
            case Game.GAME_MODE.GIGANTICUS:
                if (won)
                {
                    _gameOverText.SetActive(false);
                    _clearedText.gameObject.SetActive(true);

                    _timeText.gameObject.SetActive(true);
                    _timeValue.gameObject.SetActive(true);

                    _timeValue.text = time;
                }
                else
                {
                    _gameOverText.SetActive(true);
                    _clearedText.gameObject.SetActive(false);

                    _timeText.gameObject.SetActive(false);
                    _timeValue.gameObject.SetActive(false);
                }

                // The score labels are hidden whether the round was won or lost.
                _scoreText.gameObject.SetActive(false);
                _scoreValue.gameObject.SetActive(false);
                break;
            case Game.GAME_MODE.SURVIVAL:
                _gameOverText.SetActive(true);
                _clearedText.gameObject.SetActive(false);

                _scoreText.gameObject.SetActive(false);
                _scoreValue.gameObject.SetActive(false);

                _timeText.gameObject.SetActive(true);
                _timeValue.gameObject.SetActive(true);

                _timeValue.text = time;
                break;
        }
    }
}
