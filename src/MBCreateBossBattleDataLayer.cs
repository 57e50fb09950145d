/*
 * Uploads one BossBattleData to the MB server and reports whether it worked. The caller calls
 * create, then init and setSendBossBattleData, then calls update each frame until it returns true,
 * and finally reads isSuccess. update runs a phase machine: CREATE_START converts the data and
 * starts an asynchronous upsert job, CREATE polls that job by ID after a minimum wait, and ERROR
 * shows a message until the full-screen button is released before moving to END.
 */
using UnityEngine;

/**
 * ボスバトルデータ作成
 */
public class MBCreateBossBattleDataLayer : BaseLayer {
	//フェーズ
	public enum Phase{
		MAIN,
		CREATE_START,
		CREATE,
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
	private const string HELP_CREATE	= "学習結果を送信しています。";

	//現在フェーズ
	private Phase phase	= Phase.MAIN;
	/// <summary>
	/// This is where the ERROR phase goes once the button is pressed; startError sets it.
	/// </summary>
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
	//送信するボスデータ
	private BossBattleData bossData	= null;

	/**
	 * インスタンスを作る
	 */
	public static MBCreateBossBattleDataLayer create(EventExcute eventexecute){
		GameObject ob					= new GameObject("MBCreateBossBattleDataLayer");
		MBCreateBossBattleDataLayer fade = ob.AddComponent<MBCreateBossBattleDataLayer>();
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
		// Success starts as true and is cleared only when the job ends in failure.
		setSuccess(true);
		// init sets CREATE_START directly, so the upload starts on the first update call after
		// init.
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
	 * 送信するデータセットを行う
	 */
	public void setSendBossBattleData(BossBattleData data){
		// This must be called before the first update after init, because startCreate converts
		// bossData at that point.
		bossData					= data;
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

		//サーバにボスデータを新規作成する
		NCMB.NCMBObject createData		= MBUtil.toMBBossBattleData(bossData);
		// upsert returns a job ID; CREATE polls checkResult with that ID.
		nowJobId				= eventExecute.mbSystem.upsert(createData);
		//メッセージ
		helpWindow.setText(HELP_CREATE);
		phase					= Phase.CREATE;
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
		// Until the job ends, this returns and checks again on the next frame.
		if(result.isEnd){
			waitSprite.setActive(false);
			//設計上、削除しない以上 upsertResult == null にはならない
			if(result.success){
				//ボスデータの登録成功
				NCMB.NCMBObject upsertResult			= result.getUpsertResult();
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
		}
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
		// This adds each frame's time; at 0.016 s per frame, 31 frames give 0.496 and the 32nd
		// frame passes 0.5.
		nowTime			+= Time.deltaTime;
		if(nowTime >= connectTimeMin){
			return true;
		}else{
			return false;
		}
	}
	//開放
	public void delete(){
		// delete removes the child objects that init added.
		removeChildAll();
	}

}
