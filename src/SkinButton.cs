/*
 * One skin choice in the picker. A release on its Touch raises OnClick with this button's
 * SkinIndex rather than the button id, and SetMode switches between the locked look with a cost
 * and the unlocked start label.
 */
using UnityEngine;
using System;
using Ixrito.UI;

public class SkinButton : MonoBehaviour
{
	[SerializeField]
	private GameObject _startText;
	[SerializeField]
	private GameObject _lockedText;
	[SerializeField]
	private Touch _button;
	[SerializeField]
	private SpriteNumber _cost;

	public int SkinIndex;
	public Action<int> OnClick;

	void Start ()
	{
		// The serialized _button is replaced by the Touch on this same object.
		_button = GetComponent<Touch>();
		_button.OnUp += OnButtonUp;
	}

	void Update ()
	{

	}

	void OnButtonUp(int buttonId)
	{
		if (OnClick != null)
			OnClick(SkinIndex);
	}

	public void SetMode(bool locked, int cost)
	{
		// Child references that are null are skipped. The cost is written only in the locked case.
		if (locked)
		{
			if (_startText != null)
				_startText.SetActive(false);
			
			if (_lockedText != null)
			_lockedText.SetActive(true);

			if (_cost != null)
				_cost.SetNumber(cost);
		}
		else
		{
			if (_startText != null)
				_startText.SetActive(true);
			
			if (_lockedText != null)
			_lockedText.SetActive(false);
		}
	}
}
