/*
 * Plays whole rounds through Play's static helpers and checks the results. Each test either starts
 * the game from the menu or calls StartRound, moves time on with Do("wait ..."), and then checks
 * the game's static registries, the menu labels and the PlayerPrefs counters. The private helpers
 * set up situations: BombBefore places a live bomb in front of a sheep, Joystick holds and
 * releases the on-screen stick, and TakeAndThrow runs the fire button's take-then-throw cycle.
 * Every test ends with NoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// Rounds of the shared game, each started from the main menu on Hard (level 6).
public class RoundTests
{
	/// <summary>
	/// The tests read this texture name as the fire button's state: takeTexture when a bomb is in
	/// reach, throwTexture while one is held, and disableTexture once the player is dead.
	/// </summary>
	static string FireTexture() { return ((GUITexture)SheepClass.fireButton.gui).texture.name; }

	// A fresh bomb, counting down, put where the sheep can reach it.
	static BombClass BombBefore(SheepClass sheep, float timeTo)
	{
		// Picks only a bomb that no sheep holds and that has more than 2 s left, so it is not one
		// that is about to explode. First throws if no bomb qualifies.
		BombClass bomb = BombClass.allBombs.First(b => !b.isTaken && b.timeTo > 2);
		bomb.StartCountown();
		// The countdown is set after StartCountown, so the bomb runs from the value given here,
		// whatever that call sets.
		bomb.timeTo = timeTo;
		// CONST.takeOffset along the sheep's facing puts the bomb straight ahead of it, where the
		// take checks expect it.
		bomb.transform.position = sheep.transform.position + sheep.transform.forward * CONST.takeOffset;
		return bomb;
	}

	// Holds the joystick dx to the right of its centre for half a second; it is lit while held.
	static void Joystick(float dx)
	{
		var joystick = (GUIJoystickClass)Element(MENU_ITEM.JOYSTICK);
		Vector3 centre = joystick.transform.position;
		// Invariant formatting keeps a decimal point in the command whatever the machine's
		// culture. For example, a centre x of 0.2 with dx 0.05 becomes "touch 0.25 ...", not
		// "0,25".
		Do(System.FormattableString.Invariant($"touch {centre.x + dx} {centre.y}"), "wait 0.5");
		Assert.Equal(0.5f, joystick.gui.color.a);
		Do("release", "wait 0.1");
		// The 0.1 s wait after the release lets the stick return to its idle alpha of 0.35.
		Assert.Equal(0.35f, joystick.gui.color.a);
	}

	/// <summary>
	/// Runs the fire-button cycle: a tap takes the bomb in reach, and after 0.6 s a second tap
	/// throws it. The button texture and the sight show which step is active.
	/// </summary>
	static void TakeAndThrow(SheepClass player)
	{
		// 14 s far exceeds the 1.0 s this helper waits in total (0.1 + 0.6 + 0.3), so the bomb
		// cannot explode in the player's hands.
		BombBefore(player, 14);
		Do("wait 0.1");
		Assert.Equal("takeTexture", FireTexture());
		Assert.False(player.sight.active);
		Tap(MENU_ITEM.FIRE);
		// The bomb is kept here so it can still be checked after it has left the hands.
		BombClass bomb = player.takenBomb;
		Assert.True(bomb);
		Do("wait 0.6");
		Assert.Equal("throwTexture", FireTexture());
		Assert.True(player.sight.active);
		Tap(MENU_ITEM.FIRE);
		Do("wait 0.3");
		Assert.False(player.takenBomb);
		// The thrower stays recorded as ownerSheep. The explosion test sets this same field to
		// credit the player.
		Assert.Equal(player, bomb.ownerSheep);
	}

	[Fact]
	public void RoundScreenThenTheFieldOfTheLevelWithTimeAndScore()
	{
		ToMenu();
		Tap(MENU_ITEM.OPTIONS);
		Tap(MENU_ITEM.O_HARD);
		Tap(MENU_ITEM.RESET);
		Tap(MENU_ITEM.START_GAME);
		Assert.True(Shown(MENU_ITEM_CONTAINER.START_ROUND));
		Assert.Equal("1", Label(MENU_ITEM.ROUNDS));
		Assert.Null(Element(MENU_ITEM.ROUNDS).guiText.material);
		// No sheep exist while the round screen shows, so allSheeps is null, not an empty array.
		Assert.Null(SheepClass.allSheeps);
		// The round screen lasts under 1.6 s. After it, the field matches Levels.all[6], the level
		// that Hard starts on.
		Do("wait 1.6");
		LevelClass level = Levels.all[6];
		Assert.True(Shown(MENU_ITEM_CONTAINER.GAME_MENU));
		Assert.Equal(level.barrierCount, BarrierClass.allBarriers.Length);
		Assert.Equal(level.bombCount, BombClass.allBombs.Length);
		Assert.Equal(level.sheepCount, SheepClass.allSheeps.Length);
		Assert.Single(BonusClass.allBonuses);
		Assert.Equal("02:59", Label(MENU_ITEM.TIME));
		Do("wait 1");
		// The clock starts at 02:59 and counts down once a second.
		Assert.Equal("02:58", Label(MENU_ITEM.TIME));
		Assert.Equal("000000", Label(MENU_ITEM.FRAGS));
		NoErrors();
	}

	[Fact]
	public void JoystickMovesThePlayerAndFireTakesThenThrowsABomb()
	{
		SheepClass player = StartRound();
		Joystick(0.05f);
		Assert.True(player.transform.position.x > 0.5f);
		// Precision 0 compares whole degrees, so facing +x means a yaw of 90.
		Assert.Equal(90, player.transform.eulerAngles.y, 0);
		TakeAndThrow(player);
		NoErrors();
	}

	[Fact]
	public void BombChangesColourExplodesPushesBombsAndHurtsSheepByDistanceForTheThrower()
	{
		SheepClass player = StartRound();
		// The texture follows the time left: phase 1 at 8 s, phase 2 at 3 s and phase 3 at 0.9 s.
		// Each change gets 0.1 s to show.
		BombClass bomb = BombBefore(player, 8);
		Do("wait 0.1");
		Assert.Equal("bombPhase1Texture", bomb.body.renderer.sharedMaterial.name);
		bomb.timeTo = 3;
		Do("wait 0.1");
		Assert.Equal("bombPhase2Texture", bomb.body.renderer.sharedMaterial.name);
		bomb.timeTo = 0.9f;
		Do("wait 0.1");
		Assert.Equal("bombPhase3Texture", bomb.body.renderer.sharedMaterial.name);

		Vector3 spot = FreeSpot();
		// Chooses two bots at full life with no armour and no bomb, so the damage checked below is
		// neither absorbed nor tangled up with a held bomb.
		SheepClass[] bots = Bots().Where(b => b.GetLife() == 2 && !b.IsInArmor() && !b.takenBomb).Take(2).ToArray();
		// The second bomb is started near bots[0] first and then moved 1.2 units from the blast
		// spot. This lets the test check that the blast pushes it more than 0.3.
		BombClass near = BombBefore(bots[0], 10);
		bots[0].transform.position = spot;
		bots[1].transform.position = spot + new Vector3(-1, 0, 0);
		Vector3 nearStart = near.transform.position = spot + new Vector3(0, 0, 1.2f);
		bomb.transform.position = spot;
		bomb.ownerSheep = player;
		// A countdown of 0.01 s makes the bomb explode within the next 0.1 s wait. The counter is
		// read before the blast so that only this kill's increase is checked.
		bomb.timeTo = 0.01f;
		int killed = PlayerPrefs.GetInt("kill_enemy_count", 0);
		Do("wait 0.1");
		Assert.NotEmpty(Object.FindObjectsOfType(typeof(Boom)));
		Assert.False(bomb.isVisible());
		Assert.False(bots[0].IsAlive());
		Assert.Equal(1, bots[1].GetLife());
		Assert.True(Vector3.Distance(near.transform.position, nearStart) > 0.3f);
		// 3 points fits 2 for bots[0], killed at the blast centre, plus 1 for bots[1], injured 1
		// unit away. These are the per-hit points that RuleTests checks.
		Assert.Equal(3, player.points);
		Assert.Equal(1, player.kills);
		Assert.Equal("1.______1", Label(MENU_ITEM.MESSAGE));
		Assert.Equal("021000", Label(MENU_ITEM.FRAGS));
		Assert.Equal(killed + 1, PlayerPrefs.GetInt("kill_enemy_count", 0));
		NoErrors();
	}

	[Fact]
	public void BotsWanderStayInsideTheWallsOffBarriersAndTakeThrowAndCatchBombs()
	{
		StartRound();
		SheepClass[] bots = Bots();
		Vector3[] start = bots.Select(b => b.transform.position).ToArray();
		// 50 steps of 0.1 s make 5 s of play. Every living bot is checked at every step against
		// the walls (|x|, |z| < 7.6) and each barrier centre (> 0.85).
		for (int i = 0; i < 50; i++)
		{
			Do("wait 0.1");
			foreach (SheepClass bot in Bots())
			{
				Vector3 p = bot.transform.position;
				Assert.True(Mathf.Abs(p.x) < 7.6f && Mathf.Abs(p.z) < 7.6f, "outside the walls: " + p);
				Assert.All(BarrierClass.allBarriers, b => Assert.True(Vector3.Distance(b.transform.position, p) > 0.85f, "in a barrier: " + p));
			}
		}
		// A destroyed bot counts as "moved", because a destroyed Unity object tests false. The
		// count must exceed half, so with 8 bots at least 5 must qualify.
		Assert.True(bots.Where((b, i) => !b || Vector3.Distance(b.transform.position, start[i]) > 1).Count() > bots.Length / 2);

		// Chooses a bot that holds no bomb and has none in reach, so the bomb placed next is the
		// one it takes.
		SheepClass taker = Bots().First(b => !b.takenBomb && !b._bombThatCanTake);
		taker.transform.position = FreeSpot();
		BombClass bomb = BombBefore(taker, 14);
		Do("wait 0.1");
		Assert.Equal(bomb, taker.takenBomb);
		// Waits up to 180 steps of about 1/30 s (6 s) for the bot to start its throw animation.
		for (int i = 0; i < 180 && taker.anim.hands.playing != "throw"; i++) Do("wait 0.0333");
		// With the countdown 0.05 s under CONST.minThrowTime, the bot must be the bomb's owner 0.3
		// s later. The countdown is then raised to 14 s so the bomb cannot explode during the next
		// check.
		bomb.timeTo = CONST.minThrowTime - 0.05f;
		Do("wait 0.3");
		Assert.Equal(taker, bomb.ownerSheep);
		bomb.timeTo = 14;
		Do("wait 0.4");
		Assert.NotEqual("throw", taker.anim.hands.playing);	// the throw is played once

		SheepClass catcher = Bots().First(b => !b.takenBomb && !b._bombThatCanTake);
		catcher.transform.position = FreeSpot();
		BombClass flying = BombBefore(catcher, 14);
		Vector3 towards = catcher.transform.forward;
		flying.transform.position = catcher.transform.position + towards * 2;
		// The bomb starts 2 units ahead of the catcher and is thrown back toward it, so within 0.3
		// s it must be in the catcher's hands.
		flying.StartThrowMove(-towards);
		Do("wait 0.3");
		Assert.Equal(flying, catcher.takenBomb);
		NoErrors();
	}

	[Fact]
	public void BonusAppearsIsTakenByTheNearestSheepAndExpires()
	{
		SheepClass player = StartRound();
		// Bombs are hidden and every bot is moved to (20, 0, 20), outside the 7.6 walls, so only
		// the player can reach the bonus.
		BombClass.HideAll();
		foreach (SheepClass bot in Bots())
		{
			bot.Hide();
			bot.transform.position = new Vector3(20, 0, 20);
		}
		BonusClass bonus = BonusClass.allBonuses[0];
		Assert.False(bonus.IsOnLevel());
		Do("wait 2.1");
		Assert.True(bonus.IsOnLevel());
		Assert.True(bonus.body.renderer.enabled);
		// Life is set to 1 so that a life bonus has a visible effect, raising it to 2.
		player.life = 1;
		player.transform.position = bonus.transform.position;
		// The type is read from the material before pickup, and only the check that matches it
		// runs.
		string type = bonus.body.renderer.sharedMaterial.name;
		Do("wait 0.1");
		Assert.False(bonus.IsOnLevel());
		Assert.False(bonus.body.renderer.enabled);
		if (type == "lifeMaterial") Assert.Equal(2, player.GetLife());
		if (type == "armorMaterial") Assert.True(player.IsInArmor());
		if (type == "boostMaterial") Assert.Equal(2, player.anim.hands["run"].speed);
		// The player steps off the spot so it does not pick up the bonus at once when it comes
		// back.
		player.transform.position += new Vector3(0.5f, 0, 0.5f);
		Do("wait 2.1");
		Assert.True(bonus.IsOnLevel());
		// After reappearing, the bonus must still be there 9.7 s later and be gone within a
		// further 0.5 s.
		Do("wait 9.7");
		Assert.True(bonus.IsOnLevel());
		Do("wait 0.5");
		Assert.False(bonus.IsOnLevel());
		NoErrors();
	}

	[Fact]
	public void WinningRoundsAddsTimePointsGoesToTheNextLevelUpToTheLastWithNightEveryThird()
	{
		StartRound();
		for (int round = 2; round <= 4; round++)
		{
			// Damaging each bot at its own position clears the field. 2.1 s later the round screen
			// must show the next round number.
			foreach (SheepClass bot in Bots()) bot.MakeDamage(bot.transform.position);
			Do("wait 2.1");
			Assert.True(Shown(MENU_ITEM_CONTAINER.START_ROUND));
			Assert.Equal(round.ToString(), Label(MENU_ITEM.ROUNDS));
			Do("wait 1.6");
			// The level index is 5 + round, capped at 8: rounds 2, 3 and 4 give levels 7, 8 and 8,
			// so the last level repeats.
			Assert.Equal(Levels.all[Mathf.Min(5 + round, 8)].sheepCount, SheepClass.allSheeps.Length);
			// Of rounds 2 to 4, only round 3 is played at night.
			Assert.Equal(round == 3 ? "nightTexture" : "dayTexture", ((DayNightSystem)Object.FindObjectOfType(typeof(DayNightSystem))).dayNightMaterials[0].material.mainTexture.name);
		}
		// After three won rounds the score must exceed 42000.
		Assert.True(int.Parse(Label(MENU_ITEM.FRAGS)) > 3 * 2000 * 7);
		NoErrors();
	}

	[Fact]
	public void GameOverShowsPointsKillsAndRoundsThenTheMenu()
	{
		SheepClass player = StartRound();
		// A hit at the player's own position kills it in one go, which disables the fire button.
		Assert.Equal(MAKE_DAMAGE_RESULT.KILLED, player.MakeDamage(player.transform.position).value);
		Assert.Equal("disableTexture", FireTexture());
		Do("wait 2.1");
		Assert.True(Shown(MENU_ITEM_CONTAINER.GAME_OVER));
		Assert.Equal("000000", Label(MENU_ITEM.POINTS));
		Assert.Equal("0", Label(MENU_ITEM.KILLS));
		Assert.Equal("1", Label(MENU_ITEM.ROUNDS));
		// Once the game-over screen shows, the sheep registry has been cleared back to null.
		Assert.Null(SheepClass.allSheeps);
		Tap(MENU_ITEM.RESET);
		Assert.True(Shown(MENU_ITEM_CONTAINER.MAIN_MENU));
		NoErrors();
	}

	[Fact]
	public void PauseHidesTheFieldResumeBringsItBackMenuLeaves()
	{
		StartRound();
		Tap(MENU_ITEM.PAUSE);
		Assert.True(Shown(MENU_ITEM_CONTAINER.PAUSE_MENU));
		// Show() returns the scene dump. When it has no sheep_skin, the field is hidden.
		Assert.DoesNotContain("sheep_skin", Show());
		Tap(MENU_ITEM.RESUME);
		Assert.True(Shown(MENU_ITEM_CONTAINER.GAME_MENU));
		Assert.Contains("sheep_skin", Show());
		// Escape toggles the pause: the first press pauses, the second resumes, and the third
		// pauses again before RESET leaves for the main menu.
		Do("key escape");
		Assert.True(Shown(MENU_ITEM_CONTAINER.PAUSE_MENU));
		Do("key escape");
		Assert.True(Shown(MENU_ITEM_CONTAINER.GAME_MENU));
		Do("key escape");
		Tap(MENU_ITEM.RESET);
		Assert.True(Shown(MENU_ITEM_CONTAINER.MAIN_MENU));
		Assert.Null(SheepClass.allSheeps);
		NoErrors();
	}

	[Fact]
	public void ProgressCountsThrowsAndSessionsInPlayerPrefs()
	{
		SheepClass player = StartRound();
		// These counters persist in PlayerPrefs across runs, so only their increase is checked.
		int throws = PlayerPrefs.GetInt("throw_bomb_count", 0), sessions = PlayerPrefs.GetInt("session_count", 0);
		TakeAndThrow(player);
		Assert.Equal(throws + 1, PlayerPrefs.GetInt("throw_bomb_count", 0));
		player.MakeDamage(player.transform.position);
		// Dying ends the session. This adds one to session_count and sets the flag for achievement
		// 26.
		Do("wait 2.1");
		Assert.Equal(sessions + 1, PlayerPrefs.GetInt("session_count", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("must_unlock_achievement_26", 0));
		NoErrors();
	}

	[Fact]
	public void CameraFollowsThePlayerAndBillboardsFaceIt()
	{
		SheepClass player = StartRound();
		Joystick(-0.05f);
		// p is the player position divided by twice CONST.fieldDimention, which is the scale the
		// camera formula below uses.
		Vector3 p = player.transform.position / (CONST.fieldDimention * 2), camera = Camera.main.transform.position;
		Assert.True(player.transform.position.x < -0.5f);
		// Camera x is default x + p.x·deltaX·(0.7 − p.z), and camera z is default z + p.z·deltaZ.
		// For example, p = (−0.1, 0, 0) gives x = default x − 0.07·deltaX.
		Assert.Equal(CONST.defaultCameraPos.x + p.x * CONST.deltaX * (0.7f - p.z), camera.x, 3);
		Assert.Equal(CONST.defaultCameraPos.z + p.z * CONST.deltaZ, camera.z, 3);
		var boom = (Boom)Prefabs.CreateFromPrefab(PREFAB_TYPE.BOOM);
		boom.transform.position = new Vector3(3, 0.15f, 2);
		Do("wait 0.1");
		// A dot product above 0.999 lets the boom face the camera to within about 2.6 degrees
		// after 0.1 s.
		Assert.True(Vector3.Dot(boom.transform.forward, (camera - boom.transform.position).normalized) > 0.999f);
		NoErrors();
	}
}
