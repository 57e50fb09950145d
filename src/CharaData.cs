/*
 * Holds one character's stats, battle counters and lists, and recomputes the values derived from
 * them. Each List<int> has a _STRING twin; the CSV readers set only string, int, float and bool
 * properties, so the lists are rebuilt from ':' separated text, as initCntDataList does.
 * updateAddData zeroes the ADD_ bonuses, so updateAddDataByParamUp must run after it.
 * updateActionAnalysis indexes the counter lists that initCntDataList pads to five entries, so it
 * must run after initCntDataList.
 */
using System.Collections.Generic;
using System;

public class CharaData : BaseData {

    public CharaData() {
    }
    public int ID { get; set; }
    public string Name { get; set; }
    public string MBObjectId { get; set; }
    public string UserId { get; set; }
    public string MBUpdateDate { get; set; }
    public int RankPoint { get; set; }
    public int Rank { get; set; }
    public int Date { get; set; }
    public bool Legend { get; set; }
    public string Ver { get; set; }
    public string CharaName { get; set; }
    public int HP { get; set; }
    public int SP { get; set; }
    public int MAX_HP { get; set; }
    public int MAX_SP { get; set; }
    public int ATK { get; set; }
    public int DEF { get; set; }
    public int SPEED { get; set; }
    public int SP_KAIHUKU { get; set; }
    public int KAIHI { get; set; }
    public int HIT { get; set; }
    public int CRITICAL { get; set; }
    public string FilePath { get; set; }
    public string FilePath_Chara { get; set; }
    public int SpriteNum { get; set; }
    public int LV { get; set; }
    public int AITYPE { get; set; }
    public int START_PRODUCTION { get; set; }
    public int END_PRODUCTION { get; set; }
    public int EXP { get; set; }
    public int TOATL_EXP { get; set; }
    public int ADD_HP { get; set; }
    public int ADD_ATK { get; set; }
    public int ADD_MAGIC { get; set; }
    public int ADD_DEF { get; set; }
    public int ADD_SPEED { get; set; }
    public int ADD_SP_KAIHUKU { get; set; }
    public int ADD_KAIHI { get; set; }
    public int ADD_HIT { get; set; }
    public int ADD_CRITICAL { get; set; }
    public int Growth_HP { get; set; }
    public int Growth_ATK { get; set; }
    public int Growth_DEF { get; set; }
    public int Growth_SP_KAIHUKU { get; set; }
    public int Growth_KAIHI { get; set; }
    public int Growth_HIT { get; set; }
    public int Growth_CRITICAL { get; set; }
    public List<int> Growth_OF_SKILL_LIST { get; set; }
    public string Growth_OF_SKILL_LIST_STRING { get; set; }
    public int CNT_TOTAL_USED_SP { get; set; }
    public int CNT_MAX_USED_SP { get; set; }
    public int CNT_TOTAL_DAMEGE { get; set; }
    public int CNT_MAX_DAMEGE { get; set; }
    public int CNT_TOTAL_DAMEGE_SP { get; set; }
    public int CNT_MAX_DAMEGE_SP { get; set; }
    public int CNT_HIT_FEINT { get; set; }
    public int CNT_FEINT_KAIHI { get; set; }
    public List<int> CNT_HIT_FEINT_BYSPEED { get; set; }
    public string CNT_HIT_FEINT_BYSPEED_STRING { get; set; }
    public List<int> CNT_FEINT_KAIHI_BYSPEED { get; set; }
    public string CNT_FEINT_KAIHI_BYSPEED_STRING { get; set; }
    public int CNT_HIT { get; set; }
    public int CNT_DIFENSE { get; set; }
    public List<int> CNT_HIT_BYSPEED { get; set; }
    public string CNT_HIT_BYSPEED_STRING { get; set; }
    public List<int> CNT_DIFENSE_BYSPEED { get; set; }
    public string CNT_DIFENSE_BYSPEED_STRING { get; set; }
    public int CNT_DIFENSE_SPEED { get; set; }
    public int CNT_ATK { get; set; }
    public int CNT_ATK_FEINT { get; set; }
    public int CNT_ATK_FEINT_SUCCESS { get; set; }
    public int CNT_ATK_TOTAL_DAMEGE { get; set; }
    public int CNT_ATK_MAX_DAMEGE { get; set; }
    public int CNT_ATK_TOTAL_DAMEGE_SP { get; set; }
    public int CNT_ATK_MAX_DAMEGE_SP { get; set; }
    public int SP_COUNT { get; set; }
    public List<int> AI_ANALYSIS { get; set; }
    public string AI_ANALYSIS_STRING { get; set; }
    public List<int> SKILL_LIST { get; set; }
    public string SKILL_LIST_STRING { get; set; }
    public List<int> GET_SKILL_LIST { get; set; }
    public string GET_SKILL_LIST_STRING { get; set; }
    public List<int> ITEM_LIST { get; set; }
    public string ITEM_LIST_STRING { get; set; }
    public List<int> GET_ITEM_LIST { get; set; }
    public string GET_ITEM_LIST_STRING { get; set; }
    public List<int> LV_OF_SKILL_LIST { get; set; }
    public string LV_OF_SKILL_LIST_STRING { get; set; }
    public List<int> LV_OF_SKILL_EXP_LIST { get; set; }
    public string LV_OF_SKILL_EXP_LIST_STRING { get; set; }


