/*
 * Drives three parts of battle presentation and input. BattleDamege owns three bitmap-font labels
 * on the manager's layer. setParam fills and places them for one hit, update flashes, moves and
 * expires them frame by frame, and end hides them so the object can be reused. BattleHirameki
 * rolls a level-based chance for a used skill to give a new skill, writes any new skill into the
 * character's skill list, and runs a timed overlay through initEffect followed by repeated
 * updateEffect calls. BattleInput keeps one action flag per key, filled either by polling
 * registered buttons or from received online input data.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One reusable damage popup: useFlag is true from setParam until end runs, either directly or
/// through update.
/// </summary>
public class BattleDamege
{
	public BattleManager b_mger;				//マネージャー
	public bool useFlag;						//使用フラグ

	public int damege;							//ダメージ(HP)
	public int sp_damege;						//ダメージ(SP)
	public int target;							//ターゲット
	public bool hit;							//命中フラグ
	public bool critical;						//クリティカルフラグ
	public bool guard;							//ガードフラグ


	public GameBitLabel label_hp;				//ダメージ表示(HP)
	public GameBitLabel label_sp;				//ダメージ表示(SP)

	public GameBitLabel label_add;				//クリティカル表示

	public float addscale = 1.0f;				//倍率(拡大率)
	/// <summary>
	/// Colour of the C/G label chosen in setParam; update puts it back after every white flash.
	/// </summary>
	private Color addColor = new Color(0.0f,0.0f,0.0f,0.0f); 

	/// <summary>
	/// Seconds since setParam, advanced by Time.deltaTime in update; when it reaches max_count,
	/// update calls end.
	/// </summary>
	public float count;							//カウント

	public const float MAX_COUNT_TIME = 2.0000038f;
	                          
	private const float TEXT_HIGHT_DEFUALT = 32f;


	/// <summary>
	/// Timer for the white flash, separate from count; it is reduced by the off threshold rather
	/// than zeroed, so leftover time carries into the next cycle.
	/// </summary>
	private float lightCnt = 0.0f;
	private bool lightFlag = false;
	public float max_count;

	/// <summary>
	/// init runs inside create and adds the labels to mger.layer, so the manager's layer must
	/// already exist.
	/// </summary>
	public static BattleDamege create(BattleManager mger) {
		BattleDamege bat = new BattleDamege();

		bat.b_mger = mger;
		bat.init();
		return bat;
	}

	/**
	 *  初期化
	 */
	public void init() {
		label_hp = GameBitLabel.create ("fontbit/FontBit","");
		label_hp.setVisible (false);
		b_mger.layer.addChild (label_hp);

		label_sp = GameBitLabel.create ("fontbit/FontBit","");
		label_sp.setVisible (false);
		label_sp.setAnchor (TextAnchor.LowerCenter);
		b_mger.layer.addChild (label_sp);

		label_add = GameBitLabel.create ("fontbit/FontBit","");
		label_add.setVisible (false);
		label_add.setAnchor (TextAnchor.LowerCenter);
		b_mger.layer.addChild (label_add);
	}

	/**
	 *  パラメータ設定
	 */
	public void setParam(
		int target_, int damege_, int damege_sp_, bool hit_, bool critical_,bool guard_,
		float z, float addscale_, bool isLong, bool isReisei
	) {
		damege = damege_;
		sp_damege = damege_sp_;
		target = target_;

		hit = hit_;
		critical = critical_;
		guard = guard_;
		addscale = addscale_;

		// isLong doubles the lifetime (4.0000076 s instead of 2.0000038 s); isReisei then forces
		// the single lifetime and an addscale of 1 whatever was passed.
		max_count = (!isLong)?MAX_COUNT_TIME:(MAX_COUNT_TIME*2.0f);

		if( isReisei ) {
			max_count = MAX_COUNT_TIME;
			addscale = 1.0f;
		}
		// Critical takes priority over guard, so the extra label shows C and never G for a
		// critical hit.
		if( critical ) {
			guard = false;
		}

		//座標の設定
		Vector3 v = Vector3.zero;

		// Enemy hits sit on the enemy sprite; every other target uses x 320 and the bottom edge of
		// the first status window (centre y minus half its height). z becomes -100 minus the
		// caller's offset.
		if( target == global::BattleManager.USER_CHARA_ENEMY ) {
			v = b_mger.sprite_mger.enemy.sprite.getPositionVector3();
			v = new Vector3(v.x,v.y, - 100 - z);
		}else{
			GameWindow back = b_mger.sprite_mger.statusList[0].back;
			v = new Vector3(320.0f, back.getPosition().y - (back.getSize().y/2.0f), - 100 - z);
		}

		//サイズ設定
		float add_hp_y = 1.0f;
		float add_sp_y = 1.0f;
		float add_add_y = 1.0f;
		// A miss shows MISS at scale 1.5 with the SP and C/G labels blank.
		if( !hit ) {
			label_hp.setText("MISS");
			label_sp.setText("");
			label_add.setText("");

			add_hp_y = 1.5f;
			add_sp_y = 1.0f;
		} else {
			label_hp.setText("" + damege);
			label_sp.setText("-" + sp_damege);
			label_add.setText( (critical)?("C"):( (guard)?("G"):("") ));

			if( isReisei ) {
				add_hp_y = 1.5f;
			} else {
				// HP text scale grows with damage: 250 gives 4.0, 120 gives 3.0, 60 gives 2.0, and
				// exactly 50 gives 1.5 because each test is strictly greater.
				if( damege > 200 ) {
					add_hp_y = 4.0f;
				} else if( damege > 100 ) {
					add_hp_y = 3.0f;
				} else if( damege > 50 ) {
					add_hp_y = 2.0f;
				} else {
					add_hp_y = 1.5f;
				}
			}
		}
		// add_add_y is not multiplied, so the C/G label keeps its base scale while the HP and SP
		// labels follow addscale.
		add_hp_y *= addscale;
		add_sp_y *= addscale;

		// Height of the HP text, used to place the C/G label above it: damage 120 with addscale 1
		// gives 3.0 × 32 = 96.
		float diffY = add_hp_y * TEXT_HIGHT_DEFUALT;

		//ダメージ距離設定
		Vector3 dis = Vector3.zero;
		label_hp.setVisible (true);
		label_sp.setVisible (true);
		label_add.setVisible (true);

		// Random.Range with ints excludes the upper bound, so x spans -40..40 for both sides, y
		// spans -20..0 for the player and -40..40 otherwise.
		if( target == global::BattleManager.USER_CHARA_PLAYER ) {
			dis = new Vector3(Random.Range(-40,41),Random.Range(-20,1),0);
			label_hp.setColor(ComColor.DAMEGE_HP_PLAYER);
		} else {
			dis = new Vector3(Random.Range(-40,41),Random.Range(-40,41),0);
			label_hp.setColor(ComColor.DAMEGE_HP_ENEMY);
		}

		label_sp.setColor(ColorUtil.colorRGB255 (0,0,255,1.0f));

		if( critical ) {
			addColor = ColorUtil.colorRGB255 (255,0,0,1.0f);
		} else {
			addColor = ColorUtil.colorRGB255 (50,50,50,1.0f);
		}
		label_add.setColor (addColor);

		label_hp.setPosition (v + dis);
		label_sp.setPosition (v + dis);
		label_add.setPosition (v + dis + new Vector3(0,diffY,0));

		label_hp.setScale (add_hp_y, add_hp_y);
		label_sp.setScale (add_sp_y, add_sp_y);
		label_add.setScale (add_add_y, add_add_y);

		// HP is anchored at its bottom and SP at its top, so from the same point HP rises above it
		// and SP hangs below.
		label_hp.setAnchor (TextAnchor.LowerCenter);
		label_sp.setAnchor (TextAnchor.UpperCenter);
		label_add.setAnchor (TextAnchor.LowerCenter);
				
		// Resetting count to 0 makes the next update attach the movement again, so a reused popup
		// animates like a new one.
		useFlag = true;
		count = 0.0f;
		lightCnt = 0.0f;
		lightFlag = false;
	}

	/**
	 *  更新処理
	 */
	public bool update() {
		// Returns true only on the call that ends the popup; before that it returns false.
		if (count >= max_count) {
			end ();
			return true;
		}

		//点滅
		if( !lightFlag && lightCnt >= 0.1333336f ) {
			lightFlag = true;
		} else if( lightFlag && lightCnt >= 0.15000029f ) {
			lightFlag = false;
			lightCnt -= 0.15000029f;
		}

		// lightFlag turns on once lightCnt reaches the first threshold and off at the second,
		// turning all three labels white while on.
		if( lightFlag ) {
			label_hp.setColor(1,1,1,1);
			label_sp.setColor(1,1,1,1);
			label_add.setColor(1,1,1,1);
		} else {
			// target 0 takes the player colour and any other value the enemy colour.
			if( target == 0 ) {
				label_hp.setColor(ComColor.DAMEGE_HP_PLAYER);
			} else {
				label_hp.setColor(ComColor.DAMEGE_HP_ENEMY);
			}

			label_sp.setColor(ColorUtil.colorRGB255 (0,0,255,1.0f));
			label_add.setColor (addColor);
		}

		// count is exactly 0 only on the first update after setParam, because it is incremented
		// afterwards, so the drift and moves are added once per hit.
		if( count == 0 ) {
			Vector3 frameMove = new Vector3(Random.Range(-60,61),Random.Range(-20,21),0);
			// The random drift is divided by 57, which equals 29 + 19 + 9, the first arguments
			// given to the three moves in addMove.
			Vector3 frameMove_perFrame = new Vector3(frameMove.x / 57f,frameMove.y / 57f,0);

			//ダメージ移動設定
			addMove(label_hp,frameMove_perFrame);
			addMove(label_sp,frameMove_perFrame);
			addMove(label_add,frameMove_perFrame);
		}

		lightCnt += Time.deltaTime;
		count += Time.deltaTime;

		return false;
	}

	/// <summary>
	/// Adds three SpriteMove steps with y values 14, 9 and 4 plus the shared drift, each with y
	/// acceleration -1. jump_1 is started with useMove and jump_2 and jump_3 are queued after it
	/// with addNextMove.
	/// </summary>
	private void addMove(GameBitLabel label,Vector3 frameMove) {

		Vector3 value1 = new Vector3(0.0f,14f,0) + frameMove;
		Vector3 accel1 = new Vector3(SpriteMove.VALUE_NONE,-1.0f,SpriteMove.VALUE_NONE);
		Vector3 maxAccel1 = SpriteMove.MOVE_NONE;
		SpriteMove mv1 = label.addMove("jump_1");
		mv1.setMoveParam( 29, value1, SpriteMove.MOVE_NONE, SpriteMove.MOVE_NONE);
		mv1.setGravityParam(false,accel1,maxAccel1);
		label.useMove ("jump_1");

		Vector3 value2 = new Vector3(0.0f,9f,0) + frameMove;
		Vector3 accel2 = new Vector3(SpriteMove.VALUE_NONE,-1.0f,SpriteMove.VALUE_NONE);
		Vector3 maxAccel2 = SpriteMove.MOVE_NONE;
		SpriteMove mv2 = label.addMove("jump_2");
		mv2.setMoveParam(19, value2, SpriteMove.MOVE_NONE, SpriteMove.MOVE_NONE);
		mv2.setGravityParam(false,accel2,maxAccel2);
		label.addNextMove ("jump_2");

		Vector3 value3 = new Vector3(0.0f,4f,0) + frameMove;
		Vector3 accel3 = new Vector3(SpriteMove.VALUE_NONE,-1.0f,SpriteMove.VALUE_NONE);
		Vector3 maxAccel3 = SpriteMove.MOVE_NONE;
		SpriteMove mv3 = label.addMove("jump_3");
		mv3.setMoveParam(9, value3, SpriteMove.MOVE_NONE, SpriteMove.MOVE_NONE);
		mv3.setGravityParam(false,accel3,maxAccel3);
		label.addNextMove ("jump_3");
	}

	/**
	 * 終了処理
	 */
	public void end() {
		// Text is cleared as well as hidden, so nothing shows if a label is made visible before
		// setParam runs again.
		label_hp.setText ("");
		label_sp.setText ("");
		label_add.setText ("");

		label_hp.setVisible (false);
		label_sp.setVisible (false);
		label_add.setVisible (false);

		useFlag = false;
	}
}

