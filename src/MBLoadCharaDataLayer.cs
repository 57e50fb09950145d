/*
 * Loads online character records for one of three load types into eventExecute.userData, first
 * from a local CSV cache file and then, when a refresh is due, from an NCMB query, as a state
 * machine driven by repeated update calls. The owner calls create, then init, then polls update
 * until it returns true; init picks the cache file name and the start phase, and each phase
 * handler sets the next phase. The cache file is read through CSVDataAccess in batches of 100 rows
 * per call, merged into CharaDataList, and checkCharaDataLoad decides whether the online query
 * runs. Fetched records replace matching entries, are renumbered and written back to the cache
 * file, while query failures and too-new data versions show a message and wait for a tap;
 * isSuccess reports the outcome.
 */
using System;
using System.Collections.Generic;

using NCMB;

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 協力データを読み込む画面
/// </summary>
public class MBLoadCharaDataLayer : BaseLayer
{
    /////////////////////////////////////////////////////
    //定数
    /////////////////////////////////////////////////////
    /// <summary>
    /// ヘルプメッセージ
    /// </summary>
    private const string HELP_LOAD = "対戦データを取得しています。";

    /// <summary>
    /// Now Loading
    /// </summary>
    private const string WAIT_MSG_LOCAL_LOAD = "NOW LOADING";

    /// <summary>
    /// Now Connecting
    /// </summary>
    private const string WAIT_MSG_CONNECT = "CONNECTING";

    /////////////////////////////////////////////////////
    //列挙
    /////////////////////////////////////////////////////
    /// <summary>
    /// 処理状態
    /// </summary>
    public enum Phase
    {
        /// <summary>
        /// Idle phase in which update does nothing; init never leaves the layer here, because it
        /// sets LOCAL_LOAD_START or a type-specific start phase.
        /// </summary>
        MAIN = 0,

        /// <summary>
        /// 大会データロード開始
        /// </summary>
        LOCAL_LOAD_START_TOURNAMENT = 1,

        /// <summary>
        /// レジェンドデータロード開始
        /// </summary>
        LOCAL_LOAD_START_LEGEND = 2,

        /// <summary>
        /// Start phase for the normal CHARA_DATA type; init keeps it when the type is neither
        /// TOURNAMENT nor LEGEND.
        /// </summary>
        LOCAL_LOAD_START = 3,

        /// <summary>
        /// Repeated on each update while loadLocalOnlineData reads the cache file, until
        /// csvloadDao.phase reaches 3.
        /// </summary>
        LOCAL_LOAD_CSV = 4,

        /// <summary>
        /// Single-call step that merges the read list into the user data and records which type is
        /// now cached.
        /// </summary>
        LOCAL_LOAD = 5,

        /// <summary>
        /// Builds and submits the online query, or switches to DUMMY_LOAD when validateConnect
        /// fails.
        /// </summary>
        LOAD_START = 6,

        /// <summary>
        /// Polls the submitted query job on each update once the minimum wait has passed.
        /// </summary>
        LOAD = 7,

        /// <summary>
        /// ダミーロード
        /// </summary>
        DUMMY_LOAD = 8,

        /// <summary>
        /// エラー
        /// </summary>
        ERROR = 9,

        /// <summary>
        /// Reached from the error screen after a version mismatch; update reloads FirstScene while
        /// in this phase.
        /// </summary>
        TITLE = 10,

        /// <summary>
        /// Final phase; update returns true here so the owner can read isSuccess and call delete.
        /// </summary>
        END = 11
    }

    /// <summary>
    /// データアクセス
    /// </summary>
    public class CSVDataAccess<T>
    {
        /// <summary>
        /// DAO
        /// </summary>
        public DataAccess<T> dao = null;

        /// <summary>
        /// Map
        /// </summary>
        public Dictionary<string, string> map = null;

        /// <summary>
        /// CSVReader
        /// </summary>
        public CSVReader<T> reader = null;

        /// <summary>
        /// CSVWriter
        /// </summary>
        public CSVWriter<T> writer = null;

        /// <summary>
        /// データリスト
        /// </summary>
        public List<T> dataList = null;

        /// <summary>
        /// データ数
        /// </summary>
        public int cnt = 0;

        /// <summary>
        /// 現在の処理データ番号
        /// </summary>
        public int nowIndex = 0;

        /// <summary>
        /// MethodInfo
        /// </summary>
        public System.Reflection.MethodInfo mi = null;

        /// <summary>
        /// フェーズ
        /// </summary>
        public int phase = 0;
    }

    /// <summary>
    /// 取得データ
    /// </summary>
    public enum LoadType
    {
        /// <summary>
        /// 通常取得
        /// </summary>
        CHARA_DATA,

        /// <summary>
        /// レジェンドのみ取得
        /// </summary>
        LEGEND,

