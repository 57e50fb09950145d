/*
 * Bonus point panel: a header with the remaining points, and a scroll area holding one
 * BonusContentCell for each of the types 0, 1, 2 and 100, all sharing one BonusParamData. update
 * polls the cells for a press, applies the first one it finds, then redraws every cell and the
 * header so that costs, colours and buttons follow the new point total. create runs init, so the
 * data is passed in before anything is drawn.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.UI;
using Photon;

/// <summary>
/// ボーナスパラメータ表示クラス
/// </summary>
public class BonusContentWindow : BaseSprite
{
	/// <summary>
	/// Kept in creation order, which is the order update scans.
	/// </summary>
	public List<BonusContentCell> bonusCellList = new List<BonusContentCell> ();
	protected int selectIndex;
	public GameWindow back;
	public GameSprite mask;
	public GameSprite mask2;
	public GameScrollArea scrollArea;
	public CharaData charaData;
	public EventExcute eventExecute;

	public GameLabel bonusLabel;
	public GameLabel bonusValLabel;

	private BonusParamData bonusParamData;

	public static BonusContentWindow create(EventExcute eventExecute, BonusParamData bonusParamData)
	{
		GameObject obj = new GameObject ("BonusContentWindow");
		BonusContentWindow target = obj.AddComponent<BonusContentWindow> ();
		target.setObjectType (target.GetType ());
			
		target.eventExecute = eventExecute;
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
	public void init()
	{	
		//カメラ
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();

		// A 316x730 frame with zero alpha that hosts the scroll area.
		back = GameWindow.create (new Vector2 (316, 730), "system/window_set");
		back.setPosition (0, -60, 0);
		back.setColor (0.2f, 0.2f, 0.2f, 0);
		this.addChild (back);

		//スクロールバーを隠す用の黒箱
		this.mask = GameSprite.create ("system/box_1");
		this.mask.name = "mask";
		this.mask.setScale (320, 52);
		this.mask.setPosition (0, 0, -90);
		this.mask.setColor (ColorUtil.colorRGB255(90,75,60,1));
		this.addChild (this.mask);

		this.mask2 = GameSprite.create ("system/box_1");
		this.mask2.name = "mask2";
		this.mask2.setScale (4, 730);
		// A thin strip along the right edge of the 316-wide frame, from x 316 to 320, in the same
		// colour as the top mask.
		this.mask2.setPosition (316, 0, -90);
		this.mask2.setColor (ColorUtil.colorRGB255(90,75,60,1));
		this.addChild (this.mask2);

		GameWindow b = GameWindow.create (new Vector2 (312, 44));
		b.setPosition (4, -4, -100);
		this.addChild (b);

		this.bonusLabel = GameLabel.create ("font/PixelMplus12-Regular", 26, true, "ﾎﾞｰﾅｽﾎﾟｲﾝﾄ");
		this.bonusLabel.setAnchor (TextAnchor.UpperLeft);
		this.bonusLabel.setColor (ComColor.TEXT_DEFULT);
		this.bonusLabel.setShadowColor (ComColor.TEXT_DEFULT_SHADOW);
		this.bonusLabel.setPosition (6, -7, -10);
		b.addChild (this.bonusLabel);

		// Starts at NowPoint; reDraw keeps it in step.
		this.bonusValLabel = GameLabel.create ("font/PixelMplus12-Regular", 32, true, string.Empty+this.bonusParamData.NowPoint);
		this.bonusValLabel.setAnchor (TextAnchor.UpperRight);
		this.bonusValLabel.setColor (ComColor.TEXT_DEFULT);
		this.bonusValLabel.setShadowColor (ComColor.TEXT_DEFULT_SHADOW);
		// Right-anchored 6 in from the header's right edge.
		this.bonusValLabel.setPosition (b.getSize().x - 6, -4, -10);
		b.addChild (this.bonusValLabel);


		this.scrollArea = GameScrollArea.create (cam, new Vector2(0, 0));
		this.scrollArea.setColor (0, 0, 0, 0);
		this.scrollArea.setPosition (10, -10, -10);
		this.scrollArea.setFlickFlag (true);
		this.scrollArea.setMaxScroll(0, 0);
		back.addChild (this.scrollArea);

		float posX = 0;
		float posY = -10;

		float internalPosY = 0;

		BonusContentCell content;

		var types = new[]{ 0 ,1, 2, 100};
		foreach (int type in types)
		{
			content = BonusContentCell.create (type, this.bonusParamData);

			content.setPosition (posX, posY, -10);

			// drawInit must run here so that needpoint is set before the first isAction poll.
			content.drawInit ();

			// Button input is limited to a band 640 wide and as tall as the frame (730); the
			// second value is 960 - (960 - 730) / 2 = 845.
			content.selectMessage.setEnableRect (0, 960 - (960-back.getSize().y)/2, 640, back.getSize().y);

			this.scrollArea.addChild (content);

			this.bonusCellList.Add (content);

			// Rows are 112 apart, so four rows take 448; adding 30 of padding gives 478.
			posY -= 112;

			internalPosY += 112;

		}
		internalPosY += 30;

		this.scrollArea.setSize (320, back.getSize().y + internalPosY);

		// Against a 730 frame, 478 gives a minimum scroll of 0, so the list does not scroll; a
		// taller list would scroll by the overflow.
		if (internalPosY <= back.getSize().y) {
			this.scrollArea.setMinScroll (0, 0);
		} else {
			this.scrollArea.setMinScroll (0, -(internalPosY - back.getSize().y));
		}
	}

	public bool update()
	{
		// At most one cell acts per call, because the loop returns after the first press. result
		// carries that cell's updateSetting value and is false when nothing was pressed.
		bool result = false;

		for (int i=0; i<this.bonusCellList.Count ; i++) {
			BonusContentCell cell = this.bonusCellList [i];

			if(cell.isAction()){
				//パラメータ上げ処理
				if(cell.updateSetting()){
					result = true;
				}

				this.reDraw ();

				return result;
			}
		}

		return result;
	}

	public void reDraw()
	{
		// Every cell is redrawn, not only the pressed one, because all of them read the shared
		// NowPoint.
		for (int i=0; i<this.bonusCellList.Count ; i++) {
			BonusContentCell cell = this.bonusCellList [i];

			cell.drawInit ();
		}

		this.bonusValLabel.setText (string.Empty+this.bonusParamData.NowPoint);
		this.updateAllForced ();
	}

	public void setScrollFlag(bool flag)
	{
		scrollArea.setScrollFlag (flag);
	}

	public void delete()
	{
		// Clearing the list keeps update and reDraw from reaching the removed cells.
		bonusCellList.Clear ();
		removeChildAll ();
	}
}
