/*
 * Records one character's side of a battle: counts each skill used, logs skill IDs with their
 * time, tracks the largest damage dealt and taken, and feeds experience into the character's skill
 * levels. actionAtk handles actions the character performs and actionDif actions it receives; both
 * update counters on the shared CharaData and route experience through addSkillExp, which applies
 * expRate, a tutorial grant limit and a level cap of 50. updateResultData then turns the two
 * damage maxima into banded result flags, and getters expose usage counts, the log and first or
 * last skills. Instances come from create, which runs init to clear the map and log and call
 * initCntDataList on the character.
 */
using System.Collections.Generic;

public class BattleAnalysis {

	public CharaData charaData;

	/// <summary>
	/// Largest damage taken and dealt on hits during this battle; both start at 0 and are read only
	/// by updateResultData.
	/// </summary>
	private int nowMaxDamege;
	private int nowMaxAtkDamege;

	/// <summary>
	/// Sum of SP costs of non-self attacks that missed.
	/// </summary>
	private int missSP;

	/// <summary>
	/// Number of experience grants scaled so far in tutorial mode.
	/// </summary>
	private int toutorial_cnt;

	private bool isToutorial;

	private Dictionary<int, int> useSkillMap = new Dictionary<int, int>();

	public BattleAnalysis() {}

	/// <summary>
	/// Multiplier applied to every experience grant.
	/// </summary>
	private int expRate = 1;
	public static BattleAnalysis create(CharaData cd, int expRate, bool isToutorial) {
		BattleAnalysis ba = new BattleAnalysis();
		ba.charaData = cd;
		ba.expRate = expRate;
		ba.isToutorial = isToutorial;
		ba.toutorial_cnt = 0;

		// -1 means no qualifying attack yet.
		ba.firstAtackSkillId = -1;
		ba.init();
		return ba;
	}

	private void init() {
		useSkillMap.Clear();
		logList.Clear();

		charaData.initCntDataList();
	}

	/// <summary>
	/// Every action, self-targeted ones included, is counted in useSkillMap, logged and added to
	/// the SP totals. Self-targeted skills earn half their SP as experience (integer division: SP
	/// 15 -&gt; 7); others earn full SP.
	/// </summary>
	public void actionAtk(float time, BattleActionData act, int damege, int spdamege, bool hit) {
		if(useSkillMap.ContainsKey(act.sd.ID) == false) {
			useSkillMap.Add(act.sd.ID, 0);
		}
		useSkillMap[act.sd.ID] = useSkillMap[act.sd.ID] + 1;

		// Set once, by the first skill that is neither self-targeted nor a feint.
		if(this.firstAtackSkillId == -1) {
			if((act.sd.TYPE != 1) && (act.sd.FEINT != 1)) {
				this.firstAtackSkillId = act.sd.ID;
			}
		}

		logList.Add(BattleLog.create(time, act.sd.ID));

		charaData.CNT_TOTAL_USED_SP += act.sd.SP;
		charaData.CNT_MAX_USED_SP
				 = (charaData.CNT_MAX_USED_SP >= act.sd.SP)
				 ? (charaData.CNT_MAX_USED_SP) : (act.sd.SP);

		if(act.sd.TYPE == 1) {
			addSkillExp(act.sd.Icon, act.sd.SP / 2);
		}
		else {
			addSkillExp(act.sd.Icon, act.sd.SP);

			charaData.CNT_ATK += 1;
			if(act.sd.FEINT == 1) {
				charaData.CNT_ATK_FEINT += 1;
				if(act.isFeint == true) {
					charaData.CNT_ATK_FEINT_SUCCESS += 1;
				}
			}
			// Damage statistics are recorded only on a hit; a miss adds the skill's SP cost to
			// missSP instead.
			if(hit) {
				nowMaxAtkDamege = (nowMaxAtkDamege >= damege) ? (nowMaxAtkDamege) : (damege);

				// ダメージ
				charaData.CNT_ATK_TOTAL_DAMEGE += damege;
				charaData.CNT_ATK_MAX_DAMEGE = (charaData.CNT_ATK_MAX_DAMEGE >= damege)
					? (charaData.CNT_ATK_MAX_DAMEGE) : (damege);

				// SPダメージ
				charaData.CNT_ATK_TOTAL_DAMEGE_SP += spdamege;
				charaData.CNT_ATK_MAX_DAMEGE_SP = (charaData.CNT_ATK_MAX_DAMEGE_SP >= spdamege)
					? (charaData.CNT_ATK_MAX_DAMEGE_SP) : (spdamege);
			}
			else {
				missSP += act.sd.SP;
			}
		}
	}

