/*
 * Shows a character's skills as a horizontally scrolling strip of skill cards inside a framed
 * window, reusing at most six card sprites instead of one per skill. init builds the frame, the
 * scroll area, the pointer hand and the first cards, and sizes the scroll range for the full skill
 * count. updateSkillIconBtn, polled each frame, reports a tapped card; otherwise it calls
 * updateScroll, which moves the six cards and rebinds them to the skills under the current scroll
 * offset. sort reorders the character's skill id list in place, saves it as a string and forces a
 * rebind. Icon-order sorting starts at sortFirstIconNum, which addSortFirstIconNum steps through
 * the icons the character owns.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// スキルリストの表示＆スクロール
/// </summary>
public class SkillIconListView : BaseSprite
{
    #region CONST

    // 表示するスキルアイコンの最大数
    private const int   SPRITE_DRAW_MAX = 6;

    #endregion

    #region VARIABLE

    // 選択index
    protected int selectIndex = 0;

    // データ所持ユーザー
    public UserData userData;
	/// <summary>
	/// Owner of GET_SKILL_LIST, the skill id list that is shown, sorted and saved back.
	/// </summary>
	public CharaData charaData;

	/// <summary>
	/// Holds at most SPRITE_DRAW_MAX cards; while scrolled, card i shows the skill at
	/// nowScrollIndex + i.
	/// </summary>
	public List<SkillIconSprite> skillIconList = new List<SkillIconSprite>();

    // スクロール領域
    public GameScrollArea scrollArea;

    // 背景ウィンドウ
    public GameWindow back;

    // タイトルラベル
    public MessageWindow titleLabel;

    // 選択の手
    public GameSprite haneSprite;

    // 選択したスキルデータ
    public SkillData selectSkillData;

    // ソート種類
    public int sortIndex = 0;

    // ソート時に最初に表示するアイコン番号
    protected int sortFirstIconNum = 0;

    // 今現在のスクロールindex
    private int nowScrollIndex = 0;

    // 前回のスクロールインデックス
    private int oldScrollIndex = 0;

    #endregion

    #region FUNCTION
    //========================================

    /// <summary>
    /// 生成関数
    /// </summary>
    public static SkillIconListView create(UserData ud, CharaData cd)
	{
		GameObject gameObject = new GameObject("SkillIconList");
		SkillIconListView script = gameObject.AddComponent<SkillIconListView>();

		script.setObjectType(script.GetType());
        script.userData = ud;
        script.charaData = cd;
        // Icon-order sorting begins at icon 0 until setSortFirstIconNum or addSortFirstIconNum
        // changes this.
        script.sortFirstIconNum = 0;
		return script;
	}

    /// <summary>
    /// 初期化
    /// </summary>
    void Start () {

        // 基底スプライトスタート処理
        baseStart();
	}
	
    /// <summary>
    /// アップデート
    /// </summary>
	void Update () {

        // 基底スプライトアップデート処理
        baseUpdate();
	}

    //========================================
    // 初期化

    /// <summary>
    /// 初期化
    /// </summary>
    public void init()
    {
        // 一回削除
        delete();

        // 選んだスキルIDを初期化
        selectSkillData = null;

        // ソート種類を初期化
        sortIndex = 0;

        // スクロールを初期化
        nowScrollIndex = 0;
        // Both indices start at 0, so updateScroll rebinds nothing until the strip moves by a
        // whole card width.
        oldScrollIndex = 0;

        Camera camera = GameObject.Find ("Main Camera").GetComponent<Camera>();

        // 背景の生成
        back = GameWindow.create( new Vector2(648 , 328), "system/window_set");
        back.setPosition(-4, 0, 0);
        addChild(back);

        // タイトルラベルの生成
        titleLabel = MessageWindow.create(new Vector2(152 , 56), "system/window_set");
        titleLabel.setText("【一覧】");
        titleLabel.getLabel().setAnchor(TextAnchor.UpperLeft);
        titleLabel.getLabel().setColor(ComColor.TEXT_DEFULT);
        titleLabel.getLabel().setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
        // Placed as a child of the frame, near its top-left corner and in front of it.
        titleLabel.setPosition(24, 28, -50);
        back.addChild(titleLabel);

        // indexを初期化
        selectIndex = -1;

        // バトルスキルスプライトの表示座標の値
        float x = 20;
        float y = 500;

        // スクロール領域の生成
        scrollArea = GameScrollArea.create(camera , new Vector2( 0 , 0 ));
        scrollArea.setColor(0, 0, 0, 0);
        scrollArea.setPosition(0, 0, -10);
		scrollArea.setFlickFlag(true);
        addChild(scrollArea);

        // 手の生成
        haneSprite = GameSprite.create("system/select_te");
        // Placed in the scroll area alongside the cards, so it shares their coordinates and
        // scrolls with them.
        haneSprite.name = "select_te";
        haneSprite.addAnime("wait").setAnimeParam (true, 12, "0,1,2,1" , new char[]{ ','}); 
        haneSprite.useAnime("wait");
        haneSprite.setPosition(0, 0, -50);
        haneSprite.setScale(2, 2);
        // Stays hidden until a card is tapped or setSelectIndex is given an index of 0 or more.
        haneSprite.setVisible(false);
        scrollArea.addChild(haneSprite);

        // スキルスプライトの表示座標の値
        x = 10;
        y = -80f;

        // スキルスプライトリストの初期化
        skillIconList.Clear();

        // x grows by 150 for every skill, including those past the sixth that get no card. After
        // the loop, x = 10 + 150*count, which is the strip length.
        for (int i = 0; i < charaData.GET_SKILL_LIST.Count; i++)
        {
            // 6個まで表示
            if (i < SPRITE_DRAW_MAX)
            {
                int now_skill_id = charaData.GET_SKILL_LIST[i];
                SkillIconSprite iconSprite = SkillIconSprite.create(userData.getSkillDataById(now_skill_id));
                iconSprite.setPosition(x, y, -10);
                iconSprite.name = "SkillIcon_" + i;
                iconSprite.setButtonActionType(GameButton.ACTION_TYPE.UP);
                iconSprite.drawInitValue();
                scrollArea.addChild(iconSprite);
                skillIconList.Add(iconSprite);
            }
            x += 150.0f;
        }

        // スクロールできる領域を決定していく
        float size_x =  x;
        // The scroll range is the strip length beyond the 640-wide view. Eight skills give 1210,
        // so the minimum scroll is -570; four or fewer skills give 0 and no scrolling.
        float temp_x = size_x - 640;
        temp_x = temp_x < 0 ? 0 : temp_x;
        scrollArea.setSize(size_x , back.getSize().y);
        scrollArea.setMinScroll(new Vector2(-temp_x, 0));
    }

    /// <summary>
    /// スキルスクロール値を更新
    /// </summary>
    public void updateScroll()
    {
        // 今現在のスクロール値から何番目の値にいるのか計算
        float scroll_x = Mathf.Abs(scrollArea.getScroll().x);
        // The offset is cast before dividing, so this counts whole cards scrolled past: an offset
        // of -470 gives 470/150 = 3. The absolute value is used because the scroll range runs
        // negative.
        this.nowScrollIndex = (int)scroll_x / 150;

        // 前のスクロール値の時とアイコンの位置が変わっていたら、更新
        if (oldScrollIndex != nowScrollIndex)
        {
            // 値を更新
            float temp_x = 10 + (150 * nowScrollIndex);
            // Moves the six cards so they occupy slots nowScrollIndex onward; with index 3, the
            // first card moves to 10+450 = 460. Each card is rebound to skill i+index. Cards past
            // the end of the list, and ids with no skill data, are deactivated.
            for (int i = 0; i < skillIconList.Count; i++)
            {
                skillIconList[i].setPosition(temp_x, skillIconList[i].getPositionVector3().y, skillIconList[i].getPositionVector3().z);
                temp_x += 150.0f;

                if (i + nowScrollIndex >= charaData.GET_SKILL_LIST.Count)
                {
                    skillIconList[i].setActive(false);
                }
                else
                {
                    SkillData skillData = userData.getSkillDataById(charaData.GET_SKILL_LIST[i + nowScrollIndex]);
                    skillIconList[i].changeSkillData(skillData);
                    skillIconList[i].drawInitValue();
                    if(skillData == null) {
                        skillIconList[i].setActive(false);
                    } else {
                        skillIconList[i].setActive(true);
                    }
                }
            }
            updateAllForced();
        }

        // Saved so the next call rebinds only when the card index has changed.
        oldScrollIndex = nowScrollIndex;
    }

    /// <summary>
    /// ボタン更新処理
    /// </summary>
    public int updateSkillIconBtn()
    {
        for(int i = 0; i < skillIconList.Count; i++)
        {
            SkillIconSprite sprite = skillIconList[i];
            // Checks cards in order, and the first one whose button fired wins. selectIndex
            // becomes the card slot (0 to 5), not the position in the skill list; selectSkillData
            // keeps the actual skill.
            if(sprite.btn.isButtonAction()) {
                // SE再生
                SoundUtil.playSE ("enter");

                // 選択されたのでインデックスを更新
                selectIndex = i;
                // 選んだスキルデータを設定
                selectSkillData = sprite.skillData;
                // 手をスプライトに重ねていく
                haneSprite.setPosition(sprite.getPosition().x - 8, sprite.getPosition().y - 18, haneSprite.getPositionZ());
                // The hand goes 8 left of and 18 below the card's position, in the scroll area's
                // coordinates.
                haneSprite.setVisible(true);
                return i;
            }
        }

        // Scrolling is refreshed only on frames with no tap, since a tap returns early.
        updateScroll();

        return -1;
    }

    /// <summary>
    /// 選択されているスキルデータを取得
    /// </summary>
	public SkillData getSelectSkillData()
    {
        return selectSkillData;
    }

    /// <summary>
    /// 選択されているスキルのインデックスを取得
    /// </summary>
    public int getSelectIndex()
    {
        return selectIndex;
    }

    /// <summary>
    /// 選択スキルのインデックスを予め設定する
    /// </summary>
    public void setSelectIndex(int index)
    {
        selectIndex = index;
        // A non-negative index is a card slot and must be below the card count; -1 or lower hides
        // the hand.
        if (index > -1)
        {
            SkillIconSprite sprite = skillIconList[index];
            haneSprite.setPosition(sprite.getPosition().x - 8, sprite.getPosition().y - 18, haneSprite.getPositionZ());
            haneSprite.setVisible(true);
        }
        else
        {
            haneSprite.setVisible(false);
        }
    }

    /// <summary>
    /// ソート処理
    /// </summary>
    public void sort(int sort)
    {
        sortIndex = sort;

        // ソート
        for (int i = 0; i < charaData.GET_SKILL_LIST.Count - 1; i++)
        {
            // Bubble sort: each inner pass runs from the end toward i and swaps neighbours when
            // the earlier one has the greater key, so the smallest key reaches position i.
            // Swapping only on strictly greater keeps skills with equal keys in their current
            // order.
            for (int z = charaData.GET_SKILL_LIST.Count - 1; z > i; z--)
            {
                int id1 = charaData.GET_SKILL_LIST[z - 1];
                int id2 = charaData.GET_SKILL_LIST[z];
                SkillData sd1 = userData.getSkillDataById(id1);
                SkillData sd2 = userData.getSkillDataById(id2);
                bool changeFlag = false;

                // SP低い順
                if (sortIndex == 0) {
                    // Mode 0 orders by SP cost, lowest first.
                    if (sd1.SP > sd2.SP) {
                        changeFlag = true;
                    }
                }
                // アイコン番号順
                if (sortIndex == 1) {
                    // Icons at or above sortFirstIconNum are keyed by their distance from it;
                    // lower icons get 1000+icon, so they come last. With a start of 5, icons 3, 5
                    // and 7 get keys 1003, 0 and 2 and end up ordered 5, 7, 3. Equal keys fall
                    // back to ascending skill ID.
                    int tempSort1 = sortFirstIconNum <= sd1.Icon ? sd1.Icon - sortFirstIconNum : 1000 + sd1.Icon;
                    int tempSort2 = sortFirstIconNum <= sd2.Icon ? sd2.Icon - sortFirstIconNum : 1000 + sd2.Icon;
                    if (tempSort1 > tempSort2) {
                        changeFlag = true;
                    } else if(tempSort1 == tempSort2) {
                        if (sd1.ID > sd2.ID) {
                            changeFlag = true;
                        }
                    }
                }

                if(changeFlag) {
                    // The swap changes the character's own list, so the new order stays after this
                    // view is gone.
                    charaData.GET_SKILL_LIST[z - 1] = id2;
                    charaData.GET_SKILL_LIST[z] = id1;
                }
            }
        }
        // Saves the new order as a string of ids joined by ":".
        charaData.GET_SKILL_LIST_STRING = StringUtil.toListString(charaData.GET_SKILL_LIST, ":");

        // スキルスクロールを初期化
        this.nowScrollIndex = 0;
        // -1 can never equal a computed index, so updateScroll always rebinds the cards to the new
        // order, even when the scroll position has not changed.
        oldScrollIndex = -1;
        updateScroll();

        updateAllForced();
    }

    /// <summary>
    /// アイコンソートを１番目になるIDを設定
    /// </summary>
    public void setSortFirstIconNum(int num)
    {
        sortFirstIconNum = num;
    }

    /// <summary>
    /// アイコンソートを１番目になるIDを取得
    /// </summary>
    public int getSortFirstIconNum()
    {
        return sortFirstIconNum;
    }

    /// <summary>
    /// アイコンソート１番目のIDを次のアイコンに更新
    /// </summary>
    public void addSortFirstIconNum()
    {
        // Moves the sort start to the next icon the character owns, wrapping around.
        sortFirstIconNum = getNextIconNumber(sortFirstIconNum);
    }

    /// <summary>
    /// 次のアイコン番号を取得
    /// </summary>
    private int getNextIconNumber(int nowIcon) {
        // 所持スキルの最大値を取得
        int max = 0;
        // Collects the distinct non-negative icons of the character's skills, skipping negative
        // ids, and tracks the largest icon number.
        HashSet<int> iSet = new HashSet<int>();
        foreach(int skillId in charaData.GET_SKILL_LIST) {
            if(skillId < 0) {
                continue;
            }
            SkillData sd = userData.getSkillDataById(skillId);
            if(max < sd.Icon) {
                max = sd.Icon;
            }
            if(sd.Icon >= 0) {
                iSet.Add(sd.Icon);
            }
        }

        // With no icons owned, the sort start falls back to 0.
        if(iSet.Count < 1) {
            return 0;
        }

        // 現在のアイコン＋1の番号のアイコンを検索、なければ+2…で検索
        int check = nowIcon + 1;
        // Searches upward from nowIcon+1 and wraps to 0 after max, so it returns the next owned
        // icon in cycle order. With icons {2,5,9}, starting from 5 gives 9 and starting from 9
        // gives 2. Because the set is not empty and check keeps cycling through 0 to max, the loop
        // always returns.
        while(true) {
            foreach(int change in iSet) {
                if(change == check) {
                    return check;
                }
            }
            check++;
            if(max < check) {
                check = 0;
            }
        }
    }

    /// <summary>
    /// ビューを削除
    /// </summary>
    public void delete()
    {
        // Removes the frame, scroll area, hand and cards; init builds them again.
        skillIconList.Clear();
        removeChildAll();
    }
    #endregion
}
