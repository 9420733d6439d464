/*
 * Checks the game's rules one by one: MakeDamage by distance and armour, TakeBonus,
 * PlayerProgress's counters and achievement flags in PlayerPrefs, and the two animation
 * controllers. The damage and bonus tests run inside a round. The achievement and animation tests
 * need only the menu and build their own state.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The rules the game rests on: damage, bonuses, progress and the two animation controllers.
public class RuleTests
{
	[Fact]
	public void DamageDependsOnDistanceAndArmorAbsorbsOneHit()
	{
		StartRound();
		// Chooses three bots at full life with no armour, so each result below depends only on the
		// hit's distance.
		SheepClass[] bots = Bots().Where(b => b.GetLife() == 2 && !b.IsInArmor()).Take(3).ToArray();
		// The distance bands are: 1.6 away does nothing, 1.2 injures for 1 point, 0.5 kills from
		// full life for 2 points, and 1 finishes a sheep left at life 1. A dead sheep returns
		// DEFAULT.
		MakeDamageResult far = bots[0].MakeDamage(bots[0].transform.position + new Vector3(1.6f, 0, 0));
		Assert.Equal(MAKE_DAMAGE_RESULT.DEFAULT, far.value);
		Assert.Equal(2, bots[0].GetLife());

		MakeDamageResult low = bots[0].MakeDamage(bots[0].transform.position + new Vector3(0, 0, 1.2f));
		Assert.Equal(MAKE_DAMAGE_RESULT.INJURED, low.value);
		Assert.Equal(1, low.points);
		// An injured enemy switches its skin to enemyMaterial[3].
		Assert.Equal("enemyMaterial[3]", bots[0].transform.Find("sheep_skin").renderer.sharedMaterial.name);
		Assert.Equal(MAKE_DAMAGE_RESULT.KILLED, bots[0].MakeDamage(bots[0].transform.position + new Vector3(1, 0, 0)).value);
		Assert.Equal(MAKE_DAMAGE_RESULT.DEFAULT, bots[0].MakeDamage(bots[0].transform.position).value);

		MakeDamageResult high = bots[1].MakeDamage(bots[1].transform.position + new Vector3(0.5f, 0, 0));
		Assert.Equal(MAKE_DAMAGE_RESULT.KILLED, high.value);
		Assert.Equal(2, high.points);

		// Armour turns the next hit, even one at distance 0, into INJURED. Life stays at 2 and the
		// armour is used up, so the following hit kills.
		Assert.True(bots[2].TakeBonus(BONUS_TYPE.ARMOR));
		Assert.Equal(MAKE_DAMAGE_RESULT.INJURED, bots[2].MakeDamage(bots[2].transform.position).value);
		Assert.Equal(2, bots[2].GetLife());
		Assert.False(bots[2].IsInArmor());
		Assert.Equal(MAKE_DAMAGE_RESULT.KILLED, bots[2].MakeDamage(bots[2].transform.position).value);
		NoErrors();
	}

	[Fact]
	public void BonusesRestoreLifeGiveArmorAndBoostForAWhile()
	{
		SheepClass player = StartRound();
		SheepClass bot = Bots().First(b => b.GetLife() == 2 && !b.IsInArmor());
		// A hit 1 unit away costs one life, leaving the LIFE bonus something to restore.
		bot.MakeDamage(bot.transform.position + new Vector3(1, 0, 0));
		Assert.True(bot.TakeBonus(BONUS_TYPE.LIFE));
		Assert.Equal(2, bot.GetLife());
		Assert.True(bot.TakeBonus(BONUS_TYPE.ARMOR));
		Assert.Equal("enemyMaterial[1]", bot.transform.Find("sheep_skin").renderer.sharedMaterial.name);
		Assert.True(bot.TakeBonus(BONUS_TYPE.BOOST));
		Assert.Equal(2, bot.anim.hands["run"].speed);
		// The boost doubles the run speed and wears off within 8 s.
		Do("wait 8");
		Assert.Equal(1, bot.anim.hands["run"].speed);
		// From life 1, two hits leave the bot dead, and a dead sheep refuses bonuses.
		bot.life = 1;
		bot.MakeDamage(bot.transform.position);
		bot.MakeDamage(bot.transform.position);
		Assert.False(bot.TakeBonus(BONUS_TYPE.LIFE));
		NoErrors();
	}

	/// <summary>
	/// Returns the flag PlayerPrefs holds for an achievement number, or 0 when the key is absent.
	/// </summary>
	static int Flag(int achievement) { return PlayerPrefs.GetInt("must_unlock_achievement_" + achievement, 0); }

	[Fact]
	public void AchievementsFollowTheirThresholdsAndAreKept()
	{
		ToMenu();
		// The counters and flags 1 to 29 are zeroed before Init, so the expected set comes from
		// the calls below.
		PlayerPrefs.SetInt("kill_enemy_count", 0);
		PlayerPrefs.SetInt("throw_bomb_count", 0);
		PlayerPrefs.SetInt("session_count", 0);
		for (int i = 1; i < 30; i++) PlayerPrefs.SetInt("must_unlock_achievement_" + i, 0);
		PlayerProgress.Init();
		// 2 plus nine single kills gives the 11 checked below.
		PlayerProgress.KillEnemyCount(2);
		for (int i = 0; i < 9; i++) PlayerProgress.KillEnemyCount(1);
		PlayerProgress.CompleteLevelWithoutDamageCount(3);
		PlayerProgress.TakeBonusOnLevelCount(10);
		for (int i = 0; i < 100; i++) PlayerProgress.ThrowBomb();
		PlayerProgress.GameOver(5000, 10, 5);
		Assert.Equal(11, PlayerPrefs.GetInt("kill_enemy_count", 0));
		Assert.Equal(100, PlayerPrefs.GetInt("throw_bomb_count", 0));
		// These are the achievement numbers whose flags must be 1 after the calls above.
		int[] set = { 0, 1, 2, 4, 8, 9, 12, 16, 17, 19, 20, 22, 26 };
		Assert.Equal(set, Enumerable.Range(0, 30).Where(i => Flag(i) == 1).ToArray());
		// Running Init and an empty GameOver again must leave every flag set, so unlocked
		// achievements are kept.
		PlayerProgress.Init();
		PlayerProgress.GameOver(0, 0, 0);
		Assert.Equal(set, Enumerable.Range(0, 30).Where(i => Flag(i) == 1).ToArray());
	}

	/// <summary>
	/// Adds a child named part with an Animation of empty clips, replacing each "%" in a name with
	/// part. For example, "%_anim_run" becomes "hands_anim_run".
	/// </summary>
	static Animation Clips(GameObject owner, string part, string[] clips)
	{
		var item = new GameObject(part);
		item.transform.parent = owner.transform;
		var animation = (Animation)item.AddComponent(typeof(Animation));
		foreach (string clip in clips) animation.AddClip(new AnimationClip(), clip.Replace("%", part));
		return animation;
	}

	/// <summary>
	/// The two controllers name their clips differently, but both lists follow the same order: run,
	/// stand, take, throw, death. The test indexes the clips by that order.
	/// </summary>
	[Theory]
	[InlineData(typeof(SheepAnimClass), "%_anim_run %_anim_stay %_anim_take %_anim_throw %_anim_death")]
	[InlineData(typeof(SheepAnimClassNew), "run stand take throw death")]
	public void AnimationControllersPlayTheirOwnClips(System.Type controller, string names)
	{
		ToMenu();
		string[] clips = names.Split(' ');
		var sheep = new GameObject("animated");
		// The cast only succeeds if each controller type is, or derives from, SheepAnimClass.
		var anim = (SheepAnimClass)sheep.AddComponent(controller);
		anim.hands = Clips(sheep, "hands", clips);
		anim.legs = Clips(sheep, "legs", clips);
		Do("wait 0.1");
		string Hands(int clip) => clips[clip].Replace("%", "hands");
		anim.Run();
		Assert.Equal(clips[0].Replace("%", "legs"), anim.legs.playing);
		Assert.Equal(Hands(0), anim.hands.playing);
		anim.Stop();
		Assert.Equal(clips[1].Replace("%", "legs"), anim.legs.playing);
		anim.Take();
		Assert.Equal(Hands(2), anim.hands.playing);
		// Take blocks movement for under 0.6 s. Throw returns the hands to the stand clip within
		// 0.7 s.
		Assert.False(anim.CanMove());
		Do("wait 0.6");
		Assert.True(anim.CanMove());
		anim.Throw();
		Assert.Equal(Hands(3), anim.hands.playing);
		Do("wait 0.7");
		Assert.Equal(Hands(1), anim.hands.playing);
		// Boost(true) doubles the clip speed and Boost(false) sets it back to 1.
		anim.Boost(true);
		Assert.Equal(2, anim.hands[Hands(0)].speed);
		anim.Boost(false);
		Assert.Equal(1, anim.legs[clips[0].Replace("%", "legs")].speed);
		anim.Death();
		Assert.Equal(Hands(4), anim.hands.playing);
		Object.Destroy(sheep);
		NoErrors();
	}
}
