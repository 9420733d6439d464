/*
 * Drives the menus of the single game that Play loads and keeps for the whole test run: it taps
 * menu items at their screen positions, then checks which containers are shown, the saved
 * PlayerPrefs, texture names and the drawn GUI. Each test starts with ToMenu, which steers back to
 * the main menu and clears the recorded errors, because whatever one test leaves behind is what
 * the next one finds.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The menus of the shared game, each test from the main menu.
public class MenuTests
{
	/// <summary>
	/// The texture names come from the host's placeholder art, with page N named
	/// tutorialPageTexture[N].
	/// </summary>
	static string Page() { return BattleSheepGUIClass.BattleSheepGUIObject().tutorialPage.guiTexture.texture.name; }

	static MENU_ITEM_CONTAINER AfterSkip() { return GameLogic.diff == 0 ? MENU_ITEM_CONTAINER.DIFFICULTY_MENU : MENU_ITEM_CONTAINER.START_ROUND; }

	[Fact]
	public void TutorialPagesWrapAndSkipBackAndEnterLeaveIt()
	{
		ToMenu();
		Tap(MENU_ITEM.TUTORIAL);
		Assert.Equal("tutorialPageTexture[0]", Page());
		Tap(MENU_ITEM.TUTORIAL_NEXT);
		Assert.Equal("tutorialPageTexture[1]", Page());
		Tap(MENU_ITEM.TUTORIAL_PREV);
		// From page 1, two steps back pass page 0 and wrap to page 3, the last of the four
		// placeholder pages.
		Tap(MENU_ITEM.TUTORIAL_PREV);
		Assert.Equal("tutorialPageTexture[3]", Page());
		Tap(MENU_ITEM.TUTORIAL_NEXT);
		Assert.Equal("tutorialPageTexture[0]", Page());
		Tap(MENU_ITEM.RESET);
		Assert.True(Shown(MENU_ITEM_CONTAINER.MAIN_MENU));
		Tap(MENU_ITEM.TUTORIAL);
		// Read before the skip, so the expected menu follows the difficulty held at that moment.
		MENU_ITEM_CONTAINER next = AfterSkip();
		Tap(MENU_ITEM.SKIP);
		Assert.True(Shown(next));
		ToMenu();
		Tap(MENU_ITEM.TUTORIAL);
		Do("key return");
		Assert.True(Shown(next));
		NoErrors();
	}

	[Fact]
	public void OptionsSaveTheDifficultyAndTheVolumes()
	{
		ToMenu();
		Tap(MENU_ITEM.OPTIONS);
		Tap(MENU_ITEM.O_EASY);
		Assert.Equal(1, PlayerPrefs.GetInt("level_diff", 0));
		Assert.Equal("miaEasyTexture", Element(MENU_ITEM.O_EASY).guiTexture.texture.name);
		Tap(MENU_ITEM.O_HARD);
		Assert.Equal(3, PlayerPrefs.GetInt("level_diff", 0));
		Assert.Equal("miiEasyTexture", Element(MENU_ITEM.O_EASY).guiTexture.texture.name);
		Assert.Equal("miaHardTexture", Element(MENU_ITEM.O_HARD).guiTexture.texture.name);

		var sound = (GUISpinnerClass)Element(MENU_ITEM.SOUND);
		int before = sound.value;
		// The tap lands 170 pixels left of the spinner; position.y counts from the top, hence 1
		// minus it for the viewport. The value drops by one, and the volume is value/8.
		Tap(new Vector2((sound.position.x - 170) / Screen.width, 1 - sound.position.y / Screen.height));
		Assert.Equal(before - 1, PlayerPrefs.GetInt("option_sound", 0));
		Assert.Equal((before - 1) / 8f, BattleSheepGUIClass.BattleSheepGUIObject().audio.volume);

		var music = (GUISpinnerClass)Element(MENU_ITEM.MUSIC);
		// Music ends at 4, which is saved too, and 4/8 gives the music volume of 0.5.
		Tap(new Vector2((music.position.x - 10) / Screen.width, 1 - music.position.y / Screen.height));
		Assert.Equal(4, music.value);
		Assert.Equal(4, PlayerPrefs.GetInt("option_music", 0));
		Assert.Equal(0.5f, ((GameLogic)Object.FindObjectOfType(typeof(GameLogic))).audio.volume);
		Tap(MENU_ITEM.RESET);
		Assert.True(Shown(MENU_ITEM_CONTAINER.MAIN_MENU));
		NoErrors();
	}

	[Fact]
	public void CreditsAndBack()
	{
		ToMenu();
		Tap(MENU_ITEM.ABOUT);
		Assert.Contains("guic_CREDITS mcCreditsBackGround", Show());
		Tap(MENU_ITEM.RESET);
		Assert.True(Shown(MENU_ITEM_CONTAINER.MAIN_MENU));
		Tap(MENU_ITEM.ABOUT);
		Do("key escape");
		Assert.True(Shown(MENU_ITEM_CONTAINER.MAIN_MENU));
	}

	[Fact]
	public void ExitDialogNoGoesBackYesQuits()
	{
		ToMenu();
		Tap(MENU_ITEM.STATISTIC);
		Assert.Contains("guic_EXIT exitTextures[0]", Show());
		Tap(MENU_ITEM.NO);
		Assert.True(Shown(MENU_ITEM_CONTAINER.MAIN_MENU));
		Do("key escape");
		Assert.True(Shown(MENU_ITEM_CONTAINER.EXIT));
		Tap(MENU_ITEM.YES);
		Assert.True(Player.quit);
		// Cleared so the shared game keeps running for later tests; the last tap closes the exit
		// dialog.
		Player.quit = false;
		Tap(MENU_ITEM.NO);
	}

	[Fact]
	public void ConsoleShowsMessagesWithTheirTimeWhenItsToggleIsTapped()
	{
		ToMenu();
		Console.AddMessage("hello sheep");
		// 0.05 of 1024 is 51.2 pixels across, and the point is 13 pixels below the top, inside the
		// toggle drawn at 10,3 sized 150x20.
		Tap(new Vector2(0.05f, 1 - 13f / Screen.height));
		Assert.Contains(Player.drawn, d => d.StartsWith("toggle 10,3 150x20 on  CONSOLE (FPS: 30.00)"));
		Assert.Contains(Player.drawn, d => System.Text.RegularExpressions.Regex.IsMatch(d, @"^label 30,\d+ 430x20 \d{4}\.\d\d > hello sheep$"));
		Tap(new Vector2(0.05f, 1 - 13f / Screen.height));
		Assert.DoesNotContain(Player.drawn, d => d.StartsWith("label"));
	}

	[Fact]
	public void ListControlDrawsItsLabelsInAScrollView()
	{
		ToMenu();
		var item = new GameObject("list");
		item.transform.parent = GUIClass.GetGUIObject().transform;
		item.AddComponent(typeof(GUIText));
		var list = (GUIListClass)item.AddComponent(typeof(GUIListClass));
		list.labels = new[] { "first", "second" };
		list.scrollRect = new Rect(10, 10, 200, 100);
		list.itemHeight = 20;
		// Three frames at 1/30 second each: the new control starts in the first frame and draws
		// from its OnGUI.
		Do("wait 0.1");
		Object.Destroy(item);
		string[] drawn = Player.drawn.SkipWhile(d => !d.StartsWith("scrollview")).Take(4).ToArray();
		// The content is 40 high, two items of height 20, and each label sits 2 pixels into its
		// row.
		Assert.Equal(new[] { "scrollview 10,10 200x100 0,0 180x40", "label 0,2 200x20 first", "label 0,22 200x20 second", "end scrollview" }, drawn);
	}
}
