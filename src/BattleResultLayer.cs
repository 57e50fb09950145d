/*
 * Runs the post-battle screen and the bookkeeping that follows it. init records a tournament
 * result when one applies, then builds the help window, the info window, the result list, the OK
 * button and two upload layers. It hands the result list's total experience and row count to the
 * info window. update is a phase machine. MAIN animates the result until OK is pressed, and
 * setSaveData then applies the battle to the character and save data and chooses the next phase.
 * CREATE_CHARA and CREATE_BOSS_DATA wait on their layers, SAVE writes everything out, and END
 * re-enables tab switching and makes update return true. init must follow create, which only
 * stores eventExecute.
 */
using UnityEngine;


public class BattleResultLayer : BaseLayer
{
    private const string HELP_MAIN = "対戦結果です。";
    private const string HELP_BATTLE_WAIT = "戻る:操作を取り消します。 OK:戦闘を開始します。";

    public enum Phase
    {
        MAIN,
        CREATE_CHARA,
        CREATE_BOSS_DATA,
        SAVE,
        END,
    }

    //
    // Properties
    //
    public EventExcute eventExecute;


    //
    // Variables
    //
    BattleResultInfoWindow battleResultInfoWindow;
    BattleResultWindow battleResultWindow;
    HelpWindow helpWindow;
    MBCreateCharaDataLayer createCharaDataLayer;
    MBCreateBossBattleDataLayer createBossBattleDataLayer;
    EventCheckObject eventobject;

    Phase phase = Phase.MAIN;

    CharaData charaData;
    CharaData enemyCharaData;
    SelectMessage selectMessage;

    /// <summary>
    /// Boss data built in setSaveData. It is kept so that it can be handed to the recreated layer
    /// again after a failed upload.
    /// </summary>
    BossBattleData sendData;

    /// <summary>
    /// Skill list captured in setSaveData before it may be replaced for a character upload;
    /// updateSave puts it back.
    /// </summary>
    string resultSkillListString = string.Empty;

    /// <summary>
    /// Result log created in setSaveData and written in updateSave.
    /// </summary>
    SaveData logSaveData;

    private bool isSystemSave = false;

    public static BattleResultLayer create(EventExcute eventexecute)
    {
        // オブジェクト生成
        GameObject gameObject = new GameObject("BattleResultLayer");
        BattleResultLayer layer = gameObject.AddComponent<BattleResultLayer>();
        layer.setObjectType(layer.GetType());

        layer.eventExecute = eventexecute;
        return layer;
    }

    void Start()
    {
        baseStart();
    }

    void Update()
    {
        baseUpdate();
    }

