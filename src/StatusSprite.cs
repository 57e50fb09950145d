/*
 * Shows one character's status in a 620×144 window: face, rank icon, name, HP, rank points, gold,
 * level, an EXP bonus line, and six stat rows with base and bonus values. create stores the
 * EventExcute and CharaData and calls init, which builds all labels with starting text and then
 * calls update. update runs again on every Unity Update. Each frame it re-reads gold, the EXP
 * bonus and a colon-separated list of parameter bonuses from eventExecute.dao, then rewrites the
 * labels. labelMap keeps the six stat rows so update can reach each row's value and bonus labels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラステータス
/// </summary>
public class StatusSprite : BaseSprite {
	public EventExcute eventExecute;
	public CharaData charaData;
	public GameWindow back;
	public GameSprite kao;
	public GameSprite rankicon;
	public GameLabel name_label; // 名前
	public GameLabel hp_label;// HP
	public GameLabel hp_label_val; // HP値
	public GameLabel hp_label_val_max; // HP増減値
	public GameLabel rank_label; // ランク
	public GameLabel gold_label; // 所持金
	public GameLabel gold_label_val; // 所持金額
	public GameLabel lv_label; // Lv
	public GameLabel exp_label; // EXP

	/// <summary>
	/// Keyed by the stat caption; each entry holds one row's caption, base value and bonus labels.
	/// </summary>
	public Dictionary<string, StatusLabel> labelMap = new Dictionary<string, StatusLabel>();

	void Start() {
		base.baseStart();
	}
	/// <summary>
	/// Because update runs here every frame, the label text follows changes to charaData and the
	/// dao without an explicit refresh.
	/// </summary>
	void Update() {
		base.baseUpdate();
		update();
	}

	public class StatusLabel {
		public GameLabel nameLabel;
		public GameLabel valueLabel;
		public GameLabel addLabel;
	}

	public static StatusSprite create(EventExcute eventExecute, CharaData cd) {
		GameObject gameObject = new GameObject("status_sprite");
		StatusSprite ss = gameObject.AddComponent<StatusSprite>();
		ss.setObjectType(ss.GetType());
		ss.charaData = cd;
		ss.eventExecute = eventExecute;
		ss.init();
		return ss;
	}

	protected void init() {
		List<int> paramUpList = StringUtil.toIntList(eventExecute.dao.getParamUpList(), ':');
		this.back = GameWindow.create(new Vector2(620f, 144f));
		this.back.name = ("status_back");
		this.back.setScale(1f, 1f);
		this.back.setPosition(0f, 0f, -10f);
		base.addChild(this.back);

		// キャラクター顔
		this.kao = GameSprite.create("chara/" + charaData.FilePath);
		this.kao.name = ("status_kao");
		this.kao.setPattern(charaData.SpriteNum);
		this.kao.setPosition(8f, -23f, -10f);
		this.kao.setScale(4f, 4f);
		this.back.addChild(this.kao);

		// ランク
		this.rankicon = GameSprite.create("system/rankicon");
		this.rankicon.name = ("status_rankicon");
		this.rankicon.setScale(1.5f, 1.5f);
		// Placed 108 units in from the window's right edge, as reported by getSize.
		this.rankicon.setPosition(this.back.getSize().x - 108f, -10f, -10f);
		this.rankicon.setPattern(charaData.Rank);
		this.back.addChild(this.rankicon);

		// 名前
		this.name_label = GameLabel.create("defult", 28, true, "" + charaData.Name);
		this.name_label.name = ("status_name");
		this.name_label.setAnchor(UnityEngine.TextAnchor.UpperLeft);
		this.name_label.setColor(ComColor.TEXT_DEFULT);
		this.name_label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.name_label.setPosition(112f, -10f, -10f);
		this.back.addChild(this.name_label);

		// HP
		this.hp_label = GameLabel.create("defult", 28, true, "HP");
		this.hp_label.name = ("status_l_hp");
		this.hp_label.setAnchor(UnityEngine.TextAnchor.UpperLeft);
		this.hp_label.setColor(ComColor.TEXT_DEFULT);
		this.hp_label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.hp_label.setPosition(112f, -46f, -10f);
		this.back.addChild(this.hp_label);

		// This label is right-anchored at x 222 and the next is left-anchored at 224, so the two
		// read as one run of text.
		this.hp_label_val = GameLabel.create("defult", 28, true, "" + charaData.HP);
		this.hp_label_val.name = ("status_hp_val");
		this.hp_label_val.setAnchor(UnityEngine.TextAnchor.UpperRight);
		this.hp_label_val.setColor(ComColor.TEXT_DEFULT);
		this.hp_label_val.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.hp_label_val.setPosition(222f, -46f, -10f);
		this.back.addChild(this.hp_label_val);

		// Starts as "/" plus MAX_HP, but update replaces it with the signed HP bonus or an empty
		// string.
		this.hp_label_val_max = GameLabel.create("defult", 28, true, "/" + charaData.MAX_HP);
		this.hp_label_val_max.name = ("status_hp_val_max");
		this.hp_label_val_max.setAnchor(UnityEngine.TextAnchor.UpperLeft);
		this.hp_label_val_max.setColor(ComColor.TEXT_DEFULT);
		this.hp_label_val_max.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.hp_label_val_max.setPosition(224f, -46f, -10f);
		this.back.addChild(this.hp_label_val_max);

		// ランク
		this.rank_label = GameLabel.create("defult", 28, true, "" + charaData.RankPoint + " P");
		this.rank_label.name = ("status_rank_label");
		this.rank_label.setAnchor(UnityEngine.TextAnchor.UpperRight);
		this.rank_label.setColor(ComColor.TEXT_DEFULT);
		this.rank_label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.rank_label.setPosition(this.back.getSize().x - 10f, -14f, -10f);
		this.back.addChild(this.rank_label);


		float val_offset = 110f;
		// 所持金
		this.gold_label = GameLabel.create("defult", 28, true, "所持金");
		this.gold_label.name = ("status_gold_label");
		this.gold_label.setAnchor(UnityEngine.TextAnchor.UpperLeft);
		this.gold_label.setColor(ComColor.TEXT_DEFULT);
		this.gold_label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.gold_label.setPosition(402f, -46f, -10f);
		this.back.addChild(this.gold_label);

		int gold_ = eventExecute.dao.getGold();
		// Gold above 9999999 shows as 9999999, so 12000000 displays as "9999999 G".
		gold_ = gold_ <= 9999999 ? gold_ : 9999999;
		this.gold_label_val = GameLabel.create("defult", 28, true, "" + gold_ + " G");
		this.gold_label_val.name = ("status_gold_label_val");
		this.gold_label_val.setAnchor(UnityEngine.TextAnchor.UpperRight);
		this.gold_label_val.setColor(ComColor.TEXT_DEFULT);
		this.gold_label_val.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.gold_label_val.setPosition(this.back.getSize().x - 10f, -46f, -10f);
		this.back.addChild(this.gold_label_val);

		// Lv
		this.lv_label = GameLabel.create("defult", 28, true, "Lv");
		this.lv_label.name = ("status_lv_label");
		this.lv_label.setAnchor(UnityEngine.TextAnchor.UpperLeft);
		this.lv_label.setColor(ComColor.TEXT_DEFULT);
		this.lv_label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.lv_label.setPosition(402f, -14f, -10f);
		this.back.addChild(this.lv_label);

		// EXP
		this.exp_label = GameLabel.create("defult", 28, true, "Lv");
		this.exp_label.name = ("status_exp_label");
		this.exp_label.setAnchor(UnityEngine.TextAnchor.UpperLeft);
		this.exp_label.setColor(ComColor.TEXT_DEFULT);
		this.exp_label.setVisible(false);
		this.exp_label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.exp_label.setPosition(281f, -46f, -10f);
		this.back.addChild(this.exp_label);

		// Cleared first because Dictionary.Add throws on a duplicate key if init runs again.
		labelMap.Clear();
		string[] names = { "攻撃", "防御", "命中", "回避", "回復", "必殺" };
		int[] value1 = { charaData.ATK, charaData.DEF, charaData.HIT, charaData.KAIHI, charaData.SP_KAIHUKU, charaData.CRITICAL };
		int[] value2 = { charaData.ADD_ATK, charaData.ADD_DEF, charaData.ADD_HIT, charaData.ADD_KAIHI, charaData.ADD_SP_KAIHUKU, charaData.ADD_CRITICAL };
		float x = 112f;
		float y = -76f;
		// Rows go two per column: after each odd index the column moves 169 to the right and y
		// resets. The positions are (112,-76), (112,-106), (281,-76), (281,-106), (450,-76) and
		// (450,-106).
		for (int i = 0; i < 6; i++) {
			StatusLabel sl = new StatusLabel();
			sl.nameLabel = GameLabel.create("defult", 28, true, names[i]);
			sl.nameLabel.name = (names[i] + "_label");
			sl.nameLabel.setAnchor(UnityEngine.TextAnchor.UpperLeft);
			sl.nameLabel.setColor(ComColor.TEXT_DEFULT);
			sl.nameLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
			sl.nameLabel.setPosition(x, y, -10f);
			this.back.addChild(sl.nameLabel);

			sl.valueLabel = GameLabel.create("defult", 28, true, "" + value1[i]);
			sl.valueLabel.name = (names[i] + "_val");
			sl.valueLabel.setAnchor(UnityEngine.TextAnchor.UpperRight);
			sl.valueLabel.setColor(ComColor.TEXT_DEFULT);
			sl.valueLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
			// The value label's right edge is at x+110 and the bonus label starts at x+114, so
			// each bonus sits just after its value.
			sl.valueLabel.setPosition(x + val_offset, y, -10f);
			this.back.addChild(sl.valueLabel);

			sl.addLabel = GameLabel.create("defult", 28, true, "" + value2[i]);
			sl.addLabel.name = (names[i] + "_add_val");
			sl.addLabel.setAnchor(UnityEngine.TextAnchor.UpperLeft);
			sl.addLabel.setColor(ComColor.TEXT_DEFULT);
			sl.addLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
			sl.addLabel.setPosition(x + val_offset + 4, y, -10f);
			this.back.addChild(sl.addLabel);

			labelMap.Add(names[i], sl);

			if (i > 0 && i % 2 == 1) {
				x += 169;
				y = -76f;
			} else {
				y -= 30f;
			}
		}
		this.update();
	}

	public void update() {
		// The list must hold at least seven numbers. Index 0 adds to the HP bonus, and indexes 1
		// to 6 add to the six stats in order.
		List<int> paramUpList = StringUtil.toIntList(eventExecute.dao.getParamUpList(), ':');
		int val = 0;
		rankicon.setPattern(charaData.Rank);
		// Legend overrides the rank-based pattern with 6.
		if (charaData.Legend) {
			rankicon.setPattern(6);
		}
		if (this.isNameHidden) {
			this.name_label.setText(string.Empty);
		} else {
			this.name_label.setText(charaData.Name);
		}
		// For example, ADD_HP 5 and a list entry of -3 give added_hp 2, shown as "+2". A negative
		// total prints with its own minus sign, and zero clears the label.
		int added_hp = charaData.ADD_HP + paramUpList[0];
		val = charaData.HP;
		// HP above 999 displays as 999.
		val = val <= 999 ? val : 999;
		this.hp_label_val.setText("" + val);
		if (added_hp == 0) {
			this.hp_label_val_max.setText(string.Empty);
		}
		else if (added_hp > 0) {
			this.hp_label_val_max.setText("+" + added_hp);
		} else if (added_hp < 0) {
			this.hp_label_val_max.setText("" + added_hp);
		}

		this.rank_label.setText("" + charaData.RankPoint + " P");
		int gold_ = eventExecute.dao.getGold();
		gold_ = gold_ <= 9999999 ? gold_ : 9999999;
		this.gold_label_val.setText("" + gold_ + " G");
		int expUp = eventExecute.dao.getExpUp();
		if (expUp > 0) {
			this.exp_label.setText("EXP+" + expUp);
			this.exp_label.setVisible(true);
		} else {
			this.exp_label.setVisible(false);
		}
		int[] value1 = { charaData.ATK, charaData.DEF, charaData.HIT, charaData.KAIHI, charaData.SP_KAIHUKU, charaData.CRITICAL };
		int[] value2 = { charaData.ADD_ATK + paramUpList[1], charaData.ADD_DEF + paramUpList[2], charaData.ADD_HIT + paramUpList[3], charaData.ADD_KAIHI + paramUpList[4], charaData.ADD_SP_KAIHUKU + paramUpList[5], charaData.ADD_CRITICAL + paramUpList[6] };
		// j pairs each key with the same index in value1 and value2. The rows therefore line up
		// only while labelMap yields its keys in the order init added them.
		int j = 0;
		foreach (string s in labelMap.Keys) {
			labelMap[s].valueLabel.setText("" + value1[j]);
			labelMap[s].addLabel.setText("" + getAddText(value2[j]));
			if (value2[j] == 0) {
				labelMap[s].addLabel.setColor(ComColor.TEXT_DEFULT);
				labelMap[s].addLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
			} else if (value2[j] > 0) {
				labelMap[s].addLabel.setColor(ComColor.TEXT_DEFULT);
				labelMap[s].addLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
			} else {
				labelMap[s].addLabel.setColor(ComColor.TEXT_DEFULT);
				labelMap[s].addLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
			}
			j++;
		}
		// updateLv runs before LV is read, so the label shows the recomputed level. "LV{0,3}"
		// right-aligns the number in three characters, so LV 5 gives "LV  5".
		this.charaData.updateLv();
		this.lv_label.setText(string.Format("LV{0,3}", charaData.LV));
	}

	/// <summary>
	/// Returns an empty string for 0; otherwise returns the sign followed by the absolute value, so
	/// 7 gives "+7" and -4 gives "-4".
	/// </summary>
	private string getAddText(int val) {
		string addText = string.Empty;
		if (val == 0) {
			return string.Empty;
		}
		if (val > 0) {
			addText = "+";
		} else {
			addText = "-";
		}
		addText = addText + Mathf.Abs(val);
		return addText;
	}

	private bool isNameHidden = false;
	/// <summary>
	/// The name label changes at once, and update checks isNameHidden every frame, so the setting
	/// lasts across refreshes.
	/// </summary>
	public void setNameHidden(bool flag) {
		this.isNameHidden = flag;
		if (isNameHidden) {
			name_label.setText(string.Empty);
		} else {
			name_label.setText(charaData.Name);
		}
	}
}
