/*
 * Runs the game from the command line as a scripted session. Leading "--" options set the engine's
 * language, save folder, random seed and announcement text, and choose the start scene. Host.Start
 * then loads that scene, and each remaining group of words goes to Command. Command plays the
 * group through Host or PlayerLoop and returns the index of the next command. Bad usage exits with
 * 2; otherwise OnApplicationQuit is sent last and the exit code is 1 only if PlayerLoop recorded
 * errors.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host: starts the game at a scene, then plays the commands given (wait, click, drag, turn, pause, resume, show, callback) as the
/// device's touches and the engine's frames, printing each scene load and each opened URL.
/// </summary>
public static class Program
{
	static readonly string Usage = "options: --lang en|es|ch  --save DIR  --seed N  --scene NAME  --announcement TEXT  --verbose\n" +
		"commands: wait S | click X Y | drag X1 Y1 X2 Y2 S | curve X1 Y1 XC YC X2 Y2 S | turn left|right|portrait|faceup | pause | resume | show | callback NAME [ARG...]   (points on the 960x640 screen, top-left origin)\n" +
		"scenes: " + string.Join(" ", Scenes.Names);

	public static int Main(string[] args)
	{
		string scene = "splash";
		int i = 0;
		// Set before the options are read, so a --save option replaces this default folder.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "freekicks-save");
		// Options end at the first word not starting with "--"; i is left pointing at the first
		// command for the loop below.
		for (; i < args.Length && args[i].StartsWith("--"); i++)
		{
			switch (args[i])
			{
				case "--lang": Application.systemLanguage = Language(args[++i]); break;
				case "--save": Application.persistentDataPath = Path.GetFullPath(args[++i]); break;
				case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
				case "--scene": scene = args[++i]; break;
				case "--announcement": Announcements.announcementBody = args[++i]; break;
				case "--verbose": UnityEngine.Debug.verbose = true; break;
				default: return BadUsage();
			}
		}
		// Checked only after every option is read, so the last --scene given is the one that
		// counts.
		if (!Scenes.Exists(scene)) return BadUsage();
		Directory.CreateDirectory(Application.persistentDataPath);
		Host.Start(scene, Console.Out);
		try
		{
			while (i < args.Length) i = Command(args, i);
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			return BadUsage();
		}
		PlayerLoop.Send("OnApplicationQuit");
		return PlayerLoop.Errors.Count == 0 ? 0 : 1;
	}

	static int BadUsage()
	{
		Console.Error.WriteLine(Usage);
		return 2;
	}

	static SystemLanguage Language(string code)
	{
		// Any code other than "es" or "ch", including a typo, falls back to English.
		return code == "es" ? SystemLanguage.Spanish : code == "ch" ? SystemLanguage.Chinese : SystemLanguage.English;
	}

	/// <summary>
	/// Invariant culture, so "1.5" parses the same on machines whose locale uses a decimal comma.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static int Command(string[] a, int i)
	{
		switch (a[i])
		{
			case "wait": Host.Wait(F(a[i + 1])); return i + 2;
			case "click": Host.Click(F(a[i + 1]), F(a[i + 2])); return i + 3;
			case "drag": Host.Drag(F(a[i + 1]), F(a[i + 2]), F(a[i + 3]), F(a[i + 4]), F(a[i + 5])); return i + 6;
			case "curve": Host.Curve(F(a[i + 1]), F(a[i + 2]), F(a[i + 3]), F(a[i + 4]), F(a[i + 5]), F(a[i + 6]), F(a[i + 7])); return i + 8;
			case "turn": Host.Turn(Turns[Array.IndexOf(TurnNames, a[i + 1])]); return i + 2;
			case "pause": PlayerLoop.Send("OnApplicationPause", true); return i + 1;
			case "resume": PlayerLoop.Send("OnApplicationPause", false); return i + 1;
			case "show": Host.Show(Console.Out); return i + 1;
			case "callback":
				// The callback's arguments run from after its name up to the next command word or
				// the end. For "callback foo 1 2 wait 1" with i = 0, end stops at 4, so the
				// arguments are "1" and "2" and the loop resumes at "wait".
				int end = i + 2;
				while (end < a.Length && !IsCommand(a[end])) end++;
				ArrayList arguments = new ArrayList();
				for (int k = i + 2; k < end; k++) arguments.Add(Host.NativeValue(a[k]));
				Host.NativeCallback(a[i + 1], arguments, Console.Out);
				return end;
			default: throw new FormatException(a[i]);
		}
	}

	static readonly string[] TurnNames = { "left", "right", "portrait", "faceup" };
	static readonly DeviceOrientation[] Turns = { DeviceOrientation.LandscapeLeft, DeviceOrientation.LandscapeRight, DeviceOrientation.Portrait, DeviceOrientation.FaceUp };

	/// <summary>
	/// Must name the same words as the switch in Command, or callback arguments would swallow the
	/// command that follows them.
	/// </summary>
	static bool IsCommand(string s) { return s == "wait" || s == "click" || s == "drag" || s == "curve" || s == "turn" || s == "pause" || s == "resume" || s == "show" || s == "callback"; }
}
