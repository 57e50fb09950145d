/*
 * Map event row naming an event file, the map type and map ID it applies to, and a Probability
 * value; create returns a blank instance for loaders that call it by reflection.
 */
using System;



/// <summary>
/// マップイベントデータ
/// </summary>
[Serializable]
public class MapEventData : BaseData
{
	/// <summary>マップイベントID</summary>
	public int ID { get; set; }
	/// <summary>マップイベント名</summary>
	public string Name { get; set; }
	public string EventFile { get; set; }
	public int Condition_MapType { get; set; }
	public int Condition_MapID { get; set; }
	public int Probability { get; set; }
	
	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>マップイベント</returns>
	public static MapEventData create()
	{
		MapEventData data = new MapEventData();
		return data;
	}
	
}
