/*
 * Static formulas for battle numbers: guard reduction, hit and critical percentages, HP damage
 * through two lazily built lookup tables, correction multipliers, SP damage and wait-time buckets.
 * Rate and damage clamping is left to callers such as BattleActionData.calcDamege.
 * drawAllSkillParam and drawSkillParam reuse the same formulas to simulate attacks for each skill
 * over a 5x5 grid of attack and defense values and write the averages to a tab-separated file.
 */
using System.Collections.Generic;

public class BattleCalcUtil {

	//--------------------------------------------------
	/// 一定数値のダメージ計算
	//--------------------------------------------------
	// 防御のダメージ
	public static int getGuardNodamege(int target_bougyoLv) {
		// Truncates: level 10 -> 15, level 7 -> 13.
		return (int)(10f + target_bougyoLv * 0.5f);
	}

	// 命中率計算
	public static int getHit(int user_hit, int target_kaihi
		, int user_col_hit, int target_col_kaihi, int skill_hit, int skill_col_hit) {
		// Example: user 30, target evasion 20, skill 90, corrections 0: fint 8, kaiint 2, result
		// 90 + 8 - 10 - 2 = 86; the caller clamps it.
		float f = user_hit - target_kaihi;
		int fint = (int)(f * 0.8f);
		int kaiint = (int)(target_kaihi * 0.1f);
		int result = skill_hit + fint - 10 - kaiint;
		result = result + (user_col_hit - target_col_kaihi);
		result = result + skill_col_hit;
		return result;
	}

	// クリティカル計算
	public static int getCritical(int user_critical, int target_critical
		, int user_col_critical, int target_col_critical_kaihi, int skill_critical, int skill_col_critical) {
		// Example: user 10 -> 6, target 5 -> 2, skill 5 -> 9 before corrections.
		int user_cr     = UnityEngine.Mathf.RoundToInt(user_critical * 0.6f);
		int target_cr   = UnityEngine.Mathf.RoundToInt(target_critical * 0.4f);

		int result = skill_critical + user_cr - target_cr;
		result = result + (user_col_critical - target_col_critical_kaihi);
		result = result + skill_col_critical;
		return result;
	}

	// ヒットポイントのダメージ計算
	private static List<int> atkTable;
	private static List<int> defTable;
	public static int getHPDamege(int atk, int def, bool iscritical, int user_critical
							, int skillLv, int enemySkillLv
							, int taikakuLv, int enemyTaikakuLv, int iryoku) {
		int result = 0;

		// 技Lvの計算
		int inc_atk_list = 0;
		int atk_skill = 0;
		// Opposing skill level squared times 0.06, capped at 50: level 20 -> 24, level 30 -> 50.
		// The attacker's level minus this, floored at 0, raises atkLv.
		atk_skill = (int)(enemySkillLv * (0.06f * enemySkillLv));
		atk_skill = (atk_skill <= 50) ? (atk_skill) : (50);
		inc_atk_list = skillLv - atk_skill;
		inc_atk_list = inc_atk_list >= 0 ? inc_atk_list : 0;

		// クリティカルボーナス
		int addCritical = 0;
		if(iscritical) {
			addCritical = UnityEngine.Mathf.RoundToInt(user_critical * 0.4f);
		}

		// 体格レベルの計算
		int taikakuResult = enemyTaikakuLv - taikakuLv / 3;
		taikakuResult = taikakuResult <= 50 ? taikakuResult : 50;
		taikakuResult = taikakuResult >= 0 ? taikakuResult : 0;

		// 攻撃力テーブル
		int atkLv = ((atk + addCritical) * 3 + inc_atk_list * 2 * 1) / 4;		// 0～
		int defLv = (def * 7 + taikakuResult * 2 * 3) / 10;					// 0～

		// テーブル作成
		if(atkTable == null) {
			atkTable = new List<int>();
			float addAtk = 76;
			for(int i = 0 ; i < 200 ; i ++) {
				addAtk += UnityEngine.Mathf.Pow(1.016f, i);
				atkTable.Add((int)(addAtk * 10));
			}
		}
		if(defTable == null) {
			defTable = new List<int>();
			float addDef = -20;
			for(int i = 0 ; i < 200 ; i ++) {
				addDef += UnityEngine.Mathf.Pow(1.011f, i);
				defTable.Add((int)(addDef * 10));
			}
		}

		// atkLvとdefLvの補正
		if(atkLv < 0) {atkLv = 0;}
		if(defLv < 0) {defLv = 0;}
		if(atkLv > atkTable.Count - 1) {atkLv = atkTable.Count - 1;}
		if(defLv > defTable.Count - 1) {defLv = defTable.Count - 1;}

		// ダメージ
		int dmg = atkTable[atkLv] - defTable[defLv];
		dmg = (dmg/10 >= 10) ? (dmg/10) : (10);
		result = dmg * (iryoku * 2) / 100;

		return result;
	}

