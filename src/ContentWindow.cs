/*
 * Builds a panel that shows a character's randomly rolled starting stats and lets the player
 * reroll them. create stores the CharaData and BonusParamData and calls init. init lays out an HP
 * row and six stat rows, then runs changeCharaData followed by drawCharaInfo. changeCharaData
 * writes new values straight into the shared CharaData, and drawCharaInfo reads them back with the
 * bonus lists in BonusParamData to size bars and set star patterns. update repeats that
 * roll-then-draw pair whenever the shuffle button is pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 初期パラメータ表示ウィンドウのクラスです
/// </summary>
public class ContentWindow : BaseSprite
{
	/// <summary>
	/// Holds each stat row's widgets, keyed by the stat name. drawCharaInfo looks rows up with its
	/// own copy of the name array, so both arrays must hold the same names.
	/// </summary>
	private Dictionary<string, StatusLabel> labelMap = new Dictionary<string, StatusLabel>();
	/// <summary>
	/// Statusウィンドウがあります。
	/// </summary>
	public GameWindow window;

	public GameSprite mask;

	public GameWindow infoback;
	
	/// <summary>
	/// 現HPがあります。
	/// </summary>
	public GameLabel hp_label;

	public GameLabel hp_label_val;

	public GameSprite hp_bar;

	public GameSprite hp_red_bar;

	/// <summary>
	/// 見出しです。
	/// </summary>
	public GameLabel headLabel;

	/// <summary>
	/// シャッフルボタンです。
	/// </summary>
	public SelectMessage selectMessage;

	/// <summary>
	/// スターのオブジェクトです
	/// </summary>
	public List<GameSprite> starList = new List<GameSprite>();

	/// <summary>
	/// CharaDataです。
	/// </summary>
	public CharaData charaData;

	private BonusParamData bonusParamData;


	/// <summary>
	/// コンストラクタです
	/// </summary>
	public ContentWindow() { }
	
	/// <summary>
	/// ウィンドウを生成します
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="cd">CD.</param>
	/// <param name="bonusParamData">Bonus param data.</param>
	public static ContentWindow create(CharaData cd, BonusParamData bonusParamData)
	{
		GameObject obj = new GameObject ("ContentWindow");
		ContentWindow cw = obj.AddComponent<ContentWindow>();
		cw.setObjectType (cw.GetType ());
		cw.charaData = cd;
		cw.bonusParamData = bonusParamData;
		cw.init ();
		return cw;
	}
	
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	private void init()
	{
		mask = GameSprite.create("system/box_1");
		mask.name = "mask";
		mask.setScale(320, 590);
		mask.setPosition(0, 0, -10);
		mask.setColor(ColorUtil.colorRGB255(90, 75, 60, 1f));
		addChild(mask);
		window = GameWindow.create(new Vector2(312, 384));
		window.setPosition(4, -4, -20);
		addChild(window);

		string chara_str = "- 初期パラメータ -";
		headLabel = GameLabel.create("font/PixelMplus12-Regular", 28, true, chara_str);
		headLabel.setPosition(160f, -10f, -10f);
		headLabel.setAnchor(TextAnchor.UpperCenter);
		headLabel.setColor(ComColor.TEXT_DEFULT);
		headLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		window.addChild(headLabel);

		infoback = GameWindow.create(new Vector2(288, 300), "system/window_set_4");
		infoback.setColor(0.8f, 0.8f, 0.8f, 0.7f);
		infoback.setPosition(10, -60, -10);
		window.addChild(infoback);

		// Growth values in display order, HP first. Index 0 feeds the HP stars and index i + 1
		// feeds stat row i.
		int[] param = new int[] {charaData.Growth_HP, charaData.Growth_ATK, charaData.Growth_DEF, 
			charaData.Growth_HIT, charaData.Growth_KAIHI, charaData.Growth_SP_KAIHUKU, charaData.Growth_CRITICAL};

		hp_label = GameLabel.create("font/PixelMplus12-Regular", 28, false, "HP");
		hp_label.setPosition(10, -50, -10);
		hp_label.setAnchor(TextAnchor.LowerLeft);
		hp_label.setColor(ComColor.TEXT_WHITE);
		hp_label.setParentCopyColor(false);
		infoback.addChild(hp_label);

		hp_label_val = GameLabel.create("font/PixelMplus12-Regular", 28, false, string.Empty);
		hp_label_val.setPosition(200, -50, -10);
		hp_label_val.setAnchor(TextAnchor.LowerRight);
		hp_label_val.setColor(ComColor.TEXT_WHITE);
		hp_label_val.setParentCopyColor(false);
		infoback.addChild(hp_label_val);
		// The white bar shows the value without its bonus, and the red bar is placed where the
		// white one ends to show the bonus. Both start at zero width and are sized in
		// drawCharaInfo.
		hp_bar = GameSprite.create("system/box_1");
		hp_bar.setScale(0, 20);
		hp_bar.setColor(ColorUtil.colorRGB255(255, 255, 255,1f));
		hp_bar.setPosition(70, -54, -10);
		hp_bar.setParentCopyColor(false);
		infoback.addChild(hp_bar);

		hp_red_bar = GameSprite.create("system/box_1");
		hp_red_bar.setScale(0, 20);
		hp_red_bar.setColor(ColorUtil.colorRGB255(255, 0, 0,1f));
		hp_red_bar.setPosition(70, -54, -10);
		hp_red_bar.setParentCopyColor(false);
		infoback.addChild(hp_red_bar);

		// starList ends up holding 35 stars in blocks of five: HP first, then each stat in
		// nameList order. drawCharaInfo therefore finds star n of row m at index m * 5 + n.
		starList.Clear();
		for(int i = 0; i < 5; i++)
		{
			GameSprite star = GameSprite.create("system/star");
			star.setScale(1f, 1f);
			star.setPosition(206 + 12 * i, -54f, -20 - i);
			star.setPattern(1);
			star.setParentCopyColor(false);
			// A star is visible when its index does not exceed the growth value, so a growth of 2
			// shows three stars.
			star.setVisible(param[0] < i ? false : true);
			infoback.addChild(star);
			starList.Add(star);
		}

		labelMap.Clear();
		string[] nameList = new string[] {"攻撃", "防御", "命中", "回避", "回復", "必殺"};
		Color[] color = new Color[] {ColorUtil.colorRGB255(255, 255, 255,1f),
			ColorUtil.colorRGB255(255, 255, 255,1f),
			ColorUtil.colorRGB255(255, 255, 255,1f),
			ColorUtil.colorRGB255(255, 255, 255,1f),
			ColorUtil.colorRGB255(255, 255, 255,1f),
			ColorUtil.colorRGB255(255, 255, 255,1f)};

		float initX = 10;
		float initY = -80;
		for(int i = 0; i < 6; i++)
		{
			StatusLabel label = new StatusLabel();

			label.nameLabel = GameLabel.create("defult", 28, false, nameList[i]);
			label.nameLabel.name = nameList[i] + "_label";
			label.nameLabel.setAnchor(TextAnchor.LowerLeft);
			label.nameLabel.setColor(ComColor.TEXT_WHITE);
			label.nameLabel.setParentCopyColor(false);
			label.nameLabel.setPosition(initX, initY, -20);
			infoback.addChild(label.nameLabel);

			label.valueLabel = GameLabel.create("defult", 28, false, string.Empty);
			label.valueLabel.name = nameList[i] + "_val";
			label.valueLabel.setAnchor(TextAnchor.LowerRight);
			label.valueLabel.setColor(ComColor.TEXT_WHITE);
			label.valueLabel.setParentCopyColor(false);
			label.valueLabel.setPosition(initX + 190, initY, -20);
			infoback.addChild(label.valueLabel);
			
			label.bar = GameSprite.create("system/box_1");
			label.bar.name = nameList[i] + "_bar";
			label.bar.setScale(0, 24);
			label.bar.setColor(color[i]);
			label.bar.setParentCopyColor(false);
			label.bar.setPosition(initX + 60, initY - 4, -10);
			infoback.addChild(label.bar);

			label.redBar = GameSprite.create("system/box_1");
			label.redBar.name = nameList[i] + "_redBar";
			label.redBar.setScale(0, 24);
			label.redBar.setColor(ColorUtil.colorRGB255(255, 0, 0,1f));
			label.redBar.setParentCopyColor(false);
			label.redBar.setPosition(initX + 60, initY - 4, -10);
			infoback.addChild(label.redBar);

			for(int j = 0; j < 5; j++)
			{
				GameSprite star = GameSprite.create("system/star");
				star.setScale(1f, 1f);
				star.setPosition(initX + 196 + 12 * j, initY - 4, -20 - j);
				star.setPattern(1);
				star.setParentCopyColor(false);
				star.setVisible(param[i + 1] < j ? false : true);
				infoback.addChild(star);
				starList.Add(star);
			}

			labelMap.Add(nameList[i], label);

			initY -= 30;

		}
		// The bar has only one button, so update treats any index other than -1 as a shuffle.
		selectMessage = SelectMessage.create();
		selectMessage.setPosition(window.getSize().x / 2,  -430, -10);
		selectMessage.setHorizon(true);
		selectMessage.setAnchor(new Vector2(0.5f, 0f));
		window.addChild(selectMessage);
		selectMessage.init(0, 28, new string[] {"シャッフル"});
		
		// Stats must be rolled before drawing, because drawCharaInfo reads what changeCharaData
		// wrote.
		changeCharaData();
		drawCharaInfo();
		
		updateAllForced();
	}

	/// <summary>
	/// Sizes every bar on a 160-unit scale as the base value divided by the maximum, where the base
	/// value is the current value minus its AddParamList bonus. For example, HP 270 with a bonus of
	/// 20 gives a white bar of 250 / 999 * 160 ≈ 40.0 and a red bar of about 3.2.
	/// </summary>
	public void drawCharaInfo()
	{
		bonusParamData.updateAddParam();
		bonusParamData.updateGrowth(charaData);
		// At Rank 100 with HP above 1200, only the white bar is drawn, capped at 640 units (about
		// 3996 HP). In that case the number is blanked and the red bar keeps its previous size.
		if (charaData.Rank == 100)
		{
			if (charaData.HP <= 1200)
			{
				var base_hp = charaData.HP - bonusParamData.AddParamList[0];
				var add_hp = bonusParamData.AddParamList[0];
				var ws = (base_hp)/ (float)999 * 160;
				hp_label_val.setText(string.Empty + charaData.HP);
				hp_bar.setScale(ws, 20);
				hp_red_bar.setScale(add_hp / 999f * 160, 20);
				hp_red_bar.setPosition(hp_bar.getPosition().x + ws, hp_bar.getPosition().y);
			}
			else
			{
				var ws = charaData.HP / 999f * 160;
				ws = ws > 640 ? 640 : ws;
				hp_label_val.setText(string.Empty);
				hp_bar.setScale(ws, 20);
			}
		}
		else
		{
			var base_hp = charaData.HP - bonusParamData.AddParamList[0];
			var add_hp = bonusParamData.AddParamList[0];
			var ws = (base_hp)/ (float)999 * 160;
			hp_label_val.setText(string.Empty + charaData.HP);
			hp_bar.setScale(ws, 20);
			hp_red_bar.setScale(add_hp / 999f * 160, 20);
			hp_red_bar.setPosition(hp_bar.getPosition().x + ws, hp_bar.getPosition().y);
		}

		string[] nameList = new string[] {"攻撃", "防御", "命中", "回避", "回復", "必殺"};
		// The last maximum belongs to the sixth stat: a base of 25 fills 80 units there, against
		// about 40.4 for the other stats.
		float[] maxList = new float[] {99, 99, 99, 99, 99, 50};
		int[] param = new int[] {charaData.ATK, charaData.DEF, charaData.HIT, charaData.KAIHI, charaData.SP_KAIHUKU, charaData.CRITICAL};
		int[] base_param = new int[] {charaData.ATK - bonusParamData.AddParamList[1], 
			charaData.DEF - bonusParamData.AddParamList[2], 
			charaData.HIT - bonusParamData.AddParamList[3], 
			charaData.KAIHI - bonusParamData.AddParamList[4], 
			charaData.SP_KAIHUKU - bonusParamData.AddParamList[5],
			charaData.CRITICAL - bonusParamData.AddParamList[6]};

		int[] add_param = new int[] { 
			bonusParamData.AddParamList[1], 
			bonusParamData.AddParamList[2], 
			bonusParamData.AddParamList[3], 
			bonusParamData.AddParamList[4], 
			bonusParamData.AddParamList[5],
			bonusParamData.AddParamList[6]};

		for(int i = 0; i < 6; i++)
		{
			var name = nameList[i];
			var label = labelMap[name];
			label.valueLabel.setText (string.Empty + param[i]);
			var ws = (base_param[i] - 0)/ maxList[i] * 160;
			label.bar.setScale(ws, 20);
			label.redBar.setScale(add_param[i] / maxList[i] * 160f, 20);
			label.redBar.setPosition(label.bar.getPosition().x + ws, label.bar.getPosition().y);
		}

		int[] star = new int[] {charaData.Growth_HP, charaData.Growth_ATK, charaData.Growth_DEF,
			charaData.Growth_HIT, charaData.Growth_KAIHI, charaData.Growth_SP_KAIHUKU, charaData.Growth_CRITICAL};

		// In each of the seven rows, stars past the total growth are hidden. Visible stars past
		// the growth without its AddGrowthList bonus get pattern 2. For example, growth 3 with a
		// bonus of 1 shows stars 0 to 3, with star 3 in pattern 2.
		for(int m =0; m < 7; m++)
		{
			for(int n = 0; n < 5; n++)
			{
				if (star[m] - bonusParamData.AddGrowthList[m] < n)
				{
					starList[m * 5 + n].setPattern(2);
				}
				else
				{
					starList[m * 5 + n].setPattern(1);
				}
				starList[m * 5 + n].setVisible(star[m] < n ? false : true);

			}
		}
		updateAllForced();
	}

	/// <summary>
	/// Every stat starts at a floor, and random points are added until the budget is spent or every
	/// stat is at its cap. The flat AddParamList bonuses are then added on top.
	/// </summary>
	public void changeCharaData()
	{
		// With a master the range widens from 5 to 8 on each side of 20, and the budget grows by
		// (8 - 5) * 6 = 18 points.
		if (bonusParamData.MasterCharaData != null)
		{
			bonusParamData.PARAM_WIDTH = 8;
		}
		else
		{
			bonusParamData.PARAM_WIDTH = 5;
		}


		// Width 5 gives a floor of 15 (HP 150) and a cap of 25 (HP 250). Width 8 gives 12 (HP 120)
		// and 28 (HP 280). CRITICAL runs from 0 up to the width.
		var param_base = bonusParamData.PARAM_SUM + (bonusParamData.PARAM_WIDTH - 5) * 6;
		var param_max = 20 + bonusParamData.PARAM_WIDTH;
		var param_min = 20 - bonusParamData.PARAM_WIDTH;

		var param = 0;
		
		charaData.HP = param_min*10;
		charaData.MAX_HP = charaData.HP;
		charaData.ATK = param_min;
		charaData.DEF = param_min;
		charaData.HIT = param_min;
		charaData.KAIHI = param_min;
		charaData.SP_KAIHUKU = param_min;
		charaData.CRITICAL = 0;
		
		while( param < param_base )
		{
			// Range(0, 13) yields 0 to 12, and integer halving maps that to 0 to 6. Each of the
			// first six stats gets two of those values and CRITICAL only 12, giving odds of 2/13
			// against 1/13.
			var c = UnityEngine.Random.Range(0, 13)/2;

			// A pick whose stat is already capped spends nothing, and the loop draws again. HP
			// rises by 10 per point.
			if (c == 0 && charaData.HP < param_max * 10)
			{
				charaData.HP += 10;
				charaData.MAX_HP = charaData.HP;
				param ++;
			}
			if (c == 1 && charaData.ATK < param_max)
			{
				charaData.ATK += 1;
				param ++;
			}
			if (c == 2 && charaData.DEF < param_max)
			{
				charaData.DEF += 1;
				param ++;
			}
			if (c == 3 && charaData.HIT < param_max)
			{
				charaData.HIT += 1;
				param ++;
			}
			if (c == 4 && charaData.KAIHI < param_max)
			{
				charaData.KAIHI += 1;
				param ++;
			}
			if (c == 5 && charaData.SP_KAIHUKU < param_max)
			{
				charaData.SP_KAIHUKU += 1;
				param ++;
			}
			// A CRITICAL point costs two budget points, so it is taken only when at least two
			// remain. This keeps param from passing param_base.
			if (c == 6 && param < param_base -1 && charaData.CRITICAL < param_max-20)
			{
				charaData.CRITICAL += 1;
				param +=2;
			}

			if (isMax(param_max))
			{
				break;
			}
		}

		// Bonuses are added after the roll, so the caps limit only the rolled part and final
		// values can exceed them.
		bonusParamData.updateAddParam();
		charaData.HP += bonusParamData.AddParamList[0];
		charaData.MAX_HP = charaData.HP;
		charaData.ATK += bonusParamData.AddParamList[1];
		charaData.DEF += bonusParamData.AddParamList[2];
		charaData.HIT += bonusParamData.AddParamList[3];
		charaData.KAIHI += bonusParamData.AddParamList[4];
		charaData.SP_KAIHUKU += bonusParamData.AddParamList[5];
		charaData.CRITICAL += bonusParamData.AddParamList[6];

	}

	/// <summary>
	/// Returns true only when every stat is capped: HP against ten times paramMax, and CRITICAL
	/// against paramMax - 20.
	/// </summary>
	private bool isMax(int paramMax)
	{
		if (charaData.HP >= paramMax * 10
		    && charaData.ATK >= paramMax 
		    && charaData.DEF >= paramMax 
		    && charaData.HIT >= paramMax                 
		    && charaData.KAIHI >= paramMax 
		    && charaData.SP_KAIHUKU >= paramMax 
		    && charaData.CRITICAL >= paramMax - 20)
		{
			return true;
		}

		return false;
	}
	
	
	/// <summary>
	/// This instance is updated.
	/// </summary>
	public void update()
	{
		// -1 means no press this frame.
		int index = selectMessage.updateSelectBtn ();
		if(index != -1)
		{
			changeCharaData();
			drawCharaInfo();
		}
	}


	public class StatusLabel
	{
		public GameLabel nameLabel;

		public GameLabel valueLabel;

		public GameSprite bar;

		public GameSprite redBar;
	}
}
