/*
 * Runs one battle between the player (index 0) and an opponent (index 1), either offline against
 * an AI or online through psys and BattleOnlineManager. init builds both sides' character data,
 * inputs, AIs, sprites and particle preloads, and then update is called once per frame to step a
 * Phase state machine: the intro production, the MAIN loop where SP and time accrue and a skill is
 * picked, the wind-up in ACTION_WAIT, damage resolution in ACTION, and then the ending and result
 * screens. Time is counted in 1/60-second frames: realTime banks Unity's deltaTime, each update
 * consumes the whole frames in it, and battleTime advances by those frames times the speed.
 * actionData holds the single action in flight, is read by most helpers, and is null between
 * actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleManager
{
	/// <summary>
	/// Index values used for bcdList, inputList, statusList and messageList: 0 is the player side
	/// and 1 the opponent.
	/// </summary>
	public const int USER_CHARA_PLAYER = 0;

	public const int USER_CHARA_ENEMY = 1;

	/// <summary>
	/// Overwritten in init from the stored event status; the initial true is never kept.
	/// </summary>
	public bool isTutorial = true;

	public int onlineMode = -1;

	public BattleLayer layer;

	public UserData userData;

	public Camera camera;

	/// <summary>
	/// Character id looked up in userData for the offline opponent; the online path does not read
	/// it.
	/// </summary>
	private int enemyId = -1;

	/// <summary>
	/// Filled in init with exactly two inputs, [0] for the player side and [1] for the opponent's
	/// AI; updateInput indexes both.
	/// </summary>
	public List<BattleInput> inputList = new List<BattleInput>();

	public List<BattleCharaData> bcdList = new List<BattleCharaData>();

	public BattleTutorial battleTutorial;

	/// <summary>
	/// The one skill action in progress. It is created in checkEnemySkill or checkUserSkill, may be
	/// rebuilt on an offline hirameki, and is set to null when updateAction finishes; SP
	/// regeneration, skill icon drawing and updateAbility test it to know whose action is running.
	/// </summary>
	public BattleActionData actionData;

	/// <summary>
	/// Speed multiplier for SP, status and battle time outside the action phases; the speed button
	/// toggles it between 1 and 2.
	/// </summary>
	public float battleSpeed = 1f;

	public BattleHirameki battleHirameki;

	public BattleSpriteManager sprite_mger;

	public ParticleManager par_mger;

	public GameSprite backSprite;

	/// <summary>
	/// Battle length in 1/60-second frame units at speed 1: 5940 / 60 = 99 seconds. init raises it
	/// to 18000 (300 seconds) for the last battle.
	/// </summary>
	private float battleMaxTime = 5940f;

	/// <summary>
	/// Pool of ten damage popups filled in init; addDamege reuses these slots and never adds new
	/// ones.
	/// </summary>
	private List<BattleDamege> damegeList = new List<BattleDamege>();

	public BattleManager.Phase phase = BattleManager.Phase.START_INIT;

	public BattleOnlineManager online_mger;

	public PhotonSystem psys;

	public int tutorialPhase;

	public bool isLastBattle;

	public bool isOnline;

	public int onlineEnemyMode;

	private GameSprite enemy;

	public bool isChangeBattleSpeed;

	public bool battleStop;

	/// <summary>
	/// Set to 1 when the opponent is beaten or loses on time, -1 when the player loses, and left at
	/// 0 while undecided; endInit and endUpdate branch on it.
	/// </summary>
	public int battleResult;

	public BattleResult resultProc;

	/// <summary>
	/// Experience multiplier passed to both BattleAnalysis objects: 1 in online mode 1, otherwise
	/// the dao's date rate.
	/// </summary>
	private int expRate = 1;

	/// <summary>
	/// Seconds not yet turned into frames. addRealTime adds deltaTime at the start of each update
	/// and updateTimeAfter removes the whole frames used, so the leftover fraction carries into the
	/// next update.
	/// </summary>
	private float realTime;

	/// <summary>
	/// Elapsed battle time in frame units, scaled by speed offline; online it is copied from the
	/// online manager.
	/// </summary>
	private float battleTime;

	/// <summary>
	/// When false, the offline player's skills skip their wind-up, because updateActionWait then
	/// sets wait_count straight to the full wait.
	/// </summary>
	private bool isActionWaitSetting;

	/// <summary>
	/// Only stores the references. Nothing is built until init, which must run before update; a
	/// non-null psys makes the battle online.
	/// </summary>
	public static BattleManager create(BattleLayer layer, UserData ud, int enemyId, PhotonSystem psys, int onlineMode)
	{
		return new BattleManager
		{
			layer = layer,
			userData = ud,
			enemyId = enemyId,
			psys = psys,
			onlineMode = onlineMode
		};
	}

	public void init()
	{
		if (psys != null)
		{
			isOnline = true;
			online_mger = BattleOnlineManager.create(this);
		}
		// Tutorial and last-battle flags come from stored event statuses and are forced off
		// online, so online matches never get tutorial steps, the longer timer or the last-battle
		// time-up rule.
		isTutorial = layer.eventExecute.dao.getEventStatusById(5) == 1 && !isOnline;
		if (isTutorial)
		{
			battleTutorial = BattleTutorial.create(this);
		}
		isLastBattle = layer.eventExecute.dao.getEventStatusById(3) == 1 && !isOnline;
		if (isLastBattle)
		{
			battleMaxTime = 18000f;
		}
		// paramUpFlag is true for offline play (-1) and online mode 0. It controls how the player's
		// character data is built.
		bool paramUpFlag = onlineMode == 0 || onlineMode == -1;
		inputList.Clear();
		// One input per side. The AI constructors below bind to inputList[0] and inputList[1], so
		// the list must be filled first.
		for (int i = 0; i < 2; i++)
		{
			BattleInput item = BattleInput.create();
			inputList.Add(item);
		}
		isActionWaitSetting = layer.eventExecute.sdao.isBattleActionWait();
		if (isOnline && onlineMode == 1)
		{
			expRate = 1;
		}
		else
		{
			expRate = layer.eventExecute.dao.getDateRate();
		}
		camera = GameObject.Find("Main Camera").GetComponent<Camera>();
		battleHirameki = BattleHirameki.create(this);
		bcdList.Clear();
		// Player side: charaData is the live copy that HP and SP changes go to, and constCharaData
		// is a clone taken before the battle whose colon-separated list strings are parsed into
		// int lists for BattleAnalysis.
		BattleCharaData battleCharaData = BattleCharaData.create(0, this);
		CharaData charaData = layer.eventExecute.createCharaDataForBattle(paramUpFlag);
		battleCharaData.charaData = charaData;
		battleCharaData.constCharaData = charaData.clone();
		battleCharaData.constCharaData.SKILL_LIST = StringUtil.toIntList(battleCharaData.constCharaData.SKILL_LIST_STRING, ':');
		battleCharaData.constCharaData.GET_SKILL_LIST = StringUtil.toIntList(battleCharaData.constCharaData.GET_SKILL_LIST_STRING, ':');
		battleCharaData.constCharaData.ITEM_LIST = StringUtil.toIntList(battleCharaData.constCharaData.ITEM_LIST_STRING, ':');
		battleCharaData.constCharaData.GET_ITEM_LIST = StringUtil.toIntList(battleCharaData.constCharaData.GET_ITEM_LIST_STRING, ':');
		battleCharaData.constCharaData.LV_OF_SKILL_LIST = StringUtil.toIntList(battleCharaData.constCharaData.LV_OF_SKILL_LIST_STRING, ':');
		battleCharaData.constCharaData.LV_OF_SKILL_EXP_LIST = StringUtil.toIntList(battleCharaData.constCharaData.LV_OF_SKILL_EXP_LIST_STRING, ':');
		battleCharaData.constCharaData.Growth_OF_SKILL_LIST = StringUtil.toIntList(battleCharaData.constCharaData.Growth_OF_SKILL_LIST_STRING, ':');
		battleCharaData.analysis = BattleAnalysis.create(battleCharaData.constCharaData, expRate, isTutorial);
		battleCharaData.battleAI = null;
		battleCharaData.charaData.updateMaxParam();
		// Online, the local player's side also gets a BattleAI bound to input 0 with type -1, and
		// its HP starts full; offline it keeps the HP carried in and is driven by the skill
		// buttons.
		if (isOnline)
		{
			battleCharaData.battleAI = BattleAI.create(this, inputList[0], -1);
			charaData.HP = charaData.MAX_HP;
		}
		SpriteData spriteDataByName = userData.getSpriteDataByName(battleCharaData.charaData.FilePath_Chara);
		battleCharaData.setSexId(spriteDataByName.SEX);
		battleCharaData.saveBattleMaxHP = charaData.MAX_HP;
		bcdList.Add(battleCharaData);
		BattleCharaData battleCharaData2 = BattleCharaData.create(1, this);
		bcdList.Add(battleCharaData2);
		CharaData charaData2 = null;
		if (isOnline)
		{
			// Online opponent: the first object in the list that is not the local player is
			// cloned, its list strings are parsed, the clone is written back into obj.cd and
			// AITYPE is set to -1; later objects are ignored.
			foreach (PhotonGameObject obj in psys.getObjectList())
			{
				if (!(obj == psys.myPlayer))
				{
					charaData2 = obj.cd.clone();
					charaData2.LV_OF_SKILL_LIST_STRING = obj.cd.LV_OF_SKILL_LIST_STRING;
					charaData2.LV_OF_SKILL_LIST = StringUtil.toIntList(charaData2.LV_OF_SKILL_LIST_STRING, ':');
					charaData2.SKILL_LIST_STRING = obj.cd.SKILL_LIST_STRING;
					charaData2.SKILL_LIST = StringUtil.toIntList(charaData2.SKILL_LIST_STRING, ':');
					charaData2.ITEM_LIST_STRING = obj.cd.ITEM_LIST_STRING;
					charaData2.ITEM_LIST = StringUtil.toIntList(charaData2.ITEM_LIST_STRING, ':');
					charaData2.GET_ITEM_LIST = StringUtil.toIntList(charaData2.GET_ITEM_LIST_STRING, ':');
					charaData2.LV_OF_SKILL_EXP_LIST = new List<int>();
					obj.cd = charaData2;
					charaData2.AITYPE = -1;
					break;
				}
			}
		}
		else
		{
			// Offline opponent: a clone of the stored character with the ADD_ bonuses from
			// updateAddData folded into its base stats, so for example ATK 40 with ADD_ATK 5
			// becomes 45.
			charaData2 = userData.getCharaDataById(enemyId).clone();
			charaData2.ITEM_LIST = StringUtil.toIntList(charaData2.ITEM_LIST_STRING, ':');
			charaData2.updateAddData(userData);
			charaData2.MAX_HP += charaData2.ADD_HP;
			charaData2.ATK += charaData2.ADD_ATK;
			charaData2.DEF += charaData2.ADD_DEF;
			charaData2.HIT += charaData2.ADD_HIT;
			charaData2.KAIHI += charaData2.ADD_KAIHI;
			charaData2.SP_KAIHUKU += charaData2.ADD_SP_KAIHUKU;
			charaData2.CRITICAL += charaData2.ADD_CRITICAL;
		}
		charaData2.updateLv();
		// In the last battle the opponent keeps its stored HP instead of starting full; every
		// opponent starts with 50 SP.
		if (!isLastBattle)
		{
			charaData2.HP = charaData2.MAX_HP;
		}
		charaData2.SP = 50;
		charaData2.SKILL_LIST = StringUtil.toIntList(charaData2.SKILL_LIST_STRING, ':');
		charaData2.LV_OF_SKILL_LIST = StringUtil.toIntList(charaData2.LV_OF_SKILL_LIST_STRING, ':');
		charaData2.AI_ANALYSIS = StringUtil.toIntList(charaData2.AI_ANALYSIS_STRING, ':');
		battleCharaData2.charaData = charaData2;
		battleCharaData2.constCharaData = charaData2.clone();
		// A null growth string is replaced by an empty one before parsing.
		battleCharaData2.constCharaData.Growth_OF_SKILL_LIST = StringUtil.toIntList((battleCharaData2.constCharaData.Growth_OF_SKILL_LIST_STRING == null) ? string.Empty : battleCharaData2.constCharaData.Growth_OF_SKILL_LIST_STRING, ':');
		battleCharaData2.analysis = BattleAnalysis.create(battleCharaData2.constCharaData, expRate, isTutorial);
		// The opponent's AI always drives input 1 and uses the character's AITYPE, which is -1 for
		// online opponents.
		battleCharaData2.battleAI = BattleAI.create(this, inputList[1], charaData2.AITYPE);
		SpriteData spriteDataByName2 = userData.getSpriteDataByName(battleCharaData2.charaData.FilePath_Chara);
		battleCharaData2.setSexId(spriteDataByName2.SEX);
		battleCharaData2.saveBattleMaxHP = charaData2.MAX_HP;
		foreach (BattleCharaData battleCharaData3 in bcdList)
		{
			battleCharaData3.execInitItem();
		}
		// Sprites are created only after both characters are complete, because createEnemy reads
		// the opponent's file path from bcdList[1].
		sprite_mger = BattleSpriteManager.create(this);
		sprite_mger.createEnemy(bcdList[1].charaData.FilePath_Chara);
		sprite_mger.createStatus();
		sprite_mger.createSkillIcon();
		sprite_mger.createActionButton();
		sprite_mger.createShakeData();
		sprite_mger.createMessage();
		sprite_mger.createComMessage();
		sprite_mger.createSystemSprite();
		sprite_mger.createTimmerSprite();
		sprite_mger.createAbilitySprite();
		updateDrawSystemSprite();
		damegeList.Clear();
		for (int j = 0; j < 10; j++)
		{
			damegeList.Add(BattleDamege.create(this));
		}
		// The stored speed setting is raised to at least 1.
		float battleSpeed = layer.getBattleSpeed();
		if (battleSpeed < 1f)
		{
			battleSpeed = 1f;
		}
		this.battleSpeed = battleSpeed;
		isChangeBattleSpeed = false;
		// First run of the per-frame updates so that status panels, corrections and HP bars show
		// real values before the intro. realTime is still 0 here, so updateDrawSP finds no whole
		// frame and draws nothing yet.
		updateStatus();
		updateSP();
		updateCorrection();
		updateDrawSkillCorrection();
		updateDrawSP();
		updateDrawHP(0);
		updateDrawSystemSprite();
		updateInput();
		if (isOnline)
		{
			// Online matches hide the system sprite, and updateSystemAction ignores its speed and
			// stop buttons as well.
			sprite_mger.systemSprite.setActive(false);
		}
		par_mger = ParticleManager.create();
		// Preloads the particle file of every skill both sides own, skipping unknown ids. For the
		// opponent, EnemyParticleFile is used unless it is empty, in which case ParticleFile is
		// used; updateAction makes the same choice.
		foreach (int skillId in bcdList[0].charaData.SKILL_LIST)
		{
			SkillData skillDataById = userData.getSkillDataById(skillId);
			if (skillDataById == null)
			{
				continue;
			}
			par_mger.preLoad(skillDataById.ParticleFile);
		}
		using (List<int>.Enumerator enumerator3 = bcdList[1].charaData.SKILL_LIST.GetEnumerator())
		{
			while (enumerator3.MoveNext())
			{
				int skillId2 = enumerator3.Current;
				SkillData skillDataById2 = userData.getSkillDataById(skillId2);
				if (skillDataById2 == null)
				{
					continue;
				}
				if (string.Empty.Equals(skillDataById2.EnemyParticleFile))
				{
					par_mger.preLoad(skillDataById2.ParticleFile);
				}
				else
				{
					par_mger.preLoad(skillDataById2.EnemyParticleFile);
				}
			}
		}
		// Outside online mode 1, event statuses pick the opponent's intro production. The checks
		// run in order and a later match overwrites an earlier one, so with statuses 7 and 11 both
		// set the result is 10. Three of the four branches also force speed 1 and redraw the speed
		// button.
		if (onlineMode != 1)
		{
			if (layer.eventExecute.dao.getEventStatusById(6) >= 1)
			{
				bcdList[1].charaData.START_PRODUCTION = 10;
				this.battleSpeed = 1f;
				updateDrawSystemSprite();
			}
			if (layer.eventExecute.dao.getEventStatusById(7) >= 1)
			{
				bcdList[1].charaData.START_PRODUCTION = 11;
			}
			if (layer.eventExecute.dao.getEventStatusById(1) >= 1)
			{
				bcdList[1].charaData.START_PRODUCTION = 11;
				this.battleSpeed = 1f;
				updateDrawSystemSprite();
			}
			if (layer.eventExecute.dao.getEventStatusById(11) >= 1)
			{
				bcdList[1].charaData.START_PRODUCTION = 10;
				this.battleSpeed = 1f;
				updateDrawSystemSprite();
			}
		}
		backSprite = GameSprite.create("map/" + layer.eventExecute.dao.getBattleBackSprite());
		backSprite.setScale(2f, 2f);
		backSprite.setPosition(320f, 480f, 999f);
		layer.addChild(backSprite);
		// init runs startInit itself, so the first update normally begins in START_UPDATE.
		// realTime is then reset so that time spent loading is not counted.
		if (startInit())
		{
			phase = BattleManager.Phase.START_UPDATE;
		}
		setRealTime(0f);
		layer.updateAllForced();
	}

	/// <summary>
	/// Per-frame entry point; it returns true only once the result screen has finished. Time is
	/// banked and online state, inputs and AI are refreshed before the phase logic; drawing and the
	/// online and AI post-updates come after. updateTimeAfter must follow every caller of
	/// getFramCountThisTime so that all of them see the same frame count.
	/// </summary>
	public bool update()
	{
		updateTime();
		checkServerErrorOnline();
		updateBeforeOnline();
		updateInput();
		updateAI();
		if (phase == BattleManager.Phase.START_INIT)
		{
			if (startInit())
			{
				phase = BattleManager.Phase.START_UPDATE;
			}
		}
		else if (phase == BattleManager.Phase.START_UPDATE)
		{
			if (startUpdate())
			{
				phase = BattleManager.Phase.MAIN;
			}
		}
		else if (phase == BattleManager.Phase.MAIN)
		{
			// Time-up is checked before updateMain, so no new skill can start on the frame the
			// limit is reached.
			if (updateCheckTime())
			{
				phase = BattleManager.Phase.END_INIT;
			}
			else
			{
				updateMain();
			}
			updateSystemAction();
			updateChangeSkillIcon();
		}
		else if (phase == BattleManager.Phase.ACTION_WAIT)
		{
			if (updateActionWait())
			{
				phase = BattleManager.Phase.ACTION;
			}
			updateSystemAction();
			updateChangeSkillIcon();
		}
		else if (phase == BattleManager.Phase.ACTION)
		{
			// HP is checked only after updateAction returns true, so a knockout ends the battle
			// once that action's animation has finished.
			if (updateAction())
			{
				if (updateCheckHP())
				{
					phase = BattleManager.Phase.END_INIT;
				}
				else
				{
					updateSystemAction();
					updateChangeSkillIcon();
					phase = BattleManager.Phase.MAIN;
				}
			}
			else
			{
				updateSystemAction();
				updateChangeSkillIcon();
			}
		}
		else if (phase == BattleManager.Phase.END_INIT)
		{
			if (endInit())
			{
				phase = BattleManager.Phase.END;
			}
		}
		else if (phase == BattleManager.Phase.END)
		{
			if (endUpdate())
			{
				phase = BattleManager.Phase.RESULT;
			}
		}
		else if (phase == BattleManager.Phase.RESULT && updateResult())
		{
			// Particles are destroyed before the true that ends the battle is returned.
			par_mger.destoryAll();
			return true;
		}
		// While battleStop is set (pause or tutorial), popups, shake, status and messages freeze,
		// but the timer, ability and action-button sprites keep drawing.
		if (!battleStop)
		{
			updateDamege();
			updateShake();
			updateDrawStatus();
			updateMessage();
		}
		updateDrawAbilitySprite();
		updateDrawActionBtn();
		updateDrawTimmerSprite();
		updateAfterOnline();
		updateAIAfter();
		updateTimeAfter();
		checkTimeoutOnline();
		return false;
	}

	public void updateTime()
	{
		addRealTime();
	}

	public void updateTimeAfter()
	{
		// Removes the whole frames consumed this update. For example, realTime 0.04 gives 2
		// frames, and 0.04 - 2 × 0.0166667 leaves 0.0066666 for the next update.
		realTime -= (float)getFramCountThisTime() * 0.0166667f;
	}

	/// <summary>
	/// Starts the opponent's intro according to START_PRODUCTION. Values 0, 10, 11 and 100 each
	/// fade the enemy sprite in through a move named "fadein" with parameter 60. Values 10 and 11
	/// also darken the background to RGB 10,10,10, add a looping particle pair behind (z 500) and
	/// in front of (z 210) the enemy, and add a black 640×340 box. Any other value starts nothing.
	/// Always returns true.
	/// </summary>
	public bool startInit()
	{
		GameSprite sprite = sprite_mger.enemy.sprite;
		int start_PRODUCTION = bcdList[1].charaData.START_PRODUCTION;
		if (start_PRODUCTION == 0)
		{
			sprite.setVisible(true);
			sprite.addMove("fadein").setMoveColorToParam(60, new Color(1f, 1f, 1f, 1f));
			sprite.useMove("fadein");
		}
		else if (start_PRODUCTION == 10)
		{
			sprite.setVisible(true);
			sprite.addMove("fadein").setMoveColorToParam(60, new Color(1f, 1f, 1f, 1f));
			sprite.useMove("fadein");
			backSprite.setColor(ColorUtil.colorRGB255(10, 10, 10, 1f));
			GameParticle gameParticle = par_mger.addParticle("boss_back");
			layer.addChild(gameParticle);
			gameParticle.setLayer(layer.getLayer());
			gameParticle.clear();
			gameParticle.updateForced();
			gameParticle.setPosition(new Vector3(320f, 260f, 500f));
			gameParticle.setLoop(true);
			gameParticle.play();
			GameParticle gameParticle2 = par_mger.addParticle("boss_front");
			layer.addChild(gameParticle2);
			gameParticle2.setLayer(layer.getLayer());
			gameParticle2.clear();
			gameParticle2.updateForced();
			gameParticle2.setPosition(new Vector3(320f, 260f, 210f));
			gameParticle2.setLoop(true);
			gameParticle2.play();
			GameSprite gameSprite = GameSprite.create("system/box_1");
			gameSprite.setScale(640f, 340f);
			gameSprite.setColor(0f, 0f, 0f, 1f);
			gameSprite.setPosition(0f, 340f, 60f);
			layer.addChild(gameSprite);
			layer.updateAllForced();
		}
		else if (start_PRODUCTION == 11)
		{
			sprite.setVisible(true);
			sprite.addMove("fadein").setMoveColorToParam(60, new Color(1f, 1f, 1f, 1f));
			sprite.useMove("fadein");
			backSprite.setColor(ColorUtil.colorRGB255(10, 10, 10, 1f));
			GameParticle gameParticle3 = par_mger.addParticle("boss_back2");
			layer.addChild(gameParticle3);
			gameParticle3.setLayer(layer.getLayer());
			gameParticle3.clear();
			gameParticle3.updateForced();
			gameParticle3.setPosition(new Vector3(320f, 260f, 500f));
			gameParticle3.setLoop(true);
			gameParticle3.play();
			GameParticle gameParticle4 = par_mger.addParticle("boss_front2");
			layer.addChild(gameParticle4);
			gameParticle4.setLayer(layer.getLayer());
			gameParticle4.clear();
			gameParticle4.updateForced();
			gameParticle4.setPosition(new Vector3(320f, 260f, 210f));
			gameParticle4.setLoop(true);
			gameParticle4.play();
			GameSprite gameSprite2 = GameSprite.create("system/box_1");
			gameSprite2.setScale(640f, 340f);
			gameSprite2.setColor(0f, 0f, 0f, 1f);
			gameSprite2.setPosition(0f, 340f, 60f);
			layer.addChild(gameSprite2);
			layer.updateAllForced();
		}
		else if (start_PRODUCTION == 100)
		{
			sprite.setVisible(true);
			sprite.addMove("fadein").setMoveColorToParam(60, new Color(1f, 1f, 1f, 1f));
			sprite.useMove("fadein");
		}
		return true;
	}

	/// <summary>
	/// Waits for the fade-in move to finish; for value 100 it then also switches the BGM to
	/// bgm_battle_100. A value outside 0, 10, 11 and 100 matches no branch, so this returns false
	/// and the phase stays START_UPDATE.
	/// </summary>
	public bool startUpdate()
	{
		GameSprite sprite = sprite_mger.enemy.sprite;
		int start_PRODUCTION = bcdList[1].charaData.START_PRODUCTION;
		if (start_PRODUCTION == 0)
		{
			if (sprite.isEndMove())
			{
				return true;
			}
		}
		else if (start_PRODUCTION == 10)
		{
			if (sprite.isEndMove())
			{
				return true;
			}
		}
		else if (start_PRODUCTION == 11)
		{
			if (sprite.isEndMove())
			{
				return true;
			}
		}
		else if (start_PRODUCTION == 100 && sprite.isEndMove())
		{
			SoundUtil.stopBGM(0f);
			SoundUtil.playBGM("bgm_battle_100", true, 0f);
			return true;
		}
		return false;
	}

	/// <summary>
	/// On a win, END_PRODUCTION 0 or 100 fades out the enemy sprite and its status panel over 60.
	/// On a loss, only the player's status panel fades. On 0 nothing starts. Always returns true.
	/// </summary>
	public bool endInit()
	{
		if (battleResult == 1)
		{
			GameSprite sprite = sprite_mger.enemy.sprite;
			BattleSpriteManager.Status status = sprite_mger.statusList[1];
			int end_PRODUCTION = bcdList[1].charaData.END_PRODUCTION;
			if (end_PRODUCTION == 0)
			{
				sprite.setVisible(true);
				sprite.addMove("fadeout").setMoveColorToParam(60, new Color(1f, 1f, 1f, 0f));
				sprite.useMove("fadeout");
				status.fadeOut(60);
			}
			else if (end_PRODUCTION == 100)
			{
				sprite.setVisible(true);
				sprite.addMove("fadeout").setMoveColorToParam(60, new Color(1f, 1f, 1f, 0f));
				sprite.useMove("fadeout");
				status.fadeOut(60);
			}
		}
		else if (battleResult == -1)
		{
			BattleSpriteManager.Status status2 = sprite_mger.statusList[0];
			status2.fadeOut(60);
		}
		return true;
	}

	/// <summary>
	/// Waits for the fade started in endInit: the enemy sprite's move on a win, or the player's
	/// status window on a loss. Any other battleResult returns true at once.
	/// </summary>
	public bool endUpdate()
	{
		if (battleResult == 1)
		{
			GameSprite sprite = sprite_mger.enemy.sprite;
			int end_PRODUCTION = bcdList[1].charaData.END_PRODUCTION;
			if (end_PRODUCTION == 0)
			{
				if (sprite.isEndMove())
				{
					return true;
				}
			}
			else if (end_PRODUCTION == 100 && sprite.isEndMove())
			{
				return true;
			}
		}
		else if (battleResult == -1)
		{
			GameWindow back = sprite_mger.statusList[0].back;
			if (back.isEndMove())
			{
				return true;
			}
		}
		else
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The BattleResult is created on the first call and reused after that; online mode 1 drives it
	/// through updateOnline.
	/// </summary>
	public bool updateResult()
	{
		if (resultProc == null)
		{
			resultProc = BattleResult.create(this);
		}
		if (onlineMode == 1)
		{
			return resultProc.updateOnline();
		}
		return resultProc.update();
	}

	/// <summary>
	/// Steps tutorial prompts, then advances status, SP, time and corrections and looks for a
	/// skill. The opponent is checked first, so if both sides could act on the same frame the
	/// opponent goes. It switches to ACTION_WAIT itself and always returns false.
	/// </summary>
	public bool updateMain()
	{
		if (isTutorial && battleTutorial.phase == 0)
		{
			updateTutorial(0);
		}
		// Tutorial step 8 fires once battle time reaches 4020; updateBattleTime holds the time at
		// 3540 until the tutorial reaches phase 8.
		if (isTutorial && battleTutorial.phase == 8 && getBattleTime() >= 4020f)
		{
			updateTutorial(8);
		}
		if (battleStop)
		{
			return false;
		}
		bool skillStarted = false;
		updateStatus();
		updateSP();
		updateBattleTime();
		updateCorrection();
		updateDrawSP();
		updateDrawSkillCorrection();
		updateAbility();
		skillStarted = checkEnemySkill();
		if (!skillStarted)
		{
			skillStarted = checkUserSkill();
		}
		if (skillStarted)
		{
			if (!isOnline)
			{
				battleHirameki.initCheck();
			}
			phase = BattleManager.Phase.ACTION_WAIT;
		}
		return false;
	}

	/// <summary>
	/// Runs the wind-up of the current action and returns true when wait_count reaches WAIT_TIME +
	/// add_waitTime. It runs every frame of the wind-up, so one-time work is guarded by flags on
	/// actionData.
	/// </summary>
	public bool updateActionWait()
	{
		if (isTutorial && battleTutorial.phase == 2 && actionData.user == 1 && actionData.wait_count >= 28)
		{
			updateTutorial(2);
		}
		if (isTutorial && battleTutorial.phase == 4 && actionData.user == 1 && actionData.sd.FEINT == 1 && actionData.wait_count >= 28)
		{
			updateTutorial(4);
		}
		if (isTutorial && battleTutorial.phase == 8 && getBattleTime() >= 4020f)
		{
			updateTutorial(8);
		}
		if (battleStop)
		{
			return false;
		}
		// Offline hirameki is checked once per player action. checkHirameki may replace
		// actionData.sd through ref; actionData is then rebuilt for the new skill but keeps the SP
		// cost of the skill first chosen, captured in sp before the call. The method returns so
		// the effect can start on the next frame.
		if (!isOnline && actionData.user == 0 && !battleHirameki.isCheckEnd)
		{
			int sp = actionData.sd.SP;
			battleHirameki.isHirameki = battleHirameki.checkHirameki(bcdList[0], bcdList[1], ref actionData.sd);
			battleHirameki.isCheckEnd = true;
			if (battleHirameki.isHirameki)
			{
				battleHirameki.initEffect(actionData.user);
				actionData = BattleActionData.create(bcdList, actionData.user, actionData.sd);
				actionData.sp = sp;
				updateStatus();
				updateSP();
				updateBattleTime();
				updateCorrection();
				updateDrawSP();
				updateDrawSkillCorrection();
				updateAbility();
				return false;
			}
		}
		// Online, isHirameki was already set from the AI in checkUserSkill or checkEnemySkill.
		// Only the local player's own action inserts the skill into its list.
		if (isOnline && !battleHirameki.isCheckEnd)
		{
			battleHirameki.isCheckEnd = true;
			if (battleHirameki.isHirameki)
			{
				if (actionData.user == 0)
				{
					battleHirameki.insertSkill(bcdList[0], actionData.sd);
				}
				battleHirameki.initEffect(actionData.user);
				updateStatus();
				updateSP();
				updateBattleTime();
				updateCorrection();
				updateDrawSP();
				updateDrawSkillCorrection();
				updateAbility();
				return false;
			}
		}
		// While the hirameki effect plays (updateEffect returns false), time, SP and status keep
		// running but the wind-up does not advance.
		if (battleHirameki.isHirameki && battleHirameki.isCheckEnd && !battleHirameki.updateEffect())
		{
			updateStatus();
			updateSP();
			updateBattleTime();
			updateCorrection();
			updateDrawSP();
			updateDrawSkillCorrection();
			updateAbility();
			return false;
		}
		// Damage is calculated once per action; isCalc stops recalculation on the following
		// frames.
		if (!actionData.isCalc)
		{
			actionData.calcDamege();
			actionData.isCalc = true;
			if (isTutorial)
			{
				if (actionData.user == 0 && battleTutorial.phase == 1)
				{
					actionData.hit = true;
					actionData.cri = false;
				}
				if (actionData.user == 1)
				{
					if (battleTutorial.phase == 2 || battleTutorial.phase == 3)
					{
						actionData.hit = true;
						actionData.cri = false;
					}
					if (battleTutorial.phase <= 8)
					{
						// Tutorial damage cap, with rates in hundredths of a percent. A player at
						// 80/100 taking 30 gives 5000 and an opponent at 60/100 gives 6000; since
						// 5000 <= 6000 the hit is cut to 1 damage, so the player is not pushed
						// behind the opponent.
						int playerHpRate = (bcdList[0].charaData.HP - actionData.damege) * 10000 / bcdList[0].charaData.MAX_HP;
						int enemyHpRate = bcdList[1].charaData.HP * 10000 / bcdList[1].charaData.MAX_HP;
						if (playerHpRate <= enemyHpRate)
						{
							actionData.damege = 1;
						}
					}
				}
				// Up to tutorial phase 8, any damage that would reach either side's current HP
				// turns the action into a miss, so nobody can be knocked out.
				if (battleTutorial.phase <= 8)
				{
					if (actionData.damege >= bcdList[1].charaData.HP)
					{
						actionData.hit = false;
					}
					if (actionData.damege >= bcdList[0].charaData.HP)
					{
						actionData.hit = false;
					}
				}
			}
			// KILL_SENSEI: an attack from the other side within the first 300 time units (5
			// seconds at speed 1) misses and uses up the item.
			if (actionData.user != actionData.target && bcdList[actionData.target].isItemByID(BattleConst.ITEM_KILL_SENSEI) && getBattleTime() <= 300f)
			{
				actionData.hit = false;
				bcdList[actionData.target].setUseItemByID(BattleConst.ITEM_KILL_SENSEI, 1);
			}
		}
		updateStatus();
		updateSP();
		updateBattleTime();
		updateCorrection();
		updateDrawSP();
		updateDrawSkillCorrection();
		updateAbility();
		// The skill label is drawn once per action. With GIMEI, when the opponent attacks the
		// player, the label shows a random other skill from its list (ignoring -1 and the current
		// id) along with that skill's icon; if there is no other skill, a fixed label and icon 17
		// are shown instead.
		if (!actionData.isViewSkillLabel)
		{
			string text = getSkillComment(actionData.sd.ID, actionData.sd.Name, actionData.user, actionData.target);
			int icon = actionData.sd.Icon;
			if (actionData.user == 1 && actionData.target != actionData.user && bcdList[actionData.user].isItemByID(BattleConst.ITEM_GIMEI))
			{
				List<int> skill_LIST = bcdList[actionData.user].charaData.SKILL_LIST;
				List<int> list = new List<int>();
				using (List<int>.Enumerator enumerator = skill_LIST.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						int otherSkillId = enumerator.Current;
						if (otherSkillId != -1 && otherSkillId != actionData.sd.ID)
						{
							list.Add(otherSkillId);
						}
					}
				}
				if (list.Count > 0)
				{
					SkillData skillDataById = userData.getSkillDataById(list[UnityEngine.Random.Range(0, list.Count)]);
					text = getSkillComment(skillDataById.ID, skillDataById.Name, actionData.user, actionData.target);
					icon = skillDataById.Icon;
				}
				else
				{
					text = getSkillComment(actionData.sd.ID, "超痛い攻撃", actionData.user, actionData.target);
					icon = 17;
				}
				bcdList[actionData.user].setUseItemByID(BattleConst.ITEM_GIMEI, 1);
			}
			sprite_mger.messageList[actionData.user].drawText(text, icon);
			actionData.isViewSkillLabel = true;
		}
		// Extra wait is set up on the first frame, starting from 0. SUIKEN adds a random
		// -50%..+50% of WAIT_TIME (60 gives about -30..+30); otherwise QUIQ subtracts a third (60
		// gives -20). CAT_EYE on the target adds 20, and SYOSHIN on either side adds 25 once while
		// using up every copy present.
		if (actionData.wait_count == 0)
		{
			actionData.add_waitTime = 0;
			if (actionData.user != actionData.target && bcdList[actionData.user].isItemByID(BattleConst.ITEM_SUIKEN))
			{
				bcdList[actionData.user].setUseItemByID(BattleConst.ITEM_SUIKEN, 1);
				actionData.add_waitTime += (int)((float)actionData.sd.WAIT_TIME * UnityEngine.Random.Range(-0.5f, 0.5f));
			}
			else if (actionData.user != actionData.target && bcdList[actionData.user].isItemByID(BattleConst.ITEM_QUIQ))
			{
				bcdList[actionData.user].setUseItemByID(BattleConst.ITEM_QUIQ, 1);
				actionData.add_waitTime -= actionData.sd.WAIT_TIME / 3;
			}
			if (actionData.user != actionData.target && bcdList[actionData.target].isItemByID(BattleConst.ITEM_CAT_EYE))
			{
				bcdList[actionData.target].setUseItemByID(BattleConst.ITEM_CAT_EYE, 1);
				actionData.add_waitTime += 20;
			}
			if (bcdList[0].isItemByID(BattleConst.ITEM_SYOSHIN) || bcdList[1].isItemByID(BattleConst.ITEM_SYOSHIN))
			{
				if (bcdList[0].isItemByID(BattleConst.ITEM_SYOSHIN))
				{
					bcdList[0].setUseItemByID(BattleConst.ITEM_SYOSHIN, 1);
				}
				if (bcdList[1].isItemByID(BattleConst.ITEM_SYOSHIN))
				{
					bcdList[1].setUseItemByID(BattleConst.ITEM_SYOSHIN, 1);
				}
				actionData.add_waitTime += 25;
			}
		}
		// Online, the local player's action first waits out online_delay. wait_count is pinned at
		// 1, which also keeps the wait_count == 0 setup above from running again, and the face
		// sprite holds the starting tint.
		if (isOnline && actionData.user == 0 && actionData.online_delay_count < actionData.online_delay)
		{
			actionData.online_delay_count += (int)(1f * (float)getFramCountThisTime() * getBattleSpeed());
			actionData.wait_count = 1;
			int wait_count = actionData.wait_count;
			int delayWaitCountMax = actionData.sd.WAIT_TIME + actionData.add_waitTime;
			GameSprite gameSprite = sprite_mger.statusList[0].kao;
			gameSprite.setColor(getSkillWaitColor(actionData.sd, wait_count, delayWaitCountMax, actionData.user, actionData.target));
			return false;
		}
		if (actionData.user == 0 && !isOnline && !isActionWaitSetting)
		{
			actionData.wait_count = actionData.sd.WAIT_TIME + actionData.add_waitTime;
		}
		// Wind-up complete: the tint on the attacker's sprite is reset to white before ACTION
		// starts.
		if (actionData.wait_count >= actionData.sd.WAIT_TIME + actionData.add_waitTime)
		{
			if (actionData.user == 1)
			{
				sprite_mger.enemy.sprite.setColor(1f, 1f, 1f, 1f);
			}
			else
			{
				GameSprite gameSprite2 = sprite_mger.statusList[0].kao;
				gameSprite2.setColor(1f, 1f, 1f, 1f);
			}
			return true;
		}
		int wait_count2 = actionData.wait_count;
		int waitCountMax = actionData.sd.WAIT_TIME + actionData.add_waitTime;
		// Until then, the attacker's sprite (the enemy sprite or the player's face) is tinted by
		// getSkillWaitColor, and the skill's start sound plays once.
		if (actionData.user == 1)
		{
			if (!actionData.isActionWaitSE)
			{
				layer.eventExecute.s_mger.playSound(actionData.sd.SE_START, 0);
				actionData.isActionWaitSE = true;
			}
			sprite_mger.enemy.sprite.setColor(getSkillWaitColor(actionData.sd, wait_count2, waitCountMax, actionData.user, actionData.target));
		}
		else
		{
			if (!actionData.isActionWaitSE)
			{
				layer.eventExecute.s_mger.playSound(actionData.sd.SE_START, 0);
				actionData.isActionWaitSE = true;
			}
			GameSprite gameSprite3 = sprite_mger.statusList[0].kao;
			gameSprite3.setColor(getSkillWaitColor(actionData.sd, wait_count2, waitCountMax, actionData.user, actionData.target));
		}
		// Advances by whole frames times getBattleSpeed, which is 1 in this phase, so the speed
		// button never shortens a wind-up.
		actionData.wait_count += (int)(1f * (float)getFramCountThisTime() * getBattleSpeed());
		return false;
	}

	/// <summary>
	/// Resolves the action in stages kept on actionData: a one-time setup of particle and sound, a
	/// 10-count delay, a single resolution pass that sets isDraw, and then a 30-count tail. After
	/// the tail it clears actionData and returns true.
	/// </summary>
	public bool updateAction()
	{
		// Tutorial steps 1, 3, 5, 6 and 7 advance 26 counts into the tail of the matching kind of
		// action.
		if (isTutorial && battleTutorial.phase == 1 && actionData.user == 0 && actionData.isDraw && actionData.action_end_wait_count >= 26)
		{
			updateTutorial(1);
		}
		if (isTutorial && battleTutorial.phase == 3 && actionData.user == 1 && actionData.isDefense && actionData.isDraw && actionData.action_end_wait_count >= 26)
		{
			updateTutorial(3);
		}
		if (isTutorial && battleTutorial.phase == 5 && actionData.user == 1 && actionData.isFeint && actionData.isDraw && actionData.action_end_wait_count >= 26)
		{
			updateTutorial(5);
		}
		if (isTutorial && battleTutorial.phase == 6 && actionData.user == 1 && !actionData.isFeint && actionData.isDraw && actionData.action_end_wait_count >= 26)
		{
			updateTutorial(6);
		}
		if (isTutorial && battleTutorial.phase == 7 && actionData.user == 0 && actionData.isDraw && actionData.action_end_wait_count >= 26)
		{
			updateTutorial(7);
		}
		if (isTutorial && battleTutorial.phase == 8 && getBattleTime() >= 4020f)
		{
			updateTutorial(8);
		}
		if (battleStop)
		{
			return false;
		}
		updateStatus();
		updateSP();
		updateBattleTime();
		updateCorrection();
		updateDrawSP();
		updateDrawSkillCorrection();
		updateAbility();
		if (!actionData.isActionInit)
		{
			actionData.isActionInit = true;
			// Effect position: for the opponent, its sprite at z -100 plus a leg offset
			// (ParticlePosY 1) or head offset (-1); for the player, x 320 at the bottom edge of
			// the player's status window.
			Vector3 vector = Vector3.zero;
			if (actionData.target == 1)
			{
				vector = sprite_mger.enemy.sprite.getPositionVector3();
				vector = new Vector3(vector.x, vector.y, -100f);
			}
			else
			{
				GameWindow back = sprite_mger.statusList[0].back;
				vector = new Vector3(320f, back.getPosition().y - back.getSize().y / 2f, -100f);
			}
			if (actionData.target == 1)
			{
				int particlePosY = actionData.sd.ParticlePosY;
				Vector2 vector2 = new Vector2(0f, 0f);
				if (particlePosY == 1)
				{
					vector2 = sprite_mger.enemy.getLegPos();
				}
				else if (particlePosY == -1)
				{
					vector2 = sprite_mger.enemy.getHeadPos();
				}
				vector += new Vector3(vector2.x, vector2.y, 0f);
			}
			string text = actionData.sd.ParticleFile;
			if (actionData.user == 1 && !string.Empty.Equals(actionData.sd.EnemyParticleFile))
			{
				text = actionData.sd.EnemyParticleFile;
			}
			GameParticle gameParticle = par_mger.addParticle(text);
			layer.addChild(gameParticle);
			gameParticle.setLayer(layer.getLayer());
			if (gameParticle.getParticleShake() != null)
			{
				gameParticle.getParticleShake().setTarget(layer);
			}
			gameParticle.clear();
			gameParticle.setPosition(vector);
			gameParticle.updateAllForced();
			gameParticle.play();
			skillSE(actionData.sd.SE_EFFECT, bcdList[actionData.user]);
			if (actionData.sd.ID == 513)
			{
				sprite_mger.messageList[actionData.user].drawText("左利き！", actionData.sd.Icon);
			}
		}
		if (actionData.action_wait_count < 10)
		{
			// For the local player's online action, the method waits on the online manager's
			// damage data. action_wait_count is raised to at least 1 and online_wait_count counts
			// frames until online_isAct, then it is added in with the total capped at 10.
			if (isOnline && actionData.user == 0)
			{
				online_mger.getDamegeData(actionData);
				if (actionData.action_wait_count < 1)
				{
					actionData.action_wait_count++;
				}
				if (!actionData.online_isAct)
				{
					actionData.online_wait_count++;
				}
				else
				{
					actionData.action_wait_count += actionData.online_wait_count;
					actionData.action_wait_count = ((actionData.action_wait_count >= 10) ? 10 : actionData.action_wait_count);
				}
				return false;
			}
			if (bcdList[actionData.target].isDefenseStatus())
			{
				actionData.isDefense = true;
			}
			actionData.action_wait_count += (int)(1f * (float)getFramCountThisTime() * getBattleSpeed());
			return false;
		}
		if (actionData.action_wait_count >= 10 && !actionData.isDraw)
		{
			SkillData sd = actionData.sd;
			BattleCharaData bcd_user = actionData.bcd_user;
			BattleCharaData bcd_target = actionData.bcd_target;
			int damage = actionData.damege;
			int damageSp = actionData.damege_sp;
			bool hit = actionData.hit;
			bool eff = actionData.eff;
			bool isGuts = false;
			bool autoGuard = false;
			// Guard is decided in priority order: the target's active defence status first; then,
			// for non-feints, AUTO_GUARD with a roll of 1..40 out of 1..100 (40%); then, for an
			// offline player attack on the opponent, the opponent's AI answers from the total
			// wait. isDefense is not set here for the local player's online actions.
			if (bcdList[actionData.target].isDefenseStatus())
			{
				if (!(isOnline && actionData.user == 0))
				{
					actionData.isDefense = true;
				}
			}
			else if (actionData.sd.FEINT != 1 && bcdList[actionData.target].isItemByID(BattleConst.ITEM_AUTO_GUARD) && bcd_target.isAbility())
			{
				int autoGuardRoll = UnityEngine.Random.Range(1, 101);
				if (!(isOnline && actionData.user == 0) && autoGuardRoll <= 40)
				{
					actionData.isDefense = true;
					autoGuard = true;
					bcdList[actionData.target].setUseItemByID(BattleConst.ITEM_AUTO_GUARD, 1);
				}
			}
			else if (!isOnline && actionData.user == 0 && actionData.target == 1)
			{
				int waitTime = actionData.sd.WAIT_TIME + actionData.add_waitTime;
				if (bcd_target.isAbility())
				{
					if (actionData.sd.FEINT == 1)
					{
						if (!bcdList[actionData.target].battleAI.checFeintAct(waitTime, actionData.sd.ID))
						{
							actionData.isDefense = true;
						}
					}
					else if (bcdList[actionData.target].battleAI.checkDiffenceAct(waitTime))
					{
						actionData.isDefense = true;
					}
				}
			}
			// A feint lands (hit true, isFeint) only if the target guarded, and otherwise misses
			// whatever calcDamege decided.
			if (actionData.sd.FEINT == 1)
			{
				if (actionData.isDefense)
				{
					hit = true;
					actionData.isFeint = true;
				}
				else
				{
					hit = false;
					actionData.isFeint = false;
				}
			}
			// Guarding a non-feint: Range(1,101) < nodamege cancels all damage, so nodamege 30
			// succeeds on rolls 1..29, which is 29%. Otherwise HP damage is halved and SP damage
			// quartered with truncation, so 85 becomes 42 and 10 becomes 2.
			if (actionData.isDefense && !actionData.isFeint)
			{
				int nodamege = actionData.nodamege;
				if (UnityEngine.Random.Range(1, 101) < nodamege)
				{
					damage = 0;
					damageSp = 0;
				}
				else
				{
					damage = (int)((float)damage * 0.5f);
					damageSp = (int)((float)damageSp * 0.25f);
				}
			}
			// For the local player's online action, the damage from the online data replaces
			// everything calculated above.
			if (isOnline && actionData.user == 0)
			{
				damage = actionData.online_damege;
				damageSp = actionData.online_damege_sp;
			}
			if (hit)
			{
				int hP = bcd_target.charaData.HP;
				bcd_target.charaData.HP -= damage;
				// HP and SP are clamped to [0, max], so negative damage heals only up to the
				// maximum.
				bcd_target.charaData.HP = ((bcd_target.charaData.HP > bcd_target.charaData.MAX_HP) ? bcd_target.charaData.MAX_HP : bcd_target.charaData.HP);
				bcd_target.charaData.HP = ((bcd_target.charaData.HP < 0) ? 0 : bcd_target.charaData.HP);
				bcd_target.charaData.SP -= damageSp;
				bcd_target.charaData.SP = ((bcd_target.charaData.SP > bcd_target.charaData.MAX_SP) ? bcd_target.charaData.MAX_SP : bcd_target.charaData.SP);
				bcd_target.charaData.SP = ((bcd_target.charaData.SP < 0) ? 0 : bcd_target.charaData.SP);
				// Guts: the local player's online action takes the flag from the online data.
				// Otherwise it needs HP above 1 before the hit, 0 after it, and the GUTS item; a
				// roll of 50..100 (51 of 100 outcomes) or actionData.isGuts leaves the target at 1
				// HP and uses up the item.
				if (isOnline && actionData.user == 0)
				{
					isGuts = actionData.isGuts;
				}
				else if (hP > 1 && bcd_target.charaData.HP == 0 && bcdList[actionData.target].isItemByID(BattleConst.ITEM_GUTS))
				{
					int gutsRoll = UnityEngine.Random.Range(1, 101);
					if (gutsRoll >= 50 || actionData.isGuts)
					{
						isGuts = true;
					}
				}
				if (isGuts)
				{
					bcd_target.charaData.HP = 1;
					bcdList[actionData.target].setUseItemByID(BattleConst.ITEM_GUTS, 1);
				}
				updateDrawSP();
				updateDrawHP(10);
			}
			// NIKUKABE on the target gives the attacker status effect 8 when a hit does damage;
			// online this applies only to the local player's own action.
			if (hit && damage > 0 && actionData.user != actionData.target)
			{
				if (bcd_target.isItemByID(BattleConst.ITEM_NIKUKABE) && (!isOnline || (isOnline && actionData.user == 0)))
				{
					bcd_user.addStatusEffect(8);
					bcdList[actionData.target].setUseItemByID(BattleConst.ITEM_NIKUKABE, 1);
				}
			}
			// An effect that hits is added to the target, except effect 7 on another side when
			// that side holds GOUTATE, which is used up instead.
			if (hit && eff)
			{
				if (actionData.addeffect == 7 && actionData.user != actionData.target && bcdList[actionData.target].isItemByID(BattleConst.ITEM_GOUTATE))
				{
					bcdList[actionData.target].setUseItemByID(BattleConst.ITEM_GOUTATE, 1);
				}
				else
				{
					bcd_target.addStatusEffect(actionData.addeffect);
				}
			}
			// The SP cost is paid here at resolution, not when the skill is picked; online, only
			// the local player's cost is deducted.
			if (isOnline)
			{
				if (actionData.user == 0)
				{
					bcd_user.charaData.SP -= actionData.sp;
					updateDrawSP();
				}
			}
			else
			{
				bcd_user.charaData.SP -= actionData.sp;
				updateDrawSP();
			}
			// Both analyses record the action; a guard is reported only when it was not beaten by
			// a feint.
			bcd_user.analysis.actionAtk(getBattleTime(), actionData, damage, damageSp, hit);
			bcd_target.analysis.actionDif(actionData, damage, damageSp, hit, actionData.isDefense && !actionData.isFeint, autoGuard);
			bcdList[actionData.user].execAfterActionItem(actionData);
			if (hit)
			{
				if (actionData.isDefense && !actionData.isFeint)
				{
					layer.eventExecute.s_mger.playSound("guard", 0);
				}
				skillSE(actionData.sd.SE_HIT, bcdList[actionData.user]);
			}
			else
			{
				layer.eventExecute.s_mger.playSound(actionData.sd.SE_MISS, 0);
				string[] array = actionData.sd.SE_MISS.Split(':');
				foreach (string seName in array)
				{
					if (seName.Length >= 1)
					{
						layer.eventExecute.s_mger.playSound(seName, 0);
					}
				}
			}
			// A hit on the other side shows a "hit" particle at the same anchor as the skill
			// effect and shakes the target.
			if (hit)
			{
				if (actionData.user != actionData.target)
				{
					Vector3 zero = Vector3.zero;
					if (actionData.target == 1)
					{
						zero = sprite_mger.enemy.sprite.getPositionVector3();
						zero = new Vector3(zero.x, zero.y, -100f);
					}
					else
					{
						GameWindow back2 = sprite_mger.statusList[0].back;
						zero = new Vector3(320f, back2.getPosition().y - back2.getSize().y / 2f, -100f);
					}
					if (actionData.target == 1)
					{
						int particlePosY = actionData.sd.ParticlePosY;
						Vector2 vector = new Vector2(0f, 0f);
						if (particlePosY == 1)
						{
							vector = sprite_mger.enemy.getLegPos();
						}
						else if (particlePosY == -1)
						{
							vector = sprite_mger.enemy.getHeadPos();
						}
						zero += new Vector3(vector.x, vector.y, 0f);
					}
					GameParticle gameParticle = par_mger.addParticle("hit");
					layer.addChild(gameParticle);
					gameParticle.setLayer(layer.getLayer());
					gameParticle.clear();
					gameParticle.updateForced();
					gameParticle.setPosition(zero);
					gameParticle.play();
					sprite_mger.startShake(actionData.target);
				}
			}
			// TYPE 1 skills show a popup only on a miss; other skills always do. DEGAWA on the
			// target enlarges the popup (×3 and long on the opponent, ×1.2 on the player) and is
			// used up. REISEI on the attacker flags the popup and is used up.
			if (sd.TYPE == 1)
			{
				if (!hit)
				{
					addDamege(actionData.target, damage, damageSp, hit, actionData.cri, actionData.isDefense && !actionData.isFeint, 1f, false, false);
				}
			}
			else
			{
				float scale = 1f;
				bool isLong = false;
				bool isReisei = false;
				if (hit && bcdList[actionData.target].isItemByID(BattleConst.ITEM_DEGAWA))
				{
					if (actionData.target == 1)
					{
						scale *= 3f;
						isLong = true;
					}
					if (actionData.target == 0)
					{
						scale *= 1.2f;
					}
					bcdList[actionData.target].setUseItemByID(BattleConst.ITEM_DEGAWA, 1);
				}
				if (hit && bcdList[actionData.user].isItemByID(BattleConst.ITEM_REISEI))
				{
					isReisei = true;
					bcdList[actionData.user].setUseItemByID(BattleConst.ITEM_REISEI, 1);
				}
				addDamege(actionData.target, damage, damageSp, hit, actionData.cri, actionData.isDefense && !actionData.isFeint, scale, isLong, isReisei);
			}
			updateDrawHP(30);
			actionData.isDraw = true;
			// When the online opponent's action resolves, the results are sent back through the
			// online manager.
			if (isOnline && actionData.user == 1)
			{
				online_mger.setDamegeData(damage, damageSp, actionData.isDefense, actionData.isFeint, hit, actionData.cri, isGuts);
			}
			return false;
		}
		// The tail counts whole frames with no speed factor. For the local player's online action,
		// if delay, wait and tail counts together are below 30, the tail jumps straight to 30.
		if (actionData.isDraw && actionData.action_end_wait_count < 30)
		{
			if (isOnline && actionData.user == 0 && actionData.online_delay_count + actionData.online_wait_count + actionData.action_end_wait_count < 30)
			{
				actionData.action_end_wait_count = 30;
			}
			actionData.action_end_wait_count += 1 * getFramCountThisTime();
		}
		else
		{
			// actionData is cleared before the skill icons are redrawn, since
			// updateDrawSkillCorrection skips them while the player's action is set.
			actionData = null;
			updateDrawSkillCorrection();
			return true;
		}
		return false;
	}

	/// <summary>
	/// On time-up, battleResult is decided by HP rates and the player's analysis writes its result
	/// data.
	/// </summary>
	public bool updateCheckTime()
	{
		if (battleTime >= battleMaxTime)
		{
			battleResult = checkHPByTimeUp();
			bcdList[0].analysis.updateResultData(layer.eventExecute);
			return true;
		}
		return false;
	}

	public bool updateCheckHP()
	{
		battleResult = checkHP();
		if (battleResult != 0)
		{
			bcdList[0].analysis.updateResultData(layer.eventExecute);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The player is checked first, so if both sides are at 0 HP the result is a loss.
	/// </summary>
	private int checkHP()
	{
		if (bcdList[0].charaData.HP < 1)
		{
			return -1;
		}
		if (bcdList[1].charaData.HP < 1)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// In the last battle, time-up is always a loss. Rates are in hundredths of a percent; for an
	/// opponent with MAX_HP above 999 the rate is computed in float and truncated. Ties go to the
	/// opponent: player 50/100 gives 5000, opponent 300/600 gives 5000, and the result is -1.
	/// </summary>
	private int checkHPByTimeUp()
	{
		if (isLastBattle)
		{
			return -1;
		}
		int playerHpRate = bcdList[0].charaData.HP * 10000 / bcdList[0].charaData.MAX_HP;
		int enemyHpRate = 100;
		if (bcdList[1].charaData.MAX_HP > 999)
		{
			enemyHpRate = (int)((float)bcdList[1].charaData.HP / (float)bcdList[1].charaData.MAX_HP * 10000f);
		}
		else
		{
			enemyHpRate = bcdList[1].charaData.HP * 10000 / bcdList[1].charaData.MAX_HP;
		}
		if (playerHpRate <= enemyHpRate)
		{
			return -1;
		}
		if (playerHpRate > enemyHpRate)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Handles the speed and pause buttons, but only offline and not while a tutorial step is
	/// showing.
	/// </summary>
	public void updateSystemAction()
	{
		if (isOnline)
		{
			return;
		}
		if (isTutorial && battleTutorial.isActive)
		{
			return;
		}
		if (sprite_mger.systemSprite.isActionSpeed())
		{
			float prevSpeed = battleSpeed;
			// Speed toggles between 1 and 2: above 1 goes back to 1, otherwise it becomes 2.
			// isChangeBattleSpeed is set only when the value changed and is not cleared here.
			battleSpeed = ((!(battleSpeed > 1f)) ? 2 : 1);
			if (prevSpeed != battleSpeed)
			{
				isChangeBattleSpeed = true;
			}
			SoundUtil.playSE("button");
		}
		if (sprite_mger.systemSprite.isActionStop())
		{
			// Pause toggles battleStop and freezes or releases the enemy sprite's animation and
			// movement with it.
			battleStop = !battleStop;
			sprite_mger.enemy.sprite.setStayAnime(battleStop);
			sprite_mger.enemy.sprite.setStayMove(battleStop);
			SoundUtil.playSE("button");
		}
		updateDrawSystemSprite();
	}

	public void updateDamege()
	{
		foreach (BattleDamege damege in damegeList)
		{
			if (damege.useFlag)
			{
				damege.update();
			}
		}
	}

	/// <summary>
	/// Counts the active popups and passes the count as the new popup's stacking index, so with two
	/// active the new one gets 2. It then takes the first unused slot; if all ten are in use the
	/// loop ends on the last slot, which is overwritten.
	/// </summary>
	private void addDamege(int target, int damege, int damege_sp, bool hit, bool critical, bool guard, float scale, bool isLong, bool isReisei)
	{
		BattleDamege battleDamege = null;
		float drawidxMax = 0f;
		for (int i = 0; i < damegeList.Count; i++)
		{
			battleDamege = damegeList[i];
			if (battleDamege.useFlag)
			{
				drawidxMax += 1f;
			}
		}
		for (int j = 0; j < damegeList.Count; j++)
		{
			battleDamege = damegeList[j];
			if (!battleDamege.useFlag)
			{
				break;
			}
		}
		battleDamege.setParam(target, damege, damege_sp, hit, critical, guard, drawidxMax, scale, isLong, isReisei);
	}

	public void updateShake()
	{
		sprite_mger.updateShake();
	}

	public void updateMessage()
	{
		sprite_mger.updateMessage();
	}

	public void updateDrawStatus()
	{
		sprite_mger.updateStatus();
	}

	public void updateDrawActionBtn()
	{
		sprite_mger.updateActionBtn();
	}

	public void updateDrawSystemSprite()
	{
		sprite_mger.systemSprite.drawUpdate(battleSpeed, battleStop);
	}

	public void updateDrawTimmerSprite()
	{
		// The timer shows the remaining frame units, clamped at 0.
		float remainingTime = battleMaxTime - battleTime;
		remainingTime = ((!(remainingTime < 0f)) ? remainingTime : 0f);
		sprite_mger.updateTimmer(remainingTime);
	}

	public void updateDrawAbilitySprite()
	{
		sprite_mger.updateAbilitySprite(battleStop);
	}

	/// <summary>
	/// Skill icons are left as they are during the player's own action.
	/// </summary>
	public void updateDrawSkillCorrection()
	{
		if (actionData != null && actionData.user == 0)
		{
			return;
		}
		foreach (SkillIconSprite skillIcon in sprite_mger.skillIcon.skillIconList)
		{
			skillIcon.update(bcdList[0], bcdList[1]);
		}
	}

	public void updateChangeSkillIcon()
	{
		if (battleStop)
		{
			return;
		}
		if (actionData != null && actionData.user == 0)
		{
			return;
		}
		sprite_mger.skillIcon.updateChangeBtn();
	}

	/// <summary>
	/// Slot 0 of each side's statusList is set to 999 while that side's ability input is active
	/// (the action button for the player, the AI for the opponent) or while it is the non-acting
	/// side of a guarded action; otherwise it is set to 0.
	/// </summary>
	public void updateAbility()
	{
		for (int i = 0; i < bcdList.Count; i++)
		{
			BattleCharaData battleCharaData = bcdList[i];
			bool statusFlag;
			if (i == 0)
			{
				statusFlag = checkUserAbility();
			}
			else
			{
				statusFlag = checkEnemyAbility();
			}
			if (statusFlag || (actionData != null && actionData.user != i && actionData.isDefense))
			{
				battleCharaData.statusList[0] = 999;
			}
			else
			{
				battleCharaData.statusList[0] = 0;
			}
		}
	}

	/// <summary>
	/// A stunned opponent cannot act. The AI's chosen skill starts only if the skill lock allows it
	/// and SP covers the cost; online, the hirameki flag is taken from the AI and the damage
	/// exchange is reset.
	/// </summary>
	public bool checkEnemySkill()
	{
		BattleCharaData battleCharaData = bcdList[1];
		if (battleCharaData.isStunStatus())
		{
			return false;
		}
		if (battleCharaData.battleAI.isSkill())
		{
			SkillData skillDataById = userData.getSkillDataById(battleCharaData.battleAI.getSkillID());
			if (battleCharaData.isUseSkillLockByID(skillDataById.ID) && battleCharaData.charaData.SP >= skillDataById.SP)
			{
				actionData = BattleActionData.create(bcdList, 1, skillDataById);
				if (isOnline)
				{
					battleHirameki.initCheck();
					battleHirameki.isHirameki = battleCharaData.battleAI.isHirameki();
					online_mger.resetDamegeData();
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Online, the player's skill comes from the AI on input 0 and its SP from the online manager's
	/// send data. Offline, the skill buttons are scanned in slot order and the first pressed slot
	/// with an allowed skill and enough SP wins; tutorial phases 3, 5 and 6 reject it with an error
	/// sound.
	/// </summary>
	public bool checkUserSkill()
	{
		BattleCharaData battleCharaData = bcdList[0];
		if (battleCharaData.isStunStatus())
		{
			return false;
		}
		if (isOnline)
		{
			if (battleCharaData.battleAI.isSkill())
			{
				SkillData skillDataById = userData.getSkillDataById(battleCharaData.battleAI.getSkillID());
				Debug.Log("isOnline checkUserSkill cdSP=" + battleCharaData.charaData.SP + " sdSP=" + skillDataById.SP);
				if (battleCharaData.isUseSkillLockByID(skillDataById.ID) && online_mger.getSendDataMySP() >= skillDataById.SP)
				{
					actionData = BattleActionData.create(bcdList, 0, skillDataById);
					if (isOnline)
					{
						battleHirameki.initCheck();
						battleHirameki.isHirameki = battleCharaData.battleAI.isHirameki();
						online_mger.resetDamegeData();
					}
					return true;
				}
			}
			return false;
		}
		List<SkillIconSprite> skillIconList = sprite_mger.skillIcon.skillIconList;
		for (int i = 0; i < skillIconList.Count; i++)
		{
			SkillIconSprite skillIconSprite = skillIconList[i];
			if (!inputList[0].isAction("skill" + i))
			{
				continue;
			}
			if (skillIconSprite.skillData == null)
			{
				continue;
			}
			if (!battleCharaData.isUseSkillLockByID(skillIconSprite.skillData.ID))
			{
				continue;
			}
			if (battleCharaData.charaData.SP < skillIconSprite.skillData.SP)
			{
				continue;
			}
			if (isTutorial && (battleTutorial.phase == 3 || battleTutorial.phase == 5 || battleTutorial.phase == 6))
			{
				SoundUtil.playSE("error");
				return false;
			}
			actionData = BattleActionData.create(bcdList, 0, skillIconSprite.skillData);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the skill of the first pressed slot that has one, or -1 if none. Online, outside
	/// mode 1, a hirameki skill may replace it; isHirameki is then set to true, and it is never set
	/// back to false here.
	/// </summary>
	public int getUserActionSkillID(ref bool isHirameki)
	{
		List<SkillIconSprite> skillIconList = sprite_mger.skillIcon.skillIconList;
		for (int i = 0; i < skillIconList.Count; i++)
		{
			SkillIconSprite skillIconSprite = skillIconList[i];
			if (!inputList[0].isAction("skill" + i))
			{
				continue;
			}
			int result = -1;
			if (skillIconSprite.skillData == null)
			{
				continue;
			}
			result = skillIconSprite.skillData.ID;
			if (isOnline && onlineMode != 1)
			{
				int newSkillId = battleHirameki.checkOnliyHirameki(bcdList[0], bcdList[1], skillIconSprite.skillData);
				if (newSkillId != -1)
				{
					isHirameki = true;
					result = newSkillId;
				}
			}
			return result;
		}
		return -1;
	}

	public bool checkEnemyAbility()
	{
		BattleCharaData battleCharaData = bcdList[1];
		// The opponent's ability needs both isAbility and the AI's request.
		if (!battleCharaData.isAbility())
		{
			return false;
		}
		return battleCharaData.battleAI.isAbility();
	}

	public bool checkUserAbility()
	{
		BattleCharaData battleCharaData = bcdList[0];
		// The player's ability needs both isAbility and the action button.
		if (!battleCharaData.isAbility())
		{
			return false;
		}
		return sprite_mger.actionBtn.isButtonAction();
	}

	/// <summary>
	/// SP regeneration pauses while online sync is waiting, skips the side whose action is running,
	/// and online skips the remote opponent.
	/// </summary>
	public void updateSP()
	{
		if (isOnline && online_mger.isSyncWait())
		{
			return;
		}
		for (int i = 0; i < bcdList.Count; i++)
		{
			BattleCharaData battleCharaData = bcdList[i];
			if (!isOnline || i != 1)
			{
				if (actionData == null || actionData.user != i)
				{
					battleCharaData.updateSP(getBattleSpeed(), getFramCountThisTime());
				}
			}
		}
	}

	public void updateStatus()
	{
		if (isOnline && online_mger.isSyncWait())
		{
			return;
		}
		for (int i = 0; i < bcdList.Count; i++)
		{
			bcdList[i].updateStatus(getBattleSpeed(), getFramCountThisTime());
		}
	}

	/// <summary>
	/// Skipped when no whole frame was consumed. Online, the player's number comes from the online
	/// manager's send data, while the bar uses the character data.
	/// </summary>
	public void updateDrawSP()
	{
		if (getFramCountThisTime() == 0)
		{
			return;
		}
		if (isOnline)
		{
			for (int i = 0; i < bcdList.Count; i++)
			{
				BattleCharaData battleCharaData = bcdList[i];
				if (isOnline && i == 0)
				{
					sprite_mger.statusList[i].updateValueSP(online_mger.getSendDataMySP());
				}
				else
				{
					sprite_mger.statusList[i].updateValueSP(battleCharaData.charaData.SP);
				}
				sprite_mger.statusList[i].updateBarSP(0, battleCharaData.charaData);
			}
			return;
		}
		for (int j = 0; j < bcdList.Count; j++)
		{
			BattleCharaData battleCharaData2 = bcdList[j];
			sprite_mger.statusList[j].updateValueSP(battleCharaData2.charaData.SP);
			sprite_mger.statusList[j].updateBarSP(0, battleCharaData2.charaData);
		}
	}

	/// <summary>
	/// Callers pass 0 at init, 10 after HP changes and 30 after the damage popup, as the time
	/// argument for the bar update.
	/// </summary>
	public void updateDrawHP(int time)
	{
		for (int i = 0; i < bcdList.Count; i++)
		{
			BattleCharaData battleCharaData = bcdList[i];
			sprite_mger.statusList[i].updateValueHP(battleCharaData.charaData);
			sprite_mger.statusList[i].updateBarHP(time, battleCharaData.charaData);
		}
	}

	public void updateCorrection()
	{
		for (int i = 0; i < bcdList.Count; i++)
		{
			BattleCharaData battleCharaData = bcdList[i];
			battleCharaData.updateCorrection();
		}
	}

	public void updateInput()
	{
		for (int i = 0; i < 2; i++)
		{
			inputList[i].update();
		}
	}

	public void updateAI()
	{
		foreach (BattleCharaData bcd in bcdList)
		{
			BattleAI battleAI = bcd.battleAI;
			if (battleAI != null)
			{
				battleAI.update();
			}
		}
	}

	public void updateAIAfter()
	{
		foreach (BattleCharaData bcd in bcdList)
		{
			BattleAI battleAI = bcd.battleAI;
			if (battleAI != null)
			{
				battleAI.lateUpdate();
			}
		}
	}

	public void updateBeforeOnline()
	{
		if (isOnline)
		{
			online_mger.updateBefore();
		}
	}

	public void updateAfterOnline()
	{
		if (isOnline)
		{
			online_mger.updateAfter();
		}
	}

	/// <summary>
	/// On online timeout (and the server error below), the match continues offline with the
	/// opponent switched to AI type 0 and onlineEnemyMode set to 1.
	/// </summary>
	public void checkTimeoutOnline()
	{
		if (isOnline && online_mger.checkTimeOut())
		{
			isOnline = false;
			onlineEnemyMode = 1;
			bcdList[1].setAI(0);
		}
	}

	public void checkServerErrorOnline()
	{
		if (isOnline && online_mger.checkServerError())
		{
			isOnline = false;
			onlineEnemyMode = 1;
			bcdList[1].setAI(0);
		}
	}

	public void endOnline()
	{
	}

	/// <summary>
	/// Returns 1 during ACTION and ACTION_WAIT in every mode; otherwise online uses the online
	/// manager's sync wait time and offline uses battleSpeed.
	/// </summary>
	public float getBattleSpeed()
	{
		if (isOnline)
		{
			if (phase == BattleManager.Phase.ACTION || phase == BattleManager.Phase.ACTION_WAIT)
			{
				return 1f;
			}
			return online_mger.getSyncWaitTime();
		}
		if (phase == BattleManager.Phase.ACTION || phase == BattleManager.Phase.ACTION_WAIT)
		{
			return 1f;
		}
		return battleSpeed;
	}

	public float getRealTime()
	{
		return realTime;
	}

	public void setRealTime(float time)
	{
		realTime = time;
	}

	public void addRealTime()
	{
		realTime += Time.deltaTime;
	}

	/// <summary>
	/// Whole 1/60-second frames in the banked time, truncated: 0.05 seconds gives 3.
	/// </summary>
	public int getFramCountThisTime()
	{
		return (int)(realTime / 0.0166667f);
	}

	/// <summary>
	/// Offline, time advances by speed times frames, so speed 2 with 3 frames adds 6. While the
	/// tutorial is below phase 8, time is held at 3540.
	/// </summary>
	private void updateBattleTime()
	{
		if (isOnline)
		{
			battleTime = (float)online_mger.getNowTimeCount();
		}
		else
		{
			battleTime += getBattleSpeed() * (float)getFramCountThisTime();
			if (isTutorial && battleTutorial.phase < 8 && battleTime > 3540f)
			{
				battleTime = 3540f;
			}
		}
	}

	public float getBattleTime()
	{
		return battleTime;
	}

	public float getBattleMaxTime()
	{
		return battleMaxTime;
	}

	/// <summary>
	/// Any argument above -1 marks the tutorial active and steps it, and deactivates it when update
	/// reports it finished. battleStop then follows isActive, freezing or releasing the enemy
	/// sprite with it.
	/// </summary>
	public void updateTutorial(int phase)
	{
		if (phase > -1)
		{
			battleTutorial.isActive = true;
			if (battleTutorial.update())
			{
				battleTutorial.isActive = false;
			}
		}
		if (battleTutorial.isActive)
		{
			if (!battleStop)
			{
				battleStop = true;
				sprite_mger.enemy.sprite.setStayAnime(battleStop);
				sprite_mger.enemy.sprite.setStayMove(battleStop);
			}
		}
		else
		{
			battleStop = false;
			sprite_mger.enemy.sprite.setStayAnime(battleStop);
			sprite_mger.enemy.sprite.setStayMove(battleStop);
		}
	}

	/// <summary>
	/// Wind-up tint: blue for feints and red otherwise. For skills 513 and 607, the feint tint
	/// shows only from the halfway point (30 of 60 gives 0.5, so feint), or from the start when the
	/// target holds REISEI. FEINT_COLOR on the attacker changes the feint tint and is marked used.
	/// </summary>
	private Color getSkillWaitColor(SkillData sd, int waitcnt, int waitcntMax, int user, int target)
	{
		Color result = default(Color);
		bool isFeintColor = false;
		float waitRate = (float)waitcnt / (float)waitcntMax;
		isFeintColor = sd.FEINT == 1;
		if (sd.ID == 513 || sd.ID == 607)
		{
			if (waitRate < 0.5f)
			{
				if (bcdList[target].isItemByID(BattleConst.ITEM_REISEI))
				{
					isFeintColor = true;
				}
				else
				{
					isFeintColor = false;
				}
			}
			else
			{
				isFeintColor = true;
			}
		}
		if (isFeintColor)
		{
			result = new Color(0.2f, 0.2f, 1f, 1f);
			if (bcdList[user].isItemByID(BattleConst.ITEM_FEINT_COLOR))
			{
				result = new Color(1f, 0.3f, 0.5f, 1f);
				bcdList[user].setUseItemByID(BattleConst.ITEM_FEINT_COLOR, 1);
				if (bcdList[target].isItemByID(BattleConst.ITEM_REISEI))
				{
					bcdList[target].setUseItemByID(BattleConst.ITEM_FEINT_COLOR, 1);
					result = new Color(0.4f, 0.2f, 1f, 1f);
				}
			}
		}
		else
		{
			result = new Color(1f, 0.2f, 0.2f, 1f);
		}
		return result;
	}

	/// <summary>
	/// Replaces the label for a few skill ids: 513 always, and 514, 2027 and 2033 only when the
	/// target lacks REISEI; 2027 picks one of six lines at random.
	/// </summary>
	private string getSkillComment(int skillId, string skillName, int user, int target)
	{
		bool hasReisei = bcdList[target].isItemByID(BattleConst.ITEM_REISEI);
		if (skillId == 2033 && !hasReisei)
		{
			List<string> list = new List<string>();
			list.Add("～～～～っ！！！");
			List<string> list2 = list;
			skillName = list2[UnityEngine.Random.Range(0, list2.Count)];
		}
		if (skillId == 2027 && !hasReisei)
		{
			List<string> list = new List<string>();
			list.Add("ぱおぱおぱおぱおぱおぱおぱ");
			list.Add("ぎゃああああああああああ！！");
			list.Add("ひょええええええええ！！");
			list.Add("あばばばばばばばばばばばば");
			list.Add("キえェェェェェェッ！！！");
			list.Add("ぎょえええええぇええ！");
			List<string> list3 = list;
			skillName = list3[UnityEngine.Random.Range(0, list3.Count)];
		}
		if (skillId == 513)
		{
			skillName = "いかにも！";
		}
		if (skillId == 514 && !hasReisei)
		{
			skillName = "いかにも！";
		}
		return skillName;
	}

	/// <summary>
	/// Plays each colon-separated entry, skipping empty ones. When getBetweenAndDelete finds a
	/// parenthesised part, begin becomes the sound name and end is parsed with int.Parse as the
	/// delay. A "scream" gets suffix 0 or 1 from the character's sex id, and 2 for any other id.
	/// </summary>
	private void skillSE(string seoriginal, BattleCharaData bcd)
	{
		if (seoriginal == null || string.Empty.Equals(seoriginal))
		{
			return;
		}
		string[] array = seoriginal.Split(':');
		string[] array2 = array;
		foreach (string text in array2)
		{
			if (text.Length < 1)
			{
				continue;
			}
			string begin = string.Empty;
			string end = string.Empty;
			string seName = text;
			int delay = 0;
			if (StringUtil.getBetweenAndDelete(text, "(", ")", ref begin, ref end))
			{
				seName = begin;
				delay = int.Parse(end);
			}
			if ("scream".Equals(seName))
			{
				if (bcd.getSexId() == 0)
				{
					seName += "0";
				}
				else if (bcd.getSexId() == 1)
				{
					seName += "1";
				}
				else
				{
					seName += "2";
				}
			}
			Debug.Log("se:" + seName + "(" + delay + ")");
			layer.eventExecute.s_mger.playSound(seName, delay);
		}
	}

	/// <summary>
	/// START_INIT is -1 and the remaining phases follow as 0 through 6, in the order update steps
	/// through them.
	/// </summary>
	public enum Phase
	{
		START_INIT = -1,
		START_UPDATE,
		MAIN,
		ACTION_WAIT,
		ACTION,
		END_INIT,
		END,
		RESULT
	}
}
