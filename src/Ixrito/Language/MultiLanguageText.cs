/*
 * Fills each assigned TextMesh with the text and character size for the current language once at
 * Start, then shifts the object vertically by that language's offset.
 */
using UnityEngine;
using Ixrito.Language;
using UnityEngine.UI;


namespace Ixrito.Language
{
    public class MultiLanguageText : MonoBehaviour
    {
        [SerializeField]
        private Texts.TEXTS _content;
        [SerializeField]
		private TextMesh[] _text;

        private void Start()
        {
			for (int i = 0; i < _text.Length; i++)
			{
				_text[i].text = Texts.Get(_content);
				_text[i].characterSize = Texts.GetSize(_content);
			}
            transform.Translate(0, Texts.GetOffsetY(), 0, Space.Self);
        }
    }
}
