/*
 * Drives the main map screen: it builds the menu of today's actions from saved progress and then
 * runs a phase state machine that routes input to child layers for battle select, battle result,
 * legend view, tutorial, ads and the ending. The owner calls create, then init, then calls update
 * each frame until it returns true. The phase field is the shared state that decides which
 * sub-update runs. The dao and sdao stores on eventExecute supply every flag and counter read
 * here. After a battle result finishes, delete and init run again, so the whole screen is rebuilt
 * from stored data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class MainLayer : BaseLayer
{
	public enum Phase {
		MAIN,
		SHOW_AD,
		END_AD,
		TUTORIAL,
		LEGEND_VIEW,
		BATTLE_SELECT,
		BATTLE_RESULT,
		ENDING,
		EVENT_CHECK,
		END,
	};

	public EventExcute eventExecute;
	protected StatusSprite statusSprite;
	public List<SelectMessage> selectMessages = new List<SelectMessage>();
	protected HelpWindow helpWindow;
	/// <summary>
	/// Default help text, meaning "choose today's action", shown in the help window after init.
	/// </summary>
	const string HELP_MAIN = "今日の行動を選んでください。";
	BattleSelectLayer battleSelectLayer;
	BattleResultLayer battleResultLayer;
	WorldBackLayer worldBackLayer;
	GameSprite worldBack;
	LegendButton legendButton;
	LegendLayer legendLayer;
	AdsGetSprite adsGetSprite;
	AdButton adButton;
	/// <summary>
	/// Shown when free-rank tickets are fewer than 1 plus the game time speed setting;
	/// ERROR_SELECT_ONLINE below follows the same rule for online tickets.
	/// </summary>
	const string ERROR_SELECT_FREE = "フリーランク対戦を行うには\nフリー対戦チケット数が経過日数分必要です。\nOPTIONより日数経過スピードを変更してください。";
	const string ERROR_SELECT_ONLINE = "オンライン対戦を行うには\nオンライン対戦チケット数が経過日数分必要です。\nOPTIONより日数経過スピードを変更してください。";


	MainTutorial mainTutorial;

	EventCheckObject eventobject;

	/// <summary>
	/// Current state of the screen; update dispatches on it, and only END makes update return true.
	/// </summary>
	private Phase phase = Phase.MAIN;

	/// <summary>
	/// Factory that builds the component on a new GameObject and stores the executor; init must run
	/// afterwards, because every child layer and the menu are created there.
	/// </summary>
	public static MainLayer create (EventExcute eventexecute) {
		GameObject obj = new GameObject("MainLayer");
		MainLayer layer = obj.AddComponent<MainLayer>();
		layer.setObjectType(layer.GetType());
		layer.eventExecute = eventexecute;
		return layer;
	}
	
	/// <summary>
	/// Unity's own Start and Update only call the base layer hooks; the phase machine runs in the
	/// lowercase update, which the owner calls.
	/// </summary>
	void Start () {
		baseStart();
	}
	
	void Update () {
		baseUpdate();
	}

	/// <summary>
	/// Rebuilds the whole screen from saved state and picks the starting phase. Later checks can
	/// override earlier ones: battle result first, then tutorial, then the tournament shortcut,
	/// then a pending event, which forces END.
	/// </summary>
	public void init () {
		phase = Phase.MAIN;
		bool isSkipTutorial = eventExecute.dao.isSkipTutorial();
		// Tutorial ids to show, queued in menu order; masks is created but stays empty in this
		// method.
		List<int> tutorials = new List<int>();
		List<Rect> masks = new List<Rect>();
		
		GameWindow mapNameWindow = GameWindow.create (new Vector2 (640, 864));
		mapNameWindow.setPosition (0, 960);
		mapNameWindow.setColor (0.5f, 0.5f, 0.5f, 0f);
		this.addChild (mapNameWindow);
		
		GameWindow mapNameFlameWindow = GameWindow.create (new Vector2 (312, 44));
		mapNameFlameWindow.setPosition (10, -20, -1);
		mapNameWindow.addChild (mapNameFlameWindow);
		
		GameLabel mapNameLabel = GameLabel.create ("font/PixelMplus12-Regular", 32, true,
            "MapName");
		mapNameLabel.setText (eventExecute.sdao.getMBUserId ());
		mapNameLabel.setAnchor (TextAnchor.UpperLeft);
		mapNameLabel.setColor (ComColor.TEXT_DEFULT);
		mapNameLabel.setShadowColor (ComColor.TEXT_DEFULT_SHADOW);
		mapNameLabel.setPosition (6, -4, -10);
		mapNameFlameWindow.addChild (mapNameLabel);
		

		GameSprite dateSprite = GameSprite.create("system/day_back");
		dateSprite.setPosition (630, -10, -1);
		mapNameWindow.addChild (dateSprite);

		GameLabel dateSpriteLabel = GameLabel.create ("font/PixelMplus12-Regular", 32, true,
		                                       "残り 94日");
		int LabelDate = eventExecute.dao.getDate();
		// Pads the day count to three characters, e.g. 7 gives "残り  7日" with two spaces, 42 gives
		// one space, and 100 gives none.
		dateSpriteLabel.setText("残り" + (LabelDate >= 100 ? "" :" ") + (LabelDate >= 10 ? "" :" ") + LabelDate + "日");
		dateSpriteLabel.setAnchor (TextAnchor.MiddleCenter);
		dateSpriteLabel.setColor (ComColor.TEXT_DEFULT);
		dateSpriteLabel.setShadowColor (ComColor.TEXT_DEFULT_SHADOW);
		dateSpriteLabel.setPosition (-147, -33, -10);
		dateSprite.addChild (dateSpriteLabel);
		CharaData userCharaData = eventExecute.createCharaData ();
		userCharaData.updateAddData (eventExecute.userData);
		statusSprite = StatusSprite.create(eventExecute, userCharaData);
		statusSprite.setPosition(10, 310, -500);
		this.addChild(statusSprite);

		legendButton = LegendButton.create ();
		legendButton.setPosition (560, 390, -400);
		this.addChild (legendButton);

		// The ad button appears only when the date is not 100 and the stored ad date counter is at
		// least 4; a successful ad in updateShowAds resets that counter to 0.
		if (eventExecute.dao.getDate () != 100 && eventExecute.dao.getExpAdsDate () >= 4) {
			adButton = AdButton.create (eventExecute);
			adButton.setPosition (430, 848, -600);
			this.addChild (adButton);
		}

		adsGetSprite = AdsGetSprite.create ();
		adsGetSprite.setPosition (0, 640, -4000);
		adsGetSprite.setText (string.Empty);
		addChild (adsGetSprite);
		adsGetSprite.setActive (false);

		helpWindow = HelpWindow.create ();
		helpWindow.setPosition (0, 160, -400);
		helpWindow.setText (HELP_MAIN);
		addChild(helpWindow);

		CharaData userChara = eventExecute.createCharaData ();


		GameWindow selectFlame = GameWindow.create (new Vector2 (0, 0));
		selectFlame.setColor (0, 0, 0, 0f);
		selectFlame.setPosition (10, -100, -1);
		mapNameWindow.addChild (selectFlame);

		selectMessages.Clear();
		// The loop runs exactly once, so selectMessages always holds one menu after init;
		// updateTutorial relies on index 0.
		for(int i = 0; i < 1; i++){
			SelectMessage selectMessage = SelectMessage.create ();
			selectMessage.name = "mainselectMessage";
			selectMessage.setPosition (0, -12, -600);
			selectMessage.setHorizon (false);
			selectMessage.setAnchor (new Vector2 (0, 0));
			selectFlame.addChild(selectMessage);
			selectMessages.Add(selectMessage);
			
			List<string> strings = new List<string>();
			// Only the first matching branch fills the menu, so legend battle, ending, tournament,
			// tutorial and promotion each replace the normal options, in that priority.
			if(eventExecute.dao.getBattleModeCntById(3) >= 1 
				&& eventExecute.dao.getEventStatusById(0) == 1){
				strings.Add("レジェンド対戦");
			}else if(eventExecute.dao.getEventStatusById(13) >= 1){
				strings.Add("エンディングへ");
			}else if(eventExecute.dao.getEventStatusById(9) >= 1 && eventExecute.dao.getEventStatusById(10) != 1){
				strings.Add("大会");
			}else if(!isSkipTutorial && string.Empty.Equals (eventExecute.dao.getMasterMBCharaId()) && eventExecute.dao.getEventStatusById(4) < 1 && eventExecute.sdao.getTutorialStatusById(10) == 0){
				strings.Add("チュートリアル");
			}else if(userChara.Rank < 5 && userChara.RankPoint >= 100){
				string[] rals = { "E", "D", "C", "B", "A", "S" };
				strings.Add(rals[userChara.Rank + 1] + "ランク昇格戦");
				if(eventExecute.dao.getBarDekinCnt() < 1){
					strings.Add("酒場");
				}
			}else{
				// Each counter-based entry shows its remaining ticket count in parentheses, so
				// updateMain matches these titles with StartsWith rather than Equals.
				int timeSpeed = 1 + eventExecute.sdao.getGameTimeSpeed();
				strings.Add("同ランク対戦");
				if(eventExecute.dao.getBattleModeCntById(1) >= 1){
					strings.Add("フリーランク対戦(" + eventExecute.dao.getBattleModeCntById(1) + ")");
				}
				if(eventExecute.dao.getBattleModeCntById(2) >= 1){
					strings.Add("オンライン対戦(" + eventExecute.dao.getBattleModeCntById(2) + ")");
				}
				if(eventExecute.dao.getBarDekinCnt() < 1){
					strings.Add("酒場");
				}
			}
			
			// The leading -1 is a placeholder, so a Count above 1 later means at least one real
			// tutorial was queued.
			tutorials.Add(-1);
			// Matches each menu label to the tutorial id that has not been seen yet; some ids
			// check the local store, others the shared store, and some are suppressed when
			// tutorials are skipped.
			foreach(string str in strings){
				if(str.Contains("チュートリアル") && eventExecute.dao.getLocalTutorialStatusById(8) == 0
				   && eventExecute.sdao.getTutorialStatusById(8) == 0){
					tutorials.Add(8);
				}
				if(!isSkipTutorial && str.Contains("同ランク対戦") && eventExecute.sdao.getTutorialStatusById(0) == 0){
					tutorials.Add(0);
				}
				if(!isSkipTutorial && str.Contains("酒場") && eventExecute.sdao.getTutorialStatusById(1) == 0){
					tutorials.Add(1);
				}
				if(str.Contains("フリーランク対戦") && eventExecute.sdao.getTutorialStatusById(2) == 0){
					tutorials.Add(2);
				}
				if(str.Contains("オンライン対戦") && eventExecute.sdao.getTutorialStatusById(3) == 0){
					tutorials.Add(3);
				}
				if(str.Contains("昇格戦") && eventExecute.sdao.getTutorialStatusById(4) == 0){
					tutorials.Add(4);
				}
				if(str.Contains("レジェンド対戦") && eventExecute.sdao.getTutorialStatusById(5) == 0){
					tutorials.Add(5);
				}
				if(str.Contains("イベント対戦") && eventExecute.sdao.getTutorialStatusById(6) == 0){
					tutorials.Add(6);
				}
                if (str.Contains("大会") && eventExecute.dao.getLocalTutorialStatusById(7) == 0)
				{
					tutorials.Add(7);
				}
			}
			selectMessage.init(strings.ToArray());
			
			
			// Colours a ticket-based option red when the ticket count is below 1 plus the time
			// speed, e.g. speed 2 needs 3 tickets; the option stays selectable and updateMain
			// shows the error instead.
			for (int i2 = 0; i2 < strings.Count; i2++) {
				string str = strings[i2];
				if (str.Contains("フリーランク対戦")) {
					int timeSpeed = 1 + eventExecute.sdao.getGameTimeSpeed();
					if (eventExecute.dao.getBattleModeCntById(1) < timeSpeed) {
						selectMessage.getMessageList()[i2].getLabel().setColor(ColorUtil.colorRGB255(200, 30, 30, 1f));
					}
				}
				
				if (str.Contains("オンライン対戦")) {
					int timeSpeed = 1 + eventExecute.sdao.getGameTimeSpeed();
					if (eventExecute.dao.getBattleModeCntById(2) < timeSpeed) {
						selectMessage.getMessageList()[i2].getLabel().setColor(ColorUtil.colorRGB255(200, 30, 30, 1f));
					}
				}
			}
		}
		battleSelectLayer = BattleSelectLayer.create (eventExecute);
		battleSelectLayer.setPositionZ (-1000);
		this.addChild (battleSelectLayer);
		
		// A pending battle result takes over the screen; the world background and tutorial are not
		// built in this case.
		if (eventExecute.dao.isBattleResultActive ()) {
			battleResultLayer = BattleResultLayer.create (eventExecute);
			battleResultLayer.setPositionZ(-1000);
			this.addChild(battleResultLayer);
			//ここが対戦勝敗の處理
			phase = Phase.BATTLE_RESULT;
			battleResultLayer.delete ();
			battleResultLayer.init ();
			// Returns straight to the tournament while the player has under 2 wins and under 2
			// losses, e.g. 1 win and 0 losses continues; the result is saved and closed at once.
			if(eventExecute.dao.isTournamentBattlePlayerEnd () 
			   && eventExecute.dao.getTournamentPlayerBattleWinCnt () < 2 
			   && eventExecute.dao.getTournamentPlayerBattleCnt () - eventExecute.dao.getTournamentPlayerBattleWinCnt () < 2){
				eventExecute.tabLayer.setTabChange(true);
				Debug.Log ("To Tournament.");
				battleResultLayer.setSaveData ();
				eventExecute.save ();
				battleResultLayer.delete ();
				phase = Phase.BATTLE_SELECT;
			}
		}

		// Tutorial only starts when no battle result is shown and at least one id was queued after
		// the placeholder.
		if (phase != Phase.BATTLE_RESULT && tutorials.Count > 1) {
			mainTutorial = MainTutorial.create (this, tutorials);
			phase = Phase.TUTORIAL;
		}
		
		if (phase != Phase.BATTLE_RESULT) {
			worldBackLayer = WorldBackLayer.create (eventExecute);
			worldBackLayer.setPositionZ (10);
			this.addChild (worldBackLayer);
			worldBackLayer.delete ();
			worldBackLayer.init ();
		}
		
		// When the tournament is still running for the player, init jumps directly into tournament
		// battle select and clears the world background.
		if (phase != Phase.BATTLE_RESULT && eventExecute.dao.isTournamentBattlePlayerEnd ()) {
			phase = Phase.BATTLE_SELECT;
			battleSelectLayer.delete ();
			battleSelectLayer.init (ComConst.BATTLE_SELECT_MODE_TOURNAMENT);
			worldBackLayer.delete ();
			
			eventExecute.systemLayer.frontColor (0, 0, 0, 0f, 0, 0);
			eventExecute.systemLayer.updateAllForced ();
		}
		
		// A triggered story event ends this screen before the player can act, since update returns
		// true in END.
		if (eventCheck ()) {
			phase = Phase.END;
		}
		
		// The flag passed is true only when a battle result is displayed.
		eventExecute.setPlayMapBGM (phase == Phase.BATTLE_RESULT);

		// An empty map BGM name stops music instead of playing a track.
		if (string.Empty.Equals (eventExecute.dao.getMapBGM ())) {
			SoundUtil.stopBGM(0f);
		} else {
			SoundUtil.playBGM (eventExecute.dao.getMapBGM (), true, 0f);
		}

		updateAllForced ();
	}
	
	/// <summary>
	/// Returns true only in END so the owner can leave the screen; EVENT_CHECK and every other
	/// phase return false.
	/// </summary>
	public bool update () {
		if (phase == Phase.MAIN) {
			updateMain ();
			return false;
		} else if (phase == Phase.SHOW_AD) {
			updateShowAds ();
			return false;
		} else if (phase == Phase.END_AD) {
			updateEndAds ();
			return false;
		} else if (phase == Phase.TUTORIAL) {
			updateTutorial ();
			return false;
		} else if(phase == Phase.LEGEND_VIEW){
			updateLegendView();
			return false;
		} else if(phase == Phase.BATTLE_SELECT){
			updateBattleSelect();
			return false;
		} else if (phase == Phase.BATTLE_RESULT) {
			updateBattleResult ();
			return false;
		} else if (phase == Phase.ENDING) {
			updateStartEnding ();
			return false;
		} else if (phase == Phase.EVENT_CHECK) {

		} else if (phase == Phase.END) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Handles one input per frame in priority order: ad button, legend button, then the menu
	/// options; each earlier match returns before the later ones are checked.
	/// </summary>
	private void updateMain () {
		worldBackLayer.update ();
		if (adButton != null && adButton.isAction ()) {
			// The phase moves to SHOW_AD only once the ad reports it is ready; otherwise the
			// button is polled again next frame.
			if(adButton.updateInitAds()){
				phase = Phase.SHOW_AD;
			}
			return;
		}

		if (legendButton != null && legendButton.isButtonAction ()) {
			SoundUtil.playSE ("enter");
			// The legend layer is created once and reused, being reset with delete and init on
			// each opening.
			if (legendLayer == null) {
				legendLayer = LegendLayer.create (eventExecute);
				legendLayer.setPositionZ (-1000);
				addChild (legendLayer);
			}
			phase = Phase.LEGEND_VIEW;
			legendLayer.delete ();
			legendLayer.init ();
			worldBackLayer.delete ();
			updateAllForced();
			return;
		}

		foreach(SelectMessage selectMessage in selectMessages){
			int selectResult = selectMessage.updateSelectBtn ();
			// updateSelectBtn returns -1 while nothing is chosen; the chosen title then picks the
			// battle select mode.
			if (selectResult != -1) {
				string title = selectMessage.getSelectText ();
				if ("同ランク対戦".Equals (title)) {
					phase = Phase.BATTLE_SELECT;
					battleSelectLayer.delete ();
					battleSelectLayer.init (ComConst.BATTLE_SELECT_MODE_DEFAULT);
				}
				
				if(title.StartsWith("フリーランク対戦")){
					int timeSpeed = 1 + eventExecute.sdao.getGameTimeSpeed();
					// With too few tickets the error text is shown through adsGetSprite and END_AD
					// is reused, so updateEndAds waits for the player to dismiss it and returns to
					// MAIN.
					if(eventExecute.dao.getBattleModeCntById(1) >= timeSpeed){
						phase = Phase.BATTLE_SELECT;
						battleSelectLayer.delete ();
						battleSelectLayer.init (ComConst.BATTLE_SELECT_MODE_FREE);
					}else{
						SoundUtil.playSE("error");
						adsGetSprite.setText(ERROR_SELECT_FREE);
						adsGetSprite.setActive(true);
						phase = Phase.END_AD;
						updateAllForced();
						return;
					}
				}
				if(title.StartsWith("オンライン対戦")){
					int timeSpeed = 1 + eventExecute.sdao.getGameTimeSpeed();
					if(eventExecute.dao.getBattleModeCntById(2) >= timeSpeed){
						phase = Phase.BATTLE_SELECT;
						battleSelectLayer.delete ();
						battleSelectLayer.init (ComConst.BATTLE_SELECT_MODE_ONLINE);
					}else{
						SoundUtil.playSE("error");
						adsGetSprite.setText(ERROR_SELECT_ONLINE);
						adsGetSprite.setActive(true);
						phase = Phase.END_AD;
						updateAllForced();
						return;
					}
				}
				if ("イベント対戦".Equals (title)) {
					phase = Phase.BATTLE_SELECT;
					battleSelectLayer.delete ();
					battleSelectLayer.init (ComConst.BATTLE_SELECT_MODE_EVENT);
				}
				if ("大会".Equals (title)) {
					phase = Phase.BATTLE_SELECT;
					battleSelectLayer.delete ();
					battleSelectLayer.init (ComConst.BATTLE_SELECT_MODE_TOURNAMENT);
				}
				if (title.StartsWith ("レジェンド対戦")) {
					phase = Phase.BATTLE_SELECT;
					battleSelectLayer.delete ();
					battleSelectLayer.init (ComConst.BATTLE_SELECT_MODE_LEGEND);
				}
				if ("ラストバトル".Equals (title)) {
					phase = Phase.BATTLE_SELECT;
					battleSelectLayer.delete ();
					battleSelectLayer.init (ComConst.BATTLE_SELECT_MODE_LAST);
				}
				if ("チュートリアル".Equals (title)) {
					phase = Phase.BATTLE_SELECT;
					battleSelectLayer.delete ();
					battleSelectLayer.init (ComConst.BATTLE_SELECT_MODE_TUTORIAL);
				}
				if(title.EndsWith ("ランク昇格戦")){
					phase = Phase.BATTLE_SELECT;
					battleSelectLayer.delete();
					battleSelectLayer.init(ComConst.BATTLE_SELECT_MODE_UPGRADE);
				}
				// The ending removes the menu and starts the background transition;
				// updateStartEnding finishes it and queues the ending event.
				if(title.StartsWith ("エンディング")){
					phase = Phase.ENDING;
					worldBackLayer.initChangeBack ();
					foreach(SelectMessage senartar in selectMessages){
						removeChild(senartar);
					}
					selectMessages.Clear();
					updateAllForced ();
					return;
				}
				// The bar option leaves the screen by queuing the bar event and switching to END.
				if ("酒場".Equals (title)) {
					phase = Phase.END;
					eventExecute.dao.setEvent ("event_bar_001");
					
				}
				// Any handled choice clears the world background; updateBattleSelect and
				// updateLegendView call its init again on return to MAIN.
				worldBackLayer.delete ();
				break;
			}
		}
	
	}
	
	/// <summary>
	/// When the tutorial finishes, a skipped tutorial replaces the menu with the same-rank battle
	/// and bar options before returning to MAIN.
	/// </summary>
	private void updateTutorial () {
		worldBackLayer.update ();
		if (mainTutorial.update ()) {
			if (mainTutorial.isTutorialSkip) {
				selectMessages[0].delete();
				selectMessages[0].init(new string[2] {"同ランク対戦", "酒場"});
				
				updateAllForced ();
			}
			
			phase = Phase.MAIN;
		}
	}
	/// <summary>
	/// When the battle select layer closes, a queued event ends this screen; an empty event name
	/// returns to the menu and restores the background.
	/// </summary>
	private void updateBattleSelect(){
		if (battleSelectLayer.update ()) {
			if (!string.Empty.Equals (eventExecute.dao.getEvent ())) {
				phase = Phase.END;
			} else {
				phase = Phase.MAIN;
				battleSelectLayer.delete ();
				worldBackLayer.init ();
			}
		}
	}
	private void updateLegendView(){
		if (legendLayer.update ()) {
			phase = Phase.MAIN;
			legendLayer.delete ();
			worldBackLayer.init ();
		}
	}
	/// <summary>
	/// After the result layer closes, the screen is torn down and either a triggered event ends it
	/// or init rebuilds it. init may set TUTORIAL, which is kept, and a running tournament
	/// overrides both with BATTLE_SELECT.
	/// </summary>
	private void updateBattleResult () {
		//吹き出しが閉じ終わったのでウィンドウを削除し、初期化処理を行う。
		if (battleResultLayer.update ()) {
			battleResultLayer.delete ();
			delete ();
			if (eventCheck ()) {
				phase = Phase.END;
			} else {
				init ();
				if (phase != Phase.TUTORIAL) {
					phase = Phase.MAIN;
				}
				if(eventExecute.dao.isTournamentBattlePlayerEnd ()){
					phase = Phase.BATTLE_SELECT;
				}
				eventExecute.setPlayMapBGM(false);
				if (string.Empty.Equals (eventExecute.dao.getMapBGM ())) {
					SoundUtil.stopBGM(0f);
				} else {
					SoundUtil.playBGM (eventExecute.dao.getMapBGM (), true, 0f);
				}
			}
		}
	}

	private void updateStartEnding () {
		if (worldBackLayer.updateChangeBack ()) {
			phase = Phase.END;
			eventExecute.dao.setEvent ("event_ending");
		}
	}
	
	/// <summary>
	/// Runs at most once per elapsed day: it proceeds when 100 minus the date exceeds the stored
	/// check value, or the date is at or beyond the range ends. E.g. date 60 with stored 39 gives
	/// 40 &gt; 39, so it runs and stores 40; a second call on the same day skips.
	/// </summary>
	private bool eventCheck () {
		int eventcheckDate = eventExecute.dao.getEventCheckDate ();
		int date = eventExecute.dao.getDate ();
		
		if (!(100 - date <= eventcheckDate) ||
		    date >= 100 || date <= 0) {
			
			eventExecute.dao.setEventCheckDate (100 - date);
			//大会
			if (date < 1) {
				if (eventExecute.dao.getEventStatusById(9) != 1) {
					CharaData charaData = eventExecute.createCharaData ();
					// Rank 3 or higher enters the tournament event; lower ranks get the
					// not-qualified event.
					if (charaData.Rank >= 3) {
						eventExecute.dao.setEvent ("event_tournament");
					} else {
						eventExecute.dao.setEvent ("event_tournament_not");
					}
					return true;
				}
				
				if (eventExecute.dao.getEventStatusById(10) == 1 
				    && eventExecute.dao.getEventStatusById(14) != 1) {
					// Status 12 of 5 or more selects the tournament win ending event.
					if (eventExecute.dao.getEventStatusById(12) >= 5) {
						eventExecute.dao.setEvent ("event_tournament_end_win");
					} else {
						eventExecute.dao.setEvent ("event_tournament_end");
					}
					return true;
				}
				if (eventExecute.dao.getEventStatusById(14) == 1 
				    && eventExecute.dao.getBattleModeCntById(3) >= 1
				    && eventExecute.dao.getEventStatusById(0) != 1) {
					eventExecute.dao.setEvent ("event_legend");
					return true;
				}
				if (eventExecute.dao.getEventStatusById(17) == 1 
				    && eventExecute.dao.getEventStatusById(18) != 1) {
					if(eventExecute.dao.getEventStatusById(2) == 1){
						eventExecute.dao.setEvent ("event_legend_win");
					}else{
						eventExecute.dao.setEvent ("event_legend_lose");
					}
					return true;
				}
			}
		} 
		return false;
	}
	
	/// <summary>
	/// Tab switching is blocked during the tutorial and the ending transition.
	/// </summary>
	public bool isTabChangeEnable () {
		if (phase == Phase.TUTORIAL || phase == Phase.ENDING) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// A result code of 0 leaves the phase at SHOW_AD, so the ad keeps being polled; 1 means
	/// success and any other code shows an error.
	/// </summary>
	private void updateShowAds () {
		if (adButton.updateAds ()) {
			if (adButton.getAdResultCode () == 0) {
				
			} else {
				// The EXP reward depends on the current date through AdsUtil and is added to both
				// EXP and TOATL_EXP before saving.
				int expGet = AdsUtil.getExpByDate (eventExecute.dao.getDate ());
				
				bool isOk = adButton.getAdResultCode () == 1;
				if (isOk) {
					/* 指定数の情報を保存 */
					eventExecute.dao.setExpAdsDate (0);
					CharaData charaData = eventExecute.createCharaData();
					charaData.EXP += expGet;
					charaData.TOATL_EXP += expGet;
					eventExecute.setCharaData(charaData);
					eventExecute.save();
					/* 表示メッセージ */
					adsGetSprite.setText ("EXPが " + expGet + " 追加されました！");
					adsGetSprite.setActive (true);
					removeChild (adButton);
				} else {
					/* エラーの場合、エラーメッセージ表示 */
					adsGetSprite.setText ("動画再生エラーが発生しました。");
					adsGetSprite.setActive (true);
				}
				phase = Phase.END_AD;
				updateAllForced ();
			}
		}
	}

	/// <summary>
	/// Closes the message when it is tapped and returns to the menu; this serves both ad results
	/// and ticket errors.
	/// </summary>
	private void updateEndAds () {
		if(adsGetSprite.isAction ()){
			SoundUtil.playSE("enter");
			adsGetSprite.setActive(false);
			phase = Phase.MAIN;
		}
	}

	/// <summary>
	/// Resets every child layer that exists and clears all children; the references stay set, so
	/// init must run before the screen is used again.
	/// </summary>
	public void delete () {
		
		if (battleSelectLayer != null) {
			battleSelectLayer.delete ();
		}
		if (battleResultLayer != null) {
			battleResultLayer.delete ();
		}
		if (worldBackLayer != null) {
			worldBackLayer.delete ();
		}
		if (eventobject != null) {
			eventobject.delete ();
		}
		if (legendLayer != null) {
			legendLayer.delete ();
		}
		mainTutorial = null;
		removeChildAll ();
	}
}
