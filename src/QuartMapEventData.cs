/*
 * Holds one map event: its ID, name, start type and script arguments from the map file, its tile
 * position, and the counters, sprites and flags used while the event runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuartMapEventData : BaseData
{
	public class Const
	{
		public const string EVENT_TYPE_COLLISION = "collision";
		public const string EVENT_TYPE_AUTO = "auto";
		public const string EVENT_TYPE_RANDOM_EVENT = "randomevent";
	}
	public int ID {get;set;}
	public string EventName {get;set;}
	/// <summary>
	/// Defaults to collision; setEventName replaces it.
	/// </summary>
	public string EventStartType = QuartMapEventData.Const.EVENT_TYPE_COLLISION;

	/// <summary>
	/// Filled by the map loader from script_arg_00 to script_arg_04 properties, in their XML order.
	/// </summary>
	public List<string> args = new List<string>();

	/// <summary>
	/// Set by the map loader to (column, row + 2, event layer index).
	/// </summary>
	public Vector3 MapPosition = new Vector3(0, 0, 0);
	public Vector3 MoveMapPosition = new Vector3(0, 0, 0);

	public bool isMove = false;

	public bool isActive = true; //有効か？


	// スクリプト上での宣言は行わない
	// スクリプト上での処理用に使う可変値の初期化などはここで行う
	public int time = 0;
	public float realTime = 0;
	public int phase = 0;
	public int optionID = -1;

	public int enemyRunCoolDown = 0;
	public int enemyRunTime = -1;
	public int enemyRunTimeMax = -1;

	public GameSprite sprite = null;
	public GameSprite shadow = null;

	public Vector2 spriteOffset = new Vector2(0, 0);

	public QuartMapEventData()
	{
	}

	public static QuartMapEventData create()
	{
		QuartMapEventData quartMapEventData = new QuartMapEventData();
		return quartMapEventData;
	}

	/// <summary>
	/// Only "start" gives the auto start type; "enemy" and every other name give collision.
	/// </summary>
	public void setEventName(string eventName)
	{
		this.EventName = eventName;
		if("start".Equals(EventName)){
			this.EventStartType = QuartMapEventData.Const.EVENT_TYPE_AUTO;
		}else if("enemy".Equals(EventName)){
			this.EventStartType = QuartMapEventData.Const.EVENT_TYPE_COLLISION;
		}else{
			this.EventStartType = QuartMapEventData.Const.EVENT_TYPE_COLLISION;
		}
	}

	/// <summary>
	/// Resets only time, realTime and phase; optionID, the enemy run values, flags and positions
	/// keep their values.
	/// </summary>
	public void init(){
		time = 0;
		realTime = 0;
		phase = 0;
	}
}
