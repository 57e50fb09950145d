/*
 * Runs the five-tab system menu: tab 0 is the main layer or, when the dao quart flag is set, the
 * quart map layer; then status, equip, param up and option. init builds the tab bar and every
 * sub-layer, then opens the current tab. update detects a switch by comparing the bar's index with
 * the previous call's. It may cancel the switch by restoring the old index, and then forwards
 * update to the open tab. Only tab 0's result is passed back to the caller.
 */
using UnityEngine;

/// <summary>
/// システムタブレイヤー
/// システムメニュー用
/// </summary>
public class SystemTabLayer : BaseLayer
{
    public EventExcute eventExecute;
    public GameTabBar tabBar;
    public MainLayer mainLayer;
    public StatusLayer statusLayer;
    public EquipLayer equipLayer;
    public QuartMapLayer quartMapLayer;
    public OptionLayer optionLayer;
    public ParamUpLayer paramUpLayer;
    /// <summary>
    /// Tab index after the previous update, used to detect a switch.
    /// </summary>
    protected int oldNowIndex;

    /// <summary>
    /// Read only when leaving tab 0 in main mode; setTabChange(false) blocks that exit.
    /// </summary>
    private bool isChangeTab = true;
    public SystemTabLayer() { }

    public static SystemTabLayer create(EventExcute eventexecute)
    {
        var gameObject = new GameObject("SystemTabLayer");
        var obj = gameObject.AddComponent<SystemTabLayer>();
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

    public void init()
    {
        // Clears any dao event left pending, such as the "changeQuartMap" set by MapLayer.
        eventExecute.dao.setEvent(string.Empty);
        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        tabBar = GameTabBar.create(cam, 5);
        tabBar.setPosition(0, 0, 500);
        addChild(tabBar);

        mainLayer = MainLayer.create(this.eventExecute);
        mainLayer.setPositionZ(9000 + 0);

        quartMapLayer = QuartMapLayer.create(this.eventExecute);
        quartMapLayer.setPositionZ(9000 + 0);

        statusLayer = StatusLayer.create(this.eventExecute);
        statusLayer.setPositionZ(9000 + 0);

        equipLayer = EquipLayer.create(this.eventExecute);
        equipLayer.setPositionZ(9000 + 0);

        optionLayer = OptionLayer.create(this.eventExecute);
        optionLayer.setPositionZ(9000 + 0);

        paramUpLayer = ParamUpLayer.create(this.eventExecute);
        // Param up sits at Z 8000; the other sub-layers sit at 9000.
        paramUpLayer.setPositionZ(8000 + 0);

        oldNowIndex = this.tabBar.getNowIndex();

        changeTab();

        updateAllForced();
    }

    public bool update()
    {
        if (isActionButton())
        {
            if (oldNowIndex != this.tabBar.getNowIndex())
            {
                // Leaving tab 0 in quart mode needs the quart layer's consent; when it allows the
                // switch, its map data and the game are saved first.
                if (oldNowIndex == 0 && eventExecute.dao.isQuartUseFlag())
                {
                    if (!this.quartMapLayer.isTabChangeEnable())
                    {
                        // Setting the index back and recolouring keeps the bar on tab 0, and
                        // oldNowIndex then reads 0 again.
                        tabBar.setNowIndex(oldNowIndex);
                        tabBar.updateColor();
                    }
                    else
                    {
                        quartMapLayer.quartEventExecute.saveMapData();
                        eventExecute.save();
                        SoundUtil.playSE("enter");
                        changeTab();
                    }
                }
                else if (oldNowIndex == 0 && (!this.mainLayer.isTabChangeEnable() || !isTabChange()))
                {
                    //変更不可
                    tabBar.setNowIndex(oldNowIndex);
                    tabBar.updateColor();
                }
                else
                {
                    //パラメータ画面から遷移した場合は保存する
                    if (oldNowIndex == 3)
                    {
                        eventExecute.save();
                    }

                    SoundUtil.playSE("enter");
                    changeTab();
                }

            }
        }
        // Updated on every call, so a switch is seen only once.
        oldNowIndex = this.tabBar.getNowIndex();

        return updateLayer();
    }

    private bool updateLayer()
    {
        // Results from tabs 1 to 4 are dropped, so only tab 0 can report true.
        switch (tabBar.getNowIndex())
        {
            case 0:
                if (eventExecute.dao.isQuartUseFlag())
                {
                    return quartMapLayer.update();
                }
                return mainLayer.update();
            case 1:
                statusLayer.update();
                break;
            case 2:
                equipLayer.update();
                break;
            case 3:
                paramUpLayer.update();
                break;
            case 4:
                optionLayer.update();
                break;
        }

        return false;
    }

    private void changeTab()
    {
        // Each case deactivates and deletes every sub-layer before activating and initialising the
        // chosen one, so a tab is rebuilt each time it is entered.
        switch (tabBar.getNowIndex())
        {
            case 0:
                //アクティブ切り替え
                setAllActive(false);
                if (eventExecute.dao.isQuartUseFlag())
                {
                    quartMapLayer.setActive(true);
                    quartMapLayer.init();
                    break;
                }
                mainLayer.setActive(true);
                mainLayer.init();
                break;
            case 1:
                //アクティブ切り替え
                setAllActive(false);
                statusLayer.setActive(true);
                statusLayer.init();
                break;
            case 2:
                //アクティブ切り替え
                setAllActive(false);
                equipLayer.setActive(true);
                equipLayer.init();
                break;
            case 3:
                //アクティブ切り替え
                setAllActive(false);
                paramUpLayer.setActive(true);
                paramUpLayer.init();
                break;
            case 4:
                //アクティブ切り替え
                setAllActive(false);
                optionLayer.setActive(true);
                optionLayer.init();
                break;
        }
    }

    private void setAllActive(bool flag)
    {
        mainLayer.setActive(flag);
        quartMapLayer.setActive(flag);
        statusLayer.setActive(flag);
        equipLayer.setActive(flag);
        optionLayer.setActive(flag);
        paramUpLayer.setActive(flag);

        // Deactivating also deletes each layer's contents; activating only sets the active state.
        if (!flag)
        {
            mainLayer.delete();
            quartMapLayer.delete();
            statusLayer.delete();
            equipLayer.delete();
            optionLayer.delete();
            paramUpLayer.delete();
        }
    }

    private bool isActionButton()
    {
        return tabBar.isButtonAction();
    }

    //Tabの変更を禁止する
    public void setTabChange(bool flag)
    {
        isChangeTab = flag;
    }

    public bool isTabChange()
    {
        return isChangeTab;
    }

    public void delete()
    {
        // Clears every sub-layer, then destroys the main, status, equip, option and param-up
        // objects.
        setAllActive(false);
        GameObject.Destroy(mainLayer.gameObject);
        GameObject.Destroy(statusLayer.gameObject);
        GameObject.Destroy(equipLayer.gameObject);
        GameObject.Destroy(optionLayer.gameObject);
        GameObject.Destroy(paramUpLayer.gameObject);
        removeChildAll();
    }
}
