
/// <summary>
/// 共通画像の絵柄番号
/// </summary>
public class ComImage
{
	/// <summary>
	/// system/icon の絵柄
	/// </summary>
	public enum ICON
	{
		SW = 0,
	}
}
