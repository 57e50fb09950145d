using System;



/// <summary>
/// BGMデータ
/// </summary>
[Serializable]
public class BGMData : BaseData
{
	/// <summary>BGMID</summary>
	public int ID { get; set; }
	/// <summary>BGM名</summary>
	public string Name { get; set; }
	/// <summary>ファイルパス（Resources）</summary>
	public string FilePath { get; set; }
	/// <summary>ボリューム</summary>
	public float VOLUME { get; set; }



	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>ＢＧＭ</returns>
	public static BGMData create()
	{
		BGMData data = new BGMData();
		return data;
	}
}
