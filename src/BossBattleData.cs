using System;



/// <summary>
/// ボス戦データ（RecordTypeId 0 = 1戦分、1 = 集計）
/// </summary>
[Serializable]
public class BossBattleData : BaseData
{
	/// <summary>ID</summary>
	public int ID { get; set; }
	/// <summary>名前</summary>
	public string Name { get; set; }
	/// <summary>MBオブジェクトID</summary>
	public string MBObjectId { get; set; }
	/// <summary>MB更新日時</summary>
	public string MBUpdateDate { get; set; }
	/// <summary>記録の種類</summary>
	public int RecordTypeId { get; set; }
	/// <summary>ダメージ</summary>
	public int Damege { get; set; }
	/// <summary>キャラクタのMBオブジェクトID</summary>
	public string CHARA_ID { get; set; }
	/// <summary>能力値 "MAX_HP:ATK:DEF:HIT:KAIHI:SP_KAIHUKU:CRITICAL"</summary>
	public string PARAM_STRING { get; set; }
	/// <summary>習得スキル "id=回数:id=回数"</summary>
	public string LEARNING_SKILL_LIST_STRING { get; set; }



	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>ボス戦データ</returns>
	public static BossBattleData create()
	{
		BossBattleData data = new BossBattleData();
		return data;
	}

	/// <summary>
	/// 集計データとして初期化
	/// </summary>
	public void initSumData()
	{
		this.RecordTypeId = 1;
		this.Damege = 0;
		this.CHARA_ID = string.Empty;
		this.PARAM_STRING = string.Empty;
		this.LEARNING_SKILL_LIST_STRING = string.Empty;
	}
}
