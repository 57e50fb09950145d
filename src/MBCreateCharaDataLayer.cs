/*
 * Uploads the player's current character to the MB server, or quietly flags the user as unfair
 * instead of uploading. The caller calls create and init, then calls update each frame until it
 * returns true, and reads isSuccess. startCreate first checks the connection through validatedao
 * and builds the NCMB object with an MBCharaDataValidate; if either step fails it moves to
 * DUMMY_CREATE. Otherwise it upserts with the user ID, an ACL and the version attached. CREATE
 * polls the job and saves the returned ObjectId and date, and ERROR waits for a button release
 * before END.
 */
using UnityEngine;

/**
 * キャラクター新規登録
 */
public class MBCreateCharaDataLayer : BaseLayer {
	//フェーズ
	public enum Phase{
		MAIN,
		CREATE_START,
		CREATE,
		DUMMY_CREATE,
		ERROR,
		END,
    }
	//EventExecute
	public EventExcute eventExecute;
	//メッセージ
	private HelpWindow helpWindow;
	private WaitSprite waitSprite;
	//汎用ボタン
	private GameButton btn;
	//char
	private const string HELP_CREATE	= "キャラクターデータを送信しています。";

	//現在フェーズ
	private Phase phase	= Phase.MAIN;
	private Phase nextPhase = Phase.END;
	//現在のジョブ番号
	private int nowJobId;
	//保存ユーザID、パスワード
	private string save_userid	= string.Empty;
	private string save_pass	= string.Empty;
	//接続時に最低限かけたい時間
	private float connectTimeMin	= 0.5f;
	//接続時の経過時間
	private float	nowTime;
	//メッセージ
	private const string WAIT_MSG_CONNECT = "CONNECTING";
	//結果
	private bool successFlag	= false;

	/**
	 * インスタンスを作る
	 */
	public static MBCreateCharaDataLayer create(EventExcute eventexecute){
		GameObject ob					= new GameObject("MBCreateCharaDataLayer");
		MBCreateCharaDataLayer fade 	= ob.AddComponent<MBCreateCharaDataLayer>();
		fade.setObjectType(fade.GetType());
		fade.eventExecute				= eventexecute;
		return fade;
	}
	void Start () {
		baseStart ();
	}

	private void Update () {
		baseUpdate();
	}
	/**
	 * 初期化(ただし、アクティブになるのはstartが行われてから)
	 */
	public void init(){
		setSuccess(true);
		phase						= Phase.CREATE_START;

		//自分の背景に黒く塗る
		GameWindow win				= GameWindow.create(new Vector2(640.0f, 960.0f));
		win.setPosition(0.0f, 960.0f);
		win.setColor(0.5f, 0.5f, 0.5f, 0.0f);
		addChild (win);
		//ヘルプウィンドウ
		helpWindow					= HelpWindow.create ();
		helpWindow.setPosition(0.0f, 64.0f, -100.0f);
		helpWindow.setText(HELP_CREATE);
		addChild(helpWindow);
		//読み込み中
		waitSprite					= WaitSprite.create();
		waitSprite.setPosition(0.0f, 640.0f, -4000.0f);
		waitSprite.setText("NOW LOADING");
		this.addChild(waitSprite);
		waitSprite.setActive(false);
		//エラー時に押すボタン
		btn							= GameButton.create(GameObject.Find("Main Camera").GetComponent <Camera>(), new Vector2(640.0f, 960.0f));
		btn.setPosition(0.0f, 960.0f, 0.0f);
		btn.setActionType (GameButton.ACTION_TYPE.UP);
		btn.setVisible(false);
		addChild(btn);
		//全更新を一回行う
		updateAllForced();

	}

	/**
	 * アップデート
	 */
	public bool update(){
		//表示開始待ち
		if(phase == Phase.MAIN){
		//サーバに送る
		}else if(phase == Phase.CREATE_START){
			startCreate();
		}else if(phase == Phase.CREATE){
			updateCreate();
		}else if(phase == Phase.DUMMY_CREATE){
			updateDummyCreate();
		//エラー
		}else if(phase == Phase.ERROR){
			updateError();
		}
		//終わっていたらtrue
		if(phase == Phase.END){
			return true;
		//終わってなければ false
		}else{
			return false;
		}
	}

	/**
	 * 結果を返す
	 */
	public bool isSuccess(){
		return successFlag;
	}
	/**
	 * 結果をセット
	 */
	public void setSuccess(bool flag){
		successFlag		= flag;
	}

