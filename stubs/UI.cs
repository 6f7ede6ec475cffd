// Stand-in for UnityEngine.UI's Text, InputField and Slider: plain values that the game and the host set and read.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
		public Color color = new Color(0.19607843f, 0.19607843f, 0.19607843f);
	}

	public class InputField : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}
}
