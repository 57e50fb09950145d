/*
 * Builds a scrollable list of opponents and reports which one the player taps. create stores the
 * mode, condition, opponent history and optional ads button, then init builds the window, masks
 * and scroll area. init fills bdList with one of three builders chosen by mode, sorts it, may
 * insert an ads entry, and then creates the sprite store and cells. At most six cells exist, and
 * updateCell reassigns them to bdList entries as the scroll passes each 172-unit row. The caller
 * polls update for a chosen ID and calls delete to return the ads button and free sprites.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class BattleSelectWindow:BaseSprite{

	/// <summary>
	/// Recycled cells, at most CELL_DRAW_MAX of them, placed over the visible rows.
	/// </summary>
	public List<BattleSelectCell> battleSelectCellList=new List<BattleSelectCell>();
	/// <summary>
	/// One entry per row; updateCell maps each cell to an entry by scroll row.
	/// </summary>
	public List<BattleData> bdList = new List<BattleData>();
	private const int CELL_DRAW_MAX=6;
	protected int selectIndex;

	public GameWindow back;
	public GameSprite maskTop;
	public GameSprite maskBottom;
	public GameScrollArea scrollArea;
	public EventExcute eventExecute;
	public CharaData charaData;
	public GameLabel titleLabel;
	/// <summary>
	/// lv picks the sort direction (0 ascending, otherwise descending); rank is the rank to match
	/// in most modes and the page number in legend view.
	/// </summary>
	private Condition drawCondition;
	private CharaSpriteChash charaSpriteChash=null;
	/// <summary>
	/// Recent opponent history as strings starting with L= or O=, read only by createbdList.
	/// </summary>
	private List<string> oppList;
	private NendAdsButton nendAdsButton=null;
	/// <summary>
	/// Parent the ads button had before this window; delete moves the button back there.
	/// </summary>
	private BaseSprite nendAdsOldParent;
	public class Condition{
		public int rank;
		public int lv;
		public Condition(int lv,int rank){
			this.lv=lv;
			this.rank=rank;
		}
	}
	private int _mode;
	public static BattleSelectWindow create(EventExcute eventExecute,int mode,Condition condition,List<string> oppList,NendAdsButton nendAdsButton){
		GameObject obj = new GameObject("BattleSelectWindow");
		BattleSelectWindow sprite = obj.AddComponent<BattleSelectWindow>();
		sprite.setObjectType(sprite.GetType());
		sprite.eventExecute=eventExecute;
		sprite._mode=mode;
		sprite.nendAdsButton=nendAdsButton;
		if(nendAdsButton!=null){
			// Saved before init so delete can later restore the button's parent.
			sprite.nendAdsOldParent=nendAdsButton.getParent();
		}
		sprite.drawCondition=condition;
		sprite.oppList=oppList;
		sprite.init();
		return sprite;
	}
	private void Start () {
		this.baseStart();
	}
	/// <summary>
	/// First bdList row shown, from scroll offset divided by 172; compared with oldScrollIndex so
	/// cells are redrawn only when the row changes.
	/// </summary>
	private int nowScrollIndex;
	private int oldScrollIndex;
	private void Update () {
		this.baseUpdate();
	}
	public void init(){
		charaData=eventExecute.createCharaData();

		Camera scrollCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

		back=GameWindow.create(new Vector2(640,680),"system/window_set");
		back.setPosition(0, -110, 0);
		back.setColor(0.2F,0.2F,0.2F,1f);
		this.addChild(back);

		maskTop=GameSprite.create("system/box_1");
		maskTop.name="maskTop";
		maskTop.setScale(back.getSize().x,111f);
		maskTop.setPosition(0,111f,-90);
		maskTop.setColor(ColorUtil.colorRGB255(90,75,60,1f));
		back.addChild(maskTop);

		maskBottom=GameSprite.create("system/box_1");
		maskBottom.name="maskBottom";
		// Height is half of what the 680-high window leaves of a 960-high screen, less one:
		// (960-680)/2-1 = 139.
		maskBottom.setScale(back.getSize().x,((960f-back.getSize().y)/2f)-1f);
		maskBottom.setPosition(0, -back.getSize().y+1f,-90);
		maskBottom.setColor(ColorUtil.colorRGB255(90,75,60,1f));
		back.addChild(maskBottom);

		scrollArea=GameScrollArea.create(scrollCamera,new Vector2(0,0));
		scrollArea.setColor(0,0,0, 0);
		scrollArea.setPosition(10,-10,-10f);
		scrollArea.setFlickFlag(true);
		// Real scroll limits are set in createCells once the entry count is known.
		scrollArea.setMaxScroll(0,0);
		back.addChild(scrollArea);


		List<BattleData> legendList = new List<BattleData>();
		legendList.Clear();
		foreach(BattleData data in eventExecute.userData.BattleDataList){
			if(data.RANK==0){
				legendList.Add(data);
			}
		}
		// The mode chooses the builder: active event battles, a legend page, or the rank-filtered
		// opponent draw.
		if(_mode==ComConst.BATTLE_SELECT_MODE_EVENT){
			createbdListByEvent();
		}else if(_mode==ComConst.BATTLE_SELECT_MODE_LEGEND_VIEW){
			createbdListByLegendView();
		}else{
			createbdList();
		}
		// Legend view keeps the date order its builder produced. Other modes sort by LV, ascending
		// when drawCondition.lv is 0 and descending otherwise.
		if(_mode==ComConst.BATTLE_SELECT_MODE_LEGEND_VIEW){

		}else	if(drawCondition.lv==0){
			bdList.Sort(delegate(BattleData a, BattleData b){return (a.LV - b.LV);});
		}else{
			bdList.Sort(delegate(BattleData a, BattleData b){return -(a.LV - b.LV);});
		}

		if(nendAdsButton!=null){
			// The ads entry uses character 2000, which update skips when tapped. Each call
			// rewrites that character's file paths to one of pr_000 to pr_003, because Range(0,4)
			// excludes 4.
			BattleData adsBd=BattleData.create();
			adsBd.CharaDataID=2000;
			CharaData adsChara=eventExecute.userData.getCharaDataById(adsBd.CharaDataID);
			adsChara.FilePath_Chara="pr_00"+UnityEngine.Random.Range(0,4);
			adsChara.FilePath=adsChara.FilePath_Chara;
			adsBd.Name="PR";
			adsBd.EventBattleDataID=-1;
			adsBd.RANK=-1;
			adsBd.IsADs=true;
			// The ads entry goes first in legend view, fourth when more than three entries exist,
			// and last otherwise.
			if(_mode==ComConst.BATTLE_SELECT_MODE_LEGEND_VIEW){
				bdList.Insert(0,adsBd);
			}else if(bdList.Count>3){
				bdList.Insert(3,adsBd);
			}else{
				bdList.Insert(bdList.Count,adsBd);
			}
		}

		// The sprite store must exist before createCells, because each cell receives it and
		// updateCell resets and prunes it.
		createChash();
		createCells();
	}

	/// <summary>
	/// Lists Legend characters, local ones first (ID below 100000, Rank not negative) and then the
	/// others, and orders them by MBUpdateDate with null treated as empty. It then takes page
	/// drawCondition.rank of 50 entries, so rank 1 yields positions 50 to 99; a page past the end
	/// gives an empty list.
	/// </summary>
	private void createbdListByLegendView(){
		bdList = new List<BattleData>();

		List<int> chooseCharaIdList = new List<int>();

		List<CharaData> chooseCharaList = new List<CharaData>();
		Dictionary<int,CharaData> chooseCharaMap= new Dictionary<int,CharaData>();
		foreach(CharaData n in eventExecute.userData.CharaDataList){
			if(n.ID >= 100000)continue;
			if(n.Rank < 0 )continue;
			if(!n.Legend)continue;
			n.updateLv();
			chooseCharaList.Add(n);
			chooseCharaMap.Add(n.ID,n);
		}
		foreach(CharaData n in eventExecute.userData.CharaDataList){
			if(n.ID < 100000)continue;
			if(!n.Legend)continue;
			n.updateLv();
			chooseCharaList.Add(n);
			chooseCharaMap.Add(n.ID,n);					
		}
		if(drawCondition.lv==0){
			chooseCharaList = chooseCharaList.OrderBy(n => (n.MBUpdateDate!=null?n.MBUpdateDate:string.Empty)).ToList();						
		}else{
			chooseCharaList = chooseCharaList.OrderByDescending(n => (n.MBUpdateDate!=null?n.MBUpdateDate:string.Empty)).ToList();						
		}

		int DRAW_MAX = 50;
		int startIndex = drawCondition.rank*DRAW_MAX;
		int drawCnt = 0;
		chooseCharaIdList.Clear();
		for(int i=startIndex;i<chooseCharaList.Count;i++){
			if(drawCnt>=DRAW_MAX){
				break;
			}
			chooseCharaIdList.Add(i);
			drawCnt++;
		}
		bdList.Clear();
		foreach(int id in chooseCharaIdList){
			CharaData targetCharaData = chooseCharaList[id]; 
			BattleData bd = BattleData.create();
			bd.CharaDataID = targetCharaData.ID;
			// Local characters get a fixed name and an empty date; others show their UserId and
			// update date.
			if(targetCharaData.ID < 100000){
				bd.Name="LocalData";
				bd.UpdateDate=string.Empty;
			}
			else {
				bd.Name="USER: "+targetCharaData.UserId;
				bd.UpdateDate=targetCharaData.MBUpdateDate;
			}
			bd.EventBattleDataID=-1;
			bd.RANK=targetCharaData.Rank;
			bd.IsADs=false;
			bd.LV=targetCharaData.LV;
			bdList.Add(bd);
		}
	}
	/// <summary>
	/// Builds one entry per active event battle taken from EventCheckObject, then deletes the
	/// helper once it has been read.
	/// </summary>
	private void createbdListByEvent(){
		List<EventBattleData> evList = new List<EventBattleData>();
		EventCheckObject ev = EventCheckObject.create(eventExecute);
		ev.init();
		evList = ev.selectEventBattleDatabyActive();

		bdList = new List<BattleData>();
		foreach(EventBattleData evbd in evList){
			CharaData chara = eventExecute.userData.getCharaDataById(evbd.CharaID);
			BattleData bd = BattleData.create();
			bd.CharaDataID=chara.ID;
			bd.Name=evbd.Name;
			bd.EventBattleDataID=evbd.ID;
			bd.RANK=chara.Rank;
			bd.EventText=evbd.Text;
			bd.EventDate=evbd.AnotherDateCnt;
			bd.EventCnt=evbd.AnotherCallengeCnt;
			bd.updateLv(chara,eventExecute.userData);
			bdList.Add(bd);
		}
		ev.delete();
		ev=null;
	}
	/// <summary>
	/// Filters characters by rank, legend state and recent history, then picks opponents using the
	/// stored system seed, so the same seed yields the same draw.
	/// </summary>
	private void createbdList(){
		List<int> myBdIds = new List<int>();
		List<string> myOpplist = new List<string>();
		int DATA_MAX = 5;
		int count = DATA_MAX;
		// Reads at most five history entries. With more than five it walks back from the end, so
		// seven entries give indexes 6, 5, 4, 3, 2; otherwise it reads from the start.
		for(int i=0;i<count;i++){
			if(i > oppList.Count-1)break;
			int id = oppList.Count > count ? oppList.Count-i-1 : i;
			string str = oppList[id];
			if(str.StartsWith("L=")){
				// L= values are local character IDs and O= values are MBObjectIds; both are used
				// below to exclude recent opponents.
				int charaid = int.Parse(str.Split('=')[1]);
				myBdIds.Add(charaid);
			}
			if(str.StartsWith("O=")){
				string oppid = str.Split('=')[1];
				myOpplist.Add(oppid);
			}
		}

		bdList = new List<BattleData>();
		List<int> chooseCharaIdList = new List<int>();
		List<int> levelList = new List<int>();
		List<int> missingNumList = new List<int>();
		Dictionary<int,CharaData> chooseCharaMap= new Dictionary<int,CharaData>();
		foreach(CharaData n in eventExecute.userData.CharaDataList){
			if(n.ID >= 100000)continue;
			if(n.Rank < 0 )continue;
			// Legend mode keeps only Legend characters. Upgrade and default modes keep non-legend
			// characters of the player's rank, and other modes use drawCondition.rank; default and
			// non-tutorial modes also skip recent local opponents.
			if(_mode==ComConst.BATTLE_SELECT_MODE_LEGEND){
				if(!n.Legend)continue;
			}else if(_mode==ComConst.BATTLE_SELECT_MODE_UPGRADE){
				if(n.Rank!= charaData.Rank||n.Legend)continue;
			}else if(_mode==ComConst.BATTLE_SELECT_MODE_DEFAULT){
				if(n.Rank!= charaData.Rank||n.Legend)continue;
				if(myBdIds.Contains(n.ID))continue;
			}else{
				if(n.Rank!= drawCondition.rank||n.Legend)continue;
				if(_mode!=ComConst.BATTLE_SELECT_MODE_TUTORIAL && myBdIds.Contains(n.ID))continue;
			}
			n.updateLv();
			// levelList collects character IDs and chooseCharaIdList collects levels, with the
			// same position referring to the same character.
			levelList.Add(n.ID);
			chooseCharaIdList.Add(n.LV);
			chooseCharaMap.Add(n.ID,n);
			// Records the position of a character whose level lies in its rank's band as a
			// preferred pick; for example, rank 1 accepts LV 25 to 35.
			if(n.Rank==0&&n.LV<=20){
				missingNumList.Add(chooseCharaIdList.Count-1);
			}else if(n.Rank==1&&n.LV>=25&&n.LV<=35){
				missingNumList.Add(chooseCharaIdList.Count-1);
			}else if(n.Rank==2&&n.LV>=30&&n.LV<=40){
				missingNumList.Add(chooseCharaIdList.Count-1);
			}else if(n.Rank==3&&n.LV>=40&&n.LV<=55){
				missingNumList.Add(chooseCharaIdList.Count-1);
			}else if(n.Rank==4&&n.LV>=50&&n.LV<=70){
				missingNumList.Add(chooseCharaIdList.Count-1);
			}else if(n.Rank==5&&n.LV>=85){
				missingNumList.Add(chooseCharaIdList.Count-1);
			}
		}

		foreach(CharaData n in eventExecute.userData.CharaDataList){
			if(n.ID < 100000)continue;
			// Skips the record whose MBObjectId matches the player's own.
			if(eventExecute.dao.getMBCharaId() == n.MBObjectId)continue;
			if(_mode==ComConst.BATTLE_SELECT_MODE_LEGEND){
				if(!n.Legend)continue;
			}else if(_mode==ComConst.BATTLE_SELECT_MODE_UPGRADE){
				if(n.Rank!= charaData.Rank||n.Legend)continue;
			}else if(_mode==ComConst.BATTLE_SELECT_MODE_DEFAULT){
				if(n.Rank!= charaData.Rank||n.Legend)continue;
				if(myOpplist.Contains(n.MBObjectId))continue;
			}else{
				if(n.Rank!= drawCondition.rank||n.Legend)continue;
				if(myOpplist.Contains(n.MBObjectId))continue;
			}
			n.updateLv();
			levelList.Add(n.ID);
			chooseCharaIdList.Add(n.LV);
			chooseCharaMap.Add(n.ID,n);
			if(n.Rank==0&&n.LV<=20){
				missingNumList.Add(chooseCharaIdList.Count-1);
			}else if(n.Rank==1&&n.LV>=25&&n.LV<=35){
				missingNumList.Add(chooseCharaIdList.Count-1);
			}else if(n.Rank==2&&n.LV>=30&&n.LV<=40){
				missingNumList.Add(chooseCharaIdList.Count-1);
			}else if(n.Rank==3&&n.LV>=40&&n.LV<=55){
				missingNumList.Add(chooseCharaIdList.Count-1);
			}else if(n.Rank==4&&n.LV>=50&&n.LV<=70){
				missingNumList.Add(chooseCharaIdList.Count-1);
			}else if(n.Rank==5&&n.LV>=85){
				missingNumList.Add(chooseCharaIdList.Count-1);
			}
		}

		List<int> chooseCharaIdListForCpu = new List<int>();
		if(_mode==ComConst.BATTLE_SELECT_MODE_LEGEND){
			UnityEngine.Random.InitState(eventExecute.dao.getSystemRandomSeed());
			chooseCharaIdListForCpu.Clear();
			chooseCharaIdListForCpu.Add(UnityEngine.Random.Range(0,chooseCharaIdList.Count));
		}else if(_mode==ComConst.BATTLE_SELECT_MODE_UPGRADE){
			UnityEngine.Random.InitState(eventExecute.dao.getSystemRandomSeed());
			// Upgrade mode picks one candidate whose level runs from the player's LV to LV+offset
			// and does not exceed max, so rank 0 at LV 12 accepts 12 to 20. With no match it picks
			// any candidate.
			int max=99;
			int offset=15;
			if(charaData.Rank==0){max=30;offset=8;}
			if(charaData.Rank==1){max=40;offset=10;}
			if(charaData.Rank==2){max=50;}
			if(charaData.Rank==3){max=65;}
			charaData.updateLv();
			List<int> matchConditionPairIndex = new List<int>();
			for(int i=0;i<levelList.Count;i++){
				int targetCharaLv=chooseCharaIdList[i];
				if(targetCharaLv>=charaData.LV&&targetCharaLv<=charaData.LV+offset &&targetCharaLv<=max){
					matchConditionPairIndex.Add(i);
					continue;
				}
			}
			int id=-1;
			if(matchConditionPairIndex.Count>0){
				id = matchConditionPairIndex[UnityEngine.Random.Range(0,matchConditionPairIndex.Count)];
			}else{
				id = UnityEngine.Random.Range(0,chooseCharaIdList.Count);
			}
			chooseCharaIdListForCpu.Clear();
			chooseCharaIdListForCpu.Add(id);
		}else if(_mode==ComConst.BATTLE_SELECT_MODE_TUTORIAL){
			// Tutorial mode takes every candidate in list order.
			chooseCharaIdListForCpu.Clear();
			for(int i=0;i<chooseCharaIdList.Count;i++){
				chooseCharaIdListForCpu.Add(i);
			}
		}else{
			int seed = eventExecute.dao.getSystemRandomSeed();
			UnityEngine.Random.InitState(seed);
			List<int> chooseCharaIdListForCpuForDynamicAdd = new List<int>();
			List<int> chooseCharaIdListForCheck = new List<int>();
			// Needs 5 picks at rank 0, 4 at rank 1 and 3 otherwise, capped at the candidate count
			// so the fill loop below can finish.
			int needCount = 3;
			if(drawCondition.rank==0) needCount=5;
			else if(drawCondition.rank==1) needCount=4;
			needCount = needCount <= chooseCharaIdList.Count ? needCount : chooseCharaIdList.Count;
			if(missingNumList.Count>0){
				// Rank 0 starts with the lowest-level band member; because min starts at 99,
				// members at level 99 or above are never chosen. Ranks 1 to 4 take a random band
				// member, and rank 5 does so only when the seed is divisible by 3.
				if(drawCondition.rank==0){
					int min=99;
					int id = -1;
					int mid = 0;
					for(int i=0;i<missingNumList.Count;i++){
						mid = missingNumList[i];
						 if(chooseCharaIdList[mid]<min){
							min = chooseCharaIdList[mid];
							id = mid;
						}
					}
					if(id!=-1){
						chooseCharaIdListForCheck.Add(id);
						chooseCharaIdListForCpuForDynamicAdd.Add(id);
					}
				}else if(drawCondition.rank<5){
					int id = missingNumList[UnityEngine.Random.Range(0,missingNumList.Count)];
					chooseCharaIdListForCheck.Add(id);
					chooseCharaIdListForCpuForDynamicAdd.Add(id);
				}else if(drawCondition.rank==5 && seed%3==0){
					int id = missingNumList[UnityEngine.Random.Range(0,missingNumList.Count)];
					chooseCharaIdListForCheck.Add(id);
					chooseCharaIdListForCpuForDynamicAdd.Add(id);
				}
			}
			// Adds distinct random positions until needCount is reached.
			while(true){
				if(chooseCharaIdListForCheck.Count>=needCount)break;
				int id = UnityEngine.Random.Range(0,chooseCharaIdList.Count);
				if(chooseCharaIdListForCheck.Contains(id)){
					continue;
				}
				chooseCharaIdListForCheck.Add(id);
				chooseCharaIdListForCpuForDynamicAdd.Add(id);

			}
			chooseCharaIdListForCpu.Clear();
			foreach(int id in chooseCharaIdListForCpuForDynamicAdd){
				chooseCharaIdListForCpu.Add(id);
			}
		}
		bdList.Clear();
		foreach(int id in chooseCharaIdListForCpu){
			// Picks are positions: levelList turns them into IDs, and chooseCharaMap turns IDs
			// into characters.
			int charaId = levelList[id];
			CharaData targetCharaData = chooseCharaMap[charaId]; 
			BattleData bd = BattleData.create();
			bd.CharaDataID = targetCharaData.ID;
			if(targetCharaData.ID < 100000)bd.Name="LocalData";
			else bd.Name="USER: "+targetCharaData.UserId;
			bd.EventBattleDataID=-1;
			bd.RANK=targetCharaData.Rank;
			bd.IsADs=false;
			bd.LV=targetCharaData.LV;
			bdList.Add(bd);
		}
		// Reseeds from elapsed time so later Random use elsewhere is not tied to the stored seed.
		int iv = (int) (Time.time*100000);
		UnityEngine.Random.InitState(iv);
	}

	private void createChash(){
		if(charaSpriteChash!=null){
			charaSpriteChash.removeAll();
			charaSpriteChash=null;
		}
		charaSpriteChash=CharaSpriteChash.create(eventExecute.userData);
	}
	/// <summary>
	/// Creates at most six cells but sizes the scroll for every entry. The height is 10 plus 172
	/// per entry plus 20, so four entries give 718 and a min scroll of -38 against the 680-high
	/// window.
	/// </summary>
	private void createCells(){
		float x = 0;
		float y = -10;
		float scrollY = 10;

		nowScrollIndex=0;
		oldScrollIndex=0;

		for(int i=0;i<bdList.Count;i++){
			if(i<CELL_DRAW_MAX){
				BattleSelectCell cell=BattleSelectCell.create(eventExecute.userData,charaSpriteChash,nendAdsButton);
				cell.setPosition(x,y,-10);
				// Tap rect for cell buttons; setFreezeFlag restores this same rect.
				cell.btn.setEnableRect(new Rect(0,174+676,640,676));
				scrollArea.addChild(cell);
				battleSelectCellList.Add(cell);
			}
			y-=172;
			scrollY+=172;
		}

		scrollY+=20;
		scrollArea.setSize(640,back.getSize().y+scrollY);
		if(scrollY<=back.getSize().y){
			scrollArea.setMinScroll(0,0);
		}else{
			scrollArea.setMinScroll(0,-(scrollY- back.getSize().y));
		}
		updateCell(true);
	}
	/// <summary>
	/// Returns the tapped cell's character ID, or its event battle ID in event mode, or -1 when
	/// nothing is tapped. Outside event mode the ads entry's ID 2000 is skipped.
	/// </summary>
	public int update(){
		updateCell(false);
		for(int i=0;i<battleSelectCellList.Count;i++){
			BattleSelectCell cell=battleSelectCellList[i];
			if(cell.isAction()){
				if(_mode==ComConst.BATTLE_SELECT_MODE_EVENT){
					return cell.getEventBattleID();
				}
				if(cell.charaData.ID==2000)continue;
				return cell.charaData.ID;
			}
		}
		return -1;
	}
	/// <summary>
	/// Deactivates a cell's background once its world position leaves the 0 to 960 vertical range.
	/// </summary>
	public void updateMask(){
		foreach(BattleSelectCell cell in battleSelectCellList){
			Vector3 v = cell.getPositionWorld();
			if(v. y - cell.back.getSize().y > 960 || cell.getPositionWorld().y<0){
				cell.back.setActive(false);
			}else{
				cell.back.setActive(true);
			}
		}
	}
	/// <summary>
	/// Maps the scroll offset to the first visible entry: a scroll of 400 gives row 2, so cells
	/// show bdList[2] onward, with the first placed at -10-344 = -354.
	/// </summary>
	private void updateCell(bool initFlag){
		float y=Mathf.Abs(scrollArea.getScroll().y);
		nowScrollIndex=(int)y/(172);
		if(initFlag || oldScrollIndex != nowScrollIndex){
			// Clears all use flags before the cells are redrawn; updateChash then detaches and
			// hides every sprite whose flag is still false.
			charaSpriteChash.useFlagResetAll();

			if(nendAdsButton!=null){
				// Parks the ads button off screen until it is placed again.
				nendAdsButton.setPosition(-100000f,-100000,-10F);
				nendAdsButton.originalBtn=null;
			}



			float dataPosY=-10-(172*(nowScrollIndex));
			for(int i=0;i<battleSelectCellList.Count;i++){
				battleSelectCellList[i].setPosition(battleSelectCellList[i].getPositionVector3().x,dataPosY,battleSelectCellList[i].getPositionVector3().z);
				dataPosY=dataPosY-172;
				// Cells past the last entry are hidden.
				if(i+nowScrollIndex>=bdList.Count){
					battleSelectCellList[i].setVisible(false);
					continue;
				}
				int id=i+nowScrollIndex;
				BattleData count=id>=bdList.Count?null:bdList[id];
				battleSelectCellList[i].drawInit(count);
				if(count==null){
					battleSelectCellList[i].setVisible(false);
				}else{
					battleSelectCellList[i].setVisible(true);
				}
			}
			charaSpriteChash.updateChash();
			updateAllForced();
		}
		oldScrollIndex=nowScrollIndex;
	}
	public void setScrollFlag(bool flag){
		scrollArea.setScrollFlag(flag);
	}
	/// <summary>
	/// Freezing gives the scroll area and every cell button zero-size input rects. Unfreezing
	/// restores the window's rect and the fixed cell rect.
	/// </summary>
	public void setFreezeFlag(bool flag){
		if(flag){
			scrollArea.setEnableRect(0,0,0,0);
			foreach(BattleSelectCell cell in battleSelectCellList){
				cell.btn.setEnableRect(0,0,0,0);
			}
		}else{
			scrollArea.setEnableRect(back.getPositionWorld().x,back.getPositionWorld().y,back.getSize().x,back.getSize().y);
			foreach(BattleSelectCell cell in battleSelectCellList){
				cell.btn.setEnableRect(new Rect(0,174+676,640,676));
			}
		}
	}


	/// <summary>
	/// Returns the ads button to the parent saved in create and parks it off screen, then frees
	/// every stored sprite and removes all children.
	/// </summary>
	public void delete(){
		if(nendAdsButton!=null){
			nendAdsButton.getParent().removeChildNoDestroy(nendAdsButton);
			nendAdsOldParent.addChild(nendAdsButton);
			nendAdsButton.setPosition(-100000f,-100000,-30F);
			nendAdsButton.originalBtn=null;
		}
		if(charaSpriteChash!=null){
			charaSpriteChash.removeAll();
			charaSpriteChash=null;
		}
		battleSelectCellList.Clear();
		bdList.Clear();
		this.removeChildAll();
	}
}