    //
    // 初期化
    //
    public void init()
    {
        charaData = eventExecute.createCharaDataForBattle(false);

        // The tournament tally runs only while the player-end flag is unset, and it sets the flag
        // at the end, so a second pass skips it. A win credits the player's side, checkPos. Any
        // other result credits the other side through (checkPos + 1) % 2, so 0 becomes 1 and 1
        // becomes 0.
        if (eventExecute.dao.getEventStatusById(8) == 1 && !eventExecute.dao.isTournamentBattlePlayerEnd())
        {
            int checkResult = eventExecute.dao.getBattleResult();
            int checkPos = eventExecute.dao.getTournamentPlayerLeftORRight();
            eventExecute.dao.setTournamentPlayerBattleCnt(eventExecute.dao.getTournamentPlayerBattleCnt() + 1);
            if (checkResult == 1)
            {
                eventExecute.dao.setTournamentPlayerBattleWinCnt(eventExecute.dao.getTournamentPlayerBattleWinCnt() + 1);
                eventExecute.dao.setTournamentBattleResult(checkPos);
            }
            else
            {
                eventExecute.dao.setTournamentBattleResult((checkPos + 1) % 2);
            }
            eventExecute.dao.setTournamentBattlePlayerEnd(true);
        }

        // ボタンレイヤー
        GameWindow backLayer = GameWindow.create(new Vector2(640, 864));
        backLayer.setPosition(0, 960);
        backLayer.setColor(0.5f, 0.5f, 0.5f, 1.0f);
        addChild(backLayer);

        helpWindow = HelpWindow.create();
        helpWindow.setPosition(0, 160, -100);

        helpWindow.setText(HELP_MAIN);
        addChild(helpWindow);

        // The info window receives eventExecute.createCharaData(), while this layer's own
        // charaData comes from createCharaDataForBattle(false).
        battleResultInfoWindow = BattleResultInfoWindow.create(eventExecute, eventExecute.userData, eventExecute.createCharaData());
        battleResultInfoWindow.setPosition(10, 850, -100);

        addChild(battleResultInfoWindow);

        battleResultWindow = BattleResultWindow.create(eventExecute);
        battleResultWindow.setPosition(0, 700, -10);
        battleResultWindow.setScrollFlag(true);
        addChild(battleResultWindow);


        selectMessage = SelectMessage.create();
        selectMessage.setPosition(10,-40,-100);
        selectMessage.setHorizon(true);
        selectMessage.setAnchor(new Vector2(0,0));
        backLayer.addChild(selectMessage);
        selectMessage.init(new string[]{"OK"});
        selectMessage.setVisible(false);

        createCharaDataLayer = MBCreateCharaDataLayer.create(eventExecute);
        createCharaDataLayer.setPositionZ(-1000);
        addChild(createCharaDataLayer);

        createBossBattleDataLayer = MBCreateBossBattleDataLayer.create(eventExecute);
        createBossBattleDataLayer.setPositionZ(-1000);
        addChild(createBossBattleDataLayer);

        eventobject = EventCheckObject.create(eventExecute);
        eventobject.init();

        // This must follow creation of battleResultWindow, which supplies the total experience and
        // the row count (0.5 seconds per row).
        battleResultInfoWindow.setSumExp(battleResultWindow.getSumExp());
        battleResultInfoWindow.initTimeCount(battleResultWindow.getcellMaxCnt());

        // Tab switching stays off until update reaches END.
        eventExecute.tabLayer.setTabChange(false);
        updateAllForced();
    }


    /// <summary>
    /// 更新
    /// </summary>
    public bool update()
    {
        if (phase == Phase.MAIN)
        {
            // This is true only when setSaveData returned true, meaning no upload is needed. When
            // an upload is needed, setSaveData has already set CREATE_CHARA or CREATE_BOSS_DATA
            // and returned false, so the phase is not overwritten.
            if (updateBattleResult())
            {
                phase = Phase.SAVE;
            }
        }
        else if (phase == Phase.CREATE_CHARA)
        {
            updateCreateChara();
        }
        else if(phase == Phase.SAVE)
        {
            updateSave();
        }else if(phase == Phase.CREATE_BOSS_DATA)
        {
            updateCreateBossData();
        }

        // END is checked after the dispatch, so a SAVE step that sets END returns true in the same
        // frame.
        if (phase == Phase.END)
        {
            eventExecute.tabLayer.setTabChange(true);
            return true;
        }

        return false;
    }


    private bool updateBattleResult()
    {
        if(battleResultWindow == null)
        {
            return false;
        }

        // Both windows advance every frame. Once the list reports it is finished drawing, the info
        // window is forced to its final figures and the OK button is shown and polled. A result of
        // -1 means nothing was pressed.
        battleResultInfoWindow.update();

        if (battleResultWindow.update())
        {
            if (battleResultWindow.isDrawEnd())
            {
                battleResultInfoWindow.endDraw();

                selectMessage.setVisible(true);
                int selectIndex = selectMessage.updateSelectBtn();

                if (selectIndex != -1)
                {
                    return setSaveData();
                }
            }
        }
        return false;
    }

