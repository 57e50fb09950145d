/*
 * Runs the online match screen as a phase state machine. The owner calls create, then init, then
 * update once per tick until update returns true. Free mode goes through these steps: tap to
 * start, server connect, save-data choice, confirmation, room choice, room join, waiting for the
 * opponent, and the mutual OK. Normal mode skips the two choice steps. Each initX helper switches
 * phase and rebuilds the visible windows, and each updateX helper polls psys and the buttons to
 * move on. connectCnt is a shared timeout counter, and results reach the caller through the BATTLE
 * and BACK phases and the getters.
 */
using UnityEngine;

/// <summary>
/// オンラインレイヤー.
/// タブを含めた画面表示に利用する
/// </summary>
public class OnlineLayer : BaseLayer
{
	// イベント実行クラス
	public EventExcute eventExecute;

	// 各種ウィンドウ
	public PhotonSystem psys;								// ネットワーク通信管理クラス
	public GameWindow back;									// 基礎となる背景
	public SaveWindow saveWindow;                           // セーブ一覧表示インスタンス
	public SelectMessage selectMessage;						// 選択できるメッセージ一覧
	public RoomSelectWindow roomSelectWindow;               // ルーム一覧表示インスタンス
	public MatchWindow matchWindow;                         // マッチング画面
	public HelpWindow helpWindow;							// 上部のヘルプ表示インスタンス
	public GameSprite dummyTabMask;                         // タブの裏に隠すマスク
	public WaitSprite waitSprite;                           // 通信中インスタンス
	public GameButton btn;                                  // 画面に設置するボタンインスタンス

	// オンラインフェイズ
	private enum Phase : int
	{
		INIT_MESSAGE,			// 初期メッセージ
		CONNECT_SERVER,			// サーバー接続
		CHARA_SELECT,			// キャラ選択
		SELECT,					// メッセージ「戻る」「決定」
		JOIN_ROOM_SELECT,		// 入るルーム選択
		JOIN_ROOM,              // ルーム入室中
		WAIT_MATCHING,			// マッチング待ち
		WAIT_START,				// マッチング成功
		START,                  // マッチングOK決定押下
		WAIT_BATTLE,			// バトル開始待ち
		BATTLE,                 // バトル開始
		MAIN,					// オンライン画面
		ERROR,					// エラー
		BACK,					// タブに戻る

	}
	/// <summary>
	/// Counts update calls spent waiting in CONNECT_SERVER or JOIN_ROOM without progress.
	/// checkConnect treats 1800 as a timeout, and the phase changes reset it to 0.
	/// </summary>
	private int connectCnt;
	private Phase phase;

	// 通常対戦モード
	private int _mode;

	/// <summary>
	/// タブ最上部のヘルプテキスト
	/// </summary>
	private const string WAIT_INIT_MESSAGE = "                                -注意-\nこの機能は通信量が多くなるためWifi環境を\n推奨します。                              Ver. 1.0";
	private const string WAIT_ERROR_MESSAGE = "接続エラーが発生しました。";
	private const string HELP_INIT = "通信を開始します。画面をタップしてください。";
	private const string HELP_ERROR = "画面をタップしてください。";
	private const string HELP_CONNECT_SERVER = "サーバーに接続中です。";
	private const string HELP_CHARA_SELECT = "対戦に使用するデータを選んでください。";
	private const string HELP_SELECT = "対戦に使用するデータを選んでください。";
	private const string HELP_JOIN_ROOM_SELECT = "部屋を選んでください。";
	private const string HELP_JOIN_ROOM = "ルームへの入室を試みています。";
	private const string HELP_WAIT_MATCHING = "対戦相手を待っています。";
	private const string HELP_WAIT_START = "対戦の準備が完了したら OK ボタンを押してください。";
	private const string HELP_START = "対戦相手の準備完了待ちです。";
	private const string HELP_MAIN = "サーバーに接続中です。";
	/// <summary>
	/// Index of the chosen save data, -1 until one is picked. initJoinRoomSelect loads it in free
	/// mode.
	/// </summary>
	private int selectSaveData = -1;

	// タブBGM
	private string bgmNameBk = string.Empty;

