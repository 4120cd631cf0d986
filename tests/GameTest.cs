using System;
using System.IO;
using System.Linq;
using LorneVex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine and a fresh data folder, with MainMenuScene open as the
/// example host opens it, and reads what the game printed.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "lornevex-test-" + Guid.NewGuid());
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(output);
		Engine.Reset();
		Application.persistentDataPath = folder;
		Scenes.Register();
		Open("MainMenuScene");
	}

	/// <summary>
	/// Loads a scene and runs its first frame; videosFill is set on the scene's ad stand-in first.
	/// </summary>
	protected static void Open(string scene, bool videosFill = true)
	{
		Engine.LoadScene(scene);
		ConsoliAds.Instance.rewardedVideoFills = videosFill;
		Engine.Frame(0);
	}

	protected static void Play() { Open("GamePlayScene"); }

	/// <summary>
	/// Starts the game again on the same data folder, after quitting as the engine does or not.
	/// </summary>
	protected void Restart(bool quit = true)
	{
		if (quit)
			Engine.Quit();
		Engine.Reset();
		Application.persistentDataPath = folder;
		Scenes.Register();
		Open("MainMenuScene");
	}

	protected static void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds * 10); i > 0; i--)
			Engine.Frame(0.1f);
	}

	protected static T Get<T>() { return Engine.Components.OfType<T>().First(); }
	protected static GameObject Find(string name) { return Engine.Objects.First(g => g.name == name); }
	protected static T Row<T>(GameObject panel, int index) { return panel.transform.GetChild(index).GetComponent<T>(); }
	protected static int[] Quantities() { return InventoryManager.instance.resourceItemsArray.Select(r => r.quantity).ToArray(); }
	protected string Printed { get { return output.ToString(); } }

	public void Dispose()
	{
		Engine.Reset();
		Console.SetOut(console);
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
	}
}