    public bool setSaveData()
    {
        isSystemSave = false;
        // Read now because the stored battle result is reset to 0 further down.
        bool battleIsWin = eventExecute.dao.getBattleResult() == 1;
        bool lastBattle = false;
        // True during the tournament event once wins reach 2 or losses (battles minus wins) reach
        // 2. Example: 3 battles with 1 win gives 2 losses.
        bool tournamentLose = eventExecute.dao.getEventStatusById(8) == 1 && (eventExecute.dao.getTournamentPlayerBattleWinCnt()>=2 || eventExecute.dao.getTournamentPlayerBattleCnt() - eventExecute.dao.getTournamentPlayerBattleWinCnt() >= 2);

        // 期限
        int dateRate = eventExecute.dao.getDateRate();

        // Outside the tournament the date falls by dateRate, floored at 0.
        if (eventExecute.dao.getEventStatusById(8) != 1)
        {
            int date = eventExecute.dao.getDate();
            date -= dateRate;
            date = date >= 0 ? date : 0;
            eventExecute.dao.setDate(date);
        }

        // A new system random seed is stored for every battle. The battle count then rises by
        // dateRate, and on a win the win count also rises by dateRate.
        eventExecute.dao.setSystemRandomSeed(Random.Range(0, int.MaxValue));

        // 対戦回数
        eventExecute.dao.setBattleCount(eventExecute.dao.getBattleCount() + dateRate);

        // 勝利数
        if (eventExecute.dao.getBattleResult() == 1)
        {
            eventExecute.dao.setBattleWinCount(eventExecute.dao.getBattleWinCount() + dateRate);
        }

        // Created here but written only in updateSave.
        logSaveData = SaveLogData.setResultLog(eventExecute.saveData.ID, eventExecute.dao.getBattleResult());

        if (eventExecute.dao.getEventStatusById(8) != 1)
        {
            int expAdsDate = eventExecute.dao.getExpAdsDate();
            expAdsDate += dateRate;
            eventExecute.dao.setExpAdsDate(expAdsDate);
        }

        // 最終戦
        if (eventExecute.dao.getEventStatusById(1) == 1)
        {
            // A win while status 1 is set sets status 2, marks the character Legend and sets
            // lastBattle, which forces the character upload below. Status 17 is set whatever the
            // result, and status 1 is then cleared.
            if (eventExecute.dao.getBattleResult() == 1)
            {
                eventExecute.dao.setEventStatusById(2, 1);
                charaData.Legend = true;
                lastBattle = true;
                eventExecute.sdao.setMBLastAccessDateTimeLocalLegend(string.Empty);
                isSystemSave = true;
            }
            eventExecute.dao.setEventStatusById(17, 1);
        }

        eventExecute.dao.setEventStatusById(1, 0);

        // updateRank receives true only when status 6 is set and the battle was won, the same
        // condition under which the info window showed the next rank icon.
        charaData.RankPoint = charaData.RankPoint + battleResultInfoWindow.getAddRankPoint();
        charaData.updateRank(eventExecute.dao.getEventStatusById(6) == 1 && battleResultInfoWindow.isWinFlag());

        // During an unfinished tournament the experience is added to the tournament total and no
        // gold is paid. Otherwise the experience and gold go to the character and the tournament
        // total is reset to 0.
        if (eventExecute.dao.getEventStatusById(8) == 1 && !tournamentLose)
        {
            eventExecute.dao.setTournamentPlayerBattleEXP(eventExecute.dao.getTournamentPlayerBattleEXP() + battleResultWindow.getSumExp());
        }
        else
        {
            charaData.EXP += battleResultWindow.getSumExp();
            charaData.TOATL_EXP += battleResultWindow.getSumExp();
            eventExecute.dao.addGold(battleResultWindow.getSumGold());
            eventExecute.dao.setTournamentPlayerBattleEXP(0);
        }

        eventExecute.setCharaData(charaData);

        resultSkillListString = charaData.SKILL_LIST_STRING;

        // If any listed skill resolves to data whose FEINT is not 1, the whole list, re-parsed and
        // re-joined with ':', is stored as the send skill. The loop stops at the first such skill;
        // the stored list does not depend on which skill triggered it.
        foreach (int skillIndex in StringUtil.toIntList(charaData.SKILL_LIST_STRING, new char[] { ':' }))
        {
            SkillData skillData = eventExecute.userData.getSkillDataById(skillIndex);
            if (skillData != null)
            {
                if (skillData.FEINT != 1)
                {
                    eventExecute.dao.setMBSendSkill(StringUtil.toListString(StringUtil.toIntList(charaData.SKILL_LIST_STRING, new char[] { ':' }), ":"));
                    break;
                }
            }
        }

        // Per-battle result fields are cleared so the next battle starts from neutral values.
        // battleIsWin above already captured the result.
        eventExecute.dao.setResultAbility(string.Empty);
        eventExecute.dao.setResultData(string.Empty);
        eventExecute.dao.setBattleResultActive(false);
        eventExecute.dao.setBattleResult(0);
        eventExecute.dao.setResultCharaRank(0);
        eventExecute.dao.setExpUp(0);
        eventExecute.dao.setParamUpList(string.Empty);

        eventExecute.dao.setBarDrinkCnt(0);
        eventExecute.dao.setBarEatCnt(0);

        // Both bar counters count down by dateRate and are floored at 0.
        int barDekin = eventExecute.dao.getBarDekinCnt();
        barDekin -= dateRate;
        barDekin = barDekin >= 0 ? barDekin : 0;
        eventExecute.dao.setBarDekinCnt(barDekin);
        
        int barHukigen = eventExecute.dao.getBarHukigen();
        barHukigen -= dateRate;
        barHukigen = barHukigen >= 0 ? barHukigen : 0;
        eventExecute.dao.setBarHukigen(barHukigen);

        int allCnt = eventExecute.sdao.getAllBattleCnt();
        allCnt ++;

        // A stored count of 2147483646 becomes 2147483647 after the increment and is reset to 1
        // here. Counts written by this method therefore stay at or below 2147483646.
        allCnt = allCnt <= 2147483646 ? allCnt : 1;
        eventExecute.sdao.setAllBattleCnt(allCnt);

        // Statuses 6 and 7 last one battle and are cleared here.
        if (eventExecute.dao.getEventStatusById(6) == 1)
        {
            eventExecute.dao.setEventStatusById(6, 0);
        }

        if (eventExecute.dao.getEventStatusById(7) == 1)
        {
            eventExecute.dao.setEventStatusById(7, 0);
        }

        // Clears the tournament flag. When the tournament ended with this battle and the battle
        // was won, status 12 is set to the tournament round plus 1.
        if (eventExecute.dao.getEventStatusById(8) == 1)
        {
            eventExecute.dao.setEventStatusById(8, 0);

            if (tournamentLose)
            {
                if (battleIsWin)
                {
                    int totalRound = eventExecute.dao.getTournamentRound();
                    eventExecute.dao.setEventStatusById(12, totalRound + 1);
                }
            }

        }


        // When status 3 is positive, the boss data is built from the stored send values and the
        // boss upload starts. This path returns before the event check and the character-upload
        // check below.
        if (eventExecute.dao.getEventStatusById(3) > 0)
        {
            eventExecute.dao.setEventStatusById(3, 0);
            
            // データ作成
            selectMessage.delete();
            sendData = BossBattleData.create();
            sendData.RecordTypeId = 0;
            sendData.CHARA_ID = eventExecute.dao.getMBCharaId();
            sendData.Damege = eventExecute.dao.getSendBossBattleDataDamege();
            sendData.LEARNING_SKILL_LIST_STRING = eventExecute.dao.getSendBossBattleDataSkill();
            sendData.PARAM_STRING = eventExecute.dao.getSendBossBattleDataParam();
            
            createBossBattleDataLayer.init();
            createBossBattleDataLayer.setSendBossBattleData(sendData);
            phase = Phase.CREATE_BOSS_DATA;

            return false;
        }

        // イベント発生チェック
        eventobject.updateEventBattleData(eventExecute.dao.getDate(), charaData.Rank);

        // Before the character upload, the skill list is replaced with the stored send skill;
        // updateSave restores resultSkillListString afterwards.
        if (checkUpdateCharaData(battleIsWin, charaData.Rank) || lastBattle)
        {
            selectMessage.delete();
            createCharaDataLayer.init();
            string addSkillString = eventExecute.dao.getMBSendSkill();
            charaData.SKILL_LIST_STRING = addSkillString;
            charaData.SKILL_LIST = StringUtil.toIntList(charaData.SKILL_LIST_STRING, new char[] { ':' });
            eventExecute.setCharaData(charaData);
            phase = Phase.CREATE_CHARA;
            return false;
        }

        // Returning true tells update to move straight to SAVE.
        return true;
    }

