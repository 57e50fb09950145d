/*
 * Runs the pre-battle opponent selection screen as a phase machine that the caller advances by
 * calling update() repeatedly. init(mode) builds the windows and picks a starting phase from the
 * mode. A loading phase then fills in the opponents, the player picks one from a list or
 * tournament window, and confirms on a match window. updateBattleStart then writes the battle and
 * result settings through eventExecute.dao and sets the event to battle_main. Online mode skips
 * this UI and hands control to an OnlineLayer. update() returns true when the caller should leave,
 * either on back or once the phase reaches END.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BattleSelectLayer : BaseLayer {

    /// <summary>
    /// States of the screen; update() dispatches on exactly one of these per call, and END makes
    /// update() return true.
    /// </summary>
    public enum Phase {
        MAIN,
        LOAD,
        LOAD_LAST,
        LOAD_TOURNAMENT,
        TOURNAMENT_WAIT,
        TOURNAMENT_BATTLE_WAIT,
        EVENT,
        BATTLE_WAIT,
        BATTLE_START,
        ONLINE_UPDATE,
        END
    }

    private const string HELP_MAIN = "対戦相手を選んでください。";
    private const string HELP_BATTLE_WAIT = "戻る:操作を取り消します。 OK:戦闘を開始します。";
    private const string HELP_LOAD = "対戦データをロード中...";

    /// <summary>
    /// Rank labels indexed by a rank value 0..5; the rank condition button cycles through this
    /// array's length.
    /// </summary>
    private static string[] RANK_STRINGS = new string[] { "E", "D", "C", "B", "A", "S" };

    /// <summary>
    /// Must be assigned before init, since init and every phase read game data, dao and sdao
    /// through it; create() sets it.
    /// </summary>
    public EventExcute eventExecute;

    private GameWindow back = null;
    private GameWindow back_black = null;

    private OnlineLayer onlineLayer = null;
    private BattleSelectWindow battleSelectWindow = null;
    private LoadLastBattleLayer loadLastBattleLayer = null;
    private MBLoadCharaDataLayer loadCharaDataLayer = null;
    private EventMessageLayer eventMessageLayer = null;
    private HelpWindow helpWindow = null;
    private MatchWindow matchWindow = null;
    private TournamentWindow tournamentWindow = null;

    /// <summary>
    /// Opponent identifiers read from dao in init and handed to each new BattleSelectWindow;
    /// cleared again in delete().
    /// </summary>
    private List<string> oppList = new List<string>();

    private SelectMessage conditionBtns = null;
    private NendAdsButton nendAdsButton = null;

    /// <summary>
    /// The player's own battle data, drawn in slot 0 of the match window and used for the default
    /// rank filter and the skill-level backup.
    /// </summary>
    private CharaData charaData = null;

    /// <summary>
    /// The chosen opponent, set when a list entry or tournament entry is picked or copied from the
    /// online layer; updateBattleStart reads it to fill result and log data.
    /// </summary>
    private CharaData enemyCharaData = null;

    private SelectMessage selectMessage = null;

    /// <summary>
    /// Scroll offset of the list or tournament window saved when an opponent is picked, so backing
    /// out of the match window restores the same position.
    /// </summary>
    private float sava_select_scroll = 0;

    /// <summary>
    /// One of the ComConst.BATTLE_SELECT_MODE_* values given to init; almost every branch in this
    /// class switches on it.
    /// </summary>
    private int _mode = 0;

    /// <summary>
    /// Rank filter passed into BattleSelectWindow.Condition; starts at the player's rank, or at 100
    /// for LAST and 50 for TUTORIAL.
    /// </summary>
    private int nowRankCondition = 0;
    /// <summary>
    /// Level sort toggle: 0 labels the button as ascending, 1 as descending; it only ever holds 0
    /// or 1.
    /// </summary>
    private int nowLvCondition = 0;

    private Phase phase = Phase.MAIN;

    /// <summary>
    /// Builds a new GameObject carrying this component; init(mode) must still be called before
    /// update().
    /// </summary>
    public static BattleSelectLayer create(EventExcute eventexecute)
    {
        GameObject obj = new GameObject("BattleSelectLayer");
        BattleSelectLayer layer = obj.AddComponent<BattleSelectLayer>();
        layer.setObjectType(layer.GetType());
        // Stored before init runs, because init immediately needs eventExecute to create windows
        // and read data.
        layer.eventExecute = eventexecute;
        return layer;
    }


    // Use this for initialization
    void Start()
    {
        // Unity lifecycle hook; the screen's own logic lives in update(), which Unity does not
        // call because its name differs in case from Update.
        baseStart();
    }

    // Update is called once per frame
    void Update()
    {
        baseUpdate();
    }

    public void init(int mode)
    {
        // The mode is kept for the whole lifetime; it selects layout, filters, phase routing,
        // rewards and BGM later on.
        _mode = mode;

        // Online mode returns early: none of the windows below are created, so update() only ever
        // runs updateOnline until the phase changes.
        if (_mode == ComConst.BATTLE_SELECT_MODE_ONLINE)
        {
            onlineLayer = OnlineLayer.create(eventExecute, ComConst.ONLINE_BATTLE_MODE_NORMAL);
            onlineLayer.setPositionZ(8000);
            onlineLayer.init();
            phase = Phase.ONLINE_UPDATE;
            return;
        }
        else if (_mode == ComConst.BATTLE_SELECT_MODE_LAST)
        {
            // Created here but only started at the end of init, after the other children exist.
            loadLastBattleLayer = LoadLastBattleLayer.create(eventExecute);
            loadLastBattleLayer.setPositionZ(-1000);
            this.addChild(loadLastBattleLayer);
        }


        this.phase = Phase.MAIN;

        // Player data and the opponent list are fetched before any window is built, since the
        // condition buttons read charaData.Rank.
        charaData = this.eventExecute.createCharaDataForBattle(true);
        charaData.UserId = eventExecute.sdao.getMBUserId();

        oppList.Clear();
        oppList = eventExecute.dao.getBattleOpponentToList();

        Debug.Log("oppList=" + oppList);

        Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();

        // Grey backing panel; the condition buttons and menu are attached to it so they move with
        // it.
        back = GameWindow.create(new Vector2(640, 864));
        back.setPosition(0, 960);
        back.setColor(0.5f, 0.5f, 0.5f, 1f);
        this.addChild(back);

        back_black = GameWindow.create(new Vector2(640, 680), "system/window_set");
        back_black.setPosition(0, -110, -10);
        back_black.setColor(0.2f, 0.2f, 0.2f, 1f);
        back.addChild(back_black);

        helpWindow = HelpWindow.create();
        helpWindow.setPosition(0, 160, -100);
        helpWindow.setText(HELP_MAIN);
        this.addChild(helpWindow);

        // 戦闘設定中広告　一番上
        if (_mode == ComConst.BATTLE_SELECT_MODE_FREE ||
            _mode == ComConst.BATTLE_SELECT_MODE_DEFAULT ||
            _mode == ComConst.BATTLE_SELECT_MODE_LEGEND_VIEW)
        {
            // Only these three modes get the ad button; it is parked far off-screen and passed to
            // BattleSelectWindow, which receives null in every other mode.
            this.nendAdsButton = NendAdsButton.create(eventExecute, new Vector2(2 * 296, 2 * 82), new Vector2(24, 24),
                new Rect(0, 174, 640, 676));

            this.nendAdsButton.setPosition(-100000, -100000, -10);
            this.addChild(nendAdsButton);
        }

        // 対戦相手決定確認ウィンドウ
        matchWindow = MatchWindow.create(eventExecute);
        // Created hidden and cleared right away; an opponent pick later calls init() and
        // setActive(true) to show it.
        matchWindow.setPosition(0, 960, -10);
        matchWindow.setActive(false);
        this.addChild(matchWindow);
        matchWindow.delete();

        // 伝説の英雄戦：勧誘メッセージ
        if (_mode == ComConst.BATTLE_SELECT_MODE_EVENT)
        {
            eventMessageLayer = EventMessageLayer.create(eventExecute);
            eventMessageLayer.setPositionZ(-1000);
            this.addChild(eventMessageLayer);
        }

        // 絞り込み条件の初期値決定
        nowRankCondition = charaData.Rank;

        if (this._mode == ComConst.BATTLE_SELECT_MODE_LAST) // LAST-BATTLE 最強の相手
        {
            this.nowRankCondition = 100;
        }
        else if (this._mode == ComConst.BATTLE_SELECT_MODE_TUTORIAL) // BOSS-BATTLE 最凶の相手
        {
            this.nowRankCondition = 50;
        }

        // 絞り込み条件
        conditionBtns = SelectMessage.create();
        conditionBtns.setPosition(2 * (320 - 20), -20 * 2, -100);
        conditionBtns.setHorizon(true);
        conditionBtns.setAnchor(new Vector2(1.0f, 0.0f));
        back.addChild(conditionBtns);
        // Builds the label set for the current mode; only the fallback mode gets the second, rank
        // button.
        initConditionBtns();

        // メニュー
        selectMessage = SelectMessage.create();
        selectMessage.setPosition(2 * 5, -20 * 2, -100);
        selectMessage.setHorizon(true);
        selectMessage.setAnchor(new Vector2(0.0f, 0.0f));
        back.addChild(selectMessage);
        // A single back button, so index 0 from updateSelectBtn means back.
        selectMessage.init(new string[] { "戻る" });

        loadCharaDataLayer = MBLoadCharaDataLayer.create(eventExecute);
        loadCharaDataLayer.setPositionZ(-1000);
        this.addChild(loadCharaDataLayer);

        // Picks the loading phase: LAST uses its own loader, TOURNAMENT and LEGEND use typed
        // loads, and everything else uses the default load.
        if (_mode == ComConst.BATTLE_SELECT_MODE_LAST) // LAST-BATTLE 最強の相手
        {
            phase = Phase.LOAD_LAST;
            loadLastBattleLayer.init();
        }
        else if (_mode == ComConst.BATTLE_SELECT_MODE_TOURNAMENT) // 世界一決定戦
        {
            // Tournament hides both button rows while loading; updateLoadTounament later rebuilds
            // only the back button.
            phase = Phase.LOAD_TOURNAMENT;
            selectMessage.delete();
            conditionBtns.delete();
            loadCharaDataLayer.init(MBLoadCharaDataLayer.LoadType.TOURNAMENT);

            helpWindow.setText(HELP_LOAD);
        }
        else if (_mode == ComConst.BATTLE_SELECT_MODE_LEGEND) // 伝説の英雄
        {
            phase = Phase.LOAD;
            loadCharaDataLayer.init(MBLoadCharaDataLayer.LoadType.LEGEND);

            helpWindow.setText(HELP_LOAD);
        }
        else
        {
            // The default branch removes both rows during the load; updateLoad calls init on them
            // again when loading finishes.
            conditionBtns.delete();
            selectMessage.delete();
            phase = Phase.LOAD;
            loadCharaDataLayer.init();

            helpWindow.setText(HELP_LOAD);
        }

        this.updateAllForced();
    }

    /// <summary>
    /// Every listed mode shows only the level sort toggle; any other mode also shows the rank
    /// filter, labelled from charaData.Rank.
    /// </summary>
    private void initConditionBtns()
    {
        if (_mode == ComConst.BATTLE_SELECT_MODE_LEGEND) // 伝説の英雄
        {
            conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順" });
        }
        else if (_mode == ComConst.BATTLE_SELECT_MODE_UPGRADE) // チーム
        {
            conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順" });
        }
        else if (_mode == ComConst.BATTLE_SELECT_MODE_DEFAULT) // 定期戦
        {
            conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順" });
        }
        else if (_mode == ComConst.BATTLE_SELECT_MODE_EVENT) // 伝説の英雄戦
        {
            conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順" });
        }
        else if (_mode == ComConst.BATTLE_SELECT_MODE_LAST) // LAST-BATTLE 最強の相手
        {
            conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順" });
        }
        else if (_mode == ComConst.BATTLE_SELECT_MODE_TUTORIAL) // BOSS-BATTLE 最凶の相手
        {
            conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順" });
        }
        else
        {
            // Uses the player's rank here, while the rebuild in updateBattleSelect uses
            // nowRankCondition; both start equal after init.
            conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順", "ランク" + RANK_STRINGS[charaData.Rank] });
        }
    }

    /*
     * true：戻る
     */
    public bool update()
    {
        // Each branch advances one phase; only MAIN, LOAD_LAST and TOURNAMENT_WAIT can request
        // leaving directly, and every phase can leave by reaching END.
        if (phase == Phase.MAIN)
        {
            if (updateBattleSelect())
            {
                return true;
            }
        }
        else if (phase == Phase.LOAD)
        {
            updateLoad();
        }
        else if (phase == Phase.LOAD_LAST)
        {
            if (updateLoadLast())
            {
                return true;
            }
        }
        else if (phase == Phase.LOAD_TOURNAMENT)
        {
            updateLoadTounament();
        }
        else if (phase == Phase.TOURNAMENT_WAIT)
        {
            if (updateTournament())
            {
                return true;
            }
        }
        else if (phase == Phase.TOURNAMENT_BATTLE_WAIT)
        {
            updateBattleWaitTournament();
        }
        else if (phase == Phase.EVENT)
        {
            updateEvent();
        }
        else if (phase == Phase.BATTLE_WAIT)
        {
            updateBattleWait();
        }
        else if (phase == Phase.BATTLE_START)
        {
            updateBattleStart();
        }
        else if (phase == Phase.ONLINE_UPDATE)
        {
            updateOnline();
        }


        // Checked after dispatch, so a phase that switches to END in this call is reported to the
        // caller in the same frame.
        if (Phase.END == phase)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Polls the loader; when it reports done, the screen moves to MAIN and the back button and
    /// condition buttons are rebuilt for the selection list.
    /// </summary>
    private bool updateLoad()
    {
        if (loadCharaDataLayer.update())
        {
            phase = Phase.MAIN;
            loadCharaDataLayer.delete();

            helpWindow.setText(HELP_MAIN);

            selectMessage.init(new string[] { "戻る" });
            this.initConditionBtns();

            this.updateAllForced();

            return true;
        }

        return false;
    }

    /// <summary>
    /// On a failed load the loader is removed and true is returned, which update() passes on so the
    /// caller leaves the screen.
    /// </summary>
    private bool updateLoadLast()
    {
        if (loadLastBattleLayer.update())
        {
            if (loadLastBattleLayer.isSuccess() == false)
            {
                loadLastBattleLayer.delete();
                return true;
            }

            phase = Phase.MAIN;
            loadLastBattleLayer.delete();

            helpWindow.setText(HELP_MAIN);
        }

        return false;
    }

    /// <summary>
    /// Once tournament data is loaded, the screen switches to TOURNAMENT_WAIT with only a back
    /// button; the tournament window itself is created on the next update.
    /// </summary>
    private bool updateLoadTounament()
    {
        if (loadCharaDataLayer.update())
        {
            phase = Phase.TOURNAMENT_WAIT;
            loadCharaDataLayer.delete();

            this.conditionBtns.delete();
            selectMessage.delete();
            selectMessage.init(new string[] { "戻る" });

            return true;
        }

        return false;
    }

    /// <summary>
    /// Handles one frame of the selection list: filter button presses, lazy creation of the list
    /// window, the back button, and an opponent pick that moves on to EVENT or BATTLE_WAIT.
    /// </summary>
    private bool updateBattleSelect()
    {
        int select = -1;

        // 絞り込み条件
        if (conditionBtns != null)
        {
            select = conditionBtns.updateSelectBtn();

            if (select != -1)
            {
                if (select == 0)
                {
                    // Toggles 0 to 1 to 0 for the level sort.
                    nowLvCondition++;

                    if (nowLvCondition >= 2)
                    {
                        nowLvCondition = 0;
                    }
                }
                if (select == 1)
                {
                    // Cycles the rank filter through RANK_STRINGS; for example 5 becomes 6, which
                    // is not below the array's length of 6, so it wraps to 0.
                    nowRankCondition++;

                    if (nowRankCondition >= RANK_STRINGS.Length)
                    {
                        nowRankCondition = 0;
                    }
                }

                // The buttons are rebuilt so their labels show the new filter values; the branches
                // mirror initConditionBtns.
                conditionBtns.delete();
                if (_mode == ComConst.BATTLE_SELECT_MODE_LEGEND) // 伝説の英雄
                {
                    conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順" });
                }
                else if (_mode == ComConst.BATTLE_SELECT_MODE_UPGRADE) // チーム
                {
                    conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順" });
                }
                else if (_mode == ComConst.BATTLE_SELECT_MODE_DEFAULT) // 定期戦
                {
                    conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順" });
                }
                else if (_mode == ComConst.BATTLE_SELECT_MODE_EVENT) // 伝説の英雄戦
                {
                    conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順" });
                }
                else if (_mode == ComConst.BATTLE_SELECT_MODE_LAST) // LAST-BATTLE 最強の相手
                {
                    conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順" });
                }
                else if (_mode == ComConst.BATTLE_SELECT_MODE_TUTORIAL) // BOSS-BATTLE 最凶の相手
                {
                    conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順" });
                }
                else
                {
                    conditionBtns.init(new string[] { nowLvCondition == 0 ? "Lv昇順" : "Lv降順", "ランク" + RANK_STRINGS[nowRankCondition] });
                }

                // Discarding the list window makes the block below rebuild it in this same call
                // with the new Condition.
                if (battleSelectWindow != null)
                {
                    battleSelectWindow.delete();
                    this.back.removeChild(battleSelectWindow);
                    battleSelectWindow = null;
                }
            }
        }

        // Also runs on the first MAIN frame, when no list window exists yet.
        if (battleSelectWindow == null)
        {
            battleSelectWindow = BattleSelectWindow.create(
                eventExecute,
                _mode,
                new BattleSelectWindow.Condition(nowLvCondition, nowRankCondition),
                oppList,
                nendAdsButton);

            battleSelectWindow.setPosition(0, 960, -10);
            battleSelectWindow.setScrollFlag(true);
            this.addChild(battleSelectWindow);

            this.updateAllForced();
        }

        select = selectMessage.updateSelectBtn();

        if (select == 0)
        {
            return true;
        }

        // Returns -1 until an entry is chosen, then returns an id that is a chara id, or an event
        // battle id in event mode.
        int select_window = battleSelectWindow.update();

        if (select_window != -1)
        {
            SoundUtil.playSE("enter");
            // In event-battle mode the list returns the event battle ID; its CharaID is the opponent.
            int charaId = select_window;
            if (_mode == ComConst.BATTLE_SELECT_MODE_EVENT)
            {
                eventExecute.userData.loadData("EventBattleData");
                charaId = eventExecute.userData.getEventBattleDataById(select_window).CharaID;
            }
            // LAST mode keeps the opponent's stored HP, so damage from earlier battles carries
            // over; other modes start at full HP.
            enemyCharaData = eventExecute.userData.getCharaDataById(charaId);
            if (_mode != ComConst.BATTLE_SELECT_MODE_LAST) // LAST-BATTLE 最強の相手以外はHP全開で
            {
                enemyCharaData.HP = enemyCharaData.MAX_HP;
            }

            enemyCharaData.Name = enemyCharaData.CharaName;

            // Saved before the window is deleted so updateBattleWait can restore it.
            sava_select_scroll = battleSelectWindow.scrollArea.getScroll().y;

            if (conditionBtns != null)
            {
                // Hidden rather than deleted, so updateBattleWait can show it again without
                // rebuilding.
                conditionBtns.setActive(false);
            }
            battleSelectWindow.delete();

            // 伝説の英雄戦：相手にルナが選ばれたら伝説勧誘イベントへ
            if (_mode == ComConst.BATTLE_SELECT_MODE_EVENT)
            {
                // Event mode goes to a conversation instead of the match window; the event battle
                // id is stored so updateBattleStart does not clear it.
                eventExecute.dao.setEventBattleId(select_window);
                eventMessageLayer.init(enemyCharaData);
                selectMessage.delete();
                helpWindow.setVisible(false);
                phase = Phase.EVENT;
            }
            else
            {
                matchWindow.init();
                matchWindow.setActive(true);
                // Slot 0 is the player and slot 1 the opponent; the opponent is marked ready at
                // once, and the player becomes ready on OK.
                matchWindow.drawLocal(0, charaData);
                matchWindow.drawLocal(1, enemyCharaData);
                matchWindow.setOK(0, false);
                matchWindow.setOK(1, true);
                selectMessage.delete();
                // Index 0 is back and index 1 is OK, which updateBattleWait relies on.
                selectMessage.init(new string[] { "戻る", "OK" });
                helpWindow.setText(HELP_BATTLE_WAIT);
                phase = Phase.BATTLE_WAIT;
            }
            this.updateAllForced();

        }

        return false;
    }

    /// <summary>
    /// First call only creates the tournament window and returns; later calls map the pressed menu
    /// label to an action and combine it with the window's selection.
    /// </summary>
    private bool updateTournament()
    {
        if (tournamentWindow == null)
        {
            // The window gets the shared menu and help window.
            tournamentWindow = TournamentWindow.create(eventExecute, selectMessage, helpWindow);

            tournamentWindow.setPosition(0, 960, -10);
            tournamentWindow.setScrollFlag(true);
            this.addChild(tournamentWindow);

            this.updateAllForced();

            return false;
        }


        int select_message = selectMessage.updateSelectBtn();

        int select = -1;

        string str;
        // Matched by label text rather than by index: a label ending in 回戦 開始 maps to 1, 試合へ and
        // 試合続行 both map to 2, and 大会終了 maps to 3.
        if (select_message != -1)
        {
            str = selectMessage.getSelectText();

            if ("戻る".Equals(str))
            {
                return true;
            }
            else if (str.EndsWith("回戦 開始"))
            {
                select = 1;
            }
            else if ("試合へ".Equals(str))
            {
                select = 2;
            }
            else if ("試合続行".Equals(str))
            {
                select = 2;
            }
            else if ("大会終了".Equals(str))
            {
                select = 3;
            }
        }

        int select_window = tournamentWindow.update();

        // A match starts only when the menu chose 2 and the window returned a chara id in the same
        // frame; the opponent always starts at full HP here.
        if (select_window != -1 && select == 2)
        {
            enemyCharaData = eventExecute.userData.getCharaDataById(select_window);
            enemyCharaData.HP = enemyCharaData.MAX_HP;

            enemyCharaData.Name = enemyCharaData.CharaName;

            sava_select_scroll = tournamentWindow.scrollArea.getScroll().y;

            tournamentWindow.delete();
            matchWindow.init();
            matchWindow.setActive(true);
            matchWindow.drawLocal(0, charaData);
            matchWindow.drawLocal(1, enemyCharaData);
            matchWindow.setOK(0, false);
            matchWindow.setOK(1, true);
            selectMessage.delete();
            selectMessage.init(new string[] { "戻る", "OK" });
            helpWindow.setText(HELP_BATTLE_WAIT);
            phase = Phase.TOURNAMENT_BATTLE_WAIT;
            this.updateAllForced();
            return false;
        }
        else if (select_window != -1 && select == 3)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Waits for the event conversation to finish, then either starts the battle directly or ends
    /// the screen.
    /// </summary>
    private bool updateEvent()
    {
        if (eventMessageLayer.update())
        {
            // The conversation's end starts the battle; its back button leaves the screen.
            phase = eventMessageLayer.isBattleStart() ? Phase.BATTLE_START : Phase.END;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Back reverts to the selection list; OK marks the player ready and moves to BATTLE_START,
    /// which runs on the next update.
    /// </summary>
    private bool updateBattleWait()
    {
        int select = selectMessage.updateSelectBtn();

        if (select == 0)
        {
            phase = Phase.MAIN;
            matchWindow.delete();
            if (conditionBtns != null)
            {
                conditionBtns.setActive(true);
            }
            // The list window was deleted when the opponent was picked, so it is re-initialised
            // and scrolled back to the saved offset.
            battleSelectWindow.init();

            battleSelectWindow.scrollArea.setScroll(0, sava_select_scroll);

            selectMessage.delete();
            selectMessage.init(new string[] { "戻る" });
            if (_mode == ComConst.BATTLE_SELECT_MODE_TOURNAMENT)
            {
                selectMessage.init(new string[] { "戻る" });
            }

            helpWindow.setText(HELP_MAIN);

            this.updateAllForced();
            return true;
        }
        else if (select == 1)
        {
            matchWindow.setOK(0, true);
            phase = Phase.BATTLE_START;
        }
        return false;
    }

    /// <summary>
    /// Tournament variant of the confirm step; back returns to the tournament window instead of the
    /// selection list.
    /// </summary>
    private bool updateBattleWaitTournament()
    {
        int select = selectMessage.updateSelectBtn();

        if (select == 0)
        {
            phase = Phase.TOURNAMENT_WAIT;
            matchWindow.delete();
            tournamentWindow.init();

            tournamentWindow.scrollArea.setScroll(0, sava_select_scroll);

            selectMessage.delete();
            selectMessage.init(new string[] { "戻る" });
            helpWindow.setText(HELP_MAIN);

            this.updateAllForced();
            return true;
        }
        else if (select == 1)
        {
            matchWindow.setOK(0, true);
            phase = Phase.BATTLE_START;
        }
        return false;
    }

    /// <summary>
    /// Commits the chosen battle: it works out how many days the battle consumes, resets and fills
    /// result fields, rolls ticket rewards, logs the opponent, saves, picks BGM and backdrop, and
    /// ends the screen.
    /// </summary>
    private bool updateBattleStart()
    {
        // Days per battle from sdao, used both for the day count and the number of reward rolls.
        int date = eventExecute.sdao.getGameDateRate();


        // ２日進む要素に対応
        int adddate = date;
        // These four modes always cost exactly one day.
        if (_mode == ComConst.BATTLE_SELECT_MODE_UPGRADE ||
            _mode == ComConst.BATTLE_SELECT_MODE_TUTORIAL ||
            _mode == ComConst.BATTLE_SELECT_MODE_EVENT ||
            _mode == ComConst.BATTLE_SELECT_MODE_TOURNAMENT)
        {
            adddate = 1;
        }   // 　伝説戦の対戦相手は戦闘終了時は日数は１足す

        else if (eventExecute.dao.getDate() - adddate < 1) // あがった後の日数チェック
        {
            if (eventExecute.dao.getDate() <= 1)
            {
                adddate = 1;
            }
            else
            {
                adddate = eventExecute.dao.getDate() - 1;
            }

        }
        date = adddate;
        // Stores one less than the days consumed, so a one-day battle stores 0.
        eventExecute.dao.setResultAddDate(adddate - 1);

        eventExecute.dao.setResultData(string.Empty);
        eventExecute.dao.setResultExp(0);
        eventExecute.dao.setResultGold(0);
        eventExecute.dao.setResultDamege(0);

        // Only modes 0 to 3 have a counter here; the loop subtracts the day cost from the counter
        // matching _mode and leaves the others alone.
        for (int i = 0; i < 4; ++i)
        {
            if (i == _mode)
            {
                eventExecute.dao.setBattleModeCntById(i, eventExecute.dao.getBattleModeCntById(i) - date);
            }
        }

        if (_mode == ComConst.BATTLE_SELECT_MODE_LEGEND) // 伝説の英雄
        {
            eventExecute.dao.setEventStatusById(1, 1);
        }
        if (_mode == ComConst.BATTLE_SELECT_MODE_UPGRADE) // チーム
        {
            eventExecute.dao.setEventStatusById(6, 1);
        }
        if (_mode == ComConst.BATTLE_SELECT_MODE_TOURNAMENT) // 世界戦
        {
            eventExecute.dao.setEventStatusById(8, 1);

            eventExecute.dao.setTournamentBattlePlayerEnd(false);
        }
        // Every mode except EVENT clears the event battle id; EVENT keeps the id set in
        // updateBattleSelect.
        if (_mode == ComConst.BATTLE_SELECT_MODE_EVENT) // 伝説の英雄戦：相手にルナが選ばれたら伝説勧誘イベントへ
        {
            eventExecute.dao.setEventStatusById(7, 1);
        }
        else
        {
            eventExecute.dao.setEventBattleId(-1);
        }

        if (_mode == ComConst.BATTLE_SELECT_MODE_LAST) // LAST-BATTLE 最強の相手
        {
            eventExecute.dao.setEventStatusById(3, 1);

            eventExecute.dao.setSendBossBattleDataDamege(0);
            eventExecute.dao.setSendBossBattleDataSkill(string.Empty);
            eventExecute.dao.setSendBossBattleDataParam(string.Empty);

            // Since LAST keeps the opponent's carried-over HP, this records damage already dealt;
            // for example MAX_HP 1000 and HP 600 record 400.
            eventExecute.dao.setResultDamege(
                enemyCharaData.MAX_HP
                - enemyCharaData.HP);
        }
        // Status 5 is reset to 0 in every mode except TUTORIAL, so it only reflects the current
        // battle.
        if (_mode == ComConst.BATTLE_SELECT_MODE_TUTORIAL) // BOSS-BATTLE 最凶の相手
        {
            eventExecute.dao.setEventStatusById(5, 1);
        }
        else
        {
            eventExecute.dao.setEventStatusById(5, 0);
        }

        eventExecute.dao.setResultBackupSkillLv(charaData.LV_OF_SKILL_LIST_STRING);

        eventExecute.dao.setResultAbility(string.Empty);

        // One roll per day for each of the three ticket types; Random.Range(1, 101) yields 1 to
        // 100, giving 33%, 20% and 50% chances. Types 1 and 2 also raise the matching battle mode
        // counter. TUTORIAL skips both the rolls and the reset of the ticket result.
        if (_mode != ComConst.BATTLE_SELECT_MODE_TUTORIAL)
        {
            eventExecute.dao.setResultTicket(string.Empty);

            int r;
            for (int i = 0; i < date; ++i)
            {
                r = UnityEngine.Random.Range(1, 101);
                if (r <= 33)
                {
                    eventExecute.dao.addResultTicket(1);
                    eventExecute.dao.setBattleModeCntById(1, eventExecute.dao.getBattleModeCntById(1) + 1);
                }
            }

            for (int i = 0; i < date; ++i)
            {
                r = UnityEngine.Random.Range(1, 101);
                if (r <= 20)
                {
                    eventExecute.dao.addResultTicket(2);
                    eventExecute.dao.setBattleModeCntById(2, eventExecute.dao.getBattleModeCntById(2) + 1);
                }
            }

            for (int i = 0; i < date; ++i)
            {
                r = UnityEngine.Random.Range(1, 101);
                if (r <= 50)
                {
                    eventExecute.dao.addResultTicket(3);
                }
            }
        }

        // Ids of 10000 and up are stored by their MB object id with an O= prefix, and lower ids by
        // local id with an L= prefix; online opponents have ID 0 and so take the L= form.
        eventExecute.dao.addBattleOpponent(enemyCharaData.ID >= 10000 ? "O=" + enemyCharaData.MBObjectId : "L=" + enemyCharaData.ID);

        eventExecute.dao.setBattleResult(-1);

        eventExecute.dao.setResultCharaRank(enemyCharaData.Rank);

        eventExecute.dao.setBattleResultActive(true);

        if (_mode == ComConst.BATTLE_SELECT_MODE_ONLINE)
        {
            eventExecute.dao.setBattleOnline(1);
        }
        else
        {
            eventExecute.dao.setBattleOnline(0);
        }

        // セーブログに相手を追加
        string oppMBObjectId = enemyCharaData.ID >= 10000 ? "" + enemyCharaData.MBObjectId : "" + enemyCharaData.ID;
        int curDate = eventExecute.dao.getDate();
        int round = 0;
        if (_mode == ComConst.BATTLE_SELECT_MODE_TOURNAMENT) // 世界戦
        {
            round = eventExecute.dao.getTournamentRound();
        }
        // Refreshes LV before it is copied into the log entry.
        enemyCharaData.updateLv();
        CharaDataLog opp = CharaDataLog.create(
            enemyCharaData.ID >= 10000 ? false : true,
            oppMBObjectId,
            enemyCharaData.Name,
            enemyCharaData.UserId,
            enemyCharaData.FilePath_Chara,
            _mode,
            round,
            enemyCharaData.Rank,
            curDate,
            enemyCharaData.LV);
        // The log is saved to its own SaveData before the main game save.
        SaveData saveData = SaveLogData.addLog(eventExecute.saveData.ID, opp);
        saveData.save();

        eventExecute.dao.setMBActive(true);
        eventExecute.save();

        int rank = enemyCharaData.Rank;
        // Default track follows the opponent's rank, for example rank 3 gives bgm_battle_003; the
        // modes below override it.
        string battleBGM = "bgm_battle_00" + rank;



        if (_mode == ComConst.BATTLE_SELECT_MODE_LEGEND) // 伝説の英雄
        {
            battleBGM = "bgm_battle_010";
        }
        else if (_mode == ComConst.BATTLE_SELECT_MODE_TUTORIAL) // BOSS-BATTLE 最凶の相手
        {
            battleBGM = "bgm_battle_002";
        }
        else if (_mode == ComConst.BATTLE_SELECT_MODE_UPGRADE) // チーム
        {
            battleBGM = "bgm_battle_011";
        }
        else if (_mode == ComConst.BATTLE_SELECT_MODE_EVENT) // 伝説の英雄戦
        {
            battleBGM = "bgm_battle_012";
        }
        else if (_mode == ComConst.BATTLE_SELECT_MODE_TOURNAMENT) // 世界戦
        {
            // Tournament picks between two tracks based on event status 11.
            if (eventExecute.dao.getEventStatusById(11) == 1)
            {
                battleBGM = "bgm_battle_014";
            }
            else
            {
                battleBGM = "bgm_battle_013";
            }
        }
        else if (_mode == ComConst.BATTLE_SELECT_MODE_LAST) // LAST-BATTLE 最強の相手
        {
            // LAST stops the current music and passes an empty BGM name.
            battleBGM = string.Empty;
            SoundUtil.stopBGM();
        }

        string backSprite = "back_016";
        if (_mode == ComConst.BATTLE_SELECT_MODE_TOURNAMENT) // 世界戦
        {
            backSprite = "back_018";
        }

        // Must run before phase becomes END so the battle settings are in dao when the caller
        // leaves this screen.
        battle(enemyCharaData.ID, battleBGM, backSprite);

        phase = Phase.END;

        return true;
    }

    /// <summary>
    /// Writes the enemy id, music and backdrop to dao and sets the next event to battle_main.
    /// </summary>
    private void battle(int enemyId, string bgm, string backSprite)
    {
        eventExecute.dao.setBattleEnemyId(enemyId);
        eventExecute.dao.setBattleBGM(bgm);
        eventExecute.dao.setBattleBackSprite(backSprite);
        eventExecute.dao.setEvent("battle_main");
    }

    /// <summary>
    /// Waits for the online layer to finish; a normal-mode start refreshes the player data and
    /// takes a copy of the remote opponent, and any other outcome ends the screen.
    /// </summary>
    private void updateOnline()
    {
        if (onlineLayer.update())
        {
            if (onlineLayer.isBattleStartByNormalMode())
            {
                phase = Phase.BATTLE_START;
                charaData = eventExecute.createCharaDataForBattle(true);
                enemyCharaData = onlineLayer.getEnemyCharaDataClone();
                // ID 0 is below the 10000 threshold, so updateBattleStart logs this opponent with
                // a local-style id.
                enemyCharaData.ID = 0; // 0にしてキャラチェンジ出来るようにする
            }
            else
            {
                phase = Phase.END;
            }
        }
    }

    /// <summary>
    /// Deletes each child window or layer that was created, clears the opponent list, then removes
    /// all children.
    /// </summary>
    public void delete()
    {
        if (selectMessage != null)
        {
            selectMessage.delete();
        }
        if (battleSelectWindow != null)
        {
            battleSelectWindow.delete();
        }
        if (matchWindow != null)
        {
            matchWindow.delete();
        }
        if (loadCharaDataLayer != null)
        {
            loadCharaDataLayer.delete();
        }

        if (loadLastBattleLayer != null)
        {
            loadLastBattleLayer.delete();
        }

        if (eventMessageLayer != null)
        {
            eventMessageLayer.delete();
        }

        oppList.Clear();

        if (onlineLayer != null)
        {
            // When no battle was started, the Photon system is deleted and the backed-up BGM is
            // played again; when a battle was started, only the online layer itself is deleted.
            if (onlineLayer.isBattleStartByNormalMode() == false)
            {
                if (onlineLayer.psys != null)
                {
                    eventExecute.deletePhotonSysytem();
                    SoundUtil.playBGM(onlineLayer.getBackUpBGM(), true);
                }
            }
            onlineLayer.delete();
        }

        removeChildAll();
    }
}
