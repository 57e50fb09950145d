using UnityEngine;
/// <summary>
/// ステータスに関する計算式をまとめたユーティリティ.
/// </summary>
public class StatusUtil {

	/// <summary>
	/// 指定のレベルから次のレベルまでのスキル経験値を取得する.
	/// </summary>
	/// <returns>The next skill exp.</returns>
	/// <param name="lv">Current level.</param>
	/// <param name="growth">Growth.</param>
	public static int getNextSkillExp(int lv, int growth) {
		// Level 1 or lower always needs 112, whatever the growth value.
		if (lv <= 1) {
			return 112;
		}

		float a = 1.05f;
		int b = 62;
		if (growth == 0) {
			a = 1.056f;
			b = 72;
		} else if (growth == 1) {
			a = 1.05f;
			b = 68;
		} else if (growth == 2) {
			a = 1.045f;
			b = 64;
		} else if (growth >=  3) {
			a = 1.04f;
			b = 62;
		}

		// Growth values below 0 fall through to the defaults a=1.05 and b=62. For example, lv 2
		// with growth 0 gives 50 + (int)(72*1.056) = 50 + 76 = 126.
		return 50 + (int)(b * Mathf.Pow (a, lv - 1));
	}

	/// <summary>
	/// 防備スキル経験値を取得する.
	/// </summary>
	/// <returns>The diffense skill exp.</returns>
	/// <param name="baseExp">Base exp.</param>
	/// <param name="growth">Growth.</param>
	public static int getDiffenseSkillExp(int baseExp, int growth) {
		float skillRate = 0.5f;
		if (growth == 0) {
			skillRate = 0.5f;
		} else if (growth == 1) {
			skillRate = 0.5f;
		} else if (growth == 2) {
			skillRate = 0.75f;
		} else if (growth >=  3) {
			skillRate = 1;
		}

		// The result is cut toward zero. For example, baseExp 7 with growth 2 gives (int)5.25 = 5.
		return (int)(baseExp * skillRate);
	}

}
