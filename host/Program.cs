// The host: plays the part of Unity's player and editor for the game's scripts. It registers the
// scenes and prefabs, steps the frame loop and takes typed commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input. Main loads the splash, then runs each line through Command
/// until "quit", end of input or a quit request from the game.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.RegisterAll();
		// Index 0 is loaded only if the splash scene has been registered.
		if (Engine.HasScene(Scenes.SPLASH))
			Engine.LoadSceneNow(0);
		string line;
		// The loop ends when the game asks to quit or when input runs out.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without being echoed.
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			// Each command is echoed before it runs, so its output follows it.
			Console.WriteLine("> " + line);
			if (line == "quit")
				break;
			try
			{
				Command(line);
			}
			catch (TargetInvocationException e)
			{
				// Methods invoked through reflection arrive wrapped, so the inner exception's type
				// and message are printed instead.
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
			catch (Exception e)
			{
				// Any other failure, such as a missing object or bad number, is printed and the
				// loop goes on to the next line.
				Console.WriteLine("error: " + e.Message);
			}
		}
		return 0;
	}

	/// <summary>Carries out one typed command.</summary>
	public static void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// With only one word, arg is null, and the commands that need it then fail with an error.
		string arg = words.Length > 1 ? words[1] : null;
		switch (words[0])
		{
		case "scene":
			// One frame is stepped after the load, so the scene change takes effect before the
			// next command.
			SceneManager.LoadScene(arg);
			Engine.Step();
			break;
		case "wait":
			Engine.Run(Number(arg));
			break;
		case "frames":
			// Steps the given number of frames, stopping early on a quit request.
			for (int i = int.Parse(arg); i > 0 && !Engine.QuitRequested; i--)
				Engine.Step();
			break;
		case "tap":
		case "hold":
			// Presses the mouse at the object's screen position under the main camera, steps a
			// frame, then releases and steps again. "hold StartButton 0.5" runs 0.5 seconds
			// between the press and the release.
			Vector3 point = Camera.main.WorldToScreenPoint(Named(arg).transform.position);
			Input.SetMouse(point, true);
			Engine.Step();
			if (words[0] == "hold")
				Engine.Run(Number(words[2]));
			Input.SetMouse(point, false);
			Engine.Step();
			break;
		case "key":
			// The key name must match a KeyCode name exactly. An optional third word sets how many
			// seconds to hold the key.
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg);
			Input.SetKey(key, true);
			Engine.Step();
			if (words.Length > 2)
				Engine.Run(Number(words[2]));
			Input.SetKey(key, false);
			Engine.Step();
			break;
		case "call":
			try
			{
				// The finally block steps a frame even when the call throws.
				Call(Named(arg), words[2], words.Length > 3 ? words[3] : null);
			}
			finally
			{
				Engine.Step();
			}
			break;
		case "type":
			// Takes the rest of the line after the object name. "type MaxSpeed 3.5" gives "3.5".
			string typed = line.Substring(line.IndexOf(arg) + arg.Length).Trim();
			// A slider gets the text as a number; otherwise the object's InputField gets it as
			// text.
			if (Named(arg).GetComponent<Slider>() != null)
				Named(arg).GetComponent<Slider>().value = Number(typed);
			else
				Named(arg).GetComponent<InputField>().text = typed;
			break;
		case "show":
			if (arg == null)
			{
				// Lists only the active objects that show something.
				foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
				{
					string value = Shown(go);
					if (value != null)
						Console.WriteLine(go.name + ": " + value);
				}
			}
			else
			{
				GameObject go = Named(arg);
				// A named object is printed with its active state even when it is inactive.
				Console.WriteLine(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + (Shown(go) != null ? " " + Shown(go) : ""));
			}
			break;
		default:
			Console.WriteLine("unknown command: " + words[0]);
			break;
		}
	}

	static float Number(string text)
	{
		// Uses the invariant culture, so "0.5" parses the same under any locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject Named(string name)
	{
		GameObject go = Engine.Find(name);
		if (go == null)
			throw new ArgumentException("no object " + name);
		return go;
	}

	/// <summary>What an object shows: the text of a TextMesh, Text or InputField, or a SpriteNumber's number.</summary>
	public static string Shown(GameObject go)
	{
		// Checks in a fixed order: TextMesh, then an enabled Text, InputField and SpriteNumber. A
		// disabled Text falls through to the later checks.
		TextMesh mesh = go.GetComponent<TextMesh>();
		if (mesh != null)
			return mesh.text;
		Text text = go.GetComponent<Text>();
		if (text != null && text.enabled)
			return text.text + Colour(text.color);
		InputField field = go.GetComponent<InputField>();
		if (field != null)
			return field.text;
		Ixrito.UI.SpriteNumber number = go.GetComponent<Ixrito.UI.SpriteNumber>();
		if (number != null)
			return typeof(Ixrito.UI.SpriteNumber).GetField("_number", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(number)
				+ Colour(number.Colour);
		return null;
	}

	static string Colour(Color colour)
	{
		// Only exact red, yellow or green add a suffix; any other colour adds nothing.
		return colour.Equals(Color.red) ? " (red)" : colour.Equals(Color.yellow) ? " (yellow)" : colour.Equals(Color.green) ? " (green)" : "";
	}

	/// <summary>What a UI event or an inspector context menu does: calls the method on the object's behaviour that has it.</summary>
	static void Call(GameObject go, string method, string arg)
	{
		// The first behaviour that has the method, public or not, is the one called.
		foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null)
				continue;
			ParameterInfo[] parameters = info.GetParameters();
			// Only the first parameter is filled, converted from the argument text with the
			// invariant culture. A method with no parameters is invoked with null.
			object[] values = parameters.Length == 0 ? null : new object[] { Convert.ChangeType(arg, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
			info.Invoke(behaviour, values);
			return;
		}
		// Reached only when no behaviour on the object has the method.
		throw new ArgumentException(go.name + " has no " + method);
	}
}
