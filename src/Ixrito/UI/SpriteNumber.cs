using System.Collections.Generic;
using UnityEngine;

namespace Ixrito.UI
{
	/// <summary>
	/// Shows a number as a row of digit sprites, one child SpriteRenderer per digit; Colour takes
	/// effect on UpdateColour.
	/// </summary>
	public class SpriteNumber : MonoBehaviour
	{
		[SerializeField] private Sprite[] _digits = new Sprite[0];
		[SerializeField] private float _spacing = 0.5f;
		public Color Colour = Color.white;

		private int _number;
		private List<SpriteRenderer> _renderers = new List<SpriteRenderer>();

		public void SetNumber(int number)
		{
			_number = number;
			string text = _number.ToString();
			for (int i = 0; i < text.Length; i++)
			{
				if (i == _renderers.Count)
				{
					GameObject digit = new GameObject("Digit" + i);
					digit.transform.parent = transform;
					digit.transform.localPosition = new Vector3(i * _spacing, 0f, 0f);
					_renderers.Add(digit.AddComponent<SpriteRenderer>());
				}
				// A minus sign has no digit sprite and shows blank.
				int value = text[i] - '0';
				_renderers[i].sprite = (value >= 0 && value < _digits.Length) ? _digits[value] : null;
				_renderers[i].gameObject.SetActive(true);
			}
			for (int i = text.Length; i < _renderers.Count; i++)
			{
				_renderers[i].gameObject.SetActive(false);
			}
		}

		public void UpdateColour()
		{
			for (int i = 0; i < _renderers.Count; i++)
			{
				_renderers[i].color = Colour;
			}
		}
	}
}
