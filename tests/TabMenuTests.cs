/*
 * These tests cover the home screen's tab bar and the menus behind its tabs. toHome walks a new
 * game through to the home screen with the tutorial skipped. A test then changes state through
 * EventExcute's dao, sdao or setChara, and calls reopenHome to rebuild tab 0 from that state
 * before checking texts. savedChara reads the character from disk, while ee.createCharaData gives
 * the live one, so tests can tell what is only changed from what is saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TabMenuTests
{
	const float TAB_Y = 48;
	/// <summary>
	/// The x of each tab in the bar at TAB_Y, from left to right.
	/// </summary>
	const float MAIN = 64, STATUS = 192, EQUIP = 320, PARAM = 448, OPTION = 576;

	/// <summary>
	/// Title, a new game in slot 1 (first character, name Taro), its intro and the region map to
	/// the town, then the home tutorial skipped: the home screen with its tabs free.
	/// </summary>
	public static GameRun toHome(GameRun run)
	{
		StartTests.toTitle(run);
		run.tap(320, 330);
		run.waitFor("NO DATA");
		run.tap(320, 800);
		run.waitFor("新規");
		run.tap(230, 880);
		run.waitFor("ページ切替");
		run.tap(230, 880);
		run.waitFor("名前を入力");
		Host.Type("Taro");
		run.waitFor("開始");
		run.tap(230, 880);
		run.waitFor("ここが闘技場の街か…。");
		// The intro runs until the tutorial's skip offer shows; the tap at 480,349 takes it, and
		// the next tap confirms it.
		MapTests.throughIntro(run, "スキップする");
		run.tap(480, 349);
		run.waitFor("チュートリアルをスキップします。");
		run.tap(320, 480);
		run.waitFor("同ランク対戦");
		return run;
	}

	/// <summary>
	/// The home screen built again from the save as it now stands (tab 0 is rebuilt on every visit).
	/// </summary>
	static void reopenHome(GameRun run)
	{
		run.tap(STATUS, TAB_Y);
		run.waitFor("ステータス");
		run.tap(MAIN, TAB_Y);
		run.waitFor("今日の行動を選んでください。");
	}

	static CharaData savedChara()
	{
		// Reads save 0 from disk, not the in-memory character.
		return GameDataAccess.create(SaveData.load(0)).createCharaData();
	}

	static void setChara(GameRun run, System.Action<CharaData> change)
	{
		EventExcute ee = run.engine.ee;
		CharaData cd = ee.createCharaData();
		// The change takes effect through the setCharaData call that follows.
		change(cd);
		ee.setCharaData(cd);
	}

	[Fact]
	public void EachTabOpensFromTheHomeScreen()
	{
		GameRun run = toHome(new GameRun().boot());
		Assert.True(run.shows("残り 99日"));
		run.tap(592, 358);
		run.waitFor("レジェンドとなったキャラクターの一覧です。");
		run.tap(STATUS, TAB_Y);
		run.waitFor("キャラクターの状態を確認できます。");
		Assert.True(run.shows("パンチ"));
		run.tap(EQUIP, TAB_Y);
		run.waitFor("【装備中】スキル１");
		run.tap(PARAM, TAB_Y);
		run.waitFor("必要EXP");
		run.tap(OPTION, TAB_Y);
		run.waitFor("各種設定");
		run.tap(MAIN, TAB_Y);
		run.waitFor("同ランク対戦");
	}

	[Fact]
	public void EquippingASkillIsSavedAtOnce()
	{
		GameRun run = toHome(new GameRun().boot());
		run.tap(EQUIP, TAB_Y);
		run.waitFor("【装備中】スキル１");
		run.tap(544, 360);
		run.waitFor("変更");
		run.tap(200, 565);
		run.waitFor("【一覧】");
		run.tap(230, 330);
		run.waitFor("決定");
		run.tap(200, 565);
		run.waitFor("外す");
		// The first four skill entries are read back from disk while still on the equip tab, with
		// no tab change needed.
		Assert.Equal("100:101:102:101", string.Join(":", savedChara().SKILL_LIST.Take(4)));
	}

	[Fact]
	public void RemoveAllAfterThePageIsTurnedWithASlotPickedEmptiesThePage()
	{
		GameRun run = toHome(new GameRun().boot());
		run.tap(EQUIP, TAB_Y);
		run.waitFor("【装備中】スキル１");
		run.tap(544, 360);
		run.waitFor("変更");
		run.tap(560, 244);
		run.waitFor("【装備中】スキル２");
		run.tap(40, 244);
		run.waitFor("【装備中】スキル１");
		run.tap(80, 565);
		run.wait(5);
		// The page was turned forward and back before remove-all, and all four slots of page 1 are
		// saved empty.
		Assert.Equal("-1:-1:-1:-1", string.Join(":", savedChara().SKILL_LIST.Take(4)));
	}

	[Fact]
	public void ParamUpRaisesAStatSpendsExpAndIsSavedWhenTheTabIsLeft()
	{
		GameRun run = toHome(new GameRun().boot());
		setChara(run, cd => { cd.EXP = 500; cd.ATK = 25; cd.Growth_ATK = 2; });
		run.tap(PARAM, TAB_Y);
		run.waitFor("25 → 26  必要EXP 80");
		Vector2 row = run.at("25 → 26  必要EXP 80");
		// The row's button sits 20 units off its text.
		run.tap(580, row.y + 20);
		run.waitFor("26 → 27  必要EXP 80");
		Assert.True(run.shows("420"));
		CharaData now = run.engine.ee.createCharaData();
		Assert.Equal(26, now.ATK);
		Assert.Equal(420, now.EXP);
		// The raise is live in memory but not yet on disk, until the tab is left below.
		Assert.Equal(25, savedChara().ATK);
		run.tap(MAIN, TAB_Y);
		run.waitFor("同ランク対戦");
		Assert.Equal(26, savedChara().ATK);
		Assert.Equal(420, savedChara().EXP);
	}

	[Fact]
	public void TheHomeMenuOffersWhatTheStateAllows()
	{
		GameRun run = toHome(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		for (int i = 0; i <= 6; i++) {
			ee.sdao.setTutorialStatusById(i, 1);
		}
		ee.dao.setLocalTutorialStatusById(7, 1);
		// Date 42, 3 free-rank tickets and 2 online tickets show as 残り 42日 and in the entries'
		// parentheses.
		ee.dao.setDate(42);
		ee.dao.setBattleModeCntById(1, 3);
		ee.dao.setBattleModeCntById(2, 2);
		Assert.False(run.shows("EXPアップ"));
		// The counter at 4 brings the ad button, which was hidden until now.
		ee.dao.setExpAdsDate(4);
		reopenHome(run);
		Assert.True(run.shows("EXPアップ"));
		Assert.True(run.shows("残り 42日"));
		Assert.True(run.shows("フリーランク対戦(3)"));
		Assert.True(run.shows("オンライン対戦(2)"));
		Assert.True(run.shows("酒場"));

		setChara(run, cd => { cd.Rank = 1; cd.RankPoint = 100; });
		// Rank 1 with 100 rank points swaps the same-rank battle for the promotion battle, and a
		// bar count of 1 hides the bar.
		ee.dao.setBarDekinCnt(1);
		reopenHome(run);
		Assert.True(run.shows("Cランク昇格戦"));
		Assert.False(run.shows("同ランク対戦"));
		Assert.False(run.shows("酒場"));

		// Event status 9 brings the tournament in place of the promotion; status 13 below brings
		// the ending in place of the tournament.
		ee.dao.setEventStatusById(9, 1);
		reopenHome(run);
		Assert.True(run.shows("大会"));
		Assert.False(run.shows("昇格戦"));

		ee.dao.setEventStatusById(13, 1);
		reopenHome(run);
		Assert.True(run.shows("エンディングへ"));
		Assert.False(run.shows("大会"));
	}

	[Fact]
	public void TabsStayOnHomeWhileItsTutorialRuns()
	{
		GameRun run = toHome(new GameRun().boot());
		// No tutorial status is set here, so rebuilding the home starts its tutorial and the tab
		// bar ignores taps.
		reopenHome(run);
		Assert.True(run.shows("フリーランク対戦(1)"));
		run.waitFor("チュートリアル");
		run.tap(STATUS, TAB_Y);
		run.wait(10);
		Assert.False(run.shows("キャラクターの状態を確認できます。"));
		Assert.Equal(0, run.engine.ee.tabLayer.tabBar.getNowIndex());
	}

	[Fact]
	public void FreeRankNeedsOneTicketPerDayStep()
	{
		GameRun run = toHome(new GameRun().boot());
		// Speed 1 makes a battle take 2 days, so 2 tickets are needed; with only 1 the battle is
		// refused and no ticket is spent.
		run.engine.ee.sdao.setGameTimeSpeed(1);
		run.engine.ee.sdao.setTutorialStatusById(2, 1);
		reopenHome(run);
		Vector2 entry = run.at("フリーランク対戦(1)");
		run.tap(entry.x + 40, entry.y - 16);
		run.waitFor("フリー対戦チケット数が経過日数分必要です。");
		Assert.Equal(1, run.engine.ee.dao.getBattleModeCntById(1));
	}

	[Fact]
	public void ParamUpCostsFollowGrowthAndStopAtTheCapAndWhenExpRunsOut()
	{
		GameRun run = toHome(new GameRun().boot());
		setChara(run, cd => {
			// At the same value 25, growth 0, 2 and 4 cost 100, 80 and 60; HP steps by 10, and HIT
			// at 99 is at its cap.
			cd.EXP = 100; cd.ATK = 25; cd.Growth_ATK = 0; cd.DEF = 25; cd.Growth_DEF = 4;
			cd.HIT = 99; cd.MAX_HP = 220; cd.Growth_HP = 2; cd.CRITICAL = 2; cd.Growth_CRITICAL = 1;
		});
		run.tap(PARAM, TAB_Y);
		run.waitFor("25 → 26  必要EXP 100");
		Assert.True(run.shows("25 → 26  必要EXP 60"));
		Assert.True(run.shows("220 → 230  必要EXP 40"));
		Assert.True(run.shows("99 Max"));

		Vector2 hit = run.at("99 Max");
		run.tap(580, hit.y + 20);
		run.wait(5);
		// Critical costs 135, more than the 100 exp held, so the tap is refused.
		Vector2 critical = run.at("2 → 3  必要EXP 135");
		run.tap(580, critical.y + 20);
		run.wait(5);
		CharaData cd2 = run.engine.ee.createCharaData();
		Assert.Equal(99, cd2.HIT);
		Assert.Equal(2, cd2.CRITICAL);
		Assert.Equal(100, cd2.EXP);
	}

	[Fact]
	public void ASkillIsLearnedWithExpOnce()
	{
		GameRun run = toHome(new GameRun().boot());
		setChara(run, cd => { cd.EXP = 1000; cd.Growth_OF_SKILL_LIST_STRING = "0:0:0:0:0:0"; });
		run.tap(PARAM, TAB_Y);
		run.waitFor("回し蹴り");
		Vector2 row = run.at("回し蹴り");
		run.tap(580, row.y - 22);
		run.waitFor("回し蹴りを習得しました。");
		Assert.True(run.shows("習得済み"));
		CharaData cd2 = run.engine.ee.createCharaData();
		Assert.Contains(103, cd2.GET_SKILL_LIST);
		// Learning costs 300 (1000 → 700); the second tap on the learned skill charges nothing.
		Assert.Equal(700, cd2.EXP);
		run.tap(580, row.y - 22);
		run.wait(5);
		Assert.Equal(700, run.engine.ee.createCharaData().EXP);
	}

	[Fact]
	public void TheAbilityListOffersHeldItemsNotYetEquipped()
	{
		GameRun run = toHome(new GameRun().boot());
		// Item 1 is equipped and items 1 and 2 are held, so only item 2 is offered in the list.
		setChara(run, cd => { cd.GET_ITEM_LIST_STRING = "1:2"; cd.ITEM_LIST_STRING = "1:-1:-1:-1"; });
		run.tap(EQUIP, TAB_Y);
		run.waitFor("【装備中】スキル１");
		run.tap(80, 210);
		run.waitFor("ｱﾋﾞﾘﾃｨ");
		Assert.True(run.shows("力の指輪"));
		run.tap(244, 360);
		run.waitFor("変更");
		run.tap(200, 565);
		run.waitFor("【一覧】");
		Assert.True(run.shows("守りの腕輪"));
		Assert.False(run.shows("力の指輪"));
	}

	[Fact]
	public void TheHomeEndsTheTabLoopWithTheEventTheStoryReads()
	{
		GameRun run = toHome(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		Vector2 bar = run.at("酒場");
		run.tap(bar.x + 20, bar.y - 16);
		run.wait(5);
		Assert.Equal("event_bar_001", ee.dao.getEvent());
		// Choosing the bar stores its event and removes MainLayer, ending the tab loop.
		Assert.Null(UnityEngine.GameObject.Find("MainLayer"));

		run = toHome(new GameRun().boot());
		ee = run.engine.ee;
		setChara(run, cd => cd.Rank = 3);
		// Rank 3 on the last day makes the rebuilt home store the tournament event.
		ee.dao.setDate(0);
		run.tap(STATUS, TAB_Y);
		run.waitFor("ステータス");
		run.tap(MAIN, TAB_Y);
		run.wait(5);
		Assert.Equal("event_tournament", ee.dao.getEvent());
		Assert.Null(UnityEngine.GameObject.Find("MainLayer"));
	}
}
