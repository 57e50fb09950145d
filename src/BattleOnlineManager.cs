/*
 * Exchanges per-frame battle input between the local player and one remote opponent over Photon,
 * consuming each frame's input LAG frames late. Each frame, updateBefore clears the sync wait and
 * reads frame readTime - LAG for both sides. The opponent's record drives slot 1 of the battle
 * manager, the local player's buffered record drives slot 0, and a fresh outgoing record is built
 * from current local input. updateAfter stamps and queues that record, and advances local time
 * only if the read succeeded. Damage results ride inside the records, and failed reads set
 * syncWait and raise the timeout counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleOnlineManager {
	//バトルに関わるマネージャー

	public PhotonSystem psys;//PhotonSystem検索用
	public BattleManager b_mger;//操作なう中身を取得

	/// <summary>
	/// Holds the damage result received from either side until getDamegeData copies it out;
	/// resetDamegeData clears only online_isAct.
	/// </summary>
	private BattleActionData actionData = new BattleActionData();//実際にデータの中身を渡す際に使うクラス

	private int nowTimeCnt;//通信時のカウント数同期用

	private bool syncWait;//同期用　通信データ同期まで処理を止める
	private int syncWaitTime;//同期時　止める間隔フレーム数

	/// <summary>
	/// Counts consecutive failed reads; a successful read resets it, and checkTimeOut trips above
	/// 600, which is ten seconds only at 60 updates per second.
	/// </summary>
	private int timeoutCnt;//データの送り遅延or受信がない状態が10秒続いたらネットワークがエラーと見なして強制切断する

	private bool readFlag;//読み込みのフラグ

	private PhotonGameObject.InputData sendData;

	private int nowMySP= 50;//表示用味方SP

	/// <summary>
	/// Input is consumed three frames behind the read counter, giving the opponent's data that many
	/// frames to arrive.
	/// </summary>
	private const int LAG = 3;//ラグ数
	private const int TIME_COUNT_FRAME_RATE = 10;//タイムカウント参加数
	private const int TIMEOUT_SEC = 10;//最大タイムアウト秒数

	/// <summary>
	/// Dereferences psys.myPlayer, so it runs only after create has assigned psys.
	/// </summary>
	private void init() {
		psys.myPlayer.readTime = 0;
		psys.myPlayer.time = 0;
		psys.myPlayer.dummyCharaDataUpdate();
		timeoutCnt = 0;
		nowTimeCnt = 0;
	}

	private void updateGetData() {
		//データの読み込み処理

		PhotonGameObject player2 = null;
		PhotonGameObject getPlayer = psys.myPlayer;
		int nowTime = getPlayer.readTime;
		readFlag = true;
		
		// Only the first object that is not the local player is handled; every branch inside
		// breaks out of the loop.
		foreach(PhotonGameObject tmpPo in psys.getObjectList()){
			if(tmpPo != getPlayer){
				player2 = tmpPo;
				
				// The opponent must already hold input for frame nowTime before frame nowTime -
				// LAG is consumed, so reading waits until the sender is LAG frames ahead.
				if(nowTime< 0 || tmpPo.getNewInputData(nowTime) != null){
					//データがまだ取れていないのか通信ラグ
					List<PhotonGameObject.InputData> nowData =  tmpPo.getNewInputData(nowTime - LAG);//相手の今のフレームを取る
					
					//中身のデータを抽出
					PhotonGameObject.InputData dmgD = null;
					PhotonGameObject.InputData skillD = null;
					PhotonGameObject.InputData skillD2 = null;
					PhotonGameObject.InputData ablD = null;
					int count = 0;
					if(nowData != null) {
						
						//受け取ったダメージデータを処理する・・・エラー処理なし
						foreach(PhotonGameObject.InputData inData in nowData) {
							
							//ダメージデータチェック
							if(inData.damegeFlag) {
								//ダメージデータだ
								dmgD = inData;
							} else if(inData.actSkill) {
								skillD = inData;
								Debug.Log(skillD.time + " 受信:" + skillD.actSkill + "=" + skillD.actSkillID + " SP" + skillD.sp);
							} else if(inData.actAbility) {
								ablD = inData;
							} else {
								skillD2 = inData;
							}
							
							// Once a plain record has been seen, count becomes the larger of this
							// record's count and that record's count; records before it do not
							// contribute.
							if(skillD2 != null) {
								count = (  inData.count > skillD2.count ? inData.count : skillD2.count);
							}
						}
					}

					//たまに遅れると二つのアクションがデータに渡ってくる
					PhotonGameObject.InputData oData = (dmgD != null ? dmgD : (skillD != null ? skillD : (ablD != null ? ablD : skillD2)));
					
					//データがnull処理
					if(oData == null) {
        				// A frame with no records counts as a failed read and is retried on a
        				// later update.
        				readFlag = false;
						break;
					}

					// One record drives the frame, chosen in the order damage, skill, ability,
					// plain; when a late frame carries two actions, the lower one is dropped.
					if (oData.damegeFlag) {
						//ダメージデータを抽出できていたら
						Debug.Log("get damege data");
						actionData.setOnlineData(oData.dame_hp,oData.dame_sp,oData.dame_difense,oData.dame_feint,oData.dame_hit,oData.dame_cri,oData.dame_guts);
					}

					
					//データを教える所
					{
						// The remote player is always index 1 in inputList and bcdList, the local
						// player index 0.
						BattleInput i = b_mger.inputList[1];
						i.onlineUpdate(oData);
						
						BattleAI ai = b_mger.bcdList [1].battleAI;
						ai.setSkillID(oData.actSkillID);
						ai.setHirameki(oData.isHirameki);

						CharaData cData = b_mger.bcdList[1].charaData;
						cData.SP = oData.sp;

						//ステータスの状態変化
						if(oData.statusFlag) {
							BattleCharaData bData = b_mger.bcdList[1];
							// Only on/off state travels, so each set bit is restored as 240 and
							// each clear bit as 0; for example, bit 0 set gives statusList[0] =
							// 240.
							List<bool> statusChangeBoolData = MathUtil.toBoolListByBitInt(oData.status,30);
							for(int j = 0;j < statusChangeBoolData.Count;j++) {
								bData.statusList[j] = (statusChangeBoolData[j] ? 240 : 0);
							}
						}

					}

					b_mger.updateDrawSP();
					
					syncWaitTime = count;//数により待機時間を調節する
					
					//データ読み込み
					psys.myPlayer.readTime++;
					
					//古いデータを削除
					tmpPo.clearOldInputData(nowTime - LAG);
					
					// For example, readTime 7 gives (7 - 3) * 10 = 40.
					nowTimeCnt = (nowTime - LAG) * TIME_COUNT_FRAME_RATE;

					break;
					
				}else{
					//いまのデータがまだ受けれない場合は次回ずらす
					//送信が遅い
					readFlag = false;
					break;
				}
			}
		}
		
		// With no opponent object the read fails, so the local input below is cancelled as well.
		if(player2 == null) {
			readFlag = false;
		}

		//送るデータを作る
		sendData = new PhotonGameObject.InputData();
		// Must precede setInputData, which allows skills only when this phase equals 1.
		sendData.phase = (byte)b_mger.phase;//現在のフェイズを送っておく
		setInputData();
		
		//自分のデータを取得
		BattleInput bi1 = b_mger.inputList[0];

		BattleAI ai1 = b_mger.bcdList[0].battleAI;
		
		// Local input is taken from the player's own queued records for the same delayed frame, so
		// both sides apply their input with the same delay.
		List<PhotonGameObject.InputData> noData = getPlayer.getInputData(nowTime - LAG);
		
		//中身のデータを抽出
		PhotonGameObject.InputData myNormalD = null;
		PhotonGameObject.InputData myDmgD = null;
		PhotonGameObject.InputData mySkillD = null;
		PhotonGameObject.InputData myAblD = null;
		int myCount = 0;
		if(noData != null) {
			foreach(PhotonGameObject.InputData inMyData in noData) {
				if(inMyData.damegeFlag) {
					myDmgD = inMyData;
				} else if(inMyData.actSkill) {
					mySkillD = inMyData;
				} else if(inMyData.actAbility) {
					myAblD = inMyData;
				} else {
					myNormalD = inMyData;
				}
				
				if(myNormalD != null) {
					myCount = (  inMyData.count > myNormalD.count ? inMyData.count : myNormalD.count);
				}
			}
		}

		PhotonGameObject.InputData myData = (myDmgD != null ? myDmgD : (mySkillD != null ? mySkillD : (myAblD != null ? myAblD : myNormalD)));

		// When the opponent's frame could not be read, local skill and action are cleared so this
		// side never acts alone.
		if(myData == null ||  !readFlag) {
			//処理中止
			bi1.setInput("skill",false);
			bi1.setInput("action",false);
		} else {
			
			bi1.onlineUpdate(myData);
				
			ai1.setSkillID(myData.actSkillID);
			ai1.setHirameki(myData.isHirameki);

			getPlayer.cd.SP = myData.sp;
			nowMySP = myData.sp;
			
			// The wait time ends up as the larger of the remote and local counts.
			syncWaitTime = syncWaitTime >= myCount ? syncWaitTime : myCount;//数により待機時間を調節
			
			if(myData.damegeFlag) {
				//ダメージデータのせっとあっぷ
				actionData.setOnlineData(myData.dame_hp,myData.dame_sp,myData.dame_difense,myData.dame_feint,myData.dame_hit,myData.dame_cri,myData.dame_guts);
			}
		}

		//ダブルアクションを防ぐ
		if(b_mger.inputList[1].isAction("skill") && b_mger.inputList[0].isAction("skill")) {
			// When both pick a skill in one frame, the higher viewID keeps it on even frames and
			// the lower on odd ones; both peers see the same time and IDs, so they cancel the same
			// skill.
			if(nowTime == 0 || nowTime % 2 == 0) {
				if(player2.photonView.viewID > getPlayer.photonView.viewID) {
					b_mger.inputList[0].setInput("skill", false);
				} else {
					b_mger.inputList[1].setInput("skill", false);							
				}
			} else {
				if(player2.photonView.viewID < getPlayer.photonView.viewID) {
					b_mger.inputList[0].setInput("skill",false);
				} else {
					b_mger.inputList[1].setInput("skill",false);
				}
			}
		}

		//ネットワークが悪くてデータがこない場合　syncWaitTimeを使うので0じゃ駄目
		if(!readFlag) {
			// The wait time is reset to 0 here so that the next successful read sets it afresh.
			syncWait = true;
			syncWaitTime = 0;
			timeoutCnt++;
		} else {
			timeoutCnt = 0;
		}
	}
	
	/// <summary>
	/// Fills the new sendData from local input; bin.update() runs first so isAction reads this
	/// frame's input.
	/// </summary>
	private void setInputData() {
		//入力データをセット
		
		PhotonGameObject player = psys.myPlayer;

		BattleInput bin = b_mger.inputList[0];
		bin.update();

		sendData.time = player.time;

		bool actFlag = (sendData.phase == 1);

		bool isHirameki = false;
		// A result of -1 means no skill is chosen, and the skill fields are zeroed then.
		int skillID = b_mger.getUserActionSkillID(ref isHirameki);
		
		//スキル
		if(skillID != -1 && actFlag != false) {
			sendData.actSkill = true;
			sendData.actSkillID = skillID;
			sendData.isHirameki = isHirameki;
		} else {
			sendData.actSkill = false;
			sendData.actSkillID = 0;
			sendData.isHirameki = false;
		}
		
		//アビリティ
		sendData.actAbility = bin.isAction("action");
		
		//SPはずれを防ぐ処理
		CharaData cd = b_mger.bcdList[0].charaData;
		sendData.sp = cd.SP;
		
		//ステータス
		sendData.statusFlag = true;
		// Every status entry above 0 becomes a set bit; the receiver unpacks 30 bits.
		BattleCharaData bd = b_mger.bcdList[0];
		List<bool> list = new List<bool>();
		for(int i = 0;i < bd.statusList.Count;i++ ) {
			list.Add(bd.statusList[i] > 0 ? true : false);
		}
		sendData.status = MathUtil.toBitIntByBoolList(list);

		if(sendData.actSkill) {
			Debug.Log(sendData.time + " setInputData send data :" + sendData.actSkill + " ID =" + sendData.actSkillID + " SP" + sendData.sp + " original " 
				          + b_mger.bcdList [0].charaData.SP);
		}
	}

	/// <summary>
	/// The record gets a count one above the highest already queued for its time; for example,
	/// stored counts 1 and 2 give 3.
	/// </summary>
	private void updateSendData() {
		//データの送信処理
		
		List<PhotonGameObject.InputData> sendData2 = psys.myPlayer.getInputData(sendData.time);
		
		foreach(PhotonGameObject.InputData data in sendData2) {
			if(sendData.count < data.count) {
				sendData.count = data.count;
			}
		}
		
		sendData.count++;
		
		
		// The record is queued locally as well, so updateGetData later reads it back as this
		// side's delayed input.
		psys.myPlayer.addInputData(sendData);
		psys.myPlayer.sendInput = true;

		if(sendData.actSkill) {
			Debug.Log(sendData.time + " send data :" + sendData.actSkill + " ID =" + sendData.actSkillID + " SP" + sendData.sp + " original " 
				+ b_mger.bcdList [0].charaData.SP);
		}


	}

	public void sync() {
		//flagにより処理する・・・シンクするまで止める
		syncWait = false;
	}

	public bool isSyncWait() {
		return syncWait;
	}

	public int getSyncWaitTime() {
		return syncWaitTime;
	}

	/// <summary>
	/// Works only between updateBefore, which creates sendData, and updateAfter, which queues it.
	/// </summary>
	public void setDamegeData(int oDamege,int oDamegeSP,
	                          bool oDifense,bool oFeint,bool oHit,bool oCri,bool oGuts) {
		//送信データの中にダメージデータを収納する
		Debug.Log("send damege");
		sendData.damegeFlag = true;
		sendData.dame_hp = oDamege;
		sendData.dame_sp = oDamegeSP;
		sendData.dame_hit = oHit;
		sendData.dame_cri = oCri;
		sendData.dame_difense = oDifense;
		sendData.dame_feint = oFeint;
		sendData.dame_guts = oGuts;
	}

	public void getDamegeData(BattleActionData act) {
		//データのダメージを相手に渡す
		act.online_isAct = actionData.online_isAct;
		act.online_damege = actionData.online_damege;
		act.online_damege_sp = actionData.online_damege_sp;
		act.hit = actionData.hit;
		act.cri = actionData.cri;
		act.isDefense = actionData.isDefense;
		act.isFeint = actionData.isFeint;
		// isGuts is taken from online_isGuts, the field received data goes into, not from isGuts.
		act.isGuts = actionData.online_isGuts;
	}

	public void resetDamegeData() {
		actionData.online_isAct = false;
	}

	/// <summary>
	/// Clears the sync wait before reading, so syncWait stays set only when this frame's read
	/// fails.
	/// </summary>
	public void updateBefore() {
		//update前処理
		sync();
		updateGetData();
	}

	public void updateAfter() {
		//update後処理 データを読み込んでCountUpする
		updateSendData();

		// Local time advances only on successful reads, so the sending frame stalls while the
		// opponent lags.
		if(readFlag)
			psys.myPlayer.addTime(1);
	}

	public void endOnline() {

		for(int i = 0;i < psys.getObjectList().Count;i++) {
		}
	}

	public static BattleOnlineManager create(BattleManager mger) {
		
		BattleOnlineManager bOlm = new BattleOnlineManager ();
		
		bOlm.b_mger = mger;
		bOlm.psys = mger.psys;
		
		bOlm.init();
		
		return bOlm;
	}

	public bool checkTimeOut() {
		// 10 * 60 = 600 consecutive failed reads.
		return timeoutCnt > (TIMEOUT_SEC * 60);
	}

	/// <summary>
	/// A missing room status counts as an error, along with the server and room error states.
	/// </summary>
	public bool checkServerError() {
		//接続確立でも更新がない場合・・・
		return psys.getServerStatus() == PhotonSystem.CONNECT_SERVER_STATUS.ERROR || 
			psys.getRoomStatus() == PhotonSystem.JOIN_ROOM_STATUS.ERROR ||
				psys.getRoomStatus() == PhotonSystem.JOIN_ROOM_STATUS.NULL;
	}

	public int getNowTimeCount() {
		return nowTimeCnt;
	}

	public int getSendDataMySP() {
		return nowMySP;
	}



}
