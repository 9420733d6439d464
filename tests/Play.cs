using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the example's start, as a player would: one game loaded in this process and
// shared by the tests, or a fresh run of the example as its own process.
static class Play
{
	/// <summary>
	/// Set after the first ToMenu. Every later test reuses this one game, which is why the assembly
	/// runs its tests one at a time.
	/// </summary>
	static bool loaded;

	public static void Do(params string[] commands)
	{
		// Whatever a command prints is thrown away; only Show keeps it.
		foreach (string command in commands) Host.Run(command, TextWriter.Null);
	}

	public static string Show()
	{
		var output = new StringWriter();
		Host.Run("show", output);
		return output.ToString();
	}

	public static bool Shown(MENU_ITEM_CONTAINER container)
	{
		// A container counts as shown while any GUIContainerClass for it exists, whatever its
		// position or visibility.
		return UnityEngine.Object.FindObjectsOfType(typeof(GUIContainerClass)).Cast<GUIContainerClass>().Any(c => c.menuItemContainer == container);
	}

	public static GUIElementClass Element(MENU_ITEM item) { return GUIClass.GetGUIElementByMenuItem(item); }

	public static void Tap(MENU_ITEM item) { Tap(Element(item).transform.position); }

	/// <summary>
	/// Invariant formatting keeps the decimal point a dot under any culture, so 0.5 never reaches
	/// the host as "0,5".
	/// </summary>
	public static void Tap(Vector3 viewport) { Do(FormattableString.Invariant($"tap {viewport.x} {viewport.y}")); }

	// Loads the shared game once, then goes back to the main menu the way a player would.
	public static void ToMenu()
	{
		if (!loaded)
		{
			// Points PlayerPrefs at a new empty temp file before the game is registered and
			// loaded, so the shared game starts with nothing saved.
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.GetTempFileName());
			Host.Register();
			Player.LoadLevel("load");
			// The loader holds a first run for about five seconds (see StartTests); six leaves a
			// margin.
			Do("wait 6");
			loaded = true;
		}
		// At most six steps, each leaving one screen: the round screen is waited out, the game
		// menu is escaped to the pause menu, and pause or difficulty go back through Reset. If six
		// are not enough, the assert below fails.
		for (int i = 0; i < 6 && !Shown(MENU_ITEM_CONTAINER.MAIN_MENU); i++)
			if (Shown(MENU_ITEM_CONTAINER.START_ROUND)) Do("wait 2");
			else if (Shown(MENU_ITEM_CONTAINER.GAME_MENU)) Do("key escape");
			else if (Shown(MENU_ITEM_CONTAINER.PAUSE_MENU) || Shown(MENU_ITEM_CONTAINER.DIFFICULTY_MENU)) Tap(MENU_ITEM.RESET);
			else Do("key escape");
		Assert.True(Shown(MENU_ITEM_CONTAINER.MAIN_MENU));
		// Errors of earlier tests are dropped, so NoErrors sees only this test's.
		Player.errors.Clear();
	}

	// Hard (level 6, the first of its rounds) chosen in the options, then Start; the field is laid out.
	public static SheepClass StartRound()
	{
		ToMenu();
		Tap(MENU_ITEM.OPTIONS);
		Tap(MENU_ITEM.O_HARD);
		Tap(MENU_ITEM.RESET);
		// Seeded just before Start so that whatever the layout draws from UnityEngine.Random is
		// the same on every run.
		UnityEngine.Random.seed = 5;
		Tap(MENU_ITEM.START_GAME);
		// 1.6 s covers the round screen; after it the field is built.
		Do("wait 1.6");
		return SheepClass.GetPlayerSheep();
	}

	/// <summary>
	/// The bare `s` test skips entries Unity reports as destroyed.
	/// </summary>
	public static SheepClass[] Bots() { return SheepClass.allSheeps.Where(s => s && s.IsBot() && s.IsAlive()).ToArray(); }

	// A point of the field away from barriers, bombs and sheep.
	public static Vector3 FreeSpot()
	{
		// Scans a 0.25 grid from -6.5 to 6.5 in a fixed order, so the same field always gives the
		// same spot. Barriers need 2.2 of clearance, visible bombs and live sheep 2.
		for (float x = -6.5f; x <= 6.5f; x += 0.25f)
			for (float z = -6.5f; z <= 6.5f; z += 0.25f)
			{
				var p = new Vector3(x, 0, z);
				if (BarrierClass.allBarriers.All(b => Vector3.Distance(b.transform.position, p) > 2.2f)
					&& BombClass.allBombs.All(b => !b.isVisible() || Vector3.Distance(b.transform.position, p) > 2)
					&& SheepClass.allSheeps.All(s => !s || Vector3.Distance(s.transform.position, p) > 2)) return p;
			}
		throw new InvalidOperationException("no free spot");
	}

	public static string Label(MENU_ITEM item) { return Element(item).guiText.text; }

	public static void NoErrors() { Assert.Empty(Player.errors); }

	// Runs the example as its own process with its own PlayerPrefs file; returns what it printed.
	public static string Run(string prefs, out string prefsAfter, params string[] commands)
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, prefs);
		// Runs this test assembly itself under dotnet; the path is quoted in case it holds spaces.
		var start = new ProcessStartInfo("dotnet", "\"" + typeof(Host).Assembly.Location + "\"")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
		};
		start.Environment["UNITY_PLAYERPREFS"] = file;
		using Process process = Process.Start(start);
		// All commands are sent at once; closing the input marks their end.
		process.StandardInput.Write(string.Join("\n", commands) + "\n");
		process.StandardInput.Close();
		// Output is read before waiting, so a full pipe cannot stall the child while the test
		// waits on it.
		var output = process.StandardOutput.ReadToEndAsync();
		// After 60 s the process tree is killed, and the HasExited assert then fails the test.
		if (!process.WaitForExit(60000)) process.Kill(true);
		Assert.True(process.HasExited);
		// Read only after exit, so it holds what the run saved.
		prefsAfter = File.ReadAllText(file);
		Assert.DoesNotContain("Exception", output.Result);
		return output.Result;
	}

	public static string Run(string prefs, params string[] commands) { return Run(prefs, out _, commands); }

	// The screens that a run printed, one a show.
	public static string[] Screens(string output) { return output.Split("screen\n").Skip(1).ToArray(); }
}
