// Stand-in for the game of the remote player in the room, as far as its object (the mirror copy) shows it.
// That player plays the local player's moves back, and, as the game's battle does for the other side's
// attacks, its own battle runs each skill the local player uses against it and sends the damage it computes
// (BattleActionData on the two fighters as it holds them; it does not guard) with its input of the step at
// which that action reaches its hit, which is the step at which the local player's action reaches it too.
using System.Collections.Generic;

internal class RemotePlayer : UnityEngine.MonoBehaviour
{
	private static UserData userData;

	private int skillTime = -1;		// step of the last skill the local player used
	private int skillID = -1;		// that skill, while it waits for its damage

	// PhotonNetwork.serialize, after the object has read what the local player sent
	internal void answer()
	{
		PhotonGameObject playerObject = GetComponent<PhotonGameObject>();
		foreach (List<PhotonGameObject.InputData> list in playerObject.inputDataMap.Values)
		{
			foreach (PhotonGameObject.InputData data in list)
			{
				if (data.actSkill && data.time > skillTime)
				{
					skillTime = data.time;
					skillID = data.actSkillID;
				}
			}
		}
		PhotonGameObject.InputData hitData = null;
		foreach (List<PhotonGameObject.InputData> list in playerObject.inputDataMap.Values)
		{
			if (skillID != -1 && list[0].time > skillTime && list[0].phase == (byte)BattleManager.Phase.ACTION && (hitData == null || list[0].time < hitData.time))
			{
				hitData = list[0];
			}
		}
		if (hitData == null)
		{
			return;
		}
		if (userData == null)
		{
			userData = UserData.create("SkillData");
		}
		List<BattleCharaData> bcdList = new List<BattleCharaData>();
		for (int i = 0; i < 2; i++)
		{
			BattleCharaData bcd = BattleCharaData.create(i, null);
			bcd.charaData = playerObject.cd;
			bcdList.Add(bcd);
		}
		BattleActionData actionData = BattleActionData.create(bcdList, BattleManager.USER_CHARA_ENEMY, userData.getSkillDataById(skillID));
		actionData.calcDamege();
		hitData.damegeFlag = true;
		hitData.dame_hp = actionData.damege;
		hitData.dame_sp = actionData.damege_sp;
		hitData.dame_hit = actionData.hit;
		hitData.dame_cri = actionData.cri;
		skillID = -1;
	}
}