public class BattleHirameki {

	private UserData userData;
	private BattleManager b_mger;					//マネージャー

	public bool isCheckEnd;							//チェックしたかどうか
	public bool isHirameki;							//ひらめくかどうか
	/// <summary>
	/// IDs that insertSkill gave to the player. checkOnliyHirameki skips them, and initCheck does
	/// not clear them.
	/// </summary>
	public List<int> addSkillList = new List<int>();//追加したスキルリスト

	public bool isHiramekiEffect;					//ひらめき演出フラグ
	public float effect_time;						//演出の秒数
	private int effect_phase;						//演出の段階
	private int effect_user;						//演出対象
	private float save_z;							//元のZ座標

	/// <summary>
	/// Slot index in SKILL_LIST where insertSkill last placed a player skill.
	/// </summary>
	public int tutorial_get_skillIndex = 0;

	private GameSprite back;						//画面
	private GameSprite sprite;						//画面のスプライト
	private GameParticle particle;					//画面のパーティクル

	/**
	 * 生成
	 */
	public static BattleHirameki create(BattleManager mger) {
		BattleHirameki bat = new BattleHirameki();

		bat.b_mger = mger;
		bat.userData = mger.userData;

		return bat;
	}

	/**
	 * チェックを行うかのフラグ
	 */
	public void initCheck() {
		// Resets only the two check flags; addSkillList and the effect state are left unchanged.
		isCheckEnd = false;		//チェックしたかどうか
		isHirameki = false;		//ひらめくかどうか
	}

