/*
 * Decides on each update whether a battle character uses a skill or ability. Type -1 defers to the
 * player's BattleInput; any other type rolls dice for the character in slot 1 of bcdList. update
 * turns SP and battle state into a 1-in-se chance, then picks a skill ID from
 * AIParam.updateSkillHit, whose list repeats IDs so that a uniform random pick is weighted.
 * lateUpdate has to run after the flags are read, because it clears them. The nested AIParam turns
 * rank and the AI_ANALYSIS list into guard and feint percentages for each wait bucket, which
 * checkDiffenceAct and checFeintAct roll against.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BattleAI
{
	/// <summary>
	/// Per-update decision flags. update or setHirameki sets them, isSkill, isAbility and
	/// isHirameki read them, and lateUpdate clears all three.
	/// </summary>
	private bool actSkill, actAbility, actHirameki;
	/// <summary>
	/// Chosen skill ID. It stays -1 until update or setSkillID assigns one, and lateUpdate does not
	/// reset it, so it keeps the last pick.
	/// </summary>
	private int actSkillID = -1;
	public BattleAI.AIParam aiparam;
	public BattleManager b_mger;
	public BattleInput input;
	/// <summary>
	/// -1 means the player drives this character through input; any other value runs the dice-based
	/// AI.
	/// </summary>
	public int type;
	
	//カスタムコンストラクタ
	public static BattleAI create(BattleManager mger, BattleInput input, int type)
	{
		// インスタンス
		BattleAI ret = new BattleAI();
		ret.b_mger = mger;
		ret.input = input;
		ret.type = type;
		// init must run after b_mger and input are assigned, because it uses both.
		ret.init();
		return ret;
	}
	
	//初期化
	private void init()
	{
		// Only the player-driven type registers the named inputs that isSkill and isAbility poll.
		if (this.type == -1)
		{
			this.input.addInput("skill");
			this.input.addInput("action");
		}
		createAIParam(this.type);
	}

	private void createAIParam(int type)
	{
		// Type -1 keeps this default, whose guard and feint lists are empty.
		aiparam = new BattleAI.AIParam();
		if (type != -1)
		{
			// Parameters come from the character in slot 1, the same one update treats as the
			// enemy.
			CharaData enCharaData = b_mger.bcdList[1].charaData;
			aiparam = BattleAI.AIParam.create(enCharaData.Rank, enCharaData.AI_ANALYSIS, b_mger.isTutorial);
		}
	}
	
	//更新
	public void update()
	{
		// Type -1 does nothing here; its flags stay as lateUpdate left them, and isSkill and
		// isAbility read input instead.
		if (this.type != -1)
		{
			// Cleared here as well as in lateUpdate, so a previous decision does not carry over.
			this.actSkill = false;
			this.actAbility = false;
			//必殺技使用チェック
	
			BattleCharaData plCharaData = this.b_mger.bcdList[0];
			BattleCharaData enCharaData = this.b_mger.bcdList[1];
			
			// se is the denominator of the per-update skill chance 1/se, so higher SP gives a
			// smaller se. For example, SP 85 falls in the >80 band, giving se = 200 and a 1-in-200
			// chance. SP 99 or more gives se = 1, which means a use on every roll.
			int isp = enCharaData.charaData.SP;
			int se = 0;
			if (isp >= 99)
			{
				se = 1;
			}
			else if (isp > 90)
			{
				se = 100;
			}
			else if (isp > 80)
			{
				se = 200;
			}
			else if (isp > 70)
			{
				se = 300;
			}
			else if (isp > 60)
			{
				se = 400;
			}
			else if (isp > 50)
			{
				se = 500;
			}
			else if (isp > 40)
			{
				se = 600;
			}
			else if (isp > 30)
			{
				se = 700;
			}
			else if (isp <= 30)
			{
				se = 1000;
			}

			// These branches exclude each other and are checked in this order. Halving se doubles
			// the chance, and the stun or guard-break case takes precedence over the early and
			// late battle rules below.
			if (plCharaData.isStunStatus() || plCharaData.isGuardBreakStatus())
			{
				//硬直時は控えめに攻撃
				se = (int)((float)se * 0.5f);
			}
			//バトル開始5秒以内はワイドカッター使用率低め
			else if (b_mger.getBattleTime() <= 5 * 60 && enCharaData.getUseItemByID(BattleConst.ITEM_SENTE_HISSYOU) == 1)
			{
				// If the enemy's analysis log has no entries yet, se drops to 5% (200 becomes 10);
				// otherwise it drops to 20% (200 becomes 40).
				if (enCharaData.analysis.getLogList().Count < 1)
				{
					se = (int)((float)se * 0.05f);
				}
				else
				{
					se = (int)((float)se * 0.2f);
				}
			}
			else
			{
				//終盤に
				if (b_mger.getBattleTime() >= 5640
				    // かつ奥義カードかスーパー奥義カード持ち
				    && (enCharaData.getUseItemByID(BattleConst.ITEM_ROMAN) == 1
				    || enCharaData.getUseItemByID(BattleConst.ITEM_LAST_CHANCE) == 1
				    || enCharaData.getUseItemByID(BattleConst.ITEM_HONKI) == 1))
				{
					//控えめに使用する
					se = (int)((float)se * 0.05f);
				}
				else
				{
					// _skillS adds 1 for enemy status slot 22 and player slot 13, and subtracts 1
					// for enemy slot 12 and player slot 23, so it ranges from -2 to 2. Positive
					// totals shrink se, and negative totals grow it; for example, se 300 at -1
					// becomes 330.
					int _skillS = 0;
					if (enCharaData.statusList[22] > 0)
					{
						_skillS++;
					}
					if (enCharaData.statusList[12] > 0)
					{
						_skillS--;
					}
					if (plCharaData.statusList[13] > 0)
					{
						_skillS++;
					}
					if (plCharaData.statusList[23] > 0)
					{
						_skillS--;
					}
					if (_skillS >= 2)
					{
						se = (int)((float)se * 0.5f);
					}
					else if (_skillS >= 1)
					{
						se = (int)((float)se * 0.65f);
					}
					else if (_skillS >= 0)
					{
						se = (int)((float)se * 1.0f);
					}
					else if (_skillS >= -1)
					{
						se = (int)((float)se * 1.1f);
					}
					else
					{
						se = (int)((float)se * 1.2f);
					}
				}
			}
			// The truncating casts can leave 0 (for example, se 1 × 0.5), so se is floored at 1.
			se = se >= 1 ? se : 1;
			// The integer Random.Range excludes its upper bound, so this draws from 1..se and
			// succeeds with probability 1/se.
			if (UnityEngine.Random.Range(1, se + 1) == 1)
			{
				// Each skill ID appears as many times as its weight, so the uniform index pick
				// below favours heavier entries.
				List<int> skilllist = aiparam.updateSkillHit(b_mger);
				// Retries until it picks a non-negative ID. An empty list leaves actSkillID at its
				// previous value.
				while (true)
				{
					if (skilllist.Count < 1)
					{
						break;
					}
					// Tutorial phases 2–3 and 4–6 force fixed skill IDs instead of a random pick.
					if (b_mger.isTutorial)
					{
						if (b_mger.battleTutorial.phase == 2 || b_mger.battleTutorial.phase == 3)
						{
							this.actSkillID = 600;
							break;
						}
						if (b_mger.battleTutorial.phase == 4 || b_mger.battleTutorial.phase == 5 || b_mger.battleTutorial.phase == 6)
						{
							this.actSkillID = 601;
							break;
						}
					}
					this.actSkillID = skilllist[UnityEngine.Random.Range(0, skilllist.Count)];
					// An active skill lock with a non-negative ID overrides the random pick.
					if (enCharaData.isSkillLockStatus() && enCharaData.getSkillLockId() >= 0)
					{
						this.actSkillID = enCharaData.getSkillLockId();
					}
					if (actSkillID >= 0) { break; }
				}
				

				this.actSkill = true;
				// Before tutorial phase 2 no skill is used, even though an ID was already chosen.
				if (b_mger.isTutorial && b_mger.battleTutorial.phase < 2)
				{
					this.actSkill = false;
				}
			}

			//能力変化チェック
			int arprob = 0;

			//基礎能力6000分の1
			if (arprob >= UnityEngine.Random.Range(1, 6000 + 1))
			{
				this.actAbility = true;
			}
		}
	}
	
	/// <summary>
	/// Call this after the frame's flags have been consumed; actSkillID is left untouched.
	/// </summary>
	public void lateUpdate()
	{
		this.actSkill = false;
		this.actAbility = false;
		this.actHirameki = false;
	}
	
	/// <summary>
	/// Player-driven types poll the registered input; AI types return the flag that update set.
	/// </summary>
	public bool isSkill()
	{
		if (this.type == -1)
		{
			return this.input.isAction("skill");
		}
		return this.actSkill;
	}

	public void setSkillID(int id)
	{
		this.actSkillID = id;
	}

	public int getSkillID()
	{
		return this.actSkillID;
	}

	public void setHirameki(bool flag)
	{
		this.actHirameki = flag;
	}

	public bool isHirameki()
	{
		return this.actHirameki;
	}

	/// <summary>
	/// aiparam is rebuilt only when the type actually changes. Switching to -1 resets it to empty
	/// lists.
	/// </summary>
	public void changeAIType(int type)
	{
		int tmptype = this.type;
		this.type = type;
		if (tmptype != this.type)
		{
			createAIParam(type);
		}
	}
	
	public bool isAbility()
	{
		if (this.type == -1)
		{
			return this.input.isAction("action");
		}
		return this.actAbility;
	}

	/// <summary>
	/// 硬直に入るかどうか
	/// </summary>
	public bool checkDiffenceAct(int waitTime)
	{
		// Rolls 1..100 against the guard percentage for the wait bucket. The value is not clamped,
		// so 0 never passes and 100 or more always passes.
		int index = BattleCalcUtil.getWaitIndex(waitTime);
		int prob = this.aiparam.bougyoList[index];
		int dice = UnityEngine.Random.Range(1, 100 + 1);
		if (dice <= prob)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// フェイントするかどうか
	/// </summary>
	public bool checFeintAct(int waitTime, int skillid)
	{
		int index = BattleCalcUtil.getWaitIndex(waitTime);
		int prob = this.aiparam.feintList[index];
		int dice = UnityEngine.Random.Range(1, 100 + 1);
		// Skill IDs 513 and 607 lower the feint chance by 15 points before the value is clamped to
		// 1..100; for example, 60 becomes 45.
		if (skillid == 513 || skillid == 607)
		{
			prob -= 15;
		}
		prob = prob <= 100 ? prob : 100;
		prob = prob >= 1 ? prob : 1;
		if (dice <= prob)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Holds five percentages per list, indexed by BattleCalcUtil.getWaitIndex.
	/// </summary>
	public class AIParam
	{
		public List<int> bougyoList = new List<int>();
		public List<int> feintList = new List<int>();

		public static BattleAI.AIParam create(int rank, List<int> AI_analysis, bool isTutorial)
		{
			// インスタンス
			BattleAI.AIParam ret = new BattleAI.AIParam();
			ret.init(rank, AI_analysis, isTutorial);
			return ret;
		}

		private void init(int rank, List<int> AI_analysis, bool isTutorial)
		{
			this.updateBougyoList(rank, AI_analysis, isTutorial);
			this.updateFeintList(rank, AI_analysis, isTutorial);
		}

		private void updateBougyoList(int rank, List<int> AI_analysis, bool isTutorial)
		{
			bougyoList.Clear();

//			-----[防御と攻撃の妨害(フェイント)]-----

			List<int> defList = null;

			// diff scales the final guard percentages by rank, and defList sets a minimum for each
			// index. The tutorial overrides both.
			float diff = 1.0f;
			if (rank >= 3)
			{
				diff = 1.0f;
				defList = new List<int>(){20, 30, 40, 50, 60};
			}
			else
			if (rank == 2)
			{
				diff = 0.8f;
				defList = new List<int>(){10, 20, 30, 40, 50};
			}
			else
			if (rank == 1)
			{
				diff = 0.4f;
				defList = new List<int>(){10, 10, 10, 10, 10};
			}
			else
			{
				diff = 0.2f;
				defList = new List<int>(){10, 10, 10, 10, 10};
			}

			if (isTutorial)
			{
				diff = 0.1f;
				defList = new List<int>(){10, 10, 10, 10, 10};
			}

			int prob = 0;
			int dice = 10;
			int count = 0;
			// Each entry takes AI_analysis[ii] if it exists, or 10 if the list is shorter. A
			// negative value is replaced by 10 + 15 × ii. The result is raised to defList[ii] and
			// then scaled by diff. Example at rank 2 with {25, -1}: index 0 gives 25 → 20, index 1
			// gives 25 → 20, and index 2 gives max(10, 30) → 24.
			for (int ii = 0; ii < 5; ii++)
			{
				prob = defList[ii];
				if (ii >= AI_analysis.Count)
				{
					count = dice;
				}
				else
				{
					count = AI_analysis[ii];
				}
				if (count < 0)
				{
					count = dice + 15 * ii;
				}
				count = count >= prob ? count : prob;
				this.bougyoList.Add((int)((float)count * diff));
			}
		}

		private void updateFeintList(int rank, List<int> AI_analysis, bool isTutorial)
		{
			//レベル差によるフェイント確率(％)
			int prob = 0;

			//レベル差によるガード出現確率(％=カウントアップ)
			int dice = 10;
			int count = 0;

			feintList.Clear();
			
//			-----[防御と攻撃の妨害(フェイント)]-----
			
			if (rank >= 4)
			{
				prob = 70;
				dice = 70;
			}
			else
			if (rank == 3)
			{
				prob = 60;
				dice = 60;
			}
			else
			if (rank == 2)
			{
				prob = 50;
				dice = 50;
			}
			else
			if (rank == 1)
			{
				prob = 40;
				dice = 40;
			}
			else
			{
				prob = 35;
				dice = 35;
			}
			
			// Feint data sits at AI_analysis indexes 5–9. When index ii + 5 is past the end of the
			// list, or the value is negative, dice is used instead. Results are floored at prob
			// but not capped here. Example at rank 3: 80 stays 80, and 30 is raised to 60.
			for (int ii = 0; ii < 5; ii++)
			{
				if(ii >= AI_analysis.Count - 5)
				{
					count = dice;
				}
				else
				{
					count = AI_analysis[ii + 5];
				}
				if (count < 0)
				{
					count = dice;
				}
				
				count = count >= prob ? count : prob;
				this.feintList.Add(count);
			}
		}

		/// <summary>
		/// 命中率に合わせて使用候補を重み付けする
		/// </summary>
		public List<int> updateSkillHit(BattleManager b_mger)
		{
			// Returns an empty list when no skill in the enemy's SKILL_LIST has data.
			BattleCharaData enCharaData = b_mger.bcdList[1];
			BattleCharaData plCharaData = b_mger.bcdList[0];
			List<int> ret = new List<int>();
			for (int ii = 0; ii < enCharaData.charaData.SKILL_LIST.Count; ii++)
			{
				int id = enCharaData.charaData.SKILL_LIST[ii];
				SkillData sdata = b_mger.userData.getSkillDataById(id);
				if (sdata == null)
				{
					continue;
				}
				// Feint skills are weighted by 100 minus the feint percentage for their wait time:
				// 4 copies at 20 or above, 3 below that.
				if (sdata.FEINT == 1)
				{
					int index = BattleCalcUtil.getWaitIndex(sdata.WAIT_TIME);
					int hit = 100 - this.feintList[index];
					if (hit >= 40)
					{
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
					}
					else
					if (hit >= 20)
					{
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
					}
					else
					if (hit >= 2)
					{
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
					}
					else
					{
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
					}
				}
				else
				{
					// cdata may be null, in which case its correction term is 0.
					BattleCorrectionData cdata = enCharaData.getSkillCorDataById(sdata.ID);
					int hit = BattleCalcUtil.getHit(enCharaData.charaData.HIT, plCharaData.charaData.KAIHI, enCharaData.corData.HIT, plCharaData.corData.KAIHI, sdata.HIT, cdata != null ? cdata.HIT : 0);
					// Non-feint skills use the hit rate clamped to 1..99. A rate of 70 or more
					// gives 4 copies, plus 4 more at IRYOKU 80+ or 2 more at IRYOKU 50+. A rate of
					// 20–69 gives 4, 2–19 gives 2, and 1 gives 1. Example: hit 75 with IRYOKU 60
					// adds 6 copies.
					hit = hit <= 99 ? hit : 99;
					hit = hit >= 1 ? hit : 1;
					if (hit >= 70)
					{
						//-----[交戦上限アツアリ]------
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
						if (sdata.IRYOKU >= 80)
						{
							ret.Add(sdata.ID);
							ret.Add(sdata.ID);
							ret.Add(sdata.ID);
							ret.Add(sdata.ID);
						}
						else
						if (sdata.IRYOKU >= 50)
						{
							ret.Add(sdata.ID);
							ret.Add(sdata.ID);
						}
					}
					else
					if (hit >= 40)
					{
						//-----[交戦上限アリ]------
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
					}
					else
					if (hit >= 20)
					{
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
					}
					else
					if (hit >= 2)
					{
						ret.Add(sdata.ID);
						ret.Add(sdata.ID);
					}
					else
					{
						ret.Add(sdata.ID);
					}
				}
			}
			return ret;
		}
	}
}
