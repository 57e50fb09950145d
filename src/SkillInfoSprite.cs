/*
 * Builds a 620×292 window that shows one skill: its icon, six level stars on a backing sprite, and
 * eight rows of name and value labels. create stores the SkillData and calls init. init builds
 * every child and then calls update. changeSkillData swaps the data and calls update again. update
 * fills the rows from SkillData, turning raw numbers into text through the icon's get…String
 * helpers, and shows dashes and unlit stars when the data is null. The star and label lists are
 * read by index, so update depends on init having filled them first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スキル情報表示
/// </summary>
public class SkillInfoSprite : BaseSprite {
	public GameWindow back;
	public GameSprite starback;
	public SkillData skillData;
	public SkillIconSprite skillIcon;
	public List<GameLabel> nameLabelList = new List<GameLabel>();
	public List<GameLabel> valueLabelList = new List<GameLabel>();
	public List<GameSprite> starList = new List<GameSprite>();

	/// <summary>
	/// skillData is set before init because init builds the icon from it and ends by calling
	/// update.
	/// </summary>
	public static SkillInfoSprite create(SkillData sd) {
		GameObject gameObject = new GameObject("SkillInfoSprite");
		SkillInfoSprite skillInfoSprite = gameObject.AddComponent<SkillInfoSprite>();
		skillInfoSprite.skillData = sd;
		skillInfoSprite.setObjectType(skillInfoSprite.GetType());
		skillInfoSprite.init();
		return skillInfoSprite;
	}

	void Start() {
		base.baseStart();
	}

	void Update() {
		base.baseUpdate();
	}

	protected void init() {
		this.back = GameWindow.create(new Vector2(620f, 292f));
		this.back.name = ("skill_info_back");
		this.back.setScale(1f, 1f);
		this.back.setPosition(0f, 0f, -10f);
		base.addChild(this.back);

		// スキルアイコン
		this.skillIcon = SkillIconSprite.create(this.skillData);
		this.skillIcon.setPosition(10f, -36f, -20f);
		this.back.addChild(this.skillIcon);
		// The icon exists before update runs, which matters because update calls the icon's string
		// helpers.
		this.skillIcon.drawInitValue();

		// スキルレベル表示
		float x = 10f;
		float y = -246f;
		float offset = 20f;
		this.starList.Clear();
		// starback starts hidden, and every call to update makes it visible, whether or not
		// skillData is null.
		this.starback = GameSprite.create("system/skillicon_starback");
		this.starback.setPosition(x, y, -10f);
		this.starback.setScale(2f, 2f);
		this.starback.setVisible(false);
		this.back.addChild(this.starback);

		x = 8.0f;
		y = -10.0f;
		// Six stars are parented to starback and spaced 20 units apart, at x = 8, 28, 48, 68, 88
		// and 108.
		for (int i = 0; i < 6; i++) {
			GameSprite star_ = GameSprite.create(("system/star"));
			star_.setScale(1f, 1f);
			star_.setPosition((x + offset * i), y, -20f);
			star_.setPattern(0);
			star_.setParentCopyColor(false);
			star_.setParentCopyScale(false);
			star_.setVisible(false);
			this.starback.addChild(star_);
			this.starList.Add(star_);
		}

		// テキストを設定
		this.nameLabelList.Clear();
		this.valueLabelList.Clear();
		x = 170f;
		y = -30f;
		float val_offset = 210f;
		// There are eight rows, one per entry of the names array in update, and each value label
		// sits 210 to the right, at x 380. The gap after row 0, the skill name, is 40 instead of
		// 30, so rows fall at y -30, -70, -100 and so on down to -250.
		for (int i = 0; i < 8; i++) {
			// 名前ラベル
			GameLabel name_ = GameLabel.create("font/PixelMplus12-Regular", 28, true, string.Empty);
			name_.name = ("info_name");
			name_.setAnchor(UnityEngine.TextAnchor.UpperLeft);
			name_.setColor(ComColor.TEXT_DEFULT);
			name_.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
			name_.setPosition(x, y, -20f);
			name_.setParentCopyColor(false);
			this.back.addChild(name_);
			this.nameLabelList.Add(name_);

			// 値ラベル
			GameLabel val_ = GameLabel.create("font/PixelMplus12-Regular", 28, true, string.Empty);
			val_.name = ("info_val");
			val_.setAnchor(UnityEngine.TextAnchor.UpperLeft);
			val_.setParentCopyColor(false);
			val_.setColor(ComColor.TEXT_DEFULT);
			val_.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
			val_.setPosition(x + val_offset, y, -20f);
			val_.setParentCopyColor(false);
			this.back.addChild(val_);
			this.valueLabelList.Add(val_);

			if (i == 0) {
				y -= 40f; // 名前
			} else {
				y -= 30f;
			}
		}
		this.update();
	}

	/// <summary>
	/// The icon is refreshed before update because update reads its text helpers.
	/// </summary>
	public void changeSkillData(SkillData sd) {
		skillData = sd;
		skillIcon.changeSkillData(sd);
		skillIcon.drawInitValue();
		this.update();
	}

	public SkillData getSkillData() {
		return skillData;
	}

	/// <summary>
	/// Row 0 holds the skill name in the name column and an empty value, and rows 1 to 7 pair a
	/// fixed caption with a value. Both arrays have eight entries, matching the eight label pairs
	/// from init.
	/// </summary>
	private void update() {
		// テキスト
		string[] names = { skillData != null ? "" + skillData.Name : "---", "消費SP", "威力", "SPダウン", "速度", "命中", "クリティカル", "追加効果" };
		string[] values;
		if (skillData != null) {
			values = new string[]
			{
				"",
				"" + skillData.SP,
				skillIcon.getATKString(skillData.IRYOKU) + " (" + skillData.IRYOKU + ")",
				skillIcon.getSPDownString(skillData.SPDOWN) + " (" + skillData.SPDOWN + ")",
				"" + skillIcon.getWaitTimeString(skillData.WAIT_TIME) + " (" + skillData.WAIT_TIME + ")",
				"" + skillIcon.getHITString(skillData.HIT, skillData.FEINT == 1),
				"" + skillData.CRITICAL,
				"" + skillIcon.getAddEffectString(skillData.ADDEFFECT, skillData.ADDEFFECT_HIT)
			};
			// スキルレベルを表示
			starback.setVisible(true);
			for (int i = 0; i < 6; i++) {
				starList[i].setVisible(true);
				// Star i lights when LV >= i, so star 0 is lit for any LV of 0 or more. For
				// example, LV 2 lights stars 0, 1 and 2.
				if (skillData.LV >= i) {
					starList[i].setPattern(1);
				} else {
					starList[i].setPattern(0);
				}
			}
		} else {
			values = new string[]
			{
				"",
				"-",
				"-",
				"-",
				"-",
				"-",
				"-",
				"-"
			};
			// スキルレベル消去
			starback.setVisible(true);
			// With no skill, the stars stay visible but all use pattern 0.
			for (int i = 0; i < 6; i++) {
				starList[i].setVisible(true);
				starList[i].setPattern(0);
			}
		}

		for (int i = 0; i < names.Length; i++) {
			string name = names[i];
			string value = values[i];
			nameLabelList[i].setText(name);
			valueLabelList[i].setText(value);
		}
	}
}
