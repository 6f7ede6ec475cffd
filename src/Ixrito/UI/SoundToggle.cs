using UnityEngine;
using Ixrito.Core;

namespace Ixrito.UI
{
	/// <summary>
	/// Turns sound on or off and remembers it; the optional _offMark shows while sound is off.
	/// </summary>
	public class SoundToggle : MonoBehaviour
	{
		[SerializeField] private GameObject _offMark;

		private void Start()
		{
			ShowState();
		}

		public void Toggle()
		{
			SoundManager.SoundOn = !SoundManager.SoundOn;
			ShowState();
		}

		private void ShowState()
		{
			if (_offMark != null)
			{
				_offMark.SetActive(!SoundManager.SoundOn);
			}
		}
	}
}
