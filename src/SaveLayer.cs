/*
 * Runs the save-slot screen as a phase machine over a SaveWindow of slots, a horizontal
 * SelectMessage menu, a help line and a login layer. The owner calls create, then init, then
 * update each frame. update returns true when the player has chosen a slot to load or start, or
 * has asked to return to the title. After a true return the owner reads getSelectDataID and
 * isNewGame. A back request resets the phase to MAIN in the same call that reports it.
 */
using UnityEngine;

public class SaveLayer : BaseLayer {

    public EventExcute eventExecute;
	public SaveWindow saveWindow;
	public SelectMessage selectMessage;
	public HelpWindow helpWindow;
	public MBLoginLayer mbLoginLayer;
    /// <summary>
    /// MAIN, SELECT, DELETE and MB_LOGIN each have a handler in update; LOAD and BACK have none and
    /// only signal the owner.
    /// </summary>
    private enum Phase {
		MAIN,
		MB_LOGIN,
		SELECT,
		LOAD,
		BACK,
		DELETE
	}
    private Phase phase;

    private bool m_isNewGame;

    const string HELP_MAIN = "プレイするデータを選んでください。";
    const string HELP_LOAD_GAME = "戻る:操作を取り消します。 決定:このデータを読み込みます。 削除：このデータを削除します。";
    const string HELP_NEW_GAME = "戻る:操作を取り消します。 新規:新しくゲームを始めます。";
    const string HELP_DELETE = "本当に削除してよろしいですか？ 戻る:操作を取り消します。 削除:データを削除します。";

    private int selectID = -1;


