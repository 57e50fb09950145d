/*
 * One opponent in the battle list, made with create() and filled through its public properties.
 * updateLv sets LV from a worked copy of a character whose added bonuses are folded into its base
 * stats.
 */
using System;



/// <summary>
/// 対戦相手データ（対戦相手一覧の1件）
/// </summary>
[Serializable]
public class BattleData : BaseData
{
	/// <summary>対戦ID</summary>
	public int ID { get; set; }
	/// <summary>表示名</summary>
	public string Name { get; set; }
	/// <summary>レベル</summary>
	public int LV { get; set; }
	/// <summary>ランク</summary>
	public int RANK { get; set; }
	/// <summary>キャラクタID（-1 はプレイヤー）</summary>
	public int CharaDataID { get; set; }
	/// <summary>イベントバトルID（-1 は通常の対戦）</summary>
	public int EventBattleDataID { get; set; }
	/// <summary>広告枠かどうか</summary>
	public bool IsADs { get; set; }
	/// <summary>更新日（null は表示しない、空文字は "---"）</summary>
	public string UpdateDate { get; set; }
	/// <summary>イベント文</summary>
	public string EventText { get; set; }
	/// <summary>イベント残り日数</summary>
	public int EventDate { get; set; }
	/// <summary>イベント挑戦可能回数</summary>
	public int EventCnt { get; set; }



	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>対戦相手</returns>
	public static BattleData create()
	{
		BattleData data = new BattleData();
		return data;
	}

	/// <summary>
	/// 装備アイテム込みのレベルを設定（対戦時と同じ計算、元のキャラクタは変えない）
	/// </summary>
	public void updateLv(CharaData cd, UserData ud)
	{
		// Stats are raised on work, the result of cd.clone(), not on cd itself.
		CharaData work = cd.clone();
		// ITEM_LIST is rebuilt from ITEM_LIST_STRING, split on ':', before updateAddData is
		// called.
		work.ITEM_LIST = StringUtil.toIntList(work.ITEM_LIST_STRING, ':');
		work.updateAddData(ud);
		// Each ADD_ value is added onto its base stat after updateAddData and before updateLv, so
		// updateLv runs on the raised stats.
		work.MAX_HP += work.ADD_HP;
		work.ATK += work.ADD_ATK;
		work.DEF += work.ADD_DEF;
		work.HIT += work.ADD_HIT;
		work.KAIHI += work.ADD_KAIHI;
		work.SP_KAIHUKU += work.ADD_SP_KAIHUKU;
		work.CRITICAL += work.ADD_CRITICAL;
		work.updateLv();
		// Only LV is copied back to this row.
		this.LV = work.LV;
	}
}
