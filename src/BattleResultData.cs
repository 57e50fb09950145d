using System;



/// <summary>
/// バトル結果データ（結果一覧の1行）
/// </summary>
[Serializable]
public class BattleResultData : BaseData
{
	/// <summary>結果ID</summary>
	public int ID { get; set; }
	/// <summary>結果名</summary>
	public string Name { get; set; }
	/// <summary>アイコン（system/icon の絵柄）</summary>
	public int Icon { get; set; }
	/// <summary>基本EXPに対する割合（%）</summary>
	public int Rate { get; set; }



	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>バトル結果</returns>
	public static BattleResultData create()
	{
		BattleResultData data = new BattleResultData();
		return data;
	}
}
