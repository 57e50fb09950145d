
/// <summary>
/// アイテム
/// </summary>
public class Item
{
	/// <summary>
	/// 種別（BattleResultCell の行の色：BLESSING 青、NG 赤）
	/// </summary>
	public enum Type
	{
		BLESSING = 1,
		NG = 2,
	}
}
