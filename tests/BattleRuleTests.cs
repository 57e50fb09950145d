using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

public class BattleRuleTests
{
	/// <summary>
	/// Boots to the home menu, lets the caller change the save or the data, and starts a same-rank battle.
	/// </summary>
	static GameRun battleWith(Action<EventExcute> setup)
	{
		GameRun run = TabMenuTests.toHome(new GameRun().boot());
		setup(run.engine.ee);
		BattleTests.startSameRank(run);
		return run;
	}

	/// <summary>
	/// Equips the items in the save as the equip screen stores them; the player has learned 回し蹴り,
	/// so that no inspiration turns a punch into it.
	/// </summary>
	static void equip(EventExcute ee, string items)
	{
		CharaData chara = ee.createCharaData();
		chara.ITEM_LIST_STRING = items;
		chara.GET_SKILL_LIST_STRING = "100:101:102:103";
		ee.setCharaData(chara);
	}

	/// <summary>
	/// Taps the skill icon at x until a new action of the player's starts, then runs frames until its result is drawn.
	/// </summary>
	static BattleActionData act(GameRun run, BattleManager b, float x)
	{
		BattleActionData action = null;
		for (int i = 0; i < 1200 && action == null; i++) {
			if (b.actionData == null) {
				run.tap(x, 300);
			} else if (b.actionData.user == 0 && !b.actionData.isDraw) {
				action = b.actionData;
			} else {
				run.wait(1);
			}
		}
		for (int i = 0; i < 600 && !action.isDraw; i++) {
			run.wait(1);
		}
		Assert.True(action.isDraw);
		return action;
	}

	/// <summary>
	/// The correction a fighter has from its SP alone.
	/// </summary>
	static BattleCorrectionData bySP(BattleCharaData bcd)
	{
		BattleCorrectionData cor = new BattleCorrectionData();
		cor.updateCorrection(bcd.charaData.SP);
		return cor;
	}

