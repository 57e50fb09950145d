/*
 * Holds one pending battle action: who acts, on whom, with which skill, the wait counters that
 * pace it, and the outcome of its rolls. create picks the target from the skill type and resets
 * flags and counters. calcDamege then rolls hit, critical and added effect and computes clamped HP
 * and SP damage through BattleCalcUtil, leaving results in public fields. In online play
 * setOnlineData overwrites the defense, feint, hit and critical flags with the other side's values
 * and stores its damage in separate online_ fields, leaving damege and damege_sp as they were.
 */
using System.Collections.Generic;

//====================================================================================================
/// <summary>
/// バトル行動オブジェクト
/// </summary>
//====================================================================================================
public class BattleActionData {

	//--------------------------------------------------
	/// 非表示
	//--------------------------------------------------
	public List<BattleCharaData> bcdList;
	/// <summary>
	/// Entries of bcdList at indexes user and target; create sets them together with those indexes.
	/// </summary>
	public BattleCharaData bcd_user;
	public BattleCharaData bcd_target;

	public int user;
	public int target;
	public SkillData sd;

	public int wait_count;
	public int action_wait_count;

	public int add_waitTime;
	public int action_end_wait_count;

	public bool isDraw;
	public bool isDefense;
	public bool isFeint;

	public bool isGuts;

	public bool isCalc;
	public bool isViewSkillLabel;
	public bool isActionWaitSE;
	public bool isActionInit;

	/// <summary>
	/// Stays -1 until calcDamege copies the skill's ADDEFFECT into it.
	/// </summary>
	public int addeffect = -1;

	//--------------------------------------------------
	/// オンライン
	//--------------------------------------------------
	public int online_delay_count;

	public int online_delay;

	public int online_wait_count;

	public int online_damege;
	public int online_damege_sp;
	public bool online_isAct;
	public bool online_isGuts;

	//--------------------------------------------------
	/// コンストラクタ
	//--------------------------------------------------
	public BattleActionData() {}

	/// <summary>
	/// Assumes a two-sided battle: a skill whose TYPE is not 1 targets the other side ((user + 1) %
	/// 2, so 0 -&gt; 1 and 1 -&gt; 0), and TYPE 1 targets the user itself. bcdList needs entries at
	/// both resulting indexes.
	/// </summary>
	public static BattleActionData create(List<BattleCharaData> bcdList
		, int user
		, SkillData sd) {
		BattleActionData bad = new BattleActionData();
		bad.user = user;
		bad.target = ((sd.TYPE) != 1) ? ((user + 1) % 2) : (user);

		bad.bcdList = bcdList;
		bad.bcd_user = bcdList[user];
		bad.bcd_target = bcdList[bad.target];
		bad.sd = sd;

		bad.wait_count = 0;
		bad.action_wait_count = 0;
		bad.action_end_wait_count = 0;

		bad.isDraw = false;
		bad.isDefense = false;
		bad.isFeint = false;

		// オンライン用
		bad.online_isAct = false;
		// Fields not set here, such as add_waitTime, isGuts and the other online counters, keep
		// their zero or false defaults because the object is new.
		bad.online_delay = 4;

		bad.isCalc = false;
		bad.isViewSkillLabel = false;
		bad.isActionWaitSE = false;
		bad.isActionInit = false;
		// sp starts as the skill's SP cost.
		bad.sp = sd.SP;
		return bad;
	}