	public OnlineLayer()
	{
	}

	/// <summary>
	/// Adds the layer to a new GameObject and stores the event runner and mode, but does not call
	/// init, so init must run before the first update.
	/// </summary>
	public static OnlineLayer create(EventExcute eventexecute, int mode)
	{
		GameObject obj = new GameObject("OnlineLayer");
		OnlineLayer instance = obj.AddComponent<OnlineLayer>();
		instance.eventExecute = eventexecute;
		instance._mode = mode;
		return instance;
	}

	void Start()
	{
		baseStart();
	}

	void Update()
	{
		baseUpdate();
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	public void init()
	{
		// Remembers the BGM playing before the switch so getBackUpBGM can hand it back to the
		// caller.
		bgmNameBk = SoundUtil.getNowPlayBGMName();
		SoundUtil.playBGM("online", true);
		phase = Phase.INIT_MESSAGE;
		connectCnt = 0;
		cd_enemyClone = null;

		// When eventExecute already holds a network system, the tap screen is skipped below and
		// the layer goes straight to room selection.
		bool debugInit = false;
		if (eventExecute.psys != null) {
			psys = eventExecute.psys;
			debugInit = true;
		}

		// 選択データ初期化
		selectSaveData = -1;

		// 背景
		back = GameWindow.create(new Vector2(640, 960), "system/window_set");
		back.setPosition(0, 960, 0);
		back.setColor(0.2f, 0.2f, 0.2f);
		this.addChild(back);

		// セーブデータ一覧を初期化
		if (_mode == ComConst.ONLINE_BATTLE_MODE_FREE) {
			// Only free mode gets a save list. In normal mode saveWindow stays null, which the
			// shared helpers check before touching it.
			saveWindow = SaveWindow.create(eventExecute, SaveWindow.WindowType.ONLINE);
			saveWindow.setPosition(0, 960, -10);
			saveWindow.setScrollFlag(false);
			saveWindow.setActive(false);
			this.addChild(saveWindow);
		} else {
			saveWindow = null;
		}

		// ダミータブ作成
		if (_mode == ComConst.ONLINE_BATTLE_MODE_FREE) {
			dummyTabMask = GameSprite.create("system/box_1");
			dummyTabMask.setScale(640, 96);
			dummyTabMask.setPosition(0, 96, -1000); // system_1 のサイズが高さ96なので下に描いて隠す
			dummyTabMask.setColor(0, 0, 0);
			this.addChild(dummyTabMask);
		}

		// 選択肢
		selectMessage = SelectMessage.create();
		selectMessage.setPosition(10, 920, -400);
		selectMessage.setHorizon(true);
		selectMessage.setAnchor(Vector2.zero);
		this.addChild(selectMessage);

		// ヘルプ
		helpWindow = HelpWindow.create();
		// 640 - 480 puts the help window at y 160.
		helpWindow.setPosition(0, 640 - 480, -400);
		helpWindow.setText(HELP_INIT);
		this.addChild(helpWindow);

		// 待ち画面
		waitSprite = WaitSprite.create(1, 152);
		// The wait sprite shows the startup notice first and is reused later by onlineError for
		// the connection error text.
		waitSprite.setPosition(0, 640, -4000);
		waitSprite.error(WAIT_INIT_MESSAGE);
		this.addChild(waitSprite);

		// 初めウェイト画面を表示
		waitSprite.setActive(true);

		// デバイスをタッチしたらスタート
		btn = GameButton.create(GameObject.Find("Main Camera").GetComponent<Camera>(), new Vector2(640, 960));
		btn.setPosition(0, 960, 0); // システムが出来上がるまで見えないようにしておく
		btn.setActionType(GameButton.ACTION_TYPE.UP);
		// The full-screen button stays invisible and only catches the tap that leaves INIT_MESSAGE
		// or ERROR.
		btn.setVisible(false);
		this.addChild(btn);

		if (debugInit) {

			// タブウィンドウ作成
			initPsysWindows();

			// 部屋を選ばせる
			waitSprite.setActive(false);
			helpWindow.setText(HELP_CONNECT_SERVER);
			selectMessage.delete();
			selectMessage.init(new string[] { "戻る" });
			// initJoinRoomSelect below sets phase again to JOIN_ROOM_SELECT, so this path actually
			// starts in room selection.
			phase = Phase.WAIT_MATCHING;
			selectSaveData = eventExecute.saveData.ID;
			eventExecute.load(selectSaveData);
			setOnlineEvent(string.Empty);
			initJoinRoomSelect();
			connectCnt = 0;
		}

		// 全体更新
		updateAllForced();
	}

	/// <summary>
	/// ネットワークウィンドウ作成
	/// </summary>
	private void initPsysWindows()
	{
		// ルーム選択
		roomSelectWindow = RoomSelectWindow.create(eventExecute);
		// RoomSelectWindow.create reads psys's room list to build its cells, so this helper runs
		// only after psys is set in init or updateInitMessage.
		roomSelectWindow.setPosition(0, 960, -10);
		roomSelectWindow.setScrollFlag(false);
		roomSelectWindow.setActive(false);
		this.addChild(roomSelectWindow);

		// マッチング画面
		matchWindow = MatchWindow.create(eventExecute);
		matchWindow.setPosition(0, 960, -10);
		matchWindow.setActive(false);
		this.addChild(matchWindow);
	}

	/// <summary>
	/// 更新処理
	/// 戻り値が true で戻る
	/// </summary>
	public bool update()
	{
		// Returns true once phase reaches BATTLE or BACK. The caller tells the two apart through
		// isBattleStartByNormalMode or the online event.
		if (_mode == ComConst.ONLINE_BATTLE_MODE_FREE) {
			return updateFreeBattle();
		} else {
			return updateNormalBattle();
		}
	}

	/// <summary>
	/// フリーバトル更新
	/// </summary>
	private bool updateFreeBattle()
	{
		switch (phase) {
		case Phase.INIT_MESSAGE:
			updateInitMessage();
			break;
		case Phase.CONNECT_SERVER:
			updateConnectServer();
			break;
		case Phase.CHARA_SELECT:
			updateCharaSelect();
			break;
		case Phase.SELECT:
			updateSelect();
			break;
		case Phase.JOIN_ROOM_SELECT:
			updateJoinRoomSelect();
			break;
		case Phase.JOIN_ROOM:
			updateJoinRoom();
			break;
		case Phase.WAIT_MATCHING:
			updateWaitMatching();
			break;
		case Phase.WAIT_START:
			updateWaitStart();
			break;
		case Phase.START:
			updateStart();
			break;
		case Phase.ERROR:
			updateErrorMessage();
			break;
		}

		// Resetting to CONNECT_SERVER makes a later update resume at the server check instead of
		// returning true again.
		if (phase == Phase.BATTLE) {
			phase = Phase.CONNECT_SERVER;
			return true;
		}

		if (phase == Phase.BACK) {
			phase = Phase.CONNECT_SERVER;
			// Leaving tears down the network system and clears the online event so no battle
			// script name remains.
			eventExecute.deletePhotonSysytem();
			setOnlineEvent(string.Empty);

			// タブBGM戻し
			SoundUtil.playBGM("title", true);
			return true;
		}

		return false;
	}

	/// <summary>
	/// 通常対戦処理
	/// </summary>
	private bool updateNormalBattle()
	{
		switch (phase) {
		case Phase.INIT_MESSAGE:
			updateInitMessage();
			break;
		case Phase.CONNECT_SERVER:
			updateConnectServer();
			break;
		case Phase.JOIN_ROOM_SELECT:
			updateJoinRoomSelect();
			break;
		case Phase.JOIN_ROOM:
			updateJoinRoom();
			break;
		case Phase.WAIT_MATCHING:
			updateWaitMatching();
			break;
		case Phase.WAIT_START:
			updateWaitStart();
			break;
		case Phase.START:
			updateStart();
			break;
		case Phase.ERROR:
			updateErrorMessage();
			break;
		}

		// Normal mode marks a battle start with _isBattleByNormalMode instead of setting an online
		// event.
		if (phase == Phase.BATTLE) {
			phase = Phase.CONNECT_SERVER;
			_isBattleByNormalMode = true;
			return true;
		}

		if (phase == Phase.BACK) {
			phase = Phase.CONNECT_SERVER;
			_isBattleByNormalMode = false;
			eventExecute.deletePhotonSysytem();
			setOnlineEvent(string.Empty);
			return true;
		}

		return false;
	}

	/// <summary>
	/// エラー状態へ移行
	/// </summary>
	private void onlineError()
	{
		// エラーへ移行
		phase = Phase.ERROR;
		// saveWindow is null in normal mode. The room and match windows exist here because
		// initPsysWindows runs before any phase that can call this.
		if (saveWindow != null)
		{
			saveWindow.setScrollFlag(true);
			saveWindow.updateCellColor(-1, true);
			saveWindow.setActive(false);
		}
		roomSelectWindow.setScrollFlag(true);
		roomSelectWindow.setActive(false);
		matchWindow.setActive(false);
		selectMessage.delete();
		// Unlike onlineEnd, the error path shows the wait sprite and waits in ERROR for a tap
		// before moving to BACK.
		waitSprite.error(WAIT_ERROR_MESSAGE);
		waitSprite.setActive(true);
		helpWindow.setText(HELP_ERROR);

		updateAllForced();
	}

	/// <summary>
	/// オンラインを終了する
	/// </summary>
	private void onlineEnd()
	{
		// 戻る
		phase = Phase.BACK;
		if (saveWindow != null)
		{
			saveWindow.setScrollFlag(true);
			saveWindow.updateCellColor(-1, true);
			saveWindow.setActive(false);
		}
		roomSelectWindow.setScrollFlag(true);
		roomSelectWindow.setActive(false);
		matchWindow.setActive(false);
		selectMessage.delete();
		// Phase is already BACK, so the next update returns true to the caller.
		updateAllForced();

		// 処理はタブに返す
	}

	/// <summary>
	/// 初期メッセージの更新処理
	/// </summary>
	private void updateInitMessage()
	{
		//--------------------------
		// タブウィンドウ作成
		//--------------------------
		if (btn.isButtonAction()) {
			waitSprite.setActive(false);
			helpWindow.setText(HELP_CONNECT_SERVER);
			selectMessage.delete();
			selectMessage.init(new string[] { "戻る" });

			// An existing network system is reused; otherwise eventExecute creates a new one.
			if (eventExecute.psys == null) {
				psys = eventExecute.createPhotonSystem("test");
			} else {
				psys = eventExecute.psys;
			}

			initPsysWindows();
			updateAllForced();
			phase = Phase.CONNECT_SERVER; // サーバーチェックへ
		}
	}

	/// <summary>
	/// エラーメッセージの更新処理
	/// </summary>
	private void updateErrorMessage()
	{
		if (btn.isButtonAction()) {
			phase = Phase.BACK;
		}
	}

	/// <summary>
	/// サーバー接続状態遷移
	/// </summary>
	private void updateConnectServer()
	{
		// サーバーに接続したら
		// マッチングエラーが起こるまで進む
		if (psys.getLobbyStatus() == PhotonSystem.JOIN_LOBBY_STATUS.SUCCESS) {
			// On lobby success, free mode moves to save selection and normal mode goes straight to
			// room selection.
			connectCnt = 0;
			if (_mode == ComConst.ONLINE_BATTLE_MODE_FREE) {
				initCharaSelect();
			} else {
				initJoinRoomSelect();
			}
		} else if (checkConnect()) {
			// 一定時間接続できない場合
			// 切断
			onlineError();
		} else {
			// 戻る押下んできる
			int selectBtn = selectMessage.updateSelectBtn();
			if (selectBtn == 0) {
				// 戻る
				onlineEnd();
			}
			// Counts only while still waiting. After 1800 counts checkConnect reports a timeout,
			// which is 30 seconds if update runs 60 times a second.
			connectCnt++;
		}
	}

	/// <summary>
	/// キャラ選択へ
	/// </summary>
	private void initCharaSelect()
	{
		// Reached from the server check, the SELECT back choice, and the back buttons in room
		// choice and joining. It clears the save list highlight with updateCellColor(-1, true) and
		// turns scrolling back on.
		phase = Phase.CHARA_SELECT;
		if (saveWindow != null)
		{
			saveWindow.setActive(true);
			saveWindow.setScrollFlag(true);
			saveWindow.updateCellColor(-1, true);
		}
		roomSelectWindow.setScrollFlag(true);
		roomSelectWindow.setActive(false);
		matchWindow.setActive(false);
		helpWindow.setText(HELP_CHARA_SELECT);
		selectMessage.delete();
		selectMessage.init(new string[] { "戻る" });
		updateAllForced();
	}

	/// <summary>
	/// キャラ選択更新
	/// </summary>
	private void updateCharaSelect()
	{
		//--------------------------
		// キャラ選択
		//--------------------------
		int select = saveWindow.update();
		// saveWindow.update returns -1 until a cell is tapped, and that cell's index after a tap.
		if (select != -1) {
			// キャラ選択完了

			// 選択音
			SoundUtil.playSE("enter");

			// データを記憶
			selectSaveData = select;

			// 使用されている欄にフチ
			saveWindow.updateCellColor(select, false);

			// 使用可能状態で「決定」
			// 不可能状態なら「戻る」のみ
			selectMessage.delete();
			// Data flagged unusable only gets 戻る, so room selection cannot be reached with it.
			if (saveWindow.isUseFlag(select)) {
				selectMessage.init(new string[] { "戻る", "決定" });
			} else {
				selectMessage.init(new string[] { "戻る" });
			}

			// 操作不可能へ
			saveWindow.setScrollFlag(false);
			phase = Phase.SELECT;
			updateAllForced();
		} else {
			// 戻る押下んできる
			int selectBtn = selectMessage.updateSelectBtn();
			if (selectBtn == 0) {
				// 戻る
				onlineEnd();
			}
		}
	}

	/// <summary>
	/// セレクト更新
	/// </summary>
	private void updateSelect()
	{
		//--------------------------
		// 選択した
		//--------------------------
		int select = selectMessage.updateSelectBtn();
		// Button indexes follow the array given to selectMessage.init: 0 is 戻る and 1 is 決定.
		if (select != -1) {
			if (select == 0) {
				initCharaSelect();
			}
			if (select == 1) {
				// マッチングスタート
				initJoinRoomSelect();
			}
		}
	}

	/// <summary>
	/// ルーム選択へ
	/// </summary>
	private void initJoinRoomSelect()
	{
		phase = Phase.JOIN_ROOM_SELECT;
		if (saveWindow != null)
		{
			saveWindow.setScrollFlag(true);
			saveWindow.setActive(false);
		}
		roomSelectWindow.setScrollFlag(true);
		roomSelectWindow.setActive(true);
		matchWindow.setActive(false);
		helpWindow.setText(HELP_JOIN_ROOM_SELECT);
		selectMessage.delete();
		selectMessage.init(new string[] { "戻る" });
		// Only free mode has a chosen save to load; normal mode skips the load.
		if (saveWindow != null)
		{
			eventExecute.load(selectSaveData);
		}
		// Clears the online event on each return to room selection, so an earlier battle_online
		// value does not remain.
		setOnlineEvent(string.Empty);
		updateAllForced();
	}

	/// <summary>
	/// ルーム選択更新
	/// </summary>
	private void updateJoinRoomSelect()
	{
		//--------------------------
		// ルーム選択
		//--------------------------
		int joinR = roomSelectWindow.update();
		// roomSelectWindow.update already rejects rooms holding two or more players, so joinR had
		// space when it was tapped.
		if (joinR != -1) {
			// 入る前の音
			SoundUtil.playSE("enter");

			// キャラ選択完了
			phase = Phase.JOIN_ROOM;
			roomSelectWindow.setScrollFlag(true);
			roomSelectWindow.setActive(false);
			helpWindow.setText(HELP_JOIN_ROOM);
			// updateJoinRoom then polls the outcome of this join through getRoomStatus.
			psys.joinRoom(joinR);
			connectCnt = 0;
		}

		//--------------------------
		// 戻るを選択した場合
		//--------------------------
		int selectBtn = selectMessage.updateSelectBtn();
		if (selectBtn == 0) {
			// 戻る
			if (_mode == ComConst.ONLINE_BATTLE_MODE_FREE) {
				// キャラ選択へ
				initCharaSelect();
			} else {
				// 終了
				onlineEnd();
			}
			connectCnt = 0;
		}
	}

	/// <summary>
	/// ルーム入室トライ
	/// </summary>
	private void updateJoinRoom()
	{
		//--------------------------
		// 入室成功
		//--------------------------
		if (psys.getRoomStatus() == PhotonSystem.JOIN_ROOM_STATUS.SUCCESS) {
			// On success, joinRoom fills this player's battle data and send flags before waiting
			// for the opponent.
			phase = Phase.WAIT_MATCHING;
			joinRoom();
			connectCnt = 0;
		} else if (psys.getRoomStatus() == PhotonSystem.JOIN_ROOM_STATUS.ERROR) {
			// 入室エラー
			initJoinRoomSelect();
			// A failed join returns to the room list instead of the error screen.
			connectCnt = 0;
		} else if (checkConnect()) {
			//--------------------------
			// 通信ができない
			//--------------------------
			onlineError();
		} else {
			//--------------------------
			// 戻る選択
			//--------------------------
			int selectBtn = selectMessage.updateSelectBtn();
			if (selectBtn == 0) {
				// 戻る
				if (_mode == ComConst.ONLINE_BATTLE_MODE_FREE) {
					initCharaSelect();
				} else {
					onlineEnd();
				}
				connectCnt = 0;
			} else {
				// Only a tick with no status, no timeout and no back press counts toward the
				// timeout.
				connectCnt++;
			}
		}
	}

	/// <summary>
	/// 自分入室
	/// </summary>
	private void joinRoom()
	{
		// キャラデータを自分のプレイヤーにセットする
		psys.myPlayer.cd = eventExecute.createCharaDataForBattle(_mode == ComConst.ONLINE_BATTLE_MODE_NORMAL);

		// HPとSPの回復
		psys.myPlayer.cd.updateMaxParam();

		// ユーザーIDをセットする
		psys.myPlayer.cd.UserId = eventExecute.sdao.getMBUserId();

		// 取得したユーザーIDからランクの割り出し
		psys.myPlayer.createDummyData();

		// 何もしてない相手の前に敵データを送ってくる可能性があるので送らない状態に
		psys.myPlayer.sendCharaALL = true;
		// The End flags start false, and updateWaitMatching and updateStart wait until every
		// listed player object reports them true.
		psys.myPlayer.sendCharaALLEnd = false;

		psys.myPlayer.sendMatching = true;
		psys.myPlayer.sendMatchingEnd = false;
		psys.myPlayer.startBattle = false;

		// ヘルプウィンドウ文字
		helpWindow.setText(HELP_WAIT_MATCHING);

		matchWindow.setActive(true);
		// Slot 0 is this player and slot 1 the opponent, which stays empty until
		// updateWaitMatching finds one.
		matchWindow.draw(0, psys.myPlayer);
		matchWindow.draw(1, null);
		matchWindow.setOK(0, false);
		matchWindow.setOK(1, false);

		// 選択メッセージ
		selectMessage.delete();
		selectMessage.init(new string[] { "戻る" });
	}

	/// <summary>
	/// 自分退室
	/// </summary>
	private void leftRoom()
	{
		// Called before initJoinRoomSelect by the back paths of WAIT_MATCHING and WAIT_START. It
		// empties both match slots, then leaves the room.
		matchWindow.setActive(false);
		matchWindow.draw(0, null);
		matchWindow.draw(1, null);
		matchWindow.setOK(0, false);
		matchWindow.setOK(1, false);
		psys.leftRoom();
	}

	/// <summary>
	/// Copy of the opponent's battle data, taken when matching completes. getEnemyCharaDataClone
	/// returns it and init resets it to null.
	/// </summary>
	private CharaData cd_enemyClone = null;

	/// <summary>
	/// 相手プレイヤー待ち
	/// </summary>
	private void updateWaitMatching()
	{
		//--------------------------
		// 2人揃ったら次へ
		//--------------------------
		if (psys.playerCnt == 2) {
			//--------------------------
			// 相手プレイヤー探しOK
			//--------------------------
			// 相手を探す
			bool sendOk = true;
			// i_other ends as the last listed object other than myPlayer.
			PhotonGameObject i_other = null;
			foreach (PhotonGameObject i in psys.getObjectList()) {
				// sendOk needs every listed object, this player included, to have finished sending
				// its chara data.
				if (!i.sendCharaALLEnd) {
					sendOk = false;
				}
				if (psys.myPlayer != i) {
					i_other = i;
				}
			}

			if (sendOk && i_other != null) {
				// 相手と自分が準備OKのフラグがあれば
				phase = Phase.WAIT_START;

				// ヘルプウィンドウ文字
				helpWindow.setText(HELP_WAIT_START);

				// 選択メッセージ
				selectMessage.delete();
				selectMessage.init(new string[] { "戻る", "OK" });
				matchWindow.draw(1, i_other);
				matchWindow.setOK(0, false);
				// The opponent's OK mark mirrors its startBattle flag, which it may already have
				// set.
				matchWindow.setOK(1, i_other.startBattle);

				// 相手のデータを複製して保持しておく
				cd_enemyClone = i_other.cd.clone();
				// Returning skips the timeout and back checks on the tick the match is made.
				return;
			}
		}

		// connectCnt is not incremented in this phase, so here checkConnect mostly reflects the
		// server error status.
		if (checkConnect()) {
			// 通信ができない
			onlineError();
		} else {
			// 戻る選択
			int selectBtn = selectMessage.updateSelectBtn();
			if (selectBtn == 0) {
				// 戻る
				leftRoom();
				initJoinRoomSelect();
				connectCnt = 0;
			}
		}
	}

	/// <summary>
	/// バトル開始物開始準備
	/// </summary>
	private void updateWaitStart()
	{
		//--------------------------
		// 切断検知
		//--------------------------
		if (psys.playerCnt != 2) {
			// 切断された
			phase = Phase.WAIT_MATCHING;
			// Losing the opponent sends this player back to waiting, with fresh data and send
			// flags from joinRoom.
			joinRoom();
			connectCnt = 0;
			return;
		} else {
			//--------------------------
			// 相手OK検知
			//--------------------------
	

			// マッチング相手を探す
			if (psys.playerCnt == 2) {
				PhotonGameObject i_other = null;
				foreach (PhotonGameObject i in psys.getObjectList()) {
					if (psys.myPlayer != i) {
						i_other = i;
					}
				}

				if (i_other != null) {
					// Refreshes the opponent's OK mark every tick while waiting.
					matchWindow.setOK(1, i_other.startBattle);
				}
			}
		}
		

		if (checkConnect()) {
			// 通信ができない
			onlineError();
		} else {
			//--------------------------
			// 操作
			//--------------------------
			int selectBtn = selectMessage.updateSelectBtn();
			if (selectBtn == 0) {
				// 戻る
				leftRoom();
				initJoinRoomSelect();
				connectCnt = 0;
			} else if (selectBtn == 1) {
				// バトル開始
				// カウントリセット
				phase = Phase.START;

				// 選択メッセージ
				selectMessage.delete();
				selectMessage.init(new string[] { "戻る" });

				// ヘルプウィンドウ文字
				helpWindow.setText(HELP_START);

				// 送ってる本人になったので解除
				psys.myPlayer.sendMatching = true;

				// 相手のOK確認
				psys.myPlayer.startBattle = true;

				matchWindow.setOK(0, true);				

				connectCnt = 0;
			}
		}
	}

	/// <summary>
	/// スタート状態
	/// </summary>
	private void updateStart()
	{
		//--------------------------
		// バトルスタート
		//--------------------------
		if (psys.playerCnt == 2) {
			// The battle starts only when every listed object has sendMatchingEnd set.
			bool startOk = true;
			foreach (PhotonGameObject i in psys.getObjectList()) {
				if (!i.sendMatchingEnd) {
					startOk = false; 
				}
			}
			if (startOk) {
				phase = Phase.BATTLE;

				if (_mode == ComConst.ONLINE_BATTLE_MODE_FREE) {
					// Seeds Unity's random state from elapsed time, e.g. 12.5 seconds gives
					// 1250000, before the battle event name is stored.
					int randSeed1 = (int)(Time.time * 100000);
					Random.InitState(randSeed1);

					setOnlineEvent("battle_online");
				}

				selectMessage.delete();
				// sendMatching goes back to false once the battle begins.
				psys.myPlayer.sendMatching = false;
				return;
			} else {
				// マッチング相手を探す
				if (psys.playerCnt == 2) {
					PhotonGameObject i_other = null;
					foreach (PhotonGameObject i in psys.getObjectList()) {
						if (psys.myPlayer != i) {
							i_other = i;
						}
					}

					if (i_other != null) {
						matchWindow.setOK(1, i_other.startBattle);
					}
				}
			}
		} else {
			// ルーム再参加
			// 自分の送信状態を初期化
			phase = Phase.WAIT_MATCHING;
			// Dropping below two players rebuilds this player's data and flags through joinRoom
			// and waits again.
			joinRoom();
			connectCnt = 0;
			return;
		}

		//--------------------------
		// 通信ができない
		//--------------------------
		if (checkConnect()) {
			onlineError();
		} else {
			//--------------------------
			// 操作
			//--------------------------
			int selectBtn = selectMessage.updateSelectBtn();
			// Here 戻る does not leave the room; it only returns to waiting for the opponent.
			if (selectBtn == 0) {
				// ルーム再参加
				// 自分の送信状態を初期化
				phase = Phase.WAIT_MATCHING;
				joinRoom();
				connectCnt = 0;
			}
		}
	}

	/// <summary>
	/// 通信タイムアウトをチェック
	/// </summary>
	private bool checkConnect()
	{
		//--------------------------
		// Photonのエラー検知
		//--------------------------
		if (psys.getServerStatus() == PhotonSystem.CONNECT_SERVER_STATUS.ERROR) {
			//--------------------------
			// 通信ができない
			//--------------------------
			return true;
		} else if (connectCnt >= 60 * 30) {
			// 60 * 30 is 1800 counts of connectCnt, which grows only in CONNECT_SERVER and
			// JOIN_ROOM.
			return true;
		}
		return false;
	}

	/// <summary>
	/// 使用するスクリプトイベントの名称を取得.
	/// </summary>
	/// <returns></returns>
	public string getOnlineEvent()
	{
		// The event name lives in eventExecute's game data under system, online, event as a
		// string, the same key setOnlineEvent writes.
		return eventExecute.getGameData("system", "online", "event", "string").getValueString();
	}

	/// <summary>
	/// 使用するスクリプトイベント名称を設定.
	/// </summary>
	public void setOnlineEvent(string eventName)
	{
		eventExecute.setGameData("system", "online", "event", "string", eventName);
	}

	/// <summary>
	/// Set true when normal mode reaches BATTLE and false when it reaches BACK; free mode does not
	/// change it.
	/// </summary>
	private bool _isBattleByNormalMode = false;

	/// <summary>
	/// 通常対戦によるストライクかどうか
	/// </summary>
	/// <returns></returns>
	public bool isBattleStartByNormalMode()
	{
		return _isBattleByNormalMode;
	}

	/// <summary>
	/// 対象の CharaData を複製して取得する.
	/// </summary>
	public CharaData getEnemyCharaDataClone()
	{
		// Null until a match completes in updateWaitMatching.
		return cd_enemyClone;
	}

	public string getBackUpBGM()
	{
		// Name of the BGM that was playing before init switched to the online track.
		return bgmNameBk;
	}

	/// <summary>
	/// 削除処理
	/// こいつで残っている子供は全部消します
	/// 子供で親を消すとバグ発生の可能性あり
	/// </summary>
	public void delete()
	{
		// The save and room windows get their own delete calls before removeChildAll removes every
		// child.
		if (saveWindow != null)
		{
			saveWindow.delete();
		}
		if (roomSelectWindow != null)
		{
			roomSelectWindow.delete();
		}
		this.removeChildAll();
	}
}
