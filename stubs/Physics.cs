// Stand-in for Unity's colliders, Rigidbody2D and physics in the XY plane: bodies move, overlaps raise trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		[SerializeField] private bool _isTrigger;
		[SerializeField] private Vector2 _offset;

		public bool isTrigger
		{
			get { return _isTrigger; }
			set { _isTrigger = value; }
		}

		public Vector2 offset
		{
			get { return _offset; }
			set { _offset = value; }
		}

		/// <summary>Whether the world point lies in the collider.</summary>
		public bool OverlapPoint(Vector2 point)
		{
			return Physics.Describe(this).Contains(point.x, point.y);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		[SerializeField] private Vector2 _size = new Vector2(1f, 1f);

		public Vector2 size
		{
			get { return _size; }
			set { _size = value; }
		}
	}

	public class CircleCollider2D : Collider2D
	{
		[SerializeField] private float _radius = 0.5f;

		public float radius
		{
			get { return _radius; }
			set { _radius = value; }
		}
	}

	public class Collider : Component
	{
		[SerializeField] private bool _enabled = true;
		[SerializeField] private bool _isTrigger;
		[SerializeField] private Vector3 _center;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public bool isTrigger
		{
			get { return _isTrigger; }
			set { _isTrigger = value; }
		}

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] private Vector3 _size = Vector3.one;

		public Vector3 size
		{
			get { return _size; }
			set { _size = value; }
		}
	}

	public class SphereCollider : Collider
	{
		[SerializeField] private float _radius = 0.5f;

		public float radius
		{
			get { return _radius; }
			set { _radius = value; }
		}
	}

	/// <summary>Moves its object each fixed step: gravity (-9.81 times gravityScale), then drag, then velocity.</summary>
	public class Rigidbody2D : Component
	{
		[SerializeField] private Vector2 _velocity;
		[SerializeField] private float _drag;
		[SerializeField] private float _gravityScale = 1f;

		public Vector2 velocity
		{
			get { return _velocity; }
			set { _velocity = value; }
		}

		public float drag
		{
			get { return _drag; }
			set { _drag = value; }
		}

		public float gravityScale
		{
			get { return _gravityScale; }
			set { _gravityScale = value; }
		}
	}

	public class Collision2D
	{
		internal Collision2D(GameObject gameObject)
		{
			this.gameObject = gameObject;
		}

		/// <summary>The other collider's body's object, or the collider's own when it has no body.</summary>
		public GameObject gameObject { get; }
	}

	/// <summary>The part of Unity's 2D layer collision matrix that the host sets: pairs of layers whose colliders never touch.</summary>
	public static class Physics2D
	{
		private static readonly HashSet<int> _ignoredLayers = new HashSet<int>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
				_ignoredLayers.Add(Pair(layer1, layer2));
			else
				_ignoredLayers.Remove(Pair(layer1, layer2));
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return _ignoredLayers.Contains(Pair(layer1, layer2));
		}

		private static int Pair(int layer1, int layer2)
		{
			return Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
		}
	}

	public static class Physics
	{
		/// <summary>A collider as it stands in the world: a circle (A = radius) or an upright box (A, B = half sizes).</summary>
		internal class Shape
		{
			public Component Collider;
			public Rigidbody2D Body;
			public bool Flat;
			public bool Trigger;
			public bool Round;
			public float X, Y, A, B;

			public bool Contains(float x, float y)
			{
				float dx = x - X, dy = y - Y;
				return Round ? dx * dx + dy * dy <= A * A : Math.Abs(dx) <= A && Math.Abs(dy) <= B;
			}

			public bool Overlaps(Shape other)
			{
				if (Round && other.Round)
					return Square(X - other.X) + Square(Y - other.Y) < Square(A + other.A);
				if (!Round && !other.Round)
					return Math.Abs(X - other.X) < A + other.A && Math.Abs(Y - other.Y) < B + other.B;
				Shape circle = Round ? this : other, box = Round ? other : this;
				float nearX = Math.Clamp(circle.X, box.X - box.A, box.X + box.A);
				float nearY = Math.Clamp(circle.Y, box.Y - box.B, box.Y + box.B);
				return Square(circle.X - nearX) + Square(circle.Y - nearY) < Square(circle.A);
			}

			private static float Square(float f)
			{
				return f * f;
			}
		}

		private class Contact
		{
			public Shape First, Second;
		}

		private static readonly HashSet<long> _ignored = new HashSet<long>();
		private static readonly Dictionary<long, Contact> _contacts = new Dictionary<long, Contact>();

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (ignore)
				_ignored.Add(Key(collider1, collider2));
			else
				_ignored.Remove(Key(collider1, collider2));
		}

		internal static void Reset()
		{
			_ignored.Clear();
			_contacts.Clear();
		}

		private static long Key(Object a, Object b)
		{
			int low = Math.Min(a._id, b._id), high = Math.Max(a._id, b._id);
			return ((long)low << 32) | (uint)high;
		}

		/// <summary>
		/// Rotation is never read, so every box stays upright and every circle is placed only by
		/// position and scale. Unity's 2D colliders turn with their transform, so OverlapPoint and
		/// contacts here can differ from Unity for a rotated object.
		/// </summary>
		internal static Shape Describe(Component collider)
		{
			Shape shape = new Shape { Collider = collider, Flat = collider is Collider2D };
			Vector3 scale = collider.transform.lossyScale;
			float sx = Math.Abs(scale.x), sy = Math.Abs(scale.y);
			Vector3 center;
			if (collider is Collider2D flat)
			{
				shape.Trigger = flat.isTrigger;
				center = flat.offset;
			}
			else
			{
				shape.Trigger = ((Collider)collider).isTrigger;
				center = ((Collider)collider).center;
			}
			if (collider is BoxCollider2D box)
			{
				shape.A = box.size.x * sx / 2f;
				shape.B = box.size.y * sy / 2f;
			}
			else if (collider is BoxCollider cube)
			{
				// A 3D BoxCollider or SphereCollider is flattened onto the XY plane, and size.z
				// and position.z are ignored. Unity's 3D physics tests the full volume, so objects
				// at different depths overlap here and not in Unity.
				shape.A = cube.size.x * sx / 2f;
				shape.B = cube.size.y * sy / 2f;
			}
			else
			{
				shape.Round = true;
				float radius = collider is CircleCollider2D circle ? circle.radius : collider is SphereCollider sphere ? sphere.radius : 0f;
				shape.A = shape.B = radius * Math.Max(sx, sy);
			}
			Vector3 world = collider.transform.WorldPoint(center);
			shape.X = world.x;
			shape.Y = world.y;
			return shape;
		}

		/// <summary>One fixed step: bodies move, then every overlapping pair with a body raises its messages.</summary>
		internal static void Simulate(float dt)
		{
			List<Rigidbody2D> bodies = new List<Rigidbody2D>();
			List<Component> colliders = new List<Component>();
			foreach (GameObject go in Engine._objects)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component component in go._components)
				{
					if (component is Rigidbody2D body)
						bodies.Add(body);
					else if ((component is Collider2D flat && flat.enabled) || (component is Collider solid && solid.enabled))
						colliders.Add(component);
				}
			}
			// Bodies only integrate velocity and are never pushed apart or stopped by what they
			// overlap. Unity's Rigidbody2D resolves non-trigger contacts, so a body here passes
			// through solid colliders, which only receive the collision messages.
			foreach (Rigidbody2D body in bodies)
			{
				Vector2 v = body.velocity;
				v.y += -9.81f * body.gravityScale * dt;
				float damping = 1f / (1f + body.drag * dt);
				v = new Vector2(v.x * damping, v.y * damping);
				body.velocity = v;
				if (v.x != 0f || v.y != 0f)
					body.transform.position = body.transform.position + new Vector3(v.x * dt, v.y * dt, 0f);
			}
			List<Shape> shapes = new List<Shape>();
			foreach (Component collider in colliders)
			{
				Shape shape = Describe(collider);
				for (Transform t = collider.transform; t != null && shape.Body == null; t = t.parent)
					shape.Body = t.gameObject.GetComponent<Rigidbody2D>();
				shapes.Add(shape);
			}
			shapes.Sort((p, q) => p.X - p.A != q.X - q.A ? (p.X - p.A).CompareTo(q.X - q.A) : p.Collider._id.CompareTo(q.Collider._id));
			HashSet<long> touching = new HashSet<long>();
			for (int i = 0; i < shapes.Count; i++)
			{
				Shape a = shapes[i];
				for (int j = i + 1; j < shapes.Count && shapes[j].X - shapes[j].A <= a.X + a.A; j++)
				{
					Shape b = shapes[j];
					if (a.Flat != b.Flat || (a.Body == null && b.Body == null) || ReferenceEquals(a.Body, b.Body) || !a.Overlaps(b)
						|| (a.Flat && Physics2D.GetIgnoreLayerCollision(a.Collider.gameObject.layer, b.Collider.gameObject.layer)))
						continue;
					long key = Key(a.Collider, b.Collider);
					if (_ignored.Contains(key))
						continue;
					touching.Add(key);
					bool trigger = a.Trigger || b.Trigger;
					if (!_contacts.ContainsKey(key))
					{
						_contacts[key] = new Contact { First = a, Second = b };
						// A 3D pair takes part only when a Rigidbody2D sits on or above one of its
						// colliders. It never raises OnCollisionEnter, OnCollisionStay or
						// OnTriggerStay, which Unity's 3D physics sends when a Rigidbody is
						// involved.
						Tell(a, b, trigger ? (a.Flat ? "OnTriggerEnter2D" : "OnTriggerEnter") : (a.Flat ? "OnCollisionEnter2D" : null));
					}
					_contacts[key].First = a;
					_contacts[key].Second = b;
					Tell(a, b, trigger ? (a.Flat ? "OnTriggerStay2D" : null) : (a.Flat ? "OnCollisionStay2D" : null));
				}
			}
			List<long> ended = new List<long>();
			foreach (long key in _contacts.Keys)
				if (!touching.Contains(key))
					ended.Add(key);
			foreach (long key in ended)
			{
				Contact contact = _contacts[key];
				_contacts.Remove(key);
				// Only trigger contacts send an exit message here, so OnCollisionExit2D is never
				// raised, unlike Unity, which sends it when two solid colliders part.
				if (contact.First.Collider != null && contact.Second.Collider != null && (contact.First.Trigger || contact.Second.Trigger))
					Tell(contact.First, contact.Second, contact.First.Flat ? "OnTriggerExit2D" : "OnTriggerExit");
			}
		}

		private static void Tell(Shape a, Shape b, string message)
		{
			if (message == null)
				return;
			TellSide(a, b, message);
			TellSide(b, a, message);
		}

		/// <summary>To the behaviours on the collider's object and on its body's object, if that is another one.</summary>
		private static void TellSide(Shape self, Shape other, string message)
		{
			object argument = other.Collider;
			if (message.StartsWith("OnCollision"))
				argument = new Collision2D(other.Body != null ? other.Body.gameObject : other.Collider.gameObject);
			TellObject(self.Collider.gameObject, message, argument);
			if (self.Body != null && self.Body.gameObject != self.Collider.gameObject)
				TellObject(self.Body.gameObject, message, argument);
		}

		private static void TellObject(GameObject go, string message, object argument)
		{
			foreach (Component component in go._components.ToArray())
				if (component is MonoBehaviour behaviour && behaviour._awoken && !behaviour._retired)
					Engine.Send(behaviour, message, argument);
		}
	}
}
