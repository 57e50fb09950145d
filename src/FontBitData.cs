/*
 * Font bit row that pairs an ID and TEXT with float X, Y, W and H values and an int INDEX; create
 * returns a blank instance for reflective table loading.
 */
using System;



/// <summary>
/// フォントビットデータ
/// </summary>
[Serializable]
public class FontBitData : BaseData
{
	/// <summary>フォントビットID</summary>
	public int ID { get; set; }
	
	public string TEXT { get; set; }

	public float X { get; set; }
	public float Y { get; set; }
	public float W { get; set; }
	public float H { get; set; }
	public int INDEX { get; set; }
	
	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>フォントビット</returns>
	public static FontBitData create()
	{
		FontBitData data = new FontBitData();
		return data;
	}
	
}
