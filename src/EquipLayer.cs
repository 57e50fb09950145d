/*
 * The equipment screen for one character lets the player browse four pages of four slots: pages
 * 0–2 show skill slots (mode 0) and page 3 shows item slots (mode 1). After create and init, an
 * outside caller runs update each frame, which moves a Phase state machine: tap a slot icon, pick
 * back/change/remove, browse a candidate list, then confirm. The slot icons, info panel, pointer
 * sprite and one shared SelectMessage menu change with each phase, and the menu is rebuilt each
 * time its options change. Every edit writes charaData's SKILL_LIST or ITEM_LIST and saves at once
 * through eventExecute.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class EquipLayer : BaseLayer
{
    /// <summary>
    /// Help lines shown in helpWindow: HELP_MAIN in MAIN, the two SELECT texts after a slot is
    /// tapped (the ADD one when the slot is filled and can be removed), and the VIEW texts while
    /// browsing and confirming a candidate.
    /// </summary>
    private const string HELP_MAIN = "アイコンをタップすると詳細が表示されます 左右のボタンで装備リストを変更できます";
    private const string HELP_SKILL_SELECT = "戻る:操作を取り消します 変更:装備を変更します";
    private const string HELP_SKILL_SELECT_ADD = "戻る:操作を取り消します 変更:装備を変更します 外す:装備を外します";
    private const string HELP_SKILL_VIEW_SELECT = "変更したい装備をタップしてください";
    private const string HELP_SKILL_VIEW_SELECT_2 = "戻る:操作を取り消します 決定:装備を変更します";

    /// <summary>
    /// The item flow reuses these same phases, so SELECT_SKILL_* also covers item slots when mode
    /// is 1. MAIN means no slot is chosen, SELECT_SKILL_ICON means a slot is chosen,
    /// SELECT_SKILL_VIEW means the candidate list is open, and SELECT_SKILL_VIEW_2 means a
    /// candidate is picked and waits for confirmation.
    /// </summary>
    public enum Phase
    {
        MAIN,
        SELECT_SKILL_ICON,
        SELECT_SKILL_VIEW,
        SELECT_SKILL_VIEW_2,
    }

    /// <summary>
    /// Supplies charaData through createCharaData in init and receives the edited data in save, so
    /// it must be set before init runs.
    /// </summary>
    public EventExcute eventExecute;
    public CharaData charaData;
    public UserData userData;

    public SelectMessage selectMessage;

    public GameWindow iconBack;
    /// <summary>
    /// Animated pointer placed over the tapped slot icon, hidden whenever no slot is chosen.
    /// </summary>
    public GameSprite haneSprite;

    /// <summary>
    /// Always holds the four icons of the page on screen, not all skill slots; its index equals the
    /// slot's position within the page.
    /// </summary>
    public List<SkillIconSprite> skillIconList = new List<SkillIconSprite>();

    public SkillInfoSprite skillInfo;
    public MessageWindow skillInfoLabel;

    public SkillIconListView skillView;
    /// <summary>
    /// Index into charaData.SKILL_LIST for the chosen slot, or -1 when none is chosen;
    /// selectSkillIndex % 4 gives back the icon in skillIconList.
    /// </summary>
    public int selectSkillIndex = -1;

    public List<ItemIconSprite> itemIconList = new List<ItemIconSprite>();

    public ItemInfoSprite itemInfo;
    public MessageWindow itemInfoLabel;

    public ItemIconListView itemView;
    /// <summary>
    /// Index into charaData.ITEM_LIST for the chosen item slot, or -1 when none is chosen; on the
    /// single item page it equals the icon position.
    /// </summary>
    public int selectItemIndex = -1;

    /// <summary>
    /// Read by update and by both menu handlers, which dispatch on it; many handlers change it
    /// within the same frame.
    /// </summary>
    Phase phase;

    public MessageWindow indexLabel;

    /// <summary>
    /// Current page, kept in 0..3 by the wrap-around in updateChangeBtn; value 3 is the item page,
    /// and mode must stay 1 exactly when selectIndex is 3.
    /// </summary>
    public int selectIndex;
    /// <summary>
    /// 0 while skill icons and skillView exist, 1 while item icons and itemView exist; only one set
    /// is built at a time.
    /// </summary>
    public int mode;
    /// <summary>
    /// Index 0 is the left (previous page) arrow and index 1 the right (next page) arrow;
    /// updateChangeBtn uses these positions to pick the direction.
    /// </summary>
    public List<GameSprite> changeSprites = new List<GameSprite>();
    public List<GameButton> changeBtns = new List<GameButton>();

    public HelpWindow helpWindow;

    /**
     * 作る
     */
    public static EquipLayer create(EventExcute eventexecute)
    {
        // Builds a new GameObject with the layer as its component and copies userData from the
        // executor; callers must then call init, since no children exist until then.
        GameObject obj = new GameObject("EquipLayer");

        EquipLayer comp = obj.AddComponent<EquipLayer>();

        comp.setObjectType(comp.GetType());
        comp.eventExecute = eventexecute;
        comp.userData = eventexecute.userData;

        return comp;
    }

    /**
     * スタート
     */
    void Start()
    {
        // Unity lifecycle hooks only forward to the base class; screen logic lives in the
        // lowercase update, which must be called from outside.
        baseStart();
    }

    /**
     * 更新
     */
    void Update()
    {
        baseUpdate();
    }

    /**
     * 初期化
     */
    public void init()
    {
        // Resets to MAIN on page 0 in skill mode, and gets a fresh charaData from the executor, so
        // edits made by this screen go to that copy until save hands it back.
        phase = Phase.MAIN;
        mode = 0;
        charaData = eventExecute.createCharaData();

        Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

        helpWindow = HelpWindow.create();
        helpWindow.setPosition(0, 160, -10);
        helpWindow.setText(HELP_MAIN);
        addChild(helpWindow);

        // A 640x864 grey backing window at y 960; the bottom menu is parented to it, so menu
        // positions are relative to it.
        GameWindow back = GameWindow.create(new Vector2(640, 864));
        back.setPosition(0, 960);
        back.setColor(0.5f, 0.5f, 0.5f, 1);
        addChild(back);

        selectMessage = SelectMessage.create();
        selectMessage.setPosition(10, -420, -10);
        selectMessage.setAnchor(new Vector2(0, 1));
        selectMessage.setHorizon(true);
        selectMessage.setVisible(true);
        // The menu is cleared before init gives it its MAIN-phase single option, the same
        // delete/setVisible/init/updateAllForced order every phase change below uses.
        selectMessage.delete();
        selectMessage.init(new string[] { "すべて外す" });
        back.addChild(selectMessage);

        // Panel 620 wide (640 minus 10 on each side) that parents the slot icons, pointer, page
        // label and arrows; it is hidden while a candidate list is shown.
        iconBack = GameWindow.create(new Vector2(640 - 10 * 2, 328));
        iconBack.setPosition(10, 500, -10);
        addChild(iconBack);

        haneSprite = GameSprite.create("system/select_te");
        haneSprite.name = "select_te";

        // Plays frames 0,1,2,1 in a cycle under the name "wait"; the pointer starts hidden until a
        // slot is tapped.
        haneSprite.addAnime("wait").setAnimeParam(true, 12, "0,1,2,1", new char[] { ',' });
        haneSprite.useAnime("wait");
        haneSprite.setPosition(0, 0, -50);


        haneSprite.setScale(2, 2);
        haneSprite.setVisible(false);
        iconBack.addChild(haneSprite);

        indexLabel = MessageWindow.create(new Vector2(320, 56));
        indexLabel.getLabel().setAnchor(TextAnchor.UpperLeft);
        indexLabel.getLabel().setColor(ComColor.TEXT_DEFULT);
        indexLabel.getLabel().setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        indexLabel.setPosition(10, 28, -10);
        iconBack.addChild(indexLabel);

        // Must run after iconBack is created, because the icons and their positions are parented
        // to it.
        initSkill();

        // Both arrows are moved by these offsets: left arrow lands at (0, -256), right arrow at
        // 640 - 140 - 10 - 10 = 480, -256, both in front at z -500.
        float adjustX = 10f;
        float adjustY = 430f;

        GameSprite changeSprite1 = GameSprite.create("system/change_icon");
        changeSprite1.setScale(2f, 2f);
        changeSprite1.setPosition(10 - adjustX, 174.0f - adjustY, - 500f);
        changeSprite1.setPattern(0);
        iconBack.addChild(changeSprite1);

        // Button hit area matches the 70x34 sprite times its 2x scale, giving 140x68; UP action
        // type means it fires on release.
        GameButton changeBtn1 = GameButton.create(mainCamera, new Vector2(70 * changeSprite1.getScaleX(), 34 * changeSprite1.getScaleY()));
        changeBtn1.setPosition(0f, 0f);
        changeBtn1.setActionType(GameButton.ACTION_TYPE.UP);
        changeSprite1.addChild(changeBtn1);

        changeSprites.Add(changeSprite1);
        changeBtns.Add(changeBtn1);

        GameSprite changeSprite2 = GameSprite.create("system/change_icon");
        changeSprite2.setScale(2f, 2f);
        changeSprite2.setPosition(640 - 70 * changeSprite2.getScaleX() - 10 - adjustX, 174.0f - adjustY, -500f);
        changeSprite2.setPattern(1);
        iconBack.addChild(changeSprite2);

        GameButton changeBtn2 = GameButton.create(mainCamera, new Vector2(70 * changeSprite2.getScaleX(), 34 * changeSprite2.getScaleY()));
        changeBtn2.setPosition(0f, 0f);
        changeBtn2.setActionType(GameButton.ACTION_TYPE.UP);
        changeSprite2.addChild(changeBtn2);

        changeSprites.Add(changeSprite2);
        changeBtns.Add(changeBtn2);

        // The page label, the icon contents and then a forced refresh of the whole layer must
        // follow all child creation, because updateDrawIcons fills the icons that initSkill made.
        updateIndexLabel();
        updateDrawIcons();
        updateAllForced();
    }

    private void initSkill()
    {
        // スキルの選択肢
        skillView = SkillIconListView.create(userData, charaData);
        // Candidate list is created hidden at the iconBack position, in front of it at z -200; it
        // is shown only in the VIEW phases.
        skillView.setPosition(0, 500, -200);
        skillView.setVisible(false);
        addChild(skillView);

        // スキル情報
        skillInfo = SkillInfoSprite.create(null);
        // The info panel starts empty (null data) and stays visible; later phases swap its data
        // rather than hiding it.
        skillInfo.setPosition(10, 928, -10);
        skillInfo.changeSkillData(null);
        skillInfo.setVisible(true);
        addChild(skillInfo);

        skillInfoLabel = MessageWindow.create(new Vector2(152, 56));
        skillInfoLabel.getLabel().setAnchor(TextAnchor.UpperLeft);
        skillInfoLabel.getLabel().setColor(ComColor.TEXT_DEFULT);
        skillInfoLabel.getLabel().setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        skillInfoLabel.setPosition(10, 28, -30);
        skillInfoLabel.setText("詳細情報");
        skillInfo.addChild(skillInfoLabel);

        // スキルアイコン
        selectIndex = 0;
        // Also resets selectIndex to page 0; when called from updateChangeBtn, that value is
        // overwritten right after with the new page.
        selectSkillIndex = -1;
        float x, y;

        Vector2 parentPos = iconBack.getPosition();

        x = parentPos.x;
        y = iconBack.getPosition().y;

        // Icons sit at x 14, 164, 314, 464 with y -40 inside iconBack; the reset to 0 after the
        // fourth icon does not affect placement within this four-icon loop.
        x = 14;
        y = 8 - 48;

        skillIconList.Clear();
        // Fills the icons from the first four SKILL_LIST entries; updateDrawIcons then loads the
        // entries of the actual page.
        for (int i = 0; i < 4; i++)
        {
            int num = charaData.SKILL_LIST[i];
            SkillIconSprite icon = SkillIconSprite.create(userData.getSkillDataById(num));
            icon.setPosition(x, y, -10);
            icon.name = "SkillIcon_" + i;
            icon.setButtonActionType(GameButton.ACTION_TYPE.UP);
            iconBack.addChild(icon);
            skillIconList.Add(icon);

            if (i % 4 == 3)
            {
                x = 0;
            }
            else
            {
                x += 150;
            }

        }
    }

    /// <summary>
    /// Tears down the skill-mode children so initItem can build the item set; the label is a child
    /// of skillInfo, so destroying skillInfo's GameObject also removes it, and only the field is
    /// cleared here.
    /// </summary>
    private void deleteSkill()
    {
        skillInfo.removeChildAll();
        UnityEngine.Object.Destroy(skillInfo.gameObject);
        skillInfo = null;
        skillInfoLabel = null;

        // The candidate list is released through its own delete rather than destroyed here; the
        // field keeps pointing at it.
        skillView.delete();

        for (int i = 0; i < skillIconList.Count; i++)
        {
            SkillIconSprite icon = skillIconList[i];

            icon.removeChildAll();
            UnityEngine.Object.Destroy(icon.gameObject);

            icon = null;
        }
        // Emptied so later code never reaches destroyed icons; updateDrawIcons and the menu
        // handlers index this list by position.
        skillIconList.Clear();
    }

    /// <summary>
    /// Item-mode counterpart of initSkill: same layout and positions, but reads ITEM_LIST and
    /// leaves selectIndex alone, since it is entered with page 3 set by updateChangeBtn.
    /// </summary>
    private void initItem()
    {
        // アイテムの選択肢
        itemView = ItemIconListView.create(userData, charaData);
        itemView.setPosition(0, 500, -200);
        itemView.setVisible(false);
        addChild(itemView);

        // アイテム情報
        itemInfo = ItemInfoSprite.create(null);
        itemInfo.setPosition(10, 928, -10);
        itemInfo.changeItemData(null);
        itemInfo.setVisible(true);
        addChild(itemInfo);

        itemInfoLabel = MessageWindow.create(new Vector2(152, 56));
        itemInfoLabel.getLabel().setAnchor(TextAnchor.UpperLeft);
        itemInfoLabel.getLabel().setColor(ComColor.TEXT_DEFULT);
        itemInfoLabel.getLabel().setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        itemInfoLabel.setPosition(10, 28, -30);
        itemInfoLabel.setText("詳細情報");
        itemInfo.addChild(itemInfoLabel);

        // アイテムアイコン
        selectItemIndex = -1;
        float x, y;

        Vector2 parentPos = iconBack.getPosition();

        x = parentPos.x;
        y = iconBack.getPosition().y;

        x = 14;
        y = 8 - 48;

        itemIconList.Clear();
        // Like the skill loop, icons are first filled from ITEM_LIST[0..3], which is also what
        // updateDrawIcons loads for page 3.
        for (int i = 0; i < 4; i++)
        {
            int num = charaData.ITEM_LIST[i];
            ItemIconSprite icon = ItemIconSprite.create(userData.getItemDataById(num));
            icon.setPosition(x, y, -10);
            icon.name = "ItemIcon_" + i;
            icon.setButtonActionType(GameButton.ACTION_TYPE.UP);
            iconBack.addChild(icon);
            itemIconList.Add(icon);

            if (i % 4 == 3)
            {
                x = 0;
            }
            else
            {
                x += 150;
            }

        }
    }

    /// <summary>
    /// Mirror of deleteSkill for the item children, called when leaving page 3 before initSkill
    /// rebuilds skill mode.
    /// </summary>
    private void deleteItem()
    {
        itemInfo.removeChildAll();
        UnityEngine.Object.Destroy(itemInfo.gameObject);
        itemInfo = null;
        itemInfoLabel = null;

        itemView.delete();

        for (int i = 0; i < itemIconList.Count; i++)
        {
            ItemIconSprite icon = itemIconList[i];

            icon.removeChildAll();
            UnityEngine.Object.Destroy(icon.gameObject);

            icon = null;
        }
        itemIconList.Clear();
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void update()
    {
        // Per-frame dispatch; within a phase the icon or list tap is checked before the bottom
        // menu, so a tap that changes phase makes the menu handler run under the new phase in the
        // same frame.
        if (phase == Phase.MAIN)
        {
            updateChangeBtn();

            if (mode == 0)
            {
                // A slot tap moves MAIN to SELECT_SKILL_ICON; the item branch below reuses the
                // skill-named phase.
                if (updateSkillIconBtn())
                {
                    phase = Phase.SELECT_SKILL_ICON;
                }
                updateSelectBtnSkill();
            }
            else
            {
                if (updateItemIconBtn())
                {
                    phase = Phase.SELECT_SKILL_ICON;
                }
                updateSelectBtnItem();
            }

        }
        else if (phase == Phase.SELECT_SKILL_ICON)
        {
            // Same handling as MAIN: arrows still page, and tapping another slot just picks that
            // slot, keeping the phase.
            updateChangeBtn();

            if (mode == 0)
            {
                if (updateSkillIconBtn())
                {
                    phase = Phase.SELECT_SKILL_ICON;
                }
                updateSelectBtnSkill();
            }
            else
            {
                if (updateItemIconBtn())
                {
                    phase = Phase.SELECT_SKILL_ICON;
                }
                updateSelectBtnItem();
            }
        }
        else if (phase == Phase.SELECT_SKILL_VIEW)
        {
            // While the candidate list is open, slot icons and arrows are not polled because
            // iconBack is hidden; only list taps and the menu are read.
            if (mode == 0)
            {
                updateSkillViewBtn();
                updateSelectBtnSkill();
            }
            else
            {
                updateItemViewBtn();
                updateSelectBtnItem();
            }
        }
        else if (phase == Phase.SELECT_SKILL_VIEW_2)
        {
            if (mode == 0)
            {
                updateSkillViewBtn();
                updateSelectBtnSkill();
            }
            else
            {
                updateItemViewBtn();
                updateSelectBtnItem();
            }
        }
    }

    // スキルアイコンの選択が押されたか
    private bool updateSkillIconBtn()
    {
        // Checks each slot icon for a release and handles only the first one found, returning true
        // so update can set the phase.
        for (int i = 0; i < skillIconList.Count; i++)
        {
            SkillIconSprite skillIcon = skillIconList[i];
            if (skillIcon.btn.isButtonAction())
            {
                SoundUtil.playSE("enter");
                // Turns the icon position into a SKILL_LIST index: page 2, icon 1 gives 1 + 2*4 =
                // 9.
                selectSkillIndex = i + selectIndex * 4;

                // Pointer is set 8 left of and 18 below the icon, keeping its own z so it stays in
                // front.
                haneSprite.setPosition(skillIcon.getPosition().x - 8, skillIcon.getPosition().y - 18, haneSprite.getPositionZ());
                haneSprite.setVisible(true);

                skillInfo.changeSkillData(skillIcon.skillData);
                skillInfo.setVisible(true);

                selectMessage.delete();
                selectMessage.setVisible(true);
                // An empty slot gets back/change only; a filled slot also gets remove, which is
                // menu index 2 in updateSelectBtnSkill.
                if (skillIcon.skillData == null)
                {
                    selectMessage.init(new string[] { "戻る", "変更" });
                    helpWindow.setText(HELP_SKILL_SELECT);
                }
                else
                {
                    selectMessage.init(new string[] { "戻る", "変更", "外す" });
                    helpWindow.setText(HELP_SKILL_SELECT_ADD);
                }
                selectMessage.updateAllForced();
                return true;
            }
        }
        return false;
    }

    // アイテムアイコンの選択が押されたか
    private bool updateItemIconBtn()
    {
        // Item counterpart of updateSkillIconBtn, with the same pointer, info and menu steps.
        for (int i = 0; i < itemIconList.Count; i++)
        {
            ItemIconSprite itemIcon = itemIconList[i];
            if (itemIcon.btn.isButtonAction())
            {
                SoundUtil.playSE("enter");
                // Page 3 is the first item page, so (3 - 3) * 4 adds nothing and the index equals
                // the icon position.
                selectItemIndex = i + (selectIndex - 3) * 4;

                haneSprite.setPosition(itemIcon.getPosition().x - 8, itemIcon.getPosition().y - 18, haneSprite.getPositionZ());
                haneSprite.setVisible(true);

                itemInfo.changeItemData(itemIcon.itemData);
                itemInfo.setVisible(true);

                selectMessage.delete();
                selectMessage.setVisible(true);
                if (itemIcon.itemData == null)
                {
                    selectMessage.init(new string[] { "戻る", "変更" });
                    helpWindow.setText(HELP_SKILL_SELECT);
                }
                else
                {
                    selectMessage.init(new string[] { "戻る", "変更", "外す" });
                    helpWindow.setText(HELP_SKILL_SELECT_ADD);
                }
                selectMessage.updateAllForced();
                return true;
            }
        }
        return false;
    }

    // [＜]と[＞]のボタンの選択が押されたか
    private void updateChangeBtn()
    {
        // Handles a press on either arrow: moves the page with wrap-around, swaps between skill
        // and item children when the item page is entered or left, and resets the screen to MAIN
        // with no slot chosen.
        for (int i = 0; i < changeBtns.Count; i++)
        {
            if (changeBtns[i].isButtonAction())
            {
                int oldSelectIndex = selectIndex;
                int newSelectIndex = selectIndex;
                if (i == 0)
                {
                    newSelectIndex--;
                }
                else if (i == 1)
                {
                    newSelectIndex++;
                }
                SoundUtil.playSE("enter");

                // Wraps the page range: left from 0 gives -1, which becomes 3; right from 3 gives
                // 4, which becomes 0.
                newSelectIndex = newSelectIndex >= 0 ? newSelectIndex : 3;
                newSelectIndex = newSelectIndex <= 3 ? newSelectIndex : 0;

                // Entering the item page rebuilds the children as item mode; since moves are one
                // step, old and new can't both be 3.
                if (newSelectIndex == 3)
                {
                    mode = 1;
                    deleteSkill();
                    initItem();
                    iconBack.updateAllForced();
                }
                else if (oldSelectIndex == 3)
                {
                    // Leaving the item page (to 0 or 2) rebuilds skill mode; initSkill zeroes
                    // selectIndex, but the new page is set just after.
                    mode = 0;
                    deleteItem();
                    initSkill();
                    iconBack.updateAllForced();
                }
                else
                {
                    // Moving between skill pages keeps the existing icons and only clears the info
                    // panel and selection; updateDrawIcons reloads them below.
                    skillInfo.changeSkillData(null);
                    skillInfo.setVisible(true);
                    selectSkillIndex = -1;
                }

                // selectIndex has to be set before updateDrawIcons and updateIndexLabel, which
                // both read it.
                selectIndex = newSelectIndex;
                phase = Phase.MAIN;
                updateDrawIcons();
                updateIndexLabel();
                haneSprite.setVisible(false);
                selectMessage.delete();
                selectMessage.setVisible(true);
                selectMessage.init(new string[] { "すべて外す" });
                selectMessage.updateAllForced();
                helpWindow.setText(HELP_MAIN);
                updateAllForced();
            }
        }
    }

    // 下のスキルマネジメントのボタンの選択が押されたか
    private bool updateSelectBtnSkill()
    {
        // Reads the bottom menu choice (-1 if none) and acts on it by phase; the meaning of each
        // index depends on the option list the phase set up, and true means a choice was handled.
        int selectNum = selectMessage.updateSelectBtn();
        if (selectNum != -1)
        {
            if (phase == Phase.MAIN)
            {
                if (selectNum == 0)
                {
                    // すべて外す
                    for (int i = 0; i < 4; i++)
                    {
                        SkillIconSprite skillIcon = skillIconList[i];

                        skillIcon.changeSkillData(null);
                        skillIcon.drawInitValue();

                        // Remove-all clears only the four slots of the page on screen: page 1
                        // clears SKILL_LIST[4..7]; -1 marks an empty slot in the list.
                        charaData.SKILL_LIST[selectIndex * 4 + i] = -1;
                    }
                    save();
                }
            }
            else if (phase == Phase.SELECT_SKILL_ICON)
            {
                if (selectNum == 0)
                {
                    // Back: drops the selection and restores the MAIN menu and help, keeping the
                    // page.
                    phase = Phase.MAIN;
                    skillInfo.changeSkillData(null);
                    skillInfo.setVisible(true);
                    selectSkillIndex = -1;
                    haneSprite.setVisible(false);
                    selectMessage.delete();
                    selectMessage.setVisible(true);
                    selectMessage.init(new string[] { "すべて外す" });
                    selectMessage.updateAllForced();
                    helpWindow.setText(HELP_MAIN);
                }

                if (selectNum == 1)
                {
                    // Change: opens the candidate list over the hidden icon panel and swaps the
                    // menu to back/sort; the chosen slot index stays set for the later confirm.
                    phase = Phase.SELECT_SKILL_VIEW;

                    skillView.init();
                    skillView.setVisible(true);
                    skillView.updateAllForced();

                    selectMessage.delete();
                    selectMessage.setVisible(true);
                    selectMessage.init(new string[] { "戻る", "種類順" });
                    selectMessage.updateAllForced();
                    iconBack.setVisible(false);

                    skillInfo.changeSkillData(null);
                    skillInfo.setVisible(true);

                    helpWindow.setText(HELP_SKILL_VIEW_SELECT);
                }
                if (selectNum == 2)
                {
                    skillInfo.changeSkillData(null);
                    skillInfo.setVisible(true);

                    // Remove: empties the chosen slot in the icon and in SKILL_LIST, saves, and
                    // shrinks the menu to back/change since the slot is now empty.
                    SkillIconSprite skillIcon = skillIconList[selectSkillIndex % 4];
                    skillIcon.changeSkillData(null);
                    skillIcon.drawInitValue();

                    charaData.SKILL_LIST[selectSkillIndex] = -1;
                    save();

                    selectMessage.delete();
                    selectMessage.setVisible(true);
                    selectMessage.init(new string[] { "戻る", "変更" });
                    selectMessage.updateAllForced();
                    helpWindow.setText(HELP_SKILL_SELECT);
                }
            }
            else if (phase == Phase.SELECT_SKILL_VIEW)
            {
                if (selectNum == 0)
                {
                    // Back from the list: shows the chosen slot's current contents again and
                    // builds the menu to match whether that slot is filled.
                    SkillData skillData = skillIconList[selectSkillIndex % 4].skillData;

                    haneSprite.setVisible(true);

                    skillInfo.changeSkillData(skillData);
                    skillInfo.setVisible(true);

                    selectMessage.delete();
                    selectMessage.setVisible(true);
                    if (skillData == null)
                    {
                        selectMessage.init(new string[] { "戻る", "変更" });
                        helpWindow.setText(HELP_SKILL_SELECT);
                    }
                    else
                    {
                        selectMessage.init(new string[] { "戻る", "変更", "外す" });
                        helpWindow.setText(HELP_SKILL_SELECT_ADD);
                    }
                    selectMessage.updateAllForced();
                    iconBack.setVisible(true);

                    // The list is released on leaving; the change option calls its init again
                    // before showing it.
                    skillView.delete();

                    phase = Phase.SELECT_SKILL_ICON;
                }

                if (selectNum == 1)
                {
                    // Sort: advances the view's sort start and re-sorts, then init rebuilds the
                    // list in its new order.
                    skillView.addSortFirstIconNum();
                    skillView.sort(1);
                    skillView.init();
                    skillView.setVisible(true);
                    skillView.updateAllForced();
                }
            }
            else if (phase == Phase.SELECT_SKILL_VIEW_2)
            {

                if (selectNum == 0)
                {
                    // Back from confirmation: returns to browsing with the list's selection
                    // cleared and the info panel empty.
                    phase = Phase.SELECT_SKILL_VIEW;

                    skillInfo.changeSkillData(null);
                    skillInfo.setVisible(true);

                    selectMessage.delete();
                    selectMessage.setVisible(true);
                    selectMessage.init(new string[] { "戻る", "種類順" });
                    selectMessage.updateAllForced();
                    iconBack.setVisible(false);

                    skillView.setSelectIndex(-1);

                    helpWindow.setText(HELP_SKILL_VIEW_SELECT);
                }

                if (selectNum == 1)
                {
                    // Confirm: the candidate picked in updateSkillViewBtn is written into both the
                    // slot icon and SKILL_LIST at selectSkillIndex.
                    SkillData skillData = skillView.getSelectSkillData();

                    skillInfo.changeSkillData(skillData);
                    skillInfo.setVisible(true);

                    SkillIconSprite skillIcon = skillIconList[selectSkillIndex % 4];
                    skillIcon.changeSkillData(skillData);
                    skillIcon.drawInitValue();

                    // ID is read from the picked candidate here, so this path depends on the list
                    // having a selection when VIEW_2 was entered.
                    charaData.SKILL_LIST[selectSkillIndex] = skillData.ID;
                    save();

                    haneSprite.setVisible(true);

                    selectMessage.delete();
                    selectMessage.setVisible(true);
                    // After confirming, the menu and help match the slot's new contents and the
                    // screen returns to the slot-chosen phase with the list released.
                    if (skillData == null)
                    {
                        selectMessage.init(new string[] { "戻る", "変更" });
                        helpWindow.setText(HELP_SKILL_SELECT);
                    }
                    else
                    {
                        selectMessage.init(new string[] { "戻る", "変更", "外す" });
                        helpWindow.setText(HELP_SKILL_SELECT_ADD);
                    }

                    selectMessage.updateAllForced();
                    iconBack.setVisible(true);

                    skillView.delete();

                    phase = Phase.SELECT_SKILL_ICON;
                }
            }
            return true;
        }
        return false;
    }

    // 下のアイテムマネジメントのボタンの選択が押されたか
    private bool updateSelectBtnItem()
    {
        // Item counterpart of updateSelectBtnSkill: same phases and option indexes, but writes
        // ITEM_LIST and uses itemInfo and itemView.
        int selectNum = selectMessage.updateSelectBtn();
        if (selectNum != -1)
        {
            if (phase == Phase.MAIN)
            {
                if (selectNum == 0)
                {
                    // すべて外す
                    for (int i = 0; i < 4; i++)
                    {
                        ItemIconSprite itemIcon = itemIconList[i];

                        itemIcon.changeItemData(null);
                        itemIcon.drawInitValue();

                        // Remove-all on the item page clears ITEM_LIST[0..3], the same four slots
                        // that page 3 shows.
                        charaData.ITEM_LIST[i] = -1;
                    }
                    save();
                }
            }
            else if (phase == Phase.SELECT_SKILL_ICON)
            {
                if (selectNum == 0)
                {
                    phase = Phase.MAIN;
                    itemInfo.changeItemData(null);
                    itemInfo.setVisible(true);
                    selectItemIndex = -1;
                    haneSprite.setVisible(false);
                    selectMessage.delete();
                    selectMessage.setVisible(true);
                    selectMessage.init(new string[] { "すべて外す" });
                    selectMessage.updateAllForced();
                    helpWindow.setText(HELP_MAIN);
                }

                if (selectNum == 1)
                {
                    phase = Phase.SELECT_SKILL_VIEW;

                    itemView.init();
                    itemView.setVisible(true);
                    itemView.updateAllForced();

                    selectMessage.delete();
                    selectMessage.setVisible(true);
                    selectMessage.init(new string[] { "戻る", "種類順" });
                    selectMessage.updateAllForced();
                    iconBack.setVisible(false);

                    itemInfo.changeItemData(null);
                    itemInfo.setVisible(true);

                    helpWindow.setText(HELP_SKILL_VIEW_SELECT);
                }
                if (selectNum == 2)
                {
                    itemInfo.changeItemData(null);
                    itemInfo.setVisible(true);

                    ItemIconSprite itemIcon = itemIconList[selectItemIndex % 4];
                    itemIcon.changeItemData(null);
                    itemIcon.drawInitValue();

                    // selectItemIndex equals the icon position on the item page, so the list index
                    // and icon index match here.
                    charaData.ITEM_LIST[selectItemIndex] = -1;
                    save();

                    selectMessage.delete();
                    selectMessage.setVisible(true);
                    selectMessage.init(new string[] { "戻る", "変更" });
                    selectMessage.updateAllForced();
                    helpWindow.setText(HELP_SKILL_SELECT);
                }
            }
            else if (phase == Phase.SELECT_SKILL_VIEW)
            {
                if (selectNum == 0)
                {
                    // Back from the item list, rebuilding the menu from the chosen slot's current
                    // item.
                    ItemData itemData = itemIconList[selectItemIndex % 4].itemData;

                    haneSprite.setVisible(true);

                    itemInfo.changeItemData(itemData);
                    itemInfo.setVisible(true);

                    selectMessage.delete();
                    selectMessage.setVisible(true);
                    if (itemData == null)
                    {
                        selectMessage.init(new string[] { "戻る", "変更" });
                        helpWindow.setText(HELP_SKILL_SELECT);
                    }
                    else
                    {
                        selectMessage.init(new string[] { "戻る", "変更", "外す" });
                        helpWindow.setText(HELP_SKILL_SELECT_ADD);
                    }
                    selectMessage.updateAllForced();
                    iconBack.setVisible(true);

                    itemView.delete();

                    phase = Phase.SELECT_SKILL_ICON;
                }

                if (selectNum == 1)
                {
                    // The item sort only re-sorts and rebuilds, with no sort-start step.
                    itemView.sort(1);
                    itemView.init();
                    itemView.setVisible(true);
                    itemView.updateAllForced();
                }
            }
            else if (phase == Phase.SELECT_SKILL_VIEW_2)
            {

                if (selectNum == 0)
                {
                    phase = Phase.SELECT_SKILL_VIEW;

                    itemInfo.changeItemData(null);
                    itemInfo.setVisible(true);

                    selectMessage.delete();
                    selectMessage.setVisible(true);
                    selectMessage.init(new string[] { "戻る", "種類順" });
                    selectMessage.updateAllForced();
                    iconBack.setVisible(false);

                    itemView.setSelectIndex(-1);

                    helpWindow.setText(HELP_SKILL_VIEW_SELECT);
                }

                if (selectNum == 1)
                {
                    // Confirm for items: the picked item goes into the slot icon and ITEM_LIST at
                    // selectItemIndex, then save runs.
                    ItemData itemData = itemView.getSelectItemData();

                    itemInfo.changeItemData(itemData);
                    itemInfo.setVisible(true);

                    ItemIconSprite itemIcon = itemIconList[selectItemIndex % 4];
                    itemIcon.changeItemData(itemData);
                    itemIcon.drawInitValue();

                    // Like the skill path, the picked item's ID is read here, so a selected list
                    // entry is expected.
                    charaData.ITEM_LIST[selectItemIndex] = itemData.ID;
                    save();

                    haneSprite.setVisible(true);

                    selectMessage.delete();
                    selectMessage.setVisible(true);
                    if (itemData == null)
                    {
                        selectMessage.init(new string[] { "戻る", "変更" });
                        helpWindow.setText(HELP_SKILL_SELECT);
                    }
                    else
                    {
                        selectMessage.init(new string[] { "戻る", "変更", "外す" });
                        helpWindow.setText(HELP_SKILL_SELECT_ADD);
                    }

                    selectMessage.updateAllForced();
                    iconBack.setVisible(true);

                    itemView.delete();

                    phase = Phase.SELECT_SKILL_ICON;
                }
            }
            return true;
        }
        return false;
    }


    //スキルアイコンの描写
    private void updateDrawIcons()
    {
        int count = 0;
        // Maps the page to its first group of four: mode 0 page 2 reads SKILL_LIST[8..11]; mode 1
        // page 3 uses startIndex 0 and reads ITEM_LIST[0..3].
        int startIndex = mode == 0 ? selectIndex : selectIndex - 3;
        // count walks the four on-screen icons while i walks the list entries of the page.
        for (int i = startIndex * 4; i < startIndex * 4 + 4; i++)
        {
            if (mode == 0)
            {
                SkillIconSprite icon = skillIconList[count];
                int num = charaData.SKILL_LIST[i];
                icon.changeSkillData(userData.getSkillDataById(num));
                icon.drawInitValue();
            }
            else
            {
                ItemIconSprite icon = itemIconList[count];
                int num = charaData.ITEM_LIST[i];
                icon.changeItemData(userData.getItemDataById(num));
                icon.drawInitValue();
            }
            count++;
        }
    }

    // スキルビューを更新
    private void updateSkillViewBtn()
    {
        // The list view returns the tapped index or -1; any tap updates the info panel and moves
        // on to confirmation with a back/decide menu.
        int index = skillView.updateSkillIconBtn();
        if (index != -1)
        {
            SkillData data = skillView.getSelectSkillData();

            skillInfo.changeSkillData(data);
            skillInfo.setVisible(true);

            selectMessage.delete();
            selectMessage.setVisible(true);

            selectMessage.init(new string[] { "戻る", "決定" });
            selectMessage.updateAllForced();

            // Entering VIEW_2 here means the same frame's updateSelectBtnSkill already reads the
            // menu as back/decide.
            phase = Phase.SELECT_SKILL_VIEW_2;

            helpWindow.setText(HELP_SKILL_VIEW_SELECT_2);
        }
    }

    // アイテムビューを更新
    private void updateItemViewBtn()
    {
        // Item counterpart of updateSkillViewBtn, moving to VIEW_2 after any tap in the item list.
        int index = itemView.updateItemIconBtn();
        if (index != -1)
        {
            ItemData data = itemView.getSelectItemData();

            itemInfo.changeItemData(data);
            itemInfo.setVisible(true);

            selectMessage.delete();
            selectMessage.setVisible(true);

            selectMessage.init(new string[] { "戻る", "決定" });
            selectMessage.updateAllForced();

            phase = Phase.SELECT_SKILL_VIEW_2;

            helpWindow.setText(HELP_SKILL_VIEW_SELECT_2);
        }
    }

    // index表示ラベルを更新
    private void updateIndexLabel()
    {
        // Label text for pages 0–3; any other selectIndex leaves it empty.
        string text = string.Empty;
        if (selectIndex == 0)
        {
            text = "【装備中】" + "スキル１";
        }
        if (selectIndex == 1)
        {
            text = "【装備中】" + "スキル２";
        }
        if (selectIndex == 2)
        {
            text = "【装備中】" + "スキル３";
        }
        if (selectIndex == 3)
        {
            text = "【装備中】" + " ｱﾋﾞﾘﾃｨ";
        }
        indexLabel.setText(text);
    }

    /// <summary>
    /// 破棄
    /// </summary>
    public void delete()
    {
        // Clears the skill icon, arrow sprite and button lists, then detaches all children through
        // the base class.
        skillIconList.Clear();
        changeBtns.Clear();
        changeSprites.Clear();

        removeChildAll();
    }

    // セーブ
    private void save()
    {
        // Both lists are turned into colon-joined strings, then the whole charaData goes back to
        // the executor and is saved; every edit path calls this right after changing a list.
        charaData.SKILL_LIST_STRING = StringUtil.toListString(charaData.SKILL_LIST, ":");
        charaData.ITEM_LIST_STRING = StringUtil.toListString(charaData.ITEM_LIST, ":");
        eventExecute.setCharaData(charaData);
        eventExecute.save();
    }
}
