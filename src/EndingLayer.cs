/*
 * Plays the ending sequence as a state machine. init builds the layer, and update is then called
 * each frame, running one step per drawPhase value from 0 to 9. The steps are the logo fade, the
 * record window's title fade, its auto-scroll, and a fade to black that deletes it. The credits
 * follow the same steps, then bonus unlock messages, then a return to the title scene. The shared
 * time counter is reset to 0 whenever drawPhase advances, and several steps use time == 0 to
 * detect their first frame. create does not call init, so the caller must call init before update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EndingLayer : BaseLayer {

	//レイヤーに拡張性は特に持たせず、毎回チャプターごとに作成・削除するタイプで作る

	public EventExcute eventExecute;
	public GameWindow back;
	private GameButton btn;
	private EndingCharaWindow charaWindow;
	private CreditWindow creditWindow;
	private GameWindow waitWindow;
	private GameSprite waitSprite;
	private GameLabel waitLabel;
	private int nowIndex;
	private bool isWait;
	/// <summary>
	/// Only MAIN runs the sequence; update returns true only in END.
	/// </summary>
	public enum Phase
	{
		MAIN     = 0,
		END      = 1,
	}

	public Dictionary<string, GameSprite> spriteMap = new Dictionary<string, GameSprite>();
	/// <summary>
	/// Bonus ids shown in order by updateBonus, filled once in initBonus.
	/// </summary>
	private List<int> bonusList = new List<int>(); //-1は特別なアレ

	//ひたすらwait-を回して会話時間を進める
	public float time;
	public int drawPhase;
	private EndingLayer.Phase phase;

	public EndingLayer() {
	}

	public static EndingLayer create(EventExcute eventexecute){
		GameObject obj = new GameObject("EndingLayer");
		EndingLayer work = obj.AddComponent<EndingLayer>();
		work.setObjectType( work.GetType() );
		work.eventExecute = eventexecute;

		return work;
	}

	// Use this for initialization
	void Start () {
		this.baseStart();
	}

	// Update is called once per frame
	void Update () {
		this.baseUpdate();
	}

	public void init () {
		this.phase = Phase.MAIN;
		drawPhase = 0;

		time = 0;

		GameObject mainCamera = GameObject.Find("Main Camera");
		this.back = GameWindow.create(new Vector2(640, 960));
		this.back.setPosition(0, 960);
		this.back.setColor(0, 0, 0, 1);
		this.addChild (this.back);

		// A full-screen invisible button; its tap advances the record, credit, bonus and end
		// steps.
		btn = GameButton.create(mainCamera.GetComponent<Camera>(), new Vector2(640, 960));
		btn.setPosition(0, 960, 0);
		btn.setActionType(GameButton.ACTION_TYPE.UP);
		btn.setVisible(false);
		this.addChild(btn);

		initSprite();

		updateAllForced();
	}

	/// <summary>
	/// Returns false while in MAIN, so the caller keeps calling it each frame.
	/// </summary>
	public bool update () {
		if(this.phase == Phase.MAIN) {
			updateMain();
		} else if(phase == Phase.END) {
			return true;
		}
		return false;
	}

	private void updateMain(){
		
		//ぼけーーっとしてる間のやつ
		if(drawPhase == 0) {
			updateTitle();
		} else if (drawPhase == 1) {
			updateRecordTitle();
		} else if (drawPhase == 2) {
			updateRecord();
		} else if (drawPhase == 3) {
			updateDeleteRecordTitle();
		} else if (drawPhase == 4) {
			updateCreditTitle();
		} else if (drawPhase == 5) {
			updateCredit();
		} else if (drawPhase == 6) {
			updateDeleteCreditTitle();
		} else if (drawPhase == 7) {
			initBonus();
		} else if (drawPhase == 8) {
			updateBonus();
		} else if (drawPhase == 9) {
			updateEnd();
		}
	}
	private void initSprite() {
		Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();

		GameSprite backImage = GameSprite.create("system/box_1");
		backImage.setPosition(0, -100, -20);
		backImage.setScale(1, 1);
		backImage.setOpacity(0);
		this.back.addChild(backImage);
		spriteMap.Add("imageback", backImage);

		GameSprite logoImage = GameSprite.create("system/logo");
		logoImage.setScale(2f, 2f);
		logoImage.setPosition(320, -420, -990);
		logoImage.setColor(ColorUtil.colorRGB255(255, 255, 255, 1));
		this.back.addChild(logoImage);
		spriteMap.Add("logo", logoImage);

		charaWindow = EndingCharaWindow.create(eventExecute);
		charaWindow.setPosition(0, 0, -60);
		this.back.addChild(charaWindow);

		creditWindow = CreditWindow.create(eventExecute, true);
		creditWindow.setPosition(0, 0, -60);
		this.back.addChild(creditWindow);

		waitWindow = GameWindow.create(new Vector2(back.getSize().x, 122), "system/window_set_4");
		waitWindow.setColor(0, 0, 0, 1);
		waitWindow.setPosition(0, -back.getSize().y / 2 + waitWindow.getSize().y / 2, -10);
		this.back.addChild(waitWindow);

		waitSprite = GameSprite.create("system/tutorialwait");
		waitSprite.setPosition(16, -waitWindow.getSize().y / 2 + 32, -10);
		waitSprite.addAnime("run").setAnimeParam(true, 8, "0,1,2,3,4,5", new char[]{','});
		waitSprite.addAnime("error").setAnimeParam(true, 8, "0", new char[]{','});
		waitSprite.useAnime("run");
		waitWindow.addChild(waitSprite);

		waitLabel = GameLabel.create("font/PixelMplus12-Regular", 24, false, string.Empty);
		waitLabel.setPosition(90, -waitWindow.getSize().y / 2, -10);
		waitLabel.setColor(1, 1, 1, 1);
		waitLabel.setAnchor(TextAnchor.MiddleLeft);
		waitWindow.addChild(waitLabel);

		waitWindow.setVisible(false);
	}

	private void updateTitle() {
		time += Time.deltaTime;
		// The logo stays at full opacity for 2 seconds, then fades to 0 by 4 seconds. For example,
		// time 3 gives an opacity of 0.5.
		float p = (time - 2) / 2;
		p = p < 0 ? 0 : p;
		p = 1 - p;
		
		spriteMap["logo"].setOpacity(p);
		
		if(time >= 4) {
			time = 0;
			spriteMap["logo"].setOpacity(0);
			spriteMap["logo"].setVisible(false);
			drawPhase++;
		}
	}
	private void updateRecordTitle() {
		time += Time.deltaTime;
		float p =  time / 2;
		p = p  < 0 ? 0 : p;
		
		this.charaWindow.titleLabel.setOpacity(p);
		
		if(time >= 2) {
			time = 0;
			charaWindow.titleLabel.setOpacity(1);
			drawPhase++;
		}
	}
	private void updateRecord() {
		// time is 0 only on this step's first frame, so the auto-scroll and the BGM start once.
		if(time == 0) {
			charaWindow.initAutoScroll();
			SoundUtil.playBGM("ending", true);
		}
		time += Time.deltaTime;
		
		// Moves on only when the auto-scroll has finished and the button reports an action in the
		// same frame.
		if(charaWindow.update() && btn.isButtonAction()) {
			time = 0;
			drawPhase++;
		}
	}
	private void updateDeleteRecordTitle() {
		time += Time.deltaTime;
		float p =  time / 2;
		p = p  < 0 ? 0 : p;
		// Front color alpha rises as time/2, reaching full black at 2 seconds. The window is then
		// deleted and the overlay cleared in the same frame, so the removal is hidden behind
		// black.
		eventExecute.systemLayer.frontColor(new Color (0, 0, 0, p));
		if(time >= 2) {
			time = 0;
			charaWindow.titleLabel.setOpacity(0);
			charaWindow.delete();
			eventExecute.systemLayer.frontColor(new Color (0, 0, 0, 0));
			updateAllForced();
			drawPhase++;
		}
	}
	private void updateCreditTitle() {
		time += Time.deltaTime;
		float p =  time / 2;
		p = p  < 0 ? 0 : p;
		
		this.creditWindow.titleLabel.setOpacity(p);
		
		if(time >= 2) {
			time = 0;
			creditWindow.titleLabel.setOpacity(1);
			drawPhase++;
		}
	}
	private void updateCredit() {
		if(time == 0) {
			creditWindow.initAutoScroll();
		}
		time += Time.deltaTime;
		
		if(creditWindow.update() && btn.isButtonAction()) {
			time = 0;
			drawPhase++;
		}
	}
	private void updateDeleteCreditTitle() {
		time += Time.deltaTime;
		float p =  time / 2;
		p = p  < 0 ? 0 : p;
		eventExecute.systemLayer.frontColor(new Color (0, 0, 0, p));
		if(time >= 2) {
			time = 0;
			creditWindow.titleLabel.setOpacity(0);
			creditWindow.delete();
			eventExecute.systemLayer.frontColor(new Color (0, 0, 0, 0));
			updateAllForced();
			drawPhase++;
		}
	}
	private void initBonus() {
		// When the game is already marked clear, no bonus is shown and drawPhase jumps from 7
		// straight to 9.
		if(eventExecute.dao.isClear()){
			waitWindow.setVisible(true);
			waitLabel.setText("タイトルに戻ります。");
			//全クリしたキャラを使って二週目突入した場合は何も表示しない
			drawPhase = drawPhase + 2;
		} else {
			eventExecute.userData.loadData("SelectCharaData");
			bonusList.Add(-1);
			// Each bonus character is added only when the clear count reaches its threshold and
			// its select flag is still below 1. For example, clearCnt 1 with nothing unlocked
			// gives [-1, 10, 11].
			int clearCnt = eventExecute.sdao.getClearCnt();
			if(clearCnt >= 0 && eventExecute.sdao.getSelectCharaListById(10) < 1) {
				//SelectChara id10
				bonusList.Add(10);
			}
			if(clearCnt >= 1 && eventExecute.sdao.getSelectCharaListById(11) < 1) {
				//SelectChara id11
				bonusList.Add(11);
			}
			if(clearCnt >= 2 && eventExecute.sdao.getSelectCharaListById(14) < 1) {
				//SelectChara id14
				bonusList.Add(14);
			}
			isWait = false;
			nowIndex = 0;
			drawPhase++;
		}
	}
	private void updateBonus() {
		if(nowIndex < bonusList.Count) {
			// isWait splits each entry into two frames' worth of work: first show the message
			// once, then wait for a tap before moving to the next entry.
			if(!isWait) {
				int id = bonusList[nowIndex];
				if(id == -1) {
					SoundUtil.playSE("hirameki");
					//CharaData
					CharaData data = eventExecute.createCharaData();
					waitWindow.setVisible(true);
					waitLabel.setText("ゲーム開始時に「" + data.Name + "」\nを師として設定できるようになりました。\n※セーブデータが存在する場合のみ");
				} else {
					//ギミック開放処理
					SoundUtil.playSE("hirameki");
					SelectCharaData data = eventExecute.userData.getSelectCharaDataById(id);
					// The unlock is written to sdao when the message is shown, before the player
					// taps.
					eventExecute.sdao.setSelectCharaListById(id, 1);
					waitWindow.setVisible(true);
					waitLabel.setText("新キャラクター\n「" + data.Name + "」\nが使用可能になりました。");
				}
				isWait = true;
			}else if(btn.isButtonAction()) {
				SoundUtil.playSE("enter");
				isWait = false;
				nowIndex++;
			}
		} else {
			// After the last bonus entry, this shows the same return message as the already-clear
			// path and moves to updateEnd.
			waitWindow.setVisible(true);
			waitLabel.setText("タイトルに戻ります。");
			nowIndex = 0;
			drawPhase++;
		}
	}
	private void updateEnd() {
		if(btn.isButtonAction()) {
			// Clear state, clear count and the tutorial status are written and saved only on the
			// first clear, before the title scene is loaded.
			if(!eventExecute.dao.isClear()) {
				eventExecute.dao.setClear(true);
				eventExecute.sdao.setClearCnt(eventExecute.sdao.getClearCnt()+1);
				eventExecute.sdao.setTutorialStatusById(8, 1);
				eventExecute.save();
				eventExecute.saveSystem();
			}
			//タイトルに戻る
			UnityEngine.SceneManagement.SceneManager.LoadScene("FirstScene");

		}
	}
	//=======================================
	//手動運用のやつ
	//=======================================
	
	private void localLoadCSV() {
	}
	public void delete(){
		removeChildAll();
	}
}
