using System;



/// <summary>
/// データテーブル行の土台
/// Row classes are made by DataAccess through their static create() and filled through their
/// public properties, so this base holds no data of its own.
/// </summary>
[Serializable]
public class BaseData
{
	/// <summary>
	/// 複製（浅いコピー）
	/// </summary>
	/// <returns>複製</returns>
	protected T clone<T>(T src) where T : BaseData
	{
		return (T)src.MemberwiseClone();
	}

	/// <summary>
	/// プロパティ値を文字列で取得
	/// </summary>
	/// <returns>値の文字列（null は空文字）</returns>
	public string get(string propertyName)
	{
		return Convert.ToString(GetType().GetProperty(propertyName).GetValue(this, null));
	}
}
