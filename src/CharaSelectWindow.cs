using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One page of the new-game characters (one SelectCharaData Type). The characters stand side by
/// side and a flick or an arrow tap slides to the next one. Characters that are neither unlocked
/// nor default are shown dark and cannot be chosen.
/// </summary>
public class CharaSelectWindow : BaseSprite
{
	private const float CHARA_SPACE = 640f;
	private const float MOVE_SPEED = 0.1f;

	/// <summary>
	/// A character on the page. charaData is the character the new game starts with; the make
	/// window changes it, and resetData builds it again from the row.
	/// </summary>
	public class SelectItem
	{
		public SelectCharaData selectCharaData;
		public CharaData charaData;
		public string eventName;
		public bool selectFlag;

		/// <summary>
		/// Starts from the new-save template, so every field a save writes is set, then takes the
		/// row's name, images, stats, skills and growth.
		/// </summary>
		public void resetData()
		{
			SaveData initData = LitJson.JsonMapper.ToObject<SaveData>(FileUtil.readText("data/InitData"));
			charaData = GameDataAccess.create(initData).createCharaData();
			charaData.Name = selectCharaData.Name;
			charaData.FilePath = selectCharaData.FilePath;
			charaData.FilePath_Chara = selectCharaData.FilePath_Chara;
			charaData.SpriteNum = selectCharaData.SpriteNum;
			charaData.MAX_HP = selectCharaData.MAX_HP;
			charaData.HP = selectCharaData.MAX_HP;
			charaData.MAX_SP = selectCharaData.MAX_SP;
			charaData.ATK = selectCharaData.ATK;
			charaData.DEF = selectCharaData.DEF;
			charaData.SPEED = selectCharaData.SPEED;
			charaData.SP_KAIHUKU = selectCharaData.SP_KAIHUKU;
			charaData.KAIHI = selectCharaData.KAIHI;
			charaData.HIT = selectCharaData.HIT;
			charaData.CRITICAL = selectCharaData.CRITICAL;
			charaData.SKILL_LIST_STRING = selectCharaData.SKILL_LIST_STRING;
			charaData.ITEM_LIST_STRING = selectCharaData.ITEM_LIST_STRING;
			charaData.Growth_HP = selectCharaData.Growth_HP;
			charaData.Growth_ATK = selectCharaData.Growth_ATK;
			charaData.Growth_DEF = selectCharaData.Growth_DEF;
			charaData.Growth_SP_KAIHUKU = selectCharaData.Growth_SP_KAIHUKU;
			charaData.Growth_KAIHI = selectCharaData.Growth_KAIHI;
			charaData.Growth_HIT = selectCharaData.Growth_HIT;
			charaData.Growth_CRITICAL = selectCharaData.Growth_CRITICAL;
			charaData.Growth_OF_SKILL_LIST_STRING = selectCharaData.Growth_OF_SKILL_LIST_STRING;
		}
	}

	public UserData userData;
	public EventExcute eventExecute;

	public GameWindow back;
	public GameLabel nameLabel;
	public GameLabel infoLabel;
	public GameLabel leftLabel;
	public GameLabel rightLabel;
	private GameButton leftBtn;
	private GameButton rightBtn;
	private GameButton flickBtn;

	public List<SelectItem> itemList = new List<SelectItem>();
	public List<GameSprite> charaSpriteList = new List<GameSprite>();

	private int nowIndex;
	private float nowPosition;

	/// <summary>
	/// init(type) must be called after create, and again after each delete.
	/// </summary>
	public static CharaSelectWindow create(UserData ud, EventExcute eventExecute)
	{
		GameObject obj = new GameObject("CharaSelectWindow");
		CharaSelectWindow target = obj.AddComponent<CharaSelectWindow>();
		target.setObjectType(target.GetType());
		target.userData = ud;
		target.eventExecute = eventExecute;
		return target;
	}

	void Start()
	{
		baseStart();
	}

	void Update()
	{
		baseUpdate();
	}

	public void init(int type)
	{
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();

		nowIndex = 0;
		nowPosition = 0;

		back = GameWindow.create(new Vector2(640, 680), "system/window_set");
		back.setPosition(0, -110, 0);
		back.setColor(0.2f, 0.2f, 0.2f, 1);
		this.addChild(back);

		// Every used character of the type is on the page; the unlock list or Default decides
		// whether it can be chosen.
		itemList.Clear();
		charaSpriteList.Clear();
		userData.loadData("SelectCharaData");
		foreach (SelectCharaData data in userData.SelectCharaDataList) {
			if (data.UseFlag != 1 || data.Type != type) {
				continue;
			}
			SelectItem item = new SelectItem();
			item.selectCharaData = data;
			item.eventName = "event_newgame_" + data.ID;
			item.selectFlag = eventExecute.sdao.getSelectCharaListById(data.ID) == 1 || data.Default == 1;
			item.resetData();
			itemList.Add(item);

			GameSprite sprite = createChara(data.FilePath_Chara);
			if (!item.selectFlag) {
				sprite.setColor(0, 0, 0, 1);
			}
			back.addChild(sprite);
			charaSpriteList.Add(sprite);
		}
		userData.removeData("SelectCharaData");

		nameLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, string.Empty);
		nameLabel.setPosition(320, -440, -10);
		nameLabel.setAnchor(TextAnchor.UpperCenter);
		nameLabel.setColor(ComColor.TEXT_WHITE);
		nameLabel.setShadowColor(Color.clear);
		back.addChild(nameLabel);

