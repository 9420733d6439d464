/*
 * Each test launches the game with Play.Run, passing a PlayerPrefs text of key=value lines and a
 * command list, and optionally reads back the prefs left afterwards. Play.Screens gives one dump
 * per "show" command, as the indexes used below assume. The assertions look for container and
 * element names, textures and audio volumes in those dumps. Approved carries the key that a first
 * run writes, so the menu appears without the initial wait.
 */
using System.Linq;
using Xunit;

// What needs a fresh start: the example runs as its own process with its own PlayerPrefs file.
public class StartTests
{
	const string Approved = "of_approval_screen=yes\n";

	/// <summary>
	/// Counts the dump lines that contain what, for example one per spinner image at a given
	/// position.
	/// </summary>
	static int Count(string screen, string what) { return screen.Split('\n').Count(l => l.Contains(what)); }

	[Fact]
	public void LoaderWaitsFiveSecondsOnTheFirstRunOnly()
	{
		// With empty prefs the menu is absent at 4.8 s and present by 5.2 s. The prefs written
		// then make the next run show the menu after only 0.3 s.
		string[] first = Play.Screens(Play.Run("", out string prefs, "wait 4.8", "show", "wait 0.4", "show"));
		Assert.DoesNotContain("guic_MAIN_MENU", first[0]);
		Assert.Contains("guic_MAIN_MENU", first[1]);
		Assert.Contains("of_approval_screen=yes", prefs);
		Assert.Contains("guic_MAIN_MENU", Play.Run(prefs, "wait 0.3", "show"));
	}

	[Fact]
	public void MainMenuAtStartHasTheSavedDifficultyAndVolumes()
	{
		string[] screens = Play.Screens(Play.Run(Approved + "level_diff=2\noption_sound=3\noption_music=5\n", "wait 0.3", "show", "tap 0.52 0.09", "show"));
		Assert.Contains("guib_START_GAME miStartTexture", screens[0]);
		Assert.Contains("guib_O_MEDIUM miaMediumTexture", screens[1]);
		Assert.Contains("guib_O_EASY miiEasyTexture", screens[1]);
		// Three spinners at one position and five at the other match option_sound=3 and
		// option_music=5.
		Assert.Equal(3, Count(screens[1], ",199 32x32 spinnerTexture"));
		Assert.Equal(5, Count(screens[1], ",330 32x32 spinnerTexture"));
		// A volume of 0.375 fits the sound level over 8 (3/8). The same ratio gives 0.500 for
		// music 4 and 0.250 for sound 2 below.
		Assert.Contains("audio GUI click volume 0.375", screens[1]);
	}

	[Fact]
	public void StartShowsTheTutorialUntilADifficultyIsChosenThenTheRoundOfThatDifficulty()
	{
		string[] screens = Play.Screens(Play.Run(Approved, "wait 0.3", "tap 0.89 0.92", "tap 0.75 0.92", "key escape",
			"tap 0.5 0.32", "tap 0.75 0.92", "show", "key escape",
			"tap 0.52 0.09", "tap 0.75 0.28", "tap 0.08 0.11", "tap 0.5 0.32", "show", "wait 1.6", "show"));
		Assert.Contains("guic_TUTORIAL", screens[0]);
		Assert.Contains("tutorialPageTexture[1]", screens[0]);
		Assert.Contains("guic_START_ROUND", screens[1]);
		// The round started from the tutorial's difficulty shows 9 sheep skins and 17 barriers.
		Assert.Equal(9, Count(screens[2], "/sheep_skin"));
		Assert.Equal(17, Count(screens[2], "object GameLogic/barrier"));
	}

	[Fact]
	public void DifficultyMenuSavesTheChoiceAndStartsTheGame()
	{
		string[] screens = Play.Screens(Play.Run(Approved, out string prefs, "wait 0.3", "tap 0.5 0.32", "tap 0.92 0.11", "show",
			"tap 0.08 0.11", "show", "tap 0.5 0.32", "tap 0.92 0.11", "tap 0.5 0.25", "wait 1.6", "show"));
		Assert.Contains("guic_DIFFICULTY_MENU", screens[0]);
		Assert.Contains("guic_MAIN_MENU", screens[1]);
		Assert.Equal(9, Count(screens[2], "/sheep_skin"));
		// The chosen difficulty is saved as level_diff=3.
		Assert.Contains("level_diff=3", prefs);
	}

	[Fact]
	public void EnterOnTheTutorialWithNoDifficultyOpensTheDifficultyMenu()
	{
		// Pressing return on the tutorial while no level_diff is saved opens the difficulty menu
		// instead of a round.
		string[] screens = Play.Screens(Play.Run(Approved, "wait 0.3", "tap 0.5 0.32", "key return", "wait 1.6", "show"));
		Assert.Contains("guic_DIFFICULTY_MENU", screens[0]);
	}

	[Fact]
	public void EnterOnTheMainMenuStartsTheRoundWithTheSavedVolumes()
	{
		string[] screens = Play.Screens(Play.Run(Approved + "level_diff=3\noption_sound=2\noption_music=4\n", "wait 0.3", "key return", "wait 4", "show"));
		Assert.Contains("\"000000\"", screens[0]);
		Assert.Contains("audio GameLogic gameMusic volume 0.500", screens[0]);
		Assert.Matches(@"bonus\(Clone\) \w+ volume 0.250", screens[0]);
	}

	[Fact]
	public void IPadLayoutUsesThePadArtAndItsJoystick()
	{
		string[] screens = Play.Screens(Play.Run(Approved + "iPad=yes\nlevel_diff=3\n", "wait 0.3", "show", "key return", "wait 1.6",
			"show", "touch 0.213 0.18", "wait 0.5", "release", "show"));
		Assert.Contains("guic_MAIN_MENU mcMainMenuTexturePad", screens[0]);
		Assert.Contains("guij_JOYSTICK joystickTexture at 48,48 180x180", screens[1]);
		Assert.Matches(@"guib_FIRE \w+ at 746,-2 280x280", screens[1]);
		// The player's skin is the sheep_skin line with sheepMaterial. After the touch, its first
		// coordinate must start with a digit from 1 to 9, not with 0 or a minus sign.
		string player = screens[2].Split('\n').First(l => l.Contains("sheep_skin") && l.Contains("sheepMaterial"));
		Assert.Matches(@"sheep_skin \([1-9]", player);
	}
}
