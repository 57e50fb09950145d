using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Opens the same-rank list from the home menu and starts a battle with the first card.
	/// </summary>
	internal static void startSameRank(GameRun run)
	{
		run.tap(200, 818);
		startFirstCard(run, "Lv昇順");
	}

	/// <summary>
	/// Waits for the opponent list (the text), then starts a battle with its first card.
	/// </summary>
	static void startFirstCard(GameRun run, string list)
	{
		run.waitFor(list);
		run.wait(30);
		run.tap(320, 776);
		run.waitFor("OK");
		run.tap(210, 890);
		run.waitFor("GUARD");
	}

	internal static BattleManager battle(GameRun run)
	{
		return (BattleManager)typeof(BattleLayer).GetField("battle_mger", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run.engine.ee.battleLayer);
	}

	/// <summary>
	/// Taps the first two skill icons until the battle ends; returns the shown message.
	/// </summary>
	internal static string fight(GameRun run)
	{
		// The end message shows only for a short while, so it is looked for on every frame.
		for (int i = 0; i < 12000; i++) {
			if (run.shows("勝利！")) return "勝利！";
			if (run.shows("敗北...")) return "敗北...";
			if (i % 30 == 0) {
				run.tap(i % 60 == 0 ? 90 : 240, 300);
			} else {
				run.wait(1);
			}
		}
		return string.Join("\n", run.screen());
	}


	[Fact]
	public void ASameRankBattleFromTheHomeMenuRunsToAWinAndItsRewardIsSaved()
	{
		GameRun run = TabMenuTests.toHome(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		CharaData strong = ee.createCharaData();
		strong.ATK = 99;
		ee.setCharaData(strong);
		startSameRank(run);
		Assert.Equal("勝利！", fight(run));
		run.tap(320, 480);
		run.closeResult("WIN！");
		run.waitFor("残り 98日");
		GameDataAccess saved = GameDataAccess.create(SaveData.load(ee.saveData.ID));
		Assert.InRange(saved.getGold(), 1, 999);
		Assert.Equal(20, saved.createCharaData().RankPoint);
		Assert.Equal(98, saved.getDate());
		Assert.False(saved.isBattleResultActive());
	}

	/// <summary>
	/// The battle's end saves while its event is still set; a game quit there loads to the home
	/// screen, which shows the kept result and applies it.
	/// </summary>
	[Fact]
	public void ASaveMadeAtABattlesEndLoadsToTheHomeScreenWithItsResult()
	{
		GameRun run = TabMenuTests.toHome(new GameRun().boot());
		CharaData strong = run.engine.ee.createCharaData();
		strong.ATK = 99;
		run.engine.ee.setCharaData(strong);
		startSameRank(run);
		Assert.Equal("勝利！", fight(run));
		TitleTests.tapSlot(TitleTests.restart(run), 0);
		run.tap(182, 890);
		run.closeResult("WIN！");
		run.waitFor("今日の行動");
		Assert.Equal(20, run.engine.ee.createCharaData().RankPoint);
	}

	[Fact]
	public void ATapOnASkillIconMakesThePlayerAct()
	{
		GameRun run = TabMenuTests.toHome(new GameRun().boot());
		startSameRank(run);
		BattleManager b = battle(run);
		for (int i = 0; i < 120; i++) {
			run.wait(1);
			Assert.False(b.actionData != null && b.actionData.user == 0);
		}
		// A tap while the enemy acts is not taken, so the tap comes once no action runs.
		for (int i = 0; i < 600 && b.actionData != null; i++) {
			run.wait(1);
		}
		run.tap(90, 300);
		for (int i = 0; i < 60 && !(b.actionData != null && b.actionData.user == 0); i++) {
			run.wait(1);
		}
		Assert.Equal(0, b.actionData.user);
	}

	[Fact]
	public void DownloadedOpponentsAppearInTheListAfterAnUploadFromAnotherSave()
	{
		// Save A: rank D, ten days in, wins a battle; its result screen uploads the character.
		GameRun a = TabMenuTests.toHome(new GameRun().boot());
		EventExcute ee = a.engine.ee;
		CharaData chara = ee.createCharaData();
		chara.Rank = 1;
		chara.ATK = chara.DEF = chara.HIT = 99;
		chara.MAX_HP = 999;
		ee.setCharaData(chara);
		ee.dao.setDate(90);
		startSameRank(a);
		Assert.Equal("勝利！", fight(a));
		a.tap(320, 480);
		a.closeResult("WIN！");
		a.waitFor("残り 89日");
		string uploaded = ee.dao.getMBCharaId();
		Assert.NotEqual(string.Empty, uploaded);

		// Save B (another player, same server): rank D, has fought five of the six local rank-D opponents lately.
		GameRun b = new GameRun();
		Environment.SetEnvironmentVariable("GAME_NCMB_STORE", System.IO.Path.Combine(a.folder, "ncmb.json"));
		TabMenuTests.toHome(b.boot());
		EventExcute eb = b.engine.ee;
		CharaData mine = eb.createCharaData();
		mine.Rank = 1;
		eb.setCharaData(mine);
		eb.dao.setBattleOpponent("L=11:L=12:L=13:L=14:L=15");
		b.tap(200, 818);
		b.waitFor("Lv昇順");
		b.wait(30);
		Assert.True(b.shows("USER: " + ee.sdao.getMBUserId()), string.Join("\n", b.screen()));
		Assert.Contains(eb.userData.CharaDataList, cd => cd.MBObjectId == uploaded && cd.ID >= 100000);
	}

	/// <summary>
	/// A same-rank battle just started, for the rules that act on its fighters.
	/// </summary>
	static BattleManager battleRunning()
	{
		GameRun run = TabMenuTests.toHome(new GameRun().boot());
		startSameRank(run);
		return battle(run);
	}

	[Fact]
	public void HitCriticalAndDamageRules()
	{
		Assert.Equal(78, BattleCalcUtil.getHit(20, 20, 0, 0, 90, 0));
		Assert.Equal(9, BattleCalcUtil.getCritical(15, 0, 0, 0, 0, 0));
		Assert.Equal(10, BattleCalcUtil.getHPDamege(0, 99, false, 0, 1, 1, 1, 1, 50));
		Assert.True(BattleCalcUtil.getHPDamege(60, 20, true, 30, 1, 1, 1, 1, 50) > BattleCalcUtil.getHPDamege(60, 20, false, 30, 1, 1, 1, 1, 50));
		Assert.Equal(45, BattleCalcUtil.getGuardNodamege(70));

		BattleManager b = battleRunning();
		SkillData punch = b.userData.getSkillDataById(b.bcdList[0].charaData.SKILL_LIST[0]);
		CharaData player = b.bcdList[0].charaData;
		int hits = 0;
		player.HIT = -999;
		for (int i = 0; i < 400; i++) {
			BattleActionData act = BattleActionData.create(b.bcdList, 0, punch);
			act.calcDamege();
			hits += act.hit ? 1 : 0;
		}
		Assert.InRange(hits, 1, 60);
		// Hit at the 95% cap, never critical, attack beyond the table: damage varies only by the +0..5 roll.
		player.HIT = 999;
		player.CRITICAL = -999;
		player.ATK = 9999;
		List<int> damage = new List<int>();
		for (int i = 0; i < 400; i++) {
			BattleActionData act = BattleActionData.create(b.bcdList, 0, punch);
			act.calcDamege();
			Assert.False(act.cri);
			if (act.hit) damage.Add(act.damege);
		}
		Assert.InRange(damage.Count, 340, 399);
		Assert.Equal(5, damage.Max() - damage.Min());
	}

	[Fact]
	public void AStatusChangesTheStatsUntilItsTimeRunsOut()
	{
		BattleManager b = battleRunning();
		BattleCharaData enemy = b.bcdList[1];
		int atk = enemy.constCharaData.ATK;
		enemy.addStatusEffect(BattleConst.STATUS_ATK_DOWN);
		Assert.InRange(enemy.statusList[BattleConst.STATUS_ATK_DOWN], 720, 1079);
		enemy.updateStatus(1, 1);
		Assert.Equal(atk - (int)(atk * 0.3f), enemy.charaData.ATK);
		enemy.updateStatus(2, 540);
		enemy.updateStatus(1, 1);
		Assert.Equal(atk, enemy.charaData.ATK);
	}

	[Fact]
	public void TimeUpGoesToTheHigherHPRatioAndATieToTheEnemy()
	{
		BattleManager b = battleRunning();
		typeof(BattleManager).GetField("battleTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(b, b.getBattleMaxTime());
		CharaData player = b.bcdList[0].charaData, enemy = b.bcdList[1].charaData;
		player.HP = player.MAX_HP / 2 + 1;
		enemy.HP = enemy.MAX_HP / 2;
		Assert.True(b.updateCheckTime());
		Assert.Equal(1, b.battleResult);
		player.HP = player.MAX_HP;
		enemy.HP = enemy.MAX_HP;
		b.updateCheckTime();
		Assert.Equal(-1, b.battleResult);
	}

	[Fact]
	public void GoldFollowsTheEnemyRankAndIsHalvedOnALossAndRankPointsPromoteOnlyInAPromotionWin()
	{
		BattleManager b = battleRunning();
		BattleResult result = BattleResult.create(b);
		CharaData player = b.bcdList[0].charaData, enemy = b.bcdList[1].charaData;
		enemy.Rank = 5;
		for (int i = 0; i < 50; i++) {
			Assert.InRange(result.getGold(player, enemy, true), 72, 88);
			Assert.InRange(result.getGold(player, enemy, false), 36, 44);
		}

		CharaData chara = new CharaData { Rank = 1, RankPoint = 110 };
		chara.updateRank(false);
		Assert.Equal((1, 100), (chara.Rank, chara.RankPoint));
		chara.updateRank(true);
		Assert.Equal((2, 12), (chara.Rank, chara.RankPoint));
		chara.RankPoint = -5;
		chara.updateRank(false);
		Assert.Equal((2, 0), (chara.Rank, chara.RankPoint));
	}

	/// <summary>
	/// Fights until the win message shows (it shows only for a short while, so it is looked for on
	/// every frame): taps the tutorial's talk away, holds GUARD in its guard steps, waits in the
	/// step that asks to do nothing, and taps the first skill otherwise.
	/// </summary>
	static void fightTutorial(GameRun run, BattleTutorial tutorial)
	{
		for (int i = 0; i < 12000 && !run.shows("勝利！"); i++) {
			if (tutorial.isActive) {
				run.tap(320, 480);
			} else if (tutorial.phase == 3 || tutorial.phase == 5) {
				run.hold(330, 80, 2);
			} else if (tutorial.phase != 6 && i % 30 == 0) {
				run.tap(90, 300);
			}
			run.wait(1);
		}
		Assert.True(run.shows("勝利！"), string.Join("\n", run.screen()));
	}

	[Fact]
	public void TheTutorialBattleIsGuidedStepByStepToAWinAndMarkedDone()
	{
		GameRun run = StoryTests.home(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		ee.dao.setSkipTutorial(false);
		StoryTests.reopenHome(run);
		run.tapUntil("スキップしない");
		run.tapText("スキップしない");
		run.tapUntil("まずはこちらをタップして");
		run.tap(320, 480);
		run.wait(10);
		run.tapText("チュートリアル");
		startFirstCard(run, "教官");
		BattleTutorial tutorial = battle(run).battleTutorial;
		fightTutorial(run, tutorial);
		Assert.Equal(9, tutorial.phase);
		run.tap(320, 480);
		run.waitFor("チュートリアル完了");
		run.closeResult("WIN！");
		run.waitFor("同ランク対戦");
		Assert.Equal(1, GameDataAccess.create(SaveData.load(ee.saveData.ID)).getEventStatusById(4));
	}

	[Fact]
	public void APromotionBattleWonRaisesTheRankAndSavesIt()
	{
		GameRun run = StoryTests.home(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		CharaData chara = ee.createCharaData();
		chara.RankPoint = 100;
		chara.ATK = chara.HIT = 99;
		ee.setCharaData(chara);
		StoryTests.reopenHome(run);
		run.waitFor("Dランク昇格戦");
		run.tapText("Dランク昇格戦");
		startFirstCard(run, "Lv昇順");
		Assert.Equal("勝利！", fight(run));
		run.tap(320, 480);
		run.closeResult("WIN！");
		run.waitFor("同ランク対戦");
		CharaData saved = GameDataAccess.create(SaveData.load(ee.saveData.ID)).createCharaData();
		Assert.Equal(1, saved.Rank);
		Assert.InRange(saved.RankPoint, 0, 99);
	}
}
