
/// <summary>
/// 共通定義
/// </summary>
public class Util
{
	/// <summary>
	/// スキル系統（アイコンの絵柄と LV_OF_SKILL_LIST / Growth_OF_SKILL_LIST の位置）
	/// </summary>
	public enum SKILL
	{
		LV_UP_ATTACK,
		LV_UP_HP_MAX,
		LV_UP_DEFENSE,
		LV_UP_SP_MAX,
		LV_UP_ATTACK_RANGE,
		LV_UP_WAITTIME,
		LV_UP_WAIT_RESTTIME,
		LV_UP_SP_RESUME,
		LV_UP_SP_ATTACK,
		LV_UP_SP_DEFENSE,
		LV_UP_COST,
		LV_UP_MOVERANGE,
		LV_UP_SP_COST,
		LV_UP_RESCUE,
	}
}
