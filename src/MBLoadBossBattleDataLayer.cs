/*
 * Runs a frame-by-frame loader that fetches boss battle records from NCMB in two queries and folds
 * them into one new aggregate record. The caller calls init once, then calls update every frame
 * until it returns true. First the newest record with RecordTypeId 1 is loaded. Then every record
 * with RecordTypeId 0 updated since that record's date is loaded into userData.BossBattleDataList,
 * and calcData sums that list. Each query waits at least connectTimeMin seconds before its job is
 * polled. A failed query shows an error and waits for a tap before ending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MBLoadBossBattleDataLayer : BaseLayer
{
	private const string HELP_LOAD = "学習データを取得しています。";
	private const string WAIT_MSG_LOCAL_LOAD = "NOW LOADING";
	private const string WAIT_MSG_CONNECT = "滅びます";

	/// <summary>
	/// Steps in the order update advances them: MAIN does nothing, ERROR waits for a tap, and END
	/// makes update return true.
	/// </summary>
	public enum Phase
	{
		MAIN,
		LOAD_SUMDATA_START,
		LOAD_SUMDATA,
		LOAD_DATA_START,
		LOAD_DATA,
		CALC_DATA,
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
	/// Phase that updateError moves to once the error message is tapped away; startError sets it.
	/// </summary>
	private Phase nextPhase = Phase.END;
	/// <summary>
	/// Handle returned by mbSystem.query, used to poll that job's result and delete it afterwards.
	/// </summary>
	private int nowJobId;
	private float nowTime;
	private bool successFlag;
	private string save_userid = string.Empty;
	private string save_pass = string.Empty;
	/// <summary>
	/// Seconds each query must wait, counted in nowTime, before its result is checked.
	/// </summary>
	private float connectTimeMin = 2f;
	private List<int> bossSkillList = new List<int>();
	/// <summary>
	/// Summary record the new aggregate is compared against; startDataLoad finds or creates it.
	/// </summary>
	private BossBattleData bossSumData;
	/// <summary>
	/// Aggregate built by calcData; it stays null unless update has run through CALC_DATA.
	/// </summary>
	private BossBattleData bossNewData;

	/// <summary>
	/// Binds the shared EventExcute, whose userData and mbSystem every step uses; init must run
	/// before update.
	/// </summary>
	public static MBLoadBossBattleDataLayer create(EventExcute eventexecute)
	{
		GameObject gameObject = new GameObject("MBLoadBossBattleDataLayer");
		MBLoadBossBattleDataLayer mbLoadBossBattleDataLayer = gameObject.AddComponent<MBLoadBossBattleDataLayer>();
		mbLoadBossBattleDataLayer.setObjectType(mbLoadBossBattleDataLayer.GetType());
		mbLoadBossBattleDataLayer.eventExecute = eventexecute;
		return mbLoadBossBattleDataLayer;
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
	/// Starts the phase machine at LOAD_SUMDATA_START. The button is hidden but still added, so
	/// updateError can detect a tap on it.
	/// </summary>
	public void init()
	{
		setSuccess(true);

		//処理フェイズ設定
		phase = Phase.LOAD_SUMDATA_START;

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
	/// Runs one step per call and returns true only when phase is END. Phase is checked after the
	/// step, so a step that sets END is reported in the same call.
	/// </summary>
	public bool update()
	{
		if (phase == Phase.MAIN)
		{
		}
		else if (phase == Phase.LOAD_SUMDATA_START)
		{
			startSumDataLoad();
		}
		else if (phase == Phase.LOAD_SUMDATA)
		{
			updateLoad(Phase.LOAD_DATA_START);
		}
		else if (phase == Phase.LOAD_DATA_START)
		{
			startDataLoad();
		}
		else if (phase == Phase.LOAD_DATA)
		{
			updateLoad(Phase.CALC_DATA);
		}
		else if (phase == Phase.CALC_DATA)
		{
			calcData();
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

	private void startSumDataLoad()
	{
		// Clears and reloads the local BossBattleData list, so fetched records are added on top of
		// the stored ones.
		eventExecute.userData.removeData("BossBattleData");
		eventExecute.userData.loadData("BossBattleData");

		waitSprite.setText(WAIT_MSG_CONNECT);
		waitSprite.setActive(true);
		initConnectTime();

        //集計データを取得
        NCMB.NCMBQuery<NCMB.NCMBObject> query = new NCMB.NCMBQuery<NCMB.NCMBObject>("BossBattleData");
        // Newest record by updateDate among those with RecordTypeId 1, at most one.
        query.OrderByDescending("updateDate");
        query.WhereEqualTo("RecordTypeId", 1);
        query.Limit = 1;

        nowJobId = eventExecute.mbSystem.query(query);
		helpWindow.setText(HELP_LOAD);
		phase = Phase.LOAD_SUMDATA;
	}

	private void startDataLoad()
	{
		//集計データが無かったら追加
		if (eventExecute.userData.getBossBattleDataById(0) != null)
		{
			bossSumData = eventExecute.userData.getBossBattleDataById(0);
		}
		else
		{
			bossSumData = BossBattleData.create();
			bossSumData.initSumData();
			bossSumData.MBUpdateDate = MBUtil.toMBFormatDateTime(System.DateTime.MinValue);
			eventExecute.userData.BossBattleDataList.Add(bossSumData);
		}

		waitSprite.setText(WAIT_MSG_CONNECT);
		waitSprite.setActive(true);
		initConnectTime();

        NCMB.NCMBQuery<NCMB.NCMBObject> query = new NCMB.NCMBQuery<NCMB.NCMBObject>("BossBattleData");
        // No Limit is set, so every RecordTypeId 0 record updated at or after the summary's date
        // is requested.
        query.WhereGreaterThanOrEqualTo("updateDate", MBUtil.toDateTimeMBFormat(bossSumData.MBUpdateDate));
        query.WhereEqualTo("RecordTypeId", 0);

        nowJobId = eventExecute.mbSystem.query(query);
		helpWindow.setText(HELP_LOAD);
		phase = Phase.LOAD_DATA;
	}

	/// <summary>
	/// Polls the pending job. The method returns false on every path, so progress shows only
	/// through phase. On success each result becomes a BossBattleData appended to the list, and
	/// phase becomes the given phase. On failure successFlag is cleared and ERROR leads to END. The
	/// job is deleted only after it has ended.
	/// </summary>
	private bool updateLoad(Phase nextPhase)
	{
		// Until connectTimeMin seconds have passed since initConnectTime, the job is not checked
		// at all.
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
				Debug.Log("load boss datas cnt:" + result.getQueryResults().Count);

				int id = 0;
				Dictionary<string, BossBattleData> checkMap = new Dictionary<string, BossBattleData>();
				foreach (NCMB.NCMBObject ncmbObject in result.getQueryResults())
				{
					BossBattleData sdata = null;
					// The id counter still advances for a repeat, so IDs can skip. For example,
					// results A, B, A leave B with ID 1 and A with ID 2.
					if (checkMap.TryGetValue(ncmbObject.ObjectId, out sdata))
					{
						//オブジェクトIDが同じ場合、同じものが存在している為１つ削除。
						checkMap.Remove(ncmbObject.ObjectId);
						eventExecute.userData.BossBattleDataList.Remove(sdata);
					}

					//データ作成
					sdata = MBUtil.toBossBattleData(ncmbObject);
					sdata.ID = id;
					// Kept in MB format; startDataLoad converts it back to build its date filter.
					sdata.MBUpdateDate = MBUtil.toMBFormatDateTime(ncmbObject.UpdateDate.Value);
					sdata.MBObjectId = ncmbObject.ObjectId;
					eventExecute.userData.BossBattleDataList.Add(sdata);
					checkMap.Add(ncmbObject.ObjectId, sdata);
					id++;
				}
				setSuccess(true);
				phase = nextPhase;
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
			eventExecute.mbSystem.deleteResult(nowJobId);
		}
		return false;
	}

	/// <summary>
	/// Aggregates the whole BossBattleDataList, including local records and the summary, into a
	/// fresh record. Damege is summed. Each LEARNING_SKILL_LIST_STRING is parsed as id=count pairs
	/// joined by ':' and totalled per skill id. The six largest totals are kept.
	/// </summary>
	private void calcData()
	{
		BossBattleData tmp = BossBattleData.create();
		tmp.initSumData();

		Dictionary<int, int> skillMap = new Dictionary<int, int>();
		for (int i = 0; i < eventExecute.userData.BossBattleDataList.Count; ++i)
		{
			BossBattleData bData = eventExecute.userData.BossBattleDataList[i];
			tmp.Damege += bData.Damege;

			if (bData.LEARNING_SKILL_LIST_STRING != null)
			{
				if (!string.Empty.Equals(bData.LEARNING_SKILL_LIST_STRING))
				{
					string[] skillIds = bData.LEARNING_SKILL_LIST_STRING.Split(':');
					foreach (string skillIdAndCount in skillIds)
					{
						string[] splits = skillIdAndCount.Split('=');
						int skillId = int.Parse(splits[0]);
						int learningCnt = int.Parse(splits[1]);
                        // Detail records weight the count by the skill's SP; other record types
                        // add the count as it is. For example, "3=2" with SP 10 adds 20 to skill 3
                        // on a detail record, but adds 2 otherwise.
                        if (bData.RecordTypeId == 0)
                        {
                            SkillData skillData = eventExecute.userData.getSkillDataById(skillId);
                            if (skillMap.ContainsKey(skillId))
                            {
                                skillMap[skillId] += learningCnt * skillData.SP;
                            }
                            else
                            {
                                skillMap.Add(skillId, learningCnt * skillData.SP);
                            }
                        }
                        else
                        {
                            if (skillMap.ContainsKey(skillId))
                            {
                                skillMap[skillId] += learningCnt;
                            }
                            else
                            {
                                skillMap.Add(skillId, learningCnt);
                            }
                        }
					}
				}
			}
		}
		List<SkillCounter> skillSorter = new List<SkillCounter>();
		foreach (int skillId in skillMap.Keys)
		{
			int cnt = skillMap[skillId];
			skillSorter.Add(new SkillCounter(skillId, cnt));
		}
		//値の大きい方をトップに持ってくる
		skillSorter.Sort((a, b) => b.cnt - a.cnt);
		//7位以下を切る
		if (skillSorter.Count >= 6)
		{
			skillSorter.RemoveRange(6, skillSorter.Count - 6);
		}
		// Rebuilds the same id=total:id=total form. For example, totals 7→40 and 2→15 give
		// "7=40:2=15", and no skills give an empty string.
		string bossSkillStr = string.Empty;
		for (int i = 0; i < skillSorter.Count; ++i)
		{
			bossSkillStr = bossSkillStr + string.Empty + skillSorter[i].id + "=" + skillSorter[i].cnt;
			if(i < skillSorter.Count - 1)
			{
				bossSkillStr = bossSkillStr + ":";
			}
		}
		tmp.LEARNING_SKILL_LIST_STRING = bossSkillStr;

		// Exposed through getBossData and compared by checkUpdateBossData.
		bossNewData = tmp;
		setSuccess(true);
		phase = Phase.END;
	}

	public BossBattleData getBossData()
	{
		return bossNewData;
	}

	/// <summary>
	/// True when damage, skill string or PARAM_STRING differs from the summary. It reads both
	/// bossSumData and bossNewData, so call it only after update ended through CALC_DATA.
	/// </summary>
	public bool checkUpdateBossData()
	{
		if (bossSumData.Damege != bossNewData.Damege ||
				!bossSumData.LEARNING_SKILL_LIST_STRING.Equals(bossNewData.LEARNING_SKILL_LIST_STRING) ||
				!bossSumData.PARAM_STRING.Equals(bossNewData.PARAM_STRING))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows the message and parks the machine in ERROR until updateError sees a tap.
	/// </summary>
	private void startError(Phase nextPhase, string errorMsg)
	{
		this.nextPhase = nextPhase;
		waitSprite.setText(errorMsg);
		waitSprite.error(errorMsg);
		waitSprite.setActive(true);
		phase = Phase.ERROR;
	}

	/// <summary>
	/// On a tap, hides the message and moves to the stored nextPhase.
	/// </summary>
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
		// Adds the frame time, so the wait ends after connectTimeMin seconds of frames, whatever
		// the frame rate.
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

	public class SkillCounter
	{
		public int id;
		public int cnt;

		public SkillCounter(int id, int cnt)
		{
			this.id = id;
			this.cnt = cnt;
		}
	}
}
