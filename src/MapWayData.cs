/*
 * Route row that joins a start and an end map data ID with float distance and rota values; create
 * returns a blank instance for reflective table loading.
 */
using System;



/// <summary>
/// マップ経路データ
/// </summary>
[Serializable]
public class MapWayData : BaseData
{
	/// <summary>マップ経路ID</summary>
	public int ID { get; set; }
	/// <summary>マップ経路名</summary>
	public string Name { get; set; }
	public int startMapDataID { get; set;}
	public int endMapDataID { get; set; }
	public float distance { get; set; }
	public float rota { get; set; }
	
	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>マップ経路</returns>
	public static MapWayData create()
	{
		MapWayData data = new MapWayData();
		return data;
	}
	
}