	// autoGuard 自動Guard成功したかどうか
	public void actionDif(BattleActionData act, int damege, int spdamege, bool hit
			, bool diffence, bool autoGuard) {
		// A received self-targeted skill earns only SP / 10 experience.
		if(act.sd.TYPE == 1) {
			addSkillExp(act.sd.Icon, act.sd.SP / 10);
		}
		else {
			int addTaikakuExp = 0;
			if(act.sd.Icon < charaData.Growth_OF_SKILL_LIST.Count) {
				addTaikakuExp = charaData.Growth_OF_SKILL_LIST[act.sd.Icon];
			}
			// Experience for the received skill's index depends on its SP cost and the character's
			// growth value at that index.
			int addTaikakuVal = StatusUtil.getDiffenseSkillExp(act.sd.SP, addTaikakuExp);
			addSkillExp(act.sd.Icon, addTaikakuVal);

			// 通常攻撃や技が被弾した場合のカウント
			int attackTimeLv = act.sd.WAIT_TIME + act.add_waitTime;

			// attackTimeLv, base wait plus added wait, selects the speed bucket through
			// getWaitIndex.
			charaData.CNT_HIT += 1;
			if(act.sd.FEINT == 1) {
				charaData.CNT_HIT_FEINT += 1;

				if(act.isFeint == false) {
					charaData.CNT_FEINT_KAIHI += 1;
				}
				countFeintBySpeed(act.isFeint, attackTimeLv);
			}

			// When defending, index 1 gains full SP and index 13 gains SP / 3 on a hit, or SP / 3
			// and 1 on a miss. An automatic guard records only a speed-bucket hit; a manual guard
			// also counts CNT_DIFENSE and a defense success in the bucket.
			if(diffence) {
				if(hit) {
					addSkillExp(1, act.sd.SP);		// 防御力のExp上昇
					addSkillExp(13, act.sd.SP / 3);	// 体格のExp上昇
				}
				else {
					addSkillExp(1, act.sd.SP / 3);	// 防御力のExp上昇
					addSkillExp(13, 1);				// 体格のExp上昇
				}

				if(autoGuard) {
					countDiffenceBySpeed(false, attackTimeLv);
				}
				else {
					charaData.CNT_DIFENSE += 1;
					countDiffenceBySpeed(true, attackTimeLv);
				}
			}

			// 通常攻撃の場合
			if(act.sd.FEINT != 1 && act.isDefense == false) {
				// Non-feint attacks the action did not mark as defended give index 13 full SP on a
				// hit or SP / 8 on a miss, and count a bucket hit without defense.
				if(hit) {
					addSkillExp(13, act.sd.SP);		// 体格のExp上昇
				}
				else {
					addSkillExp(13, act.sd.SP / 8);	// 体格のExp上昇
				}
				countDiffenceBySpeed(false, attackTimeLv);
			}

			if(hit) {
				// ダメージ
				nowMaxDamege = (nowMaxDamege >= damege) ? (nowMaxDamege) : (damege);
				charaData.CNT_TOTAL_DAMEGE += damege;
				charaData.CNT_MAX_DAMEGE = (charaData.CNT_MAX_DAMEGE >= damege)
					? (charaData.CNT_MAX_DAMEGE) : (damege);

				// SPダメージ
				charaData.CNT_TOTAL_DAMEGE_SP += spdamege;
				charaData.CNT_MAX_DAMEGE_SP = (charaData.CNT_MAX_DAMEGE_SP >= spdamege)
					? (charaData.CNT_MAX_DAMEGE_SP) : (spdamege);
			}
		}
	}

	/// <summary>
	/// In tutorial mode only the first 31 grants (counter 0..30) are scaled; later ones become 0.
	/// The loop carries leftover experience across several levels: 80 stored + 50 added with 100
	/// needed -&gt; one level up, 30 left, then stops if the next level needs more. Reaching 50
	/// zeroes stored experience. index must be valid for the level list as well as the experience
	/// list.
	/// </summary>
	private void addSkillExp(int index, int addVal) {
		if(isToutorial) {
			if(toutorial_cnt > 30) {
				addVal *= 0;
			}
			else {
				this.toutorial_cnt ++;
				addVal *= expRate;
			}
		}
		else {
			addVal *= expRate;
		}
		if(index < charaData.LV_OF_SKILL_EXP_LIST.Count) {
			int lv = charaData.LV_OF_SKILL_LIST[index];
			if(lv >= 50)	{return;}

			int skillExp = 0;
			if(index < charaData.Growth_OF_SKILL_LIST.Count) {
				skillExp = charaData.Growth_OF_SKILL_LIST[index];
			}

			// 技ごとの情報
			int skillexp = charaData.LV_OF_SKILL_EXP_LIST[index];
			skillexp += addVal;
			while(true) {
				int nextExp = StatusUtil.getNextSkillExp(lv, skillExp);
				if(skillexp >= nextExp) {
					skillexp -= nextExp;
					lv ++;
					charaData.LV_OF_SKILL_LIST[index] = lv;
					if(lv >= 50) {
						skillexp = 0;
						break;
					}
				}
				else {
					break;
				}
			}
			charaData.LV_OF_SKILL_EXP_LIST[index] = skillexp;
		}
	}

