using System;



/// <summary>
/// SEデータ
/// </summary>
[Serializable]
public class SEData : BaseData
{
	/// <summary>SEID</summary>
	public int ID { get; set; }
	/// <summary>SE名</summary>
	public string Name { get; set; }
	/// <summary>ファイルパス</summary>
	public string FilePath { get; set; }
	/// <summary>ボリューム編</summary>
	public float VOLUME { get; set; }

	
	
	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>ＳＥ</returns>
	public static SEData create()
	{
		SEData data = new SEData();
		return data;
	}
	
}
