using UnityEngine;

/// <summary>
/// One row of the param-up list: a stat (TYPE 0, ParamUpData ID 0 HP, 1 ATK, 2 DEF, 3 HIT, 4 KAIHI,
/// 5 SP_KAIHUKU, 6 CRITICAL) or a skill to learn (TYPE 1, GET_SKILL). Both are paid with EXP.
/// </summary>
public class ParamUpCell : BaseSprite
{
	private GameWindow back;
	private GameSprite icon;
	private GameLabel l_name;
	private GameLabel l_param_val;

	public SelectMessage selectMessage;

	public ParamUpData paramUpData;

	private CharaData charaData;
	private int needExp;

	/// <summary>
	/// init runs here, so the button exists before the window sets its touch rect.
	/// </summary>
	public static ParamUpCell create(ParamUpData paramUpData)
	{
		GameObject obj = new GameObject ("ParamUpCell");
		ParamUpCell target = obj.AddComponent<ParamUpCell> ();
		target.setObjectType (target.GetType ());

		target.paramUpData = paramUpData;
		target.init ();

		return target;
	}

	void Start()
	{
		baseStart ();
	}

	void Update()
	{
		baseUpdate ();
	}

	//初期
	private void init()
	{
		back = GameWindow.create (new Vector2 (620, 88), "system/window_set");
		back.setPosition (0, 0, 0);
		addChild (back);

		icon = GameSprite.create ("system/icon");
		icon.setPattern (paramUpData.Icon);
		icon.setScale (1.5f, 1.5f);
		icon.setPosition (10, -20, -10);
		back.addChild (icon);

		l_name = GameLabel.create("font/PixelMplus12-Regular",28, true, paramUpData.Name);
		l_name.setPosition(64, -8, -10);
		l_name.setColor (ComColor.TEXT_DEFULT);
		l_name.setShadowColor (ComColor.TEXT_DEFULT_SHADOW);
		back.addChild(l_name);

		l_param_val = GameLabel.create("font/PixelMplus12-Regular",24, true, string.Empty);
		l_param_val.setPosition(64, -50, -10);
		l_param_val.setShadowColor (ComColor.TEXT_DEFULT_SHADOW);
		back.addChild(l_param_val);

		selectMessage = SelectMessage.create ();
		selectMessage.setPosition (610, -22, -10);
		selectMessage.setHorizon (true);
		selectMessage.setAnchor(new Vector2(1, 0));
		selectMessage.setColor (1,0.6f,0.6f,1);
		back.addChild (selectMessage);

		if (paramUpData.TYPE == 1) {
			selectMessage.init (0, 24, new string[]{ "習得" });
		} else {
			selectMessage.init (0, 24, new string[]{ "アップ" });
		}
	}

	/// <summary>
	/// EXP needed to learn GET_SKILL: ParamUpData.EXP, less 10% per star of skill aptitude
	/// (Growth_OF_SKILL_LIST, indexed by the skill's Icon like the skill levels).
	/// </summary>
	public void updateSkillGetExp(UserData userData, CharaData cd)
	{
		SkillData sd = userData.getSkillDataById (paramUpData.GET_SKILL);
		int growth = 0;
		if (sd.Icon < cd.Growth_OF_SKILL_LIST.Count) {
			growth = cd.Growth_OF_SKILL_LIST [sd.Icon];
		}
		needExp = paramUpData.EXP * (10 - growth) / 10;
	}

	/// <summary>
	/// Keeps cd for isAction. A stat's cost is ParamUpData.EXP less 10% per star of its growth
	/// aptitude (Growth_*); a skill's cost comes from updateSkillGetExp, which runs first.
	/// </summary>
	public void drawInit(CharaData cd)
	{
		charaData = cd;

		if (paramUpData.TYPE == 0) {
			needExp = paramUpData.EXP * (10 - getGrowth ()) / 10;
		}

		Color col = ComColor.TEXT_DEFULT;
		back.setColor (1, 1, 1, 1);
		selectMessage.setVisible (false);

		if (paramUpData.TYPE == 0 && isMax ()) {
			l_param_val.setText (getParamVal () + " Max");
		} else if (paramUpData.TYPE == 1 && isGet ()) {
			l_param_val.setText ("習得済み");
		} else {
			if (paramUpData.TYPE == 0) {
				l_param_val.setText (getParamVal () + " → " + (getParamVal () + getStep ()) + "  必要EXP " + needExp);
			} else {
				l_param_val.setText ("必要EXP " + needExp);
			}

			// Greyed out with red cost text when the EXP held cannot pay.
			if (needExp > charaData.EXP) {
				col = new Color (1, 0, 0, 1);
				back.setColor (0.7f, 0.7f, 0.7f, 1);
			} else {
				selectMessage.setVisible (true);
			}
		}
		l_param_val.setColor (col);
	}

	/// <summary>
	/// True only on the frame the button is pressed while the row can be bought: not at its cap or
	/// already learned, and needExp within the EXP held.
	/// </summary>
	public bool isAction()
	{
		if (paramUpData.TYPE == 0 && isMax ()) {
			return false;
		}
		if (paramUpData.TYPE == 1 && isGet ()) {
			return false;
		}
		if (needExp > charaData.EXP) {
			return false;
		}

		if (selectMessage.updateSelectBtn () != -1) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Raises the stat by one step (HP by 10, on its x10 scale) and spends needExp.
	/// </summary>
	public void updateParamVal(CharaData cd)
	{
		switch (paramUpData.ID) {
		case 0: cd.MAX_HP += getStep (); break;
		case 1: cd.ATK += 1; break;
		case 2: cd.DEF += 1; break;
		case 3: cd.HIT += 1; break;
		case 4: cd.KAIHI += 1; break;
		case 5: cd.SP_KAIHUKU += 1; break;
		case 6: cd.CRITICAL += 1; break;
		}
		cd.EXP -= needExp;
	}

	/// <summary>
	/// Adds GET_SKILL to the obtained skills; the string is what gets saved.
	/// </summary>
	public void skillGet(CharaData cd)
	{
		cd.GET_SKILL_LIST.Add (paramUpData.GET_SKILL);
		cd.GET_SKILL_LIST_STRING = StringUtil.toListString (cd.GET_SKILL_LIST, ":");
		cd.EXP -= needExp;
	}

	private int getStep()
	{
		return paramUpData.ID == 0 ? 10 : 1;
	}

	private int getParamVal()
	{
		int[] param = new int[] { charaData.MAX_HP, charaData.ATK, charaData.DEF, charaData.HIT, charaData.KAIHI, charaData.SP_KAIHUKU, charaData.CRITICAL };
		return param [paramUpData.ID];
	}

	private int getGrowth()
	{
		int[] growth = new int[] { charaData.Growth_HP, charaData.Growth_ATK, charaData.Growth_DEF, charaData.Growth_HIT, charaData.Growth_KAIHI, charaData.Growth_SP_KAIHUKU, charaData.Growth_CRITICAL };
		return growth [paramUpData.ID];
	}

	/// <summary>
	/// Caps are the ranges an uploaded character must keep (MBCharaDataValidate): HP 999, CRITICAL
	/// 50, the other stats 99.
	/// </summary>
	private bool isMax()
	{
		int[] max = new int[] { 999, 99, 99, 99, 99, 99, 50 };
		return getParamVal () + getStep () > max [paramUpData.ID];
	}

	private bool isGet()
	{
		return charaData.GET_SKILL_LIST.Contains (paramUpData.GET_SKILL);
	}
}
