// Stand-in for UnityEngine.Object: identity where a destroyed object equals null, Destroy, and Instantiate as Unity clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Instantiate here clones only a GameObject or a component (through its GameObject); any other
	/// Object, such as a ScriptableObject, makes it throw an ArgumentException, while Unity's
	/// Instantiate clones such objects too.
	/// </summary>
	public class Object
	{
		private static int _count;
		private static readonly Dictionary<Type, FieldInfo[]> _serialized = new Dictionary<Type, FieldInfo[]>();

		internal readonly int _id = ++_count;
		internal bool _destroyed;
		private string _name = string.Empty;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a._destroyed;
			bool bNull = (object)b == null || b._destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return (other == null || other is Object) && this == (Object)other;
		}

		public override int GetHashCode()
		{
			return _id;
		}

		public override string ToString()
		{
			return _destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>Destroyed at the end of the frame in which t seconds of scaled time have passed.</summary>
		public static void Destroy(Object obj, float t)
		{
			if (obj != null)
				Engine.Doom(obj, t);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		/// <summary>
		/// Clones the GameObject (or the given component's GameObject) with its children: each component is made
		/// new, then what Unity serializes is copied, with references into the cloned hierarchy re-pointed at the clone.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
				throw new ArgumentException("Cannot instantiate a " + original.GetType().Name);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy;
			Engine._deferAwake++;
			try
			{
				copy = Build(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map, 0);
				copy.name = source.name + "(Clone)";
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			finally
			{
				Engine._deferAwake--;
			}
			if (Engine._deferAwake == 0)
				Engine.Refresh(copy);
			return map[original];
		}

		private static GameObject Build(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy._activeSelf = source._activeSelf;
			copy.transform.Adopt(parent, source.transform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component component in source._components)
			{
				if (component is Transform)
					continue;
				Component made = (Component)Activator.CreateInstance(component.GetType(), true);
				copy.Attach(made);
				map[component] = made;
			}
			foreach (Transform child in source.transform._children)
				Build(child.gameObject, copy.transform, map);
			return copy;
		}

		private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo field in SerializedFields(from.GetType()))
				field.SetValue(to, CopyValue(field.GetValue(from), map, depth));
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string)
				return value;
			Object obj = value as Object;
			if ((object)obj != null)
				return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || (type.IsValueType && type.Assembly == typeof(Object).Assembly))
				return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			if (depth >= 7)
				return type.IsValueType ? value : null;
			object made = type.IsValueType ? value : Activator.CreateInstance(type, true);
			CopyFields(value, made, map, depth + 1);
			return made;
		}

		/// <summary>The fields Unity serializes: public or [SerializeField], not [NonSerialized], static or readonly, of a type Unity can keep.</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (_serialized.TryGetValue(type, out fields))
				return fields;
			List<FieldInfo> found = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly && Keepable(field.FieldType))
						found.Add(field);
			fields = found.ToArray();
			_serialized[type] = fields;
			return fields;
		}

		private static bool Keepable(Type type)
		{
			if (type.IsArray)
				return type.GetArrayRank() == 1 && Keepable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Keepable(type.GetGenericArguments()[0]);
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.IsInterface || typeof(Delegate).IsAssignableFrom(type) || type.Assembly == typeof(object).Assembly)
				return false;
			return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false);
		}
	}
}
