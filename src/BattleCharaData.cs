/*
 * Holds one combatant's battle state and turns frame ticks into stats. updateSP turns elapsed
 * frames into SP points. updateStatus rebuilds charaData from constCharaData plus bonuses from
 * held items and timed status slots, and updateCorrection then builds corData from SP plus the
 * item bonuses gathered in addCorData. execAfterActionItem reacts to an action by storing
 * per-skill corrections in skillCorDataMap, which getSkillCorDataById reads back. Item activation
 * is recorded in useAbilityMap for later frames and the other side. create leaves charaData,
 * constCharaData, analysis and battleAI unset, so they must be assigned before the update methods
 * run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instances are built through create, which links the BattleManager, fills statusList and
/// allocates sta_cd; the bare constructor leaves b_mger and sta_cd null.
/// </summary>
public class BattleCharaData
{
    // ユーザー識別ID
    public int user;
    // 攻撃対象
    public int target = 1;

    // キャラのステータスデータ
    public CharaData charaData;
    // キャラのステータスデータを弄る前のデータ
    public CharaData constCharaData;

    // バトルで補正がかかったステータスデータ。
    private CharaData sta_cd;

    // 補正データ
    public BattleCorrectionData corData = new BattleCorrectionData();
    // 専用スキル用補正データ
    private BattleCorrectionData spCorData = new BattleCorrectionData();
    // 効果用加算値データ
    private BattleCorrectionData addCorData = new BattleCorrectionData();
    // 個別のスキル用補正データ
    private Dictionary<int, BattleCorrectionData> skillCorDataMap = new Dictionary<int, BattleCorrectionData>();

    // ステータス効果情報
    public List<int> statusList = new List<int>();

    // このキャラが次に出す行動
    public bool isAction;
    // 行動解析データ
    public BattleAnalysis analysis;
    // AIデータ
    public BattleAI battleAI;

    // このデータを扱うバトルマネージャ
    private BattleManager b_mger;

    // 性別コントローラー用
    private int sexId;

    // 現在、スキル/アビリティで使われているか
    private Dictionary<int, int> useAbilityMap = new Dictionary<int, int>();
    public int saveBattleMaxHP;
    /// <summary>
    /// Set only by execInitItem. While true, isItemByID and updateItemStatusEffect ignore every
    /// item except ITEM_NORMALIZE.
    /// </summary>
    private Boolean isNormalize;


    public BattleCharaData()
    {
    }

    /**
     * データ生成
     */
    public static BattleCharaData create(int user, BattleManager mger)
    {
        BattleCharaData ins = new BattleCharaData();

        ins.user = user;
        // With two sides, user 0 targets 1 and any other user targets 0.
        ins.target = user == 0 ? 1 : 0;
        ins.b_mger = mger;

        // Fills statusList with 30 zero slots so every STATUS_ index up to 0x19 can be read and
        // written without a range error.
        ins.initStatus();

        // sta_cd is a scratch CharaData that updateStatus reuses every frame instead of allocating
        // a new one.
        ins.sta_cd = CharaData.create();

        return ins;
    }

    /**
     * SPゲージの更新
     */
    public void updateSP(float speed, int framCount)
    {
        // Guarding drains 20 per frame, scaled by speed. Stun leaves the counter as it is.
        // Otherwise the counter fills faster as SP_KAIHUKU grows.
        if (isDefenseStatus())
        {
            // ガード中の場合SPが減る
            charaData.SP_COUNT -= (int)(20 * framCount * speed);

        }
        else if (isStunStatus())
        {
            // スタン中の場合SPがたまらない
            charaData.SP_COUNT = charaData.SP_COUNT;
        }
        else
        {
            // At speed 1 the gain per frame is 130 + 20·1.02^SP_KAIHUKU. SP_KAIHUKU 0 gives 150,
            // so about 27 frames fill the 4000 counter; SP_KAIHUKU 50 gives about 183. The product
            // is truncated to int after multiplying by framCount and speed.
            charaData.SP_COUNT += (int)((130 + 20 * Mathf.Pow(1.02f, charaData.SP_KAIHUKU)) * framCount * speed);
        }

        // Reaching 4000 grants one SP point and restarts the counter at 0, discarding any excess.
        // At most one point is gained per call, however many frames passed.
        if (charaData.SP_COUNT >= 4000)
        {
            charaData.SP += 1;
            // Clamps SP to the range 0..MAX_SP after the change.
            charaData.SP = charaData.SP <= charaData.MAX_SP ? charaData.SP : charaData.MAX_SP;
            charaData.SP = charaData.SP >= 0 ? charaData.SP : 0;

            charaData.SP_COUNT = 0;

        }
        else if (charaData.SP_COUNT < 0)
        {
            // In this method only the guard branch lowers the counter. Falling below 0 costs one
            // SP point and refills the counter to 4000, so guarding drains whole points one at a
            // time.
            charaData.SP -= 1;
            charaData.SP = charaData.SP <= charaData.MAX_SP ? charaData.SP : charaData.MAX_SP;
            charaData.SP = charaData.SP >= 0 ? charaData.SP : 0;

            charaData.SP_COUNT = 4000;
        }

    }

    /**
     * 補正値の更新
     */
    public void updateCorrection()
    {
        // This call assigns every corData field from the current SP, so addCorData has to be added
        // after it. addCorData holds what the latest updateStatus collected, so running
        // updateStatus first keeps item bonuses current.
        corData.updateCorrection(charaData.SP);
        corData.addOtherCorrection(addCorData);
    }

    /**
     * Statusの初期化
     */
    private void initStatus()
    {
        // Clearing first keeps a repeated call from appending past 30 slots.
        statusList.Clear();
        for (int i = 0; i < 30; i++)
        {
            statusList.Add(0);
        }
    }

    /**
     * Status効果の更新
     */
    public void updateStatus(float speed, int framCount)
    {
        // アイテムの効果
        sta_cd.ATK = 0;
        // These six fields are the only ones updateCharaData reads back. Zeroing them keeps the
        // previous frame's bonuses out of the scratch data.
        sta_cd.DEF = 0;
        sta_cd.HIT = 0;
        sta_cd.KAIHI = 0;
        sta_cd.SP_KAIHUKU = 0;
        sta_cd.CRITICAL = 0;

        // The item checks below rebuild addCorData from nothing each frame; updateCorrection later
        // adds it into corData.
        addCorData.reset();
        for (int i = 0; i < charaData.ITEM_LIST.Count; i++)
        {
            var item_id = charaData.ITEM_LIST[i];
            // Slots holding -1 or less are empty and are skipped.
            if (item_id <= -1)
            {
                continue;
            }

            updateItemStatusEffect(sta_cd, item_id);
        }

        // ステータスの効果
        for (var i = 0; i < statusList.Count; i++)
        {
            // A value below 1 marks an inactive status. The countdown runs before the effect is
            // applied, so a status still applies on the frame its count reaches 0 or below.
            if (statusList[i] < 1)
            {
                continue;
            }

            // Counts are in frames: each call removes framCount frames, multiplied by speed after
            // speed is cast to int. The count may go negative, which later reads as inactive.
            statusList[i] -= 1 * framCount * (int)(speed);
            updateStatusEffect(sta_cd, i);
        }

        // 補正値の更新
        updateCharaData(sta_cd);
    }

    /**
     * Statusの効果
     */
    private void updateStatusEffect(CharaData add_cd, int type)
    {
        // Percentage effects scale the unmodified constCharaData; for example, ATK_UP on a base
        // ATK of 200 adds 60. Flat effects add fixed points. STATUS_DEF and any type not listed
        // change no stat here; guard break and skill lock act through isGuardBreakStatus and
        // isSkillLockStatus instead.
        switch (type)
        {
            case BattleConst.STATUS_DEF:
                break;
            case BattleConst.STATUS_STUN:
                add_cd.KAIHI -= 30;
                break;
            case BattleConst.STATUS_ATK_DOWN:
                add_cd.ATK -= (int)(constCharaData.ATK * 0.3f);
                break;
            case BattleConst.STATUS_DEF_DOWN:
                add_cd.DEF -= (int)(constCharaData.DEF * 0.3f);
                break;
            case BattleConst.STATUS_HIT_DOWN:
                add_cd.HIT -= 25;
                break;
            case BattleConst.STATUS_KAIHI_DOWN:
                add_cd.KAIHI -= 25;
                break;
            case BattleConst.STATUS_SP_KAIHUKU_DOWN:
                add_cd.SP_KAIHUKU -= 30;
                break;
            case BattleConst.STATUS_CRITICAL_DOWN:
                add_cd.CRITICAL -= 20;
                break;

            case BattleConst.STATUS_ATK_UP:
                add_cd.ATK += (int)(constCharaData.ATK * 0.3f);
                break;
            case BattleConst.STATUS_DEF_UP:
                add_cd.DEF += (int)(constCharaData.DEF * 0.3f);
                break;
            case BattleConst.STATUS_HIT_UP:
                add_cd.HIT += 25;
                break;
            case BattleConst.STATUS_KAIHI_UP:
                add_cd.KAIHI += 25;
                break;
            case BattleConst.STATUS_SP_KAIHUKU_UP:
                add_cd.SP_KAIHUKU += 30;
                break;
            case BattleConst.STATUS_CRITICAL_UP:
                add_cd.CRITICAL += 20;
                break;
        }
    }

    /// <summary>
    /// Rebuilds these stats from constCharaData plus the summed modifiers, so repeated frames never
    /// compound earlier bonuses. Fields outside these six, such as HP and SP, are left as they are.
    /// </summary>
    private void updateCharaData(CharaData add_cd)
    {
        charaData.ATK = constCharaData.ATK + add_cd.ATK;
        charaData.DEF = constCharaData.DEF + add_cd.DEF;
        charaData.HIT = constCharaData.HIT + add_cd.HIT;
        charaData.KAIHI = constCharaData.KAIHI + add_cd.KAIHI;
        charaData.SP_KAIHUKU = constCharaData.SP_KAIHUKU + add_cd.SP_KAIHUKU;
        charaData.CRITICAL = constCharaData.CRITICAL + add_cd.CRITICAL;
    }

    /**
     * ステータス効果を追加
     **/
    public void addStatusEffect(int type)
    {
        // Durations are added to any count that remains, so reapplying a status extends it.
        // UnityEngine.Random.Range with int arguments excludes the upper bound; stun, for example,
        // adds 240 to 299 frames. Types outside this switch, including STATUS_DEF, leave
        // statusList unchanged.
        switch (type)
        {
            case BattleConst.STATUS_STUN:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(240, 300);
                break;
            case BattleConst.STATUS_GUARD_BREAK:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(240, 300);
                break;
            case BattleConst.STATUS_SKILL_LOCK:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(300, 360);
                break;
            case BattleConst.STATUS_ATK_DOWN:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(720, 1080);
                break;
            case BattleConst.STATUS_DEF_DOWN:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(720, 1080);
                break;
            case BattleConst.STATUS_HIT_DOWN:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(720, 1080);
                break;
            case BattleConst.STATUS_KAIHI_DOWN:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(720, 1080);
                break;
            case BattleConst.STATUS_SP_KAIHUKU_DOWN:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(720, 1080);
                break;
            case BattleConst.STATUS_CRITICAL_DOWN:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(720, 1080);
                break;

            case BattleConst.STATUS_ATK_UP:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(720, 1080);
                break;
            case BattleConst.STATUS_DEF_UP:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(720, 1080);
                break;
            case BattleConst.STATUS_HIT_UP:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(720, 1080);
                break;
            case BattleConst.STATUS_KAIHI_UP:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(720, 1080);
                break;
            case BattleConst.STATUS_SP_KAIHUKU_UP:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(720, 1080);
                break;
            case BattleConst.STATUS_CRITICAL_UP:
                statusList[type] = statusList[type] + UnityEngine.Random.Range(720, 1080);
                break;
        }
    }

    // アビリティの補正(CharaData)
    private void updateItemStatusEffect(CharaData add_cd, int id)
    {
        float time = b_mger.getBattleTime();
        // 99秒に変換
        time = (int)(time * 99f / (b_mger.getBattleMaxTime() / 60f));

        // isTest marks that the item fired this frame. isUseItemLog marks that the outcome should
        // be written to useAbilityMap.
        var isTest = false;
        var isUseItemLog = true;
        
        // Under normalize only ITEM_NORMALIZE counts as fired. Every other id reaches the
        // recording step with isTest false and is stored as 0.
        if (isNormalize)
        {
            // 【無】：ノーマライズのみ起動
            if (id == BattleConst.ITEM_NORMALIZE)
            {
                isTest = true;
            }
        }
        else
        {
            // Once HP is below 1 no item fires, but the id is still recorded as 0.
            if (charaData.HP >= 1)
            {
                // 自壊
                #region 自壊
                if (id == BattleConst.ITEM_KILL_SENSEI)
                {
                    // Fires only within the first 300 units (5 seconds), and only while this
                    // item's use flag is already above 0.
                    if (time <= 300 && getUseItemByID(BattleConst.ITEM_KILL_SENSEI) > 0)
                    {
                        add_cd.KAIHI += 9999;
                        isTest = true;
                    }
                }
                #endregion
                #region 先手必勝！
                // 【先手必勝！】 戦闘開始時から5秒間の間
                // 威力+15％、命中+20%、クリ+10%
                else if (id == BattleConst.ITEM_SENTE_HISSYOU)
                {
                    // Uses the same 300-unit window. Its bonuses go to addCorData rather than the
                    // stat scratch, so they reach corData instead of charaData.
                    if (time <= 300)
                    {
                        addCorData.IRYOKU += 15;
                        addCorData.HIT += 20;
                        addCorData.CRITICAL += 10;
                        isTest = true;
                    }
                }
                #endregion
                #region 実力式
                // 【対等】戦闘開始から33秒間の間 全ステータス上昇
                else if (id == 1003)
                {
                    if (time <= 1980)
                    { // 33[秒]
                        add_cd.ATK += 15;
                        add_cd.DEF += 15;
                        add_cd.HIT += 10;
                        add_cd.KAIHI += 10;
                        add_cd.SP_KAIHUKU += 15;
                        add_cd.CRITICAL += 10;
                        isTest = true;
                    }
                }
                else if (id == 1004)
                {
                    // This window starts after 1980 and ends at 3960 (33 to 66 seconds), so 1003
                    // and 1004 never fire on the same frame.
                    if (time > 1980 && time <= 3960)
                    { // 33[秒] - 66[秒]
                        add_cd.ATK += 15;
                        add_cd.DEF += 15;
                        add_cd.HIT += 10;
                        add_cd.KAIHI += 10;
                        add_cd.SP_KAIHUKU += 15;
                        add_cd.CRITICAL += 10;
                        isTest = true;
                    }
                }
                #endregion
                #region 培養式
                // 【成長】戦闘開始からの経過時間によって 全ステータス最大15%
                // 最大15%
                else if (id == 1005)
                {
                    // rate grows from 0 to 1 over the battle: whole seconds on the 99-second
                    // scale, divided by 99. At time 2970 the whole seconds are 49, so rate is
                    // about 0.49, giving ATK +4 and SP_KAIHUKU +7. The item counts as fired every
                    // frame, even while the bonuses truncate to 0.
                    float rate = (int)(time / 60);
                    rate /= 99;

                    add_cd.ATK += (int)(10 * rate);
                    add_cd.DEF += (int)(10 * rate);
                    add_cd.HIT += (int)(10 * rate);
                    add_cd.KAIHI += (int)(10 * rate);
                    add_cd.SP_KAIHUKU += (int)(15 * rate);
                    add_cd.CRITICAL += (int)(10 * rate);
                    isTest = true;
                }
                #endregion
                #region 水平と直感
                // 【水】戦闘開始からのミス数によって
                else if (id == 1006)
                {
                    // rate steps with the miss count from analysis.getMissSP. Any count above 0
                    // counts as fired, even under 10, where the rate is 0. For example, 170 misses
                    // falls in the under-200 band: rate 0.28, IRYOKU +28.
                    var missCount = analysis.getMissSP();
                    if (missCount > 0)
                    {
                        float rate = 0;

                        if (missCount < 10)
                        {
                            rate = 0;

                        }
                        else if (missCount < 20)
                        {
                            rate = 0.04f;

                        }
                        else if (missCount < 40)
                        {
                            rate = 0.08f;

                        }
                        else if (missCount < 80)
                        {
                            rate = 0.12f;

                        }
                        else if (missCount < 120)
                        {
                            rate = 0.16f;

                        }
                        else if (missCount < 160)
                        {
                            rate = 0.21f;

                        }
                        else if (missCount < 200)
                        {
                            rate = 0.28f;

                        }
                        else
                        {
                            rate = 0.3f;
                        }
                        addCorData.IRYOKU += (int)(100 * rate);
                        isTest = true;
                    }
                }
                else if (id == 1027)
                {
                    // Uses the same miss-count bands as 1006 with smaller low-end rates, added to
                    // CRITICAL. For example, 170 misses still gives 0.28, so CRITICAL +28.
                    var missCount = analysis.getMissSP();
                    if (missCount > 0)
                    {
                        float rate = 0;

                        if (missCount < 10)
                        {
                            rate = 0;

                        }
                        else if (missCount < 20)
                        {
                            rate = 0.01f;

                        }
                        else if (missCount < 40)
                        {
                            rate = 0.04f;

                        }
                        else if (missCount < 80)
                        {
                            rate = 0.08f;

                        }
                        else if (missCount < 120)
                        {
                            rate = 0.14f;

                        }
                        else if (missCount < 160)
                        {
                            rate = 0.21f;

                        }
                        else if (missCount < 200)
                        {
                            rate = 0.28f;

                        }
                        else
                        {
                            rate = 0.3f;
                        }
                        addCorData.CRITICAL += (int)(100 * rate);
                        isTest = true;
                    }
                }
                else if (id == 1028)
                {
                    // Uses the same bands and rates as 1027, but adds the result to HIT.
                    var missCount = analysis.getMissSP();
                    if (missCount > 0)
                    {
                        float rate = 0;

                        if (missCount < 10)
                        {
                            rate = 0;

                        }
                        else if (missCount < 20)
                        {
                            rate = 0.01f;

                        }
                        else if (missCount < 40)
                        {
                            rate = 0.04f;

                        }
                        else if (missCount < 80)
                        {
                            rate = 0.08f;

                        }
                        else if (missCount < 120)
                        {
                            rate = 0.14f;

                        }
                        else if (missCount < 160)
                        {
                            rate = 0.21f;

                        }
                        else if (missCount < 200)
                        {
                            rate = 0.28f;

                        }
                        else
                        {
                            rate = 0.3f;
                        }
                        addCorData.HIT += (int)(100 * rate);
                        isTest = true;
                    }
                }
                #endregion
                #region 居合い斬り
                // 【居】戦闘開始直後の直近１回の行動が【必中】になる
                else if (id == 1014)
                {
                    // Applied every frame while the item is held, with no condition, and always
                    // recorded as fired.
                    addCorData.CRITICAL -= 999999;
                    addCorData.CRITICAL_KAIHI += 999999;
                    isTest = true;
                }
                #endregion
                #region 死ぬ気
                // 【死】HP残量30%以下の場合「威力+30%」
                else if (id == 1017)
                {
                    // Compares HP as an integer percent. HP 309 of 1000 gives 30 and qualifies;
                    // 310 gives 31 and does not.
                    if ((charaData.HP * 100 / charaData.MAX_HP) <= 30)
                    {
                        addCorData.IRYOKU += 30;
                        isTest = true;
                    }
                }
                #endregion
                #region ガード感
                // 【守】HP残量30%以下の場合「防御+30%」
                else if (id == 1018)
                {
                    // Uses the same integer-percent test as 1017, but raises BOUGYO.
                    if ((charaData.HP * 100 / charaData.MAX_HP) <= 30)
                    {
                        addCorData.BOUGYO += 30;
                        isTest = true;
                    }
                }
                #endregion
                #region 逃籠い
                // 【逃】戦闘開始から66秒経過時点で敵のHP残量が「自分＞敵」の場合
                // 回避+15% 命中+15% 防御-30%
                else if (id == 1019)
                {
                    // After 3960 units (66 seconds), this compares both sides' integer HP
                    // percentages. 1019 needs a strictly higher percent, 1020 a lower or equal
                    // one, and ITEM_ROMAN a strictly lower one, so on equal percentages only 1020
                    // fires.
                    if (time > 3960)
                    {
                        // my comes from b_mger.bcdList[user] and targ from b_mger.bcdList[target],
                        // not from this instance's own fields.
                        var my = b_mger.bcdList[user].charaData;
                        var targ = b_mger.bcdList[target].charaData;
                        if ((my.HP * 100 / my.MAX_HP) > (targ.HP * 100 / targ.MAX_HP))
                        {
                            addCorData.KAIHI += 15;
                            addCorData.HIT += 15;
                            addCorData.BOUGYO -= 30;
                            isTest = true;
                        }
                    }
                }
                #endregion
                #region 形勢逆転
                // 【逆】戦闘開始から66秒経過時点で敵のHP残量が「自分≦敵」の場合
                // SP回復+50% 命中-20%
                else if (id == 1020)
                {
                    if (time > 3960)
                    {
                        var my = b_mger.bcdList[user].charaData;
                        var targ = b_mger.bcdList[target].charaData;
                        if ((my.HP * 100 / my.MAX_HP) <= (targ.HP * 100 / targ.MAX_HP))
                        {
                            add_cd.SP_KAIHUKU += 50;
                            addCorData.HIT -= 20;
                            isTest = true;
                        }
                    }
                }
                #endregion
                #region 一発勝負
                // 【死】戦闘開始から66秒経過時点で敵のHP残量が「自分＜敵」の場合
                // 威力+30% クリ+15% 命中+15% 攻撃+5% 防御捧呈
                // SP回復 30％ダウン
                else if (id == BattleConst.ITEM_ROMAN)
                {
                    if (time > 3960)
                    {
                        var my = b_mger.bcdList[user].charaData;
                        var targ = b_mger.bcdList[target].charaData;
                        if ((my.HP * 100 / my.MAX_HP) < (targ.HP * 100 / targ.MAX_HP))
                        {
                            add_cd.ATK += 5;
                            add_cd.DEF -= 999999;
                            addCorData.IRYOKU += 30;
                            addCorData.CRITICAL += 15;
                            addCorData.SP_DOWN_ATK += 30;
                            addCorData.HIT += 15;
                            isTest = true;
                        }
                    }
                }
                #endregion
                #region 猫の目
                // 【猫】戦闘開始から94秒経過後は
                // 回避が30%UP
                else if (id == 1022)
                {
                    // 5640 units is 94 seconds on the 99-second scale.
                    if (time >= 5640)
                    {
                        addCorData.KAIHI += 30;
                        isTest = true;
                    }
                }
                #endregion
                #region 男は度胸
                // 【男】戦闘開始から94秒経過後は
                // 威力50%、命中10％、クリ10% UP
                else if (id == BattleConst.ITEM_LAST_CHANCE)
                {
                    if (time >= 5640)
                    {
                        addCorData.IRYOKU += 50;
                        addCorData.HIT += 10;
                        addCorData.CRITICAL += 10;
                        isTest = true;
                    }
                }
                #endregion
                #region ロングゲーム
                // 【長】全ステータスダウン
                else if (id == 1024)
                {
                    // Applied every frame while held, with no condition. The percentage cuts use
                    // constCharaData, so a base ATK of 200 loses 30.
                    add_cd.ATK -= (int)(constCharaData.ATK * 0.15f);
                    add_cd.DEF -= (int)(constCharaData.DEF * 0.15f);
                    add_cd.HIT -= 10;
                    add_cd.KAIHI -= 10;
                    add_cd.SP_KAIHUKU -= 10;
                    add_cd.CRITICAL -= 10;
                    isTest = true;
                }
                // 戦闘開始後90秒以上経過していた場合
                //全ステータスアップ
                else if (id == BattleConst.ITEM_HONKI)
                {
                    // Starts at 5400 units (90 seconds). If 1024 is also held, a second set of
                    // bonuses is added; ATK then gains 30 in total while 1024 still removes 15% of
                    // base ATK.
                    if (time >= 5400)
                    {
                        add_cd.ATK += 15;
                        add_cd.DEF += 10;
                        add_cd.HIT += 10;
                        add_cd.KAIHI += 10;
                        add_cd.SP_KAIHUKU += 20;
                        add_cd.CRITICAL += 15;

                        // 【長】と合わせている場合
                        if (isItemByID(1024))
                        {
                            add_cd.ATK += 15;
                            add_cd.DEF += 10;
                            add_cd.HIT += 20;
                            add_cd.KAIHI += 20;
                            add_cd.SP_KAIHUKU += 20;
                            add_cd.CRITICAL += 30;
                        }
                        isTest = true;
                    }
                }
                #endregion
                #region 学習力
                // 【学】戦闘開始50秒以上経過したときに
                // 経過時間に応じて全ステータス上昇
                else if (id == BattleConst.ITEM_GROWTH)
                {
                    if (time > 3000)
                    {
                        float rate = (int)(time / 60);
                        // After 3000 units (50 seconds), rate is (whole seconds − 50)/50. At time
                        // 4800 that gives (80 − 50)/50 = 0.6, so ATK +30, SP_KAIHUKU +120 and
                        // CRITICAL +6. At 3001 the seconds floor to 50 and rate is 0.
                        rate = (rate - 50) / 50;
                        add_cd.ATK += (int)(50 * rate);
                        add_cd.DEF += (int)(50 * rate);
                        add_cd.HIT += (int)(50 * rate);
                        add_cd.KAIHI += (int)(50 * rate);
                        add_cd.SP_KAIHUKU += (int)(200 * rate);
                        add_cd.CRITICAL += (int)(10 * rate);
                        isTest = true;
                    }
                }
                #endregion
                #region 水謙
                else if (id == BattleConst.ITEM_SUIKEN)
                {
                    // Counts the entries in this side's own analysis log list (bcdList[user]). For
                    // example, 5 entries falls in the under-6 band and adds 15 to SP_KAIHUKU.
                    var targetCount = b_mger.bcdList[user].analysis.getLogList().Count;
                    if (targetCount > 0)
                    {
                        var rate = 0;

                        if (targetCount < 2)
                        {
                            rate = 5;

                        }
                        else if (targetCount < 4)
                        {
                            rate = 10;

                        }
                        else if (targetCount < 6)
                        {
                            rate = 15;

                        }
                        else if (targetCount < 8)
                        {
                            rate = 20;

                        }
                        else if (targetCount < 10)
                        {
                            rate = 25;

                        }
                        else if (targetCount < 12)
                        {
                            rate = 30;

                        }
                        else if (targetCount < 14)
                        {
                            rate = 40;

                        }
                        else
                        {
                            rate = 50;
                        }
                        add_cd.SP_KAIHUKU += rate;
                        isTest = true;
                    }else{
                        // 発動しない場合でも使用済みなら維持
                        if( getUseItemByID(id)>=1 ){
                            // With an empty log, an earlier activation is kept as 1 rather than
                            // reset to 0 below.
                            isTest = true;
                        }
                    }

                }
                #endregion
                #region 死力
                // 【死】HP残量10%以下の場合 全ステータス上昇
                else if (id == 1039)
                {
                    // Reads this side's entry, bcdList[user], and fires at 10 percent HP or less,
                    // measured as an integer percent.
                    var charaFoe = b_mger.bcdList[user].charaData;
                    if ((charaFoe.HP * 100 / charaFoe.MAX_HP) <= 10)
                    {
                        add_cd.ATK += 10;
                        add_cd.DEF += 5;
                        add_cd.HIT += 15;
                        add_cd.KAIHI += 10;
                        add_cd.SP_KAIHUKU += 20;
                        add_cd.CRITICAL += 15;
                        isTest = true;
                    }
                }
                #endregion
                else
                {
                    // Ids not handled here are not recorded. Flags set elsewhere, for example by
                    // execAfterActionItem, stay untouched.
                    isUseItemLog = false;
                }
            }
        }

        // The flag mirrors the latest frame: 1 when the item fired and 0 when it did not.
        // getUseItemByID therefore reflects current activity, not a one-time trigger.
        if (isUseItemLog)
        {
            // 発動したかどうかを記録
            if (isTest == true)
            {
                setUseItemByID(id, 1);
            }else{
                setUseItemByID(id, 0);
            }
        }

    }

    /**
     * スキル/アビリティ実行後のアイテム効果
     */
    public void execAfterActionItem(BattleActionData act)
    {
        // Returns when the acting side's id equals this character's target id. With two sides,
        // only actions carrying this side's own user id go on.
        if (act.user == this.target) return;

        SkillData sd = act.sd;
        BattleCharaData bcd_user = act.bcd_user;
        BattleCharaData bcd_target = act.bcd_target;

        // 攻撃側の補正値データ
        Boolean isUse = false;
        BattleCorrectionData attack_corDate = null;
        // Reuses the correction already stored for this skill id, or makes a new one. The reset
        // that follows zeroes a stored entry in place, even when no item fires for this action.
        if (!skillCorDataMap.TryGetValue(sd.ID, out attack_corDate))
        {
            attack_corDate = new BattleCorrectionData();
        }
        attack_corDate.reset();

        #region シルバー
        // 【覚】同じスキルを使用した回数に応じて
        // 「命中」「クリ」「威力」「SPダウン」上昇
        if (sd.TYPE != 1 && bcd_user.isItemByID(BattleConst.ITEM_POLISY))
        {

            // Counts come from the attacker's analysis for this skill id. TYPE 1 skills skip this
            // check and the next three; the ITEM_LEARNIG check has no TYPE filter. For example, 8
            // or more uses gives rate 0.32, so HIT and CRITICAL +25.
            int skill_count = bcd_user.analysis.getUseSkillCountById(sd.ID);
            if (skill_count > 0) {
                float rate = 0;

                if (skill_count < 2) {
                    rate = 0.02f;

                } else if (skill_count < 3) {
                    rate = 0.04f;

                } else if (skill_count < 4) {
                    rate = 0.07f;

                } else if (skill_count < 5) {
                    rate = 0.11f;

                } else if (skill_count < 6) {
                    rate = 0.16f;

                } else if (skill_count < 7) {
                    rate = 0.22f;

                } else if (skill_count < 8) {
                    rate = 0.29f;

                } else {
                    rate = 0.32f;
                }
                attack_corDate.HIT += (int)(80 * rate);
                attack_corDate.CRITICAL += (int)(80 * rate);

                attack_corDate.IRYOKU += (int)(100 * rate);
                attack_corDate.SP_DOWN_ATK += (int)(100 * rate);

                // The use flag is set on whichever side holds the item: bcd_user here, bcd_target
                // in the checks below.
                bcd_user.setUseItemByID(BattleConst.ITEM_POLISY, 1);
                isUse = true;
            }
        }
        #endregion
        #region 水色と薄紫
        // 【水】【かげ】相手が同じスキルを使用した回数に応じて
        // 「命中」ダウン
        if (sd.TYPE != 1 && bcd_target.isItemByID(BattleConst.ITEM_MIKIRI))
        {
            // Uses the attacker's use count even though the defender holds the item. For example,
            // 8 or more uses gives rate 0.5, so HIT −50.
            int skill_count = bcd_user.analysis.getUseSkillCountById(sd.ID);
            if (skill_count > 0) {
                float rate = 0;

                if (skill_count < 2) {
                    rate = 0.08f;

                } else if (skill_count < 3) {
                    rate = 0.12f;

                } else if (skill_count < 4) {
                    rate = 0.17f;

                } else if (skill_count < 5) {
                    rate = 0.23f;

                } else if (skill_count < 6) {
                    rate = 0.3f;

                } else if (skill_count < 7) {
                    rate = 0.38f;

                } else if (skill_count < 8) {
                    rate = 0.47f;

                } else {
                    rate = 0.5f;
                }
                attack_corDate.HIT -= (int)(100 * rate);
                bcd_target.setUseItemByID(BattleConst.ITEM_MIKIRI, 1);
                isUse = true;
            }
        }
        #endregion
        #region 三日月
        // 【三】攻撃が成功したとき、同じスキルを使用した回数に応じて「威力」ダウン
        if (sd.TYPE != 1 && act.hit && bcd_target.isItemByID(BattleConst.ITEM_TEKIOU))
        {
            // Applies only on a hit. For example, 6 uses falls in the under-7 band: rate 0.5,
            // IRYOKU −50.
            int skill_count = bcd_user.analysis.getUseSkillCountById(sd.ID);
            if (skill_count > 0) {
                float rate = 0;

                if (skill_count < 2) {
                    rate = 0.2f;

                } else if (skill_count < 3) {
                    rate = 0.24f;

                } else if (skill_count < 4) {
                    rate = 0.29f;

                } else if (skill_count < 5) {
                    rate = 0.35f;

                } else if (skill_count < 6) {
                    rate = 0.42f;

                } else if (skill_count < 7) {
                    rate = 0.5f;

                } else if (skill_count < 8) {
                    rate = 0.59f;

                } else {
                    rate = 0.7f;
                }
                attack_corDate.IRYOKU -= (int)(100 * rate);
                bcd_target.setUseItemByID(BattleConst.ITEM_TEKIOU, 1);
                isUse = true;
            }
        }
        #endregion
        #region 初見殺
        // 【初】直近で先攻した場合
        // 「必中-100%」
        if (sd.TYPE != 1 && bcd_target.isItemByID(BattleConst.ITEM_FIRST_MIKIRI))
        {
            // A negative id from getFirstAttackSkillId means no first attack is recorded. The HIT
            // −9999 penalty applies only when that first attack used this same skill.
            int skill_id = bcd_user.analysis.getFirstAttackSkillId();

            if (skill_id >=0 && skill_id == sd.ID)
            {
                attack_corDate.HIT -= 9999;
                bcd_target.setUseItemByID(BattleConst.ITEM_FIRST_MIKIRI, 1);
                isUse = true;
            }
        }
        #endregion
        #region 学習力
        // 【学】同じスキルを使用された回数に応じて
        // 威力-10%ずつ 命中-5%ずつ
        if (bcd_target.isItemByID(BattleConst.ITEM_LEARNIG))
        {
            int skill_count = bcd_user.analysis.getUseSkillCountById(sd.ID);
            // On the first counted use, the skill and the defending side are passed to the
            // manager's battleHirameki.insertSkill.
            if (skill_count == 1)
            {
                if (bcd_target.user == 0)
                {
                    b_mger.battleHirameki.insertSkill(bcd_target, sd);
                }
                else
                {
                    b_mger.battleHirameki.insertSkill(bcd_target, sd);
                }
            }

            if (skill_count >= 1)
            {
                float rate = 0;
                // The penalties have no cap. 2 uses give IRYOKU −20 and HIT −10; 10 uses give −100
                // and −50.
                rate = 0.1f *skill_count;
                attack_corDate.IRYOKU -= (int)(100 * rate);
                rate = 0.05f * skill_count;

                attack_corDate.HIT -= (int)(100 * rate);

                bcd_target.setUseItemByID(BattleConst.ITEM_LEARNIG, 1);
                isUse = true;

            }
        }
        #endregion
        // アイテム発動したスキルIDごとの補正を記録
        if (isUse == true)
        {
            // A new correction is stored only on first activation. An existing entry is the same
            // object filled above, so it already holds the new values.
            if (false == skillCorDataMap.ContainsKey(sd.ID))
            {
                skillCorDataMap.Add(sd.ID, attack_corDate);
            }
        }
    }

    public Boolean isDefenseStatus()
    {
        // A status is active while its remaining count is above 0, which matches the below-1 skip
        // in updateStatus.
        return statusList[BattleConst.STATUS_DEF] > 0 ? true : false;
    }
    public Boolean isStunStatus()
    {
        return statusList[BattleConst.STATUS_STUN] > 0 ? true : false;
    }
    public Boolean isGuardBreakStatus()
    {
        return statusList[BattleConst.STATUS_GUARD_BREAK] > 0 ? true : false;
    }
    public Boolean isSkillLockStatus()
    {
        return statusList[BattleConst.STATUS_SKILL_LOCK] > 0 ? true : false;
    }
    public int getSkillLockId()
    {
        // The locked skill is this side's last used skill, taken from analysis.
        return analysis.getLastSkillId();
    }

    public Boolean isUseSkillLockByID(int id)
    {
        // Negative ids are never usable. Without a lock every id is usable. Under a lock only the
        // last used skill is, or any skill when no last skill is recorded (-1).
        if (id < 0)
        {
            return false;
        }

        if (!isSkillLockStatus())
        {
            return true;
        }

        var id_foe = getSkillLockId();
        if (id_foe == -1 || getSkillLockId() == id)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool isItemByID(int id)
    {
        // Under normalize, every id except ITEM_NORMALIZE reads as not held, even if it is in
        // ITEM_LIST.
        if (isNormalize == true)
        {
            if (id != BattleConst.ITEM_NORMALIZE)
            {
                return false;
            }
        }

        for (int i = 0; i < charaData.ITEM_LIST.Count; i++)
        {
            if (id == charaData.ITEM_LIST[i])
            {
                return true;
            }
        }
        return false;
    }

    public void setUseItemByID(int id, int val)
    {
        if (!useAbilityMap.ContainsKey(id))
        {
            useAbilityMap.Add(id, 0);
        }

        useAbilityMap[id] = val;
    }
    public int getUseItemByID(int id)
    {
        // Reading an unknown id inserts a 0 entry, so unseen items read as not fired.
        if (!useAbilityMap.ContainsKey(id))
        {
            useAbilityMap.Add(id, 0);
        }
        return useAbilityMap[id];
    }
    public BattleCorrectionData getSkillCorDataById(int skillId) {

        // Returns null when no after-action item has fired for this skill id yet; callers must
        // handle that case.
        if (skillCorDataMap.ContainsKey(skillId) == false)
        {
            return null;
        }

        return skillCorDataMap[skillId];

    }

    public bool isAbility()
    {
        // Needs at least one full SP point and no guard break.
        if (charaData.SP < 1)
        {
            return false;
        }
        else if (isGuardBreakStatus())
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    public void setAI(int aiType)
    {
        // battleAI must be assigned first. Both the stored AITYPE and the AI instance are updated.
        charaData.AITYPE = aiType;
        battleAI.changeAIType(aiType);
    }

    public void setSexId(int id)
    {
        sexId = id;
    }

    public int getSexId()
    {
        return sexId;
    }

    /**
     * ノーマライズ効果
     */
    public void execInitItem()
    {
        // Skipped in the last battle. Either side holding ITEM_NORMALIZE turns normalize on, and
        // nothing in this class turns it off again. bcdList[target] must already be filled.
        if (!b_mger.isLastBattle)
        {
            if (isItemByID(BattleConst.ITEM_NORMALIZE) || b_mger.bcdList[target].isItemByID(BattleConst.ITEM_NORMALIZE))
            {
                isNormalize = true;
            }
        }
    }

}
