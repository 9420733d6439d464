/*
 * Drives the game flow through static state: menus, level starts, scoring, pause and game over.
 * GUI clicks reach MenuItemClick, and Escape and Return are handled in Update; both paths go
 * through SetState, which swaps the active GUI container and the music. A level starts in two
 * steps. StartLevel shows the round banner and arms a 1.5-second delay, then Update calls
 * StartLevel_, which resets barriers, bombs, sheep and bonuses with counts from the Levels table.
 * During play, Update counts down the displayed level time and clears expired messages.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameLogic : MonoBehaviour
{
    public AudioClip menuMusic;
    public AudioClip gameMusic;
    /// <summary>
    /// Cached scene instance, looked up lazily by GetObject.
    /// </summary>
    static GameLogic _gameLogic;
    /// <summary>
    /// Index into Levels.all; StartLevel clamps it to the table.
    /// </summary>
    static int _currentLevelNumber;
	/// <summary>
	/// Run totals, zeroed by StartGame and shown on the game over screen.
	/// </summary>
	static int _points;
	static int _kills;
	static int _levels;
	/// <summary>
	/// Count of consecutive levels finished without being wounded; a wounded finish sets it back to
	/// 0.
	/// </summary>
	static int _levelsWitoutDamage;
  
  
	/// <summary>
	/// Countdown for the delay between the round banner and the actual level start. It only matters
	/// while mustStartLevelFlag is set.
	/// </summary>
	static float startLevelTime = 0;
	static bool mustStartLevelFlag = false;

    /// <summary>
    /// Stored under "level_diff". Games start at index (diff-1)*3, so diff values 1, 2 and 3 give
    /// 0, 3 and 6, the first entry of each group of three in Levels.all.
    /// </summary>
    public static int diff = 0;
    
    static GameLogic GetObject()
    {
        // Unity's bool test on objects is also false for a destroyed object, so the lookup runs
        // again after the instance is gone.
        if (!_gameLogic){
            _gameLogic = (GameLogic) FindObjectOfType(typeof(GameLogic));
        }

        return _gameLogic;
    }

	static GAME_STATE _gameState;
	static GUISpinnerClass soundSpinner;
	static GUISpinnerClass musicSpinner;
	static int currentTutorialPage;
  
    public static Transform GetTransform()
    {
        return GetObject().transform;
    }

    public static void GameOver(int points, int kills)
    {
        Console.AddMessage("GAME OVER");
        _kills += kills;
        BarrierClass.DestroyAll();
        BombClass.DestroyAll();
        SheepClass.DestroyAll();
        BonusClass.DestroyAll();

        SetState(GAME_STATE.GAME_OVER);

		GUILabelClass pointsGUI =(GUILabelClass)GUIClass.GetGUIElementByMenuItem(MENU_ITEM.POINTS, false);
		// The "000000" format pads to six digits, so 4200 shows as "004200".
		pointsGUI.SetText(_points.ToString("000000"));
		GUILabelClass killsGUI = (GUILabelClass)GUIClass.GetGUIElementByMenuItem(MENU_ITEM.KILLS, false);
		killsGUI.SetText(_kills.ToString("0"));
		GUILabelClass levelsGUI =(GUILabelClass)GUIClass.GetGUIElementByMenuItem(MENU_ITEM.ROUNDS, false);
		// Shows completed levels plus one, the round in which the game ended.
		levelsGUI.SetText((_levels + 1).ToString("0"));

        //update profile
		PlayerProgress.GameOver(_points, _kills, _levels);
    }

	public static void NextLevel(int points, int kills, bool isWounded)
    {
        Console.AddMessage("NEXT LEVEL");
		// Scores the time left before the level advances. With 12.5 seconds remaining on index 1,
		// the gain is (1250 + 2000) * 2 = 6500.
		_points += (int) ((_levelTime* 100+2000)*(_currentLevelNumber+1));
        _kills += kills;
        _levels += 1;
		if (isWounded) _levelsWitoutDamage = 0; else PlayerProgress.CompleteLevelWithoutDamageCount(++_levelsWitoutDamage);
        // Pre-increments the index. StartLevel clamps it, so finishing the last entry replays that
        // entry.
        StartLevel(++_currentLevelNumber);
    }

	public static void StartGame(int levelNumber)
	{
        Console.AddMessage("START GAME");
		_points = 0;
        _kills = 0;
        _levels = 0;
		_levelsWitoutDamage = 0;
        // The state is set before StartLevel so the game music starts first.
        SetState(GAME_STATE.GAME);
        StartLevel(levelNumber);
    }
	
	public static void StartLevel(int levelNumber)	//next level or restart level
	{
		// Every third round is played at night: _levels 2, 5 and 8 (rounds 3, 6 and 9) switch to
		// night.
		if (_levels % 3 == 2) DayNightSystem.SwitchToNight(); else DayNightSystem.SwitchToDay();
		
		// Clamps past the end of the table; a request for 12 with nine entries gives 8.
		_currentLevelNumber = Mathf.Min(levelNumber, Levels.all.Length-1); 

		GUIClass.ActivateContainer(MENU_ITEM_CONTAINER.START_ROUND);

		GUILabelClass roundsGUI = (GUILabelClass)GUIClass.GetGUIElementByMenuItem(MENU_ITEM.ROUNDS, false);
		roundsGUI.SetText((_levels+1).ToString("0"));
	
		// Update decrements this every frame and calls StartLevel_ once it drops below 0.
		startLevelTime = 1.5f;
		mustStartLevelFlag = true;

		// Clears the previous field at once, so it is empty while the banner shows.
		DestroyAll();
	}

    static float _levelTime;
	static void StartLevel_(){
		// Starts the countdown from the level's own time limit; NextLevel later scores whatever is
		// left.
		_levelTime = Levels.all[_currentLevelNumber].levelTime;

        GUIClass.ActivateContainer(MENU_ITEM_CONTAINER.GAME_MENU);

        BarrierClass.Reset(Levels.all[_currentLevelNumber].barrierCount);
        BombClass.Reset(Levels.all[_currentLevelNumber].bombCount);
        SheepClass.Reset(Levels.all[_currentLevelNumber].sheepCount);
        BonusClass.Reset();
        // Reapplies the spinner volumes to the Sound and Music tagged objects that exist at this
        // point.
        SetVolumes(soundSpinner.value, musicSpinner.value);
		// The FRAGS label is looked up only once and then reused.
		if (!_fragsGUI) _fragsGUI = (GUILabelClass)GUIClass.GetGUIElementByMenuItem(MENU_ITEM.FRAGS, true);
		if (_fragsGUI) _fragsGUI.SetText(_points.ToString("000000"));
	}

    /// <summary>
    /// Spinner values are divided by 8 to get a volume; a value of 4 becomes 0.5.
    /// </summary>
    public static void SetVolumes(float sound, float music)
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("Sound");
        int i;
        for (i=0; i<objects.Length; i++)
        {
            objects[i].audio.volume = sound/8;
        }

        objects = GameObject.FindGameObjectsWithTag("Music");
        for (i = 0; i < objects.Length; i++)
        {
            objects[i].audio.volume = music/8;
        }
    }

    static void ChangeMusic(bool isGame)
    {
        GameLogic gameLogic = GetObject();
        // Game music plays only in the GAME state; pause and game over switch back to the menu
        // clip.
        if (isGame) gameLogic.audio.clip = gameLogic.gameMusic; else gameLogic.audio.clip = gameLogic.menuMusic;
        gameLogic.audio.Play();
    }

	public static bool IsPause(){
		return _gameState == GAME_STATE.PAUSE;
	}

	/// <summary>
	/// GAME is the one state that activates no container, so callers choose it: StartLevel shows
	/// START_ROUND and Resume shows GAME_MENU.
	/// </summary>
	static void SetState(GAME_STATE value)
	{
		switch (value) {
			case GAME_STATE.MENU: 
				// Leaving to the menu removes every remaining barrier, bomb, sheep and bonus.
				DestroyAll();
				GUIClass.ActivateContainer(MENU_ITEM_CONTAINER.MAIN_MENU);
				break;
			case GAME_STATE.DIFFICULTY:
				GUIClass.ActivateContainer(MENU_ITEM_CONTAINER.DIFFICULTY_MENU);
				break;
			case GAME_STATE.OPTIONS:
				GUIClass.ActivateContainer(MENU_ITEM_CONTAINER.OPTION_MENU);
				break;
			case GAME_STATE.GAME:
                ChangeMusic(true);
				break;
			case GAME_STATE.PAUSE: 
                ChangeMusic(false);
				GUIClass.ActivateContainer(MENU_ITEM_CONTAINER.PAUSE_MENU); 
				break;
			case GAME_STATE.GAME_OVER:
				ChangeMusic(false);
				GUIClass.ActivateContainer(MENU_ITEM_CONTAINER.GAME_OVER);
				break;
			case GAME_STATE.TUTORIAL:
				GUIClass.ActivateContainer(MENU_ITEM_CONTAINER.TUTORIAL);
				currentTutorialPage = 0;
				// Entering the tutorial always reopens page 0.
				BattleSheepGUIClass.BattleSheepGUIObject().tutorialPage.guiTexture.texture = BattleSheepGUIClass.BattleSheepGUIObject().tutorialPageTexture[0];
				break;
			case GAME_STATE.CREDITS:
				GUIClass.ActivateContainer(MENU_ITEM_CONTAINER.CREDITS);
				break;
			case GAME_STATE.EXIT:
				GUIClass.ActivateContainer(MENU_ITEM_CONTAINER.EXIT);
				break;
		}
		
		// The new state is recorded only after the switch has done its work.
		_gameState = value;

		
	}
	
	static void DestroyAll(){
		BarrierClass.DestroyAll();
		BombClass.DestroyAll();
		SheepClass.DestroyAll();
        BonusClass.DestroyAll();
	}
	
	/// <summary>
	/// Objects are hidden rather than destroyed so that Resume can bring them back unchanged.
	/// </summary>
	static void Pause(){
		BarrierClass.HideAll();
		BombClass.HideAll();
		SheepClass.HideAll();
        BonusClass.HideAll();
        
        SetState(GAME_STATE.PAUSE);
	}
	
	static void Resume(){
		BarrierClass.UnhideAll();
		BombClass.UnhideAll();
        BonusClass.UnhideAll();
		SheepClass.UnhideAll();
        
        SetState(GAME_STATE.GAME);
		// Shows the in-game HUD itself, because SetState(GAME) switches no container.
		GUIClass.ActivateContainer(MENU_ITEM_CONTAINER.GAME_MENU);
	}
	





    public static void MenuItemClick(MENU_ITEM menuItem)
    {
        Texture[] tutorialPageTexture = null;
		switch (menuItem) {
			case MENU_ITEM.SKIP:
				// SKIP leaves the tutorial. With no difficulty chosen it asks for one; otherwise
				// the game starts at the difficulty's first level.
				if (diff==(int)DIFF.DEFAULT) SetState(GAME_STATE.DIFFICULTY); //difficulty menu
				else StartGame( (diff-1)*3 ); //start game
				break;
			case MENU_ITEM.START_GAME:
				if (diff==(int)DIFF.DEFAULT) {	//if not diff set
					SetState(GAME_STATE.TUTORIAL);	//show tutorial
				} else { 		//else
					StartGame( (diff-1)*3 ); //start game from level (diff-1)*3
				}
				break;
			case MENU_ITEM.EASY:
				diff = (int)DIFF.EASY;
                PlayerPrefs.SetInt("level_diff", diff);
				// The choice is saved first and the game is started, then the GUI is told the new
				// difficulty.
				StartGame( (diff-1)*3 );
                BattleSheepGUIClass.UpdateDiff(diff);
                break;
			case MENU_ITEM.MEDIUM:
				diff = (int)DIFF.MEDIUM;
                PlayerPrefs.SetInt("level_diff", diff);
				StartGame( (diff-1)*3 );
                BattleSheepGUIClass.UpdateDiff(diff);
                break;
			case MENU_ITEM.HARD:
				diff = (int)DIFF.HARD;
                PlayerPrefs.SetInt("level_diff", diff);
				StartGame( (diff-1)*3 );
                BattleSheepGUIClass.UpdateDiff(diff);
                break;
			case MENU_ITEM.STATISTIC:
				// Opens the exit confirmation; YES then quits and NO returns to the menu.
				SetState(GAME_STATE.EXIT);
				break;
			case MENU_ITEM.YES:
				Application.Quit();
				break;
			case MENU_ITEM.NO:
				SetState(GAME_STATE.MENU);
				break;
			case MENU_ITEM.OPTIONS:
				SetState(GAME_STATE.OPTIONS);
				break;
			case MENU_ITEM.SOUND:
                // Each spinner change is saved and applied to the volumes at once.
                PlayerPrefs.SetInt("option_sound", soundSpinner.value);
                SetVolumes(soundSpinner.value, musicSpinner.value);
				break;
			case MENU_ITEM.MUSIC:
                PlayerPrefs.SetInt("option_music", musicSpinner.value);
                SetVolumes(soundSpinner.value, musicSpinner.value);
				break;
			case MENU_ITEM.PAUSE:
				Pause();
				break;
			case MENU_ITEM.RESUME:
				Resume();
				break;
			case MENU_ITEM.RESET:
				SetState(GAME_STATE.MENU);
				break;
			case MENU_ITEM.O_EASY:
				// The options-menu versions only store the difficulty; unlike EASY, MEDIUM and
				// HARD they do not start a game.
				diff = (int)DIFF.EASY;
                PlayerPrefs.SetInt("level_diff", diff);
				BattleSheepGUIClass.UpdateDiff(diff);
				break;
			case MENU_ITEM.O_MEDIUM:
				diff = (int)DIFF.MEDIUM;
                PlayerPrefs.SetInt("level_diff", diff);
				BattleSheepGUIClass.UpdateDiff(diff);
				break;
			case MENU_ITEM.O_HARD:
				diff = (int)DIFF.HARD;
                PlayerPrefs.SetInt("level_diff", diff);
				BattleSheepGUIClass.UpdateDiff(diff);
				break;
	
			case MENU_ITEM.TUTORIAL:
				SetState(GAME_STATE.TUTORIAL);
				break;
			case MENU_ITEM.TUTORIAL_NEXT:
				tutorialPageTexture = BattleSheepGUIClass.BattleSheepGUIObject().tutorialPageTexture;
				// Wraps forward; with 4 pages, Next from page 3 goes to page 0.
				if (++currentTutorialPage >= tutorialPageTexture.Length) currentTutorialPage = 0;
				BattleSheepGUIClass.BattleSheepGUIObject().tutorialPage.guiTexture.texture = tutorialPageTexture[currentTutorialPage];
				break;
			case MENU_ITEM.TUTORIAL_PREV:
				tutorialPageTexture = BattleSheepGUIClass.BattleSheepGUIObject().tutorialPageTexture;
				// Wraps backward; with 4 pages, Prev from page 0 goes to page 3.
				if (--currentTutorialPage < 0) currentTutorialPage = tutorialPageTexture.Length-1;
				BattleSheepGUIClass.BattleSheepGUIObject().tutorialPage.guiTexture.texture = tutorialPageTexture[currentTutorialPage];
				break;
			case MENU_ITEM.ABOUT:
				SetState(GAME_STATE.CREDITS);
				break;
			case MENU_ITEM.URL:
				// URL has no action here.
				break;
		}
    }





    public virtual void Start()
    {
        // Restores the saved difficulty, or 0 when none has been stored.
        diff = PlayerPrefs.GetInt("level_diff", 0);
        PlayerProgress.Init();
        BattleSheepGUIClass.Reset();
		// The spinners are looked up only while the static fields are empty.
		if (!soundSpinner) {
			soundSpinner = (GUISpinnerClass)GUIClass.GetGUIElementByMenuItem(MENU_ITEM.SOUND, true);
			musicSpinner = (GUISpinnerClass)GUIClass.GetGUIElementByMenuItem(MENU_ITEM.MUSIC, true);
		}
        BattleSheepGUIClass.UpdateDiff(diff);
        SetState(GAME_STATE.MENU);
    }

	static GUILabelClass _timeGUI;
	static GUILabelClass _fragsGUI;
	static GUILabelClass _messageGUI;
	static GUIButtonClass _message_bGUI;
	static float _messageTime;
	 
    public virtual void Update()
	{
		// Runs every frame even when no level is waiting; StartLevel sets it back to 1.5 before
		// arming the flag.
		startLevelTime -= Time.deltaTime;
		if (mustStartLevelFlag)	{
			if (startLevelTime<0) {
				mustStartLevelFlag = false;
				StartLevel_();
			}
		}

	    if (Input.GetKeyDown("escape")){
			switch (_gameState) {
				case GAME_STATE.GAME: 
					// Escape is ignored while the round banner is waiting to start the level.
					if (!mustStartLevelFlag) Pause();
					break;
				case GAME_STATE.PAUSE: Resume(); break;
				case GAME_STATE.GAME_OVER: SetState(GAME_STATE.MENU); break;
				case GAME_STATE.OPTIONS: SetState(GAME_STATE.MENU); break;
				case GAME_STATE.CREDITS: SetState(GAME_STATE.MENU); break;
				case GAME_STATE.TUTORIAL: SetState(GAME_STATE.MENU); break;
				case GAME_STATE.EXIT: SetState(GAME_STATE.MENU); break;
				case GAME_STATE.MENU: SetState(GAME_STATE.EXIT); break;
			}
		}

		if (Input.GetKeyDown("return")){
			switch (_gameState) {
				case GAME_STATE.MENU:
					if (diff==(int)DIFF.DEFAULT) {
						SetState(GAME_STATE.TUTORIAL);
					} else { 
						StartGame( (diff-1)*3 ); 
					}
				break;
				case GAME_STATE.TUTORIAL: MenuItemClick(MENU_ITEM.SKIP); break;
			}
		}

		// Everything below runs only during play, so the level timer and message timer stop while
		// paused.
		if (_gameState != GAME_STATE.GAME) return;

		if (!_timeGUI) _timeGUI = (GUILabelClass)GUIClass.GetGUIElementByMenuItem(MENU_ITEM.TIME, true);


		_levelTime -= Time.deltaTime;
		// Clamps at zero so the display never shows negative time.
		if (_levelTime<=0) _levelTime = 0;
		// Shows minutes and seconds; 125.4 seconds becomes "02:05".
		if (_timeGUI) _timeGUI.SetText( Mathf.Floor(_levelTime/60).ToString("00") + ":" + Mathf.Floor(_levelTime%60).ToString("00"));

		if (!_messageGUI) _messageGUI = (GUILabelClass)GUIClass.GetGUIElementByMenuItem(MENU_ITEM.MESSAGE, true);
		if (!_message_bGUI) _message_bGUI = (GUIButtonClass)GUIClass.GetGUIElementByMenuItem(MENU_ITEM.MESSAGE_B, true);
		
		// Clears the message once its time has run out; otherwise keeps counting down.
		if ( _messageGUI && _messageTime<=0 ) {
			_messageGUI.SetText(string.Empty);
			_message_bGUI.guiTexture.enabled = false;
		} else {
			_messageTime -= Time.deltaTime;
		}

	}
	
	public static void ShowMessage(int addPonts, int addKills, int addEnjured) {
		
		// Adds 1000 points per unit, scaled by level: 2 units on index 2 give 2 * 1000 * 3 = 6000.
		_points += addPonts*1000*(_currentLevelNumber+1);
		
		string message = addKills + ".______" + addEnjured;
		// A message is shown only if Update has already found the label; it stays for 3 seconds
		// before Update clears it.
		if (_messageGUI) {
			_messageTime = 3;
			_messageGUI.SetText(message);
			_message_bGUI.guiTexture.enabled = true;
		}
		
		if (!_fragsGUI) _fragsGUI = (GUILabelClass)GUIClass.GetGUIElementByMenuItem(MENU_ITEM.FRAGS, true);
		if (_fragsGUI) _fragsGUI.SetText(_points.ToString("000000"));
	}
}
