using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The region map (MapLayer, run by the story after a new game's intro and after a dungeon exit)
/// and the dungeon (QuartMapLayer on the home tab while the dungeon flag is set), on the maps in
/// src/Resources/quartmap: map_000 is floor from row 2 down, the player starts at (1,2), the exit
/// is at (0,7), one enemy roams.
/// </summary>
public class MapTests
{
	const string DUNGEON_HELP = "移動したい方向を押してください。";
	internal const string MAP_HELP = "移動したい場所をタップしてください。";

	/// <summary>
	/// A new game, to the region map its intro ends on.
	/// </summary>
	static GameRun regionMap() { return StoryTests.home(new GameRun().boot(), MAP_HELP); }

	/// <summary>
	/// The region map's dungeon place, to the dungeon on the home tab. The random item is put
	/// aside, and the roaming enemy too unless kept.
	/// </summary>
	static GameRun dungeon(bool keepEnemy = false)
	{
		GameRun run = regionMap();
		travel(run, 2);
		run.waitFor(DUNGEON_HELP);
		item(run).isActive = false;
		if (!keepEnemy) {
			enemy(run).isActive = false;
		}
		return run;
	}

	static List<QuartMapEventData> events(GameRun run)
	{
		QuartMapLayer layer = run.engine.ee.tabLayer.quartMapLayer;
		FieldInfo field = typeof(QuartMapLayer).GetField("mapData", BindingFlags.NonPublic | BindingFlags.Instance);
		return ((QuartMapData)field.GetValue(layer)).getEventDataList();
	}

	static QuartMapEventData enemy(GameRun run) { return events(run).First(e => e.EventName == "enemy"); }

	static QuartMapEventData item(GameRun run) { return events(run).First(e => e.EventName == "item"); }

	/// <summary>
	/// Puts the dungeon's random item (map_000 holds one) below the start, as the item with that
	/// id, and steps onto it.
	/// </summary>
	static void stepOntoItem(GameRun run, int optionID)
	{
		QuartMapEventData item = MapTests.item(run);
		item.optionID = optionID;
		item.MapPosition = new Vector3(0, 3, 0);
		item.isActive = true;
		down(run);
	}

	static Vector3 player(GameRun run) { return run.engine.ee.tabLayer.quartMapLayer.quartEventExecute.player.MapPosition; }

	/// <summary>
	/// Holds a pad button (it fires when held more than 4 frames) and lets the step play out.
	/// </summary>
	static void press(GameRun run, float x, float y)
	{
		run.hold(x, y, 6);
		run.wait(20);
	}

	static void down(GameRun run) { press(run, 320, 246); }

	static T mapField<T>(GameRun run, string name)
	{
		return (T)typeof(MapLayer).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run.engine.ee.mapLayer);
	}

	/// <summary>
	/// Taps the place with that index on the region map, then "移動する".
	/// </summary>
	static void travel(GameRun run, int place)
	{
		Vector3 icon = mapField<List<GameButton>>(run, "iconBtns")[place].getPositionWorld();
		run.tap(icon.x + 36, icon.y - 36);
		run.waitFor("移動する");
		run.wait(40);
		run.tap(320, 490);
		run.wait(40);
	}

	/// <summary>
	/// Taps through the new game's intro until the text shows; the region map the intro ends on is
	/// left for the town, whose event brings the player home. The new-game helpers share it.
	/// </summary>
	internal static void throughIntro(GameRun run, string text)
	{
		for (int i = 0; i < 40 && !run.shows(text); i++) {
			if (run.shows(MAP_HELP)) {
				travel(run, 0);
				run.waitFor("今日の行動");
			} else {
				run.tap(320, 480);
				run.wait(30);
			}
		}
		run.waitFor(text);
	}

	[Fact]
	public void ANewGameEndsOnTheRegionMapWhereARoadTakesADayAndTheTownLeadsHome()
	{
		GameRun run = regionMap();
		Assert.Equal(100, run.engine.ee.dao.getDate());
		travel(run, 1);
		Assert.Equal(99, run.engine.ee.dao.getDate());
		Assert.Equal(1, run.engine.ee.mapLayer.getPosID());
		// the player's figure stands on the place moved to
		Vector2 place = mapField<List<GameSprite>>(run, "iconSprites")[1].getPosition();
		Assert.Equal(new Vector2(place.x, place.y + 10), mapField<GameSprite>(run, "chara").getPosition());
		Assert.True(run.shows(MAP_HELP));
		travel(run, 0);
		run.waitFor("今日の行動");
		Assert.False(run.shows(MAP_HELP));
		Assert.Equal(98, run.engine.ee.dao.getDate());
	}

	/// <summary>
	/// map_000: down five times from (1,2): (0,3) (1,4) (0,5) (1,6) (0,7), the exit.
	/// </summary>
	[Fact]
	public void TheDungeonPlaceOpensTheDungeonOnTheHomeTabWhosePadStepsOncePerHoldAndWhoseExitLeadsToTheMap()
	{
		GameRun run = dungeon();
		Assert.True(run.engine.ee.dao.isQuartUseFlag());
		Assert.Equal("map_000", run.engine.ee.dao.getQuartMapName());
		// one chip for each of the floor's 30 cells
		Assert.Equal(30, Object.FindObjectsOfType<QuartMapChip>().Length);
		Assert.Equal(new Vector3(1, 2, 0), player(run));
		down(run);
		Assert.Equal(new Vector3(0, 3, 0), player(run));
		Assert.Equal(99, run.engine.ee.dao.getQuartMapTime());
		for (int i = 0; i < 4; i++) {
			down(run);
		}
		run.waitFor(MAP_HELP);
		Assert.False(run.shows(DUNGEON_HELP));
		Assert.False(run.engine.ee.dao.isQuartUseFlag());
		Assert.Equal(99, run.engine.ee.dao.getDate());
	}

	/// <summary>
	/// The region map saves with its own opening still pending; that save loads to the map.
	/// </summary>
	[Fact]
	public void ASaveMadeOnTheRegionMapLoadsToTheMap()
	{
		GameRun run = dungeon();
		for (int i = 0; i < 5; i++) {
			down(run);
		}
		run.waitFor(MAP_HELP);
		TitleTests.tapSlot(TitleTests.restart(run), 0);
		run.tap(182, 890);
		run.waitFor(MAP_HELP);
		travel(run, 0);
		run.waitFor("今日の行動");
	}

	[Fact]
	public void AWallOrAOneFrameTapTakesNoTurn()
	{
		GameRun run = dungeon();
		press(run, 320, 438);
		run.tap(320, 246);
		run.wait(20);
		Assert.Equal(new Vector3(1, 2, 0), player(run));
		Assert.Equal(100, run.engine.ee.dao.getQuartMapTime());
	}

	[Fact]
	public void AnEnemyInSightChasesTheWaitingPlayerAndStartsABattle()
	{
		GameRun run = dungeon(true);
		QuartMapEventData enemy = MapTests.enemy(run);
		enemy.MapPosition = new Vector3(2, 4, 0);
		press(run, 320, 342);
		Assert.Equal(new Vector3(1, 3, 0), enemy.MapPosition);
		Assert.Equal(Color.red, enemy.sprite.getColor());
		press(run, 320, 342);
		Assert.Equal("battle_quart", run.engine.ee.dao.getEvent());
		Assert.Equal(500, run.engine.ee.dao.getBattleEnemyId());
		Assert.Equal(100 - 2 - 19, run.engine.ee.dao.getQuartMapTime());
		run.wait(60);
		Assert.False(run.shows(DUNGEON_HELP));
	}

	[Fact]
	public void ALostDungeonBattleReturnsToTheCheckpoint()
	{
		GameRun run = dungeon(true);
		enemy(run).MapPosition = new Vector3(1, 3, 0);
		press(run, 320, 342);
		Assert.Equal("battle_quart", run.engine.ee.dao.getEvent());
		for (int i = 0; i < 200 && !run.shows(DUNGEON_HELP); i++) {
			run.wait(60);
			run.tap(320, 480);
		}
		run.waitFor(DUNGEON_HELP);
		Assert.Equal("map_001", run.engine.ee.dao.getQuartMapName());
		Assert.Equal(new Vector3(5, 17, 0), player(run));
	}

	[Fact]
	public void AnItemSteppedOnIsPickedUpIntoTheCharactersItemList()
	{
		GameRun run = dungeon();
		stepOntoItem(run, 1);
		run.waitFor("力の指輪 を手に入れた！");
		Assert.Contains(1, run.engine.ee.createCharaData().GET_ITEM_LIST);
		Assert.False(item(run).isActive);
	}

	/// <summary>
	/// A treasure (item id 10000, 60 % of random items) is a battle against CharaData 10000; a won
	/// battle returns to the dungeon where it was.
	/// </summary>
	[Fact]
	public void ATreasureIsABattleAgainstItsGuardianAndAWinReturnsToTheDungeon()
	{
		GameRun run = dungeon();
		stepOntoItem(run, 10000);
		Assert.Equal("battle_quart", run.engine.ee.dao.getEvent());
		Assert.Equal(10000, run.engine.ee.dao.getBattleEnemyId());
		for (int i = 0; i < 400 && !run.shows(DUNGEON_HELP); i++) {
			run.tap(i % 2 == 0 ? 90 : 240, 300);
			run.wait(30);
		}
		run.waitFor(DUNGEON_HELP);
		Assert.Equal("map_000", run.engine.ee.dao.getQuartMapName());
		Assert.Equal(new Vector3(0, 3, 0), player(run));
		Assert.False(item(run).isActive);
	}

	[Fact]
	public void TheTimeLimitEndsTheDungeonOnTheRegionMap()
	{
		GameRun run = dungeon();
		run.engine.ee.dao.setQuartMapTime(2);
		down(run);
		Assert.Equal(1, run.engine.ee.dao.getQuartMapTime());
		Assert.True(run.shows(DUNGEON_HELP));
		run.engine.ee.dao.setDate(1);
		down(run);
		run.waitFor("時は来た");
		run.waitFor(MAP_HELP);
		Assert.False(run.engine.ee.dao.isQuartUseFlag());
	}
}
