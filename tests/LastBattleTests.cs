using System.Linq;
using System.Threading;
using Xunit;

public class LastBattleTests
{
	/// <summary>
	/// Uploads a boss battle record as the result screen does (MBUtil's record, the MB system's upsert).
	/// </summary>
	static void uploadBossBattle(EventExcute ee, int recordTypeId, int damege)
	{
		BossBattleData data = BossBattleData.create();
		data.RecordTypeId = recordTypeId;
		data.Damege = damege;
		ee.mbSystem.upsert(MBUtil.toMBBossBattleData(data));
	}

	/// <summary>
	/// Puts an entry the home menu never lists into it and taps it: the menu's own handler runs
	/// the entry's mode.
	/// </summary>
	internal static void tapUnlisted(GameRun run, string title)
	{
		SelectMessage menu = run.engine.ee.tabLayer.mainLayer.selectMessages[0];
		menu.delete();
		menu.init(new string[] { title });
		run.wait(1);
		run.tapText(title);
	}

	/// <summary>
	/// A strong player's home; on the server the rank 100 boss (999 HP) and the given battle
	/// records; the last battle started against the boss.
	/// </summary>
	static GameRun lastBattle(System.Action<EventExcute> records)
	{
		GameRun run = StoryTests.home(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		CharaData strong = ee.createCharaData();
		strong.ATK = strong.DEF = strong.HIT = 99;
		strong.MAX_HP = strong.HP = 999;
		ee.setCharaData(strong);
		CharaData boss = ee.createCharaData();
		boss.Name = "Boss";
		boss.Rank = 100;
		boss.MAX_HP = 999;
		boss.FilePath_Chara = "chara_016";
		NCMB.NCMBObject bossData = MBUtil.toMBCharaData(boss, null);
		bossData.Add("UserId", "other");
		bossData.Add("Ver", ComConst.NOW_VERSION);
		ee.mbSystem.upsert(bossData);
		records(ee);
		tapUnlisted(run, "ラストバトル");
		run.waitFor("USER: other", 1000);
		run.tapText("Boss");
		run.waitFor("OK");
		run.tapText("OK");
		run.waitFor("GUARD");
		return run;
	}

	[Fact]
	public void TheLastBattleFightsTheBossAtItsHPLessTheRecordedDamageAndUploadsTheBattle()
	{
		// A battle, the sum of the battles so far, and one battle since: the boss has lost the sum
		// and the battle since (300 + 200 of 999 HP).
		GameRun run = lastBattle(ee => {
			uploadBossBattle(ee, 0, 100);
			// The sum's date is kept to the millisecond: the battle before it is a millisecond older.
			Thread.Sleep(2);
			uploadBossBattle(ee, 1, 300);
			uploadBossBattle(ee, 0, 200);
		});
		BattleManager battle = BattleTests.battle(run);
		Assert.Equal(999 - 500, battle.bcdList[1].charaData.HP);
		Assert.Equal(BattleConst.BATTLE_MAX_SEC_LAST * 60, battle.getBattleMaxTime());
		Assert.Equal("勝利！", BattleTests.fight(run));
		run.tap(320, 480);
		run.closeResult("WIN！");
		// The result screen uploaded the battle: the boss's 499 HP left as its damage.
		NCMB.NCMBQuery<NCMB.NCMBObject> query = new NCMB.NCMBQuery<NCMB.NCMBObject>("BossBattleData");
		query.WhereEqualTo("RecordTypeId", 0);
		query.FindAsync((records, error) => Assert.Equal(new long[] { 100, 200, 499 }, records.Select(record => (long)record["Damege"])));
	}

	[Fact]
	public void WithNoSumOnTheServerTheBossHasLostEveryBattleSoFar()
	{
		GameRun run = lastBattle(ee => {
			uploadBossBattle(ee, 0, 100);
			uploadBossBattle(ee, 0, 200);
		});
		Assert.Equal(999 - 300, BattleTests.battle(run).bcdList[1].charaData.HP);
	}
}
