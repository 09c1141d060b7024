/*
 * Drives the game end to end through GameTest: each fact boots or loads scenes, clicks and types
 * into UI objects named by path, advances time with Wait, Until and Peak, and asserts on shown
 * objects, label texts, PlayerPrefs and the lines the engine logs, such as "[scene] ..." and
 * "[sound] ...". Every test starts from the base constructor with a server at version 1 and its
 * own PlayerPrefs folder. Boot, Guest and Play each restart the engine but keep PlayerPrefs, so
 * prefs set before them shape the next start. Play(100, 0, 0, 0) gives the first stage piece all
 * the rate, and Spawn places pool items at a runner to trigger pickups and hazards.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JsonData;
using Spine.Unity.Examples;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the plan, driven as a player would.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void SplashEndsOnATapOrAfterSixteenSeconds()
	{
		SceneManager.LoadScene("[SplashScene]");
		// Fifteen and then 1.6 more seconds bracket the sixteen-second limit: no [StartScene] load
		// is logged at 15 s, and one is by 16.6 s.
		Wait(15);
		Assert.DoesNotContain("[scene] [StartScene]", log);
		Wait(1.6f);
		Assert.Contains("[scene] [StartScene]", log);

		// Restart and log.Clear give the tap case a fresh engine and an empty log, so the earlier
		// timed load cannot satisfy the later assertion.
		Restart();
		log.Clear();
		SceneManager.LoadScene("[SplashScene]");
		// A mouse press through Host ends the splash well before the limit, within 0.6 s.
		Host.Run("mouse");
		Wait(0.6f);
		Assert.Contains("[scene] [StartScene]", log);
	}

	[Fact]
	public void StartUpChecksTheVersionAndOnlyANewerBuildWipesPrefs()
	{
		// Prefs say the build already ran as version 3; booting version 3 again keeps "total
		// crystal" at 5, and the analytics event is still logged on this boot.
		PlayerPrefs.SetInt("version code", 3);
		PlayerPrefs.SetInt("total crystal", 5);
		Boot(3);
		Assert.Equal(5, PlayerPrefs.GetInt("total crystal"));
		Assert.Contains("[analytics] FirstOthers", log);
		Assert.Contains("[scene] [IntroScene]", log);
		Assert.True(Shown("Canvas/Panel Login"));

		log.Clear();
		// A newer build (4) deletes the old keys and stores its own version code; the log is
		// cleared before each boot so every assertion sees that boot only.
		Boot(4);
		Assert.False(PlayerPrefs.HasKey("total crystal"));
		Assert.Equal(4, PlayerPrefs.GetInt("version code"));
		Assert.Contains("[analytics] FirstOthers", log);

		log.Clear();
		// A second start of the same build no longer logs the event.
		Boot(4);
		Assert.DoesNotContain("[analytics] FirstOthers", log);
	}

	[Fact]
	public void AnOldBuildStopsWithNeedUpdate()
	{
		// The constructor's server answers version 1; it is replaced by one at version 2 on a new
		// free port, so the client at version 1 logs "need update" and never reaches the intro.
		StopServer();
		StartServer(2);
		Boot(1);
		Assert.Contains("need update", log);
		Assert.DoesNotContain("[scene] [IntroScene]", log);
	}

	[Fact]
	public void GuestLoginShowsTheMainPanelWithTheUserAndBestScore()
	{
		Boot();
		Click("btnGuestLogin");
		Wait(0.1f);
		Assert.True(Shown("Canvas/Panel Main"));
		Assert.False(Shown("Canvas/Panel Login"));
		// A fresh guest has a best score of 0; its id, which starts with "player" and equals the
		// stored "local username", is read only after opening the settings panel.
		Assert.Equal("0", Text("txtScore"));
		Click("btnSetting");
		Assert.StartsWith("player", Text("txtUid"));
		Assert.Equal(PlayerPrefs.GetString("local username"), Text("txtUid"));
	}

	[Fact]
	public void PhoneLoginSendsACodeCountsDownAndLogsInWithIt()
	{
		Boot();
		Click("btnPhoneRegister");
		// With the phone field still empty the button sends nothing: no log line mentions
		// get_verify_code.
		Click("btnGetVerifyCode");
		Assert.DoesNotContain(log, l => l.Contains("get_verify_code"));

		Type("inputPhoneNumber", "13800000001");
		// The code reaches the test only as console output of the form "13800000001: digits", so
		// Console.Out is swapped for a StringWriter while the request runs and restored in
		// finally, also when the click fails.
		TextWriter console = Console.Out;
		StringWriter sms = new StringWriter();
		Console.SetOut(sms);
		try
		{
			Click("btnGetVerifyCode");
			Wait(2);
		}
		finally
		{
			Console.SetOut(console);
		}
		string code = Regex.Match(sms.ToString(), @"13800000001: (\d+)").Groups[1].Value;
		// Two seconds into the countdown the label reads "58 s", and Host.Click returns an error
		// instead of null because the button takes no click while counting.
		Assert.Equal("58 s", Text("txtCount"));
		Assert.NotNull(Host.Click("btnGetVerifyCode"));

		// Appending a digit makes the code wrong, so the phone panel stays.
		Type("inputVerifyCode", code + "1");
		Click("btnConfirmMobile");
		Wait(0.1f);
		Assert.True(Shown("Canvas/Panel Phone Register"));

		// After the remaining 58 s the label is empty and imgGetCode is back; the first code still
		// logs in and becomes the shown uid.
		Wait(58);
		Assert.Equal("", Text("txtCount"));
		Assert.True(Shown("imgGetCode"));
		Type("inputVerifyCode", code);
		Click("btnConfirmMobile");
		Wait(0.1f);
		Assert.True(Shown("Canvas/Panel Main"));
		Click("btnSetting");
		Assert.Equal("13800000001", Text("txtUid"));
	}

	[Fact]
	public void TheSessionIsKeptForTheNextStartUntilLogout()
	{
		Guest();
		string name = PlayerPrefs.GetString("local username");
		// Booting again with the kept session lands straight on the main panel; the log, not
		// cleared since the first login, holds that message exactly once, so this start did not
		// log it again.
		Boot();
		Assert.True(Shown("Canvas/Panel Main"));
		Assert.Single(log, "注册成功");
		Click("btnSetting");
		Assert.Equal(name, Text("txtUid"));
		Click("btnSettingBack");
		Assert.False(Shown("Canvas/Panel Setting"));

		// Logging out drops the session, so the next boot stops at the login panel.
		Click("btnSetting");
		Click("btnLogout");
		Assert.True(Shown("Canvas/Panel Login"));
		Boot();
		Assert.True(Shown("Canvas/Panel Login"));
	}

	[Fact]
	public void EscapeAsksToQuitAndNetworkTroubleShowsItsDialogs()
	{
		Boot();
		// Escape opens the quit dialog, a second Escape closes it, a third opens it again, and its
		// button sets Application.quitRequested.
		Host.Run("key Escape");
		Assert.Equal("确认退出？", Text("Canvas/Panel Dialog(Clone)/Text"));
		Host.Run("key Escape");
		Assert.False(Shown("Panel Dialog(Clone)"));
		Host.Run("key Escape");
		Click("Panel Dialog(Clone)/Button");
		Assert.True(Application.quitRequested);

		// With the network off, two login clicks lead to the retry dialog; after "net on" its
		// button is pressed twice, with a wait after each, before no dialog is left and the main
		// panel shows.
		Host.Run("net off");
		Click("btnGuestLogin");
		Click("btnGuestLogin");
		Assert.Equal("网络不佳，选择确认重试。", Text("Panel Dialog(Clone)/Text"));
		Host.Run("net on");
		Click("Panel Dialog(Clone)/Button");
		Wait(0.1f);
		Click("Panel Dialog(Clone)/Button");
		Wait(0.1f);
		Assert.False(Shown("Panel Dialog(Clone)"));
		Assert.True(Shown("Canvas/Panel Main"));

		// A server that is down gives a different error text than a missing network, and the login
		// panel stays.
		StopServer();
		Click("btnSetting");
		Click("btnLogout");
		Click("btnGuestLogin");
		Wait(0.1f);
		Assert.Equal("网络错误。", Text("Panel Dialog(Clone)/Text"));
		Assert.True(Shown("Canvas/Panel Login"));
	}

	[Fact]
	public void StartGameFadesIntoThePlayScene()
	{
		Guest();
		// Half a second on the main panel leaves the fade clear; 0.44 s after Start it is over 0.8
		// opaque and the play scene is not loaded yet, 0.1 s later it is, and the life label shows
		// the single runner as "01".
		Wait(0.5f);
		Image fade = GameObject.Find("_fade").GetComponent<Image>();
		Assert.Equal(0, fade.color.a);
		Click("btnStart");
		Wait(0.44f);
		Assert.True(fade.color.a > 0.8f);
		Assert.DoesNotContain("[scene] [PlayScene]", log);
		Wait(0.1f);
		Assert.Contains("[scene] [PlayScene]", log);
		Assert.Equal("01", Text("mLifeLabel"));
	}

	[Fact]
	public void HeroScreenPicksChangesFigureAndUpgradesThroughTheServer()
	{
		Guest();
		// 500 coins are added through the server with the cached session (reply code 0), and the
		// second Guest boots again so the client reads them back.
		Assert.Equal(0, Send(new RequestAddCoin(PlayerPrefs.GetString("local session"), new RequestParam { value = 500 })));
		Guest();
		Click("btnCharacter");
		Click("CharacterSelect2/btnCharacter2");
		Hero hero = GameDataLoader.Instance.heroData.heroList[1];
		Assert.Equal(hero.nickName, Text("CharacterSelect2/textCharacterName"));
		Assert.Equal(hero.story, Text("CharacterSelect2/textCharacterDes"));
		Click("CharacterSelect2/btnCharacterFigure2");
		Wait(0.1f);
		// Raising the hero from level 1 to 2 costs the first entry of the cost list, so the coin
		// label reads 500 minus that cost.
		int cost = GameDataLoader.Instance.heroUpdatecost.heroCostList[0].cost;
		Click("CharacterSelect2/btnUpgrade");
		Wait(0.1f);
		Assert.Equal("2", Text("CharacterSelect2/textCharacterLevel"));
		Assert.Equal((500 - cost).ToString(), Text("CharacterSelect2/textCoinCount"));
		Click("btnCharacter2Store");
		Assert.True(Shown("panelCoinStore"));
		Click("CharacterSelect2/btnBack");
		Assert.True(Shown("Canvas/Panel Main"));

		// What the server holds comes back with the main data.
		PlayerPrefs.DeleteKey("CharacterLevel2");
		PlayerPrefs.DeleteKey("CharacterFigure2");
		PlayerPrefs.DeleteKey("total coin");
		// Guest reboots with those local keys gone; level 2, figure 2 and the coin balance all
		// come back from the server.
		Guest();
		Assert.Equal(2, PlayerPrefs.GetInt("CharacterLevel2"));
		Assert.Equal(2, PlayerPrefs.GetInt("CharacterFigure2"));
		Assert.Equal(500 - cost, PlayerPrefs.GetInt("total coin"));

		// A figure the server refuses is not kept.
		PlayerPrefs.SetString("local session", "stale");
		Click("btnCharacter");
		Click("CharacterSelect2/btnCharacter2");
		// With the session replaced by "stale", the server refuses figure 3 and the stored figure
		// stays 2.
		Click("CharacterSelect2/btnCharacterFigure3");
		Wait(0.1f);
		Assert.Equal(2, PlayerPrefs.GetInt("CharacterFigure2"));
	}

	[Fact]
	public void FiveHeroScreenUpgradesWithCoinsOpensStagesAndSaves()
	{
		Guest();
		// Hero ids count from 101, so "102" shows the story of heroList[1], and btnCharacter4
		// shows that of heroList[3].
		PlayerPrefs.SetString("CharacterSelected", "102");
		Click("btnCharacter");
		Wait(0.1f);
		Assert.Equal(GameDataLoader.Instance.heroData.heroList[1].story, Text("CharacterSelect/textCharacterDes"));
		Click("CharacterSelect/btnCharacter4");
		Assert.Equal(GameDataLoader.Instance.heroData.heroList[3].story, Text("CharacterSelect/textCharacterDes"));
		// Without coins an upgrade only opens a hint panel and the level stays 1.
		Click("CharacterSelect/btnUpgrade");
		Assert.True(Shown("CharacterSelect/panelHint"));
		Assert.Equal("1", Text("CharacterSelect/textCharacterLevel"));
		Click("CharacterSelect/panelHint/btnSure");
		Assert.False(Shown("CharacterSelect/panelHint"));

		PlayerPrefs.SetInt("total coin", 100000);
		// Nineteen clicks take level 1 to 20; going from level n to n+1 costs heroCostList[n-1],
		// so the spend is the sum of the first 19 entries and the next price shown is entry 19.
		for (int i = 1; i < 20; i++) Click("CharacterSelect/btnUpgrade");
		int spent = GameDataLoader.Instance.heroUpdatecost.heroCostList.Take(19).Sum(c => c.cost);
		Assert.Equal("20", Text("CharacterSelect/textCharacterLevel"));
		Assert.Equal((100000 - spent).ToString(), Text("CharacterSelect/textCoinCount"));
		Assert.Equal(GameDataLoader.Instance.heroUpdatecost.heroCostList[19].cost.ToString(), Text("CharacterSelect/textUpgradeCoinCount"));
		// At level 20 the first stage lock is gone and the second still shows; after clicking
		// stage 3 and then stage 2, the fourth hero's current stage is 2.
		Assert.False(Shown("CharacterSelect/LockStage0"));
		Assert.True(Shown("CharacterSelect/LockStage1"));
		Click("CharacterSelect/btnStage3");
		Click("CharacterSelect/btnStage2");
		Assert.Equal(2, CharacterSelect.Instance.currentStage[3]);

		Click("CharacterSelect/btnBack");
		// Leaving the screen saves the selected hero as "104" together with its level and figure.
		Assert.Equal("104", PlayerPrefs.GetString("CharacterSelected"));
		Assert.Equal(20, PlayerPrefs.GetInt("CharacterLevel4"));
		Assert.Equal(2, PlayerPrefs.GetInt("CharacterFigure4"));
		Click("btnCharacter");
		// The A key on this screen leaves the saved level at 20.
		Host.Run("key A");
		Assert.Equal(20, PlayerPrefs.GetInt("CharacterLevel4"));
		// The two toggles switch between the skill panel and the character panel.
		Click("toggleSkillAndProp");
		Assert.True(Shown("Panel Character/Skill And Prop"));
		Assert.False(Shown("Panel Character/Character"));
		Click("toggleCharacterSelect");
		Assert.True(Shown("Panel Character/Character"));
	}

	[Fact]
	public void SkillsTabShowsTenSkillsAndUpgradesWithCoins()
	{
		Guest();
		Click("btnCharacter");
		Click("toggleSkillAndProp");
		Wait(0.1f);
		// Skill i's description is read from entry i*10 of the list, e.g. skill 3 from entry 30.
		for (int i = 0; i < 10; i++)
			Assert.Equal(GameDataLoader.Instance.skillPowerData.skillPowerList[i * 10].des, Text("txtSkillDes" + i));
		// Without coins the upgrade shows a hint and the skill stays at Lv.0.
		Click("btnSkillUpgrade3");
		Assert.True(Shown("SkillAndProp/panelHint"));
		Assert.Equal("Lv.0", Text("textSkill3"));
		Click("SkillAndProp/panelHint/btnSure");

		// With 1000 coins the upgrade to Lv.1 leaves the coin label at 0, the next price comes
		// from the first skill cost entry, slot 40 shows its image without a lock and slot 41
		// stays locked.
		PlayerPrefs.SetInt("total coin", 1000);
		Click("btnSkillUpgrade3");
		Assert.Equal("Lv.1", Text("textSkill3"));
		Assert.Equal("0", Text("SkillAndProp/textCoinCount"));
		Assert.Equal(GameDataLoader.Instance.skillUpdateCost.skillCostList[0].costCoin.ToString(), Text("textUpgradeCoinCount3"));
		Assert.False(Shown("LockStage40"));
		Assert.True(Shown("imgSkill40"));
		Assert.True(Shown("LockStage41"));
	}

	[Fact]
	public void TheStageScrollsTheMeterCountsAndLevelAndSpeedRiseEvery100m()
	{
		// The first stage piece gets all the rate, so every piece made is stage 0.
		Play(100, 0, 0, 0);
		Transform stages = GameObject.Find("02_Box_Maker").transform;
		Transform first = stages.GetChild(0);
		float x = first.position.x;
		Wait(1);
		// In one second the first piece moves 5 to 5.5 units toward lower x.
		Assert.InRange(x - first.position.x, 5f, 5.5f);
		Assert.Equal(1, Constants.GameLevel);
		// The time scale is 1.0625 at level 1 and 1.125 at level 2, a step of 0.0625; level 2 is
		// reached once the meter passes 100, within 20 s.
		Assert.Equal(1.0625f, Time.timeScale);
		Wait(19);
		Assert.True(int.Parse(Text("Meter_Label")) >= 100);
		Assert.Equal(2, Constants.GameLevel);
		Assert.Equal(1.125f, Time.timeScale);
		// The first piece has been destroyed, so Unity's bool test on it gives false, and the sky
		// texture keeps scrolling.
		Assert.False(first);
		Assert.All(stages.Cast<Transform>(), t => Assert.Equal("stage 0(Clone)", t.name));
		Assert.True(GameObject.Find("01_Sky/sky 2").GetComponent<Renderer>().material.mainTextureOffset.x > 0);
	}

	[Fact]
	public void TheLineJumpsInTurnFloatsDoubleJumpsAndShoots()
	{
		Play(100, 0, 0, 0);
		// The blue crystal adds a follower, so after a second two runners run in a line.
		Spawn(Items.pfbCrystalBlue, Hero());
		Wait(1);
		GameObject hero = Hero(), front = Game_Manager.Instance.GetFirstPlayer(), back = Runners().Single(r => r != front);
		float ground = hero.transform.position.y;

		// Space is held for one frame only: within 0.04 s the front runner rises while the back
		// one has no vertical speed, and 0.1 s later it rises too, so the line jumps in turn.
		Input.Press(KeyCode.Space);
		Engine.Frame();
		Input.Release(KeyCode.Space);
		Wait(0.04f);
		Assert.True(front.GetComponent<Rigidbody>().velocity.y > 0);
		Assert.Equal(0, back.GetComponent<Rigidbody>().velocity.y);
		Wait(0.1f);
		Assert.True(back.GetComponent<Rigidbody>().velocity.y > 0);
		// A tap's peak over 1.5 s is the baseline; holding Space for 0.6 s must reach over half a
		// unit higher.
		float tap = Peak(hero, 1.5f);
		Assert.Equal(PlayerMoveStatus.Run, hero.GetComponent<Player_Move>().status);

		Host.Run("key Space 0.6");
		Assert.True(Peak(hero, 2) > tap + 0.5f);

		// Two presses 0.2 s apart give a double jump, and 0.5 s later three bullets exist.
		Host.Run("key Space");
		Wait(0.2f);
		Host.Run("key Space");
		Wait(0.2f);
		Assert.Equal(PlayerMoveStatus.DoubleJump, hero.GetComponent<Player_Move>().status);
		Wait(0.5f);
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<RecycleBullet>().Length);
		Wait(2);

		// A touch also jumps, lifting the hero over 0.1 above the ground within 0.1 s.
		Host.Run("touch");
		Wait(0.1f);
		Assert.True(hero.transform.position.y > ground + 0.1f);
	}

	/// <summary>
	/// Steps frames for the given seconds and returns the highest y reached; it starts from the
	/// current y, so it never returns less than where the object began.
	/// </summary>
	static float Peak(GameObject runner, float seconds)
	{
		float peak = runner.transform.position.y;
		for (float t = 0; t < seconds; t += Engine.frameStep)
		{
			Engine.Frame();
			peak = Math.Max(peak, runner.transform.position.y);
		}
		return peak;
	}

	[Fact]
	public void CoinsCountWithTheOddsAndCrystalsBecomeFollowersUpToTen()
	{
		Play(100, 0, 0, 0);
		// Coins go in the runner's lane; the first one counts as 1.
		Spawn(Items.pfbCoin, Hero(), true);
		Wait(0.1f);
		Assert.Equal("1", Text("Gold_Label"));

		Spawn(Items.pfbCrystalBlue, Hero());
		Wait(1);
		// The follower from the blue crystal has hero id "101" and its model child, and the odds
		// become x2, so the next coin adds 2: 1 + 2 = 3.
		GameObject follower = Runners().Single(r => r != Hero());
		Assert.Equal("101", follower.GetComponent<Player_Move>().mHeroId);
		Assert.NotNull(follower.transform.Find("follower 101(Clone)"));
		Assert.Equal("x2", Text("labelOdds"));
		Spawn(Items.pfbCoin, Hero(), true);
		Wait(0.1f);
		Assert.Equal("3", Text("Gold_Label"));

		// Nine red crystals bring the line to ten runners and, with the blue one, ten crystals; a
		// nail trap on the last runner takes the line below ten and hides the max marker.
		for (int i = 0; i < 9; i++)
		{
			Spawn(Items.pfbCrystalRed, Hero());
			Wait(1);
		}
		Assert.Equal(10, Runners().Length);
		Assert.Equal("10", Text("mLifeLabel"));
		Assert.True(Shown("imgXiaodiMax"));
		Assert.Equal(10, Game_Manager.Instance.mTotalCrystal);
		Spawn(Items.pfbTrapNail, Runners().Last());
		Wait(0.1f);
		Assert.False(Shown("imgXiaodiMax"));
	}

	[Fact]
	public void AHazardKillsARunnerAFollowerTakesOverAndTheLastLossEndsTheRun()
	{
		Play(100, 0, 0, 0);
		Spawn(Items.pfbCrystalBlue, Hero());
		Wait(1);
		// A bomb in the lane leaves one runner: the life label reads "01" and the hero power
		// button is hidden. The bomb is recycled at once so it cannot hit again.
		GameObject bomb = Spawn(Items.pfbBomb, Hero(), true);
		Wait(0.1f);
		Assert.Single(Runners());
		Assert.Equal("01", Text("mLifeLabel"));
		Assert.False(Shown("btnHeroPower"));
		ObjectPoolMgr.Instance.RecycleObjectImmediately(bomb);

		// Three seconds later the single runner is of hero type and the power button is back.
		Wait(3);
		Assert.Equal(PlayerType.Hero, Runners().Single().GetComponent<Player_Move>().mCharacter);
		Assert.True(Shown("btnHeroPower"));

		// Carried off the stage, the last runner falls onto the trap beneath it.
		Vector3 p = Hero().transform.position;
		Hero().transform.position = new Vector3(p.x, -1, p.z);
		// Within two seconds no runner is left and the result panel shows.
		Wait(2);
		Assert.Empty(Runners());
		Assert.True(Shown("panelResult"));
	}

	[Fact]
	public void HeroPowersShieldMagnetAndNinjasWithACoolDown()
	{
		Play(100, 0, 0, 0);
		// The level-1 power data of hero 101 gives the shield's duration and cool-down.
		HeroPower shield = GameDataLoader.Instance.heroPowerData.heroPowerList.Find(p => p.heroId == "101" && p.heroLevel == 1);
		Host.Run("key L");
		Host.Run("key L");
		Wait(1.3f);
		GameObject hero = Hero();
		// After 1.3 s the shield effect is on; a bomb at the hero leaves it alive, loses its
		// collider and shows a small blast, and the power mask's fill drops below 1.
		Assert.True(hero.transform.Find("fx_hudun").gameObject.activeSelf);
		GameObject bomb = Spawn(Items.pfbBomb, hero);
		Wait(0.1f);
		Assert.True(hero);
		Assert.False(bomb.GetComponent<Collider>().enabled);
		Assert.True(Shown("efxBoomSmall(Clone)"));
		Assert.True(GameObject.Find("maskHeroPower").GetComponent<Image>().fillAmount < 1);
		// Over the three presses of L the skill sound is logged only once.
		Host.Run("key L");
		Assert.Single(log, "[sound] play SkillSFX1 once on AudioManager, volume 1");
		// The shield ends after its duration; after the rest of the cool-down the mask's fill is
		// 0.
		Wait(shield.duration);
		Assert.False(hero.GetComponent<Player_Get>().beUnstoppable);
		Assert.False(hero.transform.Find("fx_hudun").gameObject.activeSelf);
		Wait(shield.coolDown - shield.duration);
		Assert.Equal(0, GameObject.Find("maskHeroPower").GetComponent<Image>().fillAmount);

		// Each Play reboots, so setting CharacterSelected first picks hero 102 for the next run.
		PlayerPrefs.SetString("CharacterSelected", "102");
		Play(100, 0, 0, 0);
		Host.Run("key L");
		Click("btnPause");
		// While paused the time scale is 0; after continuing, the hero's coin collector has radius
		// 5.
		Wait(1.3f);
		Assert.Equal(0f, Time.timeScale);
		Click("btnContinue");
		Wait(0.1f);
		Assert.Equal(5f, Hero().transform.Find("Coin_Collector").GetComponent<SphereCollider>().radius);

		PlayerPrefs.SetString("CharacterSelected", "103");
		Play(100, 0, 0, 0);
		Host.Run("key L");
		Wait(2);
		HeroPower ninjas = GameDataLoader.Instance.heroPowerData.heroPowerList.Find(p => p.heroId == "103" && p.heroLevel == 1);
		// Hero 103's power adds as many runners as the data's number, 1 + number in all; P is then
		// pressed until the line has ten.
		Assert.Equal(1 + (int)ninjas.number, Runners().Length);
		while (Runners().Length < 10) Host.Run("key P");
		// With the line already at ten, using the power after its cool-down still leaves ten
		// runners.
		Wait(ninjas.coolDown);
		Host.Run("key L");
		Wait(2);
		Assert.Equal(10, Runners().Length);
	}

	[Fact]
	public void PauseContinueReplayAndMainMenu()
	{
		const string music = "[sound] play GameBGM on AudioManager";
		Play(100, 0, 0, 0);
		// The game music starts after the play scene's load is logged.
		Assert.True(log.IndexOf(music) > log.IndexOf("[scene] [PlayScene]"));
		Click("btnPause");
		Assert.Contains("[sound] pause GameBGM on AudioManager", log);
		// While paused the meter stays the same for a second; after continuing it moves on.
		string meter = Text("Meter_Label");
		Wait(1);
		Assert.True(Shown("panelPause"));
		Assert.Equal(meter, Text("Meter_Label"));
		Click("btnContinue");
		Assert.Contains("[sound] resume GameBGM on AudioManager", log);
		Wait(1);
		Assert.False(Shown("panelPause"));
		Assert.NotEqual(meter, Text("Meter_Label"));

		Click("btnPause");
		// Replay loads the play scene and starts the music a second time, and the time scale
		// returns to level 1's 1.0625.
		Click("btnReplay");
		Wait(0.6f);
		Assert.Equal(2, log.Count(l => l == "[scene] [PlayScene]"));
		Assert.Equal(2, log.Count(l => l == music));
		Assert.Equal(1.0625f, Time.timeScale);

		Click("btnPause");
		// Going to the main menu sets the time scale to 1, and starting again plays the music a
		// third time.
		Click("btnMain");
		Wait(0.1f);
		Assert.True(Shown("Canvas/Panel Main"));
		Assert.Equal(1f, Time.timeScale);
		Click("btnStart");
		Wait(0.6f);
		Assert.Equal(3, log.Count(l => l == music));
	}

	[Fact]
	public void ResultsShowTheRunAndTheServerKeepsItsCoinsAndBest()
	{
		Play(100, 0, 0, 0);
		Spawn(Items.pfbCrystalBlue, Hero());
		Wait(1);
		Spawn(Items.pfbCoin, Hero(), true);
		Wait(2);
		// A nail trap on every runner ends the run; the meter is read 0.1 s later.
		foreach (GameObject runner in Runners()) Spawn(Items.pfbTrapNail, runner);
		Wait(0.1f);
		string meter = Text("Meter_Label");
		Wait(1.1f);
		// 1.1 s later the result labels show the run's coins, extra coins (over 0), one crystal,
		// and the meter both as result and history, this being the first run; the high-score image
		// follows 1.6 s later.
		Game_Manager game = Game_Manager.Instance;
		Assert.True(game.mExtraCoin > 0);
		Assert.Equal(game.mGetCoin.ToString(), Text("labelResultCoin"));
		Assert.Equal(game.mExtraCoin.ToString(), Text("labelResultExtraCoin"));
		Assert.Equal("1", Text("labelResultCrystal"));
		Assert.Equal(meter, Text("labelResultMeter"));
		Assert.Equal(meter, Text("lableResultHistory"));
		Wait(1.6f);
		Assert.True(Shown("imgHighScore"));

		// Back on the main panel the best score is that meter and the stored coin total equals the
		// game's.
		Click("btnMain2");
		Wait(0.1f);
		Assert.Equal(meter, Text("txtScore"));
		Assert.Equal(game.mTotalCoin, PlayerPrefs.GetInt("total coin"));
	}

	[Fact]
	public void IntroAndCampMusicSwitchAndEffectsPlayByName()
	{
		Guest();
		// Intro music plays on the main panel, camp music replaces it on the character screen with
		// the button sound, and going back plays the intro music a second time.
		Assert.Contains("[sound] play IntroBGM on Intro", log);
		Click("btnCharacter");
		Wait(0.1f);
		Assert.Contains("[sound] stop IntroBGM on Intro", log);
		Assert.Contains("[sound] play CampBGM on Camp", log);
		Assert.Contains("[sound] play ButtonSFX once on AudioManager, volume 1", log);
		Click("CharacterSelect2/btnBack");
		Wait(0.1f);
		Assert.Contains("[sound] stop CampBGM on Camp", log);
		Assert.Equal(2, log.Count(l => l == "[sound] play IntroBGM on Intro"));
	}

	[Fact]
	public void TheCameraFollowsTheLineWithinItsBoundsInDepthMode()
	{
		Play(100, 0, 0, 0);
		Camera camera = Camera.main;
		// The main camera renders in depth mode and follows the hero once it is set as target.
		Assert.Equal(DepthTextureMode.Depth, camera.depthTextureMode);
		ConstrainedCamera follow = camera.GetComponent<ConstrainedCamera>();
		follow.target = Hero().transform;
		Wait(1);
		// While running, its height is between its lower bound and 3.2; while Space is held, its
		// peak is between 4.5 and its upper bound.
		float low = camera.transform.position.y;
		Input.Press(KeyCode.Space);
		Assert.InRange(Peak(camera.gameObject, 1), 4.5f, follow.max.y);
		Input.Release(KeyCode.Space);
		Assert.InRange(low, follow.min.y, 3.2f);
	}

	[Fact]
	public void ChangingOneStageRateSpreadsTheChangeOverTheOthers()
	{
		// Play with no rates keeps the scene's own rates; Host.Rate sets one piece and returns all
		// four.
		Play();
		// Setting piece 0 to 55 spreads the other 45 evenly: 15 each.
		Assert.Equal("55, 15, 15, 15", Host.Rate("0", "55"));
		// Setting piece 2 from 15 to 3 frees 12, which goes 4 to each other piece: 59, 19 and 19,
		// still 100 in all.
		Assert.Equal("59, 19, 3, 19", Host.Rate("2", "3"));
		// Only pieces 0 to 3 exist, so index 4 gives a message.
		Assert.Equal("no stage piece 4", Host.Rate("4", "1"));
	}
}
