using System;
using System.Collections.Generic;



/// <summary>
/// スクリプトデータ
/// </summary>
[Serializable]
public class ScriptData : BaseData
{
	// スクリプト
	public string EVENT_KIND { get; set; }
	/// <summary>
	/// Filled by reflection. args is not set in create.
	/// </summary>
	public string NAME { get; set; }
	public List<string> args { get; set; }
	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>イベント</returns>
	public static ScriptData create()
	{
		// Reflection factory.
		ScriptData data = new ScriptData();
		return data;
	}
	
}
