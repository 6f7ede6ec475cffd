// Stand-in for UnityEngine's Resources, TextAsset and ScriptableObject: registered prefabs, else files under Assets/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly JsonSerializerOptions _json = new JsonSerializerOptions { IncludeFields = true };

		public static Object Load(string path)
		{
			return Load<Object>(path);
		}

		/// <summary>
		/// The prefab registered under the path (or T, a component of it); else "path.bytes" as a TextAsset, or
		/// "path.json" (Unity's JsonUtility format) as the ScriptableObject T; null when nothing is there.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			GameObject prefab = Engine.Prefab(path);
			if (prefab != null)
			{
				if (prefab is T asset)
					return asset;
				return typeof(Component).IsAssignableFrom(typeof(T)) ? prefab.GetComponent<T>() : null;
			}
			string file = Path.Combine(Application.dataPath, "Resources", path);
			if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".bytes"))
				return (T)(Object)new TextAsset(File.ReadAllBytes(file + ".bytes")) { name = Path.GetFileName(path) };
			if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract && File.Exists(file + ".json"))
				return (T)FromJson(typeof(T), File.ReadAllText(file + ".json"), Path.GetFileName(path));
			return null;
		}

		/// <summary>The sprites of the SpriteRenderers of the prefab registered under the path; empty when none is.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			GameObject prefab = Engine.Prefab(path);
			if (prefab != null)
				foreach (SpriteRenderer renderer in prefab.GetComponentsInChildren<SpriteRenderer>(true))
					if (renderer.sprite is T sprite)
						found.Add(sprite);
			return found.ToArray();
		}

		private static Object FromJson(Type type, string json, string name)
		{
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				foreach (FieldInfo field in Object.SerializedFields(type))
				{
					JsonElement value;
					if (document.RootElement.TryGetProperty(field.Name, out value))
						field.SetValue(asset, value.Deserialize(field.FieldType, _json));
				}
			}
			return asset;
		}
	}

	public class TextAsset : Object
	{
		private readonly byte[] _bytes;

		internal TextAsset(byte[] bytes)
		{
			_bytes = bytes;
		}

		public byte[] bytes { get { return _bytes; } }
	}

	public class ScriptableObject : Object
	{
	}
}