    /// <summary>
    /// Only the six skill and item lists get empty lists; the other List&lt;int&gt; properties stay
    /// null until they are set or parsed.
    /// </summary>
    public static CharaData create() {
        CharaData data = new CharaData();
        data.SKILL_LIST = new List<int>();
        data.GET_SKILL_LIST = new List<int>();
        data.ITEM_LIST = new List<int>();
        data.GET_ITEM_LIST = new List<int>();
        data.LV_OF_SKILL_LIST = new List<int>();
        data.LV_OF_SKILL_EXP_LIST = new List<int>();
        return data;
    }

    public CharaData clone() {
        // Returns the copy that BaseData.clone produces, typed as CharaData.
        CharaData clone = base.clone<CharaData>(this);
        return clone;
    }

    /// <summary>
    /// Resets seven ADD_ values, leaving ADD_MAGIC and ADD_SPEED alone. It then adds the matching
    /// stats of each item ID in ITEM_LIST and skips any ID that ud does not resolve.
    /// </summary>
    public void updateAddData(UserData ud) {
        this.ADD_HP = 0;
        this.ADD_ATK = 0;
        this.ADD_DEF = 0;
        this.ADD_HIT = 0;
        this.ADD_KAIHI = 0;
        this.ADD_SP_KAIHUKU = 0;
        this.ADD_CRITICAL = 0;
        // An ID listed twice is counted twice.
        foreach (int itemid in this.ITEM_LIST) {
            ItemData item = ud.getItemDataById(itemid);
            if (item == null) { continue; }
            this.ADD_HP += item.HP;
            this.ADD_ATK += item.ATK;
            this.ADD_DEF += item.DEF;
            this.ADD_HIT += item.HIT;
            this.ADD_KAIHI += item.KAIHI;
            this.ADD_SP_KAIHUKU += item.SP_KAIHUKU;
            this.ADD_CRITICAL += item.CRITICAL;
        }
    }

    /// <summary>
    /// Adds bonuses by position: index 0 HP, 1 ATK, 2 DEF, 3 HIT, 4 KAIHI, 5 SP_KAIHUKU, 6
    /// CRITICAL. Entries from index 7 on are ignored, and a null list does nothing.
    /// </summary>
    public void updateAddDataByParamUp(List<int> paramUpList) {
        if (paramUpList == null) { return; }
        for (int i = 0; i < paramUpList.Count; i++) {
            int up = paramUpList[i];
            if (i == 0) { this.ADD_HP += up; }
            if (i == 1) { this.ADD_ATK += up; }
            if (i == 2) { this.ADD_DEF += up; }
            if (i == 3) { this.ADD_HIT += up; }
            if (i == 4) { this.ADD_KAIHI += up; }
            if (i == 5) { this.ADD_SP_KAIHUKU += up; }
            if (i == 6) { this.ADD_CRITICAL += up; }
        }
    }

