/*
 * Loads a character table from local game data and collects the skill and item IDs the user owns.
 * It then checks a CharaData record field by field before that record is sent to or received from
 * the MB server. create calls init, which fills a character map keyed by FilePath_Chara and two ID
 * sets; validateCharaData then reads those tables through private helper methods. Each failed
 * check adds a message, all messages are logged together, and one bool reports whether the record
 * passed. The tables match the UserData given at creation, so they go stale if the user's skills
 * or items change later.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/**
 * MBとやり取りするキャラデータのバリデートを行う
 */
public class MBCharaDataValidate {
	//キャラクター一覧
	private Dictionary <string, SelectCharaData> SelectCharaDataMap	= new Dictionary <string, SelectCharaData>();
	//スキルのId一覧
	private HashSet <int> skillDataIdSet	= new HashSet <int>();
	//アイテムのId一覧
	private HashSet <int> itemDataIdSet		= new HashSet <int>();

	/**
	 * インスタンスを作る
	 */
	public static MBCharaDataValidate create(UserData userData){
		// The instance is usable only after init, since validateFileText and the skill and item
		// list checks read the tables that init fills.
		MBCharaDataValidate fadeLayer = new MBCharaDataValidate();
		fadeLayer.init(userData);
		return fadeLayer;
	}

	/**
	 * 初期化
	 */
	private void init(UserData userData){
		//キャラクター一覧
		string INFO_DATA_NAME		= "SelectCharaData";
		string INFO_FILE_PATH		= "data/" + INFO_DATA_NAME;
		DataAccess <SelectCharaData> infoAccess	= new DataAccess <SelectCharaData>(INFO_DATA_NAME, INFO_FILE_PATH, true);
		List <SelectCharaData> infoList					= infoAccess.getData();
		SelectCharaDataMap.Clear();
		foreach(SelectCharaData scd in infoList){
			// When two entries share the same FilePath_Chara, the first one is kept and later ones
			// are skipped, so Dictionary.Add never throws on a duplicate key.
			if(SelectCharaDataMap.ContainsKey(scd.FilePath_Chara) == false){
				SelectCharaDataMap.Add(scd.FilePath_Chara, scd);
			}
		}
		//スキルのID一覧
		skillDataIdSet.Clear();
		// Because -1 is in the set, an empty skill slot stored as -1 passes the membership test in
		// validateListIntValue even though no owned skill has that ID.
		skillDataIdSet.Add(-1); //-1は初期値になるので先に格納しておく
		foreach(int key in userData.SkillDataMap.Keys){
			SkillData tSkillData	= userData.SkillDataMap[key];
			//ID未加工のスキルがサーバに保存されることを防ぐために、データの正当性をチェック
			if(tSkillData == null ||
				 tSkillData.Name == null ||
				 string.Empty.Equals(tSkillData.Name)){
				// A skill whose Name is null or empty is left out of the set, so any skill list
				// that points to it fails validation.
				continue;
			}
			if(skillDataIdSet.Contains(tSkillData.ID) == false){
				skillDataIdSet.Add(tSkillData.ID);
			}
		}
		//アイテムのID一覧
		itemDataIdSet.Clear();
		// Same rule as for skills: an empty item slot of -1 always passes, and items with a null
		// or empty Name are left out.
		itemDataIdSet.Add(-1); //-1は初期値になるので先に格納しておく
		foreach(ItemData itemData in userData.ItemDataList){
			//ID未加工のアイテムがサーバに保存されることを防ぐために、データの正当性をチェック
			if(itemData == null ||
				 itemData.Name == null ||
				 string.Empty.Equals(itemData.Name)){
				continue;
			}
			if(itemDataIdSet.Contains(itemData.ID) == false){
				itemDataIdSet.Add(itemData.ID);
			}
		}
	}

