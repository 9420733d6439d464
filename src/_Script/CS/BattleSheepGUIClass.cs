/*
 * Builds and runs the menus and the in-game controls from a set of texture and font fields. The
 * static Reset reads a saved "iPad" preference into the shared static iPadFlag. When that flag is
 * set, it first copies every Pad asset over its phone counterpart, and only then calls CreateMenu,
 * which builds every container from those fields and picks positions and sizes by the same flag.
 * The static methods reach the scene instance through BattleSheepGUIObject, so all of the layout
 * work acts on that one shared object. Clicks come back through MenuItemClick, which plays a sound
 * and passes the item on to GameLogic and the base class, while UpdateDiff repaints the three
 * difficulty buttons on the options screen.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BattleSheepGUIClass : GUIClass {
	
	public GameObject textPrefab;
	
	
	/// <summary>
	/// These are the phone fonts. On a pad, iPad() overwrites font and messageFont with the Pad
	/// fonts, so CreateMenu reads the same fields on both devices.
	/// </summary>
	public Font font;
	public Font fontPad;
	/// <summary>
	/// This material is passed to the HUD labels and the round label only when iPadFlag is set.
	/// Phone labels get the overload without a material, or null for the round label.
	/// </summary>
	public Material fontPadMaterail;
	public Font messageFont;
	public Font messageFontPad;
	public Material messageFontPadMaterail;
	
	/// <summary>
	/// CreateMenu assigns this at runtime to the tutorial page button, starting from
	/// tutorialPageTexture[0]. The inspector has no value to hold for it.
	/// </summary>
	[HideInInspector]
	public GUIButtonClass tutorialPage; 
	
	public Texture mcMainMenuTexture;
	public Texture miStartTexture;
	public Texture miStatisticTexture;
	public Texture miOptionsTexture;
	public Texture miAboutTexture;
	public Texture miTutorial;
	
	public Texture mcMainMenuTexturePad;
	public Texture miStartTexturePad;
	public Texture miStatisticTexturePad;
	public Texture miOptionsTexturePad;
	public Texture miAboutTexturePad;
	public Texture miTutorialPad;
	
	public Texture mcDiff;
	public Texture mcDiffPad;
	public Texture miEasyTexture;
	public Texture miMediumTexture;
	public Texture miHardTexture;
	
	public Texture mcOptionsTexture;
	public Texture miBackTexture;
	public Texture miSkipTexture;
	public Texture miaEasyTexture;
	public Texture miaMediumTexture;
	public Texture miaHardTexture;
	public Texture miiEasyTexture;
	public Texture miiMediumTexture;
	public Texture miiHardTexture;
	public Texture spinnerLeftTexture;
	public Texture spinnerRightTexture;
	public Texture spinnerTexture;
	public Texture mcOptionsTexturePad;
	public Texture miBackTexturePad;
	public Texture miSkipTexturePad;
	public Texture miaEasyTexturePad;
	public Texture miaMediumTexturePad;
	public Texture miaHardTexturePad;
	public Texture miiEasyTexturePad;
	public Texture miiMediumTexturePad;
	public Texture miiHardTexturePad;
	public Texture spinnerLeftTexturePad;
	public Texture spinnerRightTexturePad;
	public Texture spinnerTexturePad;
	
	public Texture pauseTexture;
	public Texture timeTexture;
	public Texture scoreTexture;
	public Texture messageTexture;
	public Texture messageTexturePad;
	public Texture pauseContainerTexture;
	public Texture resumeTexture;
	public Texture menuTexture;
	public Texture pauseContainerTexturePad;
	public Texture resumeTexturePad;
	public Texture menuTexturePad;
	public Texture mcGameOver;
	public Texture mcGameOverPad;
	public Texture mcStartLevel;
	public Texture mcStartLevelPad;
	
	public Texture mcTutorialBackGround;
	public Texture mcTutorialBackGroundPad;
	
	public Texture miTutorialNext;
	public Texture miTutorialPrev;
	/// <summary>
	/// CreateMenu reads element 0 as the first tutorial page. Each array must have at least one
	/// entry, or building the tutorial menu throws IndexOutOfRangeException.
	/// </summary>
	public Texture[] tutorialPageTexture;
	public Texture[] tutorialPageTexturePad;
	
	public Texture mcCreditsBackGround;
	public Texture mcCreditsBackGroundPad;
	
	/// <summary>
	/// CreateMenu reads index 0 as the exit container background, index 1 as the yes button and
	/// index 2 as the no button. Fewer than three entries throws while the menus are being built.
	/// </summary>
	public Texture[] exitTextures;
	
	/// <summary>
	/// This starts true and keeps that value until Reset replaces it with the saved preference.
	/// CreateMenu and ConvertPosition read it, so Reset must run before they do.
	/// </summary>
	static bool iPadFlag = true;
	
	/// <summary>
	/// Copies each Pad asset into the matching phone field, so the layout code and UpdateDiff can
	/// read a single set of fields. The difficulty menu buttons take the miaEasy, miaMedium and
	/// miaHard Pad textures. Because each source field is left unchanged, calling this twice gives
	/// the same result. Assigning tutorialPageTexture makes both fields refer to one array, so
	/// later changes to either array's elements show through both.
	/// </summary>
	public override void iPad() {
		font = fontPad;
		messageFont = messageFontPad;
		
		// mainMenu
		mcMainMenuTexture = mcMainMenuTexturePad;
		miStartTexture = miStartTexturePad;
		miStatisticTexture = miStatisticTexturePad;
		miOptionsTexture = miOptionsTexturePad;
		miAboutTexture = miAboutTexturePad;
		miTutorial = miTutorialPad;
		
		// optionsMenu
		mcOptionsTexture = mcOptionsTexturePad;
		miBackTexture = miBackTexturePad;
		miaEasyTexture = miaEasyTexturePad;
		miaMediumTexture = miaMediumTexturePad;
		miaHardTexture = miaHardTexturePad;
		miiEasyTexture = miiEasyTexturePad;
		miiMediumTexture = miiMediumTexturePad;
		miiHardTexture = miiHardTexturePad;
		spinnerLeftTexture = spinnerLeftTexturePad;
		spinnerRightTexture = spinnerRightTexturePad;
		spinnerTexture = spinnerTexturePad;
		miSkipTexture = miSkipTexturePad;
		
		mcCreditsBackGround = mcCreditsBackGroundPad;
		mcGameOver = mcGameOverPad;
		messageTexture = messageTexturePad;
		tutorialPageTexture = tutorialPageTexturePad;
		pauseContainerTexture = pauseContainerTexturePad;
		resumeTexture = resumeTexturePad;
		menuTexture = menuTexturePad;
		mcStartLevel = mcStartLevelPad;
		
		// diffs menu
		mcDiff = mcDiffPad;
		miEasyTexture = miaEasyTexturePad;
		miMediumTexture = miaMediumTexturePad;
		miHardTexture = miaHardTexturePad;
	}
	
	/// <summary>
	/// Only the exact saved string "yes" turns on pad mode; a missing key reads as "no". The
	/// texture swap has to come before CreateMenu, because CreateMenu copies the field values into
	/// the buttons as it creates them, and a swap done afterwards would not reach buttons that
	/// already exist. GUIClass.Reset runs last, after every container has been added.
	/// </summary>
	public static void Reset() {
		iPadFlag = PlayerPrefs.GetString("iPad", "no") == "yes";
		
		if(iPadFlag) BattleSheepGUIObject().iPad();
		CreateMenu();
		GUIClass.Reset();
	}
	
	/// <summary>
	/// Uses an explicit cast, so if the registered GUI object is of another GUIClass type this
	/// throws InvalidCastException instead of returning null.
	/// </summary>
	public static BattleSheepGUIClass BattleSheepGUIObject() {
		return (BattleSheepGUIClass)GUIClass.GetGUIObject();
	}
	
	/// <summary>
	/// On a pad, each coordinate is scaled around the centre by 480/1024 horizontally and 320/768
	/// vertically. For example, x = 0.75 gives (0.25 * 480 / 1024) + 0.5 ≈ 0.617, and y = 0.5 stays
	/// at 0.5. On a phone the value comes back unchanged.
	/// </summary>
	private static Vector2 ConvertPosition(Vector2 value) {	
		print("convert");
		if(iPadFlag)
			return new Vector2() {
				x = (((value.x - 0.5f) * 480 / 1024) + 0.5f),
				y = (((value.y - 0.5f) * 320 / 768) + 0.5f)
			};
		else
			return value;
	}
	
	/// <summary>
	/// Positions are fractions of the screen, with (0.5, 0.5) at the centre. A size given in pixels
	/// is passed as a second Vector2. Each block creates its elements and then a container for one
	/// MENU_ITEM_CONTAINER, and adds the elements to it. Branches on iPadFlag change only
	/// placement, size, material or background, never which containers exist.
	/// </summary>
	public static void CreateMenu() {
		// This is read after any iPad() swap, so every HUD label built below uses the Pad font
		// when pad mode is on.
		Font font = BattleSheepGUIObject().font;
		
////////////////////////////////////////////////////////exit
		GUIButtonClass exitYesBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.6f), BattleSheepGUIObject().exitTextures[1], MENU_ITEM.YES);
		GUIButtonClass exitNoBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.4f), BattleSheepGUIObject().exitTextures[2], MENU_ITEM.NO);
		
		// The same false flag used for the full-screen menus is passed here, while the pause, game
		// over and round start containers pass true together with an explicit pixel size.
		GUIContainerClass exitContainer = GUIClass.AddContainer(MENU_ITEM_CONTAINER.EXIT, BattleSheepGUIObject().exitTextures[0], false);
		
		exitContainer.AddElement(exitYesBtn);
		exitContainer.AddElement(exitNoBtn);
////////////////////////////////////////////////////////   	

////////////////////////////////////////////////////////MainMenu
		GUIButtonClass startBtn;
		GUIButtonClass statisticBtn = GUIButtonClass.Create(new Vector2(0.19f, 0.13f), BattleSheepGUIObject().miStatisticTexture, MENU_ITEM.STATISTIC);
		GUIButtonClass optionsBtn;
		GUIButtonClass aboutBtn = GUIButtonClass.Create(new Vector2(0.84f, 0.13f), BattleSheepGUIObject().miAboutTexture, MENU_ITEM.ABOUT);
		GUIButtonClass tutorialBtn = GUIButtonClass.Create(new Vector2(0.89f, 0.92f), BattleSheepGUIObject().miTutorial, MENU_ITEM.TUTORIAL);
		
		// The start button is identical in both branches. Only the phone options button gets an
		// explicit size of 145 by 64; the pad call uses the overload without a size.
		if(!iPadFlag) {
			startBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.32f), BattleSheepGUIObject().miStartTexture, MENU_ITEM.START_GAME);
			optionsBtn = GUIButtonClass.Create(new Vector2(0.52f, 0.09f), new Vector2(145, 64), BattleSheepGUIObject().miOptionsTexture, MENU_ITEM.OPTIONS);
		}else {
			startBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.32f), BattleSheepGUIObject().miStartTexture, MENU_ITEM.START_GAME);
			optionsBtn = GUIButtonClass.Create(new Vector2(0.52f, 0.09f), BattleSheepGUIObject().miOptionsTexture, MENU_ITEM.OPTIONS);
		}
		
		GUIContainerClass mainMenuContainer = GUIClass.AddContainer(MENU_ITEM_CONTAINER.MAIN_MENU, BattleSheepGUIObject().mcMainMenuTexture, false);
		mainMenuContainer.AddElement(statisticBtn); 
		mainMenuContainer.AddElement(startBtn);
		mainMenuContainer.AddElement(optionsBtn);
		mainMenuContainer.AddElement(aboutBtn);
		mainMenuContainer.AddElement(tutorialBtn);
////////////////////////////////////////////////////////
		
////////////////////////////////////////////////////////difficultMenu
		GUIButtonClass easyBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.65f), BattleSheepGUIObject().miEasyTexture, MENU_ITEM.EASY);
		GUIButtonClass mediumBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.45f), BattleSheepGUIObject().miMediumTexture, MENU_ITEM.MEDIUM);
		GUIButtonClass hardBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.25f), BattleSheepGUIObject().miHardTexture, MENU_ITEM.HARD);
		GUIButtonClass menu2BackBtn = GUIButtonClass.Create(new Vector2(0.08f, 0.11f), BattleSheepGUIObject().miBackTexture, MENU_ITEM.RESET);
		
		GUIContainerClass diffMenuContainer = GUIClass.AddContainer(MENU_ITEM_CONTAINER.DIFFICULTY_MENU, BattleSheepGUIObject().mcDiff, false);
		diffMenuContainer.AddElement(easyBtn);
		diffMenuContainer.AddElement(mediumBtn);
		diffMenuContainer.AddElement(hardBtn);
		diffMenuContainer.AddElement(menu2BackBtn);
////////////////////////////////////////////////////////
		
////////////////////////////////////////////////////////optionsMenu
		GUISpinnerClass soundSpinner, musicSpinner;
		
		GUIButtonClass diffEasyBtn, diffMediumBtn, diffHardBtn;
		
		// In both branches the three option difficulty buttons start with the miiXxx textures.
		// UpdateDiff later swaps in the miaXxx texture for the current difficulty.
		if(!iPadFlag) {
			// диффикулти
			diffEasyBtn = GUIButtonClass.Create(new Vector2(0.25f, 0.3f), BattleSheepGUIObject().miiEasyTexture, MENU_ITEM.O_EASY);
			diffMediumBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.29f), BattleSheepGUIObject().miiMediumTexture, MENU_ITEM.O_MEDIUM);
			diffHardBtn = GUIButtonClass.Create(new Vector2(0.75f, 0.28f), BattleSheepGUIObject().miiHardTexture, MENU_ITEM.O_HARD);
			// This makes a new back button for the options menu instead of reusing the one already
			// added to the difficulty menu. The tutorial and credits menus each get their own in
			// the same way.
			menu2BackBtn = GUIButtonClass.Create(new Vector2(0.08f, 0.11f), BattleSheepGUIObject().miBackTexture, MENU_ITEM.RESET);
			// Each spinner starts at the saved "option_sound" or "option_music" value, and both
			// default to 8 when nothing has been saved yet.
			soundSpinner = GUISpinnerClass.Create(new Vector2(0.57f, 0.72f), 8, PlayerPrefs.GetInt("option_sound", 8), BattleSheepGUIObject().spinnerLeftTexture, BattleSheepGUIObject().spinnerRightTexture, BattleSheepGUIObject().spinnerTexture, MENU_ITEM.SOUND);
			musicSpinner = GUISpinnerClass.Create(new Vector2(0.57f, 0.55f), 8, PlayerPrefs.GetInt("option_music", 8), BattleSheepGUIObject().spinnerLeftTexture, BattleSheepGUIObject().spinnerRightTexture, BattleSheepGUIObject().spinnerTexture, MENU_ITEM.MUSIC);
		}else {
			// диффикулти
			diffEasyBtn = GUIButtonClass.Create(new Vector2(0.29f, 0.3f), BattleSheepGUIObject().miiEasyTexture, MENU_ITEM.O_EASY);
			diffMediumBtn = GUIButtonClass.Create(new Vector2(0.51f, 0.29f), BattleSheepGUIObject().miiMediumTexture, MENU_ITEM.O_MEDIUM);
			diffHardBtn = GUIButtonClass.Create(new Vector2(0.73f, 0.28f), BattleSheepGUIObject().miiHardTexture, MENU_ITEM.O_HARD);
			menu2BackBtn = GUIButtonClass.Create(new Vector2(0.08f, 0.11f), BattleSheepGUIObject().miBackTexture, MENU_ITEM.RESET);
			soundSpinner = GUISpinnerClass.Create(new Vector2(0.61f, 0.68f), 8, PlayerPrefs.GetInt("option_sound", 8), BattleSheepGUIObject().spinnerLeftTexture, BattleSheepGUIObject().spinnerRightTexture, BattleSheepGUIObject().spinnerTexture, MENU_ITEM.SOUND);
			musicSpinner = GUISpinnerClass.Create(new Vector2(0.61f, 0.53f), 8, PlayerPrefs.GetInt("option_music", 8), BattleSheepGUIObject().spinnerLeftTexture, BattleSheepGUIObject().spinnerRightTexture, BattleSheepGUIObject().spinnerTexture, MENU_ITEM.MUSIC);
		}
		// Passes the starting spinner values to GameLogic, so the saved volumes take effect as
		// soon as the menus are built.
		GameLogic.SetVolumes(soundSpinner.value, musicSpinner.value);
		
		GUIContainerClass optionsMenuContainer = GUIClass.AddContainer(MENU_ITEM_CONTAINER.OPTION_MENU, BattleSheepGUIObject().mcOptionsTexture, false);
		optionsMenuContainer.AddElement(menu2BackBtn);
		optionsMenuContainer.AddElement(diffEasyBtn);
		optionsMenuContainer.AddElement(diffMediumBtn);
		optionsMenuContainer.AddElement(diffHardBtn);
		optionsMenuContainer.AddElement(soundSpinner);
		optionsMenuContainer.AddElement(musicSpinner);
////////////////////////////////////////////////////////
		
////////////////////////////////////////////////////////gameMenu
		GUIContainerClass gameMenuContainer = GUIClass.AddContainer(MENU_ITEM_CONTAINER.GAME_MENU, null);
		if(!iPadFlag) {
			// The pause and fire buttons, the time and score icons and the message background all
			// share one translucent grey tint, with an alpha of 0.35.
			gameMenuContainer.AddElement(GUIButtonClass.Create(new Vector2(0.08f, 0.885f), new Vector2(64, 64), Textures.Get(TEXTURE_TYPE.PAUSE), MENU_ITEM.PAUSE, new Color(0.5f, 0.5f, 0.5f, 0.35f)));
			gameMenuContainer.AddElement(GUIButtonClass.Create(new Vector2(0.88f, 0.17f), new Vector2(64, 64), Textures.Get(TEXTURE_TYPE.DISABLE), MENU_ITEM.FIRE, new Color(0.5f, 0.5f, 0.5f, 0.35f)));
			gameMenuContainer.AddElement(GUIJoystickClass.Create(new Vector2(0.12f, 0.17f), new Vector2(128, 128), Textures.Get(TEXTURE_TYPE.JOYSTICK), MENU_ITEM.JOYSTICK));
			gameMenuContainer.AddElement(GUIButtonClass.Create(new Vector2(0.52f, 0.95f), new Vector2(24, 24), BattleSheepGUIObject().timeTexture, MENU_ITEM.DEFAULT, new Color(0.5f, 0.5f, 0.5f, 0.35f)));
			gameMenuContainer.AddElement(GUILabelClass.Create(new Vector2(0.63f, 0.94f), "TIME: ", MENU_ITEM.TIME, font));
			gameMenuContainer.AddElement(GUIButtonClass.Create(new Vector2(0.76f, 0.95f), new Vector2(24, 24), BattleSheepGUIObject().scoreTexture, MENU_ITEM.DEFAULT, new Color(0.5f, 0.5f, 0.5f, 0.35f)));
			gameMenuContainer.AddElement(GUILabelClass.Create(new Vector2(0.89f, 0.94f), "000000", MENU_ITEM.FRAGS, font));
			gameMenuContainer.AddElement(GUIButtonClass.Create(new Vector2(0.5f, 0.047f), BattleSheepGUIObject().messageTexture, MENU_ITEM.MESSAGE_B, new Color(0.5f, 0.5f, 0.5f, 0.35f)));
			gameMenuContainer.AddElement(GUILabelClass.Create(new Vector2(0.6f, 0.03f), "0", MENU_ITEM.MESSAGE, font));
		}else {
			// In the pad branch, the HUD labels are given fontPadMaterail in addition to the pad
			// font.
			gameMenuContainer.AddElement(GUIButtonClass.Create(new Vector2(0.06f, 0.92f), new Vector2(100, 100), Textures.Get(TEXTURE_TYPE.PAUSE), MENU_ITEM.PAUSE, new Color(0.5f, 0.5f, 0.5f, 0.35f)));
			
			GUIButtonClass fireBtn = GUIButtonClass.Create(new Vector2(0.99f, 0.18f), new Vector2(280, 280), Textures.Get(TEXTURE_TYPE.DISABLE), MENU_ITEM.FIRE, new Color(0.5f, 0.5f, 0.5f, 0.35f));
			
			gameMenuContainer.AddElement(fireBtn);
			// The 0.99 x passed to Create is replaced here. Setting x to 1 - 0.18 * height / width
			// puts the button as many pixels from the right edge as its y of 0.18 puts it above
			// the bottom. For example, on a 1024 by 768 screen x = 1 - 0.135 = 0.865.
			Vector3 firePosition = fireBtn.transform.position;
			firePosition.x = 1 - 0.18f * Screen.height / Screen.width;
			fireBtn.transform.position = firePosition;
			
			GUIJoystickClass joyStickBtn = GUIJoystickClass.Create(new Vector2(0.01f, 0.18f), new Vector2(180, 180), Textures.Get(TEXTURE_TYPE.JOYSTICK), MENU_ITEM.JOYSTICK);
			gameMenuContainer.AddElement(joyStickBtn);
			
			Vector3 joyStickPosition = joyStickBtn.transform.position;
			// The same rule applies from the left edge, so the joystick's 0.01 is replaced. On a
			// 1024 by 768 screen x = 0.135, which is 138 pixels, matching the 0.18 * 768 distance
			// from the bottom.
			joyStickPosition.x = 0.18f * Screen.height / Screen.width;
			joyStickBtn.transform.position = joyStickPosition;
			
			gameMenuContainer.AddElement(GUIButtonClass.Create(new Vector2(0.86f, 0.87f), new Vector2(51, 51), BattleSheepGUIObject().timeTexture, MENU_ITEM.DEFAULT, new Color(0.5f, 0.5f, 0.5f, 0.35f)));
			gameMenuContainer.AddElement(GUILabelClass.Create(new Vector2(0.99f, 0.86f), "TIME: ", MENU_ITEM.TIME, font, BattleSheepGUIObject().fontPadMaterail));
			gameMenuContainer.AddElement(GUIButtonClass.Create(new Vector2(0.83f, 0.95f), new Vector2(51, 51), BattleSheepGUIObject().scoreTexture, MENU_ITEM.DEFAULT, new Color(0.5f, 0.5f, 0.5f, 0.35f)));
			gameMenuContainer.AddElement(GUILabelClass.Create(new Vector2(0.99f, 0.94f), "000000", MENU_ITEM.FRAGS, font, BattleSheepGUIObject().fontPadMaterail));
			gameMenuContainer.AddElement(GUIButtonClass.Create(new Vector2(0.5f, 0.047f), BattleSheepGUIObject().messageTexture, MENU_ITEM.MESSAGE_B, new Color(0.5f, 0.5f, 0.5f, 0.35f)));
			gameMenuContainer.AddElement(GUILabelClass.Create(new Vector2(0.6f, 0.035f), "0", MENU_ITEM.MESSAGE, font, BattleSheepGUIObject().fontPadMaterail));
		}
		
		GUIButtonClass resumeBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.6f), BattleSheepGUIObject().resumeTexture, MENU_ITEM.RESUME);
		GUIButtonClass menuBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.35f), BattleSheepGUIObject().menuTexture, MENU_ITEM.RESET);
		
		GUIContainerClass pauseMenu;
		if(!iPadFlag)
			pauseMenu = GUIClass.AddContainer(MENU_ITEM_CONTAINER.PAUSE_MENU, BattleSheepGUIObject().pauseContainerTexture, new Vector2(317, 273), true);
		else
			pauseMenu = GUIClass.AddContainer(MENU_ITEM_CONTAINER.PAUSE_MENU, BattleSheepGUIObject().pauseContainerTexture, new Vector2(713, 627), true);
		
		pauseMenu.AddElement(resumeBtn);
		pauseMenu.AddElement(menuBtn);
		
		GUILabelClass pointsLabel, roundsLabel, killsLabel;
		GUIContainerClass gameOverMenu;
		
		if(!iPadFlag) {
			// The variable gets a new RESET button at a lower y. The pause menu keeps the instance
			// created above, because it was already added.
			menuBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.14f), BattleSheepGUIObject().menuTexture, MENU_ITEM.RESET);
			pointsLabel = GUILabelClass.Create(new Vector2(0.635f, 0.703f), "POINTS: ", MENU_ITEM.POINTS, BattleSheepGUIObject().messageFont);
			roundsLabel = GUILabelClass.Create(new Vector2(0.68f, 0.51f), "ROUND: ", MENU_ITEM.ROUNDS, BattleSheepGUIObject().messageFont);
			killsLabel = GUILabelClass.Create(new Vector2(0.68f, 0.31f), "KILL: ", MENU_ITEM.KILLS, BattleSheepGUIObject().messageFont);
			
			gameOverMenu = GUIClass.AddContainer(MENU_ITEM_CONTAINER.GAME_OVER, BattleSheepGUIObject().mcGameOver, new Vector2(369, 321), true);
		}else {
			menuBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.22f), BattleSheepGUIObject().menuTexture, MENU_ITEM.RESET);
			pointsLabel = GUILabelClass.Create(new Vector2(0.635f, 0.67f), "POINTS: ", MENU_ITEM.POINTS, BattleSheepGUIObject().messageFont, BattleSheepGUIObject().messageFontPadMaterail);
			roundsLabel = GUILabelClass.Create(new Vector2(0.6f, 0.525f), "ROUND: ", MENU_ITEM.ROUNDS, BattleSheepGUIObject().messageFont, BattleSheepGUIObject().messageFontPadMaterail);
			killsLabel = GUILabelClass.Create(new Vector2(0.6f, 0.37f), "KILL: ", MENU_ITEM.KILLS, BattleSheepGUIObject().messageFont, BattleSheepGUIObject().messageFontPadMaterail);
			
			gameOverMenu = GUIClass.AddContainer(MENU_ITEM_CONTAINER.GAME_OVER, BattleSheepGUIObject().mcGameOver, new Vector2(713, 627), true);
		}
		
		
		gameOverMenu.AddElement(pointsLabel);
		gameOverMenu.AddElement(roundsLabel);
		gameOverMenu.AddElement(killsLabel);
		gameOverMenu.AddElement(menuBtn);
		
		// The variable is reused for a separate "00" label in the round start container, while the
		// game-over label keeps its own instance. Both labels carry MENU_ITEM.ROUNDS, and the
		// material is null on a phone.
		roundsLabel = GUILabelClass.Create(new Vector2(0.64f, 0.465f), "00", MENU_ITEM.ROUNDS, BattleSheepGUIObject().messageFont, iPadFlag ? BattleSheepGUIObject().messageFontPadMaterail : null);
		
		GUIContainerClass roundStart;
		if(!iPadFlag)
			roundStart = GUIClass.AddContainer(MENU_ITEM_CONTAINER.START_ROUND, BattleSheepGUIObject().mcStartLevel, new Vector2(256, 256), true);
		else
			roundStart = GUIClass.AddContainer(MENU_ITEM_CONTAINER.START_ROUND, BattleSheepGUIObject().mcStartLevel, new Vector2(540, 442), true);
		
		roundStart.AddElement(roundsLabel);
////////////////////////////////////////////////////////
		
////////////////////////////////////////////////////////tutorial
		menu2BackBtn = GUIButtonClass.Create(new Vector2(0.08f, 0.11f), BattleSheepGUIObject().miBackTexture, MENU_ITEM.RESET);
		
		if(!iPadFlag) {
			// On a phone, the skip button gets an explicit 55 by 55 size. On a pad, the prev and
			// next buttons get 70 by 70 and the skip button takes the overload without a size.
			GUIButtonClass skipBtn = GUIButtonClass.Create(new Vector2(0.92f, 0.11f), new Vector2(55, 55), BattleSheepGUIObject().miSkipTexture, MENU_ITEM.SKIP);
			GUIButtonClass tutorialPrev = GUIButtonClass.Create(new Vector2(0.25f, 0.92f), BattleSheepGUIObject().miTutorialPrev, MENU_ITEM.TUTORIAL_PREV);
			GUIButtonClass tutorialNext = GUIButtonClass.Create(new Vector2(0.75f, 0.92f), BattleSheepGUIObject().miTutorialNext, MENU_ITEM.TUTORIAL_NEXT);
			
			BattleSheepGUIObject().tutorialPage = GUIButtonClass.Create(new Vector2(0.5f, 0.5f), new Vector2(379, 315), BattleSheepGUIObject().tutorialPageTexture[0], MENU_ITEM.TUTORIAL_PAGE);
			
			GUIContainerClass tutorialContainer = GUIClass.AddContainer(MENU_ITEM_CONTAINER.TUTORIAL, BattleSheepGUIObject().mcTutorialBackGround, false);
			tutorialContainer.AddElement(menu2BackBtn);
			tutorialContainer.AddElement(tutorialPrev);
			tutorialContainer.AddElement(tutorialNext);
			tutorialContainer.AddElement(BattleSheepGUIObject().tutorialPage);
			tutorialContainer.AddElement(skipBtn);
		}else {
			GUIButtonClass skipBtn = GUIButtonClass.Create(new Vector2(0.92f, 0.11f), BattleSheepGUIObject().miSkipTexture, MENU_ITEM.SKIP);
			GUIButtonClass tutorialPrev = GUIButtonClass.Create(new Vector2(0.25f, 0.84f), new Vector2(70, 70), BattleSheepGUIObject().miTutorialPrev, MENU_ITEM.TUTORIAL_PREV);
			GUIButtonClass tutorialNext = GUIButtonClass.Create(new Vector2(0.75f, 0.84f), new Vector2(70, 70), BattleSheepGUIObject().miTutorialNext, MENU_ITEM.TUTORIAL_NEXT);
			
			BattleSheepGUIObject().tutorialPage = GUIButtonClass.Create(new Vector2(0.5f, 0.5f), new Vector2(713, 613), BattleSheepGUIObject().tutorialPageTexture[0], MENU_ITEM.TUTORIAL_PAGE);
			
			// The Pad background is read directly because iPad() does not copy
			// mcTutorialBackGroundPad into mcTutorialBackGround. The phone branch reads
			// mcTutorialBackGround.
			GUIContainerClass tutorialContainer = GUIClass.AddContainer(MENU_ITEM_CONTAINER.TUTORIAL, BattleSheepGUIObject().mcTutorialBackGroundPad, false);
			tutorialContainer.AddElement(menu2BackBtn);
			tutorialContainer.AddElement(tutorialPrev);
			tutorialContainer.AddElement(tutorialNext);
			tutorialContainer.AddElement(BattleSheepGUIObject().tutorialPage);
			tutorialContainer.AddElement(skipBtn);
		}
////////////////////////////////////////////////////////
		
////////////////////////////////////////////////////////credits
		menu2BackBtn = GUIButtonClass.Create(new Vector2(0.08f, 0.11f), BattleSheepGUIObject().miBackTexture, MENU_ITEM.RESET);
		
		GUIContainerClass creditsContainer = GUIClass.AddContainer(MENU_ITEM_CONTAINER.CREDITS, BattleSheepGUIObject().mcCreditsBackGround, false);
		
		GUIButtonClass urlBtn;
		// The URL button is a text button in messageFont. Only its height on the screen depends on
		// iPadFlag.
		if(!iPadFlag)
			urlBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.18f), "000000000", MENU_ITEM.URL, BattleSheepGUIObject().messageFont);
		else
			urlBtn = GUIButtonClass.Create(new Vector2(0.5f, 0.24f), "000000000", MENU_ITEM.URL, BattleSheepGUIObject().messageFont);
		
		creditsContainer.AddElement(menu2BackBtn);
		creditsContainer.AddElement(urlBtn);
////////////////////////////////////////////////////////
	}
	
	/// <summary>
	/// The DEFAULT items, which are the HUD icons, the tutorial page and the fire button, all click
	/// without a sound. Every other item plays this object's AudioSource first. The item then goes
	/// to GameLogic before the base class handler, so the game state changes before any base
	/// handling runs.
	/// </summary>
	public override void MenuItemClick(MENU_ITEM menuItem) {
		switch (menuItem) {
			case MENU_ITEM.DEFAULT:
			case MENU_ITEM.TUTORIAL_PAGE:
			case MENU_ITEM.FIRE:
			break;
			default:
				// Needs an AudioSource on the same GameObject. Without one, every sounding click
				// fails here, before GameLogic or the base class are reached.
				this.audio.Play();
			break;
		}
		GameLogic.MenuItemClick(menuItem);
		base.MenuItemClick(menuItem);
	}
	
	/// <summary>
	/// Looks up the three option difficulty buttons by menu item and gives the selected one its
	/// miaXxx texture and the other two their miiXxx texture. On a pad these fields already hold
	/// the Pad assets copied by iPad().
	/// </summary>
	public static void UpdateDiff(int diff) {
		GUIElementClass[] diffButtons = new GUIElementClass[3];
			diffButtons[0] = GUIClass.GetGUIElementByMenuItem(MENU_ITEM.O_EASY, true);
			diffButtons[1] = GUIClass.GetGUIElementByMenuItem(MENU_ITEM.O_MEDIUM, true);
			diffButtons[2] = GUIClass.GetGUIElementByMenuItem(MENU_ITEM.O_HARD, true);
		
		// For example, if diff equals (int)DIFF.MEDIUM, easy gets miiEasyTexture, medium gets
		// miaMediumTexture and hard gets miiHardTexture. A value that matches none of the three
		// leaves all of them on the mii textures.
		if(diff == (int)DIFF.EASY) diffButtons[0].guiTexture.texture = BattleSheepGUIObject().miaEasyTexture;
		else diffButtons[0].guiTexture.texture = BattleSheepGUIObject().miiEasyTexture;
		
		if(diff == (int)DIFF.MEDIUM) diffButtons[1].guiTexture.texture = BattleSheepGUIObject().miaMediumTexture;
		else diffButtons[1].guiTexture.texture = BattleSheepGUIObject().miiMediumTexture;
		
		if(diff == (int)DIFF.HARD) diffButtons[2].guiTexture.texture = BattleSheepGUIObject().miaHardTexture;
		else diffButtons[2].guiTexture.texture = BattleSheepGUIObject().miiHardTexture;
	}
}