    /// <summary>
    /// The level is a weighted stat sum divided by 8, plus a rank bonus, clamped to 1 through 99.
    /// </summary>
    public void updateLv() {
        float point = 0;
        int maxhp = this.MAX_HP <= 999 ? this.MAX_HP : 999;
        // This is integer arithmetic: MAX_HP 999 gives 99900 / 10 = 9990, so once divided by 100,
        // HP weighs a tenth as much as the other stats.
        point += (maxhp * 100) / 10;
        point += (this.ATK * 100);
        point += (this.DEF * 100);
        point += (this.HIT * 100);
        point += (this.KAIHI * 100);
        point += (this.SP_KAIHUKU * 100);
        // CRITICAL counts double.
        point += (this.CRITICAL * 200);

        point /= 100;
        // Example: MAX_HP 1200 is capped to 999 and gives 9990; with ATK 20, DEF 15, HIT 10, KAIHI
        // 10, SP_KAIHUKU 5 and CRITICAL 5 the sum is 9990 + 2000 + 1500 + 1000 + 1000 + 500 + 1000
        // = 16990. Divided by 100 that is 169.9, and /8 truncates to 21; at Rank 2 the bonus of 6
        // makes LV 27.
        this.LV = (int)(point / 8f);

        int lvrevision = 0;
        // Ranks 0 to 5 add 1, 3, 6, 10, 15 and 22; any other rank adds nothing.
        if (this.Rank == 0) { lvrevision = 1; }
        if (this.Rank == 1) { lvrevision = 3; }
        if (this.Rank == 2) { lvrevision = 6; }
        if (this.Rank == 3) { lvrevision = 10; }
        if (this.Rank == 4) { lvrevision = 15; }
        if (this.Rank == 5) { lvrevision = 22; }
        this.LV += lvrevision;
        this.LV = this.LV >= 1 ? this.LV : 1;
        this.LV = this.LV <= 99 ? this.LV : 99;
    }

    /// <summary>
    /// Acts only when RankPoint leaves 0..99. Example: Rank 2 with RankPoint 130 and isUpgrade true
    /// becomes Rank 3 with RankPoint 12; with isUpgrade false, RankPoint is cut to 100 and Rank
    /// stays 2.
    /// </summary>
    public void updateRank(bool isUpgrade) {
        if (this.RankPoint >= 100) {
            if (isUpgrade) { this.Rank += 1; }
            // Upgrading Rank 5 would make it 6, so it is held at 5 with RankPoint 100.
            if (this.Rank > 5) {
                this.Rank = 5; this.RankPoint = 100;
            } else {
                if (isUpgrade) {
                    this.RankPoint = 12;
                } else {
                    this.RankPoint = 100;
                }
            }
        } else if (RankPoint < 0) {
            // Negative points only reset to 0 and never lower the rank; a negative Rank is lifted
            // to 0.
            if (this.Rank < 0) {
                this.Rank = 0; this.RankPoint = 0;
            } else {
                this.RankPoint = 0;
            }
        }
    }

    /// <summary>
    /// Rebuilds the four by-speed counter lists from their ':' separated strings, treating null
    /// strings as empty.
    /// </summary>
    public void initCntDataList() {
        if (!(this.CNT_HIT_BYSPEED_STRING != null)) {
            this.CNT_HIT_BYSPEED_STRING = string.Empty;
        }
        if (!(this.CNT_DIFENSE_BYSPEED_STRING != null)) {
            this.CNT_DIFENSE_BYSPEED_STRING = string.Empty;
        }
        if (!(this.CNT_HIT_FEINT_BYSPEED_STRING != null)) {
            this.CNT_HIT_FEINT_BYSPEED_STRING = string.Empty;
        }
        if (!(this.CNT_FEINT_KAIHI_BYSPEED_STRING != null)) {
            this.CNT_FEINT_KAIHI_BYSPEED_STRING = string.Empty;
        }
        this.CNT_HIT_BYSPEED = StringUtil.toIntList(this.CNT_HIT_BYSPEED_STRING, ':');
        this.CNT_DIFENSE_BYSPEED = StringUtil.toIntList(this.CNT_DIFENSE_BYSPEED_STRING, ':');
        this.CNT_HIT_FEINT_BYSPEED = StringUtil.toIntList(this.CNT_HIT_FEINT_BYSPEED_STRING, ':');
        this.CNT_FEINT_KAIHI_BYSPEED = StringUtil.toIntList(this.CNT_FEINT_KAIHI_BYSPEED_STRING, ':');

        // Each loop runs five times and adds a zero only while the list is short, so a shorter
        // list ends with exactly five entries and a longer one is kept as it is.
        for (int i = 0; i < 5; i++) {
            if (this.CNT_HIT_BYSPEED.Count < 5) {
                this.CNT_HIT_BYSPEED.Add(0);
            }
        }
        for (int i = 0; i < 5; i++) {
            if (this.CNT_DIFENSE_BYSPEED.Count < 5) {
                this.CNT_DIFENSE_BYSPEED.Add(0);
            }
        }
        for (int i = 0; i < 5; i++) {
            if (this.CNT_HIT_FEINT_BYSPEED.Count < 5) {
                this.CNT_HIT_FEINT_BYSPEED.Add(0);
            }
        }
        for (int i = 0; i < 5; i++) {
            if (this.CNT_FEINT_KAIHI_BYSPEED.Count < 5) {
                this.CNT_FEINT_KAIHI_BYSPEED.Add(0);
            }
        }

    }

