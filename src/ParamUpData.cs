/*
 * Parameter-up row with a TYPE code, an EXP amount, an icon number and a GET_SKILL value; create
 * returns a blank instance for loaders that call it by reflection.
 */
using System;



/// <summary>
/// パラメータアップデータ
/// </summary>
[Serializable]
public class ParamUpData : BaseData
{
	/// <summary>パラメータアップID</summary>
	public int ID { get; set; }
	/// <summary>パラメータアップ名</summary>
	public string Name { get; set; }
	public int TYPE { get; set; }
	public int EXP { get; set; }
	public int Icon { get; set; }
	public int GET_SKILL { get; set; }
	
	
	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>パラメータアップ</returns>
	public static ParamUpData create()
	{
		ParamUpData data = new ParamUpData();
		return data;
	}
	
}
