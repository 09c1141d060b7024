/*
 * Two test classes check game rules. RuleTests drives scenes through helpers inherited from
 * GameTest: logging in as a guest, sending server requests, clicking UI paths, waiting game time,
 * spawning items at the hero, and reading labels and a log of sound and event lines. UnitRuleTests
 * checks the stage pick, the stage rates and the object pool with no scene. It calls Engine.Reset
 * in its constructor and in Dispose, so no test inherits engine state from another.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on, in the scenes of the start.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void TheServerRefusesAWrongPasswordATakenNameAndAStaleSession()
	{
		Guest();
		string user = PlayerPrefs.GetString("local username");
		// The guest's stored name is reused, so a wrong password and a second registration under
		// that name must both return a non-zero code, while the stored password returns 0.
		Assert.NotEqual(0, Send(new RequestLogin("", new RequestParam(user, "wrong"))));
		Assert.NotEqual(0, Send(new RequestRegister("", new RequestParam(user, "other"))));
		Assert.Equal(0, Send(new RequestLogin("", new RequestParam(user, PlayerPrefs.GetString("local password")))));

		// Booting with an unknown session must land on the login panel and clear the session key.
		PlayerPrefs.SetString("local session", "stale");
		Boot();
		Assert.True(Shown("Canvas/Panel Login"));
		Assert.Equal("", PlayerPrefs.GetString("local session"));
	}

	[Fact]
	public void UpgradeCostsAreLookedUpAtBothEndsOfTheirTables()
	{
		Guest();
		PlayerPrefs.SetString("CharacterSelected", "104");
		// The coin total is far above any cost, so a failed upgrade can only come from the level,
		// not from a lack of coins.
		PlayerPrefs.SetInt("CharacterLevel4", 60);
		PlayerPrefs.SetInt("total coin", 1000000);
		Click("btnCharacter");
		Wait(0.1f);
		// At level 60 the shown cost is the last row of heroCostList, and upgrading leaves the
		// level at 60 and shows the hint.
		Assert.Equal(GameDataLoader.Instance.heroUpdatecost.heroCostList.Last().cost.ToString(), Text("CharacterSelect/textUpgradeCoinCount"));
		Click("CharacterSelect/btnUpgrade");
		Assert.Equal("60", Text("CharacterSelect/textCharacterLevel"));
		Assert.True(Shown("CharacterSelect/panelHint"));
		Click("CharacterSelect/btnCharacter1");
		// Switching heroes must show the first row of the table.
		Assert.Equal(GameDataLoader.Instance.heroUpdatecost.heroCostList[0].cost.ToString(), Text("CharacterSelect/textUpgradeCoinCount"));

		Click("toggleSkillAndProp");
		Wait(0.1f);
		// Ten upgrades bring skill 0 to Lv.10 with the last cost row shown. An eleventh click must
		// leave the level unchanged and show the hint.
		for (int i = 0; i < 10; i++) Click("btnSkillUpgrade0");
		Assert.Equal("Lv.10", Text("textSkill0"));
		Assert.Equal(GameDataLoader.Instance.skillUpdateCost.skillCostList.Last().costCoin.ToString(), Text("textUpgradeCoinCount0"));
		Click("btnSkillUpgrade0");
		Assert.Equal("Lv.10", Text("textSkill0"));
		Assert.True(Shown("SkillAndProp/panelHint"));
	}

	[Fact]
	public void TheHeroScreensButtonsAnswerOnceAfterASecondLogin()
	{
		Guest();
		Click("btnSetting");
		Click("btnLogout");
		// A guest's name is made from the clock to the second.
		for (int second = DateTime.Now.Second; DateTime.Now.Second == second;) System.Threading.Thread.Sleep(10);
		Click("btnGuestLogin");
		Wait(0.1f);
		Click("btnCharacter");
		Click("CharacterSelect2/btnUpgrade");
		// The fail sound must play exactly once, not once for each login.
		Assert.Single(log, "[sound] play LevelupFailSFX once on AudioManager, volume 1");
	}

	[Fact]
	public void ACoinTouchedByTwoRunnersInOneStepCountsOnce()
	{
		Play(100, 0, 0, 0);
		Spawn(Items.pfbCrystalBlue, Hero());
		Wait(1);
		GameObject follower = Runners().Single(r => r != Hero());
		Vector3 p = Hero().transform.position;
		// Moves the follower onto the hero's x and y, keeping its own z, so both runners touch the
		// next coin in the same step.
		follower.transform.position = new Vector3(p.x, p.y, follower.transform.position.z);
		Spawn(Items.pfbCoin, Hero());
		Wait(0.1f);
		// The label must show the credit for one coin, not for two.
		Assert.Equal("2", Text("Gold_Label"));
	}

	[Fact]
	public void HazardsAreHarmlessWhenDeadOrStillAndBulletsKillEnemies()
	{
		Play(100, 0, 0, 0);
		GameObject enemy = Spawn(Items.pfbEnemy01, Hero());
		enemy.GetComponent<Enemy>().status = EnemyStatus.Die;
		GameObject missile = Spawn(Items.pfbMissile, Hero());
		Wait(0.5f);
		// With the enemy marked dead and the missile spawned at the hero, the hero must still be
		// the only runner after 0.5 s.
		Assert.Single(Runners());
		enemy.SetActive(false);
		missile.SetActive(false);

		// The enemy is placed 6 units ahead; two Space presses 0.2 s apart must kill it and log
		// its death sound.
		enemy = ObjectPoolMgr.Instance.AllocObject(Items.pfbEnemy01, Hero().transform.position + new Vector3(6, 0.2f, 0), Quaternion.identity);
		Host.Run("key Space");
		Wait(0.2f);
		Host.Run("key Space");
		Wait(1);
		Assert.Equal(EnemyStatus.Die, enemy.GetComponent<Enemy>().status);
		Assert.Contains("[sound] play MonsterdieSFX_1 once on AudioManager, volume 1", log);
		Wait(1);

		// A missile 14 units ahead must turn on its line, show the warning sign and loop the alarm
		// within 0.1 s. After another 1.5 s no runner is left and the line is off.
		missile = ObjectPoolMgr.Instance.AllocObject(Items.pfbMissile, Hero().transform.position + new Vector3(14, 0, 0), Quaternion.identity);
		Wait(0.1f);
		Assert.True(missile.GetComponent<LineRenderer>().enabled);
		Assert.True(Shown("Canvas/missile sign(Clone)"));
		Assert.Contains("[sound] play AlamSFX_1 on mLoopSource, looping", log);
		Wait(1.5f);
		Assert.Empty(Runners());
		Assert.False(missile.GetComponent<LineRenderer>().enabled);
	}

	[Fact]
	public void SpringItemsBobOnTheirCurves()
	{
		Play(0, 0, 100, 0);
		GameObject bomb = GameObject.Find("bomb spring(Clone)");
		// Samples the bomb's height every 0.1 s for one second; a spread above 0.3 shows it moves.
		float[] heights = Enumerable.Range(0, 10).Select(i => { Wait(0.1f); return bomb.transform.position.y; }).ToArray();
		Assert.True(heights.Max() - heights.Min() > 0.3f);
	}

	[Fact]
	public void TheResultNumberRollsUpToItsTargetAndTwoHazardsEndTheRunOnce()
	{
		Game_Manager game = Play(100, 0, 0, 0);
		game.mExtraCoin = 100;
		Spawn(Items.pfbBomb, Hero());
		Spawn(Items.pfbTrapNail, Hero());
		Wait(1.1f);
		// After 1.1 s the label must be mid-roll, between 1 and 99, and after 2 more seconds it
		// must read 100.
		int shown = int.Parse(Text("labelResultExtraCoin"));
		Assert.InRange(shown, 1, 99);
		Wait(2);
		Assert.Equal("100", Text("labelResultExtraCoin"));
		// Only one add_coin line is logged, although both the bomb and the nail hit.
		Assert.Single(log, l => l.Contains("\"add_coin\""));
	}

	[Fact]
	public void TheRunShowsTheSelectedHeroInItsFigureAndFollowersByColour()
	{
		Guest();
		RequestParam figure = new RequestParam { pet_id = 102, figure = 2 };
		// Sets figure 2 for pet 102 on the server; the hero's model child is named after both.
		Assert.Equal(0, Send(new RequestSetPetFigure(PlayerPrefs.GetString("local session"), figure)));
		PlayerPrefs.SetString("CharacterSelected", "102");
		Play(100, 0, 0, 0);
		Assert.NotNull(Hero().transform.Find("hero 102 figure 2(Clone)"));
		// The purple spring crystal must add a follower with hero id 103 and its matching model.
		Spawn(Items.pfbCrystalPurpleSpring, Hero());
		Wait(1);
		GameObject follower = Runners().Single(r => r != Hero());
		Assert.Equal("103", follower.GetComponent<Player_Move>().mHeroId);
		Assert.NotNull(follower.transform.Find("follower 103(Clone)"));
	}
}

/// <summary>Rules that need no scene: the stage pick, the rates, the pool.</summary>
public class UnitRuleTests : IDisposable
{
	public UnitRuleTests()
	{
		UnityEngine.Debug.console = false;
		Engine.Reset();
	}

	public void Dispose()
	{
		Engine.Reset();
	}

	[Fact]
	public void RandomChooseStagePicksByWeightAndTheLastOnAZeroTotal()
	{
		int[] counts = new int[3];
		// With 4000 draws at weights 25/50/25, the expected counts are 1000/2000/1000, and the
		// test allows a spread of about 10% on each.
		for (int i = 0; i < 4000; i++) counts[Utils.RandomChooseStage(new float[] { 25, 50, 25 })]++;
		Assert.InRange(counts[0], 900, 1100);
		Assert.InRange(counts[1], 1850, 2150);
		Assert.InRange(counts[2], 900, 1100);
		// Only the non-zero weight can win; all zeros give the last index, and an empty array
		// gives -1.
		Assert.Equal(1, Utils.RandomChooseStage(new float[] { 0, 7, 0 }));
		Assert.Equal(2, Utils.RandomChooseStage(new float[] { 0, 0, 0 }));
		Assert.Equal(-1, Utils.RandomChooseStage(new float[0]));
	}

	[Fact]
	public void StageRatesClampAtZeroAndResetToZero()
	{
		StageRateController rates = new GameObject("rates").AddComponent<StageRateController>();
		foreach (float r in new float[] { 25, 25, 40, 10 }) rates.rateList.Add(new StageRateBean { mRate = r, cRate = r });
		Engine.Frame();
		Assert.Equal(100, rates.mTotal);
		rates.rateList[0].mRate = 70;
		Engine.Frame();
		// After the first rate is raised to 70, the others drop and the last is clamped at 0
		// rather than going negative.
		Assert.Equal(new[] { 70f, 10, 25, 0 }, rates.GetRateArray());
		rates.mReset = true;
		Engine.Frame();
		Assert.All(rates.GetRateArray(), r => Assert.Equal(0, r));
	}

	[Fact]
	public void APooledObjectComesBackUnlessItsRecycleIsCancelled()
	{
		GameObject prefab = new GameObject("thing");
		prefab.isPrefab = true;
		prefab.AddComponent<RecycleItem>();
		new GameObject("pools").AddComponent<ObjectPoolMgr>();
		// One frame runs before ObjectPoolMgr.Instance is used.
		Engine.Frame();
		GameObject a = ObjectPoolMgr.Instance.AllocObject(prefab, Vector3.zero, Quaternion.identity);
		ObjectPoolMgr.Instance.RecycleObjectImmediately(a);
		Engine.Frame();
		Assert.False(a.activeSelf);
		// An immediately recycled object is inactive after a frame and is handed out again, moved
		// to the new position.
		Assert.Same(a, ObjectPoolMgr.Instance.AllocObject(prefab, Vector3.one, Quaternion.identity));
		Assert.Equal(Vector3.one, a.transform.position);

		ObjectPoolMgr.Instance.RecycleObjectInTime(a, 1);
		// Clearing recyclable after a timed recycle keeps the object active, so the pool must
		// create a new one.
		a.GetComponent<RecyclableObject>().recyclable = false;
		Engine.Run(1.1f);
		Assert.True(a.activeSelf);
		Assert.NotSame(a, ObjectPoolMgr.Instance.AllocObject(prefab, Vector3.zero, Quaternion.identity));
	}
}
