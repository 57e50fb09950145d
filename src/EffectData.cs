/*
 * Effect table row that adds sound delay and sound name fields to the documented ones; its static
 * parameterless create has the shape DataAccess looks up by reflection.
 */
using System;



/// <summary>
/// エフェクトデータ
/// </summary>
[Serializable]
public class EffectData : BaseData
{
	/// <summary>エフェクトID</summary>
	public int ID { get; set; }
	/// <summary>エフェクト名</summary>
	public string Name { get; set; }
	/// <summary>ファイルパス</summary>
	public string FilePath { get; set; }
	/// <summary>Loopの有無</summary>
	public bool LoopFlag { get; set; }
	/// <summary>動画の再生時間</summary>
	public int PatternTime { get; set; }
	/// <summary>パターンリスト</summary>
	public string PatternList { get; set; }
	public int SEDelay { get; set; }
	public string SEName { get; set; }
	public string SEMiss { get; set; }


	public static EffectData create(){
		EffectData data = new EffectData();
		return data;
	}
	
}
