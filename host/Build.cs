// What Unity's scene and prefab files hold: helpers that create objects and set their serialized fields.
using System;
using System.Reflection;
using UnityEngine;
using Ixrito.UI;

public static class Build
{
	/// <summary>A new object, named after the field that holds it, under a parent, at a local position.</summary>
	public static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>Sets a field as the inspector would, public or [SerializeField], on the type or a base type.</summary>
	public static void Set(object target, string field, object value)
	{
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (info != null)
			{
				info.SetValue(target, value);
				return;
			}
		}
		throw new ArgumentException(target.GetType().Name + " has no field " + field);
	}

	/// <summary>A component on an object, with fields set by name and value pairs.</summary>
	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		T component = go.AddComponent<T>();
		for (int i = 0; i + 1 < fields.Length; i += 2)
			Set(component, (string)fields[i], fields[i + 1]);
		return component;
	}

	/// <summary>A tap button: a box collider and a Touch with its button id.</summary>
	public static Touch Button(string name, GameObject parent, float x, float y, int id = 0, float width = 1f, float height = 1f)
	{
		GameObject go = Obj(name, parent, x, y);
		Add<BoxCollider2D>(go).size = new Vector2(width, height);
		return Add<Touch>(go, "_buttonId", id);
	}

	public static TextMesh Label(string name, GameObject parent, float x = 0f, float y = 0f, string text = "")
	{
		TextMesh mesh = Add<TextMesh>(Obj(name, parent, x, y));
		mesh.text = text;
		return mesh;
	}

	public static SpriteNumber Number(string name, GameObject parent, float x = 0f, float y = 0f)
	{
		return Add<SpriteNumber>(Obj(name, parent, x, y));
	}

	/// <summary>The scene's main camera, at z -10 looking at the XY plane.</summary>
	public static Camera MainCamera(string name = "MainCamera", float x = 0f, float y = 0f)
	{
		GameObject go = Obj(name, null, x, y);
		go.tag = "MainCamera";
		go.transform.position = new Vector3(x, y, -10f);
		return Add<Camera>(go);
	}
}
