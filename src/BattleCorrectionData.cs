/**
 * 戦闘中のステータスUP/DOWN補正値
 */
public class BattleCorrectionData
{
	// 威力
	public int IRYOKU;
	// 防御力
	public int BOUGYO;
	// 命中
	public int HIT;
	// 回避
	public int KAIHI;
	// クリティカル
	public int CRITICAL;
	// クリティカル回避
	public int CRITICAL_KAIHI;
	// SP回復ダウン率(攻撃側
	public int SP_DOWN_ATK;
	// SP回復ダウン率(防御側
	public int SP_DOWN_DEF;

	public BattleCorrectionData ()
	{
	}

	/**
	 * 補正値リセット
	 */
	public void reset()
	{
		// Zeroes every field so the same instance can be refilled each frame or for each action.
		IRYOKU = 0;
		BOUGYO = 0;
		HIT = 0;
		KAIHI = 0;
		CRITICAL = 0;
		CRITICAL_KAIHI = 0;
		SP_DOWN_ATK = 0;
		SP_DOWN_DEF = 0;
	}

	/**
	 * 他の補正値を追加
	 */
	public void addOtherCorrection(BattleCorrectionData cor)
	{
		// Adds field by field and leaves cor unchanged.
		IRYOKU += cor.IRYOKU;
		BOUGYO += cor.BOUGYO;
		HIT += cor.HIT;
		KAIHI += cor.KAIHI;
		CRITICAL += cor.CRITICAL;
		CRITICAL_KAIHI += cor.CRITICAL_KAIHI;
		SP_DOWN_ATK += cor.SP_DOWN_ATK;
		SP_DOWN_DEF += cor.SP_DOWN_DEF;
	}

	/**
	 * 補正値計算
	 */
	public void updateCorrection(int sp)
	{
		// Assigns rather than adds, scaling each field by sp/99. For example, sp 33 gives a level
		// of 0.33, so IRYOKU 16 and BOUGYO 8.
		var level = (float)sp / 99;
		IRYOKU = (int)(50 * level);
		BOUGYO = (int)(25 * level);
		HIT = (int)(20 * level);
		KAIHI = (int)(15 * level);
		CRITICAL = (int)(20 * level);
		CRITICAL_KAIHI = (int)(10 * level);
		SP_DOWN_ATK = (int)(30 * level);
		SP_DOWN_DEF = (int)(10 * level);

	}

}
