/*
 * One upgrade row of the bonus point screen: it shows a stat's current and next value with its
 * point cost, or, for the reset row, only a button, and it applies changes to a BonusParamData
 * that every row shares. The owner must call drawInit before isAction, because drawInit runs
 * getParam, which sets the needpoint that isAction and updateSetting read. After updateSetting
 * changes the shared data, every row needs drawInit again, since the remaining points decide which
 * rows are affordable.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Photon;

public class BonusContentCell : BaseSprite
{
	private GameWindow back;
	private GameLabel l_name;
	private GameLabel l_param_val;

	public SelectMessage selectMessage;

	/// <summary>
	/// Shared with the other rows and the owning window, so a change made here moves the points
	/// that all of them see.
	/// </summary>
	private BonusParamData bonusParamData;

	/// <summary>
	/// 0, 1 and 2 pick the stat rows; 100 picks the reset row.
	/// </summary>
	private int type;
	/// <summary>
	/// Cost of the next step, set by getParam; it stays 0 until drawInit has run.
	/// </summary>
	private int needpoint;
	/// <summary>
	/// Set only by updateSetting, so the "Max" text shows the value reached by the last upgrade
	/// done through this cell.
	/// </summary>
	private int paramVal;
	/// <summary>
	/// type and bonusParamData are assigned before init because init reads type to pick the button
	/// caption.
	/// </summary>
	public static BonusContentCell create(int type, BonusParamData bonusParamData)
	{
		GameObject obj = new GameObject ("BonusContentCell");
		BonusContentCell target = obj.AddComponent<BonusContentCell> ();
		target.setObjectType (target.GetType ());
			
		target.type = type;
		target.bonusParamData = bonusParamData;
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
		//カメラ
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();

		// Builds a 184x100 frame (160 * 1.15) with two labels and a hidden select button; the
		// labels start empty and drawInit fills them.
		back = GameWindow.create (new Vector2 (160*1.15f, 100), "system/window_set");
		back.setPosition (0, 0, 0);
		addChild (back);

		l_name = GameLabel.create("font/PixelMplus12-Regular",24, true, string.Empty);
		l_name.setPosition(10, -10, -10);
		l_name.setColor (ComColor.TEXT_DEFULT);
		l_name.setShadowColor (ComColor.TEXT_DEFULT_SHADOW);
		back.addChild(l_name);

		l_param_val = GameLabel.create("font/PixelMplus12-Regular",24, true, string.Empty);
		l_param_val.setPosition(10, -40, -10);
		l_name.setColor (ComColor.TEXT_DEFULT);
		l_param_val.setShadowColor (ComColor.TEXT_DEFULT_SHADOW);
		back.addChild(l_param_val);

		selectMessage = SelectMessage.create ();
		selectMessage.setPosition (280, -36, -10);
		selectMessage.setHorizon (true);
		selectMessage.setAnchor(new Vector2(1, 0));
		selectMessage.setColor (1,0.6f,0.6f,1);
		// Stays hidden until drawInit decides the row can be used.
		selectMessage.setVisible (false);
		back.addChild (selectMessage);

		// The reset row gets the reset caption; every other type gets the up caption.
		if (this.type == 100) {
			selectMessage.init (0, 24, new string[]{ "リセット" });
		} else {
			selectMessage.init (0, 24, new string[]{ "アップ" });
		}
	}

	public bool isAction()
	{
		// A stat row refuses input when it is capped or when needpoint exceeds the remaining
		// points, and the reset row refuses when no point has been spent. Only after these checks
		// is the button polled, and any result other than -1 counts as a press.
		if (this.type != 100) {
			if (isMax (this.type) || this.needpoint > this.bonusParamData.NowPoint) {
				return false;
			}
		}

		if (this.type == 100) {
			if (this.bonusParamData.MaxPoint == this.bonusParamData.NowPoint) {
				return false;
			}
		}

		if (selectMessage.updateSelectBtn () != -1) {
			return true;
		}

		return false;
	}

	public void drawInit()
	{
		//リセットの場合
		if (this.type >= 100) {
			l_name.setText (string.Empty);
			l_param_val.setText (string.Empty);

			back.setColor (0, 0, 0, 0);

			if (this.bonusParamData.MaxPoint != this.bonusParamData.NowPoint) {
				selectMessage.setVisible (true);
			} else {
				selectMessage.setVisible (false);
			}

			return;
		}

		string title = string.Empty;
		string text = string.Empty;
		Color col = ComColor.TEXT_DEFULT;

		this.getParam (type, ref title, ref text, ref col);

		// A capped row shows its value plus "Max". Otherwise, a point shortfall turns the value
		// red, greys the frame and hides the button.
		if (this.isMax (this.type)) {
			l_name.setText (title);
			l_param_val.setText (paramVal+"\nMax");
			l_param_val.setColor (col);

			back.setColor (1, 1, 1, 1);

			selectMessage.setVisible (false);

		} else {
			l_name.setText (title);
			l_param_val.setText (text);

			if (this.needpoint > this.bonusParamData.NowPoint) {
				l_param_val.setColor (1, 0, 0, 1);

				back.setColor (0.7f, 0.7f, 0.7f, 1);

				selectMessage.setVisible (false);
			} else {
				l_param_val.setColor (col);

				back.setColor (1, 1, 1, 1);

				selectMessage.setVisible (true);
			}
		}
	}

	public void getParam(int type, ref string title, ref string text, ref Color col)
	{
		// Costs grow with the current value and use integer division. Width 5 costs (5-4)*2 = 2
		// and width 17 costs 26; sum 40 costs 1 and sum 79 costs 40; gold 0 costs (0/1000+1)*10 =
		// 10 and gold 2500 costs 30. Type 100 leaves the title and text untouched.
		switch (type) {
		case 0:
			this.needpoint = (this.bonusParamData.PARAM_WIDTH-4) * 2;
			title = "ﾊﾟﾗﾒｰﾀ振幅ｱｯﾌﾟ";
			text = this.bonusParamData.PARAM_WIDTH+" → "+(this.bonusParamData.PARAM_WIDTH+1)+"\n必要ﾎﾟｲﾝﾄ "+this.needpoint;
			break;
		case 1:
			this.needpoint = (this.bonusParamData.PARAM_SUM-39) * 1;
			title = "ﾊﾟﾗﾒｰﾀ累計ｱｯﾌﾟ";
			text = this.bonusParamData.PARAM_SUM+" → "+(this.bonusParamData.PARAM_SUM+1)+"\n必要ﾎﾟｲﾝﾄ "+this.needpoint;
			break;
		case 2:
			this.needpoint = ((this.bonusParamData.ADD_GOLD/1000)+1) * 10;
			title = "所持金アップ";
			text = this.bonusParamData.ADD_GOLD+" → "+(this.bonusParamData.ADD_GOLD+500)+"\n必要ﾎﾟｲﾝﾄ "+this.needpoint;
			break;
		case 100:
			this.needpoint = 0;
			break;
		}
	}

	public bool isMax(int type)
	{
		// The caps are width 18, sum 80 and gold 10000; any other type, including the reset row,
		// is never capped.
		switch (type) {
		case 0:
			return this.bonusParamData.PARAM_WIDTH >= 18;
		case 1:
			return this.bonusParamData.PARAM_SUM >= 80;
		case 2:
			return this.bonusParamData.ADD_GOLD >= 10000;
		}

		return false;
	}

	public bool updateSetting()
	{
		// Each stat step spends the needpoint from the last getParam. The gold step returns false,
		// so BonusContentWindow.update reports false for it. The reset restores 40, 5 and 0 and
		// refunds all points.
		switch (type) {
		case 0:
			this.bonusParamData.PARAM_WIDTH ++;
			this.bonusParamData.NowPoint -= this.needpoint;

			this.paramVal = this.bonusParamData.PARAM_WIDTH;

			return true;
		case 1:
			this.bonusParamData.PARAM_SUM ++;
			this.bonusParamData.NowPoint -= this.needpoint;

			this.paramVal = this.bonusParamData.PARAM_SUM;

			return true;
		case 2:
			this.bonusParamData.ADD_GOLD += 500;
			this.bonusParamData.NowPoint -= this.needpoint;

			this.paramVal = this.bonusParamData.ADD_GOLD;

			return false;
		case 100:
			this.bonusParamData.PARAM_SUM = 40;
			this.bonusParamData.PARAM_WIDTH = 5;
			this.bonusParamData.ADD_GOLD = 0;
			this.bonusParamData.NowPoint = this.bonusParamData.MaxPoint;

			return true;
		}

		return false;
	}
}
