/*
 * Keeps the player's best score, achievement flags and play counters in static state backed by
 * PlayerPrefs, and pushes them out once the player has logged in. Init must run first, since
 * ResetProgress allocates the two per-achievement arrays that LoadProgress then fills from stored
 * keys. Game events check counts against thresholds and set must-unlock flags. GameOver then
 * starts a score submission whose success clears the points and starts a pass over the
 * achievements. That pass walks indexes from zero, stops at each earned but not yet unlocked one
 * until AchievementUnlockedCallBack moves it on, and saves everything when it passes the end.
 */
#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 414
using System;
using System.Text;
using UnityEngine;

	[Serializable]
	public class PlayerProgress {
	    
	    public static int leaderBoardId = 480304;
		public static int[] achivementId = new int[]
		{
			594362, 
			594372,
			594382,
			594392,
			594402,
			594412,
			594422,
			594452,
			594482,
			594512,
			594532,
			594552,
			594582,
			594592,
			594602,
			594612,
			594622,
			594632,
			594642,
			594652,
			594662,
			594672,
			594682,
			594692,
			594702,
			594712,
			594722,
			594732,
			594742,
			594752
		};

		/// <summary>
		/// PlayerPrefs keys; the two achievement prefixes get the achievement index appended, so
		/// index 3 is stored under "must_unlock_achievement_3".
		/// </summary>
		static string PLAYER_ID_KEY = "player_id";
		static string LEVEL_POINTS_KEY = "level_points_";
		static string WAS_UNLOCK_ACHIEVEMENT_PREFIX_KEY = "was_unlock_achievement_";
		static string MUST_UNLOCK_ACHIEVEMENT_PREFIX_KEY = "must_unlock_achievement_";
		static string KILL_ENEMY_COUNT_KEY = "kill_enemy_count";
		static string THROW_BOMB_COUNT_KEY = "throw_bomb_count";
		static string SESSION_COUNT_KEY = "session_count";
	    
		/// <summary>
		/// Best score from GameOver that is still waiting to be submitted; a successful submission
		/// sets it back to 0.
		/// </summary>
		static int _levelPoints;
		/// <summary>
		/// One entry per ACHIEVEMENT index: 1 once the player has earned it locally, otherwise 0.
		/// </summary>
		static int[] _mustUnlockAchievements;
		/// <summary>
		/// One entry per ACHIEVEMENT index: 1 once AchievementUnlockedCallBack has reported a
		/// successful unlock for it.
		/// </summary>
		static int[] _wasUnlockAchievements;
		
		static int _killEnemyCount;
		static int _throwBombCount;
		static int _sessionsCount;
		
		/// <summary>
		/// Gates both score submission and the achievement pass; both return at once while this is
		/// false.
		/// </summary>
		static bool _loginFlag = false;
		static bool _submitingHighScoreFlag;
		static bool _unlockingAchievementsFlag;
		/// <summary>
		/// Cursor of the achievement pass, from 0 up to ACHIEVEMENT.COUNT.
		/// </summary>
		static int _currentAchievementsToUnlock;
		
		public static void Init() {
			// Reset must come first: LoadProgress writes into the arrays that ResetProgress
			// allocates and would fail on null arrays.
			ResetProgress();
			LoadProgress();
			}
		
		static void ResetProgress() {
			_levelPoints = 0;
			_mustUnlockAchievements = new int[(int)ACHIEVEMENT.COUNT];
			_wasUnlockAchievements = new int[(int)ACHIEVEMENT.COUNT];
			int idx = 0;
			while (idx < (int)ACHIEVEMENT.COUNT) {
				_mustUnlockAchievements[idx] = 0;
				_wasUnlockAchievements[idx] = 0;
				idx = idx + 1;
			}
			// CONGRATULATION counts as earned from the start, so the first pass after login always
			// tries to unlock it.
			_mustUnlockAchievements[(int)ACHIEVEMENT.CONGRATULATION] = 1;
			
			_killEnemyCount = 0;
			_throwBombCount = 0;
			_sessionsCount = 0;

		}
		
		static string GetMustUnlockAchievementKey(int achievement) {
			return MUST_UNLOCK_ACHIEVEMENT_PREFIX_KEY + achievement;
		}
		
		static string GetWasUnlockAchievementKey(int achievement) {
			return WAS_UNLOCK_ACHIEVEMENT_PREFIX_KEY + achievement;
		}
		
		static void UserLogInHandler(string userId) {
			_loginFlag = true;
			// An empty stored id means no player has logged in on this device yet, so local
			// progress is kept and later submitted for this user.
			string prevUserId = PlayerPrefs.GetString(PLAYER_ID_KEY, string.Empty);
			if(prevUserId != string.Empty && userId != prevUserId) {
				Console.AddMessage("New Player LogIn");
				// A different user is logging in. The previous player's score, flags and counters
				// are cleared and the cleared values are written over the stored ones.
				ResetProgress();
				SaveProgress();
			} else {
				Console.AddMessage("Player LogIn");
			}
			PlayerPrefs.SetString(PLAYER_ID_KEY, userId);
			// Login starts the submission chain, which then moves on to the achievement pass.
			StartSubmitHighScore();
		}
		
		static void UserLogOutHandler(string userId) {
			Console.AddMessage("Player LogOut");
			_loginFlag = false;
		}

		static void SaveProgress() {
			// Every value is written, including each achievement's pair of keys, so a later
			// LoadProgress restores this exact state.
			PlayerPrefs.SetInt(LEVEL_POINTS_KEY, _levelPoints);
			int idx = 0;
			while (idx < (int)ACHIEVEMENT.COUNT) {
				PlayerPrefs.SetInt(GetMustUnlockAchievementKey(idx), _mustUnlockAchievements[idx]);
				PlayerPrefs.SetInt(GetWasUnlockAchievementKey(idx), _wasUnlockAchievements[idx]);
				idx = idx + 1;
			}
			
			PlayerPrefs.SetInt(KILL_ENEMY_COUNT_KEY, _killEnemyCount);
			PlayerPrefs.SetInt(THROW_BOMB_COUNT_KEY, _throwBombCount);
			PlayerPrefs.SetInt(SESSION_COUNT_KEY, _sessionsCount);
		}
		
		static void LoadProgress() {
			_levelPoints = PlayerPrefs.GetInt(LEVEL_POINTS_KEY, 0);
			int idx = 0;
			while (idx < (int)ACHIEVEMENT.COUNT) {
				_mustUnlockAchievements[idx] = PlayerPrefs.GetInt(GetMustUnlockAchievementKey(idx), 0);
				_wasUnlockAchievements[idx] = PlayerPrefs.GetInt(GetWasUnlockAchievementKey(idx), 0);
				idx = idx + 1;
			}
			// CONGRATULATION is forced back to earned even if a stored 0 was read for it.
			_mustUnlockAchievements[(int)ACHIEVEMENT.CONGRATULATION] = 1;
			_killEnemyCount = PlayerPrefs.GetInt(KILL_ENEMY_COUNT_KEY, 0);
			_throwBombCount = PlayerPrefs.GetInt(THROW_BOMB_COUNT_KEY, 0);
			_sessionsCount = PlayerPrefs.GetInt(SESSION_COUNT_KEY, 0);
		}
			
		static void SubmitHighScoreResultCallback(bool succes) {
			Console.AddMessage("Submit High Score " + succes);
			// Points are cleared only on success, so a failed submission keeps the score for the
			// next attempt; the achievement pass starts only after a successful submission.
			if(succes) {
				_levelPoints = 0;
				StartAchievementsUnlock();
			}
			_submitingHighScoreFlag = false;
		}
		
		static void SubmitHighScore() {
			// With points to send, this method only logs the score and board id. Clearing the
			// points and starting the achievement pass are done in SubmitHighScoreResultCallback.
			if (_levelPoints > 0) {
				Console.AddMessage("Submit High Score " + _levelPoints + " (" + leaderBoardId + ")");
			} else {
				Console.AddMessage("Nothing to Submit");
				// With no points there is nothing to wait for, so the flag is cleared and the
				// achievement pass starts at once.
				_submitingHighScoreFlag = false;
				StartAchievementsUnlock();
			}
		}
		
		static void StartSubmitHighScore() {
			if(!_loginFlag) {
				return;
			}
			Console.AddMessage("Start Submit High Score");
			_submitingHighScoreFlag = true;
			SubmitHighScore();
		}
		
		static void AchievementUnlockedCallBack(bool succes) {
			Console.AddMessage("Unlock " + _currentAchievementsToUnlock + " " + succes);
			if(succes) {
				// The cursor moves on whether or not the unlock worked. A failed achievement keeps
				// was = 0 and is tried again on the next pass.
				_wasUnlockAchievements[_currentAchievementsToUnlock] = 1;
			}
			_currentAchievementsToUnlock = _currentAchievementsToUnlock + 1;
			UnlockNextAchievement();
		}

		static void UnlockNextAchievement() {
			// Past the last index the pass is over and all progress, including the newly confirmed
			// unlocks, is saved.
			if(_currentAchievementsToUnlock >= (int)ACHIEVEMENT.COUNT) {
				_unlockingAchievementsFlag = false;
				SaveProgress();
			} else {
				Console.AddMessage("Achievement #" + _currentAchievementsToUnlock + ": " + _mustUnlockAchievements[_currentAchievementsToUnlock] + " " + _wasUnlockAchievements[_currentAchievementsToUnlock]);
				// The pass stops at an achievement that is earned but not yet unlocked and waits
				// for the callback. Other entries are skipped recursively, e.g. must = [1,0,1] and
				// was = [1,0,0] skips 0 and 1 and stops at 2.
				if((_mustUnlockAchievements[_currentAchievementsToUnlock] != 0)
				   && (_wasUnlockAchievements[_currentAchievementsToUnlock] == 0)) {
					Console.AddMessage("Unlock " + _currentAchievementsToUnlock);
				} else {
					_currentAchievementsToUnlock = _currentAchievementsToUnlock + 1;
					UnlockNextAchievement();
				}
			}
		}
		
		static void StartAchievementsUnlock() {
			if (!_loginFlag) {
				return;
			}
			Console.AddMessage("Start Unlock Achievements");
			// Each pass restarts at index 0, so calling this during a running pass moves its
			// cursor back to the start.
			_currentAchievementsToUnlock = 0;
			_unlockingAchievementsFlag = true;
			UnlockNextAchievement();
		} 

		public static void GameOver(int points, int killsCount, int levelsCount) {
			Console.AddMessage("Complete level " + points);
			// Keeps the highest score seen since the last successful submission, e.g. 300 followed
			// by 200 leaves 300.
			_levelPoints = Mathf.Max(points, _levelPoints);
			// The thresholds add up, so killsCount 12 marks both MURDERER and WARRIOR.
			if (killsCount >= 5) _mustUnlockAchievements[(int)ACHIEVEMENT.MURDERER] = 1; 
			if (killsCount >= 10) _mustUnlockAchievements[(int)ACHIEVEMENT.WARRIOR] = 1;
			if (killsCount >= 15) _mustUnlockAchievements[(int)ACHIEVEMENT.VETERAN] = 1;
			if (killsCount >= 25) _mustUnlockAchievements[(int)ACHIEVEMENT.COOL] = 1;
			if (levelsCount >= 5) _mustUnlockAchievements[(int)ACHIEVEMENT.DODGY] = 1;
			if (levelsCount >= 10) _mustUnlockAchievements[(int)ACHIEVEMENT.TENACIOUS] = 1;
			if (levelsCount >= 20) _mustUnlockAchievements[(int)ACHIEVEMENT.LUCKY] = 1;
			if (levelsCount >= 50) _mustUnlockAchievements[(int)ACHIEVEMENT.SUPERSHEEP] = 1;
			// The count goes up before the checks, so the first finished game already marks
			// RECRUIT.
			_sessionsCount++;
			if (_sessionsCount >= 1) _mustUnlockAchievements[(int)ACHIEVEMENT.RECRUIT] = 1;
			if (_sessionsCount >= 5) _mustUnlockAchievements[(int)ACHIEVEMENT.SERGANT] = 1;
			if (_sessionsCount >= 10) _mustUnlockAchievements[(int)ACHIEVEMENT.CAPTAIN] = 1;
			if (_sessionsCount >= 15) _mustUnlockAchievements[(int)ACHIEVEMENT.COLONEL] = 1;
			// Saving before the submission keeps the new flags and session count even when the
			// player is not logged in.
			SaveProgress();
			StartSubmitHighScore();
		}

		public static void TakeBonusOnLevelCount(int value) {
		    bool newAchievement = false;
			// Thresholds apply to the value passed in, not to a running total. The pass starts
			// only if an earned achievement here is still locked.
			if (value >= 5) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.SCAVENGER] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.SCAVENGER] == 0) {
			        newAchievement = true;
			    }
			}
			if (value >= 10) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.GREEDLY] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.GREEDLY] == 0) {
			        newAchievement = true;
			    }
			}
			if (value >= 20) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.COLLECTOR] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.COLLECTOR] == 0) {
			        newAchievement = true;
			    }
			}
			if (newAchievement) {
			    StartAchievementsUnlock();
			}
		}
		
		public static void KillEnemyCount(int value) {
            _killEnemyCount += value;
		    // The running kill total is stored at once; the achievement flags are stored later by
		    // SaveProgress.
		    PlayerPrefs.SetInt(KILL_ENEMY_COUNT_KEY, _killEnemyCount);

		    bool newAchievement = false;
			// The first four thresholds use the running total, e.g. 9 plus 2 gives 11 and marks
			// SEVERE.
			if (_killEnemyCount >= 10) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.SEVERE] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.SEVERE] == 0) {
			        newAchievement = true;
			    }
			}
			if (_killEnemyCount >= 25) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.DANGEROUS] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.DANGEROUS] == 0) {
			        newAchievement = true;
			    }
			}
			if (_killEnemyCount >= 50) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.FURIOUSLY] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.FURIOUSLY] == 0) {
			        newAchievement = true;
			    }
			}
			if (_killEnemyCount >= 100) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.RUTHLESSLY] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.RUTHLESSLY] == 0) {
			        newAchievement = true;
			    }
			}

			// These three thresholds use only this call's value, so a value of 2 marks ENGINEERS
			// and SABOTEUR whatever the total is.
			if (value >= 1) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.ENGINEERS] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.ENGINEERS] == 0) {
			        newAchievement = true;
			    }
			}

			if (value >= 2) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.SABOTEUR] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.SABOTEUR] == 0) {
			        newAchievement = true;
			    }
			}

			if (value >= 3) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.BOMBER] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.BOMBER] == 0) {
			        newAchievement = true;
			    }
			}

			if (newAchievement) {
			    StartAchievementsUnlock();
			}
		}

		public static void CompleteLevelWithoutDamageCount(int value) {
		    bool newAchievement = false;
			// Thresholds apply to the value passed in; they mark ACCURATE at 1, CAREFUL at 3 and
			// UNBREAKABLE at 5.
			if (value >= 1) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.ACCURATE] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.ACCURATE] == 0) {
			        newAchievement = true;
			    }
			}
			if (value >= 3) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.CAREFUL] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.CAREFUL] == 0) {
			        newAchievement = true;
			    }
			}
			if (value >= 5) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.UNBREAKABLE] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.UNBREAKABLE] == 0) {
			        newAchievement = true;
			    }
			}
			if (newAchievement) {
			    StartAchievementsUnlock();
			}
		}

		public static void ThrowBomb() {
		    // The pre-increment stores the new count, e.g. 99 becomes 100, and that value then
		    // meets the REBEL threshold below.
		    PlayerPrefs.SetInt (THROW_BOMB_COUNT_KEY, ++_throwBombCount);

			bool newAchievement = false;
			if (_throwBombCount >= 100) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.REBEL] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.REBEL] == 0) {
			        newAchievement = true;
			    }
			}

			if (_throwBombCount >= 250) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.TERRORISTS] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.TERRORISTS] == 0) {
			        newAchievement = true;
			    }
			}

			if (_throwBombCount >= 500) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.PEACEMAKER] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.PEACEMAKER] == 0) {
			        newAchievement = true;
			    }
			}

			if (_throwBombCount >= 1000) {
			    _mustUnlockAchievements[(int)ACHIEVEMENT.DEMOCRACY_BRINGER] = 1;
			    if (_wasUnlockAchievements[(int)ACHIEVEMENT.DEMOCRACY_BRINGER] == 0) {
			        newAchievement = true;
			    }
			}

			if (newAchievement) {
			    StartAchievementsUnlock();
			}
		}
	}
