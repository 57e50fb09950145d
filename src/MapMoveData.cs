/*
 * Map move row that links a MapID to a destination map name and a MovePos string; create returns a
 * blank instance for loaders that call it by reflection.
 */
using System;



/// <summary>
/// マップ移動データ
/// </summary>
[Serializable]
public class MapMoveData : BaseData
{
	/// <summary>マップ移動ID</summary>
	public int ID { get; set; }
	/// <summary>マップ移動名</summary>
	public string Name { get; set; }
	public int MapID { get; set; }
	public string MoveMapName { get; set; }
	public string MovePos { get; set; }
	
	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>マップ移動</returns>
	public static MapMoveData create()
	{
		MapMoveData data = new MapMoveData();
		return data;
	}
	
}