	/**
	 * キャラデータの妥当性チェック
	 */
	public bool validateCharaData(string objectId, CharaData cd){
		//戻り値
		bool ans	= true;
		//エラーコードリスト
		List <string> errCodeList	= new List <string>();
		//チェック

		//文字列
		if(! validateNameValue(cd.Name, 8)){
			// A failed check clears ans but the method carries on, so one call reports every bad
			// field rather than stopping at the first.
			ans				= false;
			errCodeList.Add("Nameが不正");
		}
		// validateNameValue accepts null, so a missing Name or UserId passes; only strings that
		// are too long (over 8 or 10 characters) or contain a comma fail.
		if(! validateNameValue(cd.UserId, 10)){
			ans				= false;
			errCodeList.Add("UserIdが不正");
		}
		//HP
		if(! validateIntValue(cd.MAX_HP, 10, 999)){
			ans				= false;
			errCodeList.Add("MAX_HPが不正");
		}
		//SP
		if(! validateIntValue(cd.MAX_SP, 0, 99)){
			ans				= false;
			errCodeList.Add("MAX_SPが不正");
		}
		//攻撃力
		if(! validateIntValue(cd.ATK, 1, 99)){
			ans				= false;
			errCodeList.Add("ATKが不正");
		}
		//防御力
		if(! validateIntValue(cd.DEF, 1, 99)){
			ans				= false;
			errCodeList.Add("DEFが不正");
		}
		//SP回復力
		if(! validateIntValue(cd.SP_KAIHUKU, 1, 99)){
			ans				= false;
			errCodeList.Add("SP_KAIHUKUが不正");
		}
		//回避力
		if(! validateIntValue(cd.KAIHI, 1, 99)){
			ans				= false;
			errCodeList.Add("KAIHIが不正");
		}
		//命中力
		if(! validateIntValue(cd.HIT, 1, 99)){
			ans				= false;
			errCodeList.Add("HITが不正");
		}
		//クリティカル値
		if(! validateIntValue(cd.CRITICAL, 0, 50)){
			ans				= false;
			errCodeList.Add("CRITICALが不正");
		}
		//スキル
		string ermsg	= string.Empty;
		// ermsg is overwritten by each list check, so each message carries the reason from its own
		// call.
		if(! validateListIntValue(cd.SKILL_LIST_STRING, "SKILL_LIST_STRING", true, out ermsg)){
			ans				= false;
			errCodeList.Add("SKILL_LIST_STRINGが不正(" + ermsg + ")");
		}
		//アイテム
		if(! validateListIntValue(cd.ITEM_LIST_STRING, "ITEM_LIST_STRING", true, out ermsg)){
			ans				= false;
			errCodeList.Add("ITEM_LIST_STRINGが不正(" + ermsg + ")");
		}
		//習得レベルコレクション
		if(! validateListIntValue(cd.LV_OF_SKILL_LIST_STRING, "LV_OF_SKILL_LIST_STRING", true, out ermsg)){
			ans				= false;
			errCodeList.Add("LV_OF_SKILL_LIST_STRINGが不正(" + ermsg + ")");
		}
		//AI解析結果
		if(! validateListIntValue(cd.AI_ANALYSIS_STRING, "AI_ANALYSIS_STRING", true, out ermsg)){
			ans				= false;
			errCodeList.Add("AI_ANALYSIS_STRINGが不正(" + ermsg + ")");
		}
		//ランク
		if(! validateIntValue(cd.Rank, 0, 5)){
			ans				= false;
			errCodeList.Add("Rankが不正");
		}
		//ランクポイント
		if(! validateIntValue(cd.RankPoint, 0, 100)){
			ans				= false;
			errCodeList.Add("RankPointが不正");
		}
		//上げ可能レベルカウント
		if(! validateIntValue(cd.Date, 0, 100)){
			ans				= false;
			errCodeList.Add("Dateが不正");
		}
		//伝説フラグ
		if(cd.Rank < 5 && cd.Legend){
			// Legend is allowed only at Rank 5; for example, Rank 4 with Legend true fails here
			// even though Rank 4 is within its own range.
			ans				= false;
			errCodeList.Add("Legendが不正");
		}
		//AITYPE
		if(! validateIntValue(cd.AITYPE, 0, 0)){
			// min and max are both 0, so AITYPE must be exactly 0.
			ans				= false;
			errCodeList.Add("AITYPEが不正");
		}
		//ファイルパス
		if(! validateFileText(cd.FilePath_Chara, cd.FilePath, cd.SpriteNum)){
			// This fails unless both paths are non-null and FilePath_Chara names a known entry
			// whose FilePath and SpriteNum match the record.
			ans				= false;
			errCodeList.Add("FilePath or FilePath_Chara or SpriteNumが不正");
		}
		//エラーが発生している場合はログにキャラ名とエラーメッセージを表示
		if(errCodeList.Count > 0){
			// The log starts with objectId, followed by one line for each failed check.
			string errMsg	= string.Empty + objectId + " が不正データとして検出されました。\n";
			foreach(string err in errCodeList){
				errMsg		+= (err + "\n");
			}
			Debug.Log(errMsg);
		}
		//結果を返す
		return ans;
	}

