/*
 * Runs in two phases. init builds the backdrop, help line, parked ad button, two button rows and a
 * loader, and each update call then polls the loader until it reports done. On that frame the
 * loader is deleted, the back and condition buttons are filled and the first BattleSelectWindow is
 * built. After that, each condition change rebuilds the window, and the caller leaves when update
 * returns true.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Legend viewer: loads the legend characters (MBLoadCharaDataLayer LEGEND), then lists them with
/// BattleSelectWindow mode 999, 50 a page, by update date. update() returns true on "戻る".
/// </summary>
public class LegendLayer : BaseLayer
{
	public enum Phase
	{
		LOAD,
		MAIN,
	}

	private const string HELP_MAIN = "レジェンドとなったキャラクターの一覧です。";
	private const string HELP_LOAD = "レジェンドデータをロード中...";

	public EventExcute eventExecute;

	private MBLoadCharaDataLayer loadCharaDataLayer = null;
	private BattleSelectWindow battleSelectWindow = null;
	private NendAdsButton nendAdsButton = null;
	private HelpWindow helpWindow = null;
	private SelectMessage conditionBtns = null;
	private SelectMessage selectMessage = null;

	// BattleSelectWindow.Condition in mode 999: lv is the order (0 oldest first, 1 newest first)
	// and rank is the page.
	private int nowDateCondition = 1;
	private int nowPage = 0;

	private Phase phase;

	public static LegendLayer create(EventExcute eventexecute)
	{
		GameObject obj = new GameObject("LegendLayer");
		LegendLayer layer = obj.AddComponent<LegendLayer>();
		layer.setObjectType(layer.GetType());
		layer.eventExecute = eventexecute;
		return layer;
	}

	void Start()
	{
		baseStart();
	}

	void Update()
	{
		baseUpdate();
	}

	public void init()
	{
		// nowPage restarts at 0 on every init, while nowDateCondition keeps its last value; its
		// initializer of 1 applies only to a new instance.
		phase = Phase.LOAD;
		nowPage = 0;

		GameWindow back = GameWindow.create(new Vector2(640, 864));
		back.setPosition(0, 960);
		back.setColor(0.5f, 0.5f, 0.5f, 1f);
		this.addChild(back);

		helpWindow = HelpWindow.create();
		helpWindow.setPosition(0, 160, -100);
		helpWindow.setText(HELP_LOAD);
		this.addChild(helpWindow);

		// Parked off screen; BattleSelectWindow places it in the first cell.
		nendAdsButton = NendAdsButton.create(eventExecute, new Vector2(2 * 296, 2 * 82), new Vector2(24, 24),
			new Rect(0, 174, 640, 676));
		nendAdsButton.setPosition(-100000, -100000, -10);
		this.addChild(nendAdsButton);

		conditionBtns = SelectMessage.create();
		conditionBtns.setPosition(2 * (320 - 20), -20 * 2, -100);
		conditionBtns.setHorizon(true);
		conditionBtns.setAnchor(new Vector2(1.0f, 0.0f));
		back.addChild(conditionBtns);

		selectMessage = SelectMessage.create();
		selectMessage.setPosition(2 * 5, -20 * 2, -100);
		selectMessage.setHorizon(true);
		selectMessage.setAnchor(new Vector2(0.0f, 0.0f));
		back.addChild(selectMessage);

		loadCharaDataLayer = MBLoadCharaDataLayer.create(eventExecute);
		loadCharaDataLayer.setPositionZ(-1000);
		this.addChild(loadCharaDataLayer);
		loadCharaDataLayer.init(MBLoadCharaDataLayer.LoadType.LEGEND);

		this.updateAllForced();
	}

	/*
	 * true：戻る
	 */
	public bool update()
	{
		if (phase == Phase.LOAD)
		{
			if (loadCharaDataLayer.update())
			{
				loadCharaDataLayer.delete();
				helpWindow.setText(HELP_MAIN);
				selectMessage.init(new string[] { "戻る" });
				initConditionBtns();
				createWindow();
				phase = Phase.MAIN;
			}
			// Returns false even on the frame loading ends, so the first back-button check and
			// window update happen on the next call.
			return false;
		}

		// The back row holds one entry, so index 0 is the only way out.
		if (selectMessage.updateSelectBtn() == 0)
		{
			return true;
		}

		// -1 means no press this frame; 0 is the order button and 1 the page button.
		int select = conditionBtns.updateSelectBtn();
		if (select != -1)
		{
			if (select == 0)
			{
				// Flipping the order also resets nowPage, so the new order starts from its first
				// page.
				nowDateCondition = nowDateCondition == 0 ? 1 : 0;
				nowPage = 0;
			}
			if (select == 1)
			{
				nowPage++;
			}
			// The window is rebuilt rather than updated, because the condition is only passed in
			// at creation.
			deleteWindow();
			createWindow();
			// Past the last page (only the ad entry left) the pages wrap to the first.
			if (!battleSelectWindow.bdList.Exists(bd => !bd.IsADs) && nowPage > 0)
			{
				// Example: nowPage 1 shows "ページ2"; pressing ページ makes it 2, and if that page holds
				// only the ad entry it falls back to 0 and the label reads "ページ1".
				nowPage = 0;
				deleteWindow();
				createWindow();
			}
			// The buttons are recreated so their labels show the new order and page;
			// updateAllForced then refreshes the layer.
			conditionBtns.delete();
			initConditionBtns();
			this.updateAllForced();
		}

		// Only browsing: a tapped character starts nothing.
		battleSelectWindow.update();

		return false;
	}

	private void initConditionBtns()
	{
		conditionBtns.init(new string[] { nowDateCondition == 0 ? "古い順" : "新しい順", "ページ" + (nowPage + 1) });
	}

	private void createWindow()
	{
		battleSelectWindow = BattleSelectWindow.create(
			eventExecute,
			ComConst.BATTLE_SELECT_MODE_LEGEND_VIEW,
			new BattleSelectWindow.Condition(nowDateCondition, nowPage),
			new List<string>(),
			nendAdsButton);

		battleSelectWindow.setPosition(0, 960, -10);
		battleSelectWindow.setScrollFlag(true);
		this.addChild(battleSelectWindow);

		this.updateAllForced();
	}

	private void deleteWindow()
	{
		battleSelectWindow.delete();
		this.removeChild(battleSelectWindow);
		battleSelectWindow = null;
	}

	public void delete()
	{
		// The null checks let delete run in either phase, whether or not the window or loader
		// exists.
		if (battleSelectWindow != null)
		{
			battleSelectWindow.delete();
			battleSelectWindow = null;
		}
		if (loadCharaDataLayer != null)
		{
			loadCharaDataLayer.delete();
			loadCharaDataLayer = null;
		}

		removeChildAll();
	}
}
