/*
 * Shows the pre-game loadout panel and reports its button presses. Start subscribes each Touch
 * button's release to a private handler that forwards the button id to a matching public Action,
 * and OnDestroy removes those subscriptions. The owning menu listens to the Actions and calls
 * Refresh after any change. Refresh redraws the level, money, selected skin and both purchase
 * offers from static game state, while Update re-runs only the ad-timer part each frame so the
 * countdown keeps moving.
 */
using UnityEngine;
using System;
using Ixrito.UI;
using Ixrito.Advertisements;

public class LoadoutMenu : MonoBehaviour
{
	[SerializeField]
	private SpriteNumber _money;
	[SerializeField]
	private Touch _backButton;
	[SerializeField]
	private Touch _skinButton;
	[SerializeField]
	private Touch _goButton;
	[SerializeField]
	private Touch _nextLevelButton;
	[SerializeField]
	private Touch _previousLevelButton;
	[SerializeField]
	private Touch _biggerHerdButton;
	[SerializeField]
	private Touch _removeAdsButton;

	[SerializeField]
	private GameObject[] _skin;

	[SerializeField]
	private GameObject _removeAdsCheckMark;
	[SerializeField]
	private GameObject _biggerHerdCheckMark;
	[SerializeField]
	private SpriteNumber _removeAdCost;
	[SerializeField]
	private SpriteNumber _biggerHerdCost;

	[SerializeField]
	private SpriteNumber _currentLevel;

	[SerializeField]
	private GameObject _resetScore;

	[SerializeField]
	private TextMesh _duration;

	/// <summary>
	/// Each Action receives the id of the Touch button that raised it and is invoked only when a
	/// handler is attached.
	/// </summary>
	public Action<int> OnBack;
	public Action<int> OnSkin;
	public Action<int> OnGo;
	public Action<int> OnNextLevel;
	public Action<int> OnPreviousLevel;
	public Action<int> OnRemoveAds;
	public Action<int> OnBiggerHerd;

	void Start ()
	{
		_backButton.OnUp += OnBackButton;
		_skinButton.OnUp += OnSkinButton;
		_goButton.OnUp += OnGoButton;
		_nextLevelButton.OnUp += OnNextLevelButton;
		_previousLevelButton.OnUp += OnPreviousLevelButton;	
		_biggerHerdButton.OnUp += OnBiggerHerdButton;
		_removeAdsButton.OnUp += OnRemoveAdsButton;
	}

	void OnDestroy()
	{
		_backButton.OnUp -= OnBackButton;
		_skinButton.OnUp -= OnSkinButton;
		_goButton.OnUp -= OnGoButton;
		_nextLevelButton.OnUp -= OnNextLevelButton;
		_previousLevelButton.OnUp -= OnPreviousLevelButton;	
		_biggerHerdButton.OnUp -= OnBiggerHerdButton;
		_removeAdsButton.OnUp -= OnRemoveAdsButton;
	}

	void Update ()
	{
		RefreshAdPostponer();
	}

	public void Refresh()
	{
		// The level shows one higher than the stored value, so a CurrentLevel of 0 displays as 1.
		_currentLevel.SetNumber(LevelManager.CurrentLevel() + 1);
		_money.SetNumber(MoneyBlocks.Blocks);
		for (int i = 0; i < _skin.Length; i++)
		{
			// Only the skin object whose index equals Loadout.Skin stays active.
			_skin[i].SetActive(i == Loadout.Skin);
		}

		// A herd start size above one counts as bought, so the check mark replaces the cost.
		// Otherwise the cost is red below 200 blocks, the amount MainMenu spends on it: 150 blocks
		// shows red, 250 yellow.
		if (Loadout.HerdStartSize > 1)
		{
			_biggerHerdCost.gameObject.SetActive(false);
			_biggerHerdCheckMark.SetActive(true);
		}
		else
		{
			if (MoneyBlocks.Blocks < 200)
				_biggerHerdCost.Colour = Color.red;
			else
				_biggerHerdCost.Colour = Color.yellow;

			_biggerHerdCost.UpdateColour();
			_biggerHerdCost.gameObject.SetActive(true);
			_biggerHerdCheckMark.SetActive(false);
		}

		RefreshAdPostponer();

		if (MoneyBlocks.Blocks < 300)
			_removeAdCost.Colour = Color.red;
		else
			_removeAdCost.Colour = Color.yellow;

		_removeAdCost.UpdateColour();
		
		// The warning appears when the selected level is not the furthest one reached and a score
		// is saved, the case in which starting the level clears that score.
		if (LevelManager.CurrentLevel() != LevelManager.MostCurrentLevel() && ScoreStore.SavedScore != 0)
			_resetScore.SetActive(true);
		else
			_resetScore.SetActive(false);
	}

	private void RefreshAdPostponer()
	{
		// A positive remaining time means ads are postponed. The check mark replaces the 300-block
		// cost, and the time is shown as (hh:mm:ss), so 1 h 5 min 9 s gives (01:05:09).
		TimeSpan timer = AdPostponer.Postponed();
		if (timer.TotalSeconds > 0)
		{
			_duration.text = "(" + timer.Hours.ToString("D2") + ":" + timer.Minutes.ToString("D2") + ":" + timer.Seconds.ToString("D2") + ")";
			_duration.gameObject.SetActive(true);

			_removeAdsCheckMark.SetActive(true);
			_removeAdCost.gameObject.SetActive(false);
		}
		else
		{
			_removeAdsCheckMark.SetActive(false);
			_duration.gameObject.SetActive(false);
			_removeAdCost.gameObject.SetActive(true);
		}
	}

	private void OnBackButton(int id)
	{
		if (OnBack != null)
			OnBack(id);
	}

	private void OnSkinButton(int id)
	{
		if (OnSkin != null)
			OnSkin(id);
	}

	private void OnGoButton(int id)
	{
		if (OnGo != null)
			OnGo(id);
	}

	private void OnNextLevelButton(int id)
	{
		if (OnNextLevel != null)
			OnNextLevel(id);
	}

	private void OnPreviousLevelButton(int id)
	{
		if (OnPreviousLevel != null)
			OnPreviousLevel(id);
	}

	private void OnBiggerHerdButton(int id)
	{
		if (OnBiggerHerd != null)
			OnBiggerHerd(id);
	}

	private void OnRemoveAdsButton(int id)
	{
		if (OnRemoveAds != null)
			OnRemoveAds(id);
	}
	
}