    private bool updateSave()
    {
        // Undoes any skill list swap made for the character upload before the final save.
        charaData.SKILL_LIST_STRING = resultSkillListString;
        charaData.SKILL_LIST = StringUtil.toIntList(charaData.SKILL_LIST_STRING, new char[] { ':' });
        eventExecute.setCharaData(charaData);

        if (logSaveData != null)
        {
            logSaveData.save();
        }

        eventExecute.save();
        eventExecute.saveSystem();
        phase = Phase.END;
        return true;
    }

    private bool updateCreateChara()
    {
        if (createCharaDataLayer.update())
        {
            if (createCharaDataLayer.isSuccess())
            {
                // On success newval is 100 minus the current date. The system-wide value is raised
                // to it when not already higher. The per-save value is rounded down to a multiple
                // of 5. Example: date 63 gives 37, stored as 35.
                int newval = 100 - eventExecute.dao.getDate();

                if (eventExecute.sdao.getMBSendCharaDataDate() <= newval)
                {
                    eventExecute.sdao.setMBSendCharaDataDate(newval);
                }

                newval = newval / 5 * 5;
                eventExecute.dao.setMBSendCharaDataDate(newval);
            }
            else if (eventExecute.dao.getDate() < 1)
            {
                createCharaDataLayer.delete();
                createCharaDataLayer.init();
                phase = Phase.CREATE_CHARA;
                return false;
            }
            
            phase = Phase.SAVE;
            return true;
        }
        return false;
    }

