/*
 * Creates or logs into the backend account behind a wait sprite. init picks sign-up when no user
 * ID is stored and login otherwise, and the caller then calls update each frame until it returns
 * true. Either path starts an MBSystem job, waits at least connectTimeMin and then polls the job.
 * On success it stores the ID, password and object ID; on failure it shows the error code and
 * waits for a tap on a full-screen button, after which isReturnTitle reports true.
 */
using UnityEngine;

/**
 * バックエンドのユーザー登録・ログイン
 */
public class MBLoginLayer : BaseLayer {
	//フェーズ
	public enum Phase{
		/// <summary>
		/// update takes no action in MAIN, so a layer on which init or initFirst was never called
		/// keeps returning false.
		/// </summary>
		MAIN,
		SIGN_UP_START,
		LOGIN_START,
		CONNECT,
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
	private const string HELP_SIGN_UP	= "ユーザーIDを作成しています。";
	private const string HELP_LOGIN		= "ログインしています。";
	//ユーザIDの長さ(最大10文字)
	private const int USER_ID_LENGTH	= 10;

	//現在フェーズ
	private Phase phase	= Phase.MAIN;
	/// <summary>
	/// The phase entered once the error screen is tapped; startError sets it.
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
	//エラーで終わったらタイトルへ戻る
	private bool returnTitleFlag	= false;

	/**
	 * インスタンスを作る
	 */
	public static MBLoginLayer create(EventExcute eventexecute){
		GameObject ob					= new GameObject("MBLoginLayer");
		MBLoginLayer layer				= ob.AddComponent<MBLoginLayer>();
		layer.setObjectType(layer.GetType());
		layer.eventExecute				= eventexecute;
		return layer;
	}
	void Start () {
		baseStart ();
	}

	private void Update () {
		baseUpdate();
	}

	/**
	 * ログインが必要か(ユーザIDがまだ無い)
	 */
	public bool isNeedLogin(){
		return string.Empty.Equals(eventExecute.sdao.getMBUserId());
	}

	/**
	 * 初期化：ログイン(ユーザIDが無ければ新規登録)
	 */
	public void init(){
		initWindow();
		if(string.Empty.Equals(eventExecute.sdao.getMBUserId())){
			phase					= Phase.SIGN_UP_START;
		}else{
			phase					= Phase.LOGIN_START;
		}
	}

	/**
	 * 初期化：初回起動時の新規登録
	 */
	public void initFirst(){
		initWindow();
		phase						= Phase.SIGN_UP_START;
	}

	/**
	 * 画面を作る
	 */
	private void initWindow(){
		//自分の背景に黒く塗る
		GameWindow win				= GameWindow.create(new Vector2(640.0f, 960.0f));
		win.setPosition(0.0f, 960.0f);
		win.setColor(0.5f, 0.5f, 0.5f, 0.0f);
		addChild (win);
		//ヘルプウィンドウ
		helpWindow					= HelpWindow.create ();
		helpWindow.setPosition(0.0f, 64.0f, -100.0f);
		helpWindow.setText(HELP_LOGIN);
		addChild(helpWindow);
		//読み込み中
		waitSprite					= WaitSprite.create();
		waitSprite.setPosition(0.0f, 640.0f, -4000.0f);
		waitSprite.setText(WAIT_MSG_CONNECT);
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
		//新規登録
		}else if(phase == Phase.SIGN_UP_START){
			startSignUp();
		//ログイン
		}else if(phase == Phase.LOGIN_START){
			startLogin();
		}else if(phase == Phase.CONNECT){
			updateConnect();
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
	 * エラーで終わり、タイトルへ戻るか
	 */
	public bool isReturnTitle(){
		return returnTitleFlag;
	}

	/**
	 * 新規登録を呼び出す(ユーザIDとパスワードを作る)
	 */
	private void startSignUp(){
		waitSprite.setText(WAIT_MSG_CONNECT);
		waitSprite.setActive(true);
		initConnectTime();

		// GUID format "N" gives 32 hex digits with no hyphens; the ID keeps the first 10 and the
		// password uses all 32, each from a separate GUID.
		save_userid					= System.Guid.NewGuid().ToString("N").Substring(0, USER_ID_LENGTH);
		save_pass					= System.Guid.NewGuid().ToString("N");
		nowJobId					= eventExecute.mbSystem.signUp(save_userid, save_pass);
		helpWindow.setText(HELP_SIGN_UP);
		phase						= Phase.CONNECT;
	}

	/**
	 * 保存したユーザID、パスワードでログインを呼び出す
	 */
	private void startLogin(){
		waitSprite.setText(WAIT_MSG_CONNECT);
		waitSprite.setActive(true);
		initConnectTime();

		save_userid					= eventExecute.sdao.getMBUserId();
		save_pass					= eventExecute.sdao.getMBPass();
		nowJobId					= eventExecute.mbSystem.logIn(save_userid, save_pass);
		helpWindow.setText(HELP_LOGIN);
		phase						= Phase.CONNECT;
	}

	/**
	 * 新規登録・ログインのアップデート
	 */
	private bool updateConnect(){
		//接続が往復0.5秒未満なら待つ
		if(! waitMinConnectTime()){
			return false;
		}
		MBSystemExecuteData result = eventExecute.mbSystem.checkResult(nowJobId);
		// isEnd stays false while the request is pending, so this check repeats on later frames.
		if(result.isEnd){
			waitSprite.setActive(false);
			if(result.success){
				//アカウントを保存する
				eventExecute.sdao.setMBUserId(save_userid);
				eventExecute.sdao.setMBPass(save_pass);
				eventExecute.sdao.setMBUserObjectId(result.getUpsertResult().ObjectId);
				eventExecute.sdao.save();
				phase								= Phase.END;
			//接続エラー
			}else{
				returnTitleFlag						= true;
				// The error text keeps the backend code; nextPhase END means the tap after it
				// finishes the layer with returnTitleFlag set.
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
			// Moves to the phase startError stored; with END, update's final check returns true on
			// this same call.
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
		// Time.deltaTime accumulates per call, so with one call a frame at 60 fps the 0.5 s
		// minimum is met around the 30th call.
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
