/*
 * Converts character and boss-battle records between the game's CharaData and BossBattleData
 * objects and NCMBObject records, and writes and reads timestamps in one fixed text pattern.
 * Character conversions can run an optional validator, and they return null when it rejects the
 * record.
 */
using UnityEngine;
using NCMB;
using System;
using System.Globalization;

public class MBUtil {
	
	/// <summary>
	/// Copies each stat, path, list string and rank field under a key that matches its property
	/// name. The new NCMBObject's ObjectId goes to the validator together with the source data.
	/// </summary>
	public static NCMBObject toMBCharaData(CharaData cd, MBCharaDataValidate cdValidate){
		NCMBObject data = new NCMBObject("CharaData");
		data.Add ("Name", cd.Name);
		data.Add ("MAX_HP", cd.MAX_HP);
		data.Add ("MAX_SP", cd.MAX_SP);
		data.Add ("ATK", cd.ATK);
		data.Add ("DEF", cd.DEF);
		data.Add ("SP_KAIHUKU", cd.SP_KAIHUKU);
		data.Add ("KAIHI", cd.KAIHI);
		data.Add ("HIT", cd.HIT);
		data.Add ("CRITICAL", cd.CRITICAL);
		data.Add ("FilePath", cd.FilePath);
		data.Add ("FilePath_Chara", cd.FilePath_Chara);
		data.Add ("SpriteNum", cd.SpriteNum);
		data.Add ("AITYPE", cd.AITYPE);
		data.Add ("SKILL_LIST_STRING", cd.SKILL_LIST_STRING);
		data.Add ("ITEM_LIST_STRING", cd.ITEM_LIST_STRING);
		data.Add ("LV_OF_SKILL_LIST_STRING", cd.LV_OF_SKILL_LIST_STRING);
		data.Add ("RankPoint", cd.RankPoint);
		data.Add ("Rank", cd.Rank);
		data.Add ("Date", cd.Date);
		data.Add ("Legend", cd.Legend);
		data.Add ("AI_ANALYSIS_STRING", cd.AI_ANALYSIS_STRING);

		if (cdValidate != null) {
			if(cdValidate.validateCharaData(data.ObjectId, cd) == false){
				return null;
			}
		}

		return data;
	}

	/// <summary>
	/// All reads and the validator call sit inside one try. If any value fails to convert, or the
	/// validator throws, the method returns null instead of a partly filled character.
	/// </summary>
	public static CharaData toCharaData(NCMBObject obj, MBCharaDataValidate cdValidate){
		CharaData cd = CharaData.create ();

		try {
			cd.Name = System.Convert.ToString (obj ["Name"]);
			cd.MAX_HP = System.Convert.ToInt32 (obj ["MAX_HP"]);
			cd.MAX_SP = System.Convert.ToInt32 (obj ["MAX_SP"]);
			cd.ATK = System.Convert.ToInt32 (obj ["ATK"]);
			cd.DEF = System.Convert.ToInt32 (obj ["DEF"]);
			cd.SP_KAIHUKU = System.Convert.ToInt32 (obj ["SP_KAIHUKU"]);
			cd.KAIHI = System.Convert.ToInt32 (obj ["KAIHI"]);
			cd.HIT = System.Convert.ToInt32 (obj ["HIT"]);
			cd.CRITICAL = System.Convert.ToInt32 (obj ["CRITICAL"]);
			cd.FilePath = System.Convert.ToString (obj ["FilePath"]);
			cd.FilePath_Chara = System.Convert.ToString (obj ["FilePath_Chara"]);
			cd.SpriteNum = System.Convert.ToInt32 (obj ["SpriteNum"]);
			cd.AITYPE = System.Convert.ToInt32 (obj ["AITYPE"]);
			cd.SKILL_LIST_STRING = System.Convert.ToString (obj ["SKILL_LIST_STRING"]);
			cd.ITEM_LIST_STRING = System.Convert.ToString (obj ["ITEM_LIST_STRING"]);
			cd.LV_OF_SKILL_LIST_STRING = System.Convert.ToString (obj ["LV_OF_SKILL_LIST_STRING"]);
			cd.RankPoint = System.Convert.ToInt32 (obj ["RankPoint"]);
			cd.Rank = System.Convert.ToInt32 (obj ["Rank"]);
			cd.Date = System.Convert.ToInt32 (obj ["Date"]);
			cd.Legend = System.Convert.ToBoolean (obj ["Legend"]);
			cd.AI_ANALYSIS_STRING = System.Convert.ToString (obj ["AI_ANALYSIS_STRING"]);

			cd.UserId = System.Convert.ToString (obj ["UserId"]);
			cd.Ver = System.Convert.ToString (obj ["Ver"]);

			if(cdValidate != null){
				if(cdValidate.validateCharaData(obj.ObjectId, cd) == false){
					return null;
				}
			}

		} catch {
			return null;
		}

		// These runtime fields are set only after the record passes. HP starts full, so a MAX_HP
		// of 120 gives an HP of 120. SP always starts at 50, whatever MAX_SP is.
		cd.HP = cd.MAX_HP;
		cd.SP = 50;
		cd.CharaName = cd.Name;

		return cd;
	}

	public static NCMBObject toMBBossBattleData(BossBattleData data){
		NCMBObject d = new NCMBObject ("BossBattleData");
		d.Add ("RecordTypeId", data.RecordTypeId);
		d.Add ("Damege", data.Damege);
		// A null string is stored as empty, so the record always holds all three keys with string
		// values.
		d.Add ("CHARA_ID", data.CHARA_ID != null ? data.CHARA_ID : string.Empty);
		d.Add ("PARAM_STRING", data.PARAM_STRING != null ? data.PARAM_STRING : string.Empty);
		d.Add ("LEARNING_SKILL_LIST_STRING", data.LEARNING_SKILL_LIST_STRING != null ? data.LEARNING_SKILL_LIST_STRING : string.Empty);
		return d;
	}

	/// <summary>
	/// There is no try here, so a conversion failure reaches the caller, unlike in toCharaData.
	/// </summary>
	public static BossBattleData toBossBattleData(NCMBObject obj){
		BossBattleData d = BossBattleData.create ();
		d.RecordTypeId = Convert.ToInt32(obj ["RecordTypeId"]);
		d.Damege = Convert.ToInt32(obj ["Damege"]);

		d.CHARA_ID = Convert.ToString(obj ["CHARA_ID"]);
		d.PARAM_STRING = Convert.ToString(obj ["PARAM_STRING"]);
		d.LEARNING_SKILL_LIST_STRING = Convert.ToString(obj ["LEARNING_SKILL_LIST_STRING"]);

		return d;
	}

	/// <summary>
	/// fff writes milliseconds and zzz writes the UTC offset as a sign, hours, a colon and minutes.
	/// </summary>
	public static string toMBFormatDateTime( DateTime dt ){
		// The invariant culture is passed, so its Gregorian calendar and separators apply when
		// formatting.
		return dt.ToString ("yyyy-MM-ddTHH:mm:ss.fffzzz", DateTimeFormatInfo.InvariantInfo);
	}

	/// <summary>
	/// ParseExact accepts only this exact pattern, so text from toMBFormatDateTime reads back, and
	/// any other layout throws FormatException. With DateTimeStyles.None, the parsed offset is
	/// applied and the result comes back as local time.
	/// </summary>
	public static DateTime toDateTimeMBFormat( string datetime ) {
		DateTime jdt = DateTime.ParseExact (datetime, "yyyy-MM-ddTHH:mm:ss.fffzzz", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None);
		return jdt;
	}
}