	/**
	 * データ作成を呼び出す
	 */
	private void startCreate(){
		waitSprite.setText(WAIT_MSG_CONNECT);
		waitSprite.setActive(true);
		//待ち時間の初期化
		initConnectTime();

		//不正ユーザかどうかチェックする
		bool isCheckConnect						= true;
		// startConnect begins a validation session, which updateCreate closes with endConnect once
		// the upload job ends.
		eventExecute.validatedao.startConnect();
		if(! eventExecute.validatedao.validateConnect()){
			isCheckConnect						= false;
		}
		//validateオブジェクト作る
		MBCharaDataValidate validateData		= MBCharaDataValidate.create(eventExecute.userData);

		string savedChara						= eventExecute.dao.getMBCharaId();
		CharaData createCD						= eventExecute.createCharaData();
		createCD.Date							= eventExecute.dao.getDate();
		// A null object from MBUtil is handled like a failed connection check, and no upload is
		// made.
		NCMB.NCMBObject createData				= MBUtil.toMBCharaData(createCD, validateData);
		if(createData == null || isCheckConnect == false){
			//メッセージ
			helpWindow.setText(HELP_CREATE);
			phase					= Phase.DUMMY_CREATE;
		}else{
			//ユーザ情報をセットする(ユーザID)
			createData.Add("UserId", eventExecute.sdao.getMBUserId());
			//既に登録したとも情報があれば再取得しておく
			if(! string.Empty.Equals(savedChara)){
				// savedChara is the ObjectId saved by an earlier successful upload; setting it
				// here makes the upsert refer to that stored record.
				createData.ObjectId = savedChara;
			}
			//UserIdファイルのObjectIdがあれば活かしておく
			if(! string.Empty.Equals(eventExecute.sdao.getMBUserObjectId())){
				// The ACL is attached only when the user has an object ID: anyone may read, and
				// only that ID and the "ADMIN_USER_OBJECT_ID" entry may write.
				NCMB.NCMBACL acl = new NCMB.NCMBACL();
				acl.PublicReadAccess = true;
				acl.PublicWriteAccess = false;
				acl.SetWriteAccess(eventExecute.sdao.getMBUserObjectId (), true);
				acl.SetReadAccess(eventExecute.sdao.getMBUserObjectId (), true);
				acl.SetWriteAccess("ADMIN_USER_OBJECT_ID", true);
				acl.SetReadAccess("ADMIN_USER_OBJECT_ID", true);
				createData.ACL = acl;
			}
			//バージョンを入れる
			createData.Add("Ver", ComConst.NOW_VERSION);
			nowJobId				= eventExecute.mbSystem.upsert(createData);
			//メッセージ
			helpWindow.setText(HELP_CREATE);
			phase					= Phase.CREATE;
		}
	}

	/**
	 * データ作成のアップデート
	 */
	private bool updateCreate(){
		//接続が往復0.5秒未満なら待つ
		if(! waitMinConnectTime()){
			return false;
		}
		MBSystemExecuteData result = eventExecute.mbSystem.checkResult(nowJobId);
		if(result.isEnd){
			waitSprite.setActive(false);
			//設計上、削除しない以上 upsertResult == null にはならない
			if(result.success){
				//新規登録成功
				NCMB.NCMBObject upsertResult			= result.getUpsertResult ();
				Debug.Log("create:" + upsertResult.ObjectId + "," + upsertResult["UserId"] + "," + upsertResult["Name"]);
				//新規登録したオブジェクトのObjectIdを取得する
				string createdObjectId					= upsertResult.ObjectId;
				// Saving this ObjectId lets later calls to startCreate read it back through
				// getMBCharaId and reuse the same record.
				eventExecute.dao.setMBCharaId (createdObjectId);
				//キャラ作成日時を取得
				System.DateTime createdDate				= (System.DateTime)upsertResult.UpdateDate;
				string createdDateText					= MBUtil.toMBFormatDateTime(createdDate);
				eventExecute.dao.setMBCreateCharaDate (createdDateText);
				setSuccess(true);
				phase									= Phase.END;
			//接続エラー
			}else if(! string.Empty.Equals(result.errorCode)){
				setSuccess(false);
				startError(Phase.END, "CODE[" + result.errorCode + "]\n接続エラーが発生しました。");
			//何らかのエラー
			}else{
				setSuccess(false);
				startError(Phase.END, "CODE[" + result.errorCode + "]\n接続エラーが発生しました。");
			}
			//結果を削除
			eventExecute.mbSystem.deleteResult(nowJobId);
			//バリデーションを終了
			eventExecute.validatedao.endConnect();
		}
		return false;
	}

	/**
	 * ダミーで作成を行う。プレイには影響ないが戦績が残らないことでバレる
	 */
	private bool updateDummyCreate(){
		// The dummy path waits the same minimum time and then reports success, so the caller sees
		// nothing different; only the local unfair flag records what happened.
		if(! waitMinConnectTime()){
			return false;
		}
		waitSprite.setActive(false);
		Debug.Log (eventExecute.sdao.getMBUserId () + " を不正ユーザとして登録");
		eventExecute.sdao.setMBUnfairUserFlag(true);
		setSuccess(true);
		phase									= Phase.END;
		return false;
	}

	/**
	 * エラー表示
	 */
	private void startError(Phase nextPhase, string errorMsg){
		this.nextPhase						= nextPhase;
		waitSprite.setText(errorMsg);
		waitSprite.error(errorMsg);
		waitSprite.setActive(true);
		phase								= Phase.ERROR;
	}
	/**
	 * エラーのアップデート
	 */
	private bool updateError(){
		// Only a release on the full-screen button, which was set to ACTION_TYPE.UP, moves on from
		// the error screen.
		if(btn.isButtonAction()){
			waitSprite.setActive(false);
			phase							= nextPhase;
			return true;
		}
		return false;
	}
///////////////////////////////////////////////////////
//経過時間を数えていく
	/**
	 * 待ち時間の初期化
	 */
	private void initConnectTime(){
		nowTime			= 0.0f;
	}
	/**
	 * 0.5秒経過するまで待つ
	 * false = 経過してない
	 * true  = 経過した
	 */
	private bool waitMinConnectTime(){
		// nowTime is reset only by initConnectTime, so once the minimum time has passed, this
		// returns true on every later frame.
		nowTime			+= Time.deltaTime;
		if(nowTime >= connectTimeMin){
			return true;
		}else{
			return false;
		}
	}
	//開放
	public void delete(){
		removeChildAll();
	}

}
