// Stand-in for the Unity engine (namespace UnityEngine): the members that the game calls, the frame
// loop that runs its behaviours, and UnityPlayer.Command, the player's commands (see README.md).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Threading;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27 }

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public enum TouchScreenKeyboardType { Default, ASCIICapable }

	public class GameObject
	{
		public string name;
		internal bool destroyed;

		public GameObject(string name)
		{
			this.name = name;
			UnityPlayer.objects.Add(this);
		}

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T();
			component.gameObject = this;
			UnityPlayer.behaviours.Add(component);
			return component;
		}
	}

	public class MonoBehaviour
	{
		public GameObject gameObject { get; internal set; }
		internal bool started;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// deltaTime stays a fixed 1/60 in this stub, set by each UnityPlayer frame, whereas Unity
		/// measures the real time the last frame took.
		/// </summary>
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 640 by 960 in this stub, unlike Unity, which reports the size of
		/// the actual screen or window.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>Kept in a JSON file: the path comes from PLAYERPREFS, else ./PlayerPrefs.txt.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _prefs = new Dictionary<string, string>();
		private static string _path;

		internal static void Load()
		{
			_path = Environment.GetEnvironmentVariable("PLAYERPREFS");
			if (string.IsNullOrEmpty(_path)) _path = "PlayerPrefs.txt";
			_prefs = File.Exists(_path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_path)) : new Dictionary<string, string>();
		}

		private static void Set(string key, string value)
		{
			if (value == null) _prefs.Remove(key); else _prefs[key] = value;
			// Each change is written to the file at once, whereas Unity keeps changes in memory
			// until PlayerPrefs.Save is called or the application quits.
			File.WriteAllText(_path, JsonSerializer.Serialize(_prefs));
		}

		public static string GetString(string key)
		{
			string value;
			return _prefs.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static float GetFloat(string key)
		{
			float value;
			return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static int GetInt(string key)
		{
			int value;
			return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void DeleteKey(string key) { Set(key, null); }
	}

	public static class Input
	{
		internal static float horizontal;
		internal static Vector3 tilt;
		internal static string typed = string.Empty;
		internal static KeyCode pressedKey;
		internal static Vector3 mouse;
		internal static bool mouseHeld;
		internal static bool mousePressed;
		internal static bool mouseReleased;

		/// <summary>
		/// Only Horizontal gives a value here and every other name gives 0, whereas Unity reads any
		/// axis set up in the Input Manager and throws for a name it does not know.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? horizontal : 0; }
		public static Vector3 acceleration { get { return tilt; } }
		public static string inputString { get { return typed; } }
		public static bool GetKeyDown(KeyCode key) { return key == pressedKey; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mousePressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseReleased; }
	}

	public static class SystemInfo
	{
		public static DeviceType deviceType { get; internal set; }
		/// <summary>
		/// deviceUniqueIdentifier gives the machine name and deviceModel the OS platform name here,
		/// unlike the device identifier and model string that Unity reports.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string deviceModel { get { return Environment.OSVersion.Platform.ToString(); } }
	}

	public static class Handheld
	{
		/// <summary>
		/// Only prints [vibrate]; nothing vibrates, unlike Unity on a handheld.
		/// </summary>
		public static void Vibrate() { Console.WriteLine("[vibrate]"); }
	}

	public static class Application
	{
		/// <summary>
		/// Prints the URL after [url] instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
		public static void Quit() { UnityPlayer.quitting = true; }
	}

	/// <summary>On a handheld, typed text goes to the open keyboard's text and return sets done.</summary>
	public class TouchScreenKeyboard
	{
		public static bool hideInput;
		internal static TouchScreenKeyboard current;
		public string text;
		public bool done;

		/// <summary>
		/// keyboardType and autocorrection are ignored here and no keyboard appears, while Unity
		/// uses them to choose the on-screen keyboard.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection)
		{
			current = new TouchScreenKeyboard();
			current.text = text;
			return current;
		}
	}

	/// <summary>
	/// The host's part of the player: a scene of behaviours, a frame loop at 60 frames a second
	/// (in real time when realTime is set), and the commands of README.md.
	/// </summary>
	public static class UnityPlayer
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static bool quitting;
		private static bool _quit;
		private static Stopwatch _clock = Stopwatch.StartNew();
		private static double _nextFrame;

		public static bool realTime;
		/// <summary>The last exception that a behaviour threw; the player logs it and goes on, as Unity does.</summary>
		public static Exception lastError;

		/// <summary>Starts an empty scene: earlier objects are destroyed, input and time start anew.</summary>
		public static void LoadScene()
		{
			foreach (GameObject o in objects) o.destroyed = true;
			objects.Clear();
			behaviours.Clear();
			Time.time = 0;
			Input.horizontal = 0;
			Input.tilt = new Vector3();
			Input.mouseHeld = false;
			SystemInfo.deviceType = DeviceType.Desktop;
			TouchScreenKeyboard.current = null;
			quitting = _quit = false;
			lastError = null;
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
			PlayerPrefs.Load();
		}

		private static void Call(MonoBehaviour behaviour, string method)
		{
			MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try
			{
				m.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				lastError = e.InnerException;
				Console.Error.WriteLine(e.InnerException);
			}
		}

		public static void Frame()
		{
			Time.deltaTime = 1f / 60;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.gameObject.destroyed) Call(b, "Update");
			}
			Input.typed = string.Empty;
			Input.pressedKey = KeyCode.None;
			Input.mousePressed = Input.mouseReleased = false;
			if (quitting && !_quit) Quit();
			if (realTime)
			{
				_nextFrame = Math.Max(_nextFrame + 1000.0 / 60, _clock.Elapsed.TotalMilliseconds);
				int sleep = (int)(_nextFrame - _clock.Elapsed.TotalMilliseconds);
				if (sleep > 0) Thread.Sleep(sleep);
			}
		}

		private static void Quit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) Call(b, "OnApplicationQuit");
			Console.WriteLine("[quit]");
			_quit = true;
		}

		private static void MoveMouse(float x, float y)
		{
			Input.mouse = new Vector3(x + Screen.width / 2f, y + Screen.height / 2f, 0);
		}

		private static void Type(string text)
		{
			TouchScreenKeyboard keyboard = TouchScreenKeyboard.current;
			if (SystemInfo.deviceType == DeviceType.Handheld && keyboard != null && !keyboard.done)
			{
				foreach (char c in text)
				{
					if (c == '\n') keyboard.done = true;
					else if (c == '\b') keyboard.text = keyboard.text.Length > 0 ? keyboard.text.Substring(0, keyboard.text.Length - 1) : keyboard.text;
					else keyboard.text += c;
				}
			}
			else
			{
				Input.typed = text;
			}
		}

		/// <summary>The visible nodes on the stage in display order, one a line, as `show` prints them.</summary>
		public static List<string> Show()
		{
			List<string> lines = new List<string>();
			foreach (FNode node in FTouchManager.VisibleNodes())
			{
				string what;
				if (node is FButton) what = "FButton " + ((FButton)node).sprite.element.name;
				else if (node is FLabel) what = "FLabel \"" + ((FLabel)node).text.Replace("\n", "\\n") + "\"";
				else if (node is FSprite && !(node.container is FButton)) what = "FSprite " + ((FSprite)node).element.name;
				else continue;
				Vector2 p = node.LocalToGlobal(new Vector2(0, 0));
				lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1},{2}", what, (int)Math.Round(p.x), (int)Math.Round(p.y)));
			}
			return lines;
		}

		/// <summary>Runs one command of the player; false once the application has quit.</summary>
		public static bool Command(string line)
		{
			string[] words = line.Trim().Split(' ');
			Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
			switch (words[0])
			{
				case "tap":
				case "drag":
					MoveMouse(number(1), number(2));
					Input.mouseHeld = Input.mousePressed = true;
					Frame();
					for (int i = 1; i <= 10 && words[0] == "drag"; i++)
					{
						MoveMouse(number(1) + (number(3) - number(1)) * i / 10, number(2) + (number(4) - number(2)) * i / 10);
						Frame();
					}
					Input.mouseHeld = false;
					Input.mouseReleased = true;
					Frame();
					break;
				case "key":
					Input.pressedKey = words[1] == "escape" ? KeyCode.Escape : words[1] == "return" ? KeyCode.Return : KeyCode.Backspace;
					if (Input.pressedKey != KeyCode.Escape) Type(Input.pressedKey == KeyCode.Return ? "\n" : "\b");
					Frame();
					break;
				case "axis":
					Input.horizontal = number(1);
					break;
				case "tilt":
					Input.tilt = new Vector3(0, number(1), 0);
					break;
				case "type":
					Type(line.Trim().Substring(4).TrimStart());
					Frame();
					break;
				case "device":
					SystemInfo.deviceType = words[1] == "handheld" ? DeviceType.Handheld : DeviceType.Desktop;
					break;
				case "wait":
					for (int i = (int)Math.Round(number(1) * 60); i > 0 && !_quit; i--) Frame();
					break;
				case "show":
					foreach (string shown in Show()) Console.WriteLine(shown);
					break;
				case "quit":
					if (!_quit) Quit();
					break;
				case "":
					break;
				default:
					Console.Error.WriteLine("unknown command: " + line);
					break;
			}
			return !_quit;
		}
	}
}