	// 上記計算で求められたdamegeに乗算させる補正値
	public static float getHPDamegeAddSPCorrectionRate(int user_cor_atk, int target_cor_def, int skill_cor_atk) {
		// Example: 100 + 10 - 5 + 0 = 105 -> 1.05.
		float rate = (100 + user_cor_atk - target_cor_def + skill_cor_atk) * 0.01f;
		return (rate);
	}

	// スペシャルポイントのダメージ計算
	public static int getSPDamege(int skill_down) {
		// SP damage is the skill's SPDOWN unchanged.
		int result = skill_down;
		return result;
	}

	// 上記計算で求められたdamegeに乗算させる補正値
	public static float getSPDamegeAddSPCorrectionRate(int user_cor_down) {
		// Example: user_cor_down 10 -> 1.1.
		float rate = (100 + user_cor_down) * 0.01f;
		return (rate);
	}

	// waitIndex
	public static int getWaitIndex(int waitTime) {
		// Five buckets: <15 -> 0, 15..29 -> 1, 30..39 -> 2, 40..49 -> 3, 50 and above -> 4.
		int index = 0;
		if(waitTime < 15) {
			index = 0;
		}
		else if(waitTime < 30) {
			index = 1;
		}
		else if(waitTime < 40) {
			index = 2;
		}
		else if(waitTime < 50) {
			index = 3;
		}
		else {
			index = 4;
		}
		return index;
	}

