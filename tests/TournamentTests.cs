using System.Collections.Generic;
using System.Linq;
using Xunit;

public class TournamentTests
{
	/// <summary>
	/// A rank B player (strong enough to win) on the last day, with the tournament invitation
	/// read: the home menu lists 大会.
	/// </summary>
	static GameRun invited()
	{
		GameRun run = StoryTests.home(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		CharaData chara = ee.createCharaData();
		chara.Rank = 3;
		chara.ATK = chara.DEF = chara.HIT = chara.SPEED = chara.SP_KAIHUKU = chara.CRITICAL = 300;
		chara.MAX_HP = 999;
		chara.HP = 999;
		ee.setCharaData(chara);
		ee.dao.setLocalTutorialStatusById(7, 1);
		ee.dao.setDate(0);
		StoryTests.reopenHome(run);
		run.tapUntil("今日の行動");
		return run;
	}

	/// <summary>
	/// Taps the match button, OK on the match window, and fights until the battle's result; then
	/// back to the bracket.
	/// </summary>
	static void playMatch(GameRun run, string button)
	{
		run.waitFor(button, 8000);
		run.wait(10);
		run.tapText(button);
		run.waitFor("OK");
		run.wait(10);
		run.tapText("OK");
		run.waitFor("GUARD");
		for (int i = 0; i < 200 && !run.shows("勝利！") && !run.shows("敗北"); i++) {
			run.tap(90, 300);
			run.wait(30);
			run.tap(240, 300);
			run.wait(30);
		}
		run.tap(320, 480);
	}

	[Fact]
	public void ATournamentRoundIsPlayedBestOfThreeToItsResult()
	{
		GameRun run = invited();
		EventExcute ee = run.engine.ee;
		run.tapText("大会");
		playMatch(run, "試合へ");
		playMatch(run, "試合続行");
		// The two wins end the player's match: its result is stored and the bracket moves on.
		run.waitFor("WIN！");
		for (int i = 0; i < 20 && run.shows("WIN！"); i++) {
			run.tap(64, 890);
			run.wait(30);
		}
		run.waitFor("1回戦 第5試合", 3000);
		List<int> results = ee.dao.getTournamentResultToList();
		Assert.Equal(4, results.Count);
		Assert.Equal(ee.dao.getTournamentPlayerLeftORRight(), results[3]);
		Assert.Equal(0, ee.dao.getTournamentPlayerBattleWinCnt());
		Assert.True(ee.dao.isTournamentStartEnd());
		// Back to the home screen, so no bracket is left running when the next test boots.
		run.wait(10);
		run.tapText("戻る");
		run.waitFor("今日の行動");
	}

	[Fact]
	public void TheLegendViewerListsAnUploadedLegend()
	{
		GameRun run = StoryTests.home(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		// A rank S legend of another player, uploaded as the result screen uploads a character.
		CharaData legend = ee.createCharaData();
		legend.Name = "Hero";
		legend.UserId = "other";
		legend.Rank = 5;
		legend.Legend = true;
		NCMB.NCMBObject data = MBUtil.toMBCharaData(legend, MBCharaDataValidate.create(ee.userData));
		data.Add("UserId", legend.UserId);
		data.Add("Ver", ComConst.NOW_VERSION);
		data.SaveAsync(error => { });
		run.tapText("殿堂");
		run.waitFor("レジェンドとなったキャラクターの一覧です。", 2000);
		run.waitFor("Hero");
		Assert.True(run.shows("新しい順"));
	}
}
