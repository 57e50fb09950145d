/// <summary>
/// スキル定数定義クラス
/// </summary>
public class SkillConst {

	/// <summary>
	/// 最大スキルレベル.
	/// </summary>
	public const int MAX_SKILL_LV = 50;

	/// 防御スキルインデックス.
	public const int BOUGYO_INDEX = 1;

	/// 剣スキルインデックス.
	public const int KEN_INDEX = 2;

	/// <summary>
	/// Index 3 has no comment of its own; the indices jump from 5 to 13.
	/// </summary>
	public const int KOKEN_INDEX = 3;

	/// 斧スキルインデックス.
	public const int ONO_INDEX = 4;

	/// 槍スキルインデックス.
	public const int YARI_INDEX = 5;

	/// <summary>
	/// 肉体スキルインデックス.
	/// </summary>
	public const int NIKUTAI_INDEX = 13;
}