        /// <summary>
        /// 大会用データ取得
        /// </summary>
        TOURNAMENT
    }


    /////////////////////////////////////////////////////
    //変数
    /////////////////////////////////////////////////////

    /// <summary>
    /// DAO
    /// </summary>
    private CSVDataAccess<CharaData> csvloadDao = null;

    /// <summary>
    /// イベント処理
    /// </summary>
    public EventExcute eventExecute = null;

    /// <summary>
    /// ヘルプウィンドウ
    /// </summary>
    private HelpWindow helpWindow = null;

    /// <summary>
    /// 待機表示
    /// </summary>
    private WaitSprite waitSprite = null;

    /// <summary>
    /// 押下ボタン
    /// </summary>
    private GameButton btn = null;

    /// <summary>
    /// フェーズ
    /// </summary>
    private Phase phase = Phase.MAIN;

    /// <summary>
    /// ロードタイプ
    /// </summary>
    private LoadType loadType = LoadType.CHARA_DATA;

    /// <summary>
    /// 保存ユーザーID
    /// </summary>
    private string save_userid = string.Empty;

    /// <summary>
    /// 保存パスワード
    /// </summary>
    private string save_pass = string.Empty;

    /// <summary>
    /// 次のフェーズ
    /// </summary>
    private Phase nextPhase = Phase.END;

    /// <summary>
    /// 実行した処理のID
    /// </summary>
    private int nowJobId = -1;

    /// <summary>
    /// 接続時間
    /// </summary>
    private float nowTime = 0f;

    /// <summary>
    /// 最低接続時間
    /// </summary>
    private float connectTimeMin = 0.5f;

    /// <summary>
    /// 成功フラグ
    /// </summary>
    private bool successFlag = false;

    /// <summary>
    /// CSVファイルパス
    /// </summary>
    private string _csvFilePath = string.Empty;


