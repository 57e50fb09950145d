/*
 * Shared bonus state for character creation: the point budget, the three stat upgrades, an
 * unchanged source character and an optional master character. The update methods rebuild values
 * on a target character from the source, so repeated calls do not stack, and they fill the Add
 * lists with the difference from the source. Without a master, growths and skill levels equal the
 * source's and the extra stat list is all zeros. SrcCharaData must be set before updateGrowth,
 * updateSkillGrowth or updateAddSkillLv is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Photon;
using UnityEngine.UI;
using System.Linq;

public class BonusParamData
{
	/// <summary>
	/// MaxPoint is the budget; NowPoint is what remains, and the reset restores it to MaxPoint.
	/// </summary>
	public int MaxPoint = 0;
	public int NowPoint = 0;

	public int PARAM_SUM;
	public int PARAM_WIDTH;
	public int ADD_GOLD = 0;

	public CharaData SrcCharaData = null;	//キャラの原型
	public CharaData MasterCharaData = null;	//おまかせにするとき参照するキャラ

	/// <summary>
	/// Seven entries in the order HP, ATK, DEF, HIT, KAIHI, SP_KAIHUKU, CRITICAL; AddGrowthList and
	/// the lists in updateGrowth use the same order.
	/// </summary>
	public List<int> AddParamList = new List<int> ();
	public List<int> AddGrowthList = new List<int> ();

	public List<int> AddSkillLvList = new List<int> ();

	public List<int> AddSkillGrowthList = new List<int> ();

	public static BonusParamData create()
	{
		BonusParamData target = new BonusParamData();

		return target;
	}

	public void updateGrowth(CharaData target)
	{
		List<int> growthList = new List<int>();

		List<int> srcGrowthParamList = new List<int>(){ SrcCharaData.Growth_HP ,SrcCharaData.Growth_ATK, SrcCharaData.Growth_DEF, SrcCharaData.Growth_HIT, SrcCharaData.Growth_KAIHI, SrcCharaData.Growth_SP_KAIHUKU, SrcCharaData.Growth_CRITICAL };

		if (MasterCharaData != null) {
			List<int> masterGrowthParamList = new List<int>(){ MasterCharaData.Growth_HP ,MasterCharaData.Growth_ATK, MasterCharaData.Growth_DEF, MasterCharaData.Growth_HIT, MasterCharaData.Growth_KAIHI, MasterCharaData.Growth_SP_KAIHUKU, MasterCharaData.Growth_CRITICAL};

			// HP is scaled as (MAX_HP + 1) / 10 so it ranks against the other stats; for example,
			// 299 gives 30.
			List<int> masterParamList = new List<int>(){ (MasterCharaData.MAX_HP+1)/10 ,MasterCharaData.ATK, MasterCharaData.DEF, MasterCharaData.HIT, MasterCharaData.KAIHI, MasterCharaData.SP_KAIHUKU, MasterCharaData.CRITICAL};

			for (int i = 0; i < srcGrowthParamList.Count; i++) {
				int srcVal = srcGrowthParamList [i];
				int masterVal = masterGrowthParamList [i];

				int currentVal = 0;

				//元の成長いじるのやめた
				currentVal = srcVal;

				growthList.Add (currentVal);
			}

			int resultlimitGrthSum = 0;

			foreach (int growth in growthList) {
				resultlimitGrthSum += growth;
			}

			int increaseGrowthCount = 1;

			List<int> sortedIndex = new List<int>(){ 0, 1, 2, 3, 4, 5, 6 };

			// Orders the indices by master stat, highest first. List.Sort is not stable, so ties
			// can come out in any order.
			sortedIndex.Sort (
				delegate(int a, int b) {
					// 降順
					return ((int)masterParamList[b] - (int)masterParamList[a]);
				}
			);

			// With a single pass, the master's highest-ranked stat whose growth is under 4 gains
			// one. Stats already at 4 are skipped, and if all seven are at 4, nothing changes.
			for (int j=0; j < increaseGrowthCount; j++) {
				
				for (int i=0; i+j <= 6; i++) {
					int growthIndex = sortedIndex [j+i];
						
					UnityEngine.Debug.Log ("index:"+growthIndex);

					if (growthList [growthIndex] >= 4) {
						continue;
					}

					growthList [growthIndex] ++;

					break;
				}
			}
		} else {
			foreach (int growth in srcGrowthParamList) {
				growthList.Add (growth);
			}
		}

		// Each entry is the difference from the source, so at most one entry is 1 and the rest are
		// 0.
		AddGrowthList.Clear ();
		for (int i=0; i<7; i++) {
			int addParam = growthList [i] - srcGrowthParamList [i];

			AddGrowthList.Add (addParam);
		}

		target.Growth_HP = growthList [0];
		target.Growth_ATK = growthList [1];
		target.Growth_DEF = growthList [2];
		target.Growth_HIT = growthList [3];
		target.Growth_KAIHI = growthList [4];
		target.Growth_SP_KAIHUKU = growthList [5];
		target.Growth_CRITICAL = growthList [6];
	}

	public void updateAddParam()
	{
		// The list is reset to seven zeros first, so without a master there is no bonus.
		AddParamList.Clear ();
		for (int i = 0; i < 7; i++) {
			AddParamList.Add (0);
		}

		if (MasterCharaData != null) {
			List<int> masterParamList = new List<int>(){ MasterCharaData.MAX_HP, MasterCharaData.ATK, MasterCharaData.DEF, MasterCharaData.HIT, MasterCharaData.KAIHI, MasterCharaData.SP_KAIHUKU, MasterCharaData.CRITICAL};
			for (int i = 0; i < 7; i++) {
				int val = 0;
				if (i == 0) {
					
					// The HP bonus is (MAX_HP + 1) / 14 cut down to a multiple of 10: 349 gives
					// 25, which becomes 20. Other stats get stat / 14; for example, ATK 30 gives
					// 2.
					val = ((int)masterParamList [i] + 1) / 14;
					val /= 10;
					val *= 10;
				} else {
					val = (int)masterParamList [i] / 14;
				}

				AddParamList [i] = val;
			}
		}
	}
		
	public void updateSkillGrowth(CharaData target)
	{
		List<int> resultList = new List<int>();

		// The list string is split on ':' into integers; the output has the same length as this
		// source list.
		List<int> srcGrowth_OF_SKILLList = StringUtil.toIntList (SrcCharaData.Growth_OF_SKILL_LIST_STRING, new char[]{ ':' });

		if (MasterCharaData != null) {
			List<int>masterGrowth_OF_SKILLList = StringUtil.toIntList (MasterCharaData.Growth_OF_SKILL_LIST_STRING, new char[]{ ':' });
			List<int>masterLvList = StringUtil.toIntList (MasterCharaData.LV_OF_SKILL_LIST_STRING, new char[]{ ':' });

			for (int i=0; i<srcGrowth_OF_SKILLList.Count; i++) {
				int srcVal = srcGrowth_OF_SKILLList [i];

				// Master entries past the end of the list count as growth 0 and level 1.
				int masterVal = (i >= masterGrowth_OF_SKILLList.Count) ? 0 : masterGrowth_OF_SKILLList [i];
				int masterLv = (i >= masterLvList.Count) ? 1 : masterLvList [i];

				int result = srcVal;
				//ペルソナの2、14番目のスキルは特殊
				if (i == 1 || i == 13) {
					// A master growth of 3 or more lifts the value to at least 2, and a growth of
					// 2 lifts it to at least 1. Then a master level of 45 or more sets 3 if the
					// value is at least 2 and 2 otherwise, while a level from 35 to 44 lifts 0 to
					// 1.
					result = srcVal;
					if (masterVal >= 3) {
						result = (result >= 2) ? result : 2;
					} else if (masterVal >= 2) {
						result = (result >= 1) ? result : 1;
					}

					if (masterLv >= 45) {
						if (result >= 2) {
							result = 3;
						} else if (result >= 1) {
							result = 2;
						} else {
							result = 2;
						}
					} else if (masterLv >= 35 && result == 0) {
						result = 1;
					}
				} else {
					// Same rule with lower thresholds: level 40 or more sets 3 or 2, and a level
					// from 25 to 39 lifts 0 to 1. For example, a source value of 1 with master
					// level 42 becomes 2.
					result = srcVal;
					if (masterVal >= 3) {
						result = (result >= 2) ? result : 2;
					} else if (masterVal >= 2) {
						result = (result >= 1) ? result : 1;
					}

					if (masterLv >= 40) {
						if (result >= 2) {
							result = 3;
						} else if (result >= 1) {
							result = 2;
						} else {
							result = 2;
						}
					} else if (masterLv >= 25 && result == 0) {
						result = 1;
					}
				}

				resultList.Add (result);
			}
		} else {
			foreach (int growth in srcGrowth_OF_SKILLList) {
				resultList.Add (growth);
			}
		}

		AddSkillGrowthList.Clear ();
		for (int i=0; i<resultList.Count; i++) {
			int growth = resultList [i] - srcGrowth_OF_SKILLList [i];

			AddSkillGrowthList.Add (growth);
		}

		target.Growth_OF_SKILL_LIST_STRING = StringUtil.toListString (resultList, ":");
	}

	public void updateAddSkillLv(CharaData target)
	{
		// Twenty zero slots; master levels beyond the twentieth are dropped.
		AddSkillLvList.Clear ();

		for (int i = 0; i < 20; i++) {
			AddSkillLvList.Add (0);
		}

		if (MasterCharaData != null) {
			//基本にマスター分追加
			List<int>masterLvList = StringUtil.toIntList (MasterCharaData.LV_OF_SKILL_LIST_STRING, new char[]{ ':' });

			for (int i = 0; i < masterLvList.Count; i++) {
				int addLv = 0;
				// ペルソナのスキル2番目、14番目だけ特殊
				if (i == 1 || i == 13) {
					// Skills 2 and 14 get master level / 8 and the others get master level / 4, so
					// level 30 gives 3 here and 7 elsewhere.
					addLv = masterLvList[i] / 8;
				} else {
					addLv = masterLvList[i] / 4;
				}
				if (i < AddSkillLvList.Count) {
					AddSkillLvList [i] = addLv;
				}
			}
		}

		// Starts from the source levels on every call, so the bonus is never added twice. The
		// source list needs at least 20 entries, because all 20 slots are added.
		List<int> resultList = StringUtil.toIntList (SrcCharaData.LV_OF_SKILL_LIST_STRING, new char[]{ ':' });

		for (int i = 0; i < AddSkillLvList.Count; i++) {
			resultList[i] += AddSkillLvList [i];
		}

		target.LV_OF_SKILL_LIST_STRING = StringUtil.toListString (resultList, ":");
	}
}
