/// <summary>
/// TitleLayer
/// </summary>
using UnityEngine;
using System.Collections.Generic;

public class TitleLayer : BaseLayer
{
	/// <summary>
	/// MAIN shows the blinking prompt and SELECT shows the two-option menu. LOAD_SELECT, NEW_GAME
	/// and ONLINE hand control to their sub-layers, and END makes update return true.
	/// </summary>
	private enum Phase {
		MAIN, SELECT, LOAD_SELECT, NEW_GAME, ONLINE, END
	}

	public EventExcute eventExecute;

	protected GameSprite back; //背景
	protected GameSprite logo; //ロゴ
	protected GameSprite logo_shadow; //ロゴ影
	protected List<GameLabel> labels = new List<GameLabel>();
	protected List<GameButton> btns = new List<GameButton>();

	protected SelectMessage selectMessage;
	protected SaveLayer saveLayer;
	protected NewGameLayer newGameLayer;
	protected OnlineLayer onlineLayer;

	/// <summary>
	/// The slot picked in the save screen for a new game, kept until a character is chosen so that
	/// load can target it.
	/// </summary>
	private int newGameSaveID = -1;
	/// <summary>
	/// Step counter for the prompt's fade cycle in updateLabelColor.
	/// </summary>
	private int labelEffCnt;
	private Phase phase;
	/// <summary>
	/// タイトルレイヤー作成
	/// </summary>
	public static TitleLayer create(EventExcute eventexecute)
	{
		// Creates a new GameObject on every call; init still has to be called before update.
		GameObject obj = new GameObject("TitleLayer");
		TitleLayer layer = obj.AddComponent<TitleLayer>();
		layer.eventExecute = eventexecute;
		return layer;
	}

	private void Start()
	{
		this.baseStart();
	}

	// Update is called once per frame
	private void Update()
	{
		this.baseUpdate();
	}

	public void init()
	{
		// Resets phase and the stored slot, so calling init again starts from the main screen.
		phase = Phase.MAIN;
		newGameSaveID = -1;

		Vector2 worldSize = new Vector2(100, 100);
		MapAutoCreator map = MapAutoCreator.create(worldSize);
		map.createMap();

		Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();

		//ロゴ表示
		this.logo = GameSprite.create("system/logo");
		this.logo.setScale(2.0f, 2.0f);
		this.logo.setPosition(320.0f,  320.0f + 240, 990f);
		this.logo.setColor(ColorUtil.colorRGB255(255,255,255,1));
		this.addChild(this.logo);

		//ロゴの影
		this.logo_shadow = GameSprite.create("system/logo");
		this.logo_shadow.setScale(2.0f, 2.0f);
		// The shadow is offset by (4, -4) and placed at z 991, against the logo's 990.
		this.logo_shadow.setPosition(320.0f + 4.0f,  320.0f + 240.0f - 4, 991f);
		this.logo_shadow.setColor(ColorUtil.colorRGB255(120,120,120,0));
		this.addChild(this.logo_shadow);

		this.btns.Clear();
		this.labels.Clear();
		// Builds one prompt label and one button covering a 640 × 960 area, so a tap anywhere on
		// that area leaves MAIN.
		for (int ii = 0; ii < 1; ii++)
		{
			GameLabel label = GameLabel.create("font/PixelMplus12-Regular", 32, true, "  Tap Start ");
			// The x position centres the text on 320 by subtracting half its length times the text
			// size.
			label.setPosition(320.0f - label.getTextSize() * (StringUtil.getStringLength(label.getText()) / 2.0f), 320 - ii * 60, -900);
			label.setColor(ColorUtil.colorRGB255(255, 255, 255, 1.0f));
			label.setShadowColor(ColorUtil.colorRGB255(80, 80, 80, 1.0f));
			label.setAnchor(TextAnchor.UpperLeft);
			labels.Add(label);
			this.addChild(label);

			GameButton btn = GameButton.create(camera, new Vector2(640, 320 * 3));
			btn.setPosition(0, 320 * 3, -10);
			btn.setVisible(true);
			btn.setActionType(GameButton.ACTION_TYPE.UP);
			btn.setParentCopyScale(false);
			this.addChild(btn);
			this.btns.Add(btn);
		}

		//セレクトウィンドウ設定
		selectMessage = SelectMessage.create();
		selectMessage.setPosition(320, 300, -10);
		selectMessage.setHorizon(false);
		selectMessage.setAnchor(new Vector2(0.5f, 0.5f));
		this.addChild(selectMessage);
		//セーブレイヤー
		saveLayer = SaveLayer.create(eventExecute);
		saveLayer.setPositionZ(8000.0f);

		newGameLayer = NewGameLayer.create(eventExecute);
		newGameLayer.setPositionZ(8000.0f);
		onlineLayer = OnlineLayer.create(eventExecute, ComConst.ONLINE_BATTLE_MODE_FREE);
		onlineLayer.setPositionZ(8000.0f);
		// Both event fields start empty here, and updateOnline treats an empty online event as a
		// return to MAIN.
		this.setEvent(string.Empty);
		setOnlineEvent(string.Empty);

		// When psys is present, the title skips straight to the online screen and no title BGM is
		// started.
		if (eventExecute.psys != null)
		{
			phase = Phase.ONLINE;
			onlineLayer.init();
		}
		else
		{
			//BGM再生
			SoundUtil.playBGM("title", true, 0);
		}

		this.updateAllForced();
	}

