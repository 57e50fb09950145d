using Xunit;

public class OnlineTests : System.IDisposable
{
	const float SKILL_X = 90, SKILL_Y = 320;

	UnityEngine.GameObject photonFrame;

	/// <summary>
	/// The stand-in's frame (callbacks and the objects' streams) outlives the scenes: back on for the next test.
	/// </summary>
	public void Dispose()
	{
		if (photonFrame != null) {
			photonFrame.SetActive(true);
		}
	}

	/// <summary>
	/// A new game in slot 1, the game booted again, the title's ONLINE with that save: the room list.
	/// </summary>
	static GameRun toRoomsFromTitle(GameRun run)
	{
		TabMenuTests.toHome(run);
		run.boot();
		run.waitFor("Tap Start");
		run.tap(320, 480);
		run.waitFor("ONLINE");
		run.tap(320, 260);
		run.waitFor("通信を開始します。");
		run.tap(320, 480);
		run.waitFor("対戦に使用するデータを選んでください。");
		run.tap(320, 800);
		run.wait(10);
		run.tap(182, 890);
		run.waitFor("部屋を選んでください。");
		return run;
	}

	/// <summary>
	/// Room 0 joined, the opponent awaited, OK, and the battle's first skill used until a side falls.
	/// </summary>
	static void playMatch(GameRun run)
	{
		run.tap(320, 810);
		run.waitFor("対戦の準備が完了したら");
		run.tap(182, 890);
		run.waitFor("GUARD", 1200);
		for (int i = 0; i < 300 && !run.shows("勝利") && !run.shows("敗北"); i++) {
			run.tap(SKILL_X, SKILL_Y);
			run.wait(20);
		}
	}

	[Fact]
	public void FreeModeFromTheTitleJoinsARoomPlaysAMatchToItsEndAndReturnsToTheRooms()
	{
		GameRun run = toRoomsFromTitle(new GameRun().boot());
		playMatch(run);
		Assert.True(run.shows("勝利") || run.shows("敗北"));
		for (int i = 0; i < 20 && !run.shows("部屋を選んでください。"); i++) {
			run.tap(320, 480);
			run.wait(30);
		}
		Assert.True(run.shows("room 0"));
		Assert.Equal(PhotonSystem.JOIN_ROOM_STATUS.NULL, run.engine.ee.psys.getRoomStatus());
	}

	/// <summary>
	/// A new game's home with an online ticket, its online entry: the room list.
	/// </summary>
	static GameRun toRoomsFromHome(GameRun run)
	{
		TabMenuTests.toHome(run);
		run.engine.ee.dao.setBattleModeCntById(2, 1);
		run.tap(192, 48);
		run.waitFor("ステータス");
		run.tap(64, 48);
		run.waitFor("オンライン対戦(1)");
		// the online tutorial's notes are tapped away first
		for (int i = 0; i < 10 && !run.shows("通信を開始します。"); i++) {
			run.tap(320, 480);
			run.wait(30);
			if (!run.shows("通信を開始します。")) {
				run.tap(192, 678);
				run.wait(30);
			}
		}
		run.tap(320, 480);
		run.waitFor("部屋を選んでください。");
		return run;
	}

	[Fact]
	public void NormalModeFromTheHomeMenuPlaysAMatchAgainstTheRoomsOpponentAndReturnsHome()
	{
		GameRun run = toRoomsFromHome(new GameRun().boot());
		playMatch(run);
		Assert.True(run.shows("勝利") || run.shows("敗北"));
		run.tapUntil("今日の行動を選んでください。");
		Assert.True(run.shows("対戦結果です。"));
	}

	/// <summary>
	/// The stand-in's frame stopped: the other side says nothing more.
	/// </summary>
	void silenceNetwork()
	{
		photonFrame = UnityEngine.GameObject.Find("PhotonMono");
		photonFrame.SetActive(false);
	}

	[Fact]
	public void AJoinThatIsNeverAnsweredEndsOnTheErrorScreenAfterThirtySeconds()
	{
		GameRun run = toRoomsFromTitle(new GameRun().boot());
		silenceNetwork();
		run.tap(320, 810);
		run.wait(1790);
		Assert.True(run.shows("ルームへの入室を試みています。"));
		run.wait(20);
		Assert.True(run.shows("画面をタップしてください。"));
	}

	[Fact]
	public void InNormalModeBackWhileAJoinIsPendingLeavesTheNetworkAndReturnsHome()
	{
		GameRun run = toRoomsFromHome(new GameRun().boot());
		silenceNetwork();
		run.tap(320, 810);
		run.waitFor("ルームへの入室を試みています。");
		run.tap(64, 890);
		run.wait(60);
		Assert.False(run.shows("ルームへの入室を試みています。"));
		Assert.Null(run.engine.ee.psys);
	}

	[Fact]
	public void TheLockstepWaitsForTheOpponentsStepsAndAfterTenSecondsWithoutThemTheBattleGoesOnAgainstTheAI()
	{
		GameRun run = toRoomsFromTitle(new GameRun().boot());
		run.tap(320, 810);
		run.waitFor("対戦の準備が完了したら");
		run.tap(182, 890);
		run.waitFor("GUARD", 1200);
		PhotonGameObject player = run.engine.ee.psys.myPlayer;
		int readTime = player.readTime;
		run.wait(60);
		// one step every other frame: a step is read once the opponent's input of that step is in
		Assert.InRange(player.readTime - readTime, 29, 31);
		silenceNetwork();
		run.wait(2);
		readTime = player.readTime;
		run.wait(590);
		Assert.Equal(readTime, player.readTime);
		Assert.True(BattleTests.battle(run).isOnline);
		run.wait(20);
		Assert.False(BattleTests.battle(run).isOnline);
		Assert.Equal(1, BattleTests.battle(run).onlineEnemyMode);
	}
}
