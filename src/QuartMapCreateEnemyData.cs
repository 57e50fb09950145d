/*
 * Row that describes enemy and item setup for a map: minimum and maximum counts, source strings,
 * four item strings, BGM and a background sprite. EnemyList and ItemList are public fields rather
 * than properties, and every instance, including those from create, starts with both lists empty.
 */
using System;
using System.Collections.Generic;



/// <summary>
/// 構想マップ敵データ
/// </summary>
[Serializable]
public class QuartMapCreateEnemyData : BaseData
{
	/// <summary>構想マップ敵ID</summary>
	public int ID { get; set; }
	/// <summary>構想マップ敵名</summary>
	public string Name { get; set; }
	public string Label { get; set; }
	public int EnemySizeMin { get; set; }
	public int EnemySizeMax { get; set; }
	public string EnemyStr { get; set; }
	public int ItemSizeMin { get; set; }
	public int ItemSizeMax { get; set; }
	public string ItemStr_0 { get; set; }
	public string ItemStr_1 { get; set; }
	public string ItemStr_2 { get; set; }
	public string ItemStr_3 { get; set; }
	public string BGM { get; set; }

	public string BackSprite { get; set; }
	/// <summary>
	/// The initializer runs per instance, so each row gets its own list, and callers can Add
	/// without a null check.
	/// </summary>
	public List<int> EnemyList = new List<int>();
	public List<int> ItemList  = new List<int>();
	

	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>構想マップ敵</returns>
	public static QuartMapCreateEnemyData create()
	{
		QuartMapCreateEnemyData data = new QuartMapCreateEnemyData();
		return data;
	}
}
