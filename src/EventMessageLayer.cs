/*
 * Plays an event conversation as a per-frame state machine. init builds the windows, loads the
 * event's message tree through EventCheckObject and restores the saved position; the caller then
 * calls update each frame until it returns true. MAIN skips block nodes, then either shows a
 * message and waits in WAIT_KEY, or slides in a choice panel (SELECT_INIT), waits for a pick
 * (SELECT) and slides it out (SELECT_DELETE). eventBattleData.NowScriptId holds the id of the last
 * node reached and is the key for finding the next one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class EventMessageLayer : BaseLayer
{
    private const string HELP_MAIN = "戻る:操作を取り消します。";
    private const string HELP_BATTLE_WAIT = "戻る:操作を取り消します。 OK:戦闘を開始します。";

    public EventExcute eventExecute;

    private GameWindow back;
    private HelpWindow helpWindow;
    private EventMessageWindow eventMessageWindow;
    private EventMessageSelectWindow eventSelectWindow;
    private GameButton btn;
    
    private SelectMessage selectMessage;
    
    private CharaData charaData;
    private CharaData enemyCharaData;
    private EventCheckObject eventobject;
    private EventBattleData eventBattleData;
    private EventBattleMessageData nowMdData;
    private float cntTime;
    private Phase phase;

    public enum Phase
    {
        MAIN = 0,
        WAIT_KEY = 1,
        SELECT_INIT = 2,
        SELECT = 3,
        SELECT_DELETE = 4,
        END = 5
    }

    

    public EventMessageLayer()
    {
    }

    public static EventMessageLayer create(EventExcute eventexecute)
    {
        GameObject obj = new GameObject("EventMessageLayer");
        EventMessageLayer layer = obj.AddComponent<EventMessageLayer>();
        layer.setObjectType(layer.GetType());

        layer.eventExecute = eventexecute;

        return layer;
    }

    // Use this for initialization
    void Start()
    {
        baseStart();
    }

    // Update is called once per frame
    void Update()
    {
        baseUpdate();
    }

    public void init(CharaData enemycd)
    {
        phase = Phase.MAIN;

        charaData = eventExecute.createCharaDataForBattle(true);
        enemyCharaData = enemycd;

        Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();

        back = GameWindow.create(new Vector2(640, 864));
        back.setPosition(0f, 960f);
        back.setColor(0.5f, 0.5f, 0.5f, 1f);        
        this.addChild(back);

        int ebdataId = eventExecute.dao.getEventBattleId();

        eventobject = EventCheckObject.create(eventExecute);
        eventobject.init();
        eventobject.selectEventBattleDatabyActive();

        eventBattleData = eventExecute.userData.getEventBattleDataById(ebdataId);
        eventobject.initMessageData(ebdataId);

        eventMessageWindow = EventMessageWindow.create(eventExecute);
        eventMessageWindow.init();
        eventMessageWindow.setPosition(0f,960f,-10f);
        eventMessageWindow.setScrollFlag(true);
        this.addChild(eventMessageWindow);



        // With no saved position the conversation starts at the first enabled node. Otherwise the
        // path to the saved node is replayed as log cells, skipping blocks and stopping at an end
        // marker. The saved node itself, the last entry, becomes nowMdData, so MAIN shows it
        // again.
        if (string.Empty.Equals(eventBattleData.NowScriptId))
        {
            nowMdData = eventobject.getNextEventMessageData(eventBattleData.ID,eventBattleData.NowScriptId);
            Debug.Log("initMdData=:" + nowMdData.Id + ":" + nowMdData.Type + ":" + nowMdData.IsEnd + ":" + nowMdData.IsBlock + ":" + nowMdData.Text);
        }
        else
        {
            List<EventBattleMessageData> mdlist = eventobject.getMessageDataById(eventBattleData, eventBattleData.NowScriptId);

            for (int i = 0; i < mdlist.Count - 1;i++)
            {
                EventBattleMessageData md = mdlist[i];
                if (md.IsEnd)
                    break;
                if (md.IsBlock)
                    continue;

                // Index 1 lines use the enemy's character and all others the player's.
                CharaData cd = md.Index == 1 ? enemyCharaData : charaData;

                eventMessageWindow.addCell(md,cd);
            }

            nowMdData = mdlist[mdlist.Count - 1];

        }

        helpWindow = HelpWindow.create();
        helpWindow.setPosition(0f, 160f, -200f);
        helpWindow.setText(HELP_MAIN);
        addChild(helpWindow);

        selectMessage = SelectMessage.create();
        selectMessage.setPosition(10f, -40f, -100f);
        selectMessage.setHorizon(true);
        selectMessage.setAnchor(new Vector2(0f, 0f));        
        this.back.addChild(selectMessage);

        selectMessage.init(new string[] { "戻る" });

        eventSelectWindow = EventMessageSelectWindow.create(charaData);
        eventSelectWindow.setPosition(0f, 0f, -100f);
        this.addChild(eventSelectWindow);



        btn = GameButton.create(GameObject.Find("Main Camera").GetComponent<Camera>(), new Vector2(640, 680));
        btn.setPosition(0f, 850f, 0f);
        btn.setActionType(GameButton.ACTION_TYPE.UP);
        btn.setVisible(false);
        this.addChild(btn);

        updateAllForced();
    }

    public bool update()
    {
        // The handler for the current phase runs first, so a switch to END during this frame is
        // reported at once.
        if (phase == Phase.MAIN)
        {
            updateMain();
        }
        else if (phase == Phase.WAIT_KEY)
        {
            updateWaitKey();
        }
        else if (phase == Phase.SELECT_INIT)
        {
            updateSelectInit();
        }
        else if (phase == Phase.SELECT)
        {
            updateSelect();
        }
        else if (phase == Phase.SELECT_DELETE)
        {
            updateSelectDelete();
        }

        if (phase == Phase.END)
        {
            return true;
        }
        else
        {
            return false;
        }
    }



    private void updateMain()
    {
        // Block nodes carry no text. Each one is recorded as the position and the lookup moves on,
        // continuing at its first enabled child. The loop stops at an end marker, which ends the
        // conversation, or at the first message or choice.
        while(true)
        {
            Debug.Log("nowMdData=:" + nowMdData.Id + ":" + nowMdData.Type + ":" + nowMdData.IsEnd + ":" + nowMdData.IsBlock + ":" + nowMdData.Text);
            if (nowMdData.IsEnd)
            {
                eventBattleData.NowScriptId = nowMdData.Id;
                phase = Phase.END;
                return;
            }
                

            if (!nowMdData.IsBlock)
                break;

            eventBattleData.NowScriptId = nowMdData.Id;
            nowMdData = eventobject.getNextEventMessageData(eventBattleData.ID, eventBattleData.NowScriptId);

        }

        if (nowMdData.Type == 0)
        {
            eventBattleData.NowScriptId = nowMdData.Id;
            phase = Phase.WAIT_KEY;

            CharaData cd = nowMdData.Index == 1 ? enemyCharaData : charaData;

            eventMessageWindow.addCell(nowMdData,cd);

            updateAllForced();
        }
        else if (nowMdData.Type == 1)
        {
            // The choice node's id becomes the position now, so the node fetched after the pick is
            // the one that follows the choice.
            eventBattleData.NowScriptId = nowMdData.Id;            
            phase = Phase.SELECT_INIT;
            eventSelectWindow.initSelectMessage(nowMdData.Text);

            cntTime = 0f;

            updateAllForced();
        }
    }

    private void updateWaitKey()
    {
        int push = selectMessage.updateSelectBtn();

        if (push != -1)
        {
            // Index 0, the help bar's only option, ends the conversation without moving on. A tap
            // on the full-screen button plays the sound and fetches the next node instead.
            if (push == 0)
                phase = Phase.END;
        }

        if (btn.isButtonAction())
        {
            SoundUtil.playSE("enter");
            nowMdData = eventobject.getNextEventMessageData(eventBattleData.ID, eventBattleData.NowScriptId);
            phase = Phase.MAIN;
        }
    }

    private void updateSelectInit()
    {
        cntTime += Time.deltaTime;

        Vector3 windowPos = eventSelectWindow.getPositionVector3();
        float startPosY = 0f;
        float endPosY = 500f;
        float movePosY = endPosY - startPosY;
        // Linear slide over 0.5 seconds. After 0.2 seconds y is 0.2/0.5*500 = 200, and from 0.5
        // seconds on it snaps to 500 and the phase becomes SELECT.
        float changedPosY = startPosY + ((cntTime / 0.5f) * (movePosY));


        if (cntTime >= 0.5f)
        {
            //移動完了
            changedPosY = endPosY;
            eventSelectWindow.setPosition(windowPos.x, changedPosY, windowPos.z);
            cntTime = 0f;
            phase = Phase.SELECT;			
        }
        else
        {
            //移動途中
            eventSelectWindow.setPosition(windowPos.x, changedPosY, windowPos.z);
        }
    }
    private void updateSelect()
    {
        int push = eventSelectWindow.updateSelectBtn();

        if (push != -1)
        {
            SoundUtil.playSE("enter");
            // The picked answer is written into the choice node itself, turning it into a player
            // line with the chosen text, so it is logged like any message.
            nowMdData.Type = 0;
            nowMdData.Index = 0;
            nowMdData.Text = eventSelectWindow.getSelectText();

            eventMessageWindow.addCell(nowMdData,charaData);

            nowMdData = eventobject.getNextEventMessageData(eventBattleData.ID, eventBattleData.NowScriptId);
            eventSelectWindow.deleteSelectMessage();
            cntTime = 0f;
            phase = Phase.SELECT_DELETE;
            updateAllForced();           
        }
    }
    private void updateSelectDelete()
    {
        cntTime += Time.deltaTime;

        Vector3 windowPos = eventSelectWindow.getPositionVector3();
        float startPosY = 500f;
        float endPosY = 0f;
        float movePosY = endPosY - startPosY;
        // Reverse slide from 500 to 0: after 0.2 seconds y is 500 - 200 = 300. Reaching 0 returns
        // to MAIN with the node already fetched in updateSelect.
        float changedPosY = startPosY + ((cntTime / 0.5f) * (movePosY));

        if (cntTime >= 0.5f)
        {
            //移動完了
            changedPosY = endPosY;
            eventSelectWindow.setPosition(windowPos.x, changedPosY, windowPos.z);
            cntTime = 0f;
            phase = Phase.MAIN;
        }
        else
        {
            //移動途中
            eventSelectWindow.setPosition(windowPos.x, changedPosY, windowPos.z);
        }
    }
    /// <summary>
    /// True when the conversation ran to its end node, false when the back button ended it.
    /// </summary>
    public bool isBattleStart()
    {
        return nowMdData.IsEnd;
    }

    public void delete()
    {
        // selectMessage is attached under back rather than directly under this layer, and it is
        // deleted on its own before the children are removed.
        if (selectMessage != null)
            selectMessage.delete();
        

        removeChildAll();
    }
}
