/*
 * Hosts a battle as a Unity component. create attaches it to a new GameObject and takes user data
 * from the given EventExcute. init builds a BattleManager for the enemy ID stored in game data,
 * and update forwards to that manager and reports when the battle ends. The accessors read and
 * write battle values stored as strings under "system"/"battle".
 */
using UnityEngine;

public class BattleLayer : BaseLayer {

	public EventExcute eventExecute;
	protected UserData userData;

	protected BattleManager battle_mger;		//バトルマネージャー

	public static BattleLayer create(EventExcute eventexecute){
		GameObject obj = new GameObject ("BattleLayer");
		BattleLayer layer = obj.AddComponent<BattleLayer> ();
		layer.setObjectType (layer.GetType ());
		layer.eventExecute = eventexecute;
		layer.userData = layer.eventExecute.userData;
		return layer;
	}

	// Use this for initialization
	void Start () {	
		baseStart ();
	}
	
	// Update is called once per frame
	void Update () {	
		baseUpdate();		
	}

	public void init() {
		// Starts without a PhotonSystem and with online mode -1.
		init (null,-1);
	}

	/**
	 * 初期化処理
	 */
	public void init(PhotonSystem psys,int onlineMode) {
		//座標の初期化
		setPosition (0, 0);
		
		//バトルマネージャーの作成
		battle_mger = BattleManager.create(this,userData,getEnemyId(),psys,onlineMode);
		battle_mger.init();
	}

	public bool update() {
		//バトルの終了を返す
		if( battle_mger.update() ) {
			return true;
		}
		return false;
	}

	public void delete() {
		battle_mger = null;
		removeChildAll();
	}


	/**
	 * ゲームデータから値を取り出す
	 */
	public int getEnemyId() {
		return eventExecute.getGameData(
			"system",
			"battle",
			"enemyId",
			"int").getValueInt();
	}
	/// <summary>
	/// Must be stored before init, which reads it through getEnemyId.
	/// </summary>
	public void setEnemyId(int enemyId ) {
		eventExecute.setGameData(
			"system",
			"battle",
			"enemyId",
			"int",
			"" + enemyId);
	}

	public int getBattleResult() {
		return eventExecute.getGameData(
			"system",
			"battle",
			"result",
			"int").getValueInt();
	}
	public void setBattleResult(int resultCode ) {
		eventExecute.setGameData(
			"system",
			"battle",
			"result",
			"int",
			"" + resultCode);
	}

	public int getBattleSpeed() {
		return eventExecute.getGameData(
			"system",
			"battle",
			"speed",
			"int").getValueInt();
	}
	public void setBattleSpeed(int speed ) {
		eventExecute.setGameData(
			"system",
			"battle",
			"speed",
			"int",
			"" + speed);
	}
}
