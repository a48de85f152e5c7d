using System;
using System.Collections;
using System.IO;
using com.privetro.jaldavelvsgalmezo;
using Jalsato.Unity;
using UnityEngine;

/// <summary>What the engine does around the scripts: loads scenes built by Scenes, runs frames, turns clicks and drags into touches.</summary>
public static class Host
{
	/// <summary>Starts the game, then goes to a scene, telling the writer of every scene load and opened URL.</summary>
	public static void Start(string scene, TextWriter log)
	{
		PlayerLoop.Reset();
		PlayerLoop.SceneBuilder = Scenes.Build;
		PlayerLoop.ClearLevelLoaded();
		Application.ClearURLOpened();
		PlayerLoop.LevelLoaded += name => log.WriteLine("[{0,7:F2}s] scene {1}", Time.time, name);
		Application.URLOpened += url => log.WriteLine("[{0,7:F2}s] open URL {1}", Time.time, url);
		// The splash scene's first frame sets up what every scene relies on (inventory, music, texts).
		PlayerLoop.LoadLevel("splash");
		PlayerLoop.Frame();
		if (scene != "splash")
		{
			PlayerLoop.LoadLevel(scene);
			PlayerLoop.Frame();
		}
		if (FreeKicksActivity.receivedProperties != null)
			log.WriteLine("native side got the start-up properties {0}", Table(FreeKicksActivity.receivedProperties));
	}

	public static void Wait(float seconds)
	{
		Input.SetMouse(Input.mousePosition, false);
		PlayerLoop.Run(seconds);
	}

	/// <summary>Screen point (top-left origin) to the engine's pixels (y up).</summary>
	static Vector3 Pixel(float x, float y) { return new Vector3(x, Screen.height - y, 0); }

	/// <summary>A press in one frame, a release in the next, and one more frame to show what it did.</summary>
	public static void Click(float x, float y)
	{
		Input.SetMouse(Pixel(x, y), true);
		PlayerLoop.Frame();
		Input.SetMouse(Pixel(x, y), false);
		PlayerLoop.Frame();
		PlayerLoop.Frame();
	}

	/// <summary>Presses at the first point, moves evenly to the second over the seconds, releases there.</summary>
	public static void Drag(float x1, float y1, float x2, float y2, float seconds)
	{
		Curve(x1, y1, (x1 + x2) / 2, (y1 + y2) / 2, x2, y2, seconds);
	}

	/// <summary>A drag along the curve from the first point to the last, pulled toward the middle one.</summary>
	public static void Curve(float x1, float y1, float xc, float yc, float x2, float y2, float seconds)
	{
		int frames = Math.Max(1, (int)Math.Round(seconds / PlayerLoop.FrameTime));
		for (int f = 0; f <= frames; f++)
		{
			float t = (float)f / frames, a = (1 - t) * (1 - t), b = 2 * t * (1 - t), c = t * t;
			Input.SetMouse(Pixel(a * x1 + b * xc + c * x2, a * y1 + b * yc + c * y2), true);
			PlayerLoop.Frame();
		}
		Input.SetMouse(Pixel(x2, y2), false);
		PlayerLoop.Frame();
		PlayerLoop.Frame();
	}

	/// <summary>Turns the device and lets a frame pass.</summary>
	public static void Turn(DeviceOrientation orientation)
	{
		Input.deviceOrientation = orientation;
		PlayerLoop.Frame();
	}

	/// <summary>Prints the labels and buttons the last frame drew.</summary>
	public static void Show(TextWriter log)
	{
		log.WriteLine("[{0,7:F2}s] screen of {1}:", Time.time, Application.loadedLevelName);
		foreach (DrawnControl c in GUI.LastFrame) log.WriteLine("  " + c);
		log.WriteLine("  orientation: {0}", Screen.orientation);
		log.WriteLine("  analytics session: {0}", FKAnalizer.inSession ? "open" : "closed");
		GameObject state = GameObject.Find("GameState");
		gameState gs = state == null ? null : state.GetComponent<gameState>();
		// Until its first frame the game state has not picked its keeper: no match to show yet.
		if (gs == null || gs.getGoalKeeper() == null) return;
		log.WriteLine("  match: {0}, {1}, level {2}, turn {3}/5, fails {4}, score {5}, points {6}, coins {7}",
			gs.getState(), gs.getGameType(), gameState.m_level + 1, gameState.m_turns + 1, gs.getStrikerFails(), gameState.m_score,
			gameState.getPoints(), InventoryScript.getInventory().m_money);
		Camera cam = Camera.main;
		if (cam == null) return;
		float w = Scenes.GoalHalfWidth, h = Scenes.GoalHeight;
		log.WriteLine("  on screen ({0}): ball {1}, goal mouth from {2} to {3}, keeper {4}", cam.name, OnScreen(cam, gs.m_ball.transform.position),
			OnScreen(cam, new Vector3(-w, h, 0)), OnScreen(cam, new Vector3(w, 0, 0)), OnScreen(cam, gs.getGoalKeeper().transform.position + Vector3.up * 0.7f));
	}

	/// <summary>A world point as a screen point with top-left origin.</summary>
	static string OnScreen(Camera cam, Vector3 world)
	{
		Vector3 p = cam.WorldToScreenPoint(world);
		return string.Format("({0:F0}, {1:F0})", p.x, Screen.height - p.y);
	}

	/// <summary>A native argument from the command line: true/false, a table of key=value pairs joined by commas, else the text.</summary>
	public static object NativeValue(string s)
	{
		if (s == "true" || s == "false") return s;
		if (!s.Contains("=")) return s;
		Hashtable table = new Hashtable();
		foreach (string pair in s.Split(','))
		{
			string[] kv = pair.Split(new[] { '=' }, 2);
			table[kv[0]] = kv.Length > 1 ? kv[1] : string.Empty;
		}
		return table;
	}

	/// <summary>Routes a native message by the fetcher's handler list, with handlers on its events that print what they get.</summary>
	public static void NativeCallback(string name, ArrayList args, TextWriter log)
	{
		CallbackFetcherSocial fetcher = new CallbackFetcherSocial();
		CallbackFetcherSocial.LocalNotificationAvailable onNotification = (awake, info) => log.WriteLine("localNotificationAvailable: whileAwake={0} info={1}", awake, Table(info));
		CallbackFetcherSocial.CustomEvent onCustom = info => log.WriteLine("customEvent: {0}", Table(info));
		CallbackFetcherSocial.C2DMReceived onC2DM = info => log.WriteLine("C2DMMessageReceived: {0}", Table(info));
		CallbackFetcherSocial.OnLocalNotificationAvailable += onNotification;
		CallbackFetcherSocial.OnCustomEvent += onCustom;
		CallbackFetcherSocial.OnC2DMReceivedEvent += onC2DM;
		try
		{
			CallbackFetcherBase target = fetcher.callBackHandlersList()[name] as CallbackFetcherBase;
			if (target == null) log.WriteLine("no handler for native message " + name);
			else target.fetchCallback(name, args);
		}
		finally
		{
			CallbackFetcherSocial.OnLocalNotificationAvailable -= onNotification;
			CallbackFetcherSocial.OnCustomEvent -= onCustom;
			CallbackFetcherSocial.OnC2DMReceivedEvent -= onC2DM;
		}
	}

	static string Table(Hashtable t)
	{
		if (t == null) return "null";
		string s = "";
		foreach (DictionaryEntry e in t) s += (s.Length > 0 ? ", " : "") + e.Key + "=" + e.Value;
		return "{" + s + "}";
	}
}
