/*
 * Builds a grey help window with a title, a page counter, 前へ/戻る/次へ buttons and one TipsCell, and
 * swaps in a new cell whenever the page turns. update checks the buttons before the tap on the
 * page, so at most one turn happens per call.
 */
using UnityEngine;

/// <summary>
/// The help pages opened from the options: one TipsCell at a time, type 0 to 24. A tap on the
/// page or 次へ turns forward, 前へ back (both wrap round), and 戻る closes.
/// </summary>
public class TipsWindow : BaseSprite {

	private const int PAGE_MAX = 25;

	private EventExcute eventExecute;
	private GameWindow back;
	private GameLabel pageLabel;
	private TipsCell tipsCell;
	private SelectMessage selectMessage;
	private int page = 0;

	public static TipsWindow create(EventExcute eventExecute) {
		GameObject obj = new GameObject("TipsWindow");
		TipsWindow work = obj.AddComponent<TipsWindow>();
		work.setObjectType(work.GetType());
		work.eventExecute = eventExecute;
		work.init();
		return work;
	}

	void Start() {
		baseStart();
	}

	void Update() {
		baseUpdate();
	}

	private void init() {
		back = GameWindow.create(new Vector2(640, 864));
		back.setColor(0.5f, 0.5f, 0.5f, 1);
		addChild(back);

		GameWindow msgBack = GameWindow.create(new Vector2(164, 44));
		msgBack.setPosition(10, -10, -100);
		back.addChild(msgBack);

		GameLabel titleLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, "ヘルプ");
		titleLabel.setAnchor(TextAnchor.UpperLeft);
		titleLabel.setColor(ComColor.TEXT_DEFULT);
		titleLabel.setShadowColor(ComColor.TEXT_DEFULT_SHADOW);
		titleLabel.setPosition(6, -4, -10);
		msgBack.addChild(titleLabel);

		pageLabel = GameLabel.create("font/PixelMplus12-Regular", 32, true, string.Empty);
		pageLabel.setAnchor(TextAnchor.UpperRight);
		pageLabel.setColor(ComColor.TEXT_WHITE);
		pageLabel.setPosition(620, -14, -100);
		back.addChild(pageLabel);

		selectMessage = SelectMessage.create();
		selectMessage.setPosition(320, -750, -100);
		selectMessage.setHorizon(true);
		selectMessage.setAnchor(new Vector2(0.5f, 0));
		selectMessage.init(new string[] { "前へ", "戻る", "次へ" });
		back.addChild(selectMessage);

		changePage(0);
	}

	private void changePage(int index) {
		// Null only on the first call from init; after that, the previous page's cell is removed
		// before the new one is added.
		if (tipsCell != null) {
			back.removeChild(tipsCell);
		}
		// Adding PAGE_MAX before the modulo keeps the index in 0 to 24 even below zero. From page
		// 0, 前へ gives (-1 + 25) % 25 = 24, and 次へ on page 24 gives 25 % 25 = 0.
		page = (index + PAGE_MAX) % PAGE_MAX;
		tipsCell = TipsCell.create(eventExecute, page);
		tipsCell.setPosition(0, -60, -10);
		tipsCell.drawInit();
		back.addChild(tipsCell);
		// The page is shown one-based, so page 0 reads 1/25.
		pageLabel.setText("" + (page + 1) + "/" + PAGE_MAX);
		updateAllForced();
	}

	/// <summary>
	/// True when 戻る is pressed.
	/// </summary>
	public bool update() {
		int select = selectMessage.updateSelectBtn();
		// Index 1 is 戻る, the middle button; it returns before any page turn.
		if (select == 1) {
			return true;
		}
		if (select == 0) {
			changePage(page - 1);
		} else if (select == 2) {
			changePage(page + 1);
		} else if (tipsCell.isButtonAction()) {
			// Only the tap on the page plays the enter sound here.
			SoundUtil.playSE("enter");
			changePage(page + 1);
		}
		return false;
	}

	public void delete() {
		removeChildAll();
	}
}
