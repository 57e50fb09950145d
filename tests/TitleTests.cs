/*
 * UI tests that boot the game and drive it by screen taps and by waiting for on-screen text,
 * through the title's slot list, character making, loading, deleting, master choice and scrolling,
 * then read the slots back with SaveData and GameDataAccess to check what was stored. The helpers
 * chain: restart goes through the title to toSlots, and newGame goes through toSlots and
 * toCharaMake before typing a name. writeUsed and the sdao setters seed data before the slot list
 * is opened, so the list shows the seeded state.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	const string INTRO = "ここが闘技場の街か";

	/// <summary>
	/// From the title menu's GAME START to the slot list, past the backend login.
	/// </summary>
	static GameRun toSlots(GameRun run)
	{
		run.tap(320, 330);
		run.waitFor("プレイするデータを選んでください");
		run.wait(40);
		return run;
	}

	/// <summary>
	/// Starts the game again, as a player does after quitting, to the slot list.
	/// </summary>
	internal static GameRun restart(GameRun run)
	{
		run.boot();
		run.waitFor("Tap Start");
		run.tap(320, 480);
		run.waitFor("GAME START");
		return toSlots(run);
	}

	internal static void tapSlot(GameRun run, int slot)
	{
		// Slots sit 174 pixels apart upward from y 800: slot 0 at 800, slot 1 at 626, slot 2 at
		// 452.
		run.tap(320, 800 - 174 * slot);
		run.wait(2);
	}

	/// <summary>
	/// An empty slot's 新規, then 決定 on the character in front, to the name entry.
	/// </summary>
	static GameRun toCharaMake(GameRun run, int slot)
	{
		tapSlot(run, slot);
		// The same spot is 新規 on the slot's menu here and 決定 on the character page two lines down.
		run.tap(182, 890);
		run.waitFor("ページ切替");
		run.tap(182, 890);
		run.waitFor("登録情報");
		return run;
	}

	/// <summary>
	/// A new game named "タロウ" in the slot, through its intro to the home tab.
	/// </summary>
	static GameRun newGame(GameRun run, int slot)
	{
		toCharaMake(toSlots(run), slot);
		Host.Type("タロウ");
		run.wait(2);
		run.tap(182, 890);
		run.waitFor(INTRO);
		MapTests.throughIntro(run, "今日の行動");
		return run;
	}

	static GameDataAccess slot(int id)
	{
		return GameDataAccess.create(SaveData.load(id));
	}

	/// <summary>
	/// Writes the slot as used, after the given changes.
	/// </summary>
	static void writeUsed(int id, System.Action<GameDataAccess> change)
	{
		SaveData save = SaveData.load(id);
		change(GameDataAccess.create(save));
		save.useFlag = true;
		save.save();
	}

	[Fact]
	public void NewGameWithATypedNameCreatesTheSlotWithThatCharacterAndNameAndRunsTheIntroOnce()
	{
		GameRun run = newGame(StartTests.toTitle(new GameRun().boot()), 1);
		SaveData save = SaveData.load(1);
		CharaData chara = GameDataAccess.create(save).createCharaData();
		Assert.True(save.useFlag);
		Assert.Equal("タロウ", chara.Name);
		Assert.Equal("chara_000", chara.FilePath_Chara);
		// The intro's event entry is expected empty once it has played, which the load test relies
		// on to show it does not run again.
		Assert.Equal("", save.getGameData("system", "map", "newGameEvent", "string").getValueString());
	}

	[Fact]
	public void ABlankNameKeepsTheStartButtonOff()
	{
		GameRun run = toCharaMake(toSlots(StartTests.toTitle(new GameRun().boot())), 0);
		Assert.False(run.shows("開始"));
		Host.Type("タロウ");
		run.wait(2);
		Assert.True(run.shows("開始"));
		// Typing an empty string clears the name again, so the button must turn off a second time.
		Host.Type("");
		run.wait(2);
		Assert.False(run.shows("開始"));
		// Tapping 決定 with a blank name must leave the page on 登録情報 and slot 0 unused.
		run.tap(182, 890);
		run.wait(30);
		Assert.True(run.shows("登録情報"));
		Assert.False(SaveData.load(0).useFlag);
	}

	[Fact]
	public void LoadingAUsedSlotRestoresItAndItsIntroDoesNotRunAgain()
	{
		GameRun run = restart(newGame(StartTests.toTitle(new GameRun().boot()), 2));
		Assert.True(run.shows("タロウ"));
		tapSlot(run, 2);
		Assert.True(run.shows("削除"));
		run.tap(182, 890);
		bool intro = false;
		// Polls frame by frame for up to 300 frames, recording whether the intro text ever
		// appeared, so even a brief flash of it between checks is caught.
		for (int i = 0; i < 300 && !run.shows("今日の行動"); i++) {
			run.wait(1);
			intro |= run.shows(INTRO);
		}
		Assert.True(run.shows("今日の行動"));
		Assert.False(intro);
		Assert.Equal(2, run.engine.ee.saveData.ID);
		Assert.Equal("タロウ", run.engine.ee.createCharaData().Name);
	}

	[Fact]
	public void OnlyDefaultOrUnlockedCharactersCanBeChosen()
	{
		GameRun run = StartTests.toTitle(new GameRun().boot());
		// Unlocks character 11 before the slot list is opened.
		run.engine.ee.sdao.setSelectCharaListById(11, 1);
		toSlots(run);
		tapSlot(run, 0);
		run.tap(182, 890);
		run.waitFor("ユウキ");
		// アカネ (10) is locked: shown dark and 決定 stays on the page.
		run.tap(600, 610);
		run.waitFor("？？？");
		run.tap(182, 890);
		run.wait(30);
		Assert.False(run.shows("登録情報"));
		// ゴウ (11) is unlocked.
		run.tap(600, 610);
		run.waitFor("ゴウ");
		run.tap(182, 890);
		run.waitFor("登録情報");
		Host.Type("ゴウ");
		run.wait(2);
		run.tap(182, 890);
		run.waitFor(INTRO);
		// The unlocked character is stored as chara_002, where the default in front is chara_000.
		Assert.Equal("chara_002", slot(0).createCharaData().FilePath_Chara);
	}

	[Fact]
	public void UsedSlotsOfferLoadAndDeleteAndDeletingEmptiesTheSlotAndItsBattleLog()
	{
		GameRun run = StartTests.toTitle(new GameRun().boot());
		writeUsed(1, dao => {});
		// Loads id 10001 so the battle-log file exists for the check that deletion removes it.
		SaveData.load(10001);
		toSlots(run);
		tapSlot(run, 0);
		Assert.True(run.shows("新規"));
		Assert.False(run.shows("削除"));
		run.tap(64, 890);
		run.wait(2);
		tapSlot(run, 1);
		Assert.True(run.shows("削除"));
		// Taps 削除 and then confirms at the middle button.
		run.tap(300, 890);
		run.wait(2);
		run.tap(182, 890);
		run.wait(2);
		// The list's redraw writes the emptied slot afresh.
		Assert.False(SaveData.load(1).useFlag);
		Assert.False(File.Exists(Path.Combine(run.folder, "save", "data_10001")));
		// With the only used slot deleted, all ten list lines read NO DATA.
		Assert.Equal(10, run.screen().Count(line => line.EndsWith(": NO DATA")));
	}

	[Fact]
	public void TheMasterListOffersOnlyClearedSavesAndTheChosenOneIsTheNewGamesMaster()
	{
		GameRun run = StartTests.toTitle(new GameRun().boot());
		// Slot 0 is cleared and has a master id; slot 1 is used but not cleared, and slot 2 stays
		// empty.
		writeUsed(0, dao => { dao.setClear(true); dao.setMBCharaId("master0"); });
		writeUsed(1, dao => {});
		run.engine.ee.sdao.setBonusPoint(30);

		toCharaMake(toSlots(run), 2);
		run.tap(480, 120);
		run.waitFor("師とするキャラクターを決めてください");
		SaveWindow masters = Object.FindObjectOfType<NewGameLayer>().masterSelectLayer.saveWindow;
		// Of the first three slots only the cleared one is offered as a master.
		Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(masters.isUseFlag));
		tapSlot(run, 0);
		run.tap(182, 890);
		run.wait(2);
		Host.Type("タロウ");
		run.wait(2);
		run.tap(182, 890);
		run.waitFor(INTRO);
		GameDataAccess made = slot(2);
		Assert.Equal("master0", made.getMasterMBCharaId());
		Assert.Equal(150, made.getGold());
		// The bonus points set before the new game are unchanged afterwards.
		Assert.Equal(30, run.engine.ee.sdao.getBonusPoint());
	}

	[Fact]
	public void TheSlotListScrollsByDragToTheLastSlot()
	{
		GameRun run = toSlots(StartTests.toTitle(new GameRun().boot()));
		// Holds the touch while dragging from y 300 to 900 in steps of 50, one frame each, then
		// releases.
		for (int y = 300; y <= 900; y += 50) {
			EngineHost.SetTouch(320, y, true);
			EngineHost.RunFrame();
		}
		EngineHost.SetTouch(320, 900, false);
		run.wait(60);
		Assert.True(run.shows("343: No:10"));
		Assert.False(run.shows("新規"));
		run.tap(320, 300);
		run.wait(2);
		Assert.True(run.shows("新規"));
		// The selected id is zero-based, so 9 is the tenth and last slot.
		Assert.Equal(9, Object.FindObjectOfType<SaveLayer>().getSelectDataID());
	}
}
