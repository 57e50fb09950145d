/*
 * Builds and runs a scrollable window where a character's experience is spent on parameter and
 * skill upgrades. init pulls a CharaData from the EventExcute and parses its colon-separated skill
 * lists into int lists. It then builds the backing window, the masks, the EXP label and a scroll
 * area holding one ParamUpCell per row. The caller polls update, which applies the first actioned
 * cell, writes the changed data back through eventExecute.setCharaData and redraws every row.
 * getSkillID and getCharaData expose the results, and delete drops the cells and children.
 */
using UnityEngine;
using System.Collections.Generic;





/// <summary>
/// パラメータアップウィンドウ
/// </summary>
public class ParamUpWindow : BaseSprite {

	protected int selectIndex = 0;

	public GameWindow back;		//土台

	public GameSprite maskTop;		//上を覆うマスク
	public GameSprite maskBottom;	//下を覆うマスク
	public GameScrollArea scrollArea;	//スクロールエリア
	public List<ParamUpCell> paramCellList = new List<ParamUpCell>();

	public EventExcute eventExecute;

	public CharaData charaData;

	public GameLabel expLabel;
	public GameLabel expLabel_val;

	/// <summary>
	/// Holds the skill granted by the most recent skill purchase; it stays -1 until update handles
	/// a TYPE 1 cell.
	/// </summary>
	private int _getSkillID = -1;


	public ParamUpWindow () {
	}


	public static ParamUpWindow create(EventExcute eventExecute){
		GameObject go = new GameObject("ParamUpWindow");
		ParamUpWindow box = go.AddComponent<ParamUpWindow>();
		box.setObjectType(box.GetType());
		box.eventExecute = eventExecute;
		box.init();
		return box;
	}

	void Start () {
		baseStart();
	}

	void Update () {
		baseUpdate();
	}

	public void init(){

		// The parsed lists overwrite GET_SKILL_LIST and Growth_OF_SKILL_LIST on the fresh
		// CharaData, with ':' separating entries.
		this.charaData = this.eventExecute.createCharaData ();
		this.charaData.GET_SKILL_LIST = StringUtil.toIntList (charaData.GET_SKILL_LIST_STRING, new char[]{ ':' });
		this.charaData.Growth_OF_SKILL_LIST = StringUtil.toIntList (charaData.Growth_OF_SKILL_LIST_STRING, new char[]{ ':' });

		Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

		back = GameWindow.create (new Vector2(640,730), "system/window_set");
		back.setPosition(0, -60, 0);
		back.setColor(0.2f,0.2f,0.2f, 1.0f);
		this.addChild (back);


		this.maskTop = GameSprite.create ("system/box_1");
		this.maskTop.name = "maskTop";
		// Both masks span the window's width and cover the strips above and below its content
		// area, at z -90 against the cells' -10.
		this.maskTop.setScale (this.back.getSize().x, 61);
		this.maskTop.setPosition (0, 61, -90);
		this.maskTop.setColor(ColorUtil.colorRGB255 (90, 75, 60, 1.0f));
		this.back.addChild (this.maskTop);

		this.maskBottom = GameSprite.create ("system/box_1");
		this.maskBottom.name = "maskBottom";
		// The height is half the space a 960-high screen leaves outside the window, less 1. With
		// the 730-high back, (960 - 730) / 2 - 1 = 114.
		this.maskBottom.setScale (this.back.getSize().x, (960 - back.getSize ().y) / 2 - 1);
		this.maskBottom.setPosition (0, (-this.back.getSize().y + 1), -90);
		this.maskBottom.setColor(ColorUtil.colorRGB255 (90, 75, 60, 1.0f));
		this.back.addChild (this.maskBottom);


		GameWindow expWindow = GameWindow.create (new Vector2 (312, 44));
		expWindow.setPosition (this.back.getSize ().x - 320, 50, -100);
		this.back.addChild (expWindow);

		this.expLabel = GameLabel.create ("font/PixelMplus12-Regular", 32, true, "EXP");
		this.expLabel.setAnchor (TextAnchor.UpperLeft);
		this.expLabel.setColor (ComColor.TEXT_DEFULT);
		this.expLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.expLabel.setPosition (6, -4, -10);
		expWindow.addChild (this.expLabel);

		this.expLabel_val = GameLabel.create ("font/PixelMplus12-Regular", 32, true, "" + this.charaData.EXP);
		this.expLabel_val.setAnchor (TextAnchor.UpperRight);
		this.expLabel_val.setColor (ComColor.TEXT_DEFULT);
		this.expLabel_val.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		this.expLabel_val.setPosition (expWindow.getSize ().x - 6, -4, -10);
		expWindow.addChild (this.expLabel_val);

		//スクロールエリアの生成
		this.scrollArea = GameScrollArea.create (mainCamera, new Vector2 (0, 0));
		this.scrollArea.setColor (0, 0, 0, 0);
		this.scrollArea.setPosition (10, -10, -10);
		this.scrollArea.setFlickFlag (true);
		// Max scroll stays 0. The minimum is set further down, once the total row height is known.
		this.scrollArea.setMaxScroll (0, 0);
		this.back.addChild (this.scrollArea);

		float x = 0;
		float y = -10;
		float totalHeight = 0;

		// The first seven rows are parameter upgrades with ids 0 to 6, fetched by id from
		// userData.
		for (int i = 0; i < 7; i++) {
			ParamUpCell cell = ParamUpCell.create (this.eventExecute.userData.getParamUpDataById (i));
			cell.setPosition (x, y, -10);
			cell.drawInit (this.charaData);
			// Passes the window's screen band as the cell's enable rect; for the 730-high back
			// that is (0, 845, 640, 730).
			cell.selectMessage.setEnableRect (0, 960 - (960 - back.getSize().y) / 2, 640, back.getSize().y);
			this.scrollArea.addChild (cell);
			this.paramCellList.Add (cell);
			y -= 96;
			totalHeight += 96;
		}

		// Each TYPE 1 entry in ParamUpDataList adds a skill row below the parameter rows, keeping
		// the 96-unit spacing. Its EXP values are refreshed before the first draw.
		foreach (ParamUpData data in this.eventExecute.userData.ParamUpDataList) {
			if(data.TYPE != 1){continue;};
			ParamUpCell cell = ParamUpCell.create (data);
			cell.setPosition (x, y, -10);
			cell.updateSkillGetExp (this.eventExecute.userData ,this.charaData);
			cell.drawInit (this.charaData);
			cell.selectMessage.setEnableRect (0, 960 - (960 - back.getSize().y) / 2, 640, back.getSize().y);
			this.scrollArea.addChild (cell);
			this.paramCellList.Add (cell);
			y -= 96;
			totalHeight += 96;
		}

		// Adds 30 units of bottom padding. With no skill rows the total is 7 * 96 + 30 = 702,
		// within the 730 window, so the minimum scroll is 0; one skill row makes 798 and a minimum
		// scroll of -68.
		totalHeight += 30;

		this.scrollArea.setSize (640, back.getSize().y + totalHeight);

		if (totalHeight <= back.getSize ().y) {
			this.scrollArea.setMinScroll (0, 0);
		} else {
			this.scrollArea.setMinScroll (0, -(totalHeight - back.getSize ().y));
		}
	}
	