	/**
	 * 演出を行うかのフラグ
	 */
	public void initEffect(int user) {
		// Must be called before updateEffect, which tears down the objects built here.
		isHiramekiEffect = true;
		effect_time = 0f;
		effect_phase = 0;
		effect_user = user;

		//背景作る
		back = GameSprite.create ("system/box_1");
		// A half-transparent black box stretched to 640×960 at z -900 dims the screen behind the
		// effect.
		back.setScale (640f,960f);
		back.setColor (0f,0f,0f,0.5f);
		back.setPosition (0f,960f,- 900f);
		b_mger.layer.addChild (back);

		// For the player, a new character sprite is made a child of back, so removing back later
		// removes it too. The particle's y adds 960, back's own y, to the sprite's position, and
		// offsets it by 12 × the sprite's scale.
		if( effect_user == global::BattleManager.USER_CHARA_PLAYER ) {	//自分の場合
			sprite = GameSprite.create ("chara/"+b_mger.bcdList[0].charaData.FilePath);
			sprite.setPattern (b_mger.bcdList[0].charaData.SpriteNum);
			sprite.setScale (4f,4f);
			sprite.setPosition (17f,-505f,(- 2f));
			back.addChild(sprite);

			particle = b_mger.par_mger.addParticle("flash");
			b_mger.layer.addChild(particle);
			particle.setLayer(b_mger.layer.getLayer());
			particle.clear();
			particle.setPosition(sprite.getPositionVector3().x + (sprite.getScaleX()*12.0f),960 + (sprite.getPositionVector3().y - (sprite.getScaleY()*12.0f)),( - 901 ));
			particle.updateAllForced();
			particle.play();

		} else {	//敵の場合
			// The enemy reuses its battle sprite and is only lifted to z -901 in front of the
			// dimmer; save_z lets updateEffect restore it.
			sprite = b_mger.sprite_mger.enemy.sprite;
			save_z = sprite.getPositionZ ();
			sprite.setPositionZ (- 901);

			particle = b_mger.par_mger.addParticle("flash");
			b_mger.layer.addChild(particle);
			particle.setLayer(b_mger.layer.getLayer());
			particle.clear();
			particle.setPosition(sprite.getPositionVector3().x,sprite.getPositionVector3().y,( - 901 ));
			particle.updateAllForced();
			particle.play();
		}

		b_mger.layer.updateAllForced();
	}

