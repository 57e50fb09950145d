/// <summary>
/// マップ定数
/// </summary>
public class MapConst
{
	/// <summary>街道</summary>
	public const int MAP_TYPE_WAY = 0;
	
	/// <summary>街</summary>
	public const int MAP_TYPE_TOWN = 1;
	
	/// <summary>ダンジョン</summary>
	public const int MAP_TYPE_DUNGEON = 2;
	
	
}
