// Stand-in for UnityEngine's Camera (orthographic, looking along +z), Screen (800 x 480) and Resolution.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] private float _orthographicSize = 5f;
		[SerializeField] private float _fieldOfView = 60f;

		/// <summary>The enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine._objects)
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled)
						return camera;
				}
				return null;
			}
		}

		public float fieldOfView { get { return _fieldOfView; } }

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Always orthographic and blind to the camera's rotation, and fieldOfView never enters it;
		/// Unity uses the rotation and the projection mode.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float halfHeight = _orthographicSize;
			float halfWidth = halfHeight * aspect;
			return new Vector3(
				((position.x - eye.x) / (2f * halfWidth) + 0.5f) * Screen.width,
				((position.y - eye.y) / (2f * halfHeight) + 0.5f) * Screen.height,
				position.z - eye.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}

		/// <summary>z is the distance in front of the camera.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float halfHeight = _orthographicSize;
			float halfWidth = halfHeight * aspect;
			return new Vector3(eye.x + (position.x - 0.5f) * 2f * halfWidth, eye.y + (position.y - 0.5f) * 2f * halfHeight, eye.z + position.z);
		}
	}

	public static class Screen
	{
		private static int _width = 800;
		private static int _height = 480;

		public static int width { get { return _width; } }

		public static int height { get { return _height; } }

		/// <summary>The display's resolution.</summary>
		public static Resolution currentResolution { get { return new Resolution(800, 480); } }

		/// <summary>
		/// Takes effect at once here; Unity applies the new size when the current frame is
		/// finished.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			_width = width;
			_height = height;
		}

		internal static void Reset()
		{
			_width = 800;
			_height = 480;
		}
	}

	public struct Resolution
	{
		internal Resolution(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; }

		public int height { get; }
	}
}
