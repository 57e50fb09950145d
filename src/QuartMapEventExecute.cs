/*
 * Runs the events on a staggered tile map: moving sprites, enemy chasing, triggering events and
 * saving event state. Callers queue moves with addMoveData, start them with startMove, and poll
 * updateMove until every sprite has finished, at which point the new map positions are committed.
 * updateEnemyMove queues one step for each active enemy, using a small flood search to decide
 * whether the player is in sight. updateCheckEvent picks at most one pending event into nowEvent,
 * and updateEvent then advances it through its phases one call at a time until its handler returns
 * true. Event state goes to game data under "system"/"quartmap_event_save" with keys prefixed by
 * the event ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuartMapEventExecute {

	/// <summary>
	/// Shared host that provides the dao, user data, sound manager and game-data storage used by
	/// every handler below.
	/// </summary>
	private EventExcute eventExecute;
	public SoundManager s_mger;

	private QuartMapData mapData;
	/// <summary>
	/// Set by create, which replaces this default.
	/// </summary>
	public Vector2 mapScale = new Vector2(2, 2);

	private QuartMapLayer layer;

	private List<QuartMapEventData> eventDataList;
	/// <summary>
	/// Moves waiting to be animated; cleared as a whole once all their sprites have finished.
	/// </summary>
	private Queue<QuartMapMoveData> moveDataQueue = new Queue<QuartMapMoveData>();

	public QuartMapEventData player;
	/// <summary>
	/// Event currently being run; while it is non-null, updateCheckEvent picks nothing new.
	/// </summary>
	private QuartMapEventData nowEvent;
	
	public static QuartMapEventExecute create(QuartMapData mapData, Vector2 mapScale, EventExcute eventExecute, QuartMapLayer layer) {
		QuartMapEventExecute e = new QuartMapEventExecute();
		e.mapData = mapData;
		// The player is found here, so the event list must come from the same map data.
		e.setEventData(mapData.getEventDataList());
		e.mapScale = mapScale;
		e.eventExecute = eventExecute;
		e.s_mger = eventExecute.s_mger;
		e.layer = layer;
		return e;
	}
	public void setEventData(List<QuartMapEventData> edList) {
		eventDataList = edList;
		player = getPlayerData();
	}
	/// <summary>
	/// Returns the first event whose ID is 999, or null when none matches.
	/// </summary>
	private QuartMapEventData getPlayerData() {
		foreach (QuartMapEventData ed in eventDataList) {
			if (ed.ID == 999) {
				return ed;
			}
		}
		return null;
	}
	public void startMove() {
		// Keeps the move sound to one play per call, using the jump length of the first entry that
		// has a sprite.
		bool ss = false;
		foreach (QuartMapMoveData d in moveDataQueue.ToArray()) {
			if (d.eventData.sprite == null) { continue; }
			bool flag = false;
			Vector3 wpos = mapPositionToWorldPosition(d.targetMapPos);
			// Depth pulled toward the camera so moving sprites draw over tiles on the same row.
			float wy = mapData.TileH * 2 * mapScale.y * 0.01f;
			// The sprite sits 0.001 lower in z than its shadow, which keeps the two in a fixed
			// depth order.
			Vector3 pos = new Vector3(wpos.x + d.eventData.spriteOffset.x, wpos.y - d.eventData.spriteOffset.y, wpos.z - wy - 0.002f);
			SpriteMove move = d.eventData.sprite.addMove("move");
			// Durations under 1 are raised to 1.
			move.setMoveToParam(d.time >= 1 ? d.time : 1, pos, SpriteMove.MOVE_NONE, SpriteMove.MOVE_NONE);
			d.eventData.sprite.useMove("move");
			// Finds the largest odd jump length that is not above d.time, and the number of loop
			// passes. For time 10 the passes give 1, 3, 5, 7, 9, so jumptime is 9 and hannbun is
			// 5. Time 0 leaves jumptime at 0, so there is no hop.
			int jumptime = 0;
			int hannbun = 0;
			while (true) {
				if (2 * hannbun + 1 > d.time) { break; }
				jumptime = 2 * hannbun + 1;
				hannbun++;
			}
			if (jumptime > 0) {
				Vector3 vposmax = new Vector3(0, 8, 0);
				// The rise of 8 is taken away over hannbun steps, so with hannbun 5 the gravity is
				// -1.6 per step.
				Vector3 vneMove = new Vector3(SpriteMove.VALUE_NONE, -vposmax.y / hannbun, SpriteMove.VALUE_NONE);
				Vector3 vrneMove = SpriteMove.MOVE_NONE;
				SpriteMove move2 = d.eventData.sprite.addMove("jump_1");
				move2.setMoveParam(jumptime, vposmax, SpriteMove.MOVE_NONE, SpriteMove.MOVE_NONE);
				move2.setGravityParam(false, vneMove, vrneMove);
				d.eventData.sprite.useMove("jump_1");
				flag = true;
			}
			if (!ss) {
				s_mger.playSound("move", jumptime);
				ss = true;
			}
			if (d.eventData.shadow != null) {
				// The shadow is offset by a fixed 37 by 20 from the tile, multiplied by the map
				// scale.
				Vector3 pos2 = new Vector3(wpos.x + 37 * mapScale.x, wpos.y - 20 * mapScale.y, wpos.z - wy - 0.001f);
				SpriteMove move3 = d.eventData.shadow.addMove("move");
				move3.setMoveToParam(d.time >= 1 ? d.time : 1, pos2, SpriteMove.MOVE_NONE, SpriteMove.MOVE_NONE);
				d.eventData.shadow.useMove("move");
				// With time 10 the shadow squashes to half height over 5 steps and then grows back
				// over 5. With time 7 it takes 3 steps, then 4 steps delayed by 3.
				if (flag && d.time > 1) {
					Vector3 vp1 = d.eventData.shadow.getScaleVector3();
					Vector3 v1 = new Vector3(vp1.x, vp1.y * 0.5f, vp1.z);
					Vector3 v2 = new Vector3(vp1.x, vp1.y, vp1.z);
					SpriteMove sm1 = d.eventData.shadow.addMove("scale1");
					sm1.setMoveToParam(d.time / 2, SpriteMove.MOVE_NONE, v1, SpriteMove.MOVE_NONE);
					d.eventData.shadow.useMove("scale1");
					SpriteMove sm2 = d.eventData.shadow.addMove("scale2");
					sm2.setMoveToParam(d.time - d.time / 2, SpriteMove.MOVE_NONE, v2, SpriteMove.MOVE_NONE);
					sm2.setDelay(d.time / 2);
					d.eventData.shadow.useMove("scale2");
				}
			}
		}
	}
	public bool updateMove() {
		bool fin = true;
		// Entries whose event has no sprite are ignored here. An empty queue reports finished at
		// once.
		foreach (QuartMapMoveData d in moveDataQueue.ToArray()) {
			if (d.eventData.sprite == null) { continue; }
			if (!d.eventData.sprite.isEndMove()) {
				fin = false;
				break;
			}
		}
		if (fin) {
			foreach (QuartMapMoveData d in moveDataQueue.ToArray()) {
				if (d.eventData.sprite == null) { continue; }
				// Positions are committed only after every sprite has finished, so checks made
				// during the animation still see the old MapPosition together with
				// MoveMapPosition.
				d.eventData.MapPosition = d.targetMapPos;
				d.eventData.isMove = false;
			}
			moveDataQueue.Clear();
		}
		return fin;
	}
	public void updateEnemyMove() {
		// Where the player will be if a move is underway, otherwise where the player is now.
		Vector3 playerNowMapPos = player.MapPosition;
		if (player.isMove) {
			playerNowMapPos = player.MoveMapPosition;
		}
		foreach (QuartMapEventData ed in eventDataList) {
			if (!ed.isActive) { continue; }
			if (!"enemy".Equals(ed.EventName)) { continue; }
			int ran = UnityEngine.Random.Range(0, 2);
			// Each enemy aims at the player's destination or current cell with equal chance.
			Vector3 searchPos = ran != 0 ? playerNowMapPos : player.MapPosition;
			int wayDefault = checkVisionByEnemy(searchPos, ed, 3);
			if (wayDefault == -1) {
				// Range(-1, 4) yields -1 to 3; -1 means the enemy stays put this turn.
				wayDefault = UnityEngine.Random.Range(-1, 4);
				ed.sprite.setColor(1, 1, 1, 1);
				ed.enemyRunTime = 0;
			} else {
				ed.sprite.setColor(1, 0, 0, 1);
				// Chase state: the first sighting picks a chase length of 8 to 20 turns. Once
				// enemyRunTime passes it, the enemy wanders and gets a cooldown of 1 to 3 turns.
				// While the cooldown lasts, the enemy wanders even if it sees the player.
				// enemyRunTime is reset only when sight is lost.
				if (ed.enemyRunTime == 0 && ed.enemyRunCoolDown == 0) {
					ed.enemyRunTimeMax = UnityEngine.Random.Range(8, 21);
					ed.enemyRunTime++;
				} else if (ed.enemyRunTime > ed.enemyRunTimeMax && ed.enemyRunCoolDown == 0) {
					wayDefault = UnityEngine.Random.Range(-1, 4);
					ed.sprite.setColor(1, 1, 1, 1);
					ed.enemyRunCoolDown = UnityEngine.Random.Range(1, 4);
				} else if (ed.enemyRunCoolDown == 0) {
					ed.enemyRunTime++;
				} else {
					wayDefault = UnityEngine.Random.Range(-1, 4);
					ed.sprite.setColor(1, 1, 1, 1);
				}
			}
			// Runs every turn, including the turn the cooldown is set, so a cooldown of 3 leaves 2
			// after this turn.
			if (ed.enemyRunCoolDown > 0) {
				ed.enemyRunCoolDown--;
			}
			if (wayDefault == -1) { continue; }
			if (checkWall(getNextPositionByWay(ed.MapPosition, wayDefault))) { continue; }
			Vector3 nextPos = getNextPositionByWay(ed.MapPosition, wayDefault);
			bool moveFlag = true;
			// Stops an enemy from swapping cells with the player: if the enemy stands on the
			// player's destination, it may not step onto the player's current cell.
			if (ed.MapPosition == playerNowMapPos && player.MapPosition == nextPos) {
				moveFlag = false;
			}
			// Moving events block their destination cell and still events block their current
			// cell. Enemies queued earlier in this loop already hold their MoveMapPosition, so two
			// enemies cannot claim the same cell.
			foreach (QuartMapEventData edother in eventDataList) {
				if ("player".Equals(edother.EventName)) { continue; }
				if (!edother.isActive) { continue; }
				if (edother.isMove && nextPos == edother.MoveMapPosition) {
					moveFlag = false; break;
				} else if (!edother.isMove && nextPos == edother.MapPosition) {
					moveFlag = false; break;
				}
			}
			if (moveFlag) {
				addMoveData(ed, ed.MapPosition, nextPos, 10);
			}
		}
	}

	/// <summary>
	/// Builds a fresh search grid for this enemy, with the enemy at (life, life). search4 itself
	/// always returns -1, so the result is -1 unless the search marked the player as seen, in which
	/// case it is whatever ai.searchLittleWay returns.
	/// </summary>
	private int checkVisionByEnemy(Vector3 searchPos, QuartMapEventData ed, int life) {
		int nextWay = -1;
		QuartEnemyAI ai = QuartEnemyAI.create(ed.ID, life);
		nextWay = search4(ai, life, life, searchPos, ed.MapPosition, life);
		if (ai.isPlayerWatch) {
			nextWay = ai.searchLittleWay();
		}
		return nextWay;
	}
	/// <summary>
	/// Tries the four directions from grid cell (x, y). Way 0 moves x by -1, way 1 moves y by -1,
	/// way 2 moves y by +1 and way 3 moves x by +1, while the map position is stepped with
	/// getNextPositionByWay. x and y are reset after each try.
	/// </summary>
	private int search4(QuartEnemyAI ai, int x, int y, Vector3 searchPos, Vector3 nowPos, int life) {
		int[] way = { 0, 1, 2, 3 };//上左下右
		int nowx = x;
		int nowy = y;
		for (int i = 0; i < 4; i++) {
			int way1 = way[i];
			if (way1 == 0) {
				x--;
			}
			if (way1 == 1) {
				y--;
			}
			if (way1 == 2) {
				y++;
			}
			if (way1 == 3) {
				x++;
			}
			search(ai, x, y, searchPos, getNextPositionByWay(nowPos, way1), life);
			x = nowx;
			y = nowy;
		}
		return -1;
	}
	private void search(QuartEnemyAI ai, int x, int y, Vector3 searchPos, Vector3 targetPos, int life) {
		// Stops when this cell was already reached with more steps left, so cells are only
		// revisited on an equal or better path. The search depth is at most life steps.
		if (life - 1 < ai.getWayParam(x, y)) { return; }
		if (checkWall(targetPos)) { return; }
		ai.setWayParam(x, y, life - 1);
		// Records the grid cell where the target map position is reached.
		if (searchPos == targetPos) {
			ai.setPlayerPosition(x, y);
		}
		life--;
		if (life > 0) {
			search4(ai, x, y, searchPos, targetPos, life);
		}
	}
	
	public void updateCheckEvent() {
		if (nowEvent != null) { return; }
		bool timeUpFlag = false;
		// Time is up only when both the map time and the date are at most 1.
		int timeTime = eventExecute.dao.getQuartMapTime();
		int timeDate = eventExecute.dao.getDate();
		if (timeTime <= 1 && timeDate <= 1) {
			timeUpFlag = true;
		}
		// Events are checked in list order and the first match wins. Once time is up, only
		// "timeup" events can be chosen.
		foreach (QuartMapEventData ed in eventDataList) {
			if (!ed.isActive) { continue; }
			if ("timeup".Equals(ed.EventName)) {
				if (timeUpFlag) {
					nowEvent = ed;
					return;
				}
			} else {
				if (timeUpFlag) { continue; }
				if ("player".Equals(ed.EventName)) { continue; }
				// "auto" events start without calling init. "collision" needs the player on the
				// same cell. "randomevent" starts as soon as it is active.
				if ("auto".Equals(ed.EventStartType)) {
					nowEvent = ed;
					return;
				}
				if ("collision".Equals(ed.EventStartType) && checkCollsion(ed.MapPosition, player.MapPosition)) {
					ed.init();
					nowEvent = ed;
					return;
				}
				if ("randomevent".Equals(ed.EventStartType)) {
					ed.init();
					nowEvent = ed;
					return;
				}
			}
		}
	}
	/// <summary>
	/// Returns true when there is nothing to run or the current event has just finished. Otherwise
	/// the event keeps its phase and runs again on the next call.
	/// </summary>
	public bool updateEvent() {
		if (nowEvent == null) {
			return true;
		}
		if (execute(nowEvent)) {
			nowEvent = null;
			return true;
		}
		return false;
	}
	public bool checkMoveByWay(Vector3 nowMapPos, int way) {
		// Way 4 is accepted without a wall check. Ways outside 0 to 4 are rejected.
		if (way == 4) { return true;}
		if (way < 0 || way > 3) { return false; }//上左下右
		if (!checkWall(getNextPositionByWay(nowMapPos, way))) {
			return true;
		}
		return false;
	}
	public Vector3 getNextPositionByWay(Vector3 nowMapPos, int way) {
		if (way < 0 || way > 3) { return nowMapPos; }
		// Odd rows are shifted half a tile right, so diagonal neighbours differ by row parity.
		// From (3,4) way 0 goes to (2,3). From (3,5) way 0 goes to (3,4). The % test is true only
		// for positive odd y.
		bool odd = (nowMapPos.y != 0 && nowMapPos.y % 2 == 1);
		Vector3 nextMapPos = new Vector3(0, 0, 0);
		if (odd) {
			if (way == 0) {
				nextMapPos = nowMapPos + new Vector3( 0,-1, 0);
			} else if (way == 1) {
				nextMapPos = nowMapPos + new Vector3( 1,-1, 0);
			} else if (way == 2) {
				nextMapPos = nowMapPos + new Vector3( 0, 1, 0);
			} else if (way == 3) {
				nextMapPos = nowMapPos + new Vector3( 1, 1, 0);
			}
		} else {
			if (way == 0) {
				nextMapPos = nowMapPos + new Vector3(-1,-1, 0);
			} else if (way == 1) {
				nextMapPos = nowMapPos + new Vector3( 0,-1, 0);
			} else if (way == 2) {
				nextMapPos = nowMapPos + new Vector3(-1, 1, 0);
			} else if (way == 3) {
				nextMapPos = nowMapPos + new Vector3( 0, 1, 0);
			}
		}
		return nextMapPos;
	}
	/// <summary>
	/// mappos.z selects the layer. On layer z, a tile id outside 0 to 255 is blocked. On layer z+1,
	/// a tile id inside 0 to 255 at row y-2 is blocked. Other layers are not read. If z lies beyond
	/// the layer list, the result is false.
	/// </summary>
	public bool checkWall(Vector3 mappos) {
		int loopWork = 0;
		bool ans = false;
		foreach (QuartMapLayerData layerData in mapData.getLayerDataList()) {
			int checkId = -1;
			if (loopWork == (int)mappos.z + 1) {
				checkId = layerData.getData((int)mappos.x, (int)mappos.y - (loopWork - (int)mappos.z) * 2);
				if (checkId >= 0 && checkId < 256) {
					ans = true;
					break;
				}
			} else if (loopWork == (int)mappos.z) {
				checkId = layerData.getData((int)mappos.x, (int)mappos.y);
				if (checkId < 0 || checkId >= 256) {
					ans = true;
					break;
				}
			}
			loopWork++;
		}
		return ans;
	}
	public List<QuartMapEventData> getEventDataByMapPosition(Vector3 mappos) {
		List<QuartMapEventData> edList = new List<QuartMapEventData>();
		foreach (QuartMapEventData ed in eventDataList) {
			if (!ed.isActive) { continue; }
			if (ed.MapPosition.x == mappos.x && ed.MapPosition.y == mappos.y && ed.MapPosition.z == mappos.z) {
				edList.Add(ed);
			}
		}
		return edList;
	}
	private bool checkCollsion(Vector3 targetPos, Vector3 mappos) {
		return mappos.x == targetPos.x && mappos.y == targetPos.y && mappos.z == targetPos.z;
	}
	/// <summary>
	/// Marks the event as moving at once, so enemy collision checks see the target before the
	/// animation starts.
	/// </summary>
	public void addMoveData(QuartMapEventData ed, Vector3 nowMapPos, Vector3 targetMapPos, int time) {
		QuartMapMoveData qmdata =  QuartMapMoveData.create(ed, nowMapPos, targetMapPos, time);
		ed.MoveMapPosition = targetMapPos;
		ed.isMove = true;
		moveDataQueue.Enqueue(qmdata);
	}
	public Vector3 mapPositionToWorldPosition(Vector3 mappos) {
		// Throws if mappos.z is not a valid layer index.
		QuartMapLayerData layerData = mapData.getLayerDataList()[(int)mappos.z];
		float x = mappos.x * mapData.TileW * mapScale.x + layerData.getOffset().x * mapScale.x;
		// The row pitch is half a tile height, so rows interleave. This line scales y by
		// mapScale.x.
		float y = -(mappos.y * (mapData.TileH / 2f) * mapScale.x) - layerData.getOffset().y * mapScale.y;
		// Depth follows screen y and each higher layer, then the whole map is moved back by 100.
		float z = (y - (int)mappos.z * mapData.TileH * 3 * mapScale.y) * 0.01f;
		z -= 100;
		if (mappos.y != 0 && mappos.y % 2 == 1) {
			//unity的には奇数だけど　.yは偶数段目
			x += (mapData.TileW / 2f) * mapScale.x;
		}
		return new Vector3(x,y,z);
	}
	public void loadMapData() {
		string tagetName = "system";
		string tagetKey = "quartmap_event_save";
		// Events without a saved "ID" key keep their map-data values. Positions are read as ints,
		// so any fraction saved in them is lost.
		foreach (QuartMapEventData ed in eventDataList) {
			int ID = ed.ID;
			string key = ID + ":";
			if (!eventExecute.existGameData(tagetName, tagetKey, key + "ID", "int")) { continue; } 
			ed.optionID = eventExecute.getGameData(tagetName, tagetKey, key + "optionID", "int").getValueInt();
			float x = eventExecute.getGameData(tagetName, tagetKey, key + "MapPosition.x", "int").getValueInt();
			float y = eventExecute.getGameData(tagetName, tagetKey, key + "MapPosition.y", "int").getValueInt();
			float z = eventExecute.getGameData(tagetName, tagetKey, key + "MapPosition.z", "int").getValueInt();
			ed.MapPosition = new Vector3(x, y, z);
			x = eventExecute.getGameData(tagetName, tagetKey, key + "MoveMapPosition.x", "int").getValueInt();
			y = eventExecute.getGameData(tagetName, tagetKey, key + "MoveMapPosition.y", "int").getValueInt();
			z = eventExecute.getGameData(tagetName, tagetKey, key + "MoveMapPosition.z", "int").getValueInt();
			ed.MoveMapPosition = new Vector3(x, y, z);
			ed.isActive = eventExecute.getGameData(tagetName, tagetKey, key + "isActive", "string").getValueBool();
			ed.isMove = eventExecute.getGameData(tagetName, tagetKey, key + "isMove", "string").getValueBool();
		}
	}
	public void saveMapData() {
		string tagetName = "system";
		string tagetKey = "quartmap_event_save";
		foreach (QuartMapEventData ed in eventDataList) {
			int ID = ed.ID;
			string key = ID + ":";
			// Writes the "ID" key that loadMapData uses as the marker that this event has saved
			// state.
			eventExecute.setGameData(tagetName, tagetKey, key + "ID", "int", ed.ID.ToString());
			eventExecute.setGameData(tagetName, tagetKey, key + "optionID", "int", ed.optionID.ToString());
			eventExecute.setGameData(tagetName, tagetKey, key + "MapPosition.x", "int", ed.MapPosition.x.ToString());
			eventExecute.setGameData(tagetName, tagetKey, key + "MapPosition.y", "int", ed.MapPosition.y.ToString());
			eventExecute.setGameData(tagetName, tagetKey, key + "MapPosition.z", "int", ed.MapPosition.z.ToString());
			eventExecute.setGameData(tagetName, tagetKey, key + "MoveMapPosition.x", "int", ed.MoveMapPosition.x.ToString());
			eventExecute.setGameData(tagetName, tagetKey, key + "MoveMapPosition.y", "int", ed.MoveMapPosition.y.ToString());
			eventExecute.setGameData(tagetName, tagetKey, key + "MoveMapPosition.z", "int", ed.MoveMapPosition.z.ToString());
			eventExecute.setGameData(tagetName, tagetKey, key + "isActive", "string", ed.isActive.ToString());
			eventExecute.setGameData(tagetName, tagetKey, key + "isMove", "string", ed.isMove.ToString());
		}
	}
	public void clearMapData() {
		string tagetName = "system";
		string tagetKey = "quartmap_event_save";
		// Passes "*" as the key, covering every event's saved values at once.
		eventExecute.clearGameData(tagetName, tagetKey, "*");
	}
	/// <summary>
	/// An unknown EventName returns true, so the event ends at once without running anything.
	/// </summary>
	private bool execute(QuartMapEventData ed) {
		bool endFlag = true;
		if ("enemy".Equals(ed.EventName)) { endFlag = enemy(ed.args.ToArray());
		} else if ("boss".Equals(ed.EventName)) { endFlag = boss(ed.args.ToArray());
		} else if ("move".Equals(ed.EventName)) { endFlag = move(ed.args.ToArray());
		} else if ("item".Equals(ed.EventName)) { endFlag = getItem(ed.args.ToArray());
		} else if ("timeup".Equals(ed.EventName)) { endFlag = timeup(ed.args.ToArray());
		} else if ("randomevent".Equals(ed.EventName)) { endFlag = mapevent(ed.args.ToArray());
		}
		return endFlag;
	}
	//絆ポイントMapEventのenemy,bossの真似なので改修したらこっちのルーチンはまたおかしくなります
	public bool enemy(string[] args) {
		QuartMapEventData ed = nowEvent;
		if (ed.phase == 0) {
			// An enemy battle costs 19 units of map time and clears the boss ID.
			updateTime(19);
			eventExecute.dao.setBossId(-1);
			battle(ed.optionID, "bgm_battle_003", eventExecute.userData.getQuartMapCreateEnemyDataByName(mapData.Name).BackSprite);
			ed.isActive = false;
			saveMapData();
			return true;
		}
		return false;
	}
	public bool boss(string[] args) {
		QuartMapEventData ed = nowEvent;
		if (ed.phase == 0) {
			// A boss battle costs 49 units and takes its boss ID from args[1], which must parse as
			// an int.
			updateTime(49);
			eventExecute.dao.setBossId(int.Parse(args[1]));
			battle(ed.optionID, "bgm_battle_002", eventExecute.userData.getQuartMapCreateEnemyDataByName(mapData.Name).BackSprite);
			ed.isActive = false;
			saveMapData();
			return true;
		}
		return false;
	}
	/// <summary>
	/// Stores the battle setup in the dao before switching to "battle_quart".
	/// </summary>
	private void battle(int enemyId, string bgm, string backSprite) {
		eventExecute.dao.setBattleEnemyId(enemyId);
		eventExecute.dao.setBattleBGM(bgm);
		eventExecute.dao.setBattleBackSprite(backSprite);
		eventExecute.dao.setQuartEventFlag(true);
		eventExecute.dao.setEvent("battle_quart");
	}
	public bool mapevent(string[] args) {
		QuartMapEventData ed = nowEvent;
		if (ed.phase == 0) {
			eventExecute.dao.setQuartEventFlag(true);
			eventExecute.dao.setEvent("event_quart");
			ed.isActive = false;
			saveMapData();
			return true;
		}
		return false;
	}
	/// <summary>
	/// Borrows one day when the time drops below 1. With time 10 and subTime 19 the result is -9,
	/// so the date drops by one (never below 0) and the time becomes -9 plus the maximum time.
	/// </summary>
	private void updateTime(int subTime) {
		int nowTime = eventExecute.dao.getQuartMapTime();
		nowTime -= subTime;
		if (nowTime < 1) {
			int nowDate = eventExecute.dao.getDate();
			nowDate--;
			nowDate = nowDate >= 0 ? nowDate : 0;
			nowTime += eventExecute.dao.getQuartMapMaxTime();
			eventExecute.dao.setDate(nowDate);
		}
		eventExecute.dao.setQuartMapTime(nowTime);
	}
	private bool move(string[] args) {
		// args[0] selects the exit or a checkpoint. Any other value is a map change that reads
		// args[1].
		if ("exit".Equals(args[0])) {
			return moveExit();
		} else if ("check".Equals(args[0])) {
			return checkPoint();
		}
		return moveNext(args[1]);
	}
	private bool moveExit() {
		QuartMapEventData ed = nowEvent;
		if (ed.phase == 0) {
			eventExecute.save();
			eventExecute.dao.setQuartUseFlag(false);
			eventExecute.dao.setQuartEventFlag(false);
			eventExecute.dao.setEvent("changeMap");
			eventExecute.dao.setMapBGM("bgm_map_000");
			ed.isActive = false;
			int nowDate = eventExecute.dao.getDate();
			nowDate--;
			// Both branches amount to one day less, never below 0.
			nowDate = nowDate >= 1 ? nowDate : 0;
			eventExecute.dao.setDate(nowDate);
			// Leaving the map drops all saved event state, so the next visit starts from the map
			// data.
			clearMapData();
			return true;
		}
		return false;
	}
	/// <summary>
	/// The destination comes from the event's own args: map name from args[0] and start position
	/// from args[1].
	/// </summary>
	private bool moveNext(string toMapPosStr) {
		QuartMapEventData ed = nowEvent;
		if (ed.phase == 0) {
			eventExecute.save();
			eventExecute.dao.setQuartUseFlag(true);
			eventExecute.dao.setQuartEventFlag(false);
			eventExecute.dao.setEvent("change_map_quart");
			eventExecute.dao.setQuartMapName(ed.args[0]);
			eventExecute.dao.setQuartMapStartPos(ed.args[1]);
			ed.isActive = false;
			saveMapData();
			return true;
		}
		return false;
	}
	private bool checkPoint() {
		QuartMapEventData ed = nowEvent;
		// Phase 0 restores HP to MAX_HP plus ADD_HP and returns false. The next updateEvent call
		// reaches phase 1, which stores the checkpoint as "x,y,z" and saves. The event stays
		// active.
		if (ed.phase == 0) {
			SoundUtil.playSE("power");
			CharaData cd = eventExecute.createCharaData();
			cd.updateAddData(eventExecute.userData);
			cd.HP = cd.ADD_HP + cd.MAX_HP;
			eventExecute.setCharaData(cd);
			ed.phase++;
			return false;
		} else if (ed.phase == 1) {
			eventExecute.dao.setQuartCheckPointMapName(mapData.Name);
			eventExecute.dao.setQuartCheckPoint(ed.MapPosition.x +","+ ed.MapPosition.y +","+ ed.MapPosition.z);
			saveMapData();
			eventExecute.save();
			return true;
		}
		return false;
	}
	private bool getItem(string[] args) {
		QuartMapEventData ed = nowEvent;
		// Only the last five digits count. An item whose value there is 10000 or more, such as
		// 10005, starts an enemy battle instead, while 123 gives item 123.
		int opitonID = ed.optionID % 100000;
		if (opitonID >= 10000) {
			return enemy(args);
		}
		// Three calls in order: hide the pickup, show the message, then add the item to the
		// character's list and deactivate the event.
		if (ed.phase == 0) {
			s_mger.playSound("item", 0);
			if (ed.sprite != null) {ed.sprite.setActive(false);}
			if (ed.shadow != null) {ed.shadow.setActive(false);}
			ed.phase++;
			return false;
		} else if (ed.phase == 1) {
			ItemData itemdata = eventExecute.userData.getItemDataById(opitonID);
			layer.mapMessage.drawText(itemdata.Name + " を手に入れた！");
			layer.mapMessage.setMessageVisble(true);
			layer.updateAllForced();
			ed.phase++;
			return false;
		} else if (ed.phase == 2) {
			ItemData itemdata = eventExecute.userData.getItemDataById(opitonID);
			CharaData cd = eventExecute.createCharaData();
			cd.GET_ITEM_LIST.Add(itemdata.ID);
			cd.GET_ITEM_LIST_STRING = StringUtil.toListString(cd.GET_ITEM_LIST, ":");
			eventExecute.setCharaData(cd);
			ed.isActive = false;
			saveMapData();
			return true;
		}
		return false;
	}
	private bool timeup(string[] args) {
		QuartMapEventData ed = nowEvent;
		if (ed.phase == 0) {
			layer.mapMessage.drawText("時は来た...！");
			layer.mapMessage.setMessageVisble(true);
			layer.updateAllForced();
			ed.phase++;
			return false;
		} else if (ed.phase == 1) {
			// Waits until the message animation has finished before leaving the map.
			if (layer.mapMessage.message.isEndMove()) {
				ed.phase++;
			}
			return false;
		} else if (ed.phase == 2) {
			eventExecute.save();
			eventExecute.dao.setQuartUseFlag(false);
			eventExecute.dao.setQuartEventFlag(false);
			eventExecute.dao.setEvent("changeMap");
			eventExecute.dao.setMapBGM("bgm_map_000");
			int nowDate = eventExecute.dao.getDate();
			nowDate--;
			nowDate = nowDate >= 1 ? nowDate : 0;
			eventExecute.dao.setDate(nowDate);
			ed.isActive = false;
			// Like moveExit, this ends the map run and clears all saved event state.
			clearMapData();
			return true;
		}
		return false;
	}
}
