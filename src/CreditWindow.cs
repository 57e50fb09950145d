using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The credits: the rows of data/CreditData grouped under their TYPE, scrolled up through the
/// window by initAutoScroll. Shared by the ending (isEnding, title faded in by EndingLayer) and
/// the options, where a 戻る button also closes it.
/// </summary>
public class CreditWindow : BaseSprite {

	private const float TYPE_HEIGHT = 80f;
	private const float NAME_HEIGHT = 48f;
	private const float URL_HEIGHT = 36f;

	public GameWindow back;
	public GameSprite maskTop;
	public GameSprite maskBottom;
	public GameScrollArea scrollArea;
	public GameLabel titleLabel;
	public EventExcute eventExecute;
	private SelectMessage selectMessage;
	private bool isEnding;

	public static CreditWindow create(EventExcute eventExecute, bool isEnding) {
		GameObject obj = new GameObject("CreditWindow");
		CreditWindow work = obj.AddComponent<CreditWindow>();
		work.setObjectType( work.GetType() );
		work.eventExecute = eventExecute;
		work.isEnding = isEnding;
		work.init();

		return work;
	}

	void Start () {
		this.baseStart();
	}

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
		maskBottom.setScale(back.getSize().x, ((ComConst.WINDOW_SIZE_H - back.getSize().y) / 2) - 1);
		maskBottom.setPosition(0, -back.getSize().y + 1, -90);
		maskBottom.setColor(ColorUtil.colorRGB255(0, 0, 0, 1));
		back.addChild(maskBottom);

		// The ending fades the title in; the options show it at once.
		titleLabel = GameLabel.create("font/PixelMplus12-Regular", 42, false, "CREDIT");
		titleLabel.setPosition(320, -50, -20);
		titleLabel.setAnchor(TextAnchor.MiddleCenter);
		titleLabel.setColor(1, 1, 1, isEnding ? 0 : 1);
		maskTop.addChild(titleLabel);

		if (!isEnding) {
			selectMessage = SelectMessage.create();
			selectMessage.setPosition(620, -20, -20);
			selectMessage.setHorizon(true);
			selectMessage.setAnchor(new Vector2(1, 0));
			selectMessage.init(new string[] { "戻る" });
			maskTop.addChild(selectMessage);
		}

		//スクロールエリア生成
		scrollArea = GameScrollArea.create(camera, new Vector2(0, 0));
		scrollArea.setColor(0, 0, 0, 0);
		scrollArea.setPosition(10, -10, -10);
		scrollArea.setFlickFlag(true);
		scrollArea.setMaxScroll(0, 0);
		back.addChild(scrollArea);

		createLabels();
	}

	/// <summary>
	/// One heading per run of rows of the same TYPE, then each row's Name and its URL if it has
	/// one. As in the ending's record, the content starts one window height down and can scroll
	/// until its end is half a window up.
	/// </summary>
	private void createLabels() {
		List<CreditData> creditList = new DataAccess<CreditData>("CreditData", "data/CreditData", true).getData();
		float y = -10;
		string type = null;
		foreach (CreditData data in creditList) {
			if (!data.TYPE.Equals(type)) {
				type = data.TYPE;
				y -= NAME_HEIGHT;
				addLabel(type, 32, ComColor.TEXT_WHITE, y);
				y -= TYPE_HEIGHT;
			}
			addLabel(data.Name, 28, Color.white, y);
			y -= NAME_HEIGHT;
			if (data.URL.Length > 0) {
				addLabel(data.URL, 20, ComColor.TEXT_WHITE, y);
				y -= URL_HEIGHT;
			}
		}
		float height = -y + back.getSize().y / 2;
		scrollArea.setSize(back.getSize().x, back.getSize().y + height);
		// Scroll y runs from -850 (content below the window) to the content's overflow.
		scrollArea.setMaxScroll(0, back.getSize().y);
		scrollArea.setMinScroll(0, height > back.getSize().y ? -(height - back.getSize().y) : 0);
		scrollArea.setScroll(0, -back.getSize().y);
	}

	private void addLabel(string text, int size, Color color, float y) {
		GameLabel label = GameLabel.create("font/PixelMplus12-Regular", size, false, text);
		label.setAnchor(TextAnchor.UpperCenter);
		label.setColor(color);
		label.setPosition(310, y, -10);
		scrollArea.addChild(label);
	}

	/// <summary>
	/// Scrolls to the end at two units a frame.
	/// </summary>
	public void initAutoScroll() {
		float target = -scrollArea.getMinScroll().y;
		int time = (int) Mathf.Abs((target - scrollArea.getScroll().y) / 2) + 1;
		scrollArea.setAutoScroll(time, new Vector2(0, target));
	}

	/// <summary>
	/// True once the auto scroll has ended, or in the options when 戻る is pressed.
	/// </summary>
	public bool update() {
		if (selectMessage != null && selectMessage.updateSelectBtn() == 0) {
			return true;
		}
		return !scrollArea.isAutoScrollFlag();
	}

	public void setScrollFlag(bool flag) {
		scrollArea.setScrollFlag(flag);
	}

	public void delete() {
		removeChildAll();
	}
}
