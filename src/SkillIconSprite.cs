/*
 * Draws one skill card: a background frame at scale 2 with the skill's icon, name, SP cost, power
 * and SP-reduction grades, and hit and critical rows, plus a transparent button over the card.
 * create stores the skill and builds every child at once. Child offsets are multiplied by the
 * frame's scale, so they stay aligned with it. A null skill gives an empty card with the icon
 * hidden. drawInitValue shows base values, changeSkillData swaps the skill, and update shows
 * battle odds against a target and greys out unusable skills.
 */
using UnityEngine;

/// <summary>
/// スキルアイコンスプライト描画＆操作クラス
/// </summary>
public class SkillIconSprite : BaseSprite
{
	#region VARIABLE

    // スキルデータ
    public SkillData skillData;
    // ダミースキルデータ
    public SkillData dummyData;
	// ボタン
	public GameButton btn;
	// 背景
	public GameSprite back;
	// アイコン
	public GameSprite icon;
    // SP値
    public GameLabel l_sp;
    // 威力値
    public GameLabel l_atk;
    // SPDown
    public GameLabel l_down;
    // 命中
    public GameLabel l_hit;
    public GameLabel l_hit_val;
    public GameLabel l_hit_per;
    // クリティカル
    public GameLabel l_cri;
    public GameLabel l_cri_val;
    public GameLabel l_cri_per;
    // スキル名
    public GameLabel l_name;
    #endregion

	#region FUNCTION
	//========================================
	