	// リザルト用データ更新
	public void updateResultData(EventExcute eventExecute) {
		// Clears IDs 20..29, then sets one band for the largest damage dealt: >=900 -> 25, >=700
		// -> 24, >=500 -> 23, >=300 -> 22, >=100 -> 21, <=30 -> 20; 31..99 sets none.
		for(int i = 0 ; i < 10 ; i ++) {
			eventExecute.dao.setResultDataById(20 + i, 0);
		}
		if(nowMaxAtkDamege >= 900) {
			eventExecute.dao.setResultDataById(25, 1);
		}
		else if(nowMaxAtkDamege >= 700) {
			eventExecute.dao.setResultDataById(24, 1);
		}
		else if(nowMaxAtkDamege >= 500) {
			eventExecute.dao.setResultDataById(23, 1);
		}
		else if(nowMaxAtkDamege >= 300) {
			eventExecute.dao.setResultDataById(22, 1);
		}
		else if(nowMaxAtkDamege >= 100) {
			eventExecute.dao.setResultDataById(21, 1);
		}
		else if(nowMaxAtkDamege <= 30) {
			eventExecute.dao.setResultDataById(20, 1);
		}

		// Same for damage taken in IDs 30..39, except the low band is <=10, so 11..99 sets none.
		for(int i = 0 ; i < 10 ; i ++) {
			eventExecute.dao.setResultDataById(30 + i, 0);
		}
		if(nowMaxDamege >= 900) {
			eventExecute.dao.setResultDataById(35, 1);
		}
		else if(nowMaxDamege >= 700) {
			eventExecute.dao.setResultDataById(34, 1);
		}
		else if(nowMaxDamege >= 500) {
			eventExecute.dao.setResultDataById(33, 1);
		}
		else if(nowMaxDamege >= 300) {
			eventExecute.dao.setResultDataById(32, 1);
		}
		else if(nowMaxDamege >= 100) {
			eventExecute.dao.setResultDataById(31, 1);
		}
		else if(nowMaxDamege <= 10) {
			eventExecute.dao.setResultDataById(30, 1);
		}
	}

	// フェイントの素早さカウント
	private void countFeintBySpeed(bool isFeint, int waitTime) {
		// Both branches count a feint hit in the bucket; a feint that did not succeed also counts
		// an evasion.
		int waitIndex = BattleCalcUtil.getWaitIndex(waitTime);
		if(isFeint == false) {
			// フェイント被弾回数
			charaData.CNT_HIT_FEINT_BYSPEED[waitIndex] ++;
			// フェイント回避回数
			charaData.CNT_FEINT_KAIHI_BYSPEED[waitIndex] ++;
		}
		else {
			// フェイント成功回数
			charaData.CNT_HIT_FEINT_BYSPEED[waitIndex] ++;
		}
	}

	// 防御の素早さカウント
	private void countDiffenceBySpeed(bool isDiffence, int waitTime) {
		// Every call counts a bucket hit; only a manual defense also counts a defense success.
		int waitIndex = BattleCalcUtil.getWaitIndex(waitTime);
		if(isDiffence) {
			// 守る被弾
			charaData.CNT_HIT_BYSPEED[waitIndex] ++;
			// 守る成功
			charaData.CNT_DIFENSE_BYSPEED[waitIndex] ++;
		}
		else {
			// 守る被弾
			charaData.CNT_HIT_BYSPEED[waitIndex] ++;
		}
	}

	//--------------------------------------------------
	/// 使用した技の回数
	//--------------------------------------------------
	private List<BattleLog> logList = new List<BattleLog>();

	/// <summary>
	/// Returns the internal dictionary itself, so caller changes affect later counts.
	/// </summary>
	public Dictionary<int, int> getUseSkillMap() {
		return useSkillMap;
	}

	public int getUseSkillCountById(int skillId) {
		if(useSkillMap.ContainsKey(skillId)) {
			return useSkillMap[skillId];
		}
		return (0);
	}

	public int getMissSP() {
		return this.missSP;
	}

	public List<BattleLog> getLogList() {
		return this.logList;
	}

	/// <summary>
	/// Out-of-range indexes give null, so on an empty log getFirstSkillId and getLastSkillId return
	/// -1.
	/// </summary>
	public BattleLog getLog(int index) {
		if(index < 0) {return null;}
		if(index >= logList.Count) {return null;}
		return logList[index];
	}

	/// <summary>
	/// First logged skill of any kind, unlike getFirstAttackSkillId, which skips self-targeted
	/// skills and feints.
	/// </summary>
	public int getFirstSkillId() {
		BattleLog log = getLog(0);
		if(log == null) {return -1;}
		return log.SkillID;
	}

	private int firstAtackSkillId = -1;
	public int getFirstAttackSkillId() {
		return firstAtackSkillId;
	}

	public int getLastSkillId() {
		BattleLog log = getLog(this.logList.Count - 1);
		if(log == null) {return -1;}
		return log.SkillID;
	}
}