	[Fact]
	public void AStatItemAndTheOpeningAbilityEquippedInTheSaveActInBattle()
	{
		int atk = 0;
		GameRun run = battleWith(ee => {
			atk = ee.createCharaData().ATK;
			equip(ee, "1:1001:-1:-1");
		});
		BattleManager b = BattleTests.battle(run);
		BattleCharaData player = b.bcdList[0];
		Assert.Equal(atk + 3, player.charaData.ATK);
		// 先手必勝: for the first 5 s the attacks hit harder, surer and more often critically.
		BattleCorrectionData sp = bySP(player);
		Assert.Equal((sp.IRYOKU + 15, sp.HIT + 20, sp.CRITICAL + 10), (player.corData.IRYOKU, player.corData.HIT, player.corData.CRITICAL));
		Assert.Equal(1, player.getUseItemByID(BattleConst.ITEM_SENTE_HISSYOU));
		typeof(BattleManager).GetField("battleTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(b, 301f);
		b.updateStatus();
		b.updateCorrection();
		sp = bySP(player);
		Assert.Equal((sp.IRYOKU, sp.HIT, sp.CRITICAL), (player.corData.IRYOKU, player.corData.HIT, player.corData.CRITICAL));
		Assert.Equal(0, player.getUseItemByID(BattleConst.ITEM_SENTE_HISSYOU));
	}

	[Fact]
	public void NormalizeOnEitherSideSwitchesOffEveryOtherAbilityButNotInTheLastBattle()
	{
		BattleManager mine = BattleTests.battle(battleWith(ee => equip(ee, "1026:1001:-1:-1")));
		BattleCharaData player = mine.bcdList[0];
		Assert.True(player.isItemByID(BattleConst.ITEM_NORMALIZE));
		Assert.False(player.isItemByID(BattleConst.ITEM_SENTE_HISSYOU));
		Assert.Equal(bySP(player).HIT, player.corData.HIT);
		Assert.Equal(1, player.getUseItemByID(BattleConst.ITEM_NORMALIZE));

		// The enemy's card is picked from the list as it loads, so its item is set as its battle starts.
		BattleManager theirs = BattleTests.battle(battleWith(ee => equip(ee, "1001:-1:-1:-1")));
		player = theirs.bcdList[0];
		theirs.bcdList[1].charaData.ITEM_LIST = new List<int> { BattleConst.ITEM_NORMALIZE, -1, -1, -1 };
		foreach (BattleCharaData bcd in theirs.bcdList) {
			bcd.execInitItem();
		}
		theirs.updateStatus();
		theirs.updateCorrection();
		Assert.False(player.isItemByID(BattleConst.ITEM_SENTE_HISSYOU));
		Assert.Equal(bySP(player).HIT, player.corData.HIT);

		BattleManager last = BattleTests.battle(battleWith(ee => {
			equip(ee, "1026:1001:-1:-1");
			ee.dao.setEventStatusById(3, 1);
		}));
		player = last.bcdList[0];
		Assert.True(last.isLastBattle);
		Assert.True(player.isItemByID(BattleConst.ITEM_SENTE_HISSYOU));
		Assert.Equal(bySP(player).HIT + 20, player.corData.HIT);
	}

	[Fact]
	public void AfterEachActionARepeatedSkillGainsOrLosesCorrectionByTheItemsHeld()
	{
		GameRun run = battleWith(ee => equip(ee, "1015:1007:1008:-1"));
		BattleManager b = BattleTests.battle(run);
		BattleCharaData player = b.bcdList[0], enemy = b.bcdList[1];
		Assert.Null(player.getSkillCorDataById(100));
		// The enemy is stunned so that it cannot act before its turn below.
		enemy.addStatusEffect(BattleConst.STATUS_STUN);
		act(run, b, 90);
		// 極意 on the user: a skill used once hits, crits, strikes and takes SP 2% better.
		BattleCorrectionData cor = player.getSkillCorDataById(100);
		Assert.Equal((1, 1, 2, 2), (cor.HIT, cor.CRITICAL, cor.IRYOKU, cor.SP_DOWN_ATK));
		Assert.Equal(1, player.getUseItemByID(BattleConst.ITEM_POLISY));
		act(run, b, 90);
		Assert.Equal((3, 3, 4, 4), (cor.HIT, cor.CRITICAL, cor.IRYOKU, cor.SP_DOWN_ATK));

		// 見切り and 適応 on the target: the enemy's punch, once landed, hits 8% and strikes 20% less.
		// Its roll is made a hit, as the tutorial does, since even a sure hit misses 5% of the time.
		enemy.charaData.SKILL_LIST = new List<int> { 100, -1, -1, -1 };
		enemy.statusList[BattleConst.STATUS_STUN] = 0;
		enemy.charaData.SP = 99;
		BattleActionData action = null;
		for (int i = 0; i < 600 && !(action != null && action.isDraw); i++) {
			run.wait(1);
			if (b.actionData != null && b.actionData.user == 1) action = b.actionData;
			if (action != null && action.isCalc && !action.isDraw) action.hit = true;
		}
		Assert.Equal(100, action.sd.ID);
		cor = enemy.getSkillCorDataById(100);
		Assert.Equal((-8, -20), (cor.HIT, cor.IRYOKU));
		Assert.Equal(1, player.getUseItemByID(BattleConst.ITEM_MIKIRI));
		Assert.Equal(1, player.getUseItemByID(BattleConst.ITEM_TEKIOU));
	}

	[Fact]
	public void TheEnemyGuardsAndSeesThroughFeintsByItsRankTables()
	{
		GameRun run = battleWith(ee => equip(ee, "-1:-1:-1:-1"));
		BattleManager b = BattleTests.battle(run);
		BattleCharaData enemy = b.bcdList[1];
		BattleAI.AIParam ai = enemy.battleAI.aiparam;
		// Rank E with no analysis: guard odds 10, 25, 40, 55, 70 by wind-up, scaled by 0.2; feint insight 35.
		Assert.Equal(0, enemy.charaData.Rank);
		Assert.Equal(new List<int> { 2, 5, 8, 11, 14 }, ai.bougyoList);
		Assert.Equal(new List<int> { 35, 35, 35, 35, 35 }, ai.feintList);
		Assert.Equal(new List<int> { 20, 30, 40, 50, 60 }, BattleAI.AIParam.create(3, new List<int>(), false).bougyoList);
		Assert.Equal(new List<int> { 70, 70, 70, 70, 70 }, BattleAI.AIParam.create(4, new List<int>(), false).feintList);

		b.bcdList[0].charaData.MAX_SP = 999;
		b.bcdList[0].charaData.SP = 999;
		enemy.charaData.HP = enemy.charaData.MAX_HP = 99999;
		ai.bougyoList = new List<int> { 100, 100, 100, 100, 100 };
		Assert.True(act(run, b, 90).isDefense);
		// A guard-broken enemy cannot guard.
		enemy.addStatusEffect(BattleConst.STATUS_GUARD_BREAK);
		Assert.False(act(run, b, 90).isDefense);
		enemy.statusList[BattleConst.STATUS_GUARD_BREAK] = 0;
		ai.bougyoList = new List<int> { 0, 0, 0, 0, 0 };
		Assert.False(act(run, b, 90).isDefense);

		// A feint the enemy sees through finds no guard and misses; one it falls for breaks the guard.
		ai.feintList = new List<int> { 100, 100, 100, 100, 100 };
		BattleActionData feint = act(run, b, 390);
		Assert.Equal(102, feint.sd.ID);
		Assert.False(feint.isDefense || feint.isFeint);
		// The game keeps a 1% chance to see through, so the feint is tried up to three times.
		ai.feintList = new List<int> { 0, 0, 0, 0, 0 };
		feint = act(run, b, 390);
		for (int i = 0; i < 2 && !feint.isFeint; i++) {
			feint = act(run, b, 390);
		}
		Assert.True(feint.isDefense && feint.isFeint);
	}

	[Fact]
	public void TheEnemyPicksSkillsByTheirHitChanceMoreOftenWithMoreSPAndOnlyItsLastSkillWhenLocked()
	{
		GameRun run = battleWith(ee => equip(ee, "-1:-1:-1:-1"));
		BattleManager b = BattleTests.battle(run);
		BattleCharaData player = b.bcdList[0], enemy = b.bcdList[1];
		BattleAI ai = enemy.battleAI;
		enemy.charaData.SKILL_LIST = new List<int> { 100, 101, 102, -1 };
		// Sure hits weigh 4 each; against a dodger (hit chance 1%) a strike weighs 1 and the feint still 4.
		player.charaData.KAIHI = -999;
		Assert.Equal(new List<int> { 100, 100, 100, 100, 101, 101, 101, 101, 102, 102, 102, 102 }, ai.aiparam.updateSkillHit(b));
		player.charaData.KAIHI = 999;
		Assert.Equal(new List<int> { 100, 101, 102, 102, 102, 102 }, ai.aiparam.updateSkillHit(b));

		// At 99 SP the enemy acts on every frame, at 30 or less about once in 1000.
		Dictionary<int, int> picks = new Dictionary<int, int> { { 100, 0 }, { 101, 0 }, { 102, 0 } };
		enemy.charaData.SP = 99;
		for (int i = 0; i < 600; i++) {
			ai.update();
			Assert.True(ai.isSkill());
			picks[ai.getSkillID()]++;
		}
		Assert.InRange(picks[102], 330, 470);
		Assert.InRange(picks[100], 50, 150);
		enemy.charaData.SP = 30;
		int acts = 0;
		for (int i = 0; i < 600; i++) {
			ai.update();
			acts += ai.isSkill() ? 1 : 0;
		}
		Assert.InRange(acts, 0, 5);

		// Under a skill lock it repeats the skill it used last.
		enemy.charaData.SP = 99;
		BattleActionData last = null;
		for (int i = 0; i < 600 && !(last != null && b.actionData == null); i++) {
			run.wait(1);
			if (b.actionData != null && b.actionData.user == 1) last = b.actionData;
		}
		enemy.addStatusEffect(BattleConst.STATUS_SKILL_LOCK);
		enemy.charaData.SP = 99;
		for (int i = 0; i < 100; i++) {
			ai.update();
			Assert.Equal(last.sd.ID, ai.getSkillID());
		}
	}
}
