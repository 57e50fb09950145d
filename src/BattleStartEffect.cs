using UnityEngine;

/// <summary>
/// 戦闘開始エフェクト
/// SystemLayer plays it as a battle starts: a white flash over the screen that fades out. There is
/// no renderer to capture the screen from, so the capture is done as soon as it is created.
/// </summary>
public class BattleStartEffect : BaseSprite
{
	private const float EFFECT_TIME = 0.5f;

	private GameSprite flash;
	private bool isExecute = false;
	private float time = 0;

	public static BattleStartEffect create()
	{
		GameObject obj = new GameObject("BattleStartEffect");
		BattleStartEffect work = obj.AddComponent<BattleStartEffect>();
		work.setObjectType(work.GetType());
		work.init();
		return work;
	}

	void Start()
	{
		baseStart();
	}

	void Update()
	{
		if (isExecute && time < EFFECT_TIME)
		{
			time += Time.deltaTime;
			flash.setOpacity(1 - (time < EFFECT_TIME ? time : EFFECT_TIME) / EFFECT_TIME);
		}
		baseUpdate();
	}

	private void init()
	{
		setPositionZ(-1000);

		flash = GameSprite.create("system/box_1");
		flash.setScale(640, 960);
		flash.setPosition(0, 960, 0);
		flash.setColor(1, 1, 1, 0);
		addChild(flash);
	}

	public bool isCaptureEnd()
	{
		return true;
	}

	public void execute()
	{
		isExecute = true;
		time = 0;
		flash.setOpacity(1);
	}

	public bool isEnd()
	{
		return isExecute && time >= EFFECT_TIME;
	}

	public void destroy()
	{
		removeChildAll();
		Destroy(gameObject);
	}
}
