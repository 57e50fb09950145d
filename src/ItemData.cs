/*
 * Item row with an icon number, a TYPE code, stat values such as HP, ATK and DEF, GOLD, RARE, a
 * result flag and HELP text. The auto-properties have no checks, so table values are stored as
 * given; create returns a blank instance.
 */
using System;



/// <summary>
/// アイテムデータ
/// </summary>
[Serializable]
public class ItemData : BaseData
{
	/// <summary>アイテムID</summary>
	public int ID { get; set; }
	/// <summary>アイテム名</summary>
	public string Name { get; set; }
	public int Icon { get; set; }
	public int TYPE { get; set; }
	public int HP { get; set; }
	public int ATK { get; set; }
	public int DEF { get; set; }
	public int SP_KAIHUKU { get; set; }
	public int KAIHI { get; set; }
	public int HIT { get; set; }
	public int CRITICAL { get; set; }
	public int ADD_EFFECT { get; set; }
	public int GOLD { get; set; }
	public int RARE { get; set; }
	public bool IsResultGet { get; set; }

	public string HELP { get; set; }

	

	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>アイテム</returns>
	public static ItemData create()
	{
		ItemData data = new ItemData();
		return data;
	}
	
}
