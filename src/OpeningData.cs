/*
 * Opening sequence row holding float X, Y, Rota, Time and BaseTime values plus an int Way; create
 * returns a blank instance for loaders that invoke it through reflection.
 */
using System;



/// <summary>
/// OP演出データ
/// </summary>
[Serializable]
public class OpeningData : BaseData
{
	/// <summary>OP演出ID</summary>
	public int ID { get; set; }
	/// <summary>OP演出名</summary>
	public string Name { get; set; }
	public float X { get; set; }
	public float Y { get; set; }
	public float Rota { get; set; }
	public float Time { get; set; }
	public float BaseTime { get; set; }
	
	public int Way { get; set; }

	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>OP演出</returns>
	public static OpeningData create()
	{
		OpeningData data = new OpeningData();
		return data;
	}
	
}
