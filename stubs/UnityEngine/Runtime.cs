// Stand-in for the Unity engine's runtime services: time, input, screen, application, resources, logging and assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		static float s_frameTime, s_frameDelta, s_fixedTime;

		internal static void Reset()
		{
			time = deltaTime = s_frameTime = s_frameDelta = s_fixedTime = 0;
			timeScale = 1f;
			frameCount = 0;
		}

		internal static void BeginFrame(float realDelta)
		{
			frameCount++;
			s_frameDelta = realDelta * timeScale;
			s_frameTime += s_frameDelta;
			time = s_frameTime;
			deltaTime = s_frameDelta;
		}

		internal static void BeginFixedStep()
		{
			s_fixedTime += fixedDeltaTime;
			time = s_fixedTime;
			deltaTime = fixedDeltaTime;
		}

		internal static void EndFixedStep()
		{
			time = s_frameTime;
			deltaTime = s_frameDelta;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	/// <summary>Input from the host's scripted mouse; a held button is also reported as one touch, as a device does.</summary>
	public static class Input
	{
		static Vector3 s_pendingPosition, s_position, s_lastPosition;
		static bool s_pendingDown, s_down, s_wasDown;
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;

		/// <summary>Host: the pointer for the next frame, in screen pixels with y up, and whether the button is held.</summary>
		public static void SetMouse(Vector3 position, bool pressed)
		{
			s_pendingPosition = position;
			s_pendingDown = pressed;
		}

		internal static void Reset()
		{
			s_pendingPosition = s_position = s_lastPosition = Vector3.zero;
			s_pendingDown = s_down = s_wasDown = false;
		}

		internal static void BeginFrame()
		{
			s_wasDown = s_down;
			s_lastPosition = s_position;
			s_position = s_pendingPosition;
			s_down = s_pendingDown;
		}

		public static Vector3 mousePosition { get { return s_position; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down && !s_wasDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_down && s_wasDown; }

		public static int touchCount { get { return s_down || s_wasDown ? 1 : 0; } }

		public static Touch[] touches
		{
			get
			{
				if (touchCount == 0) return new Touch[0];
				Touch t = new Touch();
				t.position = s_position;
				t.deltaPosition = s_wasDown ? (Vector2)(s_position - s_lastPosition) : new Vector2(0, 0);
				t.deltaTime = Time.deltaTime;
				if (!s_wasDown) t.phase = TouchPhase.Began;
				else if (!s_down) t.phase = TouchPhase.Ended;
				else t.phase = s_position != s_lastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
				return new Touch[] { t };
			}
		}
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public enum SystemLanguage { English, Spanish, Chinese, French, German, Italian, Japanese, Portuguese, Russian, Unknown }

	public static class Application
	{
		/// <summary>Set by the host: where the game keeps its save.</summary>
		public static string persistentDataPath = Path.GetTempPath();
		/// <summary>Set by the host: the device's language.</summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string loadedLevelName { get; internal set; }
		/// <summary>Every URL the game opened, in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		public static event Action<string> URLOpened;
		public static bool quitRequested;

		/// <summary>Host: forgets every URLOpened handler.</summary>
		public static void ClearURLOpened() { URLOpened = null; }

		/// <summary>Loads the scene at the end of the current frame.</summary>
		public static void LoadLevel(string name) { PlayerLoop.s_pendingLevel = name; }

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			if (URLOpened != null) URLOpened(url);
		}

		public static void Quit() { quitRequested = true; }
	}

	public static class Debug
	{
		/// <summary>Whether Log messages are printed; errors always are.</summary>
		public static bool verbose;
		public static void Log(object message) { if (verbose) Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public static Texture2D whiteTexture { get { return new Texture2D(1, 1) { name = "white" }; } }
	}

	public class Font : Object { }
	public class AudioClip : Object { }

	/// <summary>Loads from the Resources folder beside the program: text files as TextAsset, images as blank Texture2D named after the file.</summary>
	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly string[] s_textExtensions = { ".txt", ".xml", ".bytes" };
		static readonly string[] s_imageExtensions = { ".png", ".jpg" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			string basePath = Path.Combine(folder, path);
			if (type.IsAssignableFrom(typeof(Texture2D)))
				foreach (string ext in s_imageExtensions)
					if (File.Exists(basePath + ext))
						return new Texture2D(1, 1) { name = Path.GetFileName(path) };
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in s_textExtensions)
					if (File.Exists(basePath + ext))
						return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(basePath + ext) };
			return null;
		}

		public static void UnloadUnusedAssets() { }
	}

	public sealed class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}

	/// <summary>Calls the public static methods of the stand-in class whose full name is the Java class name.</summary>
	public class AndroidJavaClass : IDisposable
	{
		readonly Type m_type;

		public AndroidJavaClass(string className)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if ((m_type = a.GetType(className)) != null) return;
				foreach (System.Reflection.AssemblyName r in a.GetReferencedAssemblies())
					if ((m_type = System.Reflection.Assembly.Load(r).GetType(className)) != null) return;
			}
			throw new Exception("Java class not found: " + className);
		}

		public void CallStatic(string method, params object[] args) { Call(method, args); }
		public T CallStatic<T>(string method, params object[] args) { return (T)Call(method, args); }

		object Call(string method, object[] args)
		{
			System.Reflection.MethodInfo mi = m_type.GetMethod(method);
			if (mi == null) throw new Exception("Java method not found: " + method);
			return mi.Invoke(null, args);
		}

		public void Dispose() { }
	}
}