		infoLabel = GameLabel.create("font/PixelMplus12-Regular", 24, true, string.Empty);
		infoLabel.setPosition(320, -500, -10);
		infoLabel.setAnchor(TextAnchor.UpperCenter);
		infoLabel.setColor(ComColor.TEXT_WHITE);
		infoLabel.setShadowColor(Color.clear);
		back.addChild(infoLabel);

		leftLabel = GameLabel.create("font/PixelMplus12-Regular", 48, true, "<");
		leftLabel.setPosition(40, -240, -10);
		leftLabel.setAnchor(TextAnchor.MiddleCenter);
		leftLabel.setColor(ComColor.TEXT_WHITE);
		leftLabel.setShadowColor(Color.clear);
		back.addChild(leftLabel);

		rightLabel = GameLabel.create("font/PixelMplus12-Regular", 48, true, ">");
		rightLabel.setPosition(600, -240, -10);
		rightLabel.setAnchor(TextAnchor.MiddleCenter);
		rightLabel.setColor(ComColor.TEXT_WHITE);
		rightLabel.setShadowColor(Color.clear);
		back.addChild(rightLabel);

		// The flick area lies behind the arrows; both only act inside the window.
		flickBtn = GameButton.create(cam, new Vector2(640, 680));
		flickBtn.setPosition(0, 0, -20);
		flickBtn.setActionType(GameButton.ACTION_TYPE.FLICK);
		back.addChild(flickBtn);

		leftBtn = GameButton.create(cam, new Vector2(80, 160));
		leftBtn.setPosition(0, -160, -30);
		leftBtn.setActionType(GameButton.ACTION_TYPE.UP);
		back.addChild(leftBtn);

		rightBtn = GameButton.create(cam, new Vector2(80, 160));
		rightBtn.setPosition(560, -160, -30);
		rightBtn.setActionType(GameButton.ACTION_TYPE.UP);
		back.addChild(rightBtn);

		drawChara();
		updateAllForced();
	}

	/// <summary>
	/// Sized like the make window's character, at full zoom and at most 320 wide, standing on a
	/// line 400 below the window top.
	/// </summary>
	private GameSprite createChara(string spriteName)
	{
		SpriteData spriteData = userData.getSpriteDataByName(spriteName);

		GameSprite sprite = GameSprite.create("chara/" + spriteData.FileName);

		float zoom = 1f;
		float w = spriteData.SizeW * spriteData.ScaleX * zoom;
		if (w >= 320) {
			zoom = 320f / (spriteData.SizeW * spriteData.ScaleX);
		}
		float h = spriteData.SizeH * spriteData.ScaleY * zoom;

		sprite.setPosition(320, -400f + h / 2, -10);
		sprite.setScale(spriteData.ScaleX * zoom, spriteData.ScaleY * zoom);

		sprite.addAnime("wait").setAnimeParam(true, spriteData.PutternTime, spriteData.Puttern, new char[] { ':' });
		sprite.useAnime("wait");

		return sprite;
	}

	/// <summary>
	/// Returns the index of the character in front, or -1 while the page is sliding (including the
	/// frame a slide starts).
	/// </summary>
	public int update()
	{
		if (nowPosition == nowIndex) {
			// Way 4 is a flick to the left, which brings the next character in; way 6 the
			// previous one.
			bool isFlick = flickBtn.isButtonAction();
			if ((rightBtn.isButtonAction() || (isFlick && flickBtn.getFlickWay() == 4)) && nowIndex < itemList.Count - 1) {
				nowIndex++;
			} else if ((leftBtn.isButtonAction() || (isFlick && flickBtn.getFlickWay() == 6)) && nowIndex > 0) {
				nowIndex--;
			} else {
				return nowIndex;
			}
			nameLabel.setText(string.Empty);
			infoLabel.setText(string.Empty);
		}

		float diff = nowIndex - nowPosition;
		if (Mathf.Abs(diff) <= MOVE_SPEED) {
			nowPosition = nowIndex;
		} else {
			nowPosition += (diff > 0) ? MOVE_SPEED : -MOVE_SPEED;
		}
		drawChara();
		return -1;
	}

	/// <summary>
	/// Places the characters around the current position; once the slide has ended it shows the
	/// front character's name and text.
	/// </summary>
	private void drawChara()
	{
		for (int i = 0; i < charaSpriteList.Count; i++) {
			Vector3 pos = charaSpriteList[i].getPositionVector3();
			charaSpriteList[i].setPosition(320 + (i - nowPosition) * CHARA_SPACE, pos.y, pos.z);
		}
		if (nowPosition == nowIndex) {
			SelectItem item = itemList[nowIndex];
			nameLabel.setText(item.selectFlag ? item.selectCharaData.Name : "？？？");
			infoLabel.setText(item.selectFlag ? item.selectCharaData.InfoText : string.Empty);
		}
		leftLabel.setVisible(nowIndex > 0);
		rightLabel.setVisible(nowIndex < itemList.Count - 1);
	}

	public bool isSelectNowChara()
	{
		return getNowSelectItem().selectFlag;
	}

	public SelectItem getNowSelectItem()
	{
		return itemList[nowIndex];
	}

	public SelectItem getItem(int index)
	{
		return itemList[index];
	}

	public void delete()
	{
		this.removeChildAll();
	}
}
