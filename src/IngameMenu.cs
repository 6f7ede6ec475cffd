/*
 * Shows or hides the in-game overlay and passes its pause button's release on to the OnPause
 * callback, which is wired up in Start.
 */
using UnityEngine;
using System;
using Ixrito.UI;

public class IngameMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject _ingameMenu;

    [SerializeField]
    private Touch _pauseButton;

    public Action OnPause;

	void Start()
    {
        _pauseButton.OnUp += OnPauseButton;
	}
	
	void Update()
	{

    }

    public void OnPauseButton(int buttonId)
    {
        if (OnPause != null)
        {
            OnPause();
        }
    }

    public void Show(bool show)
    {
        _ingameMenu.SetActive(show);
    }
}