	/**
	 * 演出の画面推移
	 */
	public bool updateEffect() {
		// Phase 0 waits one call and phase 1 plays the sound once. Phase 2 ends when effect_time
		// reaches the limit, which counts from the first call, so the phase 0 and 1 frames count
		// toward it. Only that ending call returns true.
		if( effect_phase == 0 ) {
			effect_phase ++;

		} else if( effect_phase == 1 ) {
			SoundUtil.playSE ("hirameki");
			effect_phase ++;

		} else if( effect_phase == 2 && effect_time >= 1.0000019f ) {
			//ひらめき画面終了
			if( effect_user == global::BattleManager.USER_CHARA_PLAYER ) {	//自分の場合
				// Only the player branch owns sprite through back; the enemy sprite is not a child
				// of back and gets its z restored instead.
				if( back != null ) {
					back.removeChildAll();
					sprite = null;
					b_mger.layer.removeChild(back);
				}
			} else {														//敵の場合
				if( back != null ) {
					back.removeChildAll();

					if( sprite != null ) {
						sprite.setPositionZ(save_z);
						sprite = null;
					}
					b_mger.layer.removeChild(back);
				}
			}
			return true;
		}
		effect_time += Time.deltaTime;
		return false;
	}

	/**
	 * スキル取得の判定と反映を行う
	 */
	public bool checkHirameki(BattleCharaData user,BattleCharaData enemy,ref SkillData sd) {
		//スキルチェック
		if( sd == null ) {
			return false;
		}

		//代わるスキルの判定を行う
		int newid = checkOnliyHirameki(user,enemy,sd);
		// On success the caller's sd is replaced through ref by the learned skill; otherwise it is
		// left unchanged.
		if( newid != -1 ) {
			sd = userData.getSkillDataById(newid);
			insertSkill (user, sd);
			return true;	
		}
		return false;
	}
	/**
	 * スキルを覚えられるかどうかのチェック
	 */
	public int checkOnliyHirameki(BattleCharaData user,BattleCharaData enemy,SkillData sd) {
		//スキルチェック
		if( sd == null ) {
			return -1;
		}

		// Candidate IDs are ':'-separated in the used skill. The first candidate to pass its roll
		// is returned, so list order sets priority.
		List<int> dropSkillList = StringUtil.toIntList (sd.GET_SKILL_LIST_STR, ':');

		// my_lv is the used skill's LV, not the character's.
		int e_lv = enemy.charaData.LV;
		int my_lv = sd.LV;

		//チュートリアル中はフェーズ7以外では発動しない
		if( b_mger.isTutorial && b_mger.battleTutorial.phase != 7 ) {
			// During the tutorial, no skill is learned outside phase 7.
			return -1;
		}

		foreach( int sid in dropSkillList ) {
			//既に成立したものは再度表示しない
			if( user.charaData.GET_SKILL_LIST.Contains(sid) ) {
				// Skills the character already has, or that were added earlier in this battle, are
				// never offered.
				continue;
			}

			//既に成立したものは再度表示しない
			if( addSkillList.Contains(sid) ) {
				continue;
			}

			// sd2.Icon indexes LV_OF_SKILL_LIST. When it is out of range, charaLV stays 0, so any
			// skill above level 30 falls into the stricter band.
			SkillData sd2 = userData.getSkillDataById(sid);

			//char lv (spriteindex)
			int charaLV = 0;
			if( sd2.Icon < user.charaData.LV_OF_SKILL_LIST.Count ) {
				charaLV = user.charaData.LV_OF_SKILL_LIST[sd2.Icon];
			}

			//skill lv
			int skillLV = sd2.GET_SKILL_LV;
			// Chance in tenths of a percent: enemy level 20, skill level 25 and used skill LV 5
			// give ((20 - 25) + 5 + 10) × 10 = 100, meaning 10%.
			int percent = ((e_lv - skillLV) + (my_lv) + 10) * 10;

			int max_num = 0;
			int min_num = 0;
			//厳しい判定
			if( skillLV <= 30 ) {
				// Each band clamps percent to [min_num, max_num]. For skill level 45, charaLV 15
				// passes 15 × 3 >= 45 and gets [8,160], while charaLV 14 gets [4,80].
				max_num = 250;
				min_num = 8;
				percent = percent <= max_num?percent:max_num;
				percent = percent >= min_num?percent:min_num;

			} else if( skillLV <= 60 ) {
				if( charaLV*3 >= skillLV ) {			//キャラのLVスキルのLV　3で割った数より上の場合=1段階目
					max_num = 160;
					min_num = 8;
					percent = percent <= max_num?percent:max_num;
					percent = percent >= min_num?percent:min_num;
				} else {
					max_num = 80;
					min_num = 4;
					percent = percent <= max_num?percent:max_num;
					percent = percent >= min_num?percent:min_num;
				}
			} else if( skillLV > 60 ) {

				if( charaLV*3 >= skillLV ) {	//キャラのLVスキルのLV　3で割った数より上の場合=1段階目
					max_num = 120;
					min_num = 6;
					percent = percent <= max_num?percent:max_num;
					percent = percent >= min_num?percent:min_num;
				} else {
					max_num = 20;
					min_num = 1;
					percent = percent <= max_num?percent:max_num;
					percent = percent >= min_num?percent:min_num;
				}
			}

			//チュートリアルの場合
			if( b_mger.isTutorial && b_mger.battleTutorial.phase == 7 ) {
				// In tutorial phase 7 the first candidate not yet learned is returned without a
				// roll.
				return sd2.ID;
			}

			// Random.Range(1,1001) yields 1..1000, so percent 100 succeeds 100 times in 1000.
			if( Random.Range(1,1001) <= percent ) {
				return sd2.ID;
			}
		}

		// -1 means no candidate passed, or the list was empty.
		return -1;
	}

