/*
 * Builds and drives the scrolling "YOUR RECORD" list shown during the ending. init builds a black
 * window with top and bottom masks around a scroll area. It then flattens the save log into
 * logList, preloads character images into a sprite cache, and creates a small fixed set of cells.
 * Each frame, update calls updateCell, which works out which list row sits at the top of the
 * scroll and refills the reused cells from logList whenever that row changes. The cache, the cells
 * and logList share list indices, so logList must be built before createChash and createCells run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class EndingCharaWindow : BaseSprite {

	/// <summary>
	/// Number of reusable cells; only this many exist however long logList is, and they are
	/// repositioned and refilled as the list scrolls.
	/// </summary>
	private const int CELL_DRAW_MAX = 6;
	/// <summary>
	/// Height of one row in scroll units; it converts a scroll offset to a row index in updateCell
	/// and sizes the scroll area in createCells.
	/// </summary>
	private const float CELL_SIZE = 192f;

	protected int selectIndex;
	public GameWindow back;
	public GameSprite maskTop;
	public GameSprite maskBottom;
	public GameScrollArea scrollArea;
	public GameLabel titleLabel;
	public EventExcute eventExecute;
	private CharaSpriteChash charaSpriteChash;

	public List<EndingCharaCell> cellList = new List<EndingCharaCell>();
	//ログリスト
	public List<CharaDataLog> logList = new List<CharaDataLog>();
	/// <summary>
	/// Row index at the top of the visible area, compared with oldScrollIndex so cells are refilled
	/// only when the top row changes.
	/// </summary>
	private int nowScrollIndex;
	private int oldScrollIndex;

	public EndingCharaWindow() {
	}

	/// <summary>
	/// Factory that attaches the component to a new GameObject, stores eventExecute and calls init,
	/// so eventExecute is set before init reads it.
	/// </summary>
	public static EndingCharaWindow create(EventExcute eventExecute) { 
		GameObject obj = new GameObject("EndingCharaWindow");
		EndingCharaWindow work = obj.AddComponent<EndingCharaWindow>();
		work.setObjectType( work.GetType() );
		work.eventExecute = eventExecute;
		work.init();

		return work;
	}

	// Use this for initialization
	void Start () {
		this.baseStart();
	}

	// Update is called once per frame
	void Update () {
		this.baseUpdate();
	}

	public void init() {
		Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();

		back = GameWindow.create(new Vector2(640, 850), "system/window_set");
		back.setPosition(0, -110, 0);
		back.setColor(0, 0, 0, 1);
		this.addChild(back);

		maskTop = GameSprite.create("system/box_1");
		maskTop.name = "maskTop";
		maskTop.setScale(back.getSize().x, 111);
		maskTop.setPosition(0, 110 + 1, -90);
		maskTop.setColor(ColorUtil.colorRGB255(0, 0, 0, 1));
		back.addChild(maskTop);

		maskBottom = GameSprite.create("system/box_1");
		maskBottom.name = "maskBottom";
		maskBottom.setScale(back.getSize().x, ((960 - back.getSize().y) / 2) - 1);
		maskBottom.setPosition(0, -back.getSize().y + 1, -90);
		maskBottom.setColor(ColorUtil.colorRGB255(0, 0, 0, 1));
		back.addChild(maskBottom);

		titleLabel = GameLabel.create("font/PixelMplus12-Regular", 42, false, "YOUR RECORD");
		titleLabel.setPosition(320, -50, -20);
		titleLabel.setAnchor(TextAnchor.MiddleCenter);
		titleLabel.setColor(1, 1, 1, 0);
		maskTop.addChild(titleLabel);

		//スクロールエリア生成
		this.scrollArea = GameScrollArea.create(camera, new Vector2(0, 0));
		scrollArea.setColor(0, 0, 0, 0);
		scrollArea.setPosition(10, -10, -10);
		scrollArea.setFlickFlag(true);
		scrollArea.setMaxScroll(0, 0);
		back.addChild(scrollArea);

		// Scrolling starts disabled; movement is expected to come from the auto-scroll set up in
		// initAutoScroll.
		setScrollFlag(false);

		//参照ログ
		createLogList();

		//事前にキャラ画像をチャッシュ
		createChash();

		//04クラスセル作成
		createCells();
	}

	/// <summary>
	/// Splits the saved log by mode and appends the groups to logList in a fixed order. Other-mode
	/// entries come first, then one merged entry per tournament round, then the latest legend
	/// entry, then a summary entry for the player's own character. Spacer entries with mode -999
	/// separate the groups.
	/// </summary>
	private void createLogList() {
		SaveLogData saveLogData = SaveLogData.loadSaveLogData(eventExecute.saveData.ID);
		//セーブログ
		List<CharaDataLog> saveLogList = saveLogData.logList;
		logList.Clear();
		CharaDataLog nowLegendData = null; //現在の自記録データ
		int maxRoundCnt = -1; //キャラ記録用のラウンドの最大値
		Dictionary<int, List<CharaDataLog>> roundMap = new Dictionary<int, List<CharaDataLog>>(); //キャラ記録用のラウンドごとのリスト
		//最終案
		//自キャラ記録は全部
		//他キャラ記録はラウンド1,2,3,4,5と対戦結果（勝敗いずれか）だけにしたい
		foreach (CharaDataLog data in saveLogList) {
			if (data.Mode == ComConst.BATTLE_SELECT_MODE_TOURNAMENT) {
				//キャラ記録
				List<CharaDataLog> list = null;
				// Groups tournament logs by round number; maxRoundCnt keeps the highest round seen
				// so the later loop can walk rounds in ascending order.
				if(!roundMap.TryGetValue(data.ROUND, out list)) {
					list = new List<CharaDataLog>();
					roundMap.Add(data.ROUND, list);
				}
				list.Add(data);
				maxRoundCnt = maxRoundCnt>data.ROUND?maxRoundCnt:data.ROUND;
			} else if(data.Mode == ComConst.BATTLE_SELECT_MODE_LEGEND) {
				//セルフ記録
				nowLegendData = data;
				Debug.Log("legendlog:" + data.Name + "," + data.FilePath_Chara);
			} else {
				// Entries with no name or image path are logged and dropped, so they never reach
				// the cache or the cells.
				if(data.Name == null || data.FilePath_Chara == null) {
					Debug.Log("不正データ:" + data.Date);
				} else {
					logList.Add(data);
				}
			}
		}
		//最後にスペース
		logList.Add( CharaDataLog.create(false, string.Empty, string.Empty, string.Empty,
				"chara_null", -999, 0, 0, 0, 0) );
		//キャラ記録用構築
		if(roundMap.Count > 0) {
			// Walks rounds 0..maxRoundCnt in order and skips round numbers that never appeared, so
			// the output is sorted even if the save log is not.
			for(int i=0; i<=maxRoundCnt; i++){
				if(!roundMap.ContainsKey(i)) continue;
				List<CharaDataLog> _list = roundMap[i];

				CharaDataLog addData = null;
				int charaResult = -1;
				//勝敗状況反映
				foreach(CharaDataLog data in _list) {
					// The first log of the round supplies every field of the merged entry; later
					// logs in that round only change charaResult.
					if(addData == null) {
						addData = CharaDataLog.create(data.isLocal, data.ID, data.Name,
							data.UserId, data.FilePath_Chara, data.Mode, data.ROUND, data.Rank, data.Date, data.LV);

					}
					charaResult = data.Result;
					Debug.Log(string.Empty + data.Name + ":" + data.Result);
				}
				// The merged result comes from the last log in the round. For example, results [1,
				// -1] give -1, and [-1, 1] give 1.
				if(charaResult > 0) {
					addData.Result = 1; //いずれかに勝ったなら、自キャラ側の勝ち
				} else {
					addData.Result = -1; //敗北
				}
				logList.Add(addData);
			}
			//最後にスペース
			logList.Add( CharaDataLog.create(false, string.Empty, string.Empty, string.Empty,
				"chara_null", -999, 0, 0, 0, 0) );
		}
		//最後にレジェンド
		if(nowLegendData != null) {
			logList.Add(nowLegendData);
			//最後にスペース
			logList.Add( CharaDataLog.create(false, string.Empty, string.Empty, string.Empty,
					"chara_null", -999, 0, 0, 0, 0) );
		}
		//バトル履歴以外を記録
		//最後にスペース
		logList.Add( CharaDataLog.create(false, string.Empty, string.Empty, string.Empty,
				"chara_null", -999, 0, 0, 0, 0) );
		// Indexed by Rank, so Rank 0 shows "E" and Rank 5 shows "S"; the Rank >= 3 check below
		// therefore means rank "B" or higher.
		string[] localWord = new string[]{ "E", "D", "C", "B", "A", "S" };
		CharaData saveMyCharaData = eventExecute.createCharaData();
		int battleCount = eventExecute.dao.getBattleCount();
		int battleWinCount = eventExecute.dao.getBattleWinCount();
		int battleLoseCount = battleCount - battleWinCount;
		string str = saveMyCharaData.Name;
		str += "\n\n最終パラメータ\n";
		str += "\nHP           " + saveMyCharaData.MAX_HP;
		str += "\n攻撃         " + saveMyCharaData.ATK;
		str += "\n防御         " + saveMyCharaData.DEF;
		str += "\n命中         " + saveMyCharaData.HIT;
		str += "\n回避         " + saveMyCharaData.KAIHI;

		str += "\n回復         " + saveMyCharaData.SP_KAIHUKU;
		str += "\n必殺         " + saveMyCharaData.CRITICAL;

		str += "\n\n最終成績\n\n" + battleCount + "戦 " + battleWinCount + "勝 " + battleLoseCount + "敗";
		str += "\n最終ﾗﾝｸ: " + localWord[saveMyCharaData.Rank];
		str += "\nﾗﾝｸﾎﾟｲﾝﾄ: " + saveMyCharaData.RankPoint +"P";
		//大会履歴は、決勝までいけた場合のみ...?
		//それ以外は出場ならず...とだけ表示
		if(saveMyCharaData.Rank>=3) {
			// The event status value picks a tournament label by threshold: 5 or more gives the
			// top label, and 0 or less gives the first-round label.
			string tournamentText = string.Empty;
			int tournamentGameIndex = eventExecute.dao.getEventStatusById(12);
			if(tournamentGameIndex >= 5){
				tournamentText = "優勝";
			} else if(tournamentGameIndex >= 4){
				tournamentText = "準優勝";
			} else if(tournamentGameIndex >= 3){
				tournamentText = "ベスト4";
			} else if(tournamentGameIndex >= 2){
				tournamentText = "ベスト8";
			} else if(tournamentGameIndex >= 1){
				tournamentText = "2回戦敗退";
			} else {
				tournamentText = "1回戦敗退";
			}
			str += "\n大会成績: " + tournamentText;
		} else {
			str += "\n大会成績:出場ならず...";
		}

		if(saveMyCharaData.Legend){
			str += "\n殿堂入り: 達成";
		} else {
			str += "\n殿堂入り: 未達成";
		}

		// The summary entry carries the Legend flag in the ID slot and the whole stats text in the
		// Name slot. Its mode is -1, so createChash still caches its image.
		logList.Add( CharaDataLog.create (false,
			saveMyCharaData.Legend.ToString(),
			str,
			eventExecute.sdao.getMBUserId(), saveMyCharaData.FilePath_Chara,
			-1, 0, saveMyCharaData.Rank, 0, 0) );
		//最後にスペース
		logList.Add( CharaDataLog.create(false, string.Empty, string.Empty, string.Empty,
				"chara_null", -999, 0, 0, 0, 0) );
	}

	/// <summary>
	/// Any previous cache is cleared first so rebuilding does not keep stale sprites.
	/// </summary>
	private void createChash() {
		if(charaSpriteChash != null) {
			charaSpriteChash.removeAll();
			charaSpriteChash = null;
		}
		this.charaSpriteChash = CharaSpriteChash.create(eventExecute.userData);
		//使うぶん全部チャッシュ
		int i = 0;
		foreach(CharaDataLog data in logList) {
			//専用系以外全部
			if(data.Mode >= -1) {
				this.charaSpriteChash.addSprite(i, data.FilePath_Chara);
			}
			i++;
		}
	}

	/// <summary>
	/// Builds CELL_DRAW_MAX cells but advances y and cellPosY for every log entry, so the scroll
	/// area is sized for the full list.
	/// </summary>
	private void createCells () {
		float x = 0;
		float y = -10;
		float cellPosY = 10;
		this.nowScrollIndex = 0;
		this.oldScrollIndex = 0;
		for(int i = 0; i < logList.Count; i++) {
			if(i < CELL_DRAW_MAX) {
				//セル作成
				EndingCharaCell cell = EndingCharaCell.create(eventExecute.userData, this.charaSpriteChash);
				cell.setPosition (x, y, -10);
				this.scrollArea.addChild (cell);
				//生成したセルはリストで参照
				this.cellList.Add (cell);
			}
			y -= CELL_SIZE;
			cellPosY += CELL_SIZE;
		}
		cellPosY += 20f; //最後に余白を足す
		// Worked example: with 10 entries, cellPosY = 10 + 10*192 + 20 = 1950, plus half the back
		// height. The minimum scroll is minus the amount by which that exceeds the back height.
		cellPosY += back.getSize().y / 2;
		scrollArea.setSize (this.back.getSize().x, this.back.getSize().y + cellPosY);
		if(cellPosY <= back.getSize().y) {
			this.scrollArea.setMinScroll (0, 0);
		} else {
			//min - max の合算距離が scroll.y の範囲でAreaが再配置されるため、
			//最大スクロール-最小スクロールがcellPosYになるように設定
			scrollArea.setMaxScroll (0, this.back.getSize().y);
			scrollArea.setMinScroll (0, -(cellPosY - back.getSize().y));
		}

		// Starts the scroll one back-height away, so the list begins outside the view and
		// initAutoScroll moves it into place.
		this.scrollArea.setScroll (0, -back.getSize().y);

		//一通り構築し終わったら描画抽出
		updateCell(true);
	}

	/// <summary>
	/// Scroll duration is half the minimum scroll distance plus one, toward the opposite of that
	/// minimum. For example, a minimum of -1525 gives a time of 763 and a target y of 1525.
	/// </summary>
	public void initAutoScroll() {
		int time;
		Vector2 rect = scrollArea.getMinScroll();
		time = (int) Mathf.Abs(rect.y / 2) + 1;
		this.scrollArea.setAutoScroll (time, new Vector2 (0, -scrollArea.getMinScroll().y));
	}

	/// <summary>
	/// Returns false while the auto-scroll is still running and true once it has stopped;
	/// EndingLayer waits for true before accepting a tap.
	/// </summary>
	public bool update() {
		this.updateCell(false);
		if (this.scrollArea.isAutoScrollFlag()) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Hides a cell's background when its world position lies outside the 0..960 vertical band,
	/// taking the cell's height into account at the top edge.
	/// </summary>
	public void updateMask() {
		foreach(EndingCharaCell cell in cellList) {
			//先頭と終端の座標から、セルが表示領域内に存在するかどうかを判定
			Vector3 pos = cell.getPositionWorld();
			if(pos.y - cell.back.getSize().y > 960 || cell.getPositionWorld().y < 0) {
				cell.back.setActive(false);
			} else {
				cell.back.setActive(true);
			}
		}
	}

	private void updateCell(bool initFlag) {
		float nowScroll = this.scrollArea.getScroll().y;
		// Truncates the scroll offset to a row index and clamps negatives to 0. For example, a
		// scroll of 500 gives row 2, so cells start at y = -10 - 384.
		this.nowScrollIndex = (int) (nowScroll / CELL_SIZE);
		this.nowScrollIndex = this.nowScrollIndex >= 0 ? this.nowScrollIndex : 0;

		//スクロール位置が切り替わったセルを再配置
		if(initFlag || this.oldScrollIndex != this.nowScrollIndex){ //ページが切り替わったら
			//画像全使用終了宣言
			this.charaSpriteChash.useFlagResetAll();
			float y = -10 - CELL_SIZE*this.nowScrollIndex;
			for(int i = 0; i < this.cellList.Count; i++) {
				cellList[i].setPosition (cellList[i].getPositionVector3().x, y, cellList[i].getPositionVector3().z);
				y -= CELL_SIZE;
				// Cells past the end of logList are hidden rather than removed, so the fixed cell
				// set is kept for later scrolling.
				if(i + this.nowScrollIndex >= logList.Count) {
					cellList[i].setVisible(false);
				} else {
					//描画可能ならば中身差し替え
					int listIndex = i+this.nowScrollIndex;
					CharaDataLog drawData = listIndex >= logList.Count ? null : logList[listIndex];
					cellList[i].drawInit(drawData, listIndex);
					if(drawData == null) {
						cellList[i].setVisible(false);
					} else {
						cellList[i].setVisible(true);
					}

				}
			}
			//チャッシュ一通り使い終わった
			charaSpriteChash.updateChash();
			updateAllForced();
		}
		// Updated on every call, so a row change triggers exactly one refill.
		this.oldScrollIndex = this.nowScrollIndex;
	}

	public void setScrollFlag(bool flag) {
		scrollArea.setScrollFlag (flag);
	}

	/// <summary>
	/// True sets an empty enable rect; false sets the rect to the back window's world position and
	/// size.
	/// </summary>
	public void setFreezeFlag(bool flag) {
		//さて方式について考える
		//実際にサイズ指定させちゃえばいいんだけど、毎回サイズ指定させるのは苦しいから
		//カメラの情報とアタッチ座標を参照して常に算出した方がむしろいい
		//矩形判定で制御するから、方式は考えんとかんね
		if (flag) {
			scrollArea.setEnableRect(0, 0, 0, 0);
		} else {
			scrollArea.setEnableRect(
				back.getPositionWorld().x,
				back.getPositionWorld().y,
				back.getSize().x, back.getSize().y);

		}
	}

	/// <summary>
	/// Releases cached sprites before clearing the lists and children.
	/// </summary>
	public void delete(){
		if(charaSpriteChash != null) {
			charaSpriteChash.removeAll();
			charaSpriteChash = null;
		}
		cellList.Clear();
		logList.Clear();

		removeChildAll();
	}
}
