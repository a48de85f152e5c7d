/*
 * Maps each scene name to a builder that creates that scene's GameObjects and fills the inspector
 * fields its scripts read. Program checks a start scene against Exists before Build runs it. Most
 * menus go through Menu, which gives each one a camera tagged MainCamera, a CameraFade and the
 * menu script. Add fills every still-null art field of a script with a blank object named after
 * the field. Popups then swaps in sized textures for the two shop scenes, and Splash also creates
 * the Inventory and Music objects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene the scripts load, by name, with the objects and inspector values the scripts read. Art the
/// inspector would hold (textures, fonts, clips, materials) is a blank placeholder named after its field.
/// </summary>
public static partial class Scenes
{
	/// <summary>Every scene the scripts load, by name, with what builds it.</summary>
	static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>
	{
		{ "splash", Splash },
		{ "loading", Loading },
		{ "mainMenu", () => Menu<MainMenuScript>() },
		{ "tutorial", Tutorial },
		{ "infoScene", () => Menu<infoScript>() },
		{ "playMenu", () => Menu<playMenuScript>() },
		{ "levelSelectionMenu", () => Menu<levelSelectionScript>() },
		{ "shopMenu", () => Popups(Menu<shopMenuScript>()) },
		{ "buyItemMenu", () => Popups(Menu<buyItemMenu>()) },
		{ "storeTeamSelection", () => Menu<storeTeamSelectionScript>() },
		{ "endScene", () => Menu<FinalSceneScript>() },
		{ "announcements", () => Menu<announcementsScript>() },
		{ "inGame", InGame },
	};

	public static IEnumerable<string> Names { get { return Builders.Keys; } }

	public static bool Exists(string name) { return Builders.ContainsKey(name); }

	public static void Build(string name)
	{
		Action build;
		// Unknown names throw rather than load nothing, so a bad scene name fails at the call that
		// asked for it.
		if (!Builders.TryGetValue(name, out build)) throw new ArgumentException("no scene named " + name);
		build();
	}

	/// <summary>Adds a script and gives its unset art fields blank placeholders (audio sources as components of the object).</summary>
	public static T Add<T>(GameObject go) where T : Component
	{
		T script = go.AddComponent<T>();
		// Only public instance fields are filled; properties and private fields keep whatever the
		// script set.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Fields already set are left alone, and value-type fields box to a non-null value, so
			// they are always skipped.
			if (f.GetValue(script) != null) continue;
			Type t = f.FieldType;
			// The placeholder's name is the field name, which is what the GUI stub records and
			// prints for a drawn image, so output shows e.g. [m_background].
			if (t == typeof(Texture2D) || t == typeof(Texture)) f.SetValue(script, new Texture2D(1, 1) { name = f.Name });
			else if (t == typeof(Font)) f.SetValue(script, new Font { name = f.Name });
			else if (t == typeof(AudioClip)) f.SetValue(script, new AudioClip { name = f.Name });
			else if (t == typeof(Material)) f.SetValue(script, new Material { name = f.Name });
			else if (t == typeof(AudioSource)) f.SetValue(script, go.AddComponent<AudioSource>());
		}
		return script;
	}

	static T Menu<T>() where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		// Tagged so Camera.main returns this camera over any untagged one.
		go.AddComponent<Camera>().tag = "MainCamera";
		Add<CameraFade>(go);
		return Add<T>(go);
	}

	static Texture2D Image(string name) { return (Texture2D)Resources.Load(name, typeof(Texture2D)); }

	static Texture2D[] Frames(string name, int count)
	{
		Texture2D[] frames = new Texture2D[count];
		// Frames are named after the field plus an index, e.g. "m_waitIcon0" to "m_waitIcon3" for
		// a count of 4.
		for (int i = 0; i < count; i++) frames[i] = new Texture2D(1, 1) { name = name + i };
		return frames;
	}

	/// <summary>The shop menus size their popups and buttons by these pictures, and cycle the wait icons.</summary>
	static void Popups(Component menu)
	{
		// Fields are looked up by name because the menu type is only known as Component. A menu
		// lacking one of these four fields makes GetField return null, and SetValue then throws
		// NullReferenceException.
		menu.GetType().GetField("m_waitIcon").SetValue(menu, Frames("m_waitIcon", 4));
		// These replace the 1x1 placeholders Add already set, since the menus take popup and
		// button sizes from the textures' width and height.
		menu.GetType().GetField("m_greenPopUpTexture").SetValue(menu, new Texture2D(672, 320) { name = "m_greenPopUpTexture" });
		menu.GetType().GetField("m_ok").SetValue(menu, new Texture2D(64, 64) { name = "m_ok" });
		menu.GetType().GetField("m_cancel").SetValue(menu, new Texture2D(64, 64) { name = "m_cancel" });
	}

	static void Splash()
	{
		GameObject go = new GameObject("Splash");
		go.AddComponent<Camera>().tag = "MainCamera";
		SplashScript splash = Add<SplashScript>(go);
		// The splash pictures come from Resources by name, unlike other art, which is placeholder.
		splash.m_style.normal.background = Image("splash_first");
		splash.m_secondSplashIphone = Image("splash_second");
		splash.m_thirdSplashIphone = Image("splash_third");
		splash.m_thirdSplashIphoneCH = Image("splash_third_chinese");
		splash.m_loadingTexture = new Texture2D(64, 64) { name = "m_loadingTexture" };
		go.AddComponent<OFInitializer>();

		Add<InventoryScript>(new GameObject("Inventory"));

		GameObject music = new GameObject("Music");
		// The source exists and loops before MusicScript is added to the same object.
		music.AddComponent<AudioSource>().loop = true;
		music.AddComponent<MusicScript>();
	}

	static void Loading()
	{
		loadingScript loading = Menu<loadingScript>();
		// The tips are fixed English strings whatever --lang chose.
		loading.m_tips = new string[] {
			"Drag from the ball to the goal to shoot.",
			"Draw a curve to bend the ball around the wall.",
			"Hit the targets in the goal to earn coins." };
	}

	static void Tutorial()
	{
		TutorialScript tutorial = Menu<TutorialScript>();
		// The tutorial pages are given as names, not as texture objects.
		tutorial.m_textures = new string[] { "tutorial_1", "tutorial_2", "tutorial_3" };
	}
}
