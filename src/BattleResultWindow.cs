/*
 * Builds and animates the battle results list. init reads the finished battle's outcome and event
 * flags from eventExecute.dao, computes the exp and gold totals, and stacks one BattleResultCell
 * per reward row, 52 units apart, in a scroll area on a dark window. The caller then polls update
 * each frame. update advances nowDrawIndex one cell at a time as each cell finishes, or forces the
 * rest when the invisible full-window button is released, and auto-scrolls once past the sixth
 * row. allExp counts only revealed cells, while getSumExp and getSumGold return totals fixed in
 * init, and scrolling stays off until the last cell is reached.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class BattleResultWindow : BaseSprite
{
	/// <summary>
	/// Cells in display order; update and nextDraw index into it with nowDrawIndex, so it must
	/// match the order in which cells are added to scrollArea.
	/// </summary>
	public System.Collections.Generic.List<BattleResultCell> battleResultCellList = new System.Collections.Generic.List<BattleResultCell>();

	/// <summary>
	/// Distance the background window is lowered from this object's origin.
	/// </summary>
	private const float HEAD_HEIGHT = 110;

	protected int selectIndex = 0;

	public GameWindow back;

	/// <summary>
	/// Solid bands as wide as back, laid above and below the window at z -90 in init.
	/// </summary>
	public GameSprite maskTop;
	public GameSprite maskBottom;

	public GameScrollArea scrollArea;

	public EventExcute eventExecute;

	public  CharaData charaData;
	public GameLabel titleLabel;
	private GameButton btn;

	/// <summary>
	/// Index of the cell currently animating; nextDraw clamps it to Count - 1, so it never leaves a
	/// non-empty list.
	/// </summary>
	private int nowDrawIndex = 0;

	/// <summary>
	/// Set when the last index is reached or the list is empty; isDrawEnd reports it, and it stops
	/// the auto-scroll.
	/// </summary>
	private bool allEnd = false;

	/// <summary>
	/// Recomputed from scratch on every update call as the exp of cells 0 through nowDrawIndex.
	/// </summary>
	private int allExp = 0;

	/// <summary>
	/// Base exp after the date rate; most bonus rows are integer percentages of this value.
	/// </summary>
	private int defaultExp = 0;
	/// <summary>
	/// sumGold and sumExp are fixed in init; sumExp includes every bonus row, whether or not its
	/// cell has been revealed.
	/// </summary>
	private int sumGold = 0;
	private int sumExp = 0;

	/// <summary>
	/// Number of cells created in init, returned by getcellMaxCnt.
	/// </summary>
	private int cellMaxCnt = 0;

	/// <summary>
	/// eventExecute must be assigned before init runs, because init reads dao and userData through
	/// it.
	/// </summary>
	public static BattleResultWindow create (EventExcute eventExecute)
	{	
		GameObject gameObject = new GameObject("BattleResultWindow");
		BattleResultWindow ss = gameObject.AddComponent<BattleResultWindow>();
		ss.setObjectType(ss.GetType());
		ss.eventExecute = eventExecute;
		ss.init();
		return ss;
	}
	
	void Start ()
	{
		baseStart();
	}


	void Update () {
		baseUpdate();
	}

	/// <summary>
	/// Resets the counters, then builds the whole layout in one pass. Each appended cell moves
	/// cellPosY down by 52 and adds 52 to cellInterval, which later sizes the scroll range.
	/// </summary>
	public void init(){
		nowDrawIndex = 0;
		allEnd = false;
		allExp = 0;
		sumGold = 0;
		
		// The character whose item list and skill levels are read further down.
		charaData = eventExecute.createCharaData();
		
		Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();

		this.back = GameWindow.create(new Vector2(640, 400), "system/window_set");
		this.back.setPosition(0.0f, -HEAD_HEIGHT, 0.0f);
		this.back.setColor(0.2f, 0.2f, 0.2f, 1.0f);
		this.addChild(this.back);
		
		this.maskTop = GameSprite.create("system/box_1");
		this.maskTop.name = ("maskTop");
		this.maskTop.setScale(this.back.getSize().x, 1071f);
		this.maskTop.setPosition(0, 1071f, -90.0f);
		this.maskTop.setColor(ColorUtil.colorRGB255(90, 75, 60, 1.0f));
		this.back.addChild(this.maskTop);
	
		this.maskBottom = GameSprite.create("system/box_1");
		this.maskBottom.name = ("maskBottom");
		// Height fills the space below the window; with a 400-high window, (960 - 400) / 2 - 1 =
		// 279.
		this.maskBottom.setScale(this.back.getSize().x, (960f - this.back.getSize().y)/2.0f-1.0f);
		this.maskBottom.setPosition(0, -this.back.getSize().y+1.0f, -90.0f);
		this.maskBottom.setColor(ColorUtil.colorRGB255(90, 75, 60, 1.0f));
		this.back.addChild(this.maskBottom);

		// Each flag compares a dao status with 1; together they decide which rows appear and which
		// totals are zeroed.
		bool EventOn = eventExecute.dao.getBattleOnline()==1;
		bool isBattleCancel = eventExecute.dao.getEventStatusById(1)==1;
		bool isBackBattle = eventExecute.dao.getEventStatusById(6)==1;
		bool isBattlePet = eventExecute.dao.getEventStatusById(3)==1;
		bool isBattleTutorial = eventExecute.dao.getEventStatusById(5)==1;
		bool isBattleTutorialLeg = eventExecute.dao.getEventStatusById(4)==1;
		bool isBattleDarkCave = eventExecute.dao.getEventStatusById(8)==1;
		// True when status 8 is set and either wins are at least 2 or battles minus wins are at
		// least 2.
		bool isBattleDarkCaveAndWin = eventExecute.dao.getEventStatusById(8)==1 && (eventExecute.dao.getTournamentPlayerBattleWinCnt()>=2||eventExecute.dao.getTournamentPlayerBattleCnt()-eventExecute.dao.getTournamentPlayerBattleWinCnt()>=2);

		// Number of 12% compounding steps applied in the sumExpRate row.
		int sumExpRate = eventExecute.dao.getExpUp();

		this.scrollArea = GameScrollArea.create(camera, new Vector2(0, 0));
		this.scrollArea.setColor(0.0f, 0f, 0f, 0f);
		this.scrollArea.setPosition(10f, -10, -10.0f);
		this.scrollArea.setFlickFlag(true);
		// Limits start at zero; the real minimum is set after all cells are laid out.
		this.scrollArea.setMaxScroll(0, 0);
		this.back.addChild(this.scrollArea);
		
		float cellPosX = 0;
		float cellPosY = -10;
		float cellInterval = 0;

		sumExp = 0; 
		int bcnt=0;
		{
			// Exp and gold are both multiplied by getDateRate; e.g. 50 exp at rate 2 gives
			// defaultExp 100.
			defaultExp = eventExecute.dao.getResultExp();
			defaultExp *= eventExecute.dao.getDateRate();
			sumExp += defaultExp;
			sumGold = eventExecute.dao.getResultGold();
			sumGold *= eventExecute.dao.getDateRate();

			// Pet and cancelled battles give no base exp or gold.
			if(isBattlePet||isBattleCancel){
				defaultExp = 0;
				sumExp = 0;
				sumGold = 0;
			}
			// A tutorial gives nothing, unless the legend flag is also set, which gives a fixed
			// 100 exp and 100 gold.
			if(isBattleTutorial){
				defaultExp = 0;
				sumExp = 0;
				sumGold = 0;
				if(isBattleTutorialLeg){
					defaultExp = 100;
					sumExp = defaultExp;
					sumGold = 100;
				}
			}
			// Shown for any nonzero battle result except pet battles, even when defaultExp was
			// zeroed above.
			if(eventExecute.dao.getBattleResult()!=0 && !isBattlePet){
				BattleResultCell battleResultCell2 = createBattleResultCell(16, "基礎EXP", string.Format("{0}", defaultExp), defaultExp, 0);
				battleResultCell2.setPosition(cellPosX, cellPosY, -10.0f);
				scrollArea.addChild(battleResultCell2);
				battleResultCellList.Add(battleResultCell2);
				cellPosY -= 52;
				cellInterval += 52;
				bcnt++;
			}

			// One colon-separated count per bonus; the position i is the id passed to
			// getBattleResultDataById, and only positive counts produce a row.
			List<int> resultData = StringUtil.toIntList(eventExecute.dao.getResultData(), new char[]{':'});
			for (int i=0; i<resultData.Count; i++) {
				if(isBattlePet || isBattleCancel)continue;
				if(isBattleDarkCave)continue;
				if(isBattleTutorial && !isBattleTutorialLeg) continue;
				int count = resultData[i];
				
				if (count <= 0) {
					continue;
				}
				
				BattleResultData battleResultData2 = eventExecute.userData.getBattleResultDataById (i);
				// Rate percent of defaultExp with integer division, floored at 1; e.g. defaultExp
				// 30 and Rate 3 give 90 / 100 = 0, shown as 1. The count only gates the row and
				// does not multiply it.
				int expWorkMinus = (defaultExp) * battleResultData2.Rate / 100;
				expWorkMinus = expWorkMinus >= 1 ? expWorkMinus : 1;
				sumExp += expWorkMinus;
				
				BattleResultCell battleResultCell = createBattleResultCell(battleResultData2.Icon, battleResultData2.Name, string.Format("{0}", expWorkMinus),expWorkMinus, 0);
				battleResultCell.setPosition(cellPosX, cellPosY, -10.0f);
				scrollArea.addChild(battleResultCell);
				battleResultCellList.Add(battleResultCell);
				cellPosY -= 52;
				cellInterval += 52;
				bcnt++;
			}
		
			// Added when isBackBattle is set and the result is 1; the clamp keeps sumExp from
			// going below 0 if this percentage is negative.
			if(isBackBattle && eventExecute.dao.getBattleResult()==1){
				BattleResultData battleResultData2 = eventExecute.userData.getBattleResultDataById (101);
				int expWorkMinus = (defaultExp) * battleResultData2.Rate / 100;
				sumExp += expWorkMinus;
				sumExp = sumExp>=0?sumExp:0;
				
				BattleResultCell battleResultCell = createBattleResultCell(battleResultData2.Icon, battleResultData2.Name, string.Format("{0}", expWorkMinus),expWorkMinus, 0);
				battleResultCell.setPosition(cellPosX, cellPosY, -10.0f);
				scrollArea.addChild(battleResultCell);
				battleResultCellList.Add(battleResultCell);
				cellPosY -= 52;
				cellInterval += 52;
				bcnt++;
			}

			if(isBattleTutorial){
				if(isBattleTutorialLeg){
					BattleResultData battleResultData2 = eventExecute.userData.getBattleResultDataById (3000);
					int expWorkMinus = (defaultExp) * battleResultData2.Rate / 100;
					sumExp += expWorkMinus;
					sumExp = sumExp>=0?sumExp:0;
					
					BattleResultCell battleResultCell2 = createBattleResultCell(battleResultData2.Icon, battleResultData2.Name, string.Format("{0}", expWorkMinus),expWorkMinus, 0);
					battleResultCell2.setPosition(cellPosX, cellPosY, -10.0f);
					scrollArea.addChild(battleResultCell2);
					battleResultCellList.Add(battleResultCell2);
					cellPosY -= 52;
					cellInterval += 52;
					bcnt++;
				}
			}


			//EXPアップチケット
			if(sumExpRate>0){
				BattleResultData battleResultData2 = eventExecute.userData.getBattleResultDataById (200);
				// Uses the sumExp accumulated by the rows above, so moving this block changes the
				// bonus. E.g. sumExp 1000 and rate 2 give 1000 * 1.2544 = 1254, a bonus of 254,
				// then 127 after dividing by a date rate of 2.
				int expWorkMinus = (int)(sumExp*Mathf.Pow(1.12f,(float)sumExpRate))-sumExp;
				expWorkMinus /= eventExecute.dao.getDateRate();
				expWorkMinus = expWorkMinus>=1?expWorkMinus:1;
				sumExp += expWorkMinus;
				sumExp = sumExp>=0?sumExp:0;
				
				BattleResultCell battleResultCell2 = createBattleResultCell(battleResultData2.Icon, battleResultData2.Name, string.Format("{0}", expWorkMinus),expWorkMinus, 0);
				battleResultCell2.setPosition(cellPosX, cellPosY, -10.0f);
				scrollArea.addChild(battleResultCell2);
				battleResultCellList.Add(battleResultCell2);
				cellPosY -= 52;
				cellInterval += 52;
				bcnt++;
			}
			
			// ITEM_LIST is refreshed from its string here because the gold row below also reads
			// it.
			charaData.ITEM_LIST = StringUtil.toIntList(charaData.ITEM_LIST_STRING ,new char[]{':'});
			// One row for each occurrence of item 1031, only at Rank 2 or higher; the loop breaks
			// at once for cancelled, pet or tutorial battles.
			for(int i=0 ; i < charaData.ITEM_LIST.Count;i++){
				if(isBattleCancel)break;
				if(isBattlePet)break;
				if(isBattleTutorial)break;
				if (charaData.Rank < 2){
					continue;
				}
				if (charaData.ITEM_LIST[i] != 1031){
					continue;
				}
				BattleResultData battleResultData2 = eventExecute.userData.getBattleResultDataById (110);
				int expWorkMinus = (defaultExp) * battleResultData2.Rate / 100;
				sumExp += expWorkMinus;
				sumExp = sumExp>=0?sumExp:0;
				
				BattleResultCell battleResultCell = createBattleResultCell(battleResultData2.Icon, battleResultData2.Name, string.Format("{0}", expWorkMinus),expWorkMinus, 0);
				battleResultCell.setPosition(cellPosX, cellPosY, -10.0f);
				scrollArea.addChild(battleResultCell);
				battleResultCellList.Add(battleResultCell);
				cellPosY -= 52;
				cellInterval += 52;
				bcnt++;
			}

			// The tripled amount for item 1041 is only displayed; sumGold keeps its value, and
			// this cell carries 0 exp.
			if(defaultExp > 0 && !isBattleDarkCave){
				BattleResultData battleResultData2 = eventExecute.userData.getBattleResultDataById (500);
				int gold = sumGold;
				if(charaData.ITEM_LIST.Contains(1041)){
					gold *= 3;
				}
				BattleResultCell battleResultCell = createBattleResultCell(battleResultData2.Icon, battleResultData2.Name, string.Format("{0} G", gold),0, 0);
				battleResultCell.setPosition(cellPosX, cellPosY, -10.0f);
				scrollArea.addChild(battleResultCell);
				battleResultCellList.Add(battleResultCell);				
				cellPosY -= 52;
				cellInterval += 52;
				bcnt++;
			}
			
			// Compares backed-up skill levels with the current ones index by index; each changed
			// level gets an old → new row of type 1, using bonus id i + 10000.
			List<int> backupResultData = StringUtil.toIntList(eventExecute.dao.getResultBackupSkillLv(), new char[]{':'});
			List<int> resultData2 = StringUtil.toIntList(charaData.LV_OF_SKILL_LIST_STRING, new char[]{':'});
			
			for (int i=0; i<backupResultData.Count; i++) {
				if(isBattlePet || isBattleCancel)continue;
				if (resultData2[i] == backupResultData[i]) {
					continue;
				}
				BattleResultData battleResultData2 = eventExecute.userData.getBattleResultDataById (i + 10000);
				int expWorkMinus = (defaultExp) * battleResultData2.Rate;
				BattleResultCell battleResultCell = createBattleResultCell(battleResultData2.Icon, battleResultData2.Name, string.Format("{0} → {1}", backupResultData[i], resultData2[i]),0, 1);
				battleResultCell.setPosition(cellPosX, cellPosY, -10.0f);
				scrollArea.addChild(battleResultCell);
				battleResultCellList.Add(battleResultCell);
				cellPosY -= 52;
				cellInterval += 52;
				bcnt++;
			}
			
			// One type-2 row per ability id in the result, with icon and name taken from the item
			// data.
			List<int> abilityToList = eventExecute.dao.getResultAbilityToList();
			for (int i=0; i<abilityToList.Count; i++) {
				if(isBattlePet || isBattleCancel)continue;
				ItemData needSetupItemData = eventExecute.userData.getItemDataById(abilityToList[i]);
				BattleResultCell battleResultCell = createBattleResultCell(needSetupItemData.Icon, needSetupItemData.Name, "習得！", 0, 2);
				battleResultCell.setPosition(cellPosX, cellPosY, -10.0f);
				scrollArea.addChild(battleResultCell);
				battleResultCellList.Add(battleResultCell);
				cellPosY -= 52;
				cellInterval += 52;
				bcnt++;
			}
			
			// Only ticket ids 1 and 2 are checked; ticket n maps to result data 1000 + n.
			List<int> ticketList = StringUtil.toIntList(eventExecute.dao.getResultTicket(), new char[]{':'});
			for (int i=0; i<2; i++) {
				if(isBattlePet || isBattleCancel)continue;
				if(isBattleDarkCave)continue;
				if(!ticketList.Contains(i+1))continue;
				BattleResultData battleResultData2 = eventExecute.userData.getBattleResultDataById (i+1+1000);
				BattleResultCell battleResultCell = createBattleResultCell(battleResultData2.Icon, battleResultData2.Name, "取得！", 0, 3);
				battleResultCell.setPosition(cellPosX, cellPosY, -10.0f);
				scrollArea.addChild(battleResultCell);
				battleResultCellList.Add(battleResultCell);
				cellPosY -= 52;
				cellInterval += 52;
				bcnt++;
			}
			
			// sumExp becomes (sumExp + stored tournament exp) / battle count, times 1.5 to the
			// power of round, and sumGold is zeroed; e.g. (200 + 400) / 3 = 200 at round 2 gives
			// 450.
			if(isBattleDarkCaveAndWin){
				sumExp += eventExecute.dao.getTournamentPlayerBattleEXP();
				sumExp /= eventExecute.dao.getTournamentPlayerBattleCnt();
				int round = eventExecute.dao.getTournamentRound();
				sumExp = (int)(sumExp*Mathf.Pow(1.5f,(float)round));
				sumGold = 0;
				
				// Every row built above is removed and the layout counters reset, so the summary
				// starts at the top.
				scrollArea.removeChildAll ();
				battleResultCellList.Clear ();
				cellPosY = -10;
				cellInterval = 0;
				bcnt = 0;
				// Displays sumExp, but the exp value it contributes to allExp is defaultExp.
				BattleResultCell battleResultCell2 = createBattleResultCell(16, "試合EXP", string.Format("{0}", sumExp), defaultExp, 0);
				battleResultCell2.setPosition(cellPosX, cellPosY, -10.0f);
				scrollArea.addChild(battleResultCell2);
				battleResultCellList.Add(battleResultCell2);
				cellPosY -= 52;
				cellInterval += 52;
				bcnt++;
				
				// A win at Rank 5 or higher with status 11 set also writes battle mode 3 to the
				// dao during init, before the ticket row is added.
				if(eventExecute.dao.getBattleResult()==1 && charaData.Rank>=5 && eventExecute.dao.getEventStatusById(11)==1){
					eventExecute.dao.setBattleModeCntById(3, 1);
					BattleResultData battleResultData2 = eventExecute.userData.getBattleResultDataById (1003);
					BattleResultCell battleResultCell = createBattleResultCell(battleResultData2.Icon, battleResultData2.Name, "取得！",0, 3);
					battleResultCell.setPosition(cellPosX, cellPosY, -10.0f);
					scrollArea.addChild(battleResultCell);
					battleResultCellList.Add(battleResultCell);
					cellPosY -= 52;
					cellInterval += 52;
					bcnt++;
				}
			}
		}
		
		// Pet battles add six type-4 rows (ids 2010 to 2015) and two damage rows (ids 2000 and
		// 2001), each given draw time max 2.
		if(isBattlePet){
			float timeMax = 2;
			for (int i=0; i<6; i++) {
				BattleResultData battleResultData2 = eventExecute.userData.getBattleResultDataById (2010+i);
				BattleResultCell battleResultCell = createBattleResultCell(battleResultData2.Icon, battleResultData2.Name, "",0, 4);
				battleResultCell.setPosition(cellPosX, cellPosY, -10.0f);
				battleResultCell.setDrawTimeMax(timeMax);
				
				scrollArea.addChild(battleResultCell);
				battleResultCellList.Add(battleResultCell);
				cellPosY -= 52;
				cellInterval += 52;
				bcnt++;
			}
			for (int i=0; i<2; i++) {
				BattleResultData battleResultData2 = eventExecute.userData.getBattleResultDataById (2000+i);
				int Damege = 0;
				if(i==0){
					Damege = eventExecute.dao.getSendBossBattleDataDamege();
				}else{
					Damege = eventExecute.dao.getResultDamege();
				}
				BattleResultCell battleResultCell = createBattleResultCell(battleResultData2.Icon, battleResultData2.Name, ""+Damege,0, 2);
				battleResultCell.setPosition(cellPosX, cellPosY, -10.0f);
				battleResultCell.setDrawTimeMax(timeMax);
				
				scrollArea.addChild(battleResultCell);
				battleResultCellList.Add(battleResultCell);
				cellPosY -= 52;
				cellInterval += 52;
				bcnt++;
			}
		}

		// The scroll height is the window height plus the list height plus 30. The list scrolls
		// only by the excess; e.g. 10 rows give 550 against 400, so the min scroll is -150.
		cellMaxCnt = bcnt;
		cellInterval += 30;
		scrollArea.setSize (640f, back.getSize().y+cellInterval);
		if(cellInterval <= back.getSize().y){
			scrollArea.setMinScroll(0, 0);
		}else{
			scrollArea.setMinScroll(0, -(cellInterval - back.getSize().y) );
		}
		
		// Off while cells animate; update turns it back on at the last cell.
		setScrollFlag (false);
		
		
		// Transparent button over the window at z -20; update uses its release to skip the
		// animation.
		btn = GameButton.create(camera, new Vector2(back.getSize().x, back.getSize().y));
		btn.setPosition (0, 0, -20.0f);
		btn.setActionType (GameButton.ACTION_TYPE.UP);
		btn.setNormalColor(ColorUtil.colorRGB255(0, 0, 0, 0f));
		btn.setTouchColor(ColorUtil.colorRGB255(0, 0, 0, 0f));
		back.addChild (btn);
	}
	
	/// <summary>
	/// In this file type is 0 for exp and gold rows, 1 for skill levels, 2 for abilities and
	/// damage, 3 for tickets and 4 for pet rows.
	/// </summary>
	private BattleResultCell createBattleResultCell(int iconIndex, string cellName, string valstr, int exp, int type){
		BattleResultCell battleResultCell = BattleResultCell.create();
		battleResultCell.setParam(iconIndex, cellName, valstr, exp, type);
		return battleResultCell;
	}
	/// <summary>
	/// Per-frame step that returns true once finished, and at once on an empty list. A button
	/// release calls nextDraw Count times, forcing every cell to finish and leaving the index on
	/// the last one.
	/// </summary>
	public bool update ()
	{
		if (battleResultCellList.Count < 1) {
			allEnd = true;
			return true;
		}
		int i;
		if (btn.isButtonAction ()) {
			for (i=0; i<battleResultCellList.Count; i++) {
				nextDraw();
			}
		}
		// When the current cell's update reports done, the next cell starts.
		BattleResultCell battleResultCell = battleResultCellList [nowDrawIndex];
		if (battleResultCell.update ()) {
			nextDraw();
		}
		if (allEnd == false) {
			// Past six rows, scrolls 52 per extra row to keep the current cell in view; e.g. index
			// 8 targets y 104.
			if (nowDrawIndex >= 6) {
				scrollArea.setAutoScroll (10, new Vector2 (0, (52 * (nowDrawIndex-6))));
			}
		}
		allExp = 0;
		for (i=0; i<battleResultCellList.Count; i++) {
			if (nowDrawIndex < i) {
				continue;
			}
			allExp += battleResultCellList [i].getExp ();
		}
		// Reaching the last index ends the sequence and re-enables scrolling, even if that cell is
		// still animating.
		if (nowDrawIndex+1 >= battleResultCellList.Count) {
			allEnd = true;
			setScrollFlag (true);
			return true;
		}
		return false;
	}

	public bool isDrawEnd ()
	{
		return allEnd;
	}

	/// <summary>
	/// Forces the current cell to its end state, then advances; at the last cell the index stays
	/// put, so repeated calls only force that cell again.
	/// </summary>
	public void nextDraw () 
	{
		battleResultCellList [nowDrawIndex].drawEndForced ();
		nowDrawIndex++;
		nowDrawIndex = nowDrawIndex >= battleResultCellList.Count ? battleResultCellList.Count - 1 : nowDrawIndex;
	}

	public int getAllExp ()
	{
		return allExp;
	}

	public int getSumExp ()
	{
		return sumExp;
	}

	public int getSumGold ()
	{
		return sumGold;
	}

	public int getcellMaxCnt(){
		return cellMaxCnt;
	}

	public void setScrollFlag (bool flag)
	{
		scrollArea.setScrollFlag (flag);
	}

	/// <summary>
	/// After this the list is empty, so update reports finished straight away.
	/// </summary>
	public void delete(){
		battleResultCellList.Clear();
		removeChildAll ();
	}
}
