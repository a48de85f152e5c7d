using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Runs the game in the Player's host with a save folder of its own, keeping what the host prints.</summary>
public abstract class PlayerFixture : IDisposable
{
	protected readonly string m_save = Path.Combine(Path.GetTempPath(), "freekicks-test-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter m_log = new StringWriter();

	protected PlayerFixture()
	{
		Directory.CreateDirectory(m_save);
		Application.persistentDataPath = m_save;
		Application.systemLanguage = SystemLanguage.English;
		Screen.width = 960;
		Screen.height = 640;
		UnityEngine.Random.InitState(7);
	}

	public virtual void Dispose()
	{
		gameState.setPause(false);
		Directory.Delete(m_save, true);
	}

	protected void Start(string scene) { Host.Start(scene, m_log); }

	/// <summary>Runs the Player's command line with this test's save folder; what it printed.</summary>
	protected string Play(params string[] args)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { Assert.Equal(0, Program.Main(new[] { "--save", m_save }.Concat(args).ToArray())); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>The texts and image names the last frame drew, one per control.</summary>
	protected string[] Screen_() { return GUI.LastFrame.Select(c => c.ToString()).ToArray(); }
	protected bool Shows(string text) { return GUI.LastFrame.Any(c => c.text == text || c.image == text); }
	protected string Scene { get { return Application.loadedLevelName; } }
	protected string Log { get { return m_log.ToString(); } }
	protected static itemListScript Inventory { get { return InventoryScript.getInventory(); } }
}
