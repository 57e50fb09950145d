/*
 * Runs the new-game flow: choose a starting character page by page, name it, optionally pick a
 * master, then start. update dispatches on Phase and returns true on START or on BACK, and BACK is
 * reset to MAIN as it is reported. Windows are created in init and then reinitialized or deleted
 * as phases change. The button bars are rebuilt per phase, so index 1 means decide in MAIN and
 * start in CHARA_MAKE. The caller reads the result through getCharaName, getSelectCharaID and
 * getEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// ゲームスタートキャラ選択画面の処理をするクラスです
/// </summary>
public class NewGameLayer : BaseLayer
{
	private const string HELP_MAIN = "左右にフリックしてキャラクターを選んでください。 戻る:操作を取り消します。 決定:キャラクターを決定します。 ページ切替:選択するキャラを切り替えます。";
	private const string HELP_CHARA_MAKE = "名前を入力してください。 戻る:前画面に戻ります。※一度ゲームクリアをしている場合は師を設定してパラメータを強化できます。";
	private const string HELP_CHARA_MAKE_START = "ゲームを開始する場合は開始ボタンを押してください。　戻る:前画面に戻ります。 開始:ゲームを開始します。 ※一度ゲームクリアをしている場合は師を設定してパラメータを強化できます。";

	private enum Phase{
		MAIN,
		CHARA_MAKE,
		MASTER,
		START,
		BACK
	}

	private Phase phase;

	/// <summary>
	/// 選択画面の制御クラスです
	/// </summary>
	public EventExcute eventExecute;
	
	/// <summary>
	/// キャラ選択UIです。 rev214H
	/// </summary>
	public CharaSelectWindow charaSelectWindow;
	
	public CharaMakeWindow charaMakeWindow;

	public MasterSelectLayer masterSelectLayer;

	/// <summary>
	/// ボタン操作メッセージUIです
	/// </summary>
	public SelectMessage selectMessage;

	public SelectMessage selectType;

	/// <summary>
	/// 説明ウィンドウです
	/// </summary>
	public HelpWindow helpWindow;
	
	/// <summary>
	/// 選択したパターン番号 rev211J
	/// </summary>
	private int selectCharaID = -1;
	/// <summary>
	/// Distinct character types offered as pages, in first-seen order. nowSelectType indexes into
	/// it, so init needs at least one qualifying entry.
	/// </summary>
	public List<int> itemTypeList = new List<int>();
	private int nowSelectType = 0;

	/// <summary>
	/// CharaName rev211E
	/// </summary>
	private string charaName = string.Empty;

	/// <summary>
	/// Event名rev211E
	/// </summary>
	private string eventName = string.Empty;

	private CharaData masterCharaData;

	/// <summary>
	/// コンストラクタです
	/// </summary>
	public NewGameLayer(){}
	
	/// <summary>
	/// Generate NewGameLayer.
	/// </summary>
	/// <returns>The create.</returns>
	public static NewGameLayer create(EventExcute eventexecute){
		GameObject obj = new GameObject("NewGameLayer");
		NewGameLayer mainMenu = obj.AddComponent<NewGameLayer>();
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

		itemTypeList.Clear();
		eventExecute.userData.loadData("SelectCharaData");
		foreach(SelectCharaData item in eventExecute.userData.SelectCharaDataList)
		{
			// An entry counts only if its UseFlag is 1 and it is either marked Default or the sdao
			// lookup for its ID returns 1.
			if (item.UseFlag != 1)
			{
				continue;
			}
			if (eventExecute.sdao.getSelectCharaListById(item.ID) != 1 && item.Default != 1)
			{
				continue;
			}

			if (!itemTypeList.Contains(item.Type))
			{
				itemTypeList.Add(item.Type);
			}
		}
		// The loaded list is removed again once the type list is built.
		eventExecute.userData.removeData("SelectCharaData");

		charaSelectWindow = CharaSelectWindow.create(eventExecute.userData, eventExecute);
		charaSelectWindow.setPosition (0, 960, -10);

		charaSelectWindow.init (itemTypeList[nowSelectType]);
		addChild (charaSelectWindow);
		
		selectMessage = SelectMessage.create ();
		selectMessage.setPosition (10, 920, -300);
		selectMessage.setHorizon (true);
		selectMessage.setAnchor (new Vector2 (0, 0));
		addChild (selectMessage);
		selectMessage.init ( new string[]{"戻る", "決定"});

		selectType = SelectMessage.create ();
		selectType.setPosition (600, 920, -300);
		selectType.setHorizon (true);
		selectType.setAnchor (new Vector2 (1, 0));
		addChild (selectType);
		selectType.init ( new string[]{"ページ切替"});


		// This window is only filled in when a character is decided in updateMain.
		charaMakeWindow = CharaMakeWindow.create(eventExecute.userData, eventExecute);
		charaMakeWindow.setPosition(0, 960, -210);
		addChild(charaMakeWindow);

		helpWindow = HelpWindow.create ();
		helpWindow.setPosition (0, 64, -400);
		helpWindow.setText (HELP_MAIN);
		addChild (helpWindow);
		
		selectCharaID = -1;
		
		updateAllForced ();
	}
	
	/// <summary>
	/// This is the update loop operation.
	/// </summary>
	public bool update()
	{
		switch (phase) {
		case Phase.MAIN:
			updateMain();
			break;
		case Phase.CHARA_MAKE:
			updateCharaMake();
			break;
		case Phase.MASTER:
			updateMaster();
			break;
		}
		
		// START is not cleared, so later calls keep returning true.
		if (phase == Phase.START) {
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
		// The page index wraps: with three types it goes 0, 1, 2, 0. The selector is rebuilt each
		// time, and the early return skips all other input that frame.
		if (selectType.updateSelectBtn() != -1) {
			nowSelectType++;
			nowSelectType = nowSelectType < itemTypeList.Count ? nowSelectType : 0;
			charaSelectWindow.delete();
			charaSelectWindow.init(itemTypeList[nowSelectType]);
			updateAllForced ();
			return;
		}

		int index = charaSelectWindow.update ();
		// Back and decide are read only on frames where the selector returns an index.
		if (index == -1) {
			return;
		}
		
		int btn =  selectMessage.updateSelectBtn ();
		if (btn != -1) {
			// 0:Back
			if(btn == 0){
				phase = Phase.BACK;
				setSelectCharaID(-1);
				setEvent(string.Empty);
			}

			// 1:Decide
			if(btn == 1){
				if(!charaSelectWindow.isSelectNowChara())
				{
					SoundUtil.playSE ("error");
				}
				else
				{
					phase = Phase.CHARA_MAKE;
					// The ID must be stored first, because getCharaEvent and getCharaData both
					// look the item up through getSelectCharaID.
					setSelectCharaID(index);
					setEvent(getCharaEvent());

					selectMessage.delete();
					selectMessage.init(new string[] {"戻る"});

					// The page button is removed while a character is being made and recreated on
					// back.
					selectType.delete();

					charaMakeWindow.init(getCharaData(), masterCharaData);

					helpWindow.setText (HELP_CHARA_MAKE);
						
					updateAllForced ();
				}
			}
		}
	}
	
	/// <summary>
	/// Updates the chara make.
	/// </summary>
	private void updateCharaMake()
	{
		if(charaMakeWindow.update())
		{
			// The second button exists only while the name is not blank, so START can be reached
			// only with a name entered.
			if (charaMakeWindow.isInputNameNotBlank())
			{
				selectMessage.delete();
				selectMessage.init (new string[] {"戻る", "開始"});

				helpWindow.setText(HELP_CHARA_MAKE_START);
				updateAllForced();
			}
			else
			{
				selectMessage.delete();
				selectMessage.init (new string[] {"戻る"});

				helpWindow.setText(HELP_CHARA_MAKE);
				updateAllForced();
			}
		}

		if (charaMakeWindow.updateMaster())
		{
			SoundUtil.playSE ("enter");
			phase = Phase.MASTER;
			charaMakeWindow.setNameFieldActive(false);
			// The master layer is created once and reused. Each time it opens it starts from the
			// master currently held by charaMakeWindow.
			if (masterSelectLayer == null)
			{
				masterSelectLayer = MasterSelectLayer.create(eventExecute);
				masterSelectLayer.setPosition(0, 0, -500);
				addChild(masterSelectLayer);
			}
			masterSelectLayer.init();
			masterSelectLayer.setMasterCharaData(charaMakeWindow.getMasterCharaData());
			updateAllForced();
			return;
		}

		int btn =  selectMessage.updateSelectBtn ();
		if (btn != -1) {
			// 0:Back
			if(btn == 0){
				phase = Phase.MAIN;
				// Backing out resets the chosen item's data and tears down the make window, which
				// the next decide initializes again.
				charaSelectWindow.getNowSelectItem().resetData();
				selectMessage.delete();
				selectMessage.init(new string[] {"戻る", "決定"});

				selectType.delete();
				selectType.init (new string[] {"ページ切替"});


				charaMakeWindow.delete();
				helpWindow.setText (HELP_MAIN);
				
				updateAllForced ();
			}
			
			// 1:Decide
			if(btn == 1)
			{
				phase = Phase.START;
				// Saves the bonus points, the gold and the master's MBObjectId, using an empty
				// string when there is no master.
				eventExecute.sdao.setBonusPoint(charaMakeWindow.bonusParamData.NowPoint);
				eventExecute.dao.setGold(charaMakeWindow.bonusParamData.ADD_GOLD);
				Debug.Log ("Master:" + (masterCharaData == null ? "null" : masterCharaData.MBObjectId));
				eventExecute.dao.setMasterMBCharaId (masterCharaData == null ? string.Empty : masterCharaData.MBObjectId);
				var name = charaMakeWindow.getNameText();
				// Characters flagged by StringUtil and all commas are removed before the name is
				// kept for getCharaName.
				name = StringUtil.deleteNGStrByIndex(name, StringUtil.checkDrawLabel(name));
				setCharaName(name.Replace(",", string.Empty));
			}
		}
	}

	private void updateMaster()
	{
		// The layer returns true both on decide and on back. After back, getMasterCharaData still
		// holds the master it was opened with, so the choice is unchanged. Stats are then rerolled
		// and every panel is redrawn for that master.
		if (masterSelectLayer.update())
		{
			phase = Phase.CHARA_MAKE;
			masterCharaData = masterSelectLayer.getMasterCharaData();
			charaMakeWindow.setMasterCharaData(masterCharaData);
			masterSelectLayer.delete();
			charaMakeWindow.setNameFieldActive(true);
			helpWindow.setText (HELP_CHARA_MAKE);
			charaMakeWindow.content.changeCharaData();
			charaMakeWindow.content.drawCharaInfo();
			charaMakeWindow.skillcontent.drawSkillInfo();
			charaMakeWindow.masterWindowDrawInit();
		}
	}

	/// <summary>
	/// Sets the name of the chara.
	/// </summary>
	/// <param name="name">Name.</param>
	public void setCharaName(string name){
		charaName = name;
	}

	/// <summary>
	/// Gets the name of the chara.
	/// </summary>
	/// <returns>The chara name.</returns>
	public string getCharaName(){
		return charaName;
	}
	
	/// <summary>
	/// Gets the select chara ID.
	/// </summary>
	/// <returns>The select chara ID.</returns>
	public int getSelectCharaID(){
		return selectCharaID;
	}
	
	/// <summary>
	/// Sets the select chara ID.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void setSelectCharaID(int id){
		selectCharaID = id;
	}
	
	/// <summary>
	/// Gets the event.
	/// </summary>
	/// <returns>The event.</returns>
	public string getEvent(){
		return eventName;
	}

	/// <summary>
	/// Sets the event.
	/// </summary>
	/// <param name="name">Name.</param>
	public void setEvent(string name){
		eventName = name;
	}

	/// <summary>
	/// Gets the char data.
	/// </summary>
	/// <returns>The chara data.</returns>
	public CharaData getCharaData(){
		return charaSelectWindow.getItem(getSelectCharaID()).charaData;
	}
	
	/// <summary>
	/// Gets the charactor event.
	/// </summary>
	/// <returns>The charactor event.</returns>
	public string getCharaEvent(){
		return charaSelectWindow.getItem(getSelectCharaID()).eventName;
	}
	
	/// <summary>
	/// Delete this instance.
	/// </summary>
	public void delete(){
		masterCharaData = null;
	
		charaSelectWindow.delete();
		charaMakeWindow.delete();
		selectMessage.delete();
		selectType.delete();
		
		removeChildAll();
	}
	
}
