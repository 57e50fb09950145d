/*
 * Loads one boss character from NCMB into the local CharaData list through a phase machine
 * advanced by update every frame after init. The steps run in order: reload local CharaData, send
 * a query for CharaData with Rank 100, then wait at least connectTimeMin seconds and poll the job.
 * The result is appended to userData.CharaDataList, and the data is saved through sdao. update
 * returns true at END; isSuccess reports whether the query succeeded.
 */
using UnityEngine;
using System.Collections.Generic;

public class MBLoadBossDataLayer : BaseLayer
{
	private const string HELP_LOAD = "対戦データを取得しています。";
	private const string WAIT_MSG_LOCAL_LOAD = "NOW LOADING";
	private const string WAIT_MSG_CONNECT = "勝たなければ、あなたの世界は";

	/// <summary>
	/// Steps in the order update advances them; ERROR waits for a tap, and END makes update return
	/// true.
	/// </summary>
	public enum Phase
	{
		MAIN,
		LOCAL_LOAD_START,
		LOCAL_LOAD,
		LOAD_START,
		LOAD,
		ERROR,
		END,
	}
	public EventExcute eventExecute;

	//ローカル処理
	private HelpWindow helpWindow;
	private WaitSprite waitSprite;
	private GameButton btn;

	private Phase phase;
	/// <summary>
	/// Phase entered after the error message is tapped away.
	/// </summary>
	private Phase nextPhase = Phase.END;
	private int nowJobId;
	private float nowTime;
	private bool successFlag;
	private string save_userid = string.Empty;
	private string save_pass = string.Empty;
	/// <summary>
	/// Seconds the query waits, counted in nowTime, before its result is checked.
	/// </summary>
	private float connectTimeMin = 3f;

