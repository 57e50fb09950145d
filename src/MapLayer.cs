/*
 * Runs the world-map screen: a scrollable map with an icon and a tap button for each map entry,
 * the player character, a remaining-days label, a status panel, a help window and a move/back
 * choice. The owner calls init once, then polls update, which dispatches on phase. In MAIN, a
 * tapped icon opens the choice and moves to MOVE_SELECT. Confirming the move either flags map type
 * 2 for another layer, or spends a day, moves the character and may roll a random event. Position,
 * remaining days, background and pending event are kept in eventExecute game data (posID, date,
 * backSprite, loadEvent), not in fields, so other layers read the same values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// マップレイヤー
/// </summary>
public class MapLayer : BaseLayer
{
    /// <summary>
    /// Text put in the help window by init.
    /// </summary>
    private const string HELP_MAIN = "移動したい場所をタップしてください。";
    /// <summary>
    /// States of update; only MAIN, MOVE_SELECT and EVENT are assigned in this class, while
    /// MOVE_ACTION and BACK_SELECT are still handled by update.
    /// </summary>
    public enum Phase
    {
        MAIN,
        MOVE_SELECT,
        BACK_SELECT,
        MOVE_ACTION,
        EVENT
    }
    /// <summary>
    /// Set by create; init and every handler reach userData, dao and the game data store through
    /// it.
    /// </summary>
    public EventExcute eventExecute;
    protected GameScrollArea backScrollArea;
    protected GameSprite back;
    protected GameSprite map;
    protected GameSprite chara;
    /// <summary>
    /// Parallel to iconBtns: index i in both lists is the i-th entry of MapDataList, and that same
    /// index serves as posID and as the map ID passed to getMapDataById.
    /// </summary>
    protected List<GameSprite> iconSprites = new List<GameSprite>();
    protected List<GameButton> iconBtns = new List<GameButton>();
    public SelectMessage selectMessage;
    protected StatusSprite statusSprite;
    protected HelpWindow helpWindow;
    protected MessageWindow mapInfo;
    protected GameLabel dateLabel;
    /// <summary>
    /// Index of the icon whose move/back choice is open; -1 when no choice is pending.
    /// </summary>
    private int selectMoveMapID = -1;

    private Phase phase;
    protected Vector2 backSize = new Vector2(1280, 1040);

    public MapLayer() { }

    /// <summary>
    /// Only attaches the component and sets the executor; init must still run before update,
    /// because update uses the sprites and buttons that init builds.
    /// </summary>
    public static MapLayer create(EventExcute eventexecute)
    {
        var gameObject = new GameObject("MapLayer");
        var obj = gameObject.AddComponent<MapLayer>();
        obj.setObjectType(obj.GetType());
        obj.eventExecute = eventexecute;
        return obj;
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        baseStart();
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        baseUpdate();
    }

    private void FixedUpdate()
    {
    }

    /// <summary>
    /// Order matters: the scroll area comes first because the map is its child, icons and character
    /// hang under the map, and setMapPosition with time 0 at the end snaps the view to the
    /// character once the icons exist.
    /// </summary>
    public void init()
    {
        phase = Phase.MAIN;
        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();

        this.backScrollArea = GameScrollArea.create(cam, new Vector2(2048, 2048));
        this.backScrollArea.name = "scrollArea_map";
        //背景作成
        this.backScrollArea.setPosition(0, 960, -1);
        // The view can scroll 1408 units either way horizontally and 1088 units vertically.
        this.backScrollArea.setMaxScroll(new Vector2(1408, 1088));
        this.backScrollArea.setMinScroll(new Vector2(-1408, -1088));
        this.backScrollArea.setFlickFlag(true);
        this.backScrollArea.setScrollFlag(true);

        this.addChild(backScrollArea);

        //背景作成
        this.back = GameSprite.create("system/box_1");
        this.back.setPosition(0, 960, 999);
        this.back.setColor(ColorUtil.colorRGB255(110, 86, 75, 1.0f));
        this.back.setScale(640, 960);

        this.addChild(this.back);

        //マップ作成
        this.map = GameSprite.create("map/map");
        this.map.setScale(1f, 1f);
        this.map.setPosition(0, 0, 990);
        this.backScrollArea.addChild(this.map);

        //マップ位置作成
        var list = eventExecute.userData.MapDataList;
        this.iconSprites.Clear();
        // Every entry gets an icon and a button, including disabled ones, so list indexes keep
        // matching MapDataList.
        foreach (var id in list)
        {
            //マップ位置作成
            var iconSprite = GameSprite.create("map/map_icon");
            iconSprite.name = "map_icon";
            iconSprite.setScale(2, 2);
            iconSprite.setPattern(id.icon);
            // Both coordinates are multiplied by the map's X scale; since the map scale is set to
            // 1, the stored x and y are used as they are.
            iconSprite.setPosition(id.x * map.getScaleX(), id.y * map.getScaleX(), -9f);
            iconSprite.setParentCopyScale(false);
            map.addChild(iconSprite);
            iconSprites.Add(iconSprite);

            // With icon scale 2, each side is 24 × 2 × 1.5 = 72, the x offset is −36 and the y
            // offset is 12 × 2 = 24.
            var iconBtn = GameButton.create(cam, new Vector2(24 * iconSprite.getScaleX() * 1.5f, 24 * iconSprite.getScaleY() * 1.5f));
            iconBtn.setPosition(-24 * iconSprite.getScaleX() * 1.5f / 2, 12 * iconSprite.getScaleY(), -10);
            iconBtn.setVisible(true);
            iconBtn.setActionType(GameButton.ACTION_TYPE.UP);
            iconBtn.setParentCopyScale(false);
            iconSprite.addChild(iconBtn);
            iconBtns.Add(iconBtn);

            // A disabled map (flag below 1) has its icon hidden and its hit rect moved to 1000000
            // with zero size, so it cannot be tapped.
            if (eventExecute.dao.getMapEnableById(id.ID) < 1)
            {
                iconSprite.setVisible(false);
                iconBtn.setEnableRect(1000000, 1000000, 0, 0);
            }
        }

        //移動位置設定
        var posID = this.eventExecute.getGameData("system", "map", "posID", "int").getValueInt();
        // posID indexes iconSprites directly, so the stored value must lie between 0 and
        // MapDataList.Count − 1.
        var targetIconSprite = iconSprites[posID];
        Vector2 targetIconSpritePos = targetIconSprite.getPosition();

        // The character stands 10 units above its icon; updateMoveSelect uses the same offset
        // after a move.
        var targetPos = new Vector2(targetIconSpritePos.x, targetIconSprite.getPosition().y + 10);

        //キャラ作成
        chara = this.createChara(eventExecute.createCharaData().FilePath_Chara);
        chara.setPosition(targetPos.x, targetPos.y, -10);
        chara.setParentCopyScale(false);
        this.map.addChild(chara);

        //日付背景
        var dateBase = GameSprite.create("system/day_back");
        dateBase.setPosition(638f, 955, 0);

        this.addChild(dateBase);

        // 日付表示
        dateLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, "残り 94日");
        var date = getDate();
        // Pads the day count to three characters with leading spaces: 7 gives "残り  7日", 42 gives
        // "残り 42日" and 120 gives "残り120日". The same formula is used after a move.
        dateLabel.setText("残り" + ((date >= 100) ? "" : " ") + ((date >= 10) ? "" : " ") + date + "日");
        dateLabel.setAnchor(TextAnchor.MiddleCenter);
        dateLabel.setColor(ComColor.TEXT_DEFULT);
        dateLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        dateLabel.setPosition(-147f, -33f, -10);
        dateBase.addChild(dateLabel);


        // A second character data object, with the user's added values applied, feeds the status
        // panel.
        var data = eventExecute.createCharaData();
        data.updateAddData(eventExecute.userData);
        //ステータスパーツ
        statusSprite = StatusSprite.create(this.eventExecute, data);
        statusSprite.setPosition(10f, 310f, -500f);
        this.addChild(statusSprite);

        // 説明テキスト
        helpWindow = HelpWindow.create();
        helpWindow.setPosition(0, 160, -400);
        this.helpWindow.setText(HELP_MAIN);
        this.addChild(helpWindow);

        //選択肢
        this.selectMessage = SelectMessage.create();
        this.selectMessage.setPosition(320, 520, -600);
        this.selectMessage.setHorizon(false);
        this.selectMessage.setAnchor(new Vector2(0.5f, 0));
        this.addChild(this.selectMessage);

        setMapPosition(0, this.chara);

        // Saves once the screen is built, so the current state is stored on entering the map.
        this.eventExecute.save();
    }
    /// <summary>
    /// Loads the sprite file named in the user's sprite data, draws it at a quarter of that data's
    /// scale, and loops the "wait" animation over its pattern list and frame time. "nomove" holds
    /// frame "0". init later overwrites the position set here.
    /// </summary>
    private GameSprite createChara(string spriteName)
    {

        SpriteData spriteData = eventExecute.userData.getSpriteDataByName(spriteName);

        var sprite = GameSprite.create("chara/" + spriteData.FileName);
        var spriteW = (float)spriteData.SizeW * (float)spriteData.ScaleX * 0.5f;
        var spriteH = (float)spriteData.SizeH * (float)spriteData.ScaleY * 0.5f;

        sprite.setPosition(10 + spriteW / 2, -150 + spriteH / 2, -10);
        sprite.setScale(spriteData.ScaleX * 0.25f, spriteData.ScaleY * 0.25f);
        sprite.setColor(1, 1, 1, 1);
        sprite.addAnime("nomove").setAnimeParam(true, 1, "0", ':');
        sprite.addAnime("wait").setAnimeParam(true, spriteData.PutternTime, spriteData.Puttern, ':');
        sprite.useAnime("wait");

        sprite.setVisible(true);

        return sprite;
    }

    //すべてのマップボタンをアップデートする
    //イベントが発生したらtrueを返す
    public bool update()
    {
        // EVENT is checked after the switch, so a move that starts an event is reported in the
        // same call. The caller gets true once, and phase goes back to MAIN.
        switch (phase)
        {
            case Phase.MAIN:
                updateMapBtn();
                updateMask();
                break;
            case Phase.MOVE_SELECT:
                updateMoveSelect();
                updateMask();
                break;
            case Phase.BACK_SELECT:
                updateBackSelect();
                updateMask();

                break;
            case Phase.MOVE_ACTION:
                updateMask();
                break;
        }

        if (phase == Phase.EVENT)
        {
            phase = Phase.MAIN;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Empties both icon lists and detaches children; phase, selectMoveMapID and mapInfo are left
    /// as they are.
    /// </summary>
    public void delete()
    {
        iconBtns.Clear();
        iconSprites.Clear();
        this.removeChildAll();
    }

    /// <summary>　
    /// イベントを設定する
    /// </summary>
    public void setEvent(string eventName)
    {
        eventExecute.setGameData("system", "map", "loadEvent", "string", eventName);
    }

    public string getEvent()
    {
        return eventExecute.getGameData("system", "map", "loadEvent", "string").getValueString();
    }

    /// <summary>
    /// マップスクロールを移動
    /// </summary>
    protected void setMapPosition(int time, GameSprite sprite)
    {
        // Scrolls by target minus sprite position so that the sprite lands at (320, −320). An icon
        // at (100, −200) gives a scroll of (220, −120).
        Vector2 target = new Vector2(320, -320);

        Vector2 spritePos = sprite.getPosition();
        Vector2 autoScroll = new Vector2(target.x - spritePos.x, target.y - spritePos.y);

        //スクロール
        backScrollArea.setAutoScroll(time, autoScroll);
        // With time 0 the scroll is applied at once, not animated.
        if (time == 0)
        {
            backScrollArea.updateForced();
            backScrollArea.updateAllForced();
        }
    }

    private void updateMapBtn()
    {
        // The loop does not stop on a hit, so if two buttons report an action in one call, the
        // later index wins.
        for (int i = 0; i < iconBtns.Count; i++)
        {
            if (iconBtns[i].isButtonAction())
            {
                selectMessage.init(new string[] { "移動する", "戻る" });
                selectMoveMapID = i;
                phase = Phase.MOVE_SELECT;
                setMapPosition(30, iconSprites[i]);
                // Dragging is turned off while the choice is open; updateMoveSelect and
                // updateBackSelect turn it back on.
                backScrollArea.setScrollFlag(false);

                drawMapInfo(i);
            }
        }
    }

    /// <summary>
    /// Sizes the name box at 32 units per character plus 12 and centres it on x = 320. A
    /// 4-character name gives 4 × 32 + 12 = 140 wide, placed at 320 − 70 = 250. The icon index is
    /// passed as the map ID.
    /// </summary>
    private void drawMapInfo(int id)
    {
        var mapData = this.eventExecute.userData.getMapDataById(id);

        deleteMapInfo();

        float width = StringUtil.getStringLength(mapData.Name);
        float w = width * 32 + 12;
        float h = 60;
        this.mapInfo = MessageWindow.create(new Vector2(w, h));
        this.mapInfo.setPosition(320-w/2, 600, -600);
        this.mapInfo.setLabelAnchor(TextAnchor.MiddleCenter);
        this.mapInfo.setText(mapData.Name);
        addChild(this.mapInfo);
    }

    /// <summary>
    /// Does nothing when no window exists, so it can be called before every redraw.
    /// </summary>
    private void deleteMapInfo()
    {
        if (this.mapInfo != null)
        {
            this.mapInfo.removeChildAll();
            GameObject.Destroy(this.mapInfo.gameObject);
            this.mapInfo = null;
        }
    }

    private void updateMoveSelect()
    {
        // updateSelectBtn returns −1 until a button is chosen; 0 is "移動する" and 1 is "戻る".
        int id = selectMessage.updateSelectBtn();
        if (id != -1)
        {
            if (id == 0)
            {
                deleteMapInfo();
                var mapData = eventExecute.userData.getMapDataById(selectMoveMapID);
                // Type 2 leaves the character and the day count unchanged. It stores the target
                // map name and start position, resets the timer to its maximum and sets the dao
                // event "changeQuartMap", then ends this screen through EVENT.
                if(mapData.MapType == 2)
                {
                    // 4不思議迷宮なら
                    //フラグを立てる
                    eventExecute.dao.setQuartUseFlag(true);
                    //引き渡しデータ登録
                    //移動先マップ取得
                    var mapMoveData = eventExecute.userData.getMapMoveDataByMapId(selectMoveMapID);
                    eventExecute.dao.setQuartMapName(mapMoveData.MoveMapName);
                    eventExecute.dao.setQuartMapStartPos(mapMoveData.MovePos);
                    setPosID(selectMoveMapID);

                    //タブレイヤーで4不思議迷宮を開くようにフラグを立てる
                    eventExecute.dao.setEvent("changeQuartMap");
                    eventExecute.dao.setQuartMapTime(eventExecute.dao.getQuartMapMaxTime());
                    phase = Phase.EVENT;

                }else if (mapData.MapType == 1 || mapData.MapType == 0)
                {
                    //残り日数を1減らす
                    setDate(getDate() - 1);
                    var date = getDate();
                    dateLabel.setText("残り" + ((date >= 100) ? "" : " ") + ((date >= 10) ? "" : " ") + date + "日");

                    setBackSprite(eventExecute.userData.MapDataList[selectMoveMapID].BackSprite);
                    //まずマップを移動する.
                    setPosID(selectMoveMapID);
                    string eventName = checkEvent(selectMoveMapID);
                    // checkEvent returns an empty string when no event fired.
                    if (!string.Empty.Equals(eventName))
                    {
                        //アクションせずイベントへ飛ぶ
                        setEvent(eventName);
                        phase = Phase.EVENT;
                        return;
                    }
                    Vector2 movePos = iconSprites[selectMoveMapID].getPosition();
                    chara.setPosition(movePos.x, movePos.y + 10, -10);
                    phase = Phase.MAIN;
                }

            }
            else if (id == 1)
            {
                selectMoveMapID = -1;
                phase = Phase.MAIN;
                deleteMapInfo();
            }
            // Runs for either choice: dragging is restored, the choice buttons are removed and the
            // layer is redrawn at once.
            backScrollArea.setScrollFlag(true);
            this.selectMessage.delete();

            updateAllForced();
        }
    }

    /// <summary>
    /// Only choice 0 returns to MAIN and clears the pending map; other indexes just close the
    /// choice.
    /// </summary>
    private void updateBackSelect()
    {
        int id = selectMessage.updateSelectBtn();
        if (id != -1)
        {
            if (id == 0)
            {
                selectMoveMapID = -1;
                phase = Phase.MAIN;
                deleteMapInfo();
            }
            backScrollArea.setScrollFlag(true);
            this.selectMessage.delete();
        }
    }

    /// <summary>
    /// Animates the view over 60 toward the given icon.
    /// </summary>
    private void initMoveAction(int moveMapID)
    {
        GameSprite moveSprite = iconSprites[moveMapID];
        setMapPosition(60, moveSprite);

    }

    /// <summary>
    /// Walks MapEventDataList in order; −1 in a condition means "any". Each matching entry rolls an
    /// integer from 1 to 100 and fires when the roll is at or below Probability, so 100 always
    /// fires and 0 never does. The first entry that fires wins; with Probability 30, a roll of 31
    /// moves on to the next entry.
    /// </summary>
    private string checkEvent(int mapId)
    {
        string event_str = string.Empty;
        var mapData = eventExecute.userData.MapDataList[mapId];

        foreach (MapEventData event_data in this.eventExecute.userData.MapEventDataList)
        {
            if (event_data.Condition_MapID != -1 && event_data.Condition_MapID != mapData.ID)
            {
                continue;
            }

            if (event_data.Condition_MapType != -1 && event_data.Condition_MapType != mapData.MapType)
            {
                continue;
            }

            int ran = UnityEngine.Random.Range(1, 101);
            if (ran > event_data.Probability)
            {
                continue;
            }

            event_str = event_data.EventFile;
            Debug.Log("event!!! " + event_str);
            return event_str; 
        }

        return event_str;
    }

    /// <summary>
    /// 画面外のアイコンを非表示
    /// </summary>
    private void updateMask()
    {
        // Adds the scroll offset to each icon and keeps it active only while x lies in −320..960
        // and y in −480..1440. An icon at x 1000 after the offset is deactivated.
        Vector3 scrollPos = backScrollArea.getPositionVector3();

        foreach (GameSprite sprite in iconSprites)
        {
            Vector3 spritePos = sprite.getPositionVector3() + scrollPos;
            if (spritePos.x >= -320 && spritePos.x <= (320 + 640) &&
                spritePos.y >= -480 && spritePos.y <= (480 + 960))
            {
                sprite.setActive(true);
            }
            else
            {
                sprite.setActive(false);
            }

        }
    }

    /// <summary>
    /// Same storage key init reads; setPosID writes the value as text.
    /// </summary>
    public int getPosID()
    {
        return eventExecute.getGameData("system", "map", "posID", "int").getValueInt();
    }

    public void setPosID(int id)
    {
        eventExecute.setGameData("system", "map", "posID", "int", string.Empty + id);
    }

    public string getBackSprite()
    {
        return eventExecute.getGameData("system", "event", "backSprite", "string").getValueString();
    }

    public void setBackSprite(string spriteName)
    {
        eventExecute.setGameData("system", "event", "backSprite", "string", string.Empty + spriteName);
    }

    /// <summary>
    /// Remaining days, lowered by one per ordinary move.
    /// </summary>
    public int getDate()
    {
        return eventExecute.getGameData("system", "event", "date", "int").getValueInt();
    }

    public void setDate(int id)
    {
        eventExecute.setGameData("system", "event", "date", "int", string.Empty + id);
    }
}
