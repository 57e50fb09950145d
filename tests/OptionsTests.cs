/*
 * Each test drives a booted game by tapping screen coordinates and waiting for texts. Most tests
 * reach the home screen through TabMenuTests.toHome and open the options tab with options(). They
 * then check what a tap stored and applied: SystemSaveDataAccess values, SoundSetting volumes,
 * Application.targetFrameRate, or the character read back from the save. AdsUtil's exp bands are
 * also checked directly against the reward range that the home-screen ad test expects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionsTests
{
	static GameRun options(GameRun run)
	{
		run.tap(576, 48);
		run.waitFor("各種設定を行えます");
		return run;
	}

	/// <summary>
	/// Takes the first AudioSource that is playing; First throws if none is playing, so this needs
	/// music to be on.
	/// </summary>
	static AudioSource bgm()
	{
		return Object.FindObjectsOfType<AudioSource>().First(source => source.isPlaying);
	}

	[Fact]
	public void AVolumeChangeIsStoredAndSurvivesARestart()
	{
		GameRun run = options(TabMenuTests.toHome(new GameRun().boot()));
		run.tap(556, 830);
		run.wait(2);
		// One tap moves the BGM setting from 0 to 1, which reads back as 1 after the reboot; the
		// row at 92,826 shows it as 4 and the music plays at 0.8.
		Assert.Equal("92,826: 4", run.screen().First(line => line.StartsWith("92,826")));
		Assert.Equal(0.8f, bgm().volume, 3);

		// A new process starts at full volume; the second boot must apply the stored setting.
		SoundSetting.setBGMVolume(1f);
		run.boot();
		run.waitFor("Tap Start");
		Assert.Equal(1, run.engine.ee.sdao.getBGMVolumeSetting());
		Assert.Equal(0.8f, SoundSetting.getBGMVolume(), 3);
	}

	[Fact]
	public void CreditsScrollToTheirEndAndClose()
	{
		GameRun run = options(TabMenuTests.toHome(new GameRun().boot()));
		// The last credit's name is taken from the same data file, so the test follows that entry
		// on screen; it starts off screen with a negative y.
		string last = new DataAccess<CreditData>("CreditData", "data/CreditData", true).getData().Last().Name;
		run.tap(346, 230);
		run.waitFor("CREDIT");
		float lastY = run.at(last).y;
		Assert.True(lastY < 0);
		// The cap is 3000 frames; lastY keeps the entry's last position while the credits were
		// still open.
		for (int i = 0; i < 3000 && run.shows("CREDIT"); i++) {
			lastY = run.at(last).y;
			run.wait(1);
		}
		Assert.False(run.shows("CREDIT"));
		// The credits closed by themselves only after their last entry had risen into this band.
		Assert.InRange(lastY, 425, 850);
		Assert.True(run.shows("各種設定を行えます"));
	}

	[Fact]
	public void TipsPageForward()
	{
		GameRun run = options(TabMenuTests.toHome(new GameRun().boot()));
		run.tap(556, 230);
		run.waitFor("1/25");
		Assert.True(run.shows("- パラメータについて -"));
		run.tap(448, 180);
		run.waitFor("2/25");
		Assert.True(run.shows("- スキルレベルについて 1 -"));
		run.tap(320, 500);
		run.waitFor("3/25");
	}

	[Fact]
	public void TheAdRewardAfterEnoughBattlesAddsExpAndResetsTheCounter()
	{
		GameRun run = TabMenuTests.toHome(new GameRun().boot());
		EventExcute ee = run.engine.ee;
		// At 3 the EXP button stays hidden; the battle below raises the counter to 4, which brings
		// the button.
		ee.dao.setExpAdsDate(3);
		Assert.False(run.shows("EXPアップ"));

		run.tap(112, 818);
		run.waitFor("Lv昇順");
		run.wait(60);
		run.tap(300, 790);
		run.waitFor("OK:戦闘を開始");
		run.tap(200, 880);
		for (int i = 0; i < 200 && !run.shows("対戦結果です"); i++) {
			run.tap(320, 480);
			run.wait(60);
		}
		run.closeResult("対戦結果です");
		run.waitFor("EXPアップ");
		// The home tutorial on the free-rank ticket runs first.
		for (int i = 0; i < 20 && !run.engine.ee.tabLayer.mainLayer.isTabChangeEnable(); i++) {
			run.tap(320, 480);
			run.wait(30);
		}
		Assert.Equal(4, ee.dao.getExpAdsDate());
		int exp = ee.createCharaData().EXP;

		run.tap(530, 826);
		run.waitFor("追加されました");
		string message = run.screen().First(line => line.Contains("追加されました"));
		// The message's third space-separated word is the amount added.
		int added = int.Parse(message.Split(' ')[2]);
		// The days left are still in the 100–81 band, so the reward is 500 ± 15 %, i.e. 425 to 575
		// (see the band test below).
		Assert.InRange(added, 425, 575);
		// Reloads the save by its ID so that the exp gain and the counter reset are proven
		// written, not just held in memory.
		GameDataAccess saved = GameDataAccess.create(SaveData.load(ee.saveData.ID));
		Assert.Equal(exp + added, saved.createCharaData().EXP);
		Assert.Equal(0, saved.getExpAdsDate());
		run.tap(320, 640);
		run.wait(2);
		Assert.False(run.shows("追加されました"));
		Assert.False(run.shows("EXPアップ"));
	}

	[Fact]
	public void EachSettingRowStepsRoundItsValuesAndIsStoredAndAppliedAtOnce()
	{
		GameRun run = options(TabMenuTests.toHome(new GameRun().boot()));
		// The 変更 buttons from the top: BGM, SE, FPS, days per battle, SNS, and how many values each has.
		float[] rows = { 830, 718, 606, 494, 382 };
		int[] values = { 6, 6, 4, 3, 4 };
		string[] shown = { "2日経過(EXP×2)", "3日経過(EXP×3)", "1日経過(EXP×1)" };
		for (int row = 0; row < rows.Length; row++) {
			for (int n = 1; n <= values[row]; n++) {
				run.tap(556, rows[row]);
				run.wait(1);
				SystemSaveDataAccess stored = SystemSaveDataAccess.create();
				int[] settings = { stored.getBGMVolumeSetting(), stored.getSEVolumeSetting(), stored.getFPSSetting(), stored.getGameTimeSpeed(), stored.getSNSSetting() };
				// After n taps a row holds n modulo its count; for example FPS has 4 values, so
				// its fourth tap is back at 0.
				Assert.Equal(n % values[row], settings[row]);
				Assert.Equal(stored.getBGMVolume(), SoundSetting.getBGMVolume());
				Assert.Equal(stored.getSEVolume(), SoundSetting.getSEVolume());
				Assert.Equal(stored.getFPSSettingValue(), Application.targetFrameRate);
				if (row == 2) {
					Assert.True(run.shows(stored.getFPSSettingValue() + "FPS"));
				}
				if (row == 3) {
					// Days-per-battle setting 1 shows 2日, setting 2 shows 3日, and the third tap
					// wraps to 0, which shows 1日.
					Assert.True(run.shows(shown[n - 1]));
				}
			}
		}
	}

	[Fact]
	public void BackToTitleLoadsTheFirstScene()
	{
		GameRun run = options(TabMenuTests.toHome(new GameRun().boot()));
		run.tap(106, 230);
		run.waitFor("Tap Start");
		Assert.False(run.shows("各種設定"));
		run.tap(320, 480);
		run.waitFor("GAME START");
	}

	[Fact]
	public void CreditsAndHelpCloseWithBackAndOpenAgainAfterTheTabIsLeftWithThemOpen()
	{
		GameRun run = options(TabMenuTests.toHome(new GameRun().boot()));
		run.tap(556, 230);
		run.waitFor("1/25");
		// This tap on page 1 wraps back to the last page.
		run.tap(212, 180);
		run.waitFor("25/25");
		run.tap(330, 180);
		run.wait(2);
		Assert.False(run.shows("/25"));
		run.tap(346, 230);
		run.waitFor("CREDIT");
		run.tap(566, 911);
		run.wait(2);
		Assert.False(run.shows("CREDIT"));

		run.tap(556, 230);
		run.waitFor("1/25");
		run.tap(192, 48);
		run.wait(2);
		options(run);
		Assert.False(run.shows("/25"));
		run.tap(556, 230);
		run.waitFor("1/25");

		run.tap(330, 180);
		run.tap(346, 230);
		run.waitFor("CREDIT");
		run.tap(192, 48);
		run.wait(2);
		options(run);
		Assert.False(run.shows("CREDIT"));
		run.tap(346, 230);
		run.waitFor("CREDIT");
	}

	[Fact]
	public void ALongHelpTextScrollsToItsEndAndBackWhileAShortOneStays()
	{
		GameRun run = StartTests.toTitle(new GameRun().boot());
		run.tap(320, 330);
		run.waitFor("プレイするデータを選んでください");
		run.wait(300);
		// After 300 frames the short text has not moved from x = 4.
		Assert.Equal(4f, run.at("プレイするデータ").x);
		run.tap(100, 830);
		run.waitFor("新規:新しくゲームを始めます");
		float least = 4;
		for (int i = 0; i < 300; i++) {
			run.wait(1);
			least = System.Math.Min(least, run.at("新規:新しくゲームを始めます").x);
		}
		Assert.True(least < 4f);
		Assert.Equal(4f, run.at("新規:新しくゲームを始めます").x);
	}

	[Fact]
	public void TheAdExpFallsInTheBandOfTheDaysLeft()
	{
		int[] dates = { 100, 81, 80, 61, 60, 41, 40, 21, 20, 0 };
		int[] bands = { 500, 500, 700, 700, 1000, 1000, 1400, 1400, 1900, 1900 };
		for (int i = 0; i < dates.Length; i++) {
			// Twenty draws per date, because the amount is random; each pair of dates is the two
			// ends of one band.
			for (int n = 0; n < 20; n++) {
				Assert.InRange(AdsUtil.getExpByDate(dates[i]), (int)(bands[i] * 0.85f), (int)(bands[i] * 1.15f));
			}
		}
	}
}
