using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The tab strip along the bottom of the screen: one 128x96 tab each, MAIN first. A tapped tab
/// becomes the current one in the same frame isButtonAction reports it.
/// </summary>
public class GameTabBar : BaseSprite {

	private const float TAB_W = 128;
	private const float TAB_H = 96;
	private static readonly string[] TAB_NAMES = new string[] { "MAIN", "STATUS", "EQUIP", "PARAM", "OPTION" };

	private int nowIndex = 0;
	private List<GameWindow> backList = new List<GameWindow>();
	private List<GameButton> btnList = new List<GameButton>();

	public static GameTabBar create(Camera camera, int count) {
		GameObject obj = new GameObject("GameTabBar");
		GameTabBar work = obj.AddComponent<GameTabBar>();
		work.setObjectType(work.GetType());
		work.init(camera, count);
		return work;
	}

	void Start() {
		baseStart();
	}

	void Update() {
		baseUpdate();
	}

	private void init(Camera camera, int count) {
		for (int i = 0; i < count; i++) {
			GameWindow back = GameWindow.create(new Vector2(TAB_W, TAB_H), "system/window_set");
			back.setPosition(TAB_W * i, TAB_H, -10);
			addChild(back);
			backList.Add(back);

			GameLabel label = GameLabel.create("font/PixelMplus12-Regular", 24, true, TAB_NAMES[i]);
			label.setAnchor(TextAnchor.MiddleCenter);
			label.setColor(ComColor.TEXT_DEFULT);
			label.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
			label.setPosition(TAB_W / 2, -TAB_H / 2, -10);
			back.addChild(label);

			GameButton btn = GameButton.create(camera, new Vector2(TAB_W, TAB_H));
			btn.setPosition(0, 0, -20);
			btn.setActionType(GameButton.ACTION_TYPE.UP);
			btn.setNormalColor(ColorUtil.colorRGB255(255, 255, 255, 0));
			btn.setTouchColor(ColorUtil.colorRGB255(0, 0, 255, 0.5f));
			back.addChild(btn);
			btnList.Add(btn);
		}
		updateColor();
	}

	public int getNowIndex() {
		return nowIndex;
	}

	public void setNowIndex(int index) {
		nowIndex = index;
	}

	/// <summary>
	/// The current tab bright, the others greyed.
	/// </summary>
	public void updateColor() {
		for (int i = 0; i < backList.Count; i++) {
			if (i == nowIndex) {
				backList[i].setColor(1, 1, 1, 1);
			} else {
				backList[i].setColor(0.5f, 0.5f, 0.5f, 1);
			}
		}
	}

	/// <summary>
	/// True in the frame a tab is tapped; that tab is then already the current one.
	/// </summary>
	public bool isButtonAction() {
		for (int i = 0; i < btnList.Count; i++) {
			if (btnList[i].isButtonAction()) {
				nowIndex = i;
				updateColor();
				return true;
			}
		}
		return false;
	}
}