	/// <summary>
	/// Handles at most one cell per call: the first in list order whose isAction is true. Returns 0
	/// for a parameter upgrade, 1 for a skill, or -1 when nothing acted. Both upgrade paths refill
	/// HP to MAX_HP and hand the updated data back to eventExecute before reDraw.
	/// </summary>
	public int update() {

		int result = -1;

		for (int i = 0; i < this.paramCellList.Count; i++) {
			ParamUpCell cell = this.paramCellList [i];
			if (cell.isAction ()) {
				ParamUpData data = cell.paramUpData;
				if (data.TYPE == 0) {
					cell.updateParamVal (this.charaData);
					cell.drawInit (this.charaData);
					charaData.HP = charaData.MAX_HP;
					eventExecute.setCharaData (this.charaData);
					result = 0;
				} else if (data.TYPE == 1) {
					// Kept for getSkillID, which a caller reads after update returns 1.
					this._getSkillID = cell.paramUpData.GET_SKILL;
					cell.skillGet (this.charaData);
					cell.updateSkillGetExp (this.eventExecute.userData, this.charaData);
					cell.drawInit (this.charaData);
					charaData.HP = charaData.MAX_HP;
					eventExecute.setCharaData (this.charaData);
					result = 1;
				}
				this.reDraw ();
				return result;
			}
		}
		return -1;
	}	


	public int getSkillID(){
		return this._getSkillID;
	}

	/// <summary>
	/// 再描画
	/// </summary>
	public void reDraw(){
		// Skill rows refresh their EXP values from userData and charaData, and every row then
		// redraws. After that the EXP label shows the current total, and updateAllForced applies
		// the changes.
		for (int i = 0; i < this.paramCellList.Count; i++) {
			ParamUpCell cell = this.paramCellList [i];
			if(cell.paramUpData.TYPE == 1){
				cell.updateSkillGetExp (this.eventExecute.userData, this.charaData);
			}
			cell.drawInit (this.charaData);
		}
		this.expLabel_val.setText ("" + this.charaData.EXP);
		updateAllForced ();
	}


	public CharaData getCharaData(){
		return this.charaData;
	}

	/// <summary>
	/// スクロールフラグの設定
	/// </summary>
	public void setScrollFlag( bool flag ){
		this.scrollArea.setScrollFlag (flag);
	}


	/// <summary>
	/// 削除
	/// </summary>
	public void delete(){

		// After delete, update finds no cells and returns -1.
		this.paramCellList.Clear ();

		this.removeChildAll ();
	}

}
