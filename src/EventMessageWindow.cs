/*
 * Builds a dark 640x680 window with a flickable scroll area in which event message cells are
 * stacked from top to bottom. init loads the character data with its obtained-skill list parsed.
 * It then places two opaque bars above and below the window that cover cells scrolled outside it.
 * Each addCell places the new cell below the earlier ones, adds its height to a running total and
 * widens the scroll range so the last cell can be reached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventMessageWindow : BaseSprite
{
    public List<EventMessageCell> cellList = new List<EventMessageCell>();
    protected int selectIndex = 0;

    //
    // Properties
    //

    // ウィンドウ
    public GameWindow back;
    public GameSprite maskTop;
    public GameSprite maskBottom;

    // スクロール領域
    public GameScrollArea scrollArea;

    public EventExcute eventExecute;

    public CharaData charaData;

    /// <summary>
    /// Total height taken by the cells added so far, each with a 10-pixel gap. The next cell goes
    /// at y = -10 minus this value.
    /// </summary>
    private float scrollHight = 0.0f;

    //
    // Unity組み込み関数
    //
    public static EventMessageWindow create(EventExcute eventExecute)
    {
        // オブジェクト生成
        GameObject gameObject = new GameObject("EventMessageWindow");
        EventMessageWindow sprite = gameObject.AddComponent<EventMessageWindow>();
        sprite.setObjectType(sprite.GetType());

        sprite.eventExecute = eventExecute;

        // 初期化
        sprite.init();

        return sprite;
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
        charaData = eventExecute.createCharaData();
        charaData.GET_SKILL_LIST = StringUtil.toIntList(charaData.GET_SKILL_LIST_STRING,new char[] { ':' });

        // The scroll area is created with the camera found under the name "Main Camera".
        Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();

        // ウィンドウ
        back = GameWindow.create(new Vector2(640, 680), "system/window_set");
        back.setPosition(0, -110);
        back.setColor(0.2f, 0.2f, 0.2f, 1.0f);
        addChild(back);

        // マスク
        maskTop = GameSprite.create("system/box_1");
        maskTop.name = "maskTop";
        maskTop.setScale(back.getSize().x, 111);
        maskTop.setPosition(0,111, -90);
        maskTop.setColor(ColorUtil.colorRGB255(90,75,60,1));
        back.addChild(maskTop);

        maskBottom = GameSprite.create("system/box_1");
        maskBottom.name = "maskBottom";
        // Example: a window height of 680 gives a bar (960 - 680)/2 - 1 = 139 pixels high,
        // starting one pixel inside the window's bottom edge.
        maskBottom.setScale(back.getSize().x, (960 - back.getSize().y) / 2 - 1);
        maskBottom.setPosition(0, -back.getSize().y + 1, -90);
        maskBottom.setColor(ColorUtil.colorRGB255(90,75,60,1));
        back.addChild(maskBottom);

        // スクロール領域
        scrollArea = GameScrollArea.create(camera, new Vector2(0, 0));
        scrollArea.setColor(0f, 0f, 0f, 0f);
        scrollArea.setPosition(10, -10, -10);
        scrollArea.setFlickFlag(true);
        // The scroll range starts at zero; addCell sets the minimum as cells are added.
        scrollArea.setMaxScroll(0, 0);
        back.addChild(scrollArea);
    }

    public void addCell(EventBattleMessageData data,CharaData cd)
    {
        EventMessageCell cell = EventMessageCell.create(eventExecute.userData);

        float scrollPosY = -10 - scrollHight;

        cell.drawInit(data, cd);
        cell.setPosition(0, scrollPosY, -10);
        scrollArea.addChild(cell);
        cellList.Add(cell);

        // Example: a first cell 100 high makes scrollHight 110 and sch 140, which is within 680,
        // so there is no scrolling.
        scrollHight += cell.back.getSize().y + 10;

        float sch = scrollHight+30;

        scrollArea.setSize(640, back.getSize().y + sch);

        if (sch <= back.getSize().y)
        {
            scrollArea.setMinScroll(0, 0);
            return;
        }

        // Example: sch 800 against a height of 680 gives a minimum of -120, so the contents can
        // move up by 120.
        scrollArea.setMinScroll(0, -(sch - back.getSize().y));
    }

    public int update()
    {
        // Returns -1 on every call.
        return -1;
    }

    public void setScrollFlag(bool flag)
    {
        scrollArea.setScrollFlag(flag);
    }

    public void delete()
    {
        // The list is cleared before the children are removed, so no stale cell references remain.
        cellList.Clear();
        removeChildAll();
    }
}
