/*
 * Shows the network rooms as a scrollable column of RoomCell entries and reports which one the
 * player tapped. init builds one cell per entry in psys's room list at that moment. update redraws
 * each cell from the same list by index every tick, and returns the first tapped room with fewer
 * than two players, or -1. The owner switches scrolling and calls delete to drop the cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomSelectWindow : BaseSprite
{
	protected int selectIndex;

	// 画像
	public EventExcute eventExecute;
	public GameWindow back;
	public GameSprite maskTop;
	public GameSprite maskBottom;
	public GameScrollArea scrollArea;
	public List<RoomCell> roomCellList = new List<RoomCell>();

	public RoomSelectWindow()
	{
	}

	public static RoomSelectWindow create(EventExcute eventExecute)
	{
		GameObject obj = new GameObject("RoomSelectWindow");
		RoomSelectWindow instance = obj.AddComponent<RoomSelectWindow>();
		instance.setObjectType(instance.GetType());
		instance.eventExecute = eventExecute;
		instance.init();
		return instance;
	}

	void Start()
	{
		baseStart();
	}

	// Update is called once per frame
	void Update()
	{
		baseUpdate();
	}

	public void init()
	{
		// 画像
		Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

		// 背景
		back = GameWindow.create(new Vector2(640, 680), "system/window_set");
		back.setPosition(0, -110, 0);
		back.setColor(0.2f, 0.2f, 0.2f);
		this.addChild(back);

		// マスク
		maskTop = GameSprite.create("system/box_1");
		maskTop.name = "maskTop";
		maskTop.setScale(back.getSize().x, 111);
		maskTop.setPosition(0, 111, -90); // 微フライ調整
		maskTop.setColor(ColorUtil.colorRGB255(90, 75, 60));
		back.addChild(maskTop);

		maskBottom = GameSprite.create("system/box_1");
		maskBottom.name = "maskBottom";
		// With the 680-high background this is (960 - 680) / 2 - 1 = 139.
		maskBottom.setScale(back.getSize().x, (960 - back.getSize().y) / 2 - 1);
		maskBottom.setPosition(0, -back.getSize().y + 1, -90);
		maskBottom.setColor(ColorUtil.colorRGB255(90, 75, 60));
		back.addChild(maskBottom);

		// スクロールエリア
		scrollArea = GameScrollArea.create(mainCamera, new Vector2(0, 0));
		scrollArea.setColor(0, 0, 0, 0);
		scrollArea.setPosition(10, -10, -10);
		scrollArea.setFlickFlag(true);
		scrollArea.setMaxScroll(0, 0);
		back.addChild(scrollArea);

		// セルの高さ(y方向のポジション移動に使う)
		float setY = 0;
		float _cellY = 0;
		float cellHeight = 0;
		// Cells go 130 apart downward. The loop uses the room count at this moment, so the cell
		// count stays fixed after init.
		for (int i = 0; i < eventExecute.psys.getRoomInfoList().Count; i++) {
			RoomCell cell = RoomCell.create();
			cell.setPosition(setY, _cellY, -10);
			cell.drawInit(eventExecute.psys.getRoomInfoById(i));
			cell.btn.setEnableRect(0, 960 - (960 - back.getSize().y) / 2, 640, back.getSize().y); // スクロール範囲に収める
			scrollArea.addChild(cell);

			roomCellList.Add(cell);

			_cellY -= 130;
			cellHeight += 130;
		}
		cellHeight += 20; // セルの合計高さを調節
		scrollArea.setSize(640, back.getSize().y + cellHeight);
		// Eight rooms give cellHeight 8 * 130 + 20 = 1060, a scroll area 1740 high, and a minimum
		// scroll of -(1060 - 680) = -380.
		scrollArea.setMinScroll(0, -(cellHeight - back.getSize().y));
	}

	/// <summary>
	/// 更新処理
	/// 戻り値は戻ったという状態管理を出す為
	/// </summary>
	/// <returns></returns>
	public int update()
	{
		int i = 0;

		// 右ボタン押下確認
		foreach (RoomCell cell in roomCellList) {
			// Each cell is refreshed before its tap is read, so the full-room check uses the
			// current count.
			this.reDraw(i);
			// ボタンが押下されたら
			if (cell.isAction()) {
				// ルームが埋まっていたら音
				if (cell.getNowRoomCnt() >= 2) {
					// A tapped full room plays the error sound and the loop moves on to the next
					// cell.
					SoundUtil.playSE("error");
				} else {
					return i;
				}
			}
			i++;
		}

		return -1;
	}

	/// <summary>
	/// 再描画
	/// </summary>
	public void reDraw(int id)
	{
		// id must be below the cell count fixed in init.
		RoomCell cell = roomCellList[id];
		cell.drawInit(eventExecute.psys.getRoomInfoById(id));
	}

	/// <summary>
	/// ルーム一覧をスクロール可能にする
	/// </summary>
	/// <param name="flag">スクロール可能にする場合は true</param>
	public void setScrollFlag(bool flag)
	{
		scrollArea.setScrollFlag(flag);
	}

	/// <summary>
	/// 削除関数
	/// </summary>
	public void delete()
	{
		roomCellList.Clear();
		this.removeChildAll();
	}
}