	//--------------------------------------------------
	/// ダメージ計算
	//--------------------------------------------------
	// 技Level、自分の技Lv、相手の技Lv、相手の体格Lv
	public int sp;
	public int damege;
	public int damege_sp;
	public bool hit;
	public bool cri;
	public bool eff;
	public int nodamege;
	/// <summary>
	/// Each level defaults to 1 when the character's level list is too short, and every target-side
	/// level stays 1 on self-targeted skills. nodamege comes from the target's index 1 level; for
	/// example level 10 gives 10 + 5 = 15.
	/// </summary>
	public void calcDamege() {
		// 技の情報取得
		int use_skillLv = 1;
		int target_skillLv = 1;
		if(sd.Icon < bcd_user.charaData.LV_OF_SKILL_LIST.Count) {
			use_skillLv = bcd_user.charaData.LV_OF_SKILL_LIST[sd.Icon];
		}
		if(user != target) {
			if(sd.Icon < bcd_target.charaData.LV_OF_SKILL_LIST.Count) {
				target_skillLv = bcd_target.charaData.LV_OF_SKILL_LIST[sd.Icon];
			}
		}
		int target_bougyoLv = 1;
		if(user != target) {
			if(1 < bcd_target.charaData.LV_OF_SKILL_LIST.Count) {
				target_bougyoLv = bcd_target.charaData.LV_OF_SKILL_LIST[1];
			}
		}
		nodamege = BattleCalcUtil.getGuardNodamege(target_bougyoLv);

		int use_taikakuLv = 1;
		if(user != target) {
			if(13 < bcd_user.charaData.LV_OF_SKILL_LIST.Count) {
				use_taikakuLv = bcd_user.charaData.LV_OF_SKILL_LIST[13];
			}
		}
		int target_taikakuLv = 1;
		if(user != target) {
			if(13 < bcd_target.charaData.LV_OF_SKILL_LIST.Count) {
				target_taikakuLv = bcd_target.charaData.LV_OF_SKILL_LIST[13];
			}
		}

		// 補正値の取得
		BattleCorrectionData skillCor = bcd_user.getSkillCorDataById(sd.ID);

		// ヒット判定
		int hitRate = BattleCalcUtil.getHit(bcd_user.charaData.HIT, bcd_target.charaData.KAIHI
						, bcd_user.corData.HIT, bcd_target.corData.KAIHI, sd.HIT
						, ((skillCor != null) ? (skillCor.HIT) : (0)));
		// Clamped to 5..95; Range(1, 101) returns 1..100, so a rate of 95 hits on 95 of the 100
		// possible rolls.
		hitRate = (hitRate <= 95) ? (hitRate) : (95);
		hitRate = (hitRate >= 5) ? (hitRate) : (5);
		this.hit = hitRate >= UnityEngine.Random.Range(1, 101);

		// クリティカル判定
		int crRate = BattleCalcUtil.getCritical(bcd_user.charaData.CRITICAL, bcd_target.charaData.CRITICAL
						, bcd_user.corData.CRITICAL, bcd_target.corData.CRITICAL_KAIHI
						, sd.CRITICAL, ((skillCor != null) ? (skillCor.CRITICAL) : (0)));
		// Clamped to 0..99; a rate of 0 never crits because the roll is at least 1.
		crRate = (crRate <= 99) ? (crRate) : (99);
		crRate = (crRate >= 0)  ? (crRate) : (0);
		this.cri = crRate >= UnityEngine.Random.Range(1, 101);

		// 追加効果発動判定
		this.addeffect = sd.ADDEFFECT;
		// With no added effect the rate is 0, so eff is false; eff is rolled independently of hit.
		int effRate = sd.ADDEFFECT <= 0 ? 0 : sd.ADDEFFECT_HIT;
		this.eff = effRate >= UnityEngine.Random.Range(1, 101);

		// ヒットポイントのダメージ
		this.damege = BattleCalcUtil.getHPDamege(bcd_user.charaData.ATK, bcd_target.charaData.DEF
							, cri, bcd_user.charaData.CRITICAL, use_skillLv, target_skillLv
							, use_taikakuLv, target_taikakuLv, sd.IRYOKU);
		float corRate = BattleCalcUtil.getHPDamegeAddSPCorrectionRate(bcd_user.corData.IRYOKU
						, bcd_target.corData.BOUGYO
						, ((skillCor != null) ? (skillCor.IRYOKU) : (0)));
		// Order matters: correction multiply, then critical x1.5, then a random 0..5 only for
		// positive IRYOKU, then clamp 0..999. Example: base 100, corRate 1.1 -> 110, critical ->
		// 165, final 165..170.
		damege = (int)(damege * corRate);
		damege = (!cri) ? (damege) : ((int)(damege * 1.5f));
		if(sd.IRYOKU > 0) {
			damege = damege + UnityEngine.Random.Range(0, 6);
		}
		damege = (damege <= 999) ? (damege) : (999);
		damege = (damege >= 0)  ? (damege) : (0);

		// スペシャルポイントのダメージ
		this.damege_sp = BattleCalcUtil.getSPDamege(sd.SPDOWN);
		float corRateSP = BattleCalcUtil.getSPDamegeAddSPCorrectionRate(
						  bcd_user.corData.SP_DOWN_ATK);
		damege_sp = (int)(damege_sp * corRateSP);
		// SP damage: SPDOWN times correction, critical x1.25, clamped 0..99. Example: SPDOWN 20
		// with SP_DOWN_ATK 10 -> 22, critical -> 27.
		damege_sp = (!cri) ? (damege_sp) : ((int)(damege_sp * 1.25f));
		damege_sp = (damege_sp <= 99) ? (damege_sp) : (99);
		damege_sp = (damege_sp >= 0)  ? (damege_sp) : (0);

		// Self-targeted skills deal no damage, but hit and cri were still rolled; a miss does not
		// zero either damage value here.
		if(sd.TYPE == 1) {
			damege = 0;
			damege_sp = 0;
		}

		UnityEngine.Debug.Log(sd.Name
			+ "= damege:" + damege
			+ " sp:" + damege_sp
			+ " hit:" + hitRate + "%->" + this.hit.ToString()
			+ " cri:" + crRate + "%->" + this.cri.ToString()
		);
	}

	/// <summary>
	/// Marks the action as online-resolved; remote damage goes to online_damege fields while the
	/// flags replace the locally rolled ones.
	/// </summary>
	public void setOnlineData(int oDamege, int oDamegeSP
				, bool oDifense, bool oFeint, bool oHit, bool oCri, bool oGuts) {
		online_isAct = true;

		// 相手側の情報から自分のダメージを更新する
		online_damege = oDamege;
		online_damege_sp = oDamegeSP;
		this.isDefense = oDifense;
		this.isFeint = oFeint;
		this.hit = oHit;
		this.cri = oCri;
		this.online_isGuts = oGuts;
	}
}