	/// <summary>
	/// Binds the shared EventExcute whose userData, mbSystem and sdao the steps use; call init
	/// before update.
	/// </summary>
	public static MBLoadBossDataLayer create(EventExcute eventexecute)
	{
		GameObject gameObject = new GameObject("MBLoadBossDataLayer");
		MBLoadBossDataLayer mbLoadBossDataLayer = gameObject.AddComponent<MBLoadBossDataLayer>();
		mbLoadBossDataLayer.setObjectType(mbLoadBossDataLayer.GetType());
		mbLoadBossDataLayer.eventExecute = eventexecute;
		return mbLoadBossDataLayer;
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
	/// Starts at LOCAL_LOAD_START and hides the wait sprite and button; the button stays in place
	/// so updateError can read taps.
	/// </summary>
	public void init()
	{
		setSuccess(true);

		//処理フェイズ設定
		phase = Phase.LOCAL_LOAD_START;

		//ローカル関連
		GameWindow gameWindow = GameWindow.create(new Vector2(640f, 960f));
		gameWindow.setPosition(0f, 960f);
		gameWindow.setColor(0.5f, 0.5f, 0.5f, 0f);
		addChild(gameWindow);

		helpWindow = HelpWindow.create();
		helpWindow.setPosition(0f, 64f, -100f);
		helpWindow.setText(HELP_LOAD);
		addChild(helpWindow);

		waitSprite = WaitSprite.create();
		waitSprite.setPosition(0f, 640f, -4000f);
		waitSprite.setText(WAIT_MSG_LOCAL_LOAD);
		addChild(waitSprite);
		waitSprite.setActive(false);

		btn = GameButton.create(GameObject.Find("Main Camera").GetComponent<Camera>(), new Vector2(640f, 960f));
		btn.setPosition(0f, 960f, 0f);
		btn.setActionType(GameButton.ACTION_TYPE.UP);
		btn.setVisible(false);
		addChild(btn);

		updateAllForced();
	}

	/// <summary>
	/// Runs one step per call and returns true only once phase is END, checked after the step.
	/// </summary>
	public bool update()
	{
		if (phase == Phase.MAIN)
		{
		}
		else if (phase == Phase.LOCAL_LOAD_START)
		{
			localLoadStart();
		}
		else if (phase == Phase.LOCAL_LOAD)
		{
			localLoad();
		}
		else if (phase == Phase.LOAD_START)
		{
			startLoad();
		}
		else if (phase == Phase.LOAD)
		{
			updateLoad();
		}
		else if (phase == Phase.ERROR)
		{
			updateError();
		}

		if (phase == Phase.END)
		{
			return true;
		}

		return false;
	}

	public bool isSuccess()
	{
		return successFlag;
	}
	public void setSuccess(bool flag)
	{
		successFlag = flag;
	}

	/// <summary>
	/// Only moves on, so the local reload runs on the following update call.
	/// </summary>
	private void localLoadStart()
	{
		phase = Phase.LOCAL_LOAD;
	}
	private void localLoad()
	{
		// Clears and reloads the local CharaData list before the fetched boss is appended to it.
		eventExecute.userData.removeData("CharaData");
		eventExecute.userData.loadData("CharaData");
		phase = Phase.LOAD_START;
	}
	/*******************************************
	 * データの取得処理
	 ********************************************/
	private void startLoad()
	{
		waitSprite.setText(WAIT_MSG_CONNECT);
		waitSprite.setActive(true);
		initConnectTime();

		NCMB.NCMBQuery<NCMB.NCMBObject> query = new NCMB.NCMBQuery<NCMB.NCMBObject>("CharaData");
        query.OrderByDescending("Rank");
        // Keeps only records whose Rank equals 100 and sets Limit to 1, so at most one character
        // is loaded.
        query.WhereEqualTo("Rank", 100);
        query.Limit = 1;

		nowJobId = eventExecute.mbSystem.query(query);
		helpWindow.setText(HELP_LOAD);
		phase = Phase.LOAD;
	}

	/// <summary>
	/// Polls the job and returns false on every path; progress shows only through phase. On success
	/// the results are appended and phase is END. On failure successFlag is cleared, an error is
	/// shown, and a tap leads to END.
	/// </summary>
	private bool updateLoad()
	{
		if (waitMinConnectTime() == false)
		{
			return false;
		}
		MBSystemExecuteData result = eventExecute.mbSystem.checkResult(nowJobId);
		//実行完了ならそれぞれの処理を行う
		if (result.isEnd)
		{
			waitSprite.setActive(false);

			if (result.success)
			{
				Debug.Log("load last boss cnt:" + result.getQueryResults().Count);

				// Loaded characters are numbered from 100000 upward in result order.
				int id = 100000;
				Dictionary<string, CharaData> checkMap = new Dictionary<string, CharaData>();
				foreach (NCMB.NCMBObject ncmbObject in result.getQueryResults())
				{
					CharaData cdata = null;
					// A repeated ObjectId in one result drops the earlier copy, so only the last
					// stays in the list.
					if (checkMap.TryGetValue(ncmbObject.ObjectId, out cdata))
					{
						//オブジェクトIDが同じ場合、同じものが存在している為１つ削除。
						checkMap.Remove(ncmbObject.ObjectId);
						eventExecute.userData.CharaDataList.Remove(cdata);
					}

					//データ作成
					cdata = MBUtil.toCharaData(ncmbObject, null);
					cdata.ID = id;
					cdata.START_PRODUCTION = 100;
					cdata.END_PRODUCTION = 100;
					
					cdata.MBObjectId = ncmbObject.ObjectId;
					eventExecute.userData.CharaDataList.Add(cdata);
					checkMap.Add(ncmbObject.ObjectId, cdata);
					id++;
					Debug.Log("load last boss:" + cdata.Name);
				}
				setSuccess(true);
				phase = Phase.END;
			}
			else
			{
				if (!string.Empty.Equals(result.errorCode))
				{
					setSuccess(false);
					startError(Phase.END, "CODE[" + result.errorCode + "]\n接続エラーが発生しました。");
				}
				else
				{
					setSuccess(false);
					startError(Phase.END, "CODE[" + result.errorCode + "]\n接続エラーが発生しました。");
				}
			}
			// Runs once the job has ended, after both success and failure, before the job result
			// is deleted.
			eventExecute.sdao.save();
			eventExecute.mbSystem.deleteResult(nowJobId);
		}
		return false;
	}

	private void startError(Phase nextPhase, string errorMsg)
	{
		this.nextPhase = nextPhase;
		waitSprite.setText(errorMsg);
		waitSprite.error(errorMsg);
		waitSprite.setActive(true);
		phase = Phase.ERROR;
	}

	private bool updateError()
	{
		if (btn.isButtonAction())
		{
			waitSprite.setActive(false);
			phase = nextPhase;
			return true;
		}
		return false;
	}

	/**
	 * 通信時間を初期化
	 **/
	private void initConnectTime()
	{
		nowTime = 0f;
	}

	/**
	 * 通信処理擬装のためにタイマーをカウントし多少の時間をとる
	 **/
	private bool waitMinConnectTime()
	{
		// Adds the frame time, so the wait spans connectTimeMin seconds of frames.
		nowTime += Time.deltaTime;
		if (nowTime >= connectTimeMin)
		{
			return true;
		}
		return false;
	}

	public void delete()
	{
		removeChildAll();
	}
}
