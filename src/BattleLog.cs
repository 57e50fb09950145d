/*
 * Holds a skill ID together with the time value passed to create.
 */
using UnityEngine;

public class BattleLog {

	public float TIME = 0.0f;
	public int SkillID = -1;

	public static BattleLog create(float time,int skillid) {
		BattleLog log = new BattleLog();
		log.SkillID = skillid;
		log.TIME = time;
		return log;
	}

}