    public static SaveLayer create(EventExcute eventexecute) {
        GameObject parent = new GameObject("SaveLayer");
        SaveLayer s = parent.AddComponent<SaveLayer>();
        s.eventExecute = eventexecute;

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

    /// <summary>
    /// init must be called separately after create, since create only attaches the component.
    /// </summary>
    public void init() {
        phase = Phase.MAIN;

		saveWindow = SaveWindow.create(eventExecute, SaveWindow.WindowType.SAVE);
        saveWindow.setPosition(0, 960f, -10f);
		saveWindow.setScrollFlag(true);
        addChild(saveWindow);

		selectMessage = SelectMessage.create();
		selectMessage.setPosition(10f,920f,-200f);
		selectMessage.setHorizon(true);
        selectMessage.setAnchor(new Vector2(0f, 0f));
		addChild(selectMessage);
		selectMessage.init(new string[]{"タイトルへ戻る"});

		helpWindow = HelpWindow.create();
		helpWindow.setPosition(0f,64f,-200f);
		helpWindow.setText(HELP_MAIN);
		addChild(helpWindow);

		mbLoginLayer = MBLoginLayer.create(eventExecute);
		mbLoginLayer.setPositionZ(-1000f);
		addChild(mbLoginLayer);

		selectID = -1;

		// When no login is required, the player is restored from the stored id. If that still
		// leaves no current player, the login layer runs first and slot handling waits until it
		// finishes.
		if (mbLoginLayer.isNeedLogin() == false) {
            Debug.Log("ログイン処理不要");
			eventExecute.mbSystem.setCurrentPlayer(eventExecute.sdao.getMBUserId());
		}

		if (eventExecute.mbSystem.currentPlayer() == null) {
			mbLoginLayer.init();
			phase = Phase.MB_LOGIN;
		}

		updateAllForced();
    }

    public bool update() {
        
        switch (phase) {
		case Phase.MB_LOGIN:
			updateLogin();
			break;
		case Phase.MAIN:
			updateMain();
			break;
		case Phase.SELECT:
			upateSelect();
			break;
		case Phase.DELETE:
			updateDelete();
			break;
        }

        // LOAD stays set, so every later call also returns true, while BACK returns true only
        // once.
        if (phase == Phase.LOAD) {
            return true;
        }

		if (phase == Phase.BACK) {
			phase = Phase.MAIN;
			return true;
		}

        return false;
    }

	private void updateLogin() {
		if (mbLoginLayer.update()) {
			if (mbLoginLayer.isReturnTitle()) {
				phase = Phase.BACK;
		        saveWindow.setScrollFlag(true);
				saveWindow.updateCellColor(-1, true);
				setSelectDataID(-1);
				selectMessage.delete();
				mbLoginLayer.delete();
			} else {
				phase = Phase.MAIN;
				mbLoginLayer.delete();
				updateAllForced();
			}
		}
	}

	private void updateMain() {
		// saveWindow.update gives the index of a tapped slot, or -1. A tap opens a menu with back,
		// load and delete for an occupied slot, or back and new for an empty one, and turns off
		// scrolling.
		int act = saveWindow.update();
		if (act != -1) {
			SoundUtil.playSE("enter");
			saveWindow.updateCellColor(act, false);

			selectMessage.delete();
			if (saveWindow.isUseFlag(act)) {
				selectMessage.init(new string[] { "戻る", "決定", "削除" });
                setNewGame(false);
			} else {
				selectMessage.init(new string[] { "戻る", "新規" });
                setNewGame(true);
            }

			saveWindow.setScrollFlag(false);
			phase = Phase.SELECT;
			setSelectDataID(act);
			helpWindow.setText( saveWindow.isUseFlag(act) == false ? HELP_NEW_GAME : HELP_LOAD_GAME );
			updateAllForced();
		} else {
			// With no slot tapped, the menu's single title option is index 0, which requests a
			// return to the title.
			int act1 = selectMessage.updateSelectBtn();
			if (act1 == 0) {
				phase = Phase.BACK;
		        saveWindow.setScrollFlag(true);
				saveWindow.updateCellColor(-1, true);
				setSelectDataID(-1);
				selectMessage.delete();

			}
		}
	}

	private void upateSelect() {
		int act = selectMessage.updateSelectBtn();
		if (act != -1) {
            if (act == 0) {
				phase = Phase.MAIN;
		        saveWindow.setScrollFlag(true);
				saveWindow.updateCellColor(-1, true);
				setSelectDataID(-1);
				selectMessage.delete();
				selectMessage.init(new string[]{"タイトルへ戻る"});
				helpWindow.setText(HELP_MAIN);
				updateAllForced();
			}
			// Index 1 is load for an occupied slot and new for an empty one. Both end in LOAD, and
			// isNewGame tells them apart.
			if (act == 1) {
				phase = Phase.LOAD;
		        saveWindow.setScrollFlag(true);
				selectMessage.delete();
			}
			// Index 2 exists only in the occupied-slot menu, so delete cannot be reached for an
			// empty slot.
			if (act == 2) {
				selectMessage.delete();
				selectMessage.init(new string[]{"戻る","削除"});
				saveWindow.setScrollFlag(false);
				phase = Phase.DELETE;
				helpWindow.setText(HELP_DELETE);
				helpWindow.setTextColor(Color.red);
				updateAllForced();
			}
		}
	}

	private void updateDelete() {
		int act = selectMessage.updateSelectBtn();
		if (act != -1) {
			if (act == 0) {
				phase = Phase.MAIN;
				saveWindow.setScrollFlag(true);
				saveWindow.updateCellColor(-1, true);
				setSelectDataID(-1);
				selectMessage.delete();
				selectMessage.init(new string[]{"タイトルへ戻る"});
				helpWindow.setText(HELP_MAIN);
				// Restores white text after the delete prompt turned it red.
				helpWindow.setTextColor(Color.white);
				updateAllForced();
			}
			if (act == 1) {
				// セーブデータ削除
				SaveData.delete(getSelectDataID());
				SaveData.delete(getSelectDataID() + 10000);
				saveWindow.reDraw(getSelectDataID());

				phase = Phase.MAIN;
				saveWindow.setScrollFlag(true);
				saveWindow.updateCellColor(-1, true);
				setSelectDataID(-1);
				selectMessage.delete();
				selectMessage.init(new string[]{"タイトルへ戻る"});
				helpWindow.setText(HELP_MAIN);
				helpWindow.setTextColor(Color.white);
				updateAllForced();
			}			
		}
	}

	public int getSelectDataID() {
		return selectID;
	}

	public void setSelectDataID(int id) {
		selectID = id;
    }

    public bool isNewGame() {
        return m_isNewGame;
    }

    public void setNewGame(bool flag) {
        m_isNewGame = flag;
    }

	/// <summary>
	/// Deletes the slot window and login layer before clearing the remaining children.
	/// </summary>
	public void delete() {

		if (saveWindow != null) {
			saveWindow.delete();
		}
		if (mbLoginLayer != null) {
			mbLoginLayer.delete();
		}
        removeChildAll();
    }
}