	/**
	 * 取得したスキルの反映
	 */
	public void insertSkill(BattleCharaData user,SkillData sd) {
		// Set once the ID has been placed, either into an empty slot or by appending.
		bool first = false;

		// A skill already in the list is not inserted again and nothing else changes.
		if( user.charaData.SKILL_LIST.Contains(sd.ID) ) {
			return;
		}

		//プレイヤーの場合
		if( user.user == global::BattleManager.USER_CHARA_PLAYER ) {
			//既存の項目に入れる
			int onpageIndex = 0;
			// The skill list is shown four per page, so slot / 4 is the page the icon UI jumps to.
			int tut_index = 0;
			for(int idx=0;idx<user.charaData.SKILL_LIST.Count;idx++) {
				int du = user.charaData.SKILL_LIST[idx];

				// Negative IDs mark empty slots; the first one is reused.
				if( du < 0 ) {	//空のIDを見つけた場合はそこに入れる
					user.charaData.SKILL_LIST[idx] = sd.ID;
					addSkillList.Add(sd.ID);
					onpageIndex = idx / 4;
					tut_index = idx;
					first = true;
					break;
				}
			}

			//見つからなかった場合は拡張する
			if( !first ) {
				// Appending keeps the list a multiple of 4: with 6 entries the skill goes to slot
				// 6 on page 1, the count becomes 7, and one -1 pads it to 8.
				onpageIndex = user.charaData.SKILL_LIST.Count / 4;
				tut_index = user.charaData.SKILL_LIST.Count;

				user.charaData.SKILL_LIST.Add(sd.ID);
				addSkillList.Add(sd.ID);

				//スキル表示数を揃える処理
				if( user.charaData.SKILL_LIST.Count % 4 != 0 ) {
					for(int idx2=user.charaData.SKILL_LIST.Count % 4;idx2<4;idx2++) {
						user.charaData.SKILL_LIST.Add(-1);
					}
				}

				first = true;
			}

			//演出用のデータを取っておく
			tutorial_get_skillIndex = tut_index;

			b_mger.par_mger.preLoad (sd.ParticleFile);

			// Shows the page holding the new skill and refreshes every icon against both battle
			// characters.
			b_mger.sprite_mger.skillIcon.setNowSelectIndex(onpageIndex);
			b_mger.sprite_mger.skillIcon.updateDrawIcons();
			foreach( SkillIconSprite icon in b_mger.sprite_mger.skillIcon.skillIconList ) {
				icon.update(b_mger.bcdList[0],b_mger.bcdList[1]);
			}

		//対戦相手の場合
		} else {
			//既存の項目に入れる
			for(int idx=0;idx<user.charaData.SKILL_LIST.Count;idx++) {
				// The opponent reuses or appends a slot without padding and without recording into
				// addSkillList.
				int du = user.charaData.SKILL_LIST[idx];

				if( du < 0 ) {	//空のIDを見つけた場合はそこに入れる
					user.charaData.SKILL_LIST[idx] = sd.ID;
					first = true;
					break;
				}
			}

			//見つからなかった場合は拡張する
			if( !first ) {
				user.charaData.SKILL_LIST.Add(sd.ID);
			}

			// The enemy-specific particle is preloaded unless it is empty, in which case the
			// normal one is used.
			if( "".Equals(sd.EnemyParticleFile) ) {
				b_mger.par_mger.preLoad (sd.ParticleFile);
			} else {
				b_mger.par_mger.preLoad (sd.EnemyParticleFile);
			}
		}
	}
}

