using System.Collections.Generic;
using System.Linq;
using Xunit;

public class TournamentTests
{
	/// <summary>
	/// A rank B player with every stat at the given value (300 wins, 1 loses) on the last day,
	/// with the tournament invitation read: the home menu lists 大会.
	/// </summary>
	static GameRun invited(int stat)
	{
		GameRun run = StoryTests.home(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		CharaData chara = ee.createCharaData();
		chara.Rank = 3;
		chara.ATK = chara.DEF = chara.HIT = chara.SPEED = chara.SP_KAIHUKU = chara.CRITICAL = stat;
		chara.MAX_HP = chara.HP = stat;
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
		GameRun run = invited(300);
		EventExcute ee = run.engine.ee;
		run.tapText("大会");
		playMatch(run, "試合へ");
		playMatch(run, "試合続行");
		// The two wins end the player's match: its result is stored and the bracket moves on.
		run.closeResult("WIN！");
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
	public void ALostTournamentPlaysOnToItsChampionAndTheHomeMenuOffersTheEnding()
	{
		GameRun run = invited(1);
		EventExcute ee = run.engine.ee;
		// The opening movie was seen on an earlier visit.
		ee.dao.setTournamentStartEnd(true);
		run.tapText("大会");
		playMatch(run, "試合へ");
		playMatch(run, "試合続行");
		run.closeResult("LOSE...");
		// Out after two losses: the computer matches play on (a tap skips each scroll) to the champion.
		for (int i = 0; i < 300 && !run.shows("大会終了"); i++) {
			run.tap(320, 600);
			run.wait(30);
		}
		Assert.Equal(27, ee.dao.getTournamentResultToList().Count);
		run.tapText("大会終了");
		run.waitFor("世界大会が終わった。");
		run.tapUntil("今日の行動");
		Assert.True(run.shows("エンディングへ"));
		Assert.Equal(0, ee.dao.getEventStatusById(12));
	}

	/// <summary>
	/// Opens the bracket from the home menu, its opening movie seen before as on a later visit,
	/// and runs it until its first match is rolled.
	/// </summary>
	static TournamentWindow bracket(GameRun run)
	{
		run.engine.ee.dao.setTournamentStartEnd(true);
		run.tapText("大会");
		TournamentWindow window = null;
		for (int i = 0; i < 3000 && (window == null || window.battleTable.Count == 0 || window.battleTable[0][0].Result == -1); i++) {
			run.wait(1);
			window = UnityEngine.Object.FindObjectOfType<TournamentWindow>();
		}
		return window;
	}

	/// <summary>
	/// Builds the bracket again as the battle select does on coming back to it (delete, init); the
	/// action runs once the bracket is built, before its current match is rolled.
	/// </summary>
	static void rebuild(GameRun run, TournamentWindow window, System.Action built)
	{
		window.delete();
		window.init();
		for (int i = 0; i < 10 && window.nodeList.Count == 0; i++) {
			run.wait(1);
		}
		built();
		for (int i = 0; i < 300 && window.battleTable[0][0].Result == -1; i++) {
			run.wait(1);
		}
	}

	[Fact]
	public void TheBracketSeatsTwentyEightEntrantsInThirtyTwoSlotsWithTheTopFourSeeded()
	{
		GameRun run = invited(300);
		EventExcute ee = run.engine.ee;
		TournamentWindow window = bracket(run);
		List<TournamentNode> leaves = window.nodeListMap[5];
		Assert.Equal(32, leaves.Count);
		// Standard seeding: seed r meets seed 31 - r first, the top two only in the final, the top
		// four only in the semifinals.
		for (int i = 0; i < 32; i += 2) {
			Assert.Equal(31, leaves[i].Rank + leaves[i + 1].Rank);
		}
		Assert.Equal(new[] { 0, 1 }, Enumerable.Range(0, 2).Select(h => leaves.Skip(h * 16).Take(16).Min(n => n.Rank)).OrderBy(r => r));
		Assert.Equal(new[] { 0, 1, 2, 3 }, Enumerable.Range(0, 4).Select(q => leaves.Skip(q * 8).Take(8).Min(n => n.Rank)).OrderBy(r => r));
		// The four slots past the 28 entrants stay empty, and the top four seeds facing them skip round 1.
		Assert.Equal(new[] { 0, 1, 2, 3 }, leaves.Where(n => n.isSeed).Select(n => n.Rank).OrderBy(r => r));
		Assert.Equal(new[] { 28, 29, 30, 31 }, leaves.Where(n => n.isNull).Select(n => n.Rank).OrderBy(r => r));
		Assert.Equal(new[] { 12, 8, 4, 2, 1 }, window.battleTable.Values.Select(round => round.Count));
		// The opponents are seeded by rank, then by level.
		System.Func<CharaData, int> level = chara => {
			BattleData data = BattleData.create();
			data.updateLv(chara, ee.userData);
			return data.LV;
		};
		List<CharaData> opponents = window.tournamentBattleDataList.Select(entry => entry.charaData).Where(ee.userData.CharaDataList.Contains).ToList();
		Assert.Equal(27, opponents.Count);
		Assert.Equal(opponents.OrderByDescending(chara => chara.Rank).ThenByDescending(level), opponents);
		// The player's seat follows its rank and rank points: rank B last, rank A among the A ranks,
		// rank S with 60 points the top seed.
		foreach (int[] seat in new[] { new[] { 3, 0, 27 }, new[] { 4, 40, 13 }, new[] { 5, 60, 0 } }) {
			CharaData chara = ee.createCharaData();
			chara.Rank = seat[0];
			chara.RankPoint = seat[1];
			ee.setCharaData(chara);
			rebuild(run, window, () => { });
			TournamentBattleCharaData player = window.tournamentBattleDataList.Single(entry => !ee.userData.CharaDataList.Contains(entry.charaData));
			Assert.Equal(seat[2], window.nodeList[player.firstNodeID].Rank);
		}
	}

	[Fact]
	public void AComputerMatchGoesToTheLeftEntrantWhenTheRollIsWithinItsOdds()
	{
		GameRun run = invited(300);
		EventExcute ee = run.engine.ee;
		TournamentWindow window = bracket(run);
		// A stored roll stands when the bracket is built again.
		foreach (int stored in new[] { 0, 1 }) {
			rebuild(run, window, () => ee.dao.setTournamentEnemyBattleResult(stored));
			Assert.Equal(stored, window.battleTable[0][0].Result);
		}

		TournamentBattleTable table = window.battleTable[0][0];
		CharaData left = window.tournamentBattleDataList.Single(entry => entry.firstNodeID == table.leftId).charaData;
		CharaData right = window.tournamentBattleDataList.Single(entry => entry.firstNodeID == table.rightId).charaData;
		System.Reflection.MethodInfo initBattleWait = typeof(TournamentWindow).GetMethod("initBattleWait", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		// Left rank, right rank, rank point and level differences, and the left entrant's chance in
		// percent: a roll of 1..100 at or below it wins.
		int[][] cases = {
			new[] { 4, 4, 0, 0, 50 }, new[] { 4, 4, 20, 0, 60 }, new[] { 4, 4, -60, 0, 30 },
			new[] { 4, 4, 0, 15, 60 }, new[] { 4, 4, 0, -15, 40 },
			new[] { 5, 4, 0, 0, 80 }, new[] { 3, 5, 0, 0, 10 },
		};
		foreach (int[] c in cases) {
			left.Rank = c[0];
			right.Rank = c[1];
			left.RankPoint = 60 + c[2];
			right.RankPoint = 60;
			left.LV = 50 + c[3];
			right.LV = 50;
			foreach (int roll in new[] { c[4], c[4] + 1 }) {
				int seed = 0;
				do {
					UnityEngine.Random.InitState(++seed);
				} while (UnityEngine.Random.Range(1, 101) != roll);
				// The match is set up again, as the bracket does on reaching it, with no roll stored.
				ee.dao.setTournamentEnemyBattleResult(-1);
				UnityEngine.Random.InitState(seed);
				initBattleWait.Invoke(window, null);
				Assert.True((roll == c[4] ? 0 : 1) == table.Result, string.Join(",", c) + " roll " + roll);
			}
		}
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
