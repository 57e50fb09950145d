using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scrolling list of the save slots, one SaveCell a slot; the slot's battle log lives at its ID +
/// 10000 and is not shown here. SAVE and ONLINE rows are usable when the slot is used; MASTER rows
/// only when the slot is used and its game was cleared.
/// </summary>
public class SaveWindow : BaseSprite
{
	/// <summary>
	/// The order matters: SaveCell takes the type as an int, and 2 (MASTER) shows the name in
	/// place of the slot number.
	/// </summary>
	public enum WindowType
	{
		SAVE,
		ONLINE,
		MASTER,
	}

	private const int SAVE_DATA_MAX = 10;
	private const float CELL_SIZE = 174f;

	public EventExcute eventExecute;
	public GameWindow back;
	public GameSprite maskTop;
	public GameSprite maskBottom;
	public GameScrollArea scrollArea;
	public List<SaveCell> saveCellList = new List<SaveCell>();
	private CharaSpriteChash charaSpriteChash;
	private WindowType windowType;

	public static SaveWindow create(EventExcute eventExecute, WindowType windowType)
	{
		GameObject obj = new GameObject("SaveWindow");
		SaveWindow instance = obj.AddComponent<SaveWindow>();
		instance.setObjectType(instance.GetType());
		instance.eventExecute = eventExecute;
		instance.windowType = windowType;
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
		Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

		back = GameWindow.create(new Vector2(640, 680), "system/window_set");
		back.setPosition(0, -110, 0);
		back.setColor(0.2f, 0.2f, 0.2f);
		this.addChild(back);

		maskTop = GameSprite.create("system/box_1");
		maskTop.name = "maskTop";
		maskTop.setScale(back.getSize().x, 111);
		maskTop.setPosition(0, 111, -90);
		maskTop.setColor(ColorUtil.colorRGB255(90, 75, 60));
		back.addChild(maskTop);

		maskBottom = GameSprite.create("system/box_1");
		maskBottom.name = "maskBottom";
		maskBottom.setScale(back.getSize().x, (ComConst.WINDOW_SIZE_H - back.getSize().y) / 2 - 1);
		maskBottom.setPosition(0, -back.getSize().y + 1, -90);
		maskBottom.setColor(ColorUtil.colorRGB255(90, 75, 60));
		back.addChild(maskBottom);

		scrollArea = GameScrollArea.create(mainCamera, new Vector2(0, 0));
		scrollArea.setColor(0, 0, 0, 0);
		scrollArea.setPosition(10, -10, -10);
		scrollArea.setFlickFlag(true);
		scrollArea.setMaxScroll(0, 0);
		back.addChild(scrollArea);

		// The sprites animate ("wait") on the highlighted cell, so the cache builds them with
		// their animations.
		charaSpriteChash = CharaSpriteChash.create(eventExecute.userData, true);

		string noDataText = (windowType == WindowType.MASTER) ? "設定なし" : "NO DATA";
		float cellY = 0;
		for (int i = 0; i < SAVE_DATA_MAX; i++) {
			SaveCell cell = SaveCell.create(eventExecute.userData, charaSpriteChash, (int)windowType, noDataText);
			cell.setPosition(0, cellY, -10);
			cell.drawInit(createSaveCellData(i), true);
			// Taps count only inside the visible list, not on cells scrolled under the masks.
			cell.btn.setEnableRect(new Rect(0, ComConst.WINDOW_SIZE_H - 110, 640, back.getSize().y));
			scrollArea.addChild(cell);
			saveCellList.Add(cell);
			cellY -= CELL_SIZE;
		}
		float cellHeight = CELL_SIZE * SAVE_DATA_MAX + 20;
		scrollArea.setSize(640, back.getSize().y + cellHeight);
		scrollArea.setMinScroll(0, -(cellHeight - back.getSize().y));
	}

	/// <summary>
	/// The slot ID is also the cell index. A MASTER row carries the character's NCMB object id,
	/// which the new game stores as its master.
	/// </summary>
	private SaveCellData createSaveCellData(int id)
	{
		SaveData saveData = SaveData.load(id);
		GameDataAccess dao = GameDataAccess.create(saveData);
		SaveCellData scd = SaveCellData.create();
		scd.ID = id;
		scd.UseFlag = saveData.useFlag;
		if (windowType == WindowType.MASTER) {
			scd.UseFlag = saveData.useFlag && dao.isClear();
		}
		scd.Date = dao.getDate();
		scd.cd = dao.createCharaData();
		scd.cd.MBObjectId = dao.getMBCharaId();
		return scd;
	}

	/// <summary>
	/// Returns the tapped slot, or -1.
	/// </summary>
	public int update()
	{
		for (int i = 0; i < saveCellList.Count; i++) {
			if (saveCellList[i].isAction()) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Highlights the cell at index and greys the others; with reset every other cell goes back to
	/// the normal look (index -1 resets all).
	/// </summary>
	public void updateCellColor(int index, bool reset)
	{
		for (int i = 0; i < saveCellList.Count; i++) {
			if (i == index) {
				saveCellList[i].updateColor(1);
			} else if (reset) {
				saveCellList[i].updateColor(0);
			} else {
				saveCellList[i].updateColor(-1);
			}
		}
	}

	public bool isUseFlag(int index)
	{
		return saveCellList[index].isUseFlag;
	}

	/// <summary>
	/// Null for a row that is not usable (in MASTER, "no master").
	/// </summary>
	public CharaData getCharaData(int index)
	{
		if (!isUseFlag(index)) {
			return null;
		}
		return saveCellList[index].scd.cd;
	}

	/// <summary>
	/// Reloads the slot from its file; the cached sprite is dropped so a deleted character does not
	/// stay on the row.
	/// </summary>
	public void reDraw(int index)
	{
		charaSpriteChash.remove(index);
		saveCellList[index].drawInit(createSaveCellData(index), true);
		updateAllForced();
	}

	public void setScrollFlag(bool flag)
	{
		scrollArea.setScrollFlag(flag);
	}

	public void delete()
	{
		charaSpriteChash.removeAll();
		saveCellList.Clear();
		this.removeChildAll();
	}
}