/**
 * キー入力
 */
public class BattleInput {

	/// <summary>
	/// Set only by onlineUpdate and returned by getInputPhase.
	/// </summary>
	private byte phase;
	private Dictionary<string,GameButton> btnMap = new Dictionary<string,GameButton>();
	private Dictionary<string,bool> actionMap = new Dictionary<string,bool>();

	public static BattleInput create() {
		BattleInput bat = new BattleInput();

		bat.init ();

		return bat;
	}

	//最初のロードの時のみ
	private void init() {
		btnMap.Clear ();
	}

	/**
	 * キー入力の更新処理
	 */
	public void update() {
		// Polls each registered button and copies its action state into actionMap every call.
		foreach (string key in btnMap.Keys) {
			actionMap [key] = btnMap [key].isButtonAction ();
		}
	}

	/// <summary>
	/// Keys registered here have no button, so update never overwrites them; their values come only
	/// from the received data.
	/// </summary>
	public void onlineUpdate(PhotonGameObject.InputData data) {
		bool flag = false;
		if (!actionMap.TryGetValue("skill",out flag)) {
			addInput ("skill");
		}
		if (!actionMap.TryGetValue("action",out flag)) {
			addInput ("action");
		}

		actionMap ["skill"] = data.actSkill;
		actionMap ["action"] = data.actAbility;

		phase = data.phase;
	}

