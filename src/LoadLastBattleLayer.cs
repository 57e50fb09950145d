using UnityEngine;

/// <summary>
/// Loader for the last battle: MBLoadBossDataLayer adds the rank-100 boss, then
/// MBLoadBossBattleDataLayer sums the recorded boss battles, and the boss keeps its MAX_HP less all
/// recorded damage. Same call pattern as those layers: init, then update until true, then
/// isSuccess.
/// </summary>
public class LoadLastBattleLayer : BaseLayer
{
	public enum Phase
	{
		LOAD_BOSS,
		LOAD_BOSS_BATTLE,
		END,
	}
	public EventExcute eventExecute;

	private MBLoadBossDataLayer loadBossDataLayer;
	private MBLoadBossBattleDataLayer loadBossBattleDataLayer;

	private Phase phase;
	private bool successFlag;

	public static LoadLastBattleLayer create(EventExcute eventexecute)
	{
		GameObject gameObject = new GameObject("LoadLastBattleLayer");
		LoadLastBattleLayer loadLastBattleLayer = gameObject.AddComponent<LoadLastBattleLayer>();
		loadLastBattleLayer.setObjectType(loadLastBattleLayer.GetType());
		loadLastBattleLayer.eventExecute = eventexecute;
		return loadLastBattleLayer;
	}

	void Start()
	{
		baseStart();
	}

	void Update()
	{
		baseUpdate();
	}

	public void init()
	{
		successFlag = true;
		phase = Phase.LOAD_BOSS;

		loadBossDataLayer = MBLoadBossDataLayer.create(eventExecute);
		addChild(loadBossDataLayer);
		loadBossDataLayer.init();
	}

	public bool update()
	{
		if (phase == Phase.LOAD_BOSS)
		{
			updateLoadBoss();
		}
		else if (phase == Phase.LOAD_BOSS_BATTLE)
		{
			updateLoadBossBattle();
		}

		if (phase == Phase.END)
		{
			return true;
		}

		return false;
	}

	public bool isSuccess()
	{
		return successFlag;
	}

	private void updateLoadBoss()
	{
		if (loadBossDataLayer.update())
		{
			successFlag = loadBossDataLayer.isSuccess();
			loadBossDataLayer.delete();
			if (successFlag == false)
			{
				phase = Phase.END;
				return;
			}

			loadBossBattleDataLayer = MBLoadBossBattleDataLayer.create(eventExecute);
			addChild(loadBossBattleDataLayer);
			loadBossBattleDataLayer.init();
			phase = Phase.LOAD_BOSS_BATTLE;
		}
	}

	private void updateLoadBossBattle()
	{
		if (loadBossBattleDataLayer.update())
		{
			successFlag = loadBossBattleDataLayer.isSuccess();
			loadBossBattleDataLayer.delete();
			if (successFlag)
			{
				// The boss loader reloaded CharaData from storage before adding the boss, so the
				// only IDs from 100000 on are the boss.
				int damege = loadBossBattleDataLayer.getBossData().Damege;
				foreach (CharaData cdata in eventExecute.userData.CharaDataList)
				{
					if (cdata.ID >= 100000)
					{
						cdata.HP = cdata.MAX_HP - damege;
					}
				}
			}
			phase = Phase.END;
		}
	}

	public void delete()
	{
		removeChildAll();
	}
}