    /////////////////////////////////////////////////////
    //関数
    /////////////////////////////////////////////////////
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MBLoadCharaDataLayer()
    {
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public static MBLoadCharaDataLayer create(EventExcute eventexecute)
    {
        // The layer is a component, so it is hosted on a new GameObject and added with
        // AddComponent instead of being built with its constructor.
        GameObject obj = new GameObject("MBLoadCharaDataLayer");

        MBLoadCharaDataLayer sceneLayer = obj.AddComponent<MBLoadCharaDataLayer>();
        // init is not called here; until it runs, phase stays MAIN and update returns false on
        // every call.
        sceneLayer.setObjectType(sceneLayer.GetType());

        sceneLayer.eventExecute = eventexecute;

        return sceneLayer;
    }

    /// <summary>
    /// 開始関数
    /// </summary>
    private void Start()
    {
        // The Unity callbacks only forward to BaseLayer; the loading state machine advances only
        // when the owner calls update.
        this.baseStart();
    }

    /// <summary>
    /// 更新関数
    /// </summary>
    private void Update()
    {
        this.baseUpdate();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void init()
    {
        // The parameterless overload loads the normal CHARA_DATA set.
        this.init(LoadType.CHARA_DATA);
    }


    /// <summary>
    /// 初期化
    /// </summary>
    public void init(LoadType type)
    {
        loadType = type;
        // Success starts true so that an early END from the cache check reports success; only the
        // failure branches of updateLoad set it false.
        this.setSuccess(true);

        // Default start phase; the type checks below replace it for TOURNAMENT and LEGEND.
        // Clearing csvloadDao makes any earlier reader state unusable.
        this.phase = Phase.LOCAL_LOAD_START;
        csvloadDao = null;

        GameWindow gameWindow = GameWindow.create(new Vector2(640.0f, 960.0f));
        gameWindow.setPosition(0, 960);
        gameWindow.setColor(0.5f, 0.5f, 0.5f, 0.0f);
        this.addChild(gameWindow);

        this.helpWindow = HelpWindow.create();
        this.helpWindow.setPosition(0, 64, -100);
        this.helpWindow.setText(HELP_LOAD);
        this.addChild(this.helpWindow);

        this.waitSprite = WaitSprite.create();
        this.waitSprite.setPosition(0.0f, 640.0f, -4000.0f);
        this.waitSprite.setText(WAIT_MSG_LOCAL_LOAD);
        this.addChild(this.waitSprite);
        // The wait indicator is created hidden; the local and online load steps show it with their
        // own text.
        this.waitSprite.setActive(false);

        // An invisible full-screen button that acts on release; updateError reads it, so a tap
        // anywhere dismisses an error. A scene without an object named Main Camera makes
        // GameObject.Find return null and this line throw.
        this.btn = GameButton.create(GameObject.Find("Main Camera").GetComponent<Camera>(), new Vector2(640.0f, 960.0f));
        this.btn.setPosition(0, 960, 0);
        this.btn.setActionType(GameButton.ACTION_TYPE.UP);
        this.btn.setVisible(false);
        this.addChild(this.btn);

        //種類毎のCSVファイル名を指定
        if (loadType == LoadType.TOURNAMENT)
        {
            // The tournament cache file is named per save data ID, e.g. ID 12 gives td_12; legend
            // and normal data use the fixed names ld and od.
            _csvFilePath = "td_" + eventExecute.saveData.ID;
            //大会
            phase = Phase.LOCAL_LOAD_START_TOURNAMENT;
        }
        else if(loadType == LoadType.LEGEND)
        {
            //レジェンド
            _csvFilePath = "ld";
            phase = Phase.LOCAL_LOAD_START_LEGEND;
        }
        else
        {
            //通常
            _csvFilePath = "od";
        }

        this.updateAllForced();
    }

    /// <summary>
    /// 更新
    /// </summary>
    public bool update()
    {
        // One handler runs per call and may change phase; the TITLE and END checks below run after
        // it in the same call, so a handler that sets END completes update at once.
        if (this.phase == Phase.MAIN)
        {
        }
        else if (this.phase == Phase.LOCAL_LOAD_START_TOURNAMENT)
        {
            //ローカルの大会用読み出し開始
            this.localLoadStartTournament();
        }
        else if (this.phase == Phase.LOCAL_LOAD_START_LEGEND)
        {
            //ローカルのレジェンド版読み出し開始
            this.localLoadStartLegend();
        }
        else if (this.phase == Phase.LOCAL_LOAD_START)
        {
            //ローカルの協力者データの読み出し開始
            this.localLoadStart();
        }
        else if (this.phase == Phase.LOCAL_LOAD_CSV)
        {
            //ローカルの協力者データの読み出し中
            this.localLoadCSV();
        }
        else if (this.phase == Phase.LOCAL_LOAD)
        {
            //ローカルの協力者データの読み出し中
            this.localLoad();
        }
        else if (this.phase == Phase.LOAD_START)
        {
            //協力者データ取得開始
            this.startLoad();
        }
        else if (this.phase == Phase.LOAD)
        {
            //協力者データ取得中
            this.updateLoad();
        }
        else if (this.phase == Phase.DUMMY_LOAD)
        {
            //ダミー取得中
            this.updateDummyLoad();
        }
        else if (this.phase == Phase.ERROR)
        {
            //エラー画面
            this.updateError();
        }

        if (this.phase == Phase.TITLE)
        {
            // Version mismatch path: once the error is dismissed the layer reloads the first scene
            // instead of returning true.
            SceneManager.LoadScene("FirstScene");
        }
        if (this.phase == Phase.END)
        {
            // true is returned only in END; the caller uses isSuccess to tell a completed load
            // from a dismissed connection error.
            return true;
        }

        return false;
    }

    /// <summary>
    /// 実行結果
    /// </summary>
    public bool isSuccess()
    {
        return this.successFlag;
    }

    /// <summary>
    /// 実行結果
    /// </summary>
    public void setSuccess(bool flag)
    {
        this.successFlag = flag;
    }

    /// <summary>
    /// ローカルの読み出し開始
    /// </summary>
    private void localLoadStart()
    {
        //ローカルに読み出しを行っていないかチェック
        bool loclchash = this.eventExecute.dao.isMBLocalDataChash();
        bool checkLoad = checkCharaDataLoad();

        // Work is skipped only when the normal set is marked cached and no online refresh is due;
        // when a refresh is due the file is read even if cached, so the online merge starts from
        // the file contents.
        if (loclchash && !checkLoad)
        {
            this.setSuccess(true);
            this.phase = Phase.END;
        }
        else
        {
            this.waitSprite.setText(WAIT_MSG_LOCAL_LOAD);
            this.waitSprite.setActive(true);
            // New reader state at phase 0; loadLocalOnlineData opens the file on the next update.
            csvloadDao = new CSVDataAccess<CharaData>();
            this.phase = Phase.LOCAL_LOAD_CSV;
        }
    }

    /// <summary>
    /// ローカルの読み出し開始
    /// </summary>
    private void localLoadStartLegend()
    {
        //ローカルに読み出しを行っていないかチェック
        bool loclchash = this.eventExecute.dao.isMBLocalDataChashLegend();
        bool checkLoad = checkCharaDataLoad();

        // Same flow as localLoadStart but with the legend cache flag, so a cached normal or
        // tournament set never satisfies it.
        if (loclchash && !checkLoad)
        {
            this.setSuccess(true);
            this.phase = Phase.END;
        }
        else
        {
            this.waitSprite.setText(WAIT_MSG_LOCAL_LOAD);
            this.waitSprite.setActive(true);
            csvloadDao = new CSVDataAccess<CharaData>();
            this.phase = Phase.LOCAL_LOAD_CSV;
        }
    }

    /// <summary>
    /// ローカルの読み出し開始
    /// </summary>
    private void localLoadStartTournament()
    {
        //ローカルに読み出しを行っていないかチェック
        bool loclchash = this.eventExecute.dao.isMBLocalDataChashTournament();
        bool checkLoad = checkCharaDataLoad();

        if (loclchash && !checkLoad)
        {
            this.setSuccess(true);
            this.phase = Phase.END;
        }
        else
        {
            this.waitSprite.setText(WAIT_MSG_LOCAL_LOAD);
            this.waitSprite.setActive(true);

            // When no tournament data has been created yet, the existing td_ file is deleted
            // before reading, so old entries are not merged into a new tournament set.
            if (!this.eventExecute.dao.isMBCreateTournamentData())
            {
                //ローカルファイル内の協力者削除
                FileUtil.deleteFile(FileUtil.getSaveDataPath(_csvFilePath));
            }
            csvloadDao = new CSVDataAccess<CharaData>();
            this.phase = Phase.LOCAL_LOAD_CSV;
        }
    }

    /// <summary>
    /// ローカルの読み出し中
    /// </summary>
    private void localLoadCSV()
    {
        //オンラインデータのCSVの読み込み実施
        this.loadLocalOnlineData(100, _csvFilePath);

        // loadLocalOnlineData moves csvloadDao.phase through 0 open, 1 batch read, 2 close, 3
        // done; 3 is also set when reading throws, so this step advances after success and after
        // failure.
        if (csvloadDao.phase >= 3)
        {
            this.phase = Phase.LOCAL_LOAD;
        }
    }

    /// <summary>
    /// ローカルの読み出し中
    /// </summary>
    private void localLoad()
    {
        // Takes the read list and drops the reader state, since it is not needed after this step.
        List<CharaData> cdList = csvloadDao.dataList;
        csvloadDao = null;

        // The CharaData set in the user data is removed and reloaded, then every entry read from
        // the cache file is appended to it.
        this.eventExecute.userData.removeData("CharaData");
        this.eventExecute.userData.loadData("CharaData");

        foreach (CharaData cd in cdList)
        {
            this.eventExecute.userData.CharaDataList.Add(cd);
        }

        // Exactly one of the three cache flags is set, matching the type just loaded, so a later
        // start for another type finds its own flag false and rereads its file.
        if (loadType == LoadType.TOURNAMENT)
        {
            this.eventExecute.dao.setMBLocalDataChashTournament(true);
            this.eventExecute.dao.setMBLocalDataChashLegend(false);
            this.eventExecute.dao.setMBLocalDataChash(false);
        }
        else if (loadType == LoadType.LEGEND)
        {
            this.eventExecute.dao.setMBLocalDataChashTournament(false);
            this.eventExecute.dao.setMBLocalDataChashLegend(true);
            this.eventExecute.dao.setMBLocalDataChash(false);
        }
        else
        {
            this.eventExecute.dao.setMBLocalDataChashTournament(false);
            this.eventExecute.dao.setMBLocalDataChashLegend(false);
            this.eventExecute.dao.setMBLocalDataChash(true);
        }
        this.waitSprite.setActive(false);

        // The refresh check runs again: if a refresh is due the layer goes online, otherwise it
        // ends successfully with the cached list.
        if (checkCharaDataLoad())
        {
            this.phase = Phase.LOAD_START;
        }
        else
        {
            this.setSuccess(true);
            this.phase = Phase.END;
        }
    }

    /// <summary>
    /// 読み込み開始
    /// </summary>
    private void startLoad()
    {
        this.waitSprite.setText(WAIT_MSG_CONNECT);
        this.waitSprite.setActive(true);
        // Resets the timer so updateLoad and updateDummyLoad wait at least connectTimeMin, 0.5 s,
        // counted from this call.
        this.initConnectTime();

        bool query = true;

        //事前準備
        this.eventExecute.validatedao.startConnect();
        //検証ロジック実行
        if (!this.eventExecute.validatedao.validateConnect())
        {
            // When validation fails no query is sent; DUMMY_LOAD shows the connecting indicator
            // for the minimum time and then reloads FirstScene.
            query = false;
        }
        if(query)
        {
            // Every type queries the CharaData class newest first by updateDate, so result index 0
            // is the most recent record; the types differ only in filter and limit.
            NCMBQuery<NCMBObject> query1 = new NCMBQuery<NCMBObject>("CharaData");
            if (loadType == LoadType.TOURNAMENT)
            {
                query1.OrderByDescending("updateDate");
                // Tournament: records whose Date field is at most 10, up to 300.
                query1.WhereLessThanOrEqualTo("Date", 10);
                query1.Limit = 300;
            }
            else if(loadType == LoadType.LEGEND)
            {
                query1.OrderByDescending("updateDate");
                // Legend: only records with Legend set to true, up to 1000.
                query1.WhereEqualTo("Legend", true);
                query1.Limit = 1000;
            }
            else
            {
                query1.OrderByDescending("updateDate");
                // Normal: the 200 most recently updated records, with no filter.
                query1.Limit = 200;
            }
            // mbSystem runs the query and returns a job id; updateLoad polls checkResult with it
            // and deleteResult releases it.
            this.nowJobId = eventExecute.mbSystem.query(query1);
            helpWindow.setText(HELP_LOAD);
            this.phase = Phase.LOAD;
        }
        else
        {
            helpWindow.setText(HELP_LOAD);
            this.phase = Phase.DUMMY_LOAD;
        }
    }

    /// <summary>
    /// 読み込み中
    /// </summary>
    private bool updateLoad()
    {
        // Waits for at least 0.5 s of accumulated frame time before reading the result, so the
        // indicator stays up even for fast replies; at 60 fps this is about 30 calls.
        if (!this.waitMinConnectTime())
        {
            return false;
        }

        MBSystemExecuteData exedata = this.eventExecute.mbSystem.checkResult(this.nowJobId);

        // Until the job reports isEnd nothing changes and the next update polls again.
        if (exedata.isEnd)
        {
            this.waitSprite.setActive(false);
            bool chargecnt_miss = false;

            //成功した場合
            if (exedata.success)
            {
                //最後にアクセスした際のデータをSaveDataに保持
                if (exedata.getQueryResults().Count > 0)
                {
                    // Index 0 is the newest record because of the descending order, so its update
                    // time is stored as both the latest server change and the last access.
                    NCMBObject obj = exedata.getQueryResults()[0];
                    string lastDate = MBUtil.toMBFormatDateTime(obj.UpdateDate.Value);
                    this.eventExecute.sdao.setMBCharaDataUpdateDateTime(lastDate);
                    this.eventExecute.sdao.setMBLastAccessDateTime(lastDate);
                }

                // Normal and legend types store the local fetch time that checkCharaDataLoad
                // compares against; the tournament type relies instead on the created flag set
                // below.
                if (loadType == LoadType.CHARA_DATA)
                {
                    //今回更新日時を記録
                    this.eventExecute.sdao.setMBLastAccessDateTimeLocal(MBUtil.toMBFormatDateTime(DateTime.Now));
                }

                if (loadType == LoadType.LEGEND)
                {
                    //今回更新日時を記録
                    this.eventExecute.sdao.setMBLastAccessDateTimeLocalLegend(MBUtil.toMBFormatDateTime(DateTime.Now));
                }

                //必要(協力者データ)で足りないデータ数を記録
                this.eventExecute.dao.setMBLoadCharaDataDate(100 - this.eventExecute.dao.getDate());
                // Stores the current total battle count as the baseline for the 15-battle rule in
                // checkCharaDataLoad.
                this.eventExecute.sdao.setMBLastAccessBattleCnt(this.eventExecute.sdao.getAllBattleCnt());

                //バージョンチェック
                float maxver = 1.0f;
                // Renumbering: each existing entry with a non-null MBObjectId gets an ID counting
                // up from 100000 and is indexed by object id, while entries without one keep their
                // IDs. A duplicate object id already in the list makes Dictionary.Add throw.
                int id = 100000;
                Dictionary<string, CharaData> dic = new Dictionary<string, CharaData>();
                foreach (CharaData cdata1 in this.eventExecute.userData.CharaDataList)
                {
                    if (cdata1.MBObjectId == null)
                    {
                        continue;
                    }
                    cdata1.ID = id;
                    dic.Add(cdata1.MBObjectId, cdata1);
                    id++;
                }

                MBCharaDataValidate validate = MBCharaDataValidate.create(this.eventExecute.userData);
                foreach (NCMBObject obj in exedata.getQueryResults())
                {
                    CharaData cdata = null;
                    // A fetched record replaces any entry with the same object id. The old entry
                    // leaves the list and the index first, so if the new one fails validation the
                    // entry is gone rather than left stale.
                    if(dic.TryGetValue(obj.ObjectId, out cdata))
                    {
                        dic.Remove(obj.ObjectId);
                        this.eventExecute.userData.CharaDataList.Remove(cdata);
                    }

                    // Null means the record failed the MBCharaDataValidate checks; it is logged
                    // and skipped without using up an ID.
                    cdata = MBUtil.toCharaData(obj, validate);
                    if (cdata == null)
                    {
                        Debug.Log("不正データ除去:" + obj.ObjectId);
                        continue;
                    }
                    // Example: with online entries X and Y numbered 100000 and 100001, results Y
                    // then Z give the new Y ID 100002 and Z ID 100003. X keeps its place, and the
                    // new Y and Z are appended at the end.
                    cdata.ID = id;
                    cdata.MBObjectId = obj.ObjectId;
                    cdata.MBUpdateDate = MBUtil.toMBFormatDateTime(obj.UpdateDate.Value);

                    this.eventExecute.userData.CharaDataList.Add(cdata);
                    dic.Add(obj.ObjectId, cdata);

                    // A missing, empty or unparsable Ver counts as 1.0; maxver keeps the highest
                    // version among accepted records.
                    float nowver = 1.0f;
                    //nullチェック
                    if ((cdata.Ver == null) || (string.Empty.Equals(cdata.Ver)))
                    {
                        nowver = 1.0f;
                    }
                    //パースチェック
                    else if (!float.TryParse(cdata.Ver, out nowver))
                    {
                        nowver = 1.0f;
                    }

                    if (maxver < nowver)
                    {
                        maxver = nowver;
                    }
                    id++;
                }

                // Any accepted record newer than this app's ComConst.NOW_VERSION blocks the save
                // and leads to the update message.
                if (maxver > float.Parse(ComConst.NOW_VERSION))
                {
                    chargecnt_miss = true;
                }

                //ローカルファイルにオンラインのデータを保持
                if (!chargecnt_miss)
                {
                    // Writes the online entries to the cache file and replaces the in-memory list
                    // with the local entries followed by the kept online entries.
                    this.eventExecute.userData.CharaDataList = this.saveLocalOnlineData(this.eventExecute.userData.CharaDataList, _csvFilePath);
                    if (loadType == LoadType.TOURNAMENT)
                    {
                        // Marks tournament data as created, which makes later tournament starts
                        // skip the online query.
                        this.eventExecute.dao.setMBCreateTournamentData(true);
                    }
                    setSuccess(true);
                    this.phase = Phase.END;
                }
                //バージョンが違う場合
                else
                {
                    // This branch releases the job itself and returns before the shared save and
                    // endConnect steps below; after the tap, nextPhase TITLE reloads FirstScene.
                    setSuccess(false);
                    this.startError(Phase.TITLE, "アプリのアップデートが必要です。\nStoreよりアップデートを行ってください。");
                    this.eventExecute.mbSystem.deleteResult(this.nowJobId);
                    return false;
                }
            }
            //エラーだった場合
            else if (!string.Empty.Equals(exedata.errorCode))
            {
                // Both failure branches show the same connection message with the error code and
                // move on to END with isSuccess false after the tap.
                setSuccess(false);
                this.startError(Phase.END, "CODE[" + exedata.errorCode + "]\n接続エラーが発生しました。");
            }
            else
            {
                setSuccess(false);
                this.startError(Phase.END, "CODE[" + exedata.errorCode + "]\n接続エラーが発生しました。");
            }

            // Runs after a successful save and after connection errors: it persists the user and
            // save data, releases the job result and closes the connection opened in startLoad.
            this.eventExecute.save();
            this.eventExecute.sdao.save();
            this.eventExecute.mbSystem.deleteResult(this.nowJobId);
            this.eventExecute.validatedao.endConnect();
        }
        return false;
    }

    /// <summary>
    /// ダミー読み込み中
    /// </summary>
    private bool updateDummyLoad()
    {
        // After the minimum wait the dummy path reloads FirstScene; it never reaches END.
        if (!this.waitMinConnectTime())
        {
            return false;
        }
        this.waitSprite.setActive(false);
        SceneManager.LoadScene("FirstScene");
        return false;
    }

    /// <summary>
    /// ローカルに協力者データを読み込む
    /// </summary>
    private void loadLocalOnlineData(int addCnt, string filepath)
    {
        try
        {
            // First call: opens the cache file with the listed CharaData columns; getDataInit sets
            // up the reader, list, map, method info and cnt through its ref parameters.
            if (csvloadDao.phase == 0)
            {
                Debug.Log(Time.time + ": load start");
                csvloadDao.dataList = null;
                csvloadDao.dao = new DataAccess<CharaData>("CharaData", "ID,MBObjectId,MBUpdateDate,Name,MAX_HP,MAX_SP,ATK,DEF,SP_KAIHUKU,KAIHI,HIT,CRITICAL,FilePath,FilePath_Chara,SpriteNum,AITYPE,SKILL_LIST_STRING,ITEM_LIST_STRING,LV_OF_SKILL_LIST_STRING,RankPoint,Rank,Date,CharaName,Legend,AI_ANALYSIS_STRING,UserId,Ver", FileUtil.getSaveDataPath(filepath), false);
                csvloadDao.dao.getDataInit(ref csvloadDao.reader, ref csvloadDao.dataList, ref csvloadDao.map, ref csvloadDao.mi, ref csvloadDao.cnt);
                csvloadDao.phase = 1;
            }
            else if (csvloadDao.phase == 1)
            {
                //データ読み
                int nowPos = csvloadDao.nowIndex;
                Debug.Log(Time.time + ": loading :" + nowPos + "~" + (nowPos + addCnt) + " / " + (csvloadDao.cnt -1));
                // Reads at most addCnt rows per call, starting at nowIndex and covering row
                // indexes 0 to cnt − 2; reaching cnt − 1 switches to closing. Example: with cnt
                // 201 and addCnt 100, two calls read rows 0–99 and 100–199, and the third call
                // hits i = 200 at once and moves to phase 2.
                for (int i = nowPos; i < (nowPos + addCnt); i++)
                {
                    if (i >= csvloadDao.cnt - 1)
                    {
                        csvloadDao.phase = 2;
                        break;
                    }
                    //データを読み込み
                    csvloadDao.dao.getDataLeadLine(ref csvloadDao.reader, ref csvloadDao.dataList, ref csvloadDao.mi, i);
                    // nowIndex advances with each row so the next call resumes where this one
                    // stopped.
                    csvloadDao.nowIndex++;
                }
            }
            else if (csvloadDao.phase == 2)
            {
                //正常にファイルを閉じられたか
                if (!csvloadDao.dao.getDataCheckNormal(ref csvloadDao.reader))
                {
                    //強制初期化
                    SceneManager.LoadScene("FirstScene");
                }

                //ファイルを閉じる
                Debug.Log(Time.time + ": load close");
                csvloadDao.dao.getDataClose(ref csvloadDao.reader);
                csvloadDao.phase = 3;
            }
        }
        catch (Exception ex)
        {
            //念のためデータファイルを初期化
            Debug.Log("オンラインデータファイル読み込み失敗..." + ex);
            // Any exception resets the file: a new DataAccess is given an empty list through
            // setData, the same call saveLocalOnlineData uses to write. Phase 3 then lets
            // localLoadCSV continue with no cached entries.
            csvloadDao.dao = new DataAccess<CharaData>("CharaData", "ID,MBObjectId,MBUpdateDate,Name,MAX_HP,MAX_SP,ATK,DEF,SP_KAIHUKU,KAIHI,HIT,CRITICAL,FilePath,FilePath_Chara,SpriteNum,AITYPE,SKILL_LIST_STRING,ITEM_LIST_STRING,LV_OF_SKILL_LIST_STRING,RankPoint,Rank,Date,CharaName,Legend,AI_ANALYSIS_STRING,UserId,Ver", FileUtil.getSaveDataPath(filepath), false);
            csvloadDao.dataList = new List<CharaData>();
            csvloadDao.dao.setData(csvloadDao.dataList);
            csvloadDao.phase = 3;
        }
    }

    /// <summary>
    /// ローカルに協力者データを保存
    /// </summary>
    private List<CharaData> saveLocalOnlineData(List<CharaData> cdList, string filepath)
    {
        // Entries are split by MBObjectId: a null id marks an entry not from the server, which
        // stays in the returned list but is not written to the cache file.
        List<CharaData> online_cdList = new List<CharaData>();
        List<CharaData> cdList_result = new List<CharaData>();

        foreach (CharaData cdata in cdList)
        {
            if (cdata.MBObjectId == null)
            {
                cdList_result.Add(cdata);
            }
            else
            {
                online_cdList.Add(cdata);
            }
        }

        // Caps the online entries at 1000 by dropping the earliest in list order; because
        // updateLoad appends fetched records last, those records are the ones kept.
        online_cdList = this.deleteLocalOnlineData(online_cdList, 1000);

        //ローカルのデータにオンラインのデータを追加
        cdList_result.AddRange(online_cdList);

        //ローカルファイルに保存
        DataAccess<CharaData> dataAccess = new DataAccess<CharaData>("CharaData", "ID,MBObjectId,MBUpdateDate,Name,MAX_HP,MAX_SP,ATK,DEF,SP_KAIHUKU,KAIHI,HIT,CRITICAL,FilePath,FilePath_Chara,SpriteNum,AITYPE,SKILL_LIST_STRING,ITEM_LIST_STRING,LV_OF_SKILL_LIST_STRING,RankPoint,Rank,Date,CharaName,Legend,AI_ANALYSIS_STRING,UserId,Ver", FileUtil.getSaveDataPath(filepath), false);
        // Only the online entries are written; the returned list holds local entries first, then
        // the kept online ones.
        dataAccess.setData(online_cdList);

        return cdList_result;
    }

    /// <summary>
    /// 上限を超えた古い協力者データを削除
    /// </summary>
    private List<CharaData> deleteLocalOnlineData(List<CharaData> online_cdList, int maxcnt)
    {
        // At or under the cap, the same list instance is returned unchanged.
        if (online_cdList.Count <= maxcnt)
        {
            return online_cdList;
        }
        // Example: 1150 entries with maxcnt 1000 give deleteCnt 150, so indexes 0–149 are skipped
        // and 150–1149 are copied to a new list.
        int deleteCnt = online_cdList.Count - maxcnt;

        List<CharaData> newDataList = new List<CharaData>();

        int cnt = 0;
        for (int i = 0; i < online_cdList.Count; i++)
        {
            if (cnt < deleteCnt)
            {
                cnt++;
                continue;
            }

            newDataList.Add(online_cdList[i]);
        }

        return newDataList;
    }

    /// <summary>
    /// オンラインからの取得が必要かチェック
    /// </summary>
    private bool checkCharaDataLoad()
    {
        // Tournament data is fetched only when no tournament set has been created yet.
        if (loadType == LoadType.TOURNAMENT)
        {
            if (this.eventExecute.dao.isMBCreateTournamentData())
            {
                return false;
            }
            return true;
        }
        else if (loadType == LoadType.LEGEND)
        {
            string lastDateTime_legend = this.eventExecute.sdao.getMBLastAccessDateTimeLocalLegend();
            // With no stored legend fetch time a fetch is needed; otherwise one is due once at
            // least a full day has passed.
            if (string.Empty.Equals(lastDateTime_legend))
            {
                return true;
            }

            //更新日時と１日以上差がある場合は更新を実施
            DateTime dateTime = DateTime.Now;
            DateTime fromDateTime_legend = MBUtil.toDateTimeMBFormat(lastDateTime_legend);
            TimeSpan timeSpan_legend = dateTime - fromDateTime_legend;
            Debug.Log("前回更新から経過した時間(Legend): " + timeSpan_legend.Days + "days " + timeSpan_legend.Hours + ":" + timeSpan_legend.Minutes + ":" + timeSpan_legend.Seconds);
            if (timeSpan_legend.TotalDays >= 1)
            {
                return true;
            }
            return false;
        }

        // Normal type: a fetch is needed when no fetch time has been stored yet.
        string lastDateTime = this.eventExecute.sdao.getMBLastAccessDateTimeLocal();
        if (string.Empty.Equals(lastDateTime))
        {
            return true;
        }

        int endbtl = this.eventExecute.sdao.getAllBattleCnt();
        int startbtl = this.eventExecute.sdao.getMBLastAccessBattleCnt();

        int diffbtl = Mathf.Abs(endbtl - startbtl);
        // Fewer than 15 battles since the last fetch, with a nonzero total, prevents a fetch
        // however much time has passed. Example: a total of 120 against a baseline of 110 gives
        // 10, so there is no fetch; a total of 0 skips this rule and goes to the time check.
        if ((endbtl != 0) && (diffbtl < 15))
        {
            return false;
        }

        //更新日時と３０分以上差がある場合は更新を実施
        DateTime dateTime1 = DateTime.Now;
        DateTime fromDateTime = MBUtil.toDateTimeMBFormat(lastDateTime);
        TimeSpan timeSpan = dateTime1 - fromDateTime;
        Debug.Log("前回更新から経過した時間: " + timeSpan.Days + "days " + timeSpan.Hours + ":" + timeSpan.Minutes + ":" + timeSpan.Seconds);
        
        // A fetch is due after 30 minutes, or when the stored time lies at least 2 hours ahead of
        // now, as when the clock has moved back.
        if ((timeSpan.TotalMinutes >= 30) || (timeSpan.TotalMinutes <= -120))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// エラー表示
    /// </summary>
    private void startError(Phase nextPhase, string errorMsg)
    {
        // Stores where to go once the message is dismissed; the wait sprite also serves as the
        // error display.
        this.nextPhase = nextPhase;
        this.waitSprite.setText(errorMsg);
        this.waitSprite.error(errorMsg);
        this.waitSprite.setActive(true);
        this.phase = Phase.ERROR;
    }

    /// <summary>
    /// エラー表示の更新
    /// </summary>
    private bool updateError()
    {
        // Advances only on a tap of the full-screen button created in init; until then the message
        // stays and update keeps returning false.
        if (this.btn.isButtonAction())
        {
            this.waitSprite.setActive(false);
            this.phase = this.nextPhase;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 接続時間初期化
    /// </summary>
    private void initConnectTime()
    {
        this.nowTime = 0f;
    }

    /// <summary>
    /// 最低接続時間の経過待ち
    /// </summary>
    private bool waitMinConnectTime()
    {
        // Adds the frame time since initConnectTime and returns true once the total reaches
        // connectTimeMin, 0.5 s.
        this.nowTime = this.nowTime + Time.deltaTime;
        if (this.nowTime >= this.connectTimeMin)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 削除
    /// </summary>
    public void delete()
    {
        // Drops any reader state and removes the windows and button that init added as children.
        this.csvloadDao = null;
        this.removeChildAll();
    }
}
