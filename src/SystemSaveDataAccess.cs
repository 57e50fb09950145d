/*
 * Typed access to the system-wide save slot, which create loads from SaveData with id -999. Each
 * getter and setter addresses one value by category, group, key and type name, and passes the
 * value as a string. Numbers and bools are therefore converted with ToString on the way in and
 * with getValueInt, getValueBool or getValueString on the way out. Setters change only the loaded
 * SaveData, and nothing persists until save is called. A few methods derive values from stored
 * settings, such as volume multipliers and frame rates, or edit colon- and comma-separated lists
 * held in a single string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
//-----------------------------------------------------
// システム用セーブデータの入出力用クラス
//-----------------------------------------------------
public class SystemSaveDataAccess {

	//セーブデータ
	private SaveData saveData;

	/// <summary>
	/// Leaves saveData null; create, which also loads the slot, is needed to get a usable instance.
	/// </summary>
	public SystemSaveDataAccess(){
	}

	/// <summary>
	/// 生成
	/// </summary>
	public static SystemSaveDataAccess create(){
		SystemSaveDataAccess instance = new SystemSaveDataAccess ();
		//--------
		instance.init ();
		return instance;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void init(){
		// Slot -999 is a different slot from the -99999 one used by SystemValidateDataAccess.
		saveData = SaveData.load(-999);
	}

	/// <summary>
	/// セーブ
	/// </summary>
	public void save(){
		// Persists every setter change made since loading; values set without a following save are
		// not written.
		saveData.save ();
	}

	/// <summary>
	/// データ出力
	/// </summary>
	public void outputData(){
		string jsonString = JsonMapper.ToJson (saveData);
		// The file name carries the slot ID, so this class and the validation class write separate
		// files.
		FileUtil.writeText (Application.persistentDataPath+"/systemdata_"+saveData.ID+".json",jsonString);
	}

	/// <summary>
	/// BGMボリューム取得
	/// </summary>
	public float getBGMVolume(){
		// Settings 0..4 map to 1.0 down to 0.2 in steps of 0.2, so setting 2 gives 0.6. Any other
		// value, including a negative one, gives 0.
		int bgmVolume = getBGMVolumeSetting ();
		if (bgmVolume == 0) {
			return 1.0f;
		} else if (bgmVolume == 1) {
			return 0.8f;
		} else if (bgmVolume == 2) {
			return 0.6f;
		} else if (bgmVolume == 3) {
			return 0.4f;
		} else if (bgmVolume == 4) {
			return 0.2f;
		} else {
			return 0.0f;
		}
	}

	/// <summary>
	/// BGMボリューム設定値取得
	/// </summary>
	public int getBGMVolumeSetting(){
		// Returns the raw stored level; getBGMVolume converts it to a 0..1 multiplier.
		return saveData.getGameData ("system","option","BGMVolume","int").getValueInt ();
	}

	/// <summary>
	/// BGMボリューム設定
	/// </summary>
	public void setBGMVolumeSetting(int val){
		saveData.setGameData ("system","option","BGMVolume","int",val.ToString ());
	}

	/// <summary>
	/// SEボリューム取得
	/// </summary>
	public float getSEVolume(){
		int seVolume = getSEVolumeSetting ();
		// Uses the same 0..4 scale as BGM, scaled by 0.6: setting 0 gives 0.6 and setting 3 gives
		// 0.24. Values outside 0..4 give 0.
		float rate = 0.6f;
		if (seVolume == 0) {
			return 1.0f * rate;
		} else if (seVolume == 1) {
			return 0.8f * rate;
		} else if (seVolume == 2) {
			return 0.6f * rate;
		} else if (seVolume == 3) {
			return 0.4f * rate;
		} else if (seVolume == 4) {
			return 0.2f * rate ;
		} else {
			return 0.0f;
		}
	}

	/// <summary>
	/// SEボリューム設定値取得
	/// </summary>
	public int getSEVolumeSetting(){
		return saveData.getGameData ("system","option","SEVolume","int").getValueInt ();
	}

	/// <summary>
	/// SEボリューム設定
	/// </summary>
	public void setSEVolumeSetting(int val){
		saveData.setGameData ("system","option","SEVolume","int",val.ToString ());
	}

	/// <summary>
	/// FPS設定値取得
	/// 0:60,1:50,2:40,3:30
	/// </summary>
	public int getFPSSetting(){
		return saveData.getGameData ("system","option","fps","int").getValueInt ();
	}

	/// <summary>
	/// FPS設定
	/// </summary>
	public void setFPSSetting(int setting){
		saveData.setGameData ("system","option","fps","int",setting.ToString ());
	}

	/// <summary>
	/// FPS設定値取得
	/// </summary>
	public int getFPSSettingValue(){
		// Settings 0, 1 and 2 give 60, 50 and 40; every other value, including a negative one,
		// falls through to 30.
		int val = 60;
		int fpsSetting = getFPSSetting ();
		if(fpsSetting == 0){
			val = 60;
		}else if(fpsSetting == 1){
			val = 50;
		}else if(fpsSetting == 2){
			val = 40;
		}else{
			val = 30;
		}
		return val;
	}

	/// <summary>
	/// SNSアクセス設定値取得
	/// 0:non 1:exp 2:all
	/// </summary>
	public int getSNSSetting(){
		return saveData.getGameData ("system","option","snsvisble","int").getValueInt ();
	}

	/// <summary>
	/// SNSアクセス設定
	/// </summary>
	public void setSNSSetting(int setting){
		saveData.setGameData ("system","option","snsvisble","int",setting.ToString ());
	}

	/// <summary>
	/// 不正ユーザーフラグ取得
	/// </summary>
	public bool isMBUnfairUserFlag(){
		// Bools are stored as bool.ToString text under the string type and read back with
		// getValueBool.
		return saveData.getGameData ("MBSystem","User","MBUnfairUserFlag","string").getValueBool ();
	}

	/// <summary>
	/// 不正ユーザーフラグを設定
	/// </summary>
	public void setMBUnfairUserFlag(bool flag){
		saveData.setGameData ("MBSystem","User","MBUnfairUserFlag","string",flag.ToString ());
	}

	/// <summary>
	/// ---MB---
	/// MBUserObjectIdを取得
	/// </summary>
	public string getMBUserObjectId(){
		return saveData.getGameData ("MBSystem","User","MBUserObjectId","string").getValueString ();
	}

	/// <summary>
	/// ---MB---
	/// MBUserObjectIdを設定
	/// </summary>
	public void setMBUserObjectId(string objId){
		saveData.setGameData ("MBSystem","User","MBUserObjectId","string",objId);
	}

	/// <summary>
	/// ---MB---
	/// userIdを取得
	/// </summary>
	public string getMBUserId(){
		return saveData.getGameData ("MBSystem","User","userId","string").getValueString ();
	}

	/// <summary>
	/// ---MB---
	/// userIdを設定
	/// </summary>
	public void setMBUserId(string userId){
		saveData.setGameData ("MBSystem","User","userId","string",userId);
	}

	/// <summary>
	/// ---MB---
	/// Passを取得
	/// </summary>
	public string getMBPass(){
		return saveData.getGameData ("MBSystem","User","pass","string").getValueString ();
	}

	/// <summary>
	/// ---MB---
	/// Passを設定
	/// </summary>
	public void setMBPass(string pass){
		saveData.setGameData ("MBSystem","User","pass","string",pass);
	}

	/// <summary>
	/// 新規登録試行回数取得
	/// </summary>
	public int getSignUpCnt(){
		return saveData.getGameData ("system","User","signupcnt","int").getValueInt ();
	}

	/// <summary>
	/// 新規登録試行回数設定
	/// </summary>
	public void setSignUpCnt(int cnt){
		// Concatenating with the empty string turns the count into its decimal text, as ToString
		// does in other setters.
		saveData.setGameData ("system","User","signupcnt","int",""+cnt);
	}

	/// <summary>
	/// 前回の新規登録時刻(ローカルベース)を取得
	/// </summary>
	public string getSignUpDateTimeLocal(){
		return saveData.getGameData ("MBSystem","User","LastSignUpDateTimeLocal","string").getValueString ();
	}

	/// <summary>
	/// 前回の新規登録時刻(ローカルベース)を設定
	/// </summary>
	public void setSignUpDateTimeLocal(string time){
		saveData.setGameData ("MBSystem","User","LastSignUpDateTimeLocal","string",time);
	}

	/// <summary>
	/// 新規登録のNGユーザー取得
	/// </summary>
	public string getSignUpNGUser(){
		return saveData.getGameData ("system","User","nguser","string").getValueString ();
	}

	/// <summary>
	/// 新規登録のNGユーザー取得
	/// </summary>
	public List<string> getSignUpNGUserToList(){
		string list = getSignUpNGUser ();
		// The stored value is a single comma-separated string of ids.
		return StringUtil.toStringList (list,new char[]{ ',' });
	}

	/// <summary>
	/// 新規登録のNGユーザーを設定
	/// </summary>
	public void setSignUpNGUser(string liststr){
		saveData.setGameData ("system","User","nguser","string",""+liststr);
	}

	/// <summary>
	/// 新規登録のNGユーザーを追加
	/// </summary>
	public void addSignUpNGUser(string id){
		// Reads, appends and rewrites the whole string. There is no duplicate check, so adding the
		// same id twice stores it twice.
		List<string> list = getSignUpNGUserToList ();
		list.Add (id);
		setSignUpNGUser (StringUtil.toListString (list,","));
	}

	/// <summary>
	/// MBキャラクターデータ送信日を取得
	/// </summary>
	public int getMBSendCharaDataDate(){
		return saveData.getGameData ("MBSystem","Data","SendCharaDataDate","int").getValueInt ();
	}

	/// <summary>
	/// MBキャラクターデータ送信日を設定
	/// </summary>
	public void setMBSendCharaDataDate(int date){
		saveData.setGameData ("MBSystem","Data","SendCharaDataDate","int",""+date);
	}

	/// <summary>
	/// キャラクターデータの最新更新日時を取得
	/// </summary>
	public string getMBCharaDataUpdateDateTime(){
		return saveData.getGameData ("MBSystem","Data","UpdateDateTime","string").getValueString ();
	}

	/// <summary>
	/// キャラクターデータの最新更新日時を設定
	/// </summary>
	public void setMBCharaDataUpdateDateTime(string time){
		saveData.setGameData ("MBSystem","Data","UpdateDateTime","string",time);
	}

	/// <summary>
	/// 前回データベースにアクセスした日時を取得
	/// </summary>
	public string getMBLastAccessDateTime(){
		return saveData.getGameData ("MBSystem","Data","LastAccessDateTime","string").getValueString ();
	}

	/// <summary>
	/// 前回データベースにアクセスした日時を設定
	/// </summary>
	public void setMBLastAccessDateTime(string time){
		saveData.setGameData ("MBSystem","Data","LastAccessDateTime","string",time);
	}




	/// <summary>
	/// 前回データベースにアクセスした日時(ローカルベース)を取得
	/// </summary>
	public string getMBLastAccessDateTimeLocal(){
		return saveData.getGameData ("MBSystem","Data","LastAccessDateTimeLocal","string").getValueString ();
	}

	/// <summary>
	/// 前回データベースにアクセスした日時(ローカルベース)を設定
	/// </summary>
	public void setMBLastAccessDateTimeLocal(string time){
		saveData.setGameData ("MBSystem","Data","LastAccessDateTimeLocal","string",time);
	}



	/// <summary>
	/// 伝説のアクセス時刻(ローカルベース)を取得
	/// </summary>
	public string getMBLastAccessDateTimeLocalLegend(){
		return saveData.getGameData ("MBSystem","Data","LastAccessDateTimeLocalLegend","string").getValueString ();
	}

	/// <summary>
	/// 伝説のアクセス時刻(ローカルベース)を設定
	/// </summary>
	public void setMBLastAccessDateTimeLocalLegend(string time){
		saveData.setGameData ("MBSystem","Data","LastAccessDateTimeLocalLegend","string",time);
	}




	/// <summary>
	/// 前回ログインした日時(ローカルベース)を取得
	/// </summary>
	public string getMBLastLoginDateTimeLocal(){
		return saveData.getGameData ("MBSystem","Data","LastLoginDateTimeLocal","string").getValueString ();
	}

	/// <summary>
	/// 前回ログインした日時(ローカルベース)を設定
	/// </summary>
	public void setMBLastLoginDateTimeLocal(string time){
		saveData.setGameData ("MBSystem","Data","LastLoginDateTimeLocal","string",time);
	}

	/// <summary>
	/// 前回のデータベースアクセス時のバトル数を取得
	/// </summary>
	public int getMBLastAccessBattleCnt(){
		return saveData.getGameData ("MBSystem","Data","LastAccessBattleCnt","int").getValueInt ();
	}

	/// <summary>
	/// 前回のデータベースアクセス時のバトル数を設定
	/// </summary>
	public void setMBLastAccessBattleCnt(int cnt){
		saveData.setGameData ("MBSystem","Data","LastAccessBattleCnt","int",""+cnt);
	}

	/// <summary>
	/// 累計バトル数を取得
	/// </summary>
	public int getAllBattleCnt(){
		return saveData.getGameData ("system","data","AllBattleCnt","int").getValueInt ();
	}

	/// <summary>
	/// 累計バトル数を設定
	/// </summary>
	public void setAllBattleCnt(int cnt){
		saveData.setGameData ("system","data","AllBattleCnt","int",""+cnt);
	}

	/// <summary>
	/// 選択状態のキャラクターを取得
	/// </summary>
	public string getSelectCharaList(){
		return saveData.getGameData ("system","data","SelectCharaList","string").getValueString ();
	}

	/// <summary>
	/// 選択状態のキャラクターを取得
	/// </summary>
	public int getSelectCharaListById(int id){
		string list = getSelectCharaList ();
		// SelectCharaList is a colon-separated list of ints indexed by slot. An index past the end
		// reads as 0, so "4:9" with id 3 gives 0.
		List<int> decklist = StringUtil.toIntList (list,new char[]{ ':' });
		if (id < decklist.Count) {
			return decklist [id];
		}
		return 0;
	}

	/// <summary>
	/// 選択状態のキャラクターを設定
	/// </summary>
	public void setSelectCharaList(string liststr){
		saveData.setGameData ("system","data","SelectCharaList","string",liststr);
	}

	/// <summary>
	/// 選択状態のキャラクターを設定
	/// </summary>
	public void setSelectCharaListById(int id, int val){
		string list = getSelectCharaList ();
		List<int> decklist = StringUtil.toIntList (list,new char[]{ ':' });
		if (id < decklist.Count) {
			decklist[id] = val;
		}else{
			// Pads with zeros up to id before storing the value, so setting id 3 to 7 on "4:9"
			// stores "4:9:0:7".
			for (int i = decklist.Count; i <= id; i++) {
				decklist.Add (0);
			}
			decklist[id] = val;
		}
		//--
		setSelectCharaList(StringUtil.toListString(decklist,":"));
	}

	/// <summary>
	/// ボーナスポイントを取得
	/// </summary>
	public int getBonusPoint(){
		return saveData.getGameData ("system","data","BonusPoint","int").getValueInt ();
	}

	/// <summary>
	/// ボーナスポイントを設定
	/// </summary>
	public void setBonusPoint(int point){
		saveData.setGameData ("system","data","BonusPoint","int",point.ToString());
	}

	/// <summary>
	/// ゲーム速度を取得
	/// </summary>
	public int getGameTimeSpeed(){
		return saveData.getGameData ("system","option","GameTimeSpeed","int").getValueInt ();
	}

	/// <summary>
	/// ゲーム速度を設定
	/// </summary>
	public void setGameTimeSpeed(int speed){
		saveData.setGameData ("system","option","GameTimeSpeed","int",""+speed);
	}

	/// <summary>
	/// ゲーム暦自動更新を取得
	/// </summary>
	public int getGameDateRate(){
		int speed = getGameTimeSpeed();
		// Clamps the speed setting to 0..2 and adds 1, giving a rate of 1 to 3: a stored 5 gives
		// 3, and -1 gives 1.
		speed = speed >=0 ? speed : 0;
		speed = speed <=2 ? speed : 2;
		return 1 + speed;
	}

	/// <summary>
	/// クリア回数
	/// </summary>
	public int getClearCnt(){
		return saveData.getGameData ("system","data","ClearCnt","int").getValueInt ();
	}

	/// <summary>
	/// クリア回数を設定
	/// </summary>
	public void setClearCnt(int cnt){
		saveData.setGameData ("system","data","ClearCnt","int",""+cnt);
	}

	/// <summary>
	/// 戦闘演出待ちフラグ
	/// </summary>
	public bool isBattleActionWait(){
		return saveData.getGameData ("system","option","battleActionWait","string").getValueBool ();
	}

	/// <summary>
	/// 戦闘演出待ちフラグ
	/// </summary>
	public void setBattleActionWait(bool flag){
		saveData.setGameData ("system","option","battleActionWait","string",flag.ToString ());
	}

	/// <summary>
	/// チュートリアルのステータス
	/// </summary>
	public string getTutorialStatus(){
		return saveData.getGameData ("system","tutorial","status","string").getValueString ();
	}

	/// <summary>
	/// チュートリアルのステータスを取得
	/// </summary>
	public int getTutorialStatusById(int id){
		string list = getTutorialStatus ();
		// Tutorial status uses the same colon-separated int list as the character selection, and
		// unset entries read as 0.
		List<int> itemlist = StringUtil.toIntList (list,new char[]{ ':' });
		if (id < itemlist.Count) {
			return itemlist [id];
		}
		return 0;
	}

	/// <summary>
	/// チュートリアルのステータスを設定
	/// </summary>
	public void setTutorialStatus(string liststr){
		saveData.setGameData ("system","tutorial","status","string",liststr);
	}

	/// <summary>
	/// チュートリアルのステータスを設定
	/// </summary>
	public void setTutorialStatusById(int id, int val){
		string list = getTutorialStatus ();
		List<int> itemlist = StringUtil.toIntList (list,new char[]{ ':' });
		if (id < itemlist.Count) {
			itemlist[id] = val;
		}else{
			// Uses the same zero padding as setSelectCharaListById, so a higher id grows the list
			// with 0 entries first.
			for (int i = itemlist.Count; i <= id; i++) {
				itemlist.Add (0);
			}
			itemlist[id] = val;
		}
		//--
		setTutorialStatus(StringUtil.toListString(itemlist,":"));
	}

}
