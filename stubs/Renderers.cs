// Stand-in for UnityEngine's renderers, Material, Sprite and TextMesh: the art is blank, only the values are kept.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] private bool _enabled = true;
		[SerializeField] private string _sortingLayerName = "Default";
		[SerializeField] private int _sortingOrder;
		private Material _material;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		/// <summary>The renderer's own material, made on first use.</summary>
		public Material material
		{
			get
			{
				if ((object)_material == null)
					_material = new Material();
				return _material;
			}
		}

		public string sortingLayerName
		{
			get { return _sortingLayerName; }
			set { _sortingLayerName = value; }
		}

		public int sortingOrder
		{
			get { return _sortingOrder; }
			set { _sortingOrder = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField] private Sprite _sprite;
		[SerializeField] private Color _color = Color.white;

		public Sprite sprite
		{
			get { return _sprite; }
			set { _sprite = value; }
		}

		public Color color
		{
			get { return _color; }
			set { _color = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		internal Material()
		{
		}

		public Color color { get; set; } = Color.white;
	}

	/// <summary>A name is all a sprite holds here.</summary>
	public class Sprite : Object
	{
	}

	public class TextMesh : Component
	{
		[SerializeField] private string _text = string.Empty;
		[SerializeField] private float _characterSize = 1f;

		public string text
		{
			get { return _text; }
			set { _text = value; }
		}

		public float characterSize
		{
			get { return _characterSize; }
			set { _characterSize = value; }
		}
	}
}