    private bool updateCreateBossData()
    {
        if (createBossBattleDataLayer.update())
        {
            // A failed boss upload is retried with a recreated layer and the same sendData. Only
            // success moves on to SAVE.
            if (!createBossBattleDataLayer.isSuccess())
            {
                createBossBattleDataLayer.delete();
                createBossBattleDataLayer.init();
                createBossBattleDataLayer.setSendBossBattleData(sendData);
            }
            else
            {
                phase = Phase.SAVE;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// nextSendDataDate is 100 minus the current date. A loss returns false unless that value
    /// reaches 100, and rank 0 always returns false. The step needed since the last upload depends
    /// on clearCnt and on whether the system-wide maximum has been passed. Example: clearCnt 0,
    /// maximum 30, date 60 gives 40, which is past the maximum; with a last value of 30 the gap is
    /// 10, so the result is true.
    /// </summary>
    private bool checkUpdateCharaData(bool isWin, int rank)
    {
        int clearCnt = eventExecute.sdao.getClearCnt();
        int sendDataDate = eventExecute.dao.getMBSendCharaDataDate();
        int maxSendDataDate = eventExecute.sdao.getMBSendCharaDataDate();
        int nextSendDataDate = 100 - eventExecute.dao.getDate();
        bool updateSave = maxSendDataDate < nextSendDataDate;

        if (!isWin && nextSendDataDate < 100)
        {
            return false;
        }

        if (rank == 0)
        {
            return false;
        }

        // 初回クリア時の挙動
        if (clearCnt == 0 && updateSave)
        {
            // In the first tier a gap of 5 is enough up to 20, and beyond that a gap of 10 is
            // needed.
            if (nextSendDataDate <= 20)
            {
                if (nextSendDataDate - sendDataDate >= 5)
                {
                    return true;
                }
            }
            else if (nextSendDataDate - sendDataDate >= 10)
            {
                return true;
            }
        }
        // 二週目挙動
        else if (clearCnt == 1 || (!updateSave && clearCnt == 0))
        {
            // In the second tier a gap of 5 is enough up to 10, and beyond that a gap of 20 is
            // needed.
            if (nextSendDataDate <= 10)
            {
                if (nextSendDataDate - sendDataDate >= 5)
                {
                    return true;
                }
            }
            else if (nextSendDataDate - sendDataDate >= 20)
            {
                return true;
            }
        }
        // 二周以上の挙動
        else
        {
            // In the last tier a gap of 5 is enough from 90 upward, and below that a gap of 30 is
            // needed.
            if (nextSendDataDate >= 90)
            {
                if (nextSendDataDate - sendDataDate >= 5)
                {
                    return true;
                }
            }
            else if (nextSendDataDate - sendDataDate >= 30)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Children that have their own delete are deleted explicitly and the log reference is dropped;
    /// removeChildAll then detaches everything else.
    /// </summary>
    public void delete()
    {
        if (selectMessage != null)
        {
            selectMessage.delete();
        }

        if (battleResultWindow != null)
        {
            battleResultWindow.delete();
        }

        if (createCharaDataLayer != null)
        {
            createCharaDataLayer.delete();
        }

        if(eventobject != null)
        {
            eventobject.delete();
        }

        if (logSaveData != null)
        {
            logSaveData = null;
        }

        removeChildAll();
    }
}