	/// <summary>
	/// 生成関数
	/// </summary>
	public static SkillIconSprite create(SkillData sd)
	{
		GameObject gameObject = new GameObject("SkillIconSprite");
		SkillIconSprite script = gameObject.AddComponent<SkillIconSprite>();

		// skillData must be set before init, because init reads it to fill every label.
		script.skillData = sd;
		script.setObjectType(script.GetType());

        script.init();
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

    /// <summary>
    /// 初期化
    /// </summary>
    private void init()
    {
        // patternIndex and str are reused as scratch values for each child built below.
        int patternIndex = 0;
        string str = string.Empty;

        Camera camera = GameObject.Find ("Main Camera").GetComponent<Camera>();

        // 背景の生成
        back = GameSprite.create("system/skillicon");
        // Each child below is placed at a multiple of this scale, so changing it moves the whole
        // layout together.
        back.setScale(2, 2);
        // パターン変更
        back.setPattern(0);
        back.setPosition(0, 0, -10);
        addChild(back);

        // アイコン
        patternIndex = skillData != null ? skillData.Icon : 0;
        // A null skill uses icon pattern 0; the icon is then hidden at the end of init.
        icon = GameSprite.create("system/icon");
        icon.setScale(3, 3);
        icon.setPosition(10 * back.getScale().x, - 20 * back.getScale().y, -10);
        icon.setPattern(patternIndex);
        icon.setParentCopyColor(true);
        back.addChild(icon);
        

        // スキル名ラベル
        str = skillData != null ? skillData.Name : string.Empty;
        // The name is centered across the top of the card in a smaller font.
        l_name = GameLabel.create("defult", 14, true, str);
        l_name.setAnchor(TextAnchor.UpperCenter);
        l_name.setColor(ColorUtil.colorRGB255(255, 255, 255, 1.0f));
        l_name.setShadowColor(ColorUtil.colorRGB255(0, 0, 0, 1.0f));
        l_name.setPosition(35 * back.getScale().x, -4 * back.getScale().y, -10);
        l_name.setParentCopyColor(true);
        back.addChild(l_name);
        
        // SP値ラベル
        str = skillData != null ? "" + skillData.SP : string.Empty;
        l_sp = GameLabel.create("defult", 32, false, str);
        l_sp.setAnchor(TextAnchor.UpperRight);
        l_sp.setColor(ComColor.TEXT_WHITE);
        l_sp.setPosition(66 * back.getScale().x, -16 * back.getScale().y, -10);
        l_sp.setParentCopyColor(true);
        back.addChild(l_sp);
        
        // 威力
        str = skillData != null ? "" + getATKString(skillData.IRYOKU) : string.Empty;
        l_atk = GameLabel.create("defult", 32, false, str);
        l_atk.setAnchor(TextAnchor.LowerLeft);
        l_atk.setColor(ComColor.TEXT_WHITE);
        l_atk.setPosition(6 * back.getScale().x, -64 * back.getScale().y, -10);
        l_atk.setParentCopyColor(true);
        back.addChild(l_atk);

        // SP減少量
        str = skillData != null ? "" + getSPDownString(skillData.SPDOWN) : string.Empty;
        l_down = GameLabel.create("defult", 32, false, str);
        l_down.setAnchor(TextAnchor.LowerRight);
        l_down.setColor(ComColor.TEXT_WHITE);
        l_down.setPosition(66 * back.getScale().x, -64 * back.getScale().y, -10);
        l_down.setParentCopyColor(true);
        back.addChild(l_down);

        // 命中
        l_hit = GameLabel.create("defult", 32, false, "HIT");
        l_hit.setAnchor(TextAnchor.UpperLeft);
        l_hit.setColor(ComColor.TEXT_WHITE);
        l_hit.setPosition(6 * back.getScale().x, -66 * back.getScale().y, -10);
        l_hit.setParentCopyColor(true);
        back.addChild(l_hit);
        // Shows the skill's base hit rate, or "-" when there is no skill; update replaces it with
        // battle odds.
        str = skillData != null ? "" + skillData.HIT : "-";
        l_hit_val = GameLabel.create("defult", 32, false, str);
        l_hit_val.setAnchor(TextAnchor.UpperRight);
        l_hit_val.setColor(ComColor.TEXT_WHITE);
        l_hit_val.setPosition(58 * back.getScale().x, -66 * back.getScale().y, -10);
        l_hit_val.setParentCopyColor(true);
        back.addChild(l_hit_val);
        // The percent-sign labels stay empty until update fills them. They sit 14 lower than the
        // value row in a smaller font, to the right of the value.
        l_hit_per = GameLabel.create("defult", 16, false, string.Empty);
        l_hit_per.setAnchor(TextAnchor.UpperRight);
        l_hit_per.setColor(ComColor.TEXT_WHITE);
        l_hit_per.setPosition(66 * back.getScale().x,  - 66 * back.getScale().y - 14, -10);
        l_hit_per.setParentCopyColor(true);
        back.addChild(l_hit_per);

        // クリティカル
        l_cri = GameLabel.create("defult", 32, false, "CRI");
        l_cri.setAnchor(TextAnchor.UpperLeft);
        l_cri.setColor(ComColor.TEXT_WHITE);
        l_cri.setPosition(6 * back.getScale().x, -86 * back.getScale().y, -10);
        l_cri.setParentCopyColor(true);
        back.addChild(l_cri);
        str = skillData != null ? "" + skillData.CRITICAL : "-";
        l_cri_val = GameLabel.create("defult", 32, false, str);
        l_cri_val.setAnchor(TextAnchor.UpperRight);
        l_cri_val.setColor(ComColor.TEXT_WHITE);
        l_cri_val.setPosition(58 * back.getScale().x, -86 * back.getScale().y, -10);
        l_cri_val.setParentCopyColor(true);
        back.addChild(l_cri_val);
        l_cri_per = GameLabel.create("defult", 16, false, string.Empty);
        l_cri_per.setAnchor(TextAnchor.UpperRight);
        l_cri_per.setColor(ComColor.TEXT_WHITE);
        l_cri_per.setPosition(66 * back.getScale().x,  - 86 * back.getScale().y - 14, -10);
        l_cri_per.setParentCopyColor(true);
        back.addChild(l_cri_per);

        // ボタンの生成
        btn = GameButton.create(camera, new Vector2(136, 208));
        btn.setPosition(2, -2, -20);
        btn.setActionType(GameButton.ACTION_TYPE.DOWN_START);
        // 色を透明
        btn.setNormalColor(ColorUtil.colorRGB255(0, 0, 0, 0.0f));
        btn.setTouchColor(ColorUtil.colorRGB255(0, 0, 0, 0.0f));
        back.addChild(btn);

        // The icon is shown only when a skill is set.
        if (skillData == null) {
            icon.setVisible(false);
        } else {
            icon.setVisible(true);
        }
    }

    /// <summary>
    /// スキルデータを変更し、更新
    /// </summary>
    public void changeSkillData(SkillData sd)
    {
        // Refreshes the icon, SP, grades and name, and resets the HIT caption. The hit and
        // critical value labels are not rewritten here, except that a feint skill blanks the hit
        // value, so drawInitValue or update must follow to show those values.
        this.skillData = sd;
        // パターン変更
        icon.setPattern(skillData != null ? skillData.Icon : 0);
        // SP
        l_sp.setText(skillData != null ? "" + skillData.SP : string.Empty);
        // 威力
        l_atk.setText(skillData != null ? "" + getATKString(skillData.IRYOKU) : string.Empty);
        // SPDown
        l_down.setText(skillData != null ? "" + getSPDownString(skillData.SPDOWN) : string.Empty);
        // スキル名
        l_name.setText(skillData != null ? "" + skillData.Name : string.Empty);
        // 命中
        l_hit.setText("HIT");

        // Feintの有無
        if (skillData == null) {
            icon.setVisible(false);
        } else {
            icon.setVisible(true);
            // A skill with FEINT equal to 1 shows FEINT instead of HIT, with no hit number.
            if(skillData.FEINT == 1) {
                l_hit.setText("FEINT");
                l_hit_val.setText(string.Empty);
            }
        }
    }

    /// <summary>
    /// 確率や色などの更新
    /// </summary>
    public void update(BattleCharaData bcd_user, BattleCharaData bcd_target)
    {
        // With no skill, both values show "-" with no percent sign, the values move out to x
        // 66*scale because no percent sign follows them, and the frame turns grey.
        if(skillData == null) {
            l_hit_val.setText("-");
            l_hit_per.setText(string.Empty);
            l_cri_val.setText("-");
            l_cri_per.setText(string.Empty);
            l_hit.setText("HIT");
            l_hit_val.setPosition(66 * back.getScale().x, -66 * back.getScale().y, -10);
            l_cri_val.setPosition(66 * back.getScale().x, -86 * back.getScale().y, -10);
            back.setColor(0.5f, 0.5f, 0.5f, 1.0f);
            return;
        }

        // Per-skill correction for this user; when there is none, 0 is passed as the skill bonus.
        BattleCorrectionData bcd = bcd_user.getSkillCorDataById(skillData.ID);

        int hit = BattleCalcUtil.getHit(
            bcd_user.charaData.HIT, bcd_target.charaData.KAIHI,
            bcd_user.corData.HIT, bcd_target.corData.KAIHI,
            skillData.HIT, bcd != null ? bcd.HIT : 0);
        // Clamped to 1 through 99 so a hit is never shown as certain or impossible: 130 shows 99
        // and -5 shows 1.
        hit = hit <= 99 ? hit : 99;
        hit = hit >= 1 ? hit : 1;
        int cri = BattleCalcUtil.getCritical(
            bcd_user.charaData.CRITICAL, bcd_target.charaData.CRITICAL,
            bcd_user.corData.CRITICAL, bcd_target.corData.CRITICAL_KAIHI,
            skillData.CRITICAL, bcd != null ? bcd.CRITICAL : 0);
        // Critical is clamped to 0 through 99, so unlike hit it can show 0.
        cri = cri <= 99 ? cri : 99;
        cri = cri >= 0 ? cri : 0;
        
        l_hit_val.setText("" + hit + "");
        l_hit_per.setText("％");
        l_cri_val.setText("" + cri + "");
        l_cri_per.setText("％");
        // The values move left to x 58*scale to make room for the percent sign.
        l_hit_val.setPosition(58 * back.getScale().x, -66 * back.getScale().y, -10);
        l_cri_val.setPosition(58 * back.getScale().x, -86 * back.getScale().y, -10);

        // Feintの有無
        if (skillData.FEINT == 1) {
            // A feint skill blanks both the hit number and its percent sign; the critical row is
            // unchanged.
            l_hit.setText("FEINT");
            l_hit_val.setText(string.Empty);
            l_hit_per.setText(string.Empty);
        } else {
            l_hit.setText("HIT");
        }

        // スタンしてる場合や、SPが足りない、ロックしてる時はグレーアウト
        if(bcd_user.isStunStatus() || bcd_user.charaData.SP < skillData.SP || !bcd_user.isUseSkillLockByID(skillData.ID)) {
            // Greyed out when the user is stunned, has less SP than the skill costs, or
            // isUseSkillLockByID returns false; otherwise drawn at full white. This is the only
            // place that restores full color.
            back.setColor(0.5f, 0.5f, 0.5f, 1.0f);
        } else {
            back.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// 初期化時に、必要なスキル値を更新
    /// </summary>
    public void drawInitValue()
    {
        // パターン変更
        icon.setPattern(skillData != null ? skillData.Icon : 0);
        // SP
        l_sp.setText(skillData != null ? "" + skillData.SP : string.Empty);
        // 威力
        l_atk.setText(skillData != null ? "" + getATKString(skillData.IRYOKU) : string.Empty);
        // SPDown
        l_down.setText(skillData != null ? "" + getSPDownString(skillData.SPDOWN) : string.Empty);
        // スキル名
        l_name.setText(skillData != null ? "" + skillData.Name : string.Empty);
        // 命中
        l_hit_val.setText(skillData != null ? "" + skillData.HIT : "-");
        // クリティカル
        l_cri_val.setText(skillData != null ? "" + skillData.CRITICAL : "-");
        // With no percent sign shown at this stage, the values sit at x 66*scale, flush with the
        // signs' column.
        l_hit_val.setPosition(66 * back.getScale().x, -66 * back.getScale().y, -10);
        l_cri_val.setPosition(66 * back.getScale().x, -86 * back.getScale().y, -10);

        // Feintの有無
        if (skillData != null && skillData.FEINT == 1) {
            l_hit.setText("FEINT");
            l_hit_val.setText(string.Empty);
        } else {
            l_hit.setText("HIT");
        }

        // アイコンの表示切替
        if (skillData == null) {
            icon.setVisible(false);
        } else {
            icon.setVisible(true);
        }
    }

    /// <summary>
    /// ボタンタイプを設定
    /// </summary>
    public void setButtonActionType(GameButton.ACTION_TYPE type)
    {
        btn.setActionType(type);
    }

    /// <summary>
    /// ボタンのアクション状態を返す
    /// </summary>
    public bool isButtonAction()
    {
        // Mirrors the card button's action state.
        if(btn.isButtonAction())
        {
            return true;
        }
        return false;
    }

    // 威力取得
    public string getATKString(int val)
    {
        // Power grades: 100 and above is S, 80-99 A, 60-79 B, 40-59 C, 20-39 D, 10-19 E, 1-9 F,
        // and 0 or less "-". For example, 85 gives A.
        if (val >= 140)     return "S";
        else if (val >= 120)return "S";
        else if (val >= 100)return "S";
        else if (val >= 80)     return "A";
        else if (val >= 60)     return "B";
        else if (val >= 40)     return "C";
        else if (val >= 20)     return "D";
        else if (val >= 10) return "E";
        else if (val >= 1)      return "F";
        return "-";
    }

    /// <summary>
    /// 減算取得
    /// </summary>
    public string getSPDownString(int val)
    {
        // SP-reduction grades: 40 and above is S, 30-39 A, 20-29 B, 14-19 C, 8-13 D, 1-7 E, and 0
        // or less "-". For example, 15 gives C.
        if (val >= 80)      return "S";
        else if (val >= 50) return "S";
        else if (val >= 40) return "S";
        else if (val >= 30) return "A";
        else if (val >= 20) return "B";
        else if (val >= 14) return "C";
        else if (val >= 8)  return "D";
        else if (val >= 1)  return "E";
        return "-";
    }

    /// <summary>
    /// ヒット値取得
    /// </summary>
    public string getHITString(int val, bool isFeint)
    {
        // The feint flag overrides the number; otherwise the value is returned as plain digits.
        if(isFeint) {
            return "FEINT";
        }
        return "" + val;
    }

    /// <summary>
    /// ウエイト値取得
    /// </summary>
    public string getWaitTimeString(int waitTime)
    {
        // BattleCalcUtil turns the wait time into an index. Indices 0 to 3 each have their own
        // label, and any other index gets the fifth label.
        int index = BattleCalcUtil.getWaitIndex(waitTime);
        if(index == 0) {
            return "超速";
        } else if(index == 1) {
            return "速い";
        } else if(index == 2) {
            return "普通";
        } else if(index == 3) {
            return "遅い";
        }
        return "超遅";
    }

    /// <summary>
    /// 追加効果
    /// </summary>
    public string getAddEffectString(int type, int val)
    {
        // 状態異常
        if(type == (int)eEffectType.TEISHI) {
            // Status ailments are checked first and buffs second. Each result is a name followed
            // by the value and a percent sign in brackets, such as "(30%)" for a value of 30.
            return "スタン(" + val + "%)";
        } else if(type == (int)eEffectType.GUARDBREAK) {
            return "ｶﾞｰﾄﾞﾌﾞﾚｲｸ(" + val + "%)";
        } else if(type == (int)eEffectType.STOPSKILL) {
            return "ｽｷﾙ固定(" + val + "%)";
        } else if(type == (int)eEffectType.ATTACK_DOWN) {
            return "攻撃ﾀﾞｳﾝ(" + val + "%)";
        } else if(type == (int)eEffectType.DEFENS_DOWN) {
            return "防御ﾀﾞｳﾝ(" + val + "%)";
        } else if(type == (int)eEffectType.HIT_DOWN) {
            return "命中ﾀﾞｳﾝ(" + val + "%)";
        } else if(type == (int)eEffectType.KAIHI_DOWN) {
            return "回避ﾀﾞｳﾝ(" + val + "%)";
        } else if(type == (int)eEffectType.SPHIT_DOWN) {
            return "SP回復ﾀﾞｳﾝ(" + val + "%)";
        } else if(type == (int)eEffectType.CRITICAL_DOWN) {
            return "必殺ﾀﾞｳﾝ(" + val + "%)";
        }

        // 強化効果
        if(type == (int)eEffectType.ATTACK_UP) {
            // Buff types use the same name-and-percent format.
            return "攻撃ｱｯﾌﾟ(" + val + "%)";
        } else if(type == (int)eEffectType.DEFENS_UP) {
            return "防御ｱｯﾌﾟ(" + val + "%)";
        } else if(type == (int)eEffectType.HIT_UP) {
            return "命中ｱｯﾌﾟ(" + val + "%)";
        } else if(type == (int)eEffectType.KAIHI_UP) {
            return "回避ｱｯﾌﾟ(" + val + "%)";
        } else if(type == (int)eEffectType.SPHIT_UP) {
            return "SP回復ｱｯﾌﾟ(" + val + "%)";
        } else if(type == (int)eEffectType.CRITICAL_UP) {
            return "必殺ｱｯﾌﾟ(" + val + "%)";
        }

        // Any type not matched above shows "-".
        return "-";
    }

    #endregion
}
