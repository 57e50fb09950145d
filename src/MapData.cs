/*
 * Map row with an ID, a name, x and y integers, an icon number, a MapType code and a background
 * sprite name; create returns a blank instance for reflective table loading.
 */
using System;



/// <summary>
/// マップデータ
/// </summary>
[Serializable]
public class MapData : BaseData
{
	/// <summary>マップID</summary>
	public int ID { get; set; }
	/// <summary>マップ名</summary>
	public string Name { get; set; }

	public int x { get; set; }
	public int y { get; set; }
	public int icon { get; set; }
	public int MapType { get; set; }

	public string BackSprite { get; set; }

	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>マップ</returns>
	public static MapData create()
	{
		MapData data = new MapData();
		return data;
	}
	
}