	/**
	 * キーの追加
	 */
	public void addInput(string key,GameButton btn) {

		bool holder = false;
		GameButton btnholder = null;

		// The first registration of a key wins; a later call with another button does not replace
		// it.
		if (!btnMap.TryGetValue(key,out btnholder)) {
			btnMap.Add (key, btn);
		}
		if (!actionMap.TryGetValue(key,out holder)) {
			actionMap.Add (key,false);
		}
	}
	
	/**
	 * キーの追加
	 */
	public void addInput(string key) {
		
		bool holder = false;
		
		// Registers a key with no button, initially false.
		if (!actionMap.TryGetValue(key,out holder)) {
			actionMap.Add (key,false);
		}
	}

	/**
	 * キーの設定
	 */
	public void setInput(string key,bool flag) {
		
		bool holder = false;
		
		// Unknown keys are ignored rather than added.
		if (!actionMap.TryGetValue(key,out holder)) {
			return;
		}
		actionMap [key] = flag;
	}
	
	/**
	 * キーの状態を返す
	 */
	public bool isAction(string key) {
		// The Dictionary indexer throws KeyNotFoundException for a key that was never registered.
		return actionMap [key];
	}
	/**
	 * 入力状態の返し方
	 */
	public int getInputPhase() {
		return phase;
	}
}
