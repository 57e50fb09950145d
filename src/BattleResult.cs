/*
 * Runs the end-of-battle sequence as a per-frame state machine: update (local play) or
 * updateOnline (network play) is called repeatedly and returns true once its last phase is
 * reached. On the first frame it closes networking, records damage and result data, removes the
 * battle bonuses from the player's stat record and copies learned skills back. Later frames roll
 * item rewards and experience, write character fields through setGameData, persist with save, and
 * show messages that each wait for a button press. The player is bcdList[0] and the opponent
 * bcdList[1]; phase, statusup_phase and statusup_message carry progress between frames.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Build instances through create so the manager, event executor and sprite manager are set before
/// update runs; the bare constructor leaves them null.
/// </summary>
public class BattleResult {
	/// <summary>
	/// Frames spent in the current phase; update and updateOnline increment it on each call and
	/// reset it to 0 on the call that changes phase.
	/// </summary>
	public int count = 0;
	private int result;//勝敗の別 勝利は1
	/// <summary>
	/// Top-level step of the sequence; the same number means different steps on the win, loss/draw
	/// and online paths.
	/// </summary>
	public int phase = 0;
	private EventExcute eventExecute;
	private BattleManager b_mger;
	private BattleSpriteManager sprite_mger;
	/// <summary>
	/// Sub-step of victory phase 2: 0 to 5 stat rolls, 6 rewards, 7 saving, 8 to 10 messages, 11
	/// finishing.
	/// </summary>
	public int statusup_phase;
	/// <summary>
	/// True while a message is on screen and the victory path waits for a button before advancing
	/// statusup_phase.
	/// </summary>
	public bool statusup_message;

	/// <summary>
	/// Snapshots taken on the first frame: the player's saved max HP, remaining HP and damage dealt
	/// to the opponent; updateResultData and createBossBattleData read them later.
	/// </summary>
	private int resultMaxHP;
	private int resultHP;
	private int resultDamege;
	/// <summary>
	/// Set by addHiramekiSkill when more than 12 skills were held in battle; it turns on the extra
	/// over-limit messages.
	/// </summary>
	private bool isHiramekiOver = false;

	public BattleResult(){}

	public static BattleResult create(BattleManager mger){
		BattleResult result = new BattleResult();
		result.b_mger = mger;
		result.eventExecute = mger.layer.eventExecute;
		result.sprite_mger = mger.sprite_mger;
		// Outcome copied once; update shows 1 as a win, -1 as a defeat and 0 as a draw.
		result.result = mger.battleResult;
		result.init ();
		return result;
	}
	private void init(){
		count = 0;
		phase = 0;
	}
	//======================================
	//更新
	//======================================
	public bool update(){
		// Kept so count can be reset if this call changes phase.
		int old_pahse = phase;
		//勝利
		if(result == 1){
			//ネットプレイ対戦の場合は切断する
			if(phase  == 0){
				if(eventExecute.psys != null){
					eventExecute.deletePhotonSysytem();
				}

				//チュートリアル
				initTutorial();

				// Snapshots must be taken before createBossBattleData, which reads resultDamege.
				resultMaxHP = b_mger.bcdList[0].saveBattleMaxHP;
				resultHP = b_mger.bcdList[0].charaData.HP;
				resultDamege = b_mger.bcdList[1].constCharaData.HP - b_mger.bcdList[1].charaData.HP;

				//最後の戦闘だったらダメージと行動パターンを保存
				if(b_mger.isLastBattle){
					// Runs before subtractionAddData, so the stats it records still include the
					// battle bonuses.
					this.createBossBattleData();
				}

				eventExecute.dao.setResultDamege(b_mger.bcdList[1].constCharaData.MAX_HP - b_mger.bcdList[1].charaData.HP);
				b_mger.layer.setBattleResult(result);
				if(b_mger.isChangeBattleSpeed){
					b_mger.layer.setBattleSpeed((int) b_mger.battleSpeed);
				}
				CharaData cd = b_mger.bcdList[0].constCharaData;
				// Bonuses are removed exactly once here; running phase 0 a second time would
				// subtract them again.
				this.subtractionAddData(cd);
				this.addHiramekiSkill(b_mger.bcdList[0].charaData,cd);
				eventExecute.dao.setBattleResult(1);
				eventExecute.dao.setResultGold(this.getGold(cd,b_mger.bcdList[1].charaData,true));
				// Jumps straight to 2; phase 1 belongs only to the loss and draw path.
				phase = 2;
			}
			//ステータスアップ表示をするまで待つ
			else if(phase == 2 && !statusup_message){
				CharaData cd = b_mger.bcdList[0].constCharaData;
				string mes = string.Empty; //ステータスアップメッセージの表示テキスト

				int value = 0; //ステータスの値 ランダムで決める
				int rate = 0; //確率 ここが100になれば100%上がる
				//最大HP
				if(statusup_phase == 0){
					// With rate 0 a roll of 1 to 100 never satisfies rate >= roll, so this stat is
					// passed over and statusup_phase moves on within the same frame; the same
					// holds for each roll below.
					rate = 0;
					//上がる
					if(rate >= UnityEngine.Random.Range(1,101)){
						// Integer Range excludes its upper bound, so this picks 3 to 15.
						value = UnityEngine.Random.Range(3,16);
						mes = "HPが " + value + "アップ！";
						sprite_mger.comMessage.drawText(mes,0,true);
						statusup_message = true;

						cd.MAX_HP += value;
					}else{
						statusup_phase++;
					}
				}

				//攻撃力
				if(statusup_phase == 1){
					rate = 0;
					if(rate >= UnityEngine.Random.Range(1,101)){
						// Gives 1 or 2.
						value = UnityEngine.Random.Range(1,3);
						mes = "攻撃が " + value + "アップ！";
						sprite_mger.comMessage.drawText(mes,0,true);
						statusup_message = true;

						cd.ATK += value;
					}else{
						statusup_phase++;
					}
				}

				//防御力
				if(statusup_phase == 2){
					rate = 0;
					if(rate >= UnityEngine.Random.Range(1,101)){
						// Range(1,2) can only return 1.
						value = UnityEngine.Random.Range(1,2);
						mes = "防御が " + value + "アップ！";
						sprite_mger.comMessage.drawText(mes,0,true);
						statusup_message = true;

						cd.DEF += value;
					}else{
						statusup_phase++;
					}
				}

				//命中力
				if(statusup_phase == 3){
					rate = 0;
					if(rate >= UnityEngine.Random.Range(1,101)){
						value = UnityEngine.Random.Range(1,2);
						mes = "命中が " + value + "アップ！";
						sprite_mger.comMessage.drawText(mes,0,true);
						statusup_message = true;

						cd.HIT += value;
					}else{
						statusup_phase++;
					}
				}

				//回避
				if(statusup_phase == 4){
					rate = 0;
					if(rate >= UnityEngine.Random.Range(1,101)){
						value = UnityEngine.Random.Range(1,2);
						mes = "回避が " + value + "アップ！";
						sprite_mger.comMessage.drawText(mes,0,true);
						statusup_message = true;

						cd.KAIHI += value;
					}else{
						statusup_phase++;
					}
				}

				//SP回復
				if(statusup_phase == 4){
					rate = 0;
					if(rate >= UnityEngine.Random.Range(1,101)){
						value = UnityEngine.Random.Range(1,2);
						mes = "SP回復が " + value + "アップ！";
						sprite_mger.comMessage.drawText(mes,0,true);
						statusup_message = true;

						cd.SP_KAIHUKU += value;
					}else{
						statusup_phase++;
					}
				}

				//必殺回避
				if(statusup_phase == 5){
					rate = 0;
					if(rate >= UnityEngine.Random.Range(1,101)){
						value = UnityEngine.Random.Range(1,2);
						mes = "必殺が " + value + "アップ！";
						sprite_mger.comMessage.drawText(mes,0,true);
						statusup_message = true;

						cd.CRITICAL += value;
					}else{
						statusup_phase++;
					}
				}

				//スキル、アイテムを勝ち取る
				if(statusup_phase == 6){
					// Runs in a single frame: item draws, experience, result records, then
					// advances to the save step.
					this.getAbility(cd,b_mger.bcdList[1].constCharaData,true);
					//経験値を得る
					int exp  = this.getExp(cd,b_mger.bcdList[1].constCharaData,true);
					this.updateResultData(cd,exp,true,b_mger.onlineMode != -1);
					statusup_phase++;
				}

				//経験値、スキル、アイテムを保存
				if(statusup_phase == 7){
					EventExcute e = b_mger.layer.eventExecute;
					CharaData battle_cd = b_mger.bcdList[0].charaData;
					string file = "user";
					string name = "charadata";
					// HP is saved as full health including the bonus, using MAX_HP after any
					// increase above.
					int maxhp = cd.MAX_HP + cd.ADD_HP;
					e.setGameData(file,name,"MAX_HP","int",cd.MAX_HP+"");
					e.setGameData(file,name,"HP","int",maxhp+"");
					e.setGameData(file,name,"ATK","int",cd.ATK+"");
					e.setGameData(file,name,"DEF","int",cd.DEF+"");
					e.setGameData(file,name,"SP_KAIHUKU","int",cd.SP_KAIHUKU+"");
					e.setGameData(file,name,"KAIHI","int",cd.KAIHI+"");
					e.setGameData(file,name,"HIT","int",cd.HIT+"");
					e.setGameData(file,name,"CRITICAL","int",cd.CRITICAL+"");
					e.setGameData(file,name,"EXP","int",cd.EXP+"");
					e.setGameData(file,name,"SKILL_LIST_STRING","string",cd.SKILL_LIST_STRING);
					e.setGameData(file,name,"GET_SKILL_LIST_STRING","string",cd.GET_SKILL_LIST_STRING);
					e.setGameData(file,name,"ITEM_LIST_STRING","string",cd.ITEM_LIST_STRING);
					e.setGameData(file,name,"GET_ITEM_LIST_STRING","string",cd.GET_ITEM_LIST_STRING);

					// Called after the character fields so the counters and analysis are written
					// last.
					this.save(cd);
					statusup_phase++;
				}

				if(statusup_phase == 8){
					sprite_mger.comMessage.drawText("勝利！",0,true);
					statusup_message = true;
					// Without the over-limit case, jumping to 10 means the next button press
					// reaches 11, skipping both warnings; otherwise 9 and 10 each show one
					// warning.
					if(!isHiramekiOver){
						statusup_phase = 10;
					}
				}else if(statusup_phase == 9){
					sprite_mger.comMessage.drawText("スキル装備数が限界を超えました",-1,false, ColorUtil.colorRGB255(200,30,30));
					statusup_message = true;
				}else if(statusup_phase == 10){
					sprite_mger.comMessage.drawText("13個目以降のスキルを装備から外します",-1,false, ColorUtil.colorRGB255(200,30,30));
					statusup_message = true;
				}else if(statusup_phase == 11){
					// Moves to phase 3, which returns true on the following call.
					phase++;
				}
			}
			//テキストボタンを押すまで待つ
			else if(phase == 2 && statusup_message){
				// Each press hides the message and advances statusup_phase by one, resuming the
				// chain above on the next frame.
				if(sprite_mger.comMessage.isButtonAction()){
					sprite_mger.comMessage.setVisible(false);
					SoundUtil.playSE("enter");
					statusup_message = false;
					statusup_phase ++;
				}
			}
			//おしまい
			else if(phase == 3){
				return true;
			}
		}else if(result == -1 || result == 0){
			//敗北、引き分け
			if(phase == 0){
				if(eventExecute.psys != null){
					eventExecute.deletePhotonSysytem();
				}

				//最後の戦闘だったらダメージと行動パターンを保存
				//チュートリアル
				initTutorial();

				resultMaxHP = b_mger.bcdList[0].saveBattleMaxHP;
				resultHP = b_mger.bcdList[0].charaData.HP;
				resultDamege = b_mger.bcdList[1].constCharaData.HP - b_mger.bcdList[1].charaData.HP;

				if(b_mger.isLastBattle){
					this.createBossBattleData();
				}

				eventExecute.dao.setResultDamege(b_mger.bcdList[1].constCharaData.MAX_HP - b_mger.bcdList[1].charaData.HP);
				b_mger.layer.setBattleResult(result);
				if(b_mger.isChangeBattleSpeed){
					b_mger.layer.setBattleSpeed((int) b_mger.battleSpeed);
				}
				CharaData cd = b_mger.bcdList[0].constCharaData;
				this.subtractionAddData(cd);
				this.addHiramekiSkill(b_mger.bcdList[0].charaData,cd);
				eventExecute.dao.setBattleResult(this.result);
				eventExecute.dao.setResultGold(this.getGold(cd,b_mger.bcdList[1].charaData,false));
				// Loss and draw go through phase 1 for rewards instead of the victory stat rolls.
				phase ++;
			}
			//エフェクトが終わるまで待つ
			else if(phase == 1){
				// winFlag false lowers both the item odds and the experience.
				CharaData cd = b_mger.bcdList[0].constCharaData;

				//スキル、アイテムを勝ち取る
				this.getAbility(cd,b_mger.bcdList[1].constCharaData,false);
				//経験値を得る
				int exp  = this.getExp(cd,b_mger.bcdList[1].constCharaData,false);

				this.updateResultData(cd,exp,false,b_mger.onlineMode != -1);
				phase ++;
			}
			else if(phase == 2){
				EventExcute e = b_mger.layer.eventExecute;
				CharaData battle_cd = b_mger.bcdList[0].constCharaData;
				string file = "user";
				string name = "charadata";
				// Only HP and the skill and item lists are written here; stat fields are not.
				e.setGameData(file,name,"HP","int",(battle_cd.MAX_HP + battle_cd.ADD_HP)+"");
				e.setGameData(file,name,"SKILL_LIST_STRING","string",battle_cd.SKILL_LIST_STRING + "");
				e.setGameData(file,name,"GET_SKILL_LIST_STRING","string",battle_cd.GET_SKILL_LIST_STRING + "");
				e.setGameData(file,name,"ITEM_LIST_STRING","string",battle_cd.ITEM_LIST_STRING);
				e.setGameData(file,name,"GET_ITEM_LIST_STRING","string",battle_cd.GET_ITEM_LIST_STRING);

				this.save(battle_cd);
				phase ++;
			}
			//結果表示
			else if(phase == 3){
				if(result == -1){
					sprite_mger.comMessage.drawText("敗北...",1,false);
				}else{
					sprite_mger.comMessage.drawText("引き分け",1,false);
				}
				// Without the over-limit case phase jumps to 8, waiting for one press on the
				// result text before finishing at 9; otherwise phases 4 to 8 alternate warnings
				// and button waits.
				if(!isHiramekiOver){
					phase = 8;
				}else{
					phase ++;
				}
			}
			//テキストボタンを押すまで待つ
			else if(phase == 4){
				if(sprite_mger.comMessage.isButtonAction()){
					sprite_mger.comMessage.setVisible(false);
					SoundUtil.playSE("enter");
					phase ++;
				}
			}
			else if(phase == 5){
				sprite_mger.comMessage.drawText("スキル装備数が限界を超えました",1,false, ColorUtil.colorRGB255(200,30,30));
				statusup_message = true;
				phase ++;
			}
			//テキストボタンを押すまで待つ
			else if(phase == 6){
				if(sprite_mger.comMessage.isButtonAction()){
					sprite_mger.comMessage.setVisible(false);
					SoundUtil.playSE("enter");
					phase ++;
				}
			}
			else if(phase == 7){
				sprite_mger.comMessage.drawText("13個目以降のスキルを装備から外します",1,false, ColorUtil.colorRGB255(200,30,30));
				statusup_message = true;
				phase ++;
			}
			//テキストボタンを押すまで待つ
			else if(phase == 8){
				if(sprite_mger.comMessage.isButtonAction()){
					sprite_mger.comMessage.setVisible(false);
					SoundUtil.playSE("enter");
					phase ++;
				}
			}
			//おしまい
			else if(phase == 9){
				return true;
			}
		}

		// count is incremented even on a frame that changes phase, then set back to 0 just below.
		this.count ++;
		if(old_pahse != phase){
			count = 0;
		}

		return false;
	}
	//======================================
	//更新
	//======================================
	public bool updateOnline(){
		int old_pahse = phase;
		//勝利
		if(result == 1){
			//ネットプレイ対戦の場合は切断する
			if(phase  == 0){
				// Leaves the room only while joined; unlike update, the Photon system object is
				// not deleted.
				if(eventExecute.psys != null && eventExecute.psys.getRoomStatus() != PhotonSystem.JOIN_ROOM_STATUS.NULL){
					eventExecute.psys.leftRoom();
				}

				sprite_mger.comMessage.drawText("勝利！",0,true);
				b_mger.layer.setBattleResult(result);
				if(b_mger.isChangeBattleSpeed){
					b_mger.layer.setBattleSpeed((int) b_mger.battleSpeed);
				}
				CharaData cd = b_mger.bcdList[0].constCharaData;
				this.subtractionAddData(cd);
				// Online results skip rewards, experience and saving.
				phase = 1;
			}
			//テキストボタンを押すまで待つ
			else if(phase == 1){
				if(sprite_mger.comMessage.isButtonAction()){
					sprite_mger.comMessage.setVisible(false);
					SoundUtil.playSE("enter");
					phase ++;

					// Clears the victory sub-state left from earlier use.
					statusup_phase = 0;
					statusup_message = false;
				}
			}
			//おしまい
			else if(phase == 2){
				return true;
			}
		}else if(result == -1){
			//敗北
			if(phase == 0){
				if(eventExecute.psys != null && eventExecute.psys.getRoomStatus() != PhotonSystem.JOIN_ROOM_STATUS.NULL){
					eventExecute.psys.leftRoom();
				}

				sprite_mger.comMessage.drawText("敗北...",1,false);
				b_mger.layer.setBattleResult(result);
				if(b_mger.isChangeBattleSpeed){
					b_mger.layer.setBattleSpeed((int) b_mger.battleSpeed);
				}
				CharaData cd = b_mger.bcdList[0].constCharaData;
				this.subtractionAddData(cd);
                // Only the online defeat copies learned skills back; the online win does not.
                this.addHiramekiSkill(b_mger.bcdList[0].charaData,cd);
				phase ++;
			}
			//テキストボタンを押すまで待つ
			else if(phase == 1){
				if(sprite_mger.comMessage.isButtonAction()){
					sprite_mger.comMessage.setVisible(false);
					SoundUtil.playSE("enter");
					phase ++;
				}
			}
			//おしまい
			else if(phase == 2){
				return true;
			}
		}

		this.count ++;
		if(old_pahse != phase){
			count = 0;
		}

		return false;
	}
	//======================================
	//加算されたデータを引く
	//======================================
	private void subtractionAddData(CharaData cd){
		// Turns battle stats back into base stats; e.g. MAX_HP 120 with ADD_HP 20 becomes 100.
		cd.MAX_HP -= cd.ADD_HP;
		cd.ATK -= cd.ADD_ATK;
		cd.DEF -= cd.ADD_DEF;
		cd.HIT -= cd.ADD_HIT;
		cd.KAIHI -= cd.ADD_KAIHI;
		cd.SP_KAIHUKU -= cd.ADD_SP_KAIHUKU;
		cd.CRITICAL -= cd.ADD_CRITICAL;
	}
    private void addHiramekiSkill(CharaData battle_cd,CharaData cd) {
        // More than 12 battle skills flags the over-limit messages; only the first 12 are copied
        // to the kept list, so the battle list must hold at least 12 entries.
        this.isHiramekiOver = battle_cd.SKILL_LIST.Count > 12;
        cd.SKILL_LIST.Clear();
        for(int i = 0; i < 12; i ++){
            cd.SKILL_LIST.Add(battle_cd.SKILL_LIST[i]);
        }
        cd.SKILL_LIST_STRING = StringUtil.toListString(cd.SKILL_LIST,":");
        // Skills gained this battle are appended to the acquired list with no duplicate check
        // here.
        foreach(int skill in b_mger.battleHirameki.addSkillList) {
            cd.GET_SKILL_LIST.Add(skill);
        }
        cd.GET_SKILL_LIST_STRING = StringUtil.toListString(cd.GET_SKILL_LIST,":");
    }
	//======================================
	//リザルトのデータを更新
	//======================================
	private void updateResultData(CharaData cd,int exp,bool winFlag,bool isOnline){
		//結果表示用の経験値を保存してもどす
		eventExecute.dao.setResultExp(exp);

		if(winFlag){
			// Percent of max HP lost, in integer math: max 200 with 20 left gives 100 - 10 = 90,
			// recorded as id 16. Losses from 1 to 39 record nothing; taking no damage records id
			// 10.
			int hpper = 100 - resultHP*100/resultMaxHP;

			if(hpper > 95){
				eventExecute.dao.setResultDataById(17,1);
			}else if(hpper >= 90){
				eventExecute.dao.setResultDataById(16,1);
			}else if(hpper >= 80){
				eventExecute.dao.setResultDataById(15,1);
			}else if(hpper >= 70){
				eventExecute.dao.setResultDataById(14,1);
			}else if(hpper >= 60){
				eventExecute.dao.setResultDataById(13,1);
			}else if(hpper >= 50){
				eventExecute.dao.setResultDataById(12,1);
			}else if(hpper >= 40){
				eventExecute.dao.setResultDataById(11,1);
			}else if(hpper <= 0){
				eventExecute.dao.setResultDataById(10,1);
			}
		}
		// Recorded for any outcome when onlineMode is 0.
		if(b_mger.onlineMode == 0){
			eventExecute.dao.setResultDataById(100,1);
		}
	}
	//======================================
	//データを保存する
	//======================================
	public void save(CharaData cd){
		EventExcute e = b_mger.layer.eventExecute;
		string file = "user";
		string name = "charadata";

		e.setGameData(file,name,"CNT_TOTAL_USED_SP","int",cd.CNT_TOTAL_USED_SP+"");
		e.setGameData(file,name,"CNT_MAX_USED_SP","int",cd.CNT_MAX_USED_SP+"");
		e.setGameData(file,name,"CNT_TOTAL_DAMEGE","int",cd.CNT_TOTAL_DAMEGE+"");
		e.setGameData(file,name,"CNT_MAX_DAMEGE","int",cd.CNT_MAX_DAMEGE+"");
		e.setGameData(file,name,"CNT_TOTAL_DAMEGE_SP","int",cd.CNT_TOTAL_DAMEGE_SP+"");
		e.setGameData(file,name,"CNT_MAX_DAMEGE_SP","int",cd.CNT_MAX_DAMEGE_SP+"");
		e.setGameData(file,name,"CNT_HIT_FEINT","int",cd.CNT_HIT_FEINT+"");
		e.setGameData(file,name,"CNT_FEINT_KAIHI","int",cd.CNT_FEINT_KAIHI+"");
		e.setGameData(file,name,"CNT_HIT","int",cd.CNT_HIT+"");
		e.setGameData(file,name,"CNT_DIFENSE","int",cd.CNT_DIFENSE+"");
		e.setGameData(file,name,"CNT_DIFENSE_SPEED","int",cd.CNT_DIFENSE_SPEED+"");
		e.setGameData(file,name,"CNT_ATK","int",cd.CNT_ATK+"");
		e.setGameData(file,name,"CNT_ATK_FEINT","int",cd.CNT_ATK_FEINT+"");
		e.setGameData(file,name,"CNT_ATK_FEINT_SUCCESS","int",cd.CNT_ATK_FEINT_SUCCESS+"");
		e.setGameData(file,name,"CNT_ATK_TOTAL_DAMEGE","int",cd.CNT_ATK_TOTAL_DAMEGE+"");
		e.setGameData(file,name,"CNT_ATK_MAX_DAMEGE","int",cd.CNT_ATK_MAX_DAMEGE+"");
		e.setGameData(file,name,"CNT_ATK_TOTAL_DAMEGE_SP","int",cd.CNT_ATK_TOTAL_DAMEGE_SP+"");
		e.setGameData(file,name,"CNT_ATK_MAX_DAMEGE_SP","int",cd.CNT_ATK_MAX_DAMEGE_SP+"");
		e.setGameData(file,name,"CNT_HIT_BYSPEED_STRING","string",StringUtil.toListString(cd.CNT_HIT_BYSPEED,":"));
		e.setGameData(file,name,"CNT_DIFENSE_BYSPEED_STRING","string",StringUtil.toListString(cd.CNT_DIFENSE_BYSPEED,":"));
		e.setGameData(file,name,"CNT_HIT_FEINT_BYSPEED_STRING","string",StringUtil.toListString(cd.CNT_HIT_FEINT_BYSPEED,":"));
		e.setGameData(file,name,"CNT_FEINT_KAIHI_BYSPEED_STRING","string",StringUtil.toListString(cd.CNT_FEINT_KAIHI_BYSPEED,":"));
		// Rebuilds AI_ANALYSIS_STRING from the counters before it is written on the next line.
		cd.updateActionAnalysis();
		e.setGameData(file,name,"AI_ANALYSIS_STRING","string",cd.AI_ANALYSIS_STRING);
		e.setGameData(file,name,"LV_OF_SKILL_LIST_STRING","string",StringUtil.toListString(cd.LV_OF_SKILL_LIST,":"));
		e.setGameData(file,name,"LV_OF_SKILL_EXP_LIST_STRING","string",StringUtil.toListString(cd.LV_OF_SKILL_EXP_LIST,":"));

		// Persists everything queued through setGameData above and in the caller.
		eventExecute.save();
	}
	//======================================
	//経験値を取得
	//======================================
	private int getExp(CharaData cd,CharaData enemy,bool winFlag){
		int exp = 0;
		float point = 0;
		int enemy_total = 0;
		// Stat score: MAX_HP 200, ATK/DEF/HIT/KAIHI 10, SP_KAIHUKU 5, CRITICAL 5 gives
		// 2000+4000+500+1000 = 7500, and 7500/700 truncates to 10.
		point += enemy.MAX_HP*100/10;
		point += enemy.ATK*100;
		point += enemy.DEF*100;
		point += enemy.HIT*100;
		point += enemy.KAIHI*100;
		point += enemy.SP_KAIHUKU*100;
		point += enemy.CRITICAL*200;
		enemy_total = (int) (point/700f);
		// Rank 0 to 4 map to 200 to 600; any other rank gives 800.
		int rank = enemy.Rank;
		int rank_exp = 0;
		if(rank == 0){
			rank_exp = 200;
		}else if(rank == 1){
			rank_exp = 300;
		}else if(rank == 2){
			rank_exp = 400;
		}else if(rank == 3){
			rank_exp = 500;
		}else if(rank == 4){
			rank_exp = 600;
		}else{
			rank_exp = 800;
		}
		int diff = enemy.Rank - cd.Rank;
		int grow_exp = 0;
		if(diff < 0){
			grow_exp += diff*25;
		}else if(diff == 0){
			grow_exp += 50;
		}else{
			// Each rank above the player doubles the bonus: diff 1 gives 200, diff 2 gives 400; a
			// lower-ranked enemy costs 25 per rank.
			grow_exp += 100*(1 << diff);
		}
		//勝敗よる差 勝利の場合は確定
		exp = rank_exp + grow_exp + enemy_total;
		exp = exp >= 50 ? exp : 50;
		if(winFlag){
			// Win: rank 2 enemy, same rank, score 10 gives 400 + 50 + 10 = 460, with a floor of
			// 50.
			exp = rank_exp + grow_exp + enemy_total;
			exp = exp >= 50 ? exp : 50;
		}else{
			// Loss or draw ignores the stat score: the same enemy gives 400/4 + 0 = 100, with a
			// floor of 10.
			exp = rank_exp/4 + diff*10;
			exp = exp >= 10 ? exp : 10;
		}

		return exp;
	}
	//======================================
	//お金を取得
	//======================================
	public int getGold(CharaData cd,CharaData enemy,bool winFlag){
		int gold = 0;

		int rank = enemy.Rank;

		int base_gold = 0;
		if(rank == 0){
			base_gold = 30;
		}else if(rank == 1){
			base_gold = 40;
		}else if(rank == 2){
			base_gold = 50;
		}else if(rank == 3){
			base_gold = 60;
		}else if(rank == 4){
			base_gold = 70;
		}else{
			base_gold = 80;
		}
		// Each clear adds one gold to the base.
		int clearCount = eventExecute.sdao.getClearCnt();

		base_gold += clearCount;

		//90%~110%の報酬を与える
		gold = (int) (base_gold*UnityEngine.Random.Range(90,111));
		gold /= 100;

		//敗北なら半分にする
		if(!winFlag){
			gold /= 2;
		}
		return gold;
	}

	//======================================
	//スキル / アイテムを取得
	//======================================
	private void getAbility(CharaData cd,CharaData enemy,bool winFlag){
		// Item rewards are skipped entirely while event status 8 is 1.
		if(eventExecute.dao.getEventStatusById(8) == 1){
			return;
		}
		//入手スキル抽選数
		int maxDraws = 3;
		//ユーザーデータから全回を取り除いた配列を抽選対象とする
		List<int> scoup_list = new List<int>();
		foreach(ItemData id in eventExecute.userData.ItemDataList){
			if(id.RARE == 0){
				continue;
			}
			if(id.IsResultGet == false){
				continue;
			}
			//そもそもすでに取ってる場合は抽選から弾く
			if(!cd.GET_ITEM_LIST.Contains(id.ID)){
				scoup_list.Add(id.ID);
			}
		}
		// An empty pool returns before the enemy's equipped items are added, so those are not
		// offered either.
		if(scoup_list.Count < 1){
			return;
		}
		//スキル / アイテムを最大3つまで抽選
		//重複が出ても重複してない分はちゃんと返す
		List<int> random_list = new List<int>();
		// Stops at the smaller of 3 and the pool size in distinct ids; a repeated pick just loops
		// again.
		while(random_list.Count < maxDraws && random_list.Count < scoup_list.Count){
			int random_num = scoup_list[UnityEngine.Random.Range(0,scoup_list.Count)];
			if(!random_list.Contains(random_num)){
				random_list.Add(random_num);
			}
		}
		//敵に装備中のスキルを取得できるようにする
		foreach(int itemId in enemy.ITEM_LIST){
			// Negative ids are skipped; these additions are not checked against the draws or
			// GET_ITEM_LIST.
			if(itemId >= 0){
				random_list.Add(itemId);
			}
		}
		//抽選された三つについて能力入手抽選をそれぞれ行う
		//確率
		int rate = 0;
		int date_rate = eventExecute.dao.getDateRate();

		// getDateRate sets how many rounds of rolls happen; the first success grants that one item
		// and ends both loops, so at most one item per call, and none if the rate is 0 or less.
		for(int j = 0; j < date_rate; j ++){
			bool isdecide = false;
			foreach(int itemId in random_list){
				ItemData id = eventExecute.userData.getItemDataById(itemId);
				rate = UnityEngine.Random.Range(1,101);
				//最初から装備していたら入手率をあげる
				int ar = 6;
				if(enemy.GET_ITEM_LIST.Contains(id.ID)){
					ar += 3;
				}
				//敵のレベルが高いと確率アップ
				if(enemy.LV > id.RARE*20){
					ar += 3;
				}
				//勝負に勝っていたら確率アップ
				if(winFlag){
					ar += 4;
				}
				if(rate <= ar){
					cd.GET_ITEM_LIST.Add(itemId);
					cd.GET_ITEM_LIST_STRING = StringUtil.toListString(cd.GET_ITEM_LIST,":");
					eventExecute.dao.addResultAbility(itemId);
					isdecide = true;
					break;
				}
			}
			if(isdecide){
				break;
			}
		}
	}

	private void createBossBattleData(){

		int d = this.resultDamege;

		// Player's skill-use map joined with ':' and '=' separators.
		string m = StringUtil.toMapString(b_mger.bcdList[0].analysis.getUseSkillMap(),":","=");

		CharaData cd = b_mger.bcdList[0].constCharaData;
		List<int> cdi = new List<int>(){
			cd.MAX_HP,
			cd.ATK,
			cd.DEF,
			cd.HIT,
			cd.KAIHI,
			cd.SP_KAIHUKU,
			cd.CRITICAL
		};
		// The seven stats in fixed order, joined with ':'.
		string p = StringUtil.toListString(cdi,":");

		eventExecute.dao.setSendBossBattleDataDamege(d);
		eventExecute.dao.setSendBossBattleDataSkill(m);
		eventExecute.dao.setSendBossBattleDataParam(p);
	}

	private void initTutorial(){
		if(!b_mger.isTutorial){
			return;
		}
		// Advances the tutorial progress counter by one per result, only in tutorial battles.
		int status = eventExecute.dao.getEventStatusById(4);
		status ++;
		eventExecute.dao.setEventStatusById(4,status);
	}
}
