using System;
using System.Linq;
using Xunit;

public class StoryTests
{
	/// <summary>
	/// A new game from the title to the home screen: the first character, the name "Taro", the
	/// intro event and the region map to the town. The home tutorial is marked skipped (the game's
	/// own save flag) while the intro talks, so the home menu opens on its plain entries. Stops
	/// earlier where another text is given (the region map for MapTests).
	/// </summary>
	internal static GameRun home(GameRun run, string until = "今日の行動")
	{
		StartTests.toTitle(run);
		run.tap(320, 330);
		run.waitFor("NO DATA");
		run.tap(320, 800);
		run.waitFor("新規");
		run.tap(182, 890);
		run.waitFor("決定");
		run.tap(182, 890);
		run.waitFor("名前を入力");
		Host.Type("Taro");
		run.waitFor("開始");
		run.tap(182, 890);
		run.waitFor("闘技場の街");
		run.engine.ee.dao.setSkipTutorial(true);
		for (int i = 0; i < 7; i++) {
			run.engine.ee.sdao.setTutorialStatusById(i, 1);
		}
		MapTests.throughIntro(run, until);
		return run;
	}

	/// <summary>
	/// Leaves the home tab and comes back, so the home screen is built again and checks its events.
	/// </summary>
	internal static void reopenHome(GameRun run)
	{
		run.tap(192, 48);
		run.wait(10);
		run.tap(64, 48);
		run.wait(10);
	}

	[Fact]
	public void TheBarFromTheHomeMenuSpendsGoldOnParamUpPointsAndReturnsHome()
	{
		GameRun run = home(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		run.engine.em.gold(500);
		run.tapText("酒場");
		run.waitFor("いらっしゃい");
		run.tap(320, 480);
		run.waitFor("飲む");
		run.tapText("飲む");
		run.waitFor("今日の一杯");
		run.tap(320, 480);
		for (int i = 0; i < 60 && !run.screen().Any(line => line.EndsWith(": 3")); i++) {
			run.wait(1);
		}
		run.tap(320, 480);
		run.waitFor("力がみなぎって");
		run.tapUntil("今日の行動");
		Assert.Equal(400, run.engine.em.gold());
		// The roulette stopped on "3": three points, spread over seven entries, the first counting
		// ten a point.
		Assert.Equal(3, ee.dao.getParamUpListById(0) / 10 + Enumerable.Range(1, 6).Sum(ee.dao.getParamUpListById));
		Assert.Equal("", ee.dao.getEvent());
		Assert.True(run.shows("酒場"));
	}

	/// <summary>
	/// Builds the home screen again and taps through the story events it starts, back to the home
	/// screen; returns every text shown on the way.
	/// </summary>
	private static string homeEvents(GameRun run)
	{
		reopenHome(run);
		string seen = "";
		for (int i = 0; i < 40 && !(run.shows("今日の行動") && run.engine.ee.dao.getEvent() == ""); i++) {
			seen += string.Join("\n", run.screen());
			run.tap(320, 480);
			run.wait(30);
		}
		return seen;
	}

	[Fact]
	public void TheTournamentAndLegendEventsEachRunOnceAndMoveTheHomeMenuOn()
	{
		GameRun run = home(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		CharaData chara = ee.createCharaData();
		chara.Rank = 3;
		ee.setCharaData(chara);
		ee.dao.setLocalTutorialStatusById(7, 1);
		ee.dao.setDate(0);
		Assert.Contains("世界大会の招待状", homeEvents(run));
		Assert.True(run.shows("大会"));
		Assert.DoesNotContain("世界大会の招待状", homeEvents(run));

		// The tournament's last page stores these; a final won at rank S adds a legend ticket.
		ee.dao.setEventStatusById(10, 1);
		ee.dao.setEventStatusById(12, 5);
		ee.dao.setBattleModeCntById(3, 1);
		string seen = homeEvents(run);
		Assert.Contains("全勝で制した", seen);
		Assert.Contains("伝説の英雄が挑戦", seen);
		Assert.True(run.shows("レジェンド対戦"));
		Assert.DoesNotContain("伝説の英雄", homeEvents(run));

		// The legend battle spends its ticket and stores its result.
		ee.dao.setBattleModeCntById(3, 0);
		ee.dao.setEventStatusById(17, 1);
		ee.dao.setEventStatusById(2, 1);
		Assert.Contains("伝説の英雄に勝った", homeEvents(run));
		Assert.True(run.shows("エンディングへ"));
		Assert.DoesNotContain("伝説の英雄", homeEvents(run));
	}

	[Fact]
	public void TheEndingShowsTheRecordAndReturnsToTheFirstSceneWithTheUnlocksStored()
	{
		GameRun run = home(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		string path = ee.createCharaData().FilePath_Chara;
		// Battle logs as the battle select writes them; the tutorial opponent is rank 50, the boss 100.
		foreach (int rank in new[] { 2, 50, 100 }) {
			SaveLogData.addLog(ee.saveData.ID, CharaDataLog.create(true, "1", "Rival" + rank, "", path, 0, 0, rank, 90, 10)).save();
		}
		// A rank E player at the last day is not invited to the tournament: the ending opens.
		ee.dao.setDate(0);
		Assert.Contains("招待状は届かなかった", homeEvents(run));
		run.tapText("エンディングへ");
		run.waitFor("YOUR RECORD", 1200);
		Assert.True(run.shows("Rival50") && run.shows("Rival100") && run.shows("最終成績"));
		// A tap a second through the record, the credits and the unlocks, to the first scene's title.
		for (int i = 0; i < 6000 && !run.shows("Tap Start"); i++) {
			if (i % 60 == 59) {
				run.tap(320, 480);
			} else {
				run.wait(1);
			}
		}
		run.waitFor("Tap Start", 1);
		Assert.Equal(1, run.engine.ee.sdao.getClearCnt());
		Assert.Equal(1, run.engine.ee.sdao.getSelectCharaListById(10));
	}
}