	/// <summary>
	/// Returns true once a branch has set END, and on every later call while phase stays END.
	/// </summary>
	public bool update()
	{
		switch (phase)
		{
			case Phase.MAIN: updateMain(); break;
			case Phase.SELECT: updateSelect(); break;
			case Phase.LOAD_SELECT: if (updateLoadSelect()){} break;
			case Phase.NEW_GAME: if (updateNewGame()){}break;
			case Phase.ONLINE: if (updateOnline()){} break;
		}
		if (phase == Phase.END)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Any button release switches to SELECT; the blink only advances on frames where no button
	/// fired.
	/// </summary>
	private void updateMain()
	{
		for (int ii = 0; ii < btns.Count; ii++)
		{
			GameButton btn = btns[ii];
			if (btn.isButtonAction())
			{
				phase = Phase.SELECT;
				selectMessage.delete();
				// updateSelect maps index 0 (GAME START) to the save screen and index 1 (ONLINE)
				// to the online layer.
				selectMessage.init(new string[]{"GAME START", "ONLINE"});
				foreach (GameLabel label in labels)
				{
					label.setActive(false);
				}
				this.updateAllForced();
				return;
			}
		}
		updateLabelColor();
	}

	private void updateSelect()
	{
		// -1 means nothing was chosen this frame.
		int btnid = selectMessage.updateSelectBtn();
		if (btnid != -1)
		{
			if (btnid == 0)
			{
				phase = Phase.LOAD_SELECT;
				saveLayer.init();
			}
			if (btnid == 1)
			{
				phase = Phase.ONLINE;
				onlineLayer.init();
			}
			selectMessage.delete();
			updateAllForced();
		}
	}

	private bool updateLoadSelect()
	{
		// saveLayer.update returns true when the save screen closes. A selected ID of -1 returns
		// to MAIN and shows the prompt again.
		if (saveLayer.update())
		{
			int selectSaveID = saveLayer.getSelectDataID();
			if (selectSaveID != -1)
			{
				// An empty slot goes through character creation first. An existing slot is loaded
				// directly, the three MB cache flags are cleared, and the screen is covered in
				// opaque black before ending.
				if (saveLayer.isNewGame())
				{
					phase = Phase.NEW_GAME;
					newGameSaveID = selectSaveID;
					newGameLayer.init();
				}
				else
				{
					phase = Phase.END;
					eventExecute.load(selectSaveID);
					eventExecute.dao.setMBLocalDataChash(false);
					eventExecute.dao.setMBLocalDataChashTournament(false);
					eventExecute.dao.setMBLocalDataChashLegend(false);

					setOnlineEvent(string.Empty);
					eventExecute.systemLayer.initFrontColor();
					eventExecute.systemLayer.frontColor(new Color(0, 0, 0, 1.0f));

					eventExecute.systemLayer.updateAllForced();
				}
				saveLayer.delete();
				return true;
			}
			else
			{
				phase = Phase.MAIN;
				saveLayer.delete();
				foreach (GameLabel label in labels)
				{
					label.setActive(true);
				}
				this.updateAllForced();
			}
		}

		return false;
	}

	private bool updateNewGame()
	{
		if (newGameLayer.update())
		{
			int selectCharaID = newGameLayer.getSelectCharaID();
			if (selectCharaID != -1)
			{
				phase = Phase.END;
				// Bonus points, gold and the master ID are read before load(newGameSaveID) and
				// written back after it, so the new save keeps the values held before loading. A
				// non-empty master ID then replaces the carried gold with 150.
				int bonuspoint = eventExecute.sdao.getBonusPoint();
				int gold = eventExecute.dao.getGold();
				string masterID = eventExecute.dao.getMasterMBCharaId();
				eventExecute.load(newGameSaveID);
				setEvent(newGameLayer.getEvent());
				CharaData chara = newGameLayer.getCharaData();
				chara.Name = newGameLayer.getCharaName();
				eventExecute.setCharaData(chara);
				eventExecute.dao.setGold(gold);
				eventExecute.dao.setMasterMBCharaId(masterID);
				if (! string.Empty.Equals(masterID)) { eventExecute.dao.setGold(150); }
				eventExecute.dao.setMBSendSkill(chara.SKILL_LIST_STRING);
				eventExecute.dao.setMBLocalDataChash(false);
				eventExecute.dao.setMBLocalDataChashTournament(false);
				eventExecute.dao.setMBLocalDataChashLegend(false);
				// dao is saved first; then sdao gets its bonus point restored and is saved
				// separately.
				eventExecute.save();
				eventExecute.sdao.setBonusPoint(bonuspoint);
				eventExecute.sdao.save();

				eventExecute.systemLayer.initFrontColor();
				eventExecute.systemLayer.frontColor(new Color(0, 0, 0, 1.0f));
				eventExecute.systemLayer.updateAllForced();

				newGameLayer.delete();

				return true;
			}
			else
			{
				phase = Phase.MAIN;
				newGameLayer.delete();
				foreach (GameLabel label in labels)
				{
					label.setActive(true);
				}
				this.updateAllForced();
			}
		}

		return false;
	}

	private bool updateOnline()
	{
 		if (onlineLayer.update())
		{
			// A non-empty online event ends the title with an opaque black cover; an empty one
			// returns to MAIN.
			string file = getOnlineEvent();
			if (! string.Empty.Equals(file))
			{
				phase = Phase.END;
				eventExecute.systemLayer.initFrontColor();
				eventExecute.systemLayer.frontColor(new Color(0, 0, 0, 1.0f));
				eventExecute.systemLayer.updateAllForced();
				onlineLayer.delete();
				return true;
			}
			else
			{
				phase = Phase.MAIN;
				onlineLayer.delete();
				foreach (GameLabel label in labels)
				{
					label.setActive(true);
				}
				this.updateAllForced();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ラベルの色変更
	/// </summary>
	private void updateLabelColor()
	{

		// One cycle takes 182 calls. Counts 0–90 fade opacity from 1 to 0, counts 91–180 raise it
		// from 1/90 back to 1, and count 181 resets to 0 without drawing. For example, counts 45
		// and 135 both give 0.5.
		float maxCol = 90.0f;
		if (this.labelEffCnt < maxCol + 1)
		{
			float cntf = this.labelEffCnt;
			float opacity = 1.0f - (cntf / maxCol);
			this.labels[0].setOpacity(opacity);
			this.labels[0].setShadowOpacity(opacity);

			this.labelEffCnt++;
		}
		else if (this.labelEffCnt < maxCol * 2 + 1)
		{
			float opacity = (this.labelEffCnt - maxCol);
			opacity /= maxCol;
			this.labels[0].setOpacity(opacity);
			this.labels[0].setShadowOpacity(opacity);

			this.labelEffCnt++;
		}
		else
		{
			this.labelEffCnt = 0;
		}
	}
	
	/// <summary>
	/// Stored in game data under system/map/newGameEvent; updateNewGame writes it from
	/// NewGameLayer's event.
	/// </summary>
	public string getEvent()
	{
		return eventExecute.getGameData("system", "map", "newGameEvent", "string").getValueString();
	}
	
	public void setEvent(string eventName)
	{
		eventExecute.setGameData("system", "map", "newGameEvent", "string", eventName);
	}

	public string getOnlineEvent()
	{
		return eventExecute.getGameData("system", "online", "event", "string").getValueString();
	}

	public void setOnlineEvent(string eventName)
	{
		eventExecute.setGameData("system", "online", "event", "string", eventName);
	}

	/// <summary>
	/// Sets the front colour to transparent black, undoing the opaque cover applied when a phase
	/// reached END.
	/// </summary>
	public void delete()
	{
		labels.Clear();
		btns.Clear();
		this.removeChildAll();
		updateAllForced();
		eventExecute.systemLayer.initFrontColor();
		eventExecute.systemLayer.frontColor(new Color(0, 0, 0, 0f));
		eventExecute.systemLayer.updateAllForced();
	}
}
