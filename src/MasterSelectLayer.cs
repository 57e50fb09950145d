using UnityEngine;

/// <summary>
/// 師選択画面の処理をするクラスです
/// </summary>
public class MasterSelectLayer : BaseLayer
{
	private const string HELP_MAIN = "師とするキャラクターを決めてください。";
	private const string HELP_SELECT_MASTER = "戻る:操作を取り消します。 決定:このキャラクターを師とします。 ";
	private const string HELP_SELECT_NOMASTER = "戻る:操作を取り消します。 決定:師は設定しません。";

	/// <summary>
	/// BACK is set when Back is pressed on the list. update reports it once and resets to MAIN, so
	/// the layer can be reopened. DELETE is never set here.
	/// </summary>
	private enum Phase{
		MAIN,//初期状態
		SELECT,//選択時
		END,//終了
		BACK,//やめるでもどってきた
		DELETE
	}

	private Phase phase;

	/// <summary>
	/// 選択画面の制御クラスです
	/// </summary>
	public EventExcute eventExecute;
	
	public SaveWindow saveWindow;
	
	/// <summary>
	/// ボタン操作メッセージUIです
	/// </summary>
	public SelectMessage selectMessage;
	
	/// <summary>
	/// 説明ウィンドウです
	/// </summary>
	public HelpWindow helpWindow;

	private CharaData masterCharaData;

	/// <summary>
	/// 選択したパターン番号 rev211J
	/// </summary>
	private int selectID = -1;
	
	/// <summary>
	/// コンストラクタです
	/// </summary>
	public MasterSelectLayer(){}
	
	/// <summary>
	/// Generate MasterSelectLayer.
	/// </summary>
	/// <returns>The create.</returns>
	public static MasterSelectLayer create(EventExcute eventexecute){
		GameObject obj = new GameObject("MasterSelectLayer");
		MasterSelectLayer mainMenu = obj.AddComponent<MasterSelectLayer>();
		mainMenu.eventExecute = eventexecute;
		return mainMenu;
	}
	
	/// <summary>
	/// Called by Unity first frame.
	/// </summary>
	void Start () {
		baseStart ();
	}
	
	/// <summary>
	/// Called by Unity runs every frame.
	/// </summary>
	void Update () {
		baseUpdate ();
	}
	
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public void init()
	{
		phase = Phase.MAIN;

		saveWindow = SaveWindow.create(eventExecute, SaveWindow.WindowType.MASTER);
		saveWindow.setPosition (0, 960, -10);
		saveWindow.setScrollFlag(true);
		addChild (saveWindow);

		selectMessage = SelectMessage.create ();
		selectMessage.setPosition (10, 920, -200);
		selectMessage.setHorizon (true);
		selectMessage.setAnchor (new Vector2 (0, 0));
		addChild (selectMessage);
		selectMessage.init ( new string[]{"戻る"});
		
		helpWindow = HelpWindow.create ();
		helpWindow.setPosition (0, 64, -200);
		helpWindow.setText (HELP_MAIN);
		addChild (helpWindow);
		
		selectID = -1;
		
		updateAllForced ();
	}
	
	/// <summary>
	/// This is the update loop operation.
	/// </summary>
	public bool update()
	{
		// END and BACK are checked after the phase handlers, so a change made this frame is
		// reported in the same call.
		switch (phase) {
		case Phase.MAIN:
			updateMain();
			break;
		case Phase.SELECT:
			upateSelect();
			break;
		}

		if (phase == Phase.END) {
			return true;
		}

		if (phase == Phase.BACK) {
			phase = Phase.MAIN;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Updates the main.
	/// </summary>
	private void updateMain()
	{
		int index = saveWindow.update();
		if (index != -1) {
			SoundUtil.playSE ("enter");
			// Highlights the chosen row and locks scrolling while the Back/Decide choice is shown.
			saveWindow.updateCellColor(index, false);

			selectMessage.delete();
			selectMessage.init(new string[]{"戻る", "決定"});
			saveWindow.setScrollFlag(false);
			phase = Phase.SELECT;
			setSelectDataID(index);
			// A row whose isUseFlag is false is treated as "no master"; Decide on it still ends
			// the layer.
			helpWindow.setText(!saveWindow.isUseFlag(index) ? HELP_SELECT_NOMASTER : HELP_SELECT_MASTER);
			updateAllForced ();
		}
		else
		{
			// This local hides the selectID field. The field only changes through setSelectDataID.
			int selectID = selectMessage.updateSelectBtn ();
			// 0:Back
			if (selectID == 0) {
				phase = Phase.BACK;
				saveWindow.setScrollFlag(true);
				saveWindow.updateCellColor(-1, true);
				setSelectDataID(-1);
				selectMessage.delete();
			}
		}
	}
	
	/// <summary>
	/// Updates the select.
	/// </summary>
	private void upateSelect()
	{
		int selectID = selectMessage.updateSelectBtn ();
		if (selectID != -1) {
			// 0:Back
			if (selectID == 0) {
				phase = Phase.MAIN;
				saveWindow.setScrollFlag(true);
				saveWindow.updateCellColor(-1, true);
				setSelectDataID(-1);
				selectMessage.delete();
				selectMessage.init(new string[]{"戻る"});
				helpWindow.setText(HELP_MAIN);
				updateAllForced ();
			}

			// 1:Decide
			if (selectID == 1) {
				// Only reached after a row was picked, and updateMain stores that index. A
				// negative id yields a null master.
				if (getSelectDataID() >= 0) {
					setMasterCharaData(saveWindow.getCharaData(getSelectDataID()));
				} else {
					setMasterCharaData(null);
				}
				// Scrolling is unlocked again because NewGameLayer calls init on this same
				// instance the next time it opens.
				phase = Phase.END;
				saveWindow.setScrollFlag(true);
				selectMessage.delete();
			}
		}
	}

	/// <summary>
	/// Gets the select data identifier.
	/// </summary>
	/// <returns>The select data identifier.</returns>
	public int getSelectDataID(){
		return selectID;
	}
	
	/// <summary>
	/// Sets the select data identifier.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void setSelectDataID(int id){
		selectID = id;
	}

	public CharaData getMasterCharaData()
	{
		return masterCharaData;
	}
	
	public void setMasterCharaData(CharaData cd)
	{
		masterCharaData = cd;
	}

	/// <summary>
	/// Delete this instance.
	/// </summary>
	public void delete(){
		if (saveWindow != null) {
			saveWindow.delete();
		}
		removeChildAll();
	}
	
}
