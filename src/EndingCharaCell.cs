using UnityEngine;

/// <summary>
/// One row of the ending record. Battle rows (Mode 0 and up) show the opponent, its rank and
/// level, the day or the tournament round and the result; the summary row (Mode -1) shows the
/// text block held in Name; a spacer row (Mode -999) shows nothing.
/// </summary>
public class EndingCharaCell : BaseSprite {
	public GameWindow back;

	private GameLabel l_head;
	private GameLabel l_name;
	private GameLabel l_info;
	private GameLabel l_result;
	private GameLabel l_text;
	private GameSprite rankicon;

	public CharaSpriteChash chash;

	public static EndingCharaCell create(UserData ud, CharaSpriteChash chash) {
		GameObject parent = new GameObject("EndingCharaCell");
		EndingCharaCell s = parent.AddComponent<EndingCharaCell>();
		s.setObjectType(s.GetType());
		s.chash = chash;
		s.init();

		return s;
	}

	// Use this for initialization
	void Start () {
		baseStart();
	}

	// Update is called once per frame
	void Update () {
		baseUpdate();
	}

	private void init() {
		back = GameWindow.create(new Vector2(620f, 182f), "system/window_set");
		back.setPosition(0f, 0f, 0f);
		back.setColor(0.2f, 0.2f, 0.2f, 1f);
		addChild(back);

		l_head = createLabel(32, 172f, -10f);
		l_name = createLabel(32, 172f, -50f);
		l_info = createLabel(32, 220f, -90f);
		l_result = createLabel(32, 610f, -10f);
		l_result.setAnchor(TextAnchor.UpperRight);
		// The summary text runs on below the row, over the spacer row that follows it.
		l_text = createLabel(24, 172f, -10f);

		rankicon = GameSprite.create("system/rankicon");
		rankicon.setScale(2, 2);
		rankicon.setPosition(172f, -90f, -12f);
		back.addChild(rankicon);
	}

	private GameLabel createLabel(int size, float x, float y) {
		GameLabel label = GameLabel.create("font/PixelMplus12-Regular", size, true, string.Empty);
		label.setPosition(x, y, -12f);
		label.setColor(ComColor.TEXT_WHITE);
		label.setShadowColor(Color.clear);
		back.addChild(label);
		return label;
	}

	public void drawInit(CharaDataLog data, int listIndex) {
		// The window caches a sprite for every row from Mode -1 up, keyed by the row index. A
		// cached sprite may still hang on another cell, so it is moved here without being
		// destroyed.
		GameSprite charaSprite = chash.getSprite(listIndex);
		if (charaSprite != null) {
			if (charaSprite.getParent() != null) {
				charaSprite.getParent().removeChildNoDestroy(charaSprite);
			}
			charaSprite.setVisible(true);
			charaSprite.setActive(true);
			chash.setUseFlag(listIndex, true);
			back.addChild(charaSprite);
		}

		back.setVisible(data.Mode != -999);

		string head = "残り" + data.Date + "日";
		if (data.Mode == ComConst.BATTLE_SELECT_MODE_TOURNAMENT) {
			head = "世界一決定戦 " + (data.ROUND + 1) + "回戦";
		} else if (data.Mode == ComConst.BATTLE_SELECT_MODE_LEGEND) {
			head = "伝説の英雄戦";
		}
		string result = "引分";
		if (data.Result > 0) {
			result = "勝利";
		} else if (data.Result < 0) {
			result = "敗北";
		}

		bool isBattle = data.Mode >= 0;
		l_head.setText(isBattle ? head : string.Empty);
		l_name.setText(isBattle ? data.Name : string.Empty);
		// The rank icon frames of the battle lists: 0 to 5 for ranks E to S, 8 for the tutorial
		// opponent (rank 50), 9 for the boss (rank 100).
		rankicon.setPattern(data.Rank == 100 ? 9 : data.Rank == 50 ? 8 : data.Rank);
		rankicon.setVisible(isBattle);
		l_info.setText(isBattle ? "LV " + data.LV : string.Empty);
		l_result.setText(isBattle ? result : string.Empty);
		l_text.setText(data.Mode == -1 ? data.Name : string.Empty);
	}
}