    //AI_ANALYSIS
    public void updateActionAnalysis() {
        // Needs the four by-speed lists to hold at least five entries, which initCntDataList
        // ensures.
        this.AI_ANALYSIS_STRING = string.Empty;
        this.AI_ANALYSIS = new List<int>();
        //respons
        for (int i = 0; i < 5; i++) {
            // -1 marks a speed bucket with no hits; otherwise the value is the integer percentage
            // of hits defended, e.g. 3 defended out of 8 gives 300 / 8 = 37.
            int analy = -1;
            if (this.CNT_HIT_BYSPEED[i] > 0) {
                analy = this.CNT_DIFENSE_BYSPEED[i] * 100 / this.CNT_HIT_BYSPEED[i];
                this.AI_ANALYSIS.Add(analy);
            } else {
                this.AI_ANALYSIS.Add(analy);
            }
        }
        //feint
        for (int i = 0; i < 5; i++) {
            // Feints use the same rule, as evaded feints over feint hits, so AI_ANALYSIS ends with
            // ten entries: five for responses, then five for feints.
            int analy = -1;
            if (this.CNT_HIT_FEINT_BYSPEED[i] > 0) {
                analy = this.CNT_FEINT_KAIHI_BYSPEED[i] * 100 / this.CNT_HIT_FEINT_BYSPEED[i];
                this.AI_ANALYSIS.Add(analy);
            } else {
                this.AI_ANALYSIS.Add(analy);
            }
        }
        // The string twin is rewritten so the analysis can be stored as text.
        this.AI_ANALYSIS_STRING = StringUtil.toListString(this.AI_ANALYSIS, ":");
    }

    /// <summary>
    /// Caps HP and MAX_HP at 999 and ATK, DEF, HIT, KAIHI, SP_KAIHUKU and CRITICAL at 99; SP and
    /// SPEED are not touched.
    /// </summary>
    public void updateMaxParam() {
        this.HP = 999 >= this.HP ? this.HP : 999;
        this.MAX_HP = 999 >= this.MAX_HP ? this.MAX_HP : 999;
        this.ATK = 99 >= this.ATK ? this.ATK : 99;
        this.DEF = 99 >= this.DEF ? this.DEF : 99;
        this.HIT = 99 >= this.HIT ? this.HIT : 99;
        this.KAIHI = 99 >= this.KAIHI ? this.KAIHI : 99;
        this.SP_KAIHUKU = 99 >= this.SP_KAIHUKU ? this.SP_KAIHUKU : 99;
        this.CRITICAL = 99 >= this.CRITICAL ? this.CRITICAL : 99;
    }

    /// <summary>
    /// Floors HP and MAX_HP at 10 and the same six stats at 1.
    /// </summary>
    public void updateMinParam() {
        this.HP = this.HP >= 10 ? this.HP : 10;
        this.MAX_HP = this.MAX_HP >= 10 ? this.MAX_HP : 10;
        this.ATK = this.ATK >= 1 ? this.ATK : 1;
        this.DEF = this.DEF >= 1 ? this.DEF : 1;
        this.HIT = this.HIT >= 1 ? this.HIT : 1;
        this.KAIHI = this.KAIHI >= 1 ? this.KAIHI : 1;
        this.SP_KAIHUKU = this.SP_KAIHUKU >= 1 ? this.SP_KAIHUKU : 1;
        this.CRITICAL = this.CRITICAL >= 1 ? this.CRITICAL : 1;
    }

}