	//--------------------------------------------------
	/// 確認用関数
	//--------------------------------------------------
	public static void drawAllSkillParam() {
		// Column DHP_a_d holds attack a and defense d; defense is the outer loop, matching
		// drawSkillParam's order.
		string text_csv = "ID,Name,LV";
		// ヒットポイントのダメージ
		for(int x = 0 ; x < 5 ; x ++) {
			for(int y = 0 ; y < 5 ; y ++) {
				int xx = 20 + 20 * y;
				int yy = 20 + 20 * x;
				text_csv = text_csv + ",DHP_" + xx + "_" + yy;
			}
		}
		// スペシャルポイントのダメージ
		text_csv = text_csv + ",DSP";
		text_csv = text_csv + "\n";

		UserData userData = UserData.create("SkillData");
		foreach(SkillData sd in userData.SkillDataList) {
			// Skills with an empty name are skipped.
			if(string.Empty.Equals(sd.Name)) {
				continue;
			}

			text_csv = text_csv + drawSkillParam(sd) + "\n";
		}
		// Every comma becomes a tab, including any inside skill names.
		text_csv = text_csv.Replace(",", "\t");

		FileUtil.writeText(FileUtil.getSaveDataPath("SkillDataParam.csv"), text_csv);
	}
	/// <summary>
	/// Both sides use fixed stats of 20 with skill and build levels 0; only attacker ATK and target
	/// DEF vary over 20..100. target_bougyoLv 70 is used only for the feint hit rate.
	/// </summary>
	public static string drawSkillParam(SkillData sd) {
		List<float> totalHpDamegeBySPList = new List<float>();
		List<float> totalSpDamegeBySPList = new List<float>();
		for(int defIndex = 0 ; defIndex < 5 ; defIndex ++) {
			for(int atkIndex = 0 ; atkIndex < 5 ; atkIndex ++) {
				// 技データ用意
				CharaData charaData = null;
				BattleCorrectionData cor_data = null;
				int use_skillLv = 0;
				int use_taikakuLv = 0;
				{
					CharaData chara = CharaData.create();
					chara.SP = 50;
					// 性格補正
					chara.ATK = 20;
					chara.DEF = 20;
					chara.HIT = 20;
					chara.KAIHI = 20;
					chara.SP_KAIHUKU = 20;
					chara.CRITICAL = 0;

					BattleCorrectionData usr_cor = new BattleCorrectionData();
					usr_cor.updateCorrection(chara.SP);

					charaData = chara;
					cor_data = usr_cor;
				}
				CharaData targetData = null;
				BattleCorrectionData target_cor_data = null;
				int target_skillLv = 0;
				int target_taikakuLv = 0;
				int target_bougyoLv = 70;
				{
					CharaData chara = CharaData.create();
					chara.SP = 50;
					// 性格補正
					chara.ATK = 20;
					chara.DEF = 20;
					chara.HIT = 20;
					chara.KAIHI = 20;
					chara.SP_KAIHUKU = 20;
					chara.CRITICAL = 0;

					BattleCorrectionData target_cor = new BattleCorrectionData();
					target_cor.updateCorrection(chara.SP);

					targetData = chara;
					target_cor_data = target_cor;
				}
				charaData.ATK = 20 + 20 * atkIndex;
				targetData.DEF = 20 + 20 * defIndex;

				// 技のダメージ値を求める
				int time = 0;
				int hpDamegeSum = 0;
				int spDamegeSum = 0;
				float totalHpDamege = 0;
				float totalSpDamege = 0;
				int cnt = 0;
				// Reseeding with 0 gives each grid cell the same random sequence and also resets
				// Unity's global random state.
				UnityEngine.Random.InitState(0);
				// 10000回の攻撃を行い平均値を求める
				while(time < 10000) {
					// ヒット判定
					// 命中率計算
					int hit_rate = BattleCalcUtil.getHit(charaData.HIT, targetData.KAIHI
						, cor_data.HIT, target_cor_data.KAIHI, sd.HIT, 0);
					// Feints ignore getHit: 100 - 70 gives a 30% rate before clamping.
					if(sd.FEINT == 1) {
						hit_rate = 100 - target_bougyoLv;
					}
					// ヒットの最大概念確立は95% 最低の確率は5%
					hit_rate = (hit_rate <= 95) ? (hit_rate) : (95);
					hit_rate = (hit_rate >= 5)  ? (hit_rate) : (5);
					bool hit = hit_rate >= UnityEngine.Random.Range(1, 101);

					// クリティカル
					// クリティカル判定
					int cr_rate = BattleCalcUtil.getCritical(charaData.CRITICAL, targetData.CRITICAL
						, cor_data.CRITICAL, target_cor_data.CRITICAL_KAIHI, sd.CRITICAL, 0);
					// クリティカルの最大概念確立は99% 最低の確率は0%
					cr_rate = (cr_rate <= 99) ? (cr_rate) : (99);
					cr_rate = (cr_rate >= 0)  ? (cr_rate) : (0);
					bool cr = cr_rate >= UnityEngine.Random.Range(1, 101);

					// ヒットポイントのダメージ
					int damege = 0;
					int damege_sp = 0;
					// HPダメージ計算
					damege = BattleCalcUtil.getHPDamege(charaData.ATK, targetData.DEF, cr, charaData.CRITICAL
						, use_skillLv, target_skillLv
						, use_taikakuLv, target_taikakuLv, sd.IRYOKU);
					float corRateSP = BattleCalcUtil.getHPDamegeAddSPCorrectionRate(cor_data.IRYOKU
									, target_cor_data.BOUGYO, 0);
					damege = (int)(damege * corRateSP);

					if(cr) {
						damege = (int)(damege * 1.5f);
					}
					if(sd.IRYOKU > 0) {
						damege = damege + UnityEngine.Random.Range(0, 6);
					}

					// SPダメージ計算
					damege_sp = BattleCalcUtil.getSPDamege(sd.SPDOWN);
					float corRateSPPoint = BattleCalcUtil.getSPDamegeAddSPCorrectionRate(
									  cor_data.SP_DOWN_ATK);
					damege_sp = (int)(damege_sp * corRateSPPoint);

					if(cr) {
						damege_sp = (int)(damege_sp * 1.25f);		// 1.25倍になる
					}

					// Unlike calcDamege, a miss zeroes damage here and the 999 and 99 caps are not
					// applied.
					if(sd.TYPE == 1 || !hit) {
						damege = 0;
						damege_sp = 0;
					}

					hpDamegeSum += damege;
					spDamegeSum += damege_sp;
					// The loop runs until 10000 SP has been spent, so the averages below are
					// damage per 100 SP: 50000 total over 10000 SP -> 500.
					time += sd.SP;
					cnt ++;
				}
				totalHpDamege = ((float)hpDamegeSum / (float)time) * 100;
				totalSpDamege = ((float)spDamegeSum / (float)time) * 100;

				totalHpDamegeBySPList.Add(totalHpDamege);
				totalSpDamegeBySPList.Add(totalSpDamege);
			}
		}

		{
			// csv用文字列作成
			string str = string.Empty + sd.ID + "," + sd.Name + "," + sd.LV;
			// All 25 HP cells are written, but only the first grid cell's SP value.
			for(int i = 0 ; i < 25 ; i ++) {
				str = str + "," + totalHpDamegeBySPList[i];
			}
			{
				str = str + "," + totalSpDamegeBySPList[0];		// スペシャルポイントのダメージ
			}

			return str;
		}
	}
}
