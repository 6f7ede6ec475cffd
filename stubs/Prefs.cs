// Stand-in for UnityEngine's PlayerPrefs (kept in prefs.txt under persistentDataPath), Application, Debug and RuntimePlatform.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>One "key=type:value" a line (i int, f float, s string), written on each Set.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _values;

		private static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
					Reload();
				return _values;
			}
		}

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		internal static void Reload()
		{
			_values = new Dictionary<string, string>();
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int split = line.IndexOf('=');
				if (split > 0)
					_values[line.Substring(0, split)] = line.Substring(split + 1);
			}
		}

		private static string Get(string key, string type)
		{
			string value;
			return Values.TryGetValue(key, out value) && value.StartsWith(type) ? value.Substring(type.Length) : null;
		}

		private static void Set(string key, string value)
		{
			Values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in _values)
				lines.Add(pair.Key + "=" + pair.Value);
			// Each Set rewrites the whole file at once, whereas Unity keeps changes in memory
			// until PlayerPrefs.Save or the application quits.
			File.WriteAllLines(FilePath, lines);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value = Get(key, "i:");
			return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string value = Get(key, "f:");
			return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, "s:") ?? defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			Set(key, "s:" + value);
		}
	}

	public static class Application
	{
		private static string _dataPath;
		private static string _persistentDataPath;

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>ASSETS_PATH, else the "Assets" folder found walking up from the current directory.</summary>
		public static string dataPath
		{
			get
			{
				if (_dataPath == null)
					_dataPath = Environment.GetEnvironmentVariable("ASSETS_PATH") ?? FindAssets(Directory.GetCurrentDirectory()) ?? FindAssets(AppContext.BaseDirectory) ?? "Assets";
				return _dataPath;
			}
			set { _dataPath = value; }
		}

		/// <summary>PERSISTENT_DATA_PATH, else "data" under the current directory; setting it reloads PlayerPrefs from there.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
					persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "data");
				return _persistentDataPath;
			}
			set
			{
				_persistentDataPath = value;
				Directory.CreateDirectory(value);
				PlayerPrefs.Reload();
			}
		}

		private static string FindAssets(string start)
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				if (Directory.Exists(Path.Combine(dir.FullName, "Assets")))
					return Path.Combine(dir.FullName, "Assets");
			return null;
		}

		public static void Quit()
		{
			// Unlike Unity, this only prints a line and sets a flag, and the process keeps
			// running.
			Console.WriteLine("Application.Quit");
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			// Unlike Unity, no browser opens; the URL is only written to the console.
			Console.WriteLine("OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}
	}

	public enum RuntimePlatform
	{
		WindowsPlayer,
		OSXWebPlayer,
		WindowsWebPlayer,
		IPhonePlayer,
		Android,
		WebGLPlayer,
		WP8Player
	}
}
