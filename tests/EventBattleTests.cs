using System;
using Xunit;

public class EventBattleTests
{
	/// <summary>
	/// The home screen with the event battles checked as every battle's result checks them, then
	/// the event battle list opened through the home menu's handler for イベント対戦 (no menu entry
	/// lists it).
	/// </summary>
	static GameRun eventList()
	{
		GameRun run = StoryTests.home(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		EventCheckObject check = EventCheckObject.create(ee);
		check.init();
		check.updateEventBattleData(ee.dao.getDate(), ee.createCharaData().Rank);
		check.delete();
		LastBattleTests.tapUnlisted(run, "イベント対戦");
		run.waitFor("伝説の英雄ハオウ");
		run.wait(10);
		run.tapText("伝説の英雄ハオウ");
		run.waitFor("よく来た。");
		return run;
	}

	[Fact]
	public void AnEventBattlesConversationRunsToItsBattle()
	{
		GameRun run = eventList();
		run.tap(320, 480);
		run.waitFor("勝負だ！");
		run.wait(40);
		run.tapText("勝負だ！");
		run.waitFor("全力で来い！");
		run.tap(320, 480);
		run.waitFor("GUARD");
		// The opponent is the event battle's character (row 1: CharaID 91), not the row's ID.
		Assert.Equal(91, run.engine.ee.dao.getBattleEnemyId());
		Assert.Equal("bgm_battle_012", run.engine.ee.dao.getBattleBGM());
	}

	[Fact]
	public void TheConversationsBackButtonLeavesWithoutABattle()
	{
		GameRun run = eventList();
		run.tapText("戻る");
		run.wait(10);
		Assert.False(run.shows("よく来た。"));
		Assert.Equal(string.Empty, run.engine.ee.dao.getEvent());
	}

	[Fact]
	public void AnEventBattleIsListedOnlyWithinItsDaysAndRanksUntilItsChallengesAreUsed()
	{
		GameRun run = StoryTests.home(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		EventCheckObject check = EventCheckObject.create(ee);
		check.init();
		EventBattleData row = ee.userData.getEventBattleDataById(1);
		Func<int, int, int> listed = (date, rank) => {
			check.updateEventBattleData(date, rank);
			return check.selectEventBattleDatabyActive().Count;
		};
		// Days count down: the battle opens when 80 days are left and closes after 50.
		row.StartDate = 80;
		row.EndDate = 50;
		Assert.Equal(0, listed(81, 0));
		Assert.Equal(1, listed(80, 0));
		Assert.Equal(1, listed(50, 0));
		Assert.Equal(0, listed(49, 0));
		row.StartDate = row.EndDate = -1;
		row.StartRank = 1;
		row.EndRank = 2;
		Assert.Equal(0, listed(100, 0));
		Assert.Equal(1, listed(100, 2));
		Assert.Equal(0, listed(100, 3));
		EventBattleDataStatus status = ee.dao.getEventBattleStatusById(1);
		status.Cnt = row.ChallengeCnt;
		ee.dao.setEventBattleStatusById(status);
		Assert.Equal(0, listed(100, 2));
	}
}