	/**
	 * 数値の妥当性チェック
	 */
	private bool validateIntValue(int val, int min, int max){
		// Both bounds are inclusive: (5, 0, 5) returns true and (6, 0, 5) returns false.
		if(val > max){
			return false;
		}
		if(val < min){
			return false;
		}
		return true;
	}

	/**
	 * 名前の妥当性チェック
	 */
	private bool validateNameValue(string text, int maxLen){
		if(text != null && text.Length > maxLen){
			return false;
		}
		if(text != null && text.Contains(",")){
			return false;
		}
		return true;
	}

	/**
	 *整数リストの妥当性チェック
	 */
	private bool validateListIntValue(string text, string fieldName, bool valueCheck, out string err){
		err	= string.Empty;
		try{
			if(valueCheck){
				if ("SKILL_LIST_STRING".Equals(fieldName)) {
					//スキルなら12要素固定
					List <int> dlist 	= StringUtil.toIntList(text, ':');
					if(dlist.Count < 12|| dlist.Count > 12){
						err				= "数が少ない または 多い";
						return false;
					}
					foreach(int did in dlist){
						if(skillDataIdSet.Contains(did) == false){
							err				= "値が存在しない";
							return false;
						}
					}
				}else if("ITEM_LIST_STRING".Equals(fieldName)){
					//アイテムなら4要素固定
					List <int> dlist	 	= StringUtil.toIntList(text, ':');
					if(dlist.Count < 4|| dlist.Count > 4){
						err				= "数が少ない または 多い";
						return false;
					}
					foreach(int did in dlist){
						if(itemDataIdSet.Contains(did) == false){
							err				= "値が存在しない";
							return false;
						}
					}
				}else if("LV_OF_SKILL_LIST_STRING".Equals(fieldName)){
					//習得レベルなら30～50要素
					List <int> dlist	 	= StringUtil.toIntList(text, ':');
					// The list must hold 30 to 50 values, each from -1 to 50; for example, 31
					// values with one 51 fails with "値が範囲外".
					if(dlist.Count < 30 || dlist.Count > 50){
						err				= "数が少ない または 多い";
						return false;
					}
					foreach(int did in dlist){
						if(did < -1 || did > 50){
							err				= "値が範囲外";
							return false;
						}
					}
				}else if("AI_ANALYSIS_STRING".Equals(fieldName)){
					//AIなら10要素固定
					List <int> dlist	 	= StringUtil.toIntList(text, ':');
					// The list must hold exactly 10 values, each from -1 to 100.
					if(dlist.Count < 10 || dlist.Count > 10){
						err				= "数が少ない または 多い";
						return false;
					}
					foreach(int did in dlist){
						if(did < -1 || did > 100){
							err				= "値が範囲外";
							return false;
						}
					}
				}else{
					//それ以外のリストは空の場合はOK
					if(text != null && string.Empty.Equals(text)){
						return true;
					}
					if(text != null && text.Contains(",")){
						err				= ",が含まれる";
						return false;
					}
					// The parsed list is not used; the call matters only because, if the
					// conversion throws, the catch below turns that into a failure.
					List <int> dlist	= StringUtil.toIntList(text, ':');
				}
			}else{
				//それ以外のリストは空の場合はOK
				if(text != null && string.Empty.Equals(text)){
					return true;
				}
				if(text != null && text.Contains(",")){
					err				= ",が含まれる";
					return false;
				}
				List <int> dlist			= StringUtil.toIntList(text, ':');
			}
		}catch{
			// Any exception inside the try, including one from toIntList, returns false with this
			// message.
			err				= "List<int>型に変換できない";
			return false;
		}
		return true;
	}

	/**
	 * バージョンの妥当性チェック
	 */
	private bool validateVersionText(string text){
		// An empty string and null both pass; any other text must parse as a float.
		if(text !=null && string.Empty.Equals(text)){
			return true;
		}
		float val	= 0;
		if(text != null && !float.TryParse(text, out val)){
			return false;
		}
		return true;
	}

	/**
	 * ファイルテキストの妥当性チェック
	 */
	private bool validateFileText(string filePath_chara, string filePath, int spriteNum){
		SelectCharaData scd	= null;
		if(filePath_chara == null || filePath == null){
			return false;
		}else if(SelectCharaDataMap.TryGetValue(filePath_chara, out scd)){
			if(!scd.FilePath.Equals(filePath) || scd.SpriteNum != spriteNum){
				return false;
			}
		}else{
			// A FilePath_Chara that is missing from SelectCharaDataMap fails.
			return false;
		}
		return true;
	}
}
