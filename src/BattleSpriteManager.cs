/*
 * Builds and drives the battle screen's sprites: the two status panels, the enemy image, the skill
 * icon pages, the action button, shake effects, speech messages, the shared message window, the
 * speed and stop icons, the timer and the two item boards. Every nested class is built from the
 * BattleManager passed to create, whose layer, userData, bcdList and inputList are shared by all
 * of them. The create* methods must run before the matching update* methods. createStatus and
 * createEnemy must run before createShakeData, createMessage and createComMessage, because those
 * read statusList[0].back and the enemy sprite. Buttons are registered by name in inputList[0],
 * and the battle code later reads them by those names.
 */
using System.Collections.Generic;
using UnityEngine;

/** バトル中のスプライト読み込みと管理のクラス */
public class BattleSpriteManager {

	/// <summary>
	/// Set only by create. Every create method reads the layer, camera, userData, bcdList or
	/// inputList from it.
	/// </summary>
	private BattleManager b_mger;                               // バトルマネージャ

	/// <summary>
	/// Holds two panels after createStatus: index 0 is built from bcdList[0] and index 1 from
	/// bcdList[1]. Other create methods read statusList[0].back, so this list must be filled first.
	/// </summary>
	public  List<Status> statusList = new List<Status>();       // ステータス
	/// <summary>
	/// Index 0 shakes the side-0 status panel and index 1 shakes the enemy sprite; startShake takes
	/// this index, not Shake.target.
	/// </summary>
	public List<Shake> shakeList = new List<Shake>();           // 振動用のデータ


	public SkillIcon skillIcon;                                 // スキルアイコン
	public ActionButton actionBtn;                              // アクションボタン
	public Enemy enemy;                                         // 敵情報

	/// <summary>
	/// Index 0 floats above the side-0 status panel and index 1 above the enemy sprite.
	/// </summary>
	public List<Message> messageList = new List<Message>();     // メッセージ
	public ComMessage comMessage;                               // 共通メッセージ

	public SystemSprite systemSprite;                           // 制御系のスプライトのまとめ
	public TimmerSprite timmerSprite;                           // タイマーのスプライト

	public List<AbilitySprite> abilitySpriteList = new List<AbilitySprite>(); // アビリティの掲示板

	/**コンストラクタ*/
	public BattleSpriteManager () {}
	
	/** 生成*/
	public static BattleSpriteManager create( BattleManager mger ) {

		// The manager starts with empty lists and null members. Each create* method fills one
		// member, and nothing else fills it.
		BattleSpriteManager ret = new BattleSpriteManager();
		ret.b_mger = mger;
		return ret;
	}


	/**ステータス読み込み */
	public void createStatus () {

		// Clearing first lets a repeat call rebuild the two panels instead of appending a third
		// and fourth.
		statusList.Clear();

		for ( int i=0; i<2; ++i ) {
			Status status = Status.create( b_mger.layer , i, b_mger );
			statusList.Add( status );
		}
	}

	/**スキルアイコン読み込み */
	public void createSkillIcon() {

		// SkillIcon registers its skill and page buttons in inputList[0] while it is built.
		skillIcon = SkillIcon.create( b_mger, b_mger.camera , b_mger.userData );
	}

	/**アクションボタン読み込み */
	public void createActionButton() {

		// ActionButton registers itself under the name "action" in inputList[0].
		actionBtn = ActionButton.create( b_mger , b_mger.camera );
	}


	/**エネミー用の敵画像読み込み */
	public void createEnemy ( string spriteName ) {

		// The enemy sprite is added to the layer hidden and fully transparent, so nothing shows
		// until it is made visible and faded in.
		enemy = Enemy.create( b_mger.layer , b_mger.userData , spriteName );
	}

	/**振動アニメ用の振動データ */
	public void createShakeData () {

		// Each Shake keeps the sprite's position at this moment as its rest position. Calling this
		// after the status panel or enemy has moved therefore changes where a shake settles.
		shakeList.Clear();

		GameWindow parent = statusList[0].back;
		Shake shake = Shake.create( 0, parent , parent.getPositionVector3() );
		shakeList.Add( shake );

		GameSprite shake_enemy = enemy.sprite;
		Shake shake_1 = Shake.create( 0 , shake_enemy , shake_enemy.getPositionVector3() );
		shakeList.Add( shake_1 );
	}


	/**メッセージ */
	public void createMessage() {

		messageList.Clear();

		for ( int i=0; i<2; ++i ) {

			// For i == 0 the message sits 66 units above the side-0 status panel. For i == 1 it
			// sits 66 units above the top of the enemy image. For example, SizeH 200 and ScaleY 2
			// give h = 400, so the message is placed 200 + 66 above the enemy position.
			Vector3 v =  Vector3.zero;

			if ( i == 0 ) {
				Vector3 basePos = statusList[0].back.getPositionVector3();
				v = new Vector3( basePos.x, basePos.y + 66, 0 );

				Message msg = Message.create( b_mger.layer , i, v );
				messageList.Add( msg );
			} else {
				float h = enemy.spriteData.SizeH*enemy.spriteData.ScaleY;

				Vector3 basePos = enemy.sprite.getPositionVector3();
				v = new Vector3( basePos.x, basePos.y + h/2 + 66, 0 );

				Message msg = Message.create( b_mger.layer , i, v );
				messageList.Add( msg );
			}
		}
	}

	/** 共通メッセージ */
	public void createComMessage () {

		// Uses the same anchor as the side-0 message, 66 units above the side-0 status panel.
		Vector3 v =  Vector3.zero;
		
		Vector3 basePos = statusList[0].back.getPositionVector3();
		v = new Vector3( basePos.x, basePos.y + 66, 0 );

		comMessage = ComMessage.create( b_mger.layer, v );
	}

	/**制御系の画像 */
	public void createSystemSprite() {

		systemSprite = SystemSprite.create( b_mger.layer );
	}

	/**タイマーのスプライトを作る */
	public void createTimmerSprite () {
		// The timer keeps getBattleMaxTime as its full-bar reference, so the time later passed to
		// updateTimmer must use the same units.
		timmerSprite = TimmerSprite.create( b_mger.layer , b_mger.getBattleMaxTime() );
	}

	/** アビリティの掲示板 */
	public void createAbilitySprite() {
		// Appends one board per side, built from bcdList[0] and bcdList[1]. Unlike createStatus,
		// this method does not clear the list first.
		for ( int i=0; i < 2; ++i ) {
			AbilitySprite abilitySprite = AbilitySprite.create( b_mger.layer , b_mger.bcdList[i] , i );
			abilitySpriteList.Add( abilitySprite );
		}
	}



	/**振動の開始 */
	public void startShake( int target ) {
		// Restarts the shake from its rest position. A target other than 0 or 1 throws
		// ArgumentOutOfRangeException.
		shakeList[target].init();
	}

	/**振動の更新 */
	public void updateShake () {
		// Shakes that are not running return at once, so calling this every frame costs little.
		foreach ( Shake shake in shakeList ) {
			shake.update();
		}
	}


	/**ステータスの表示を更新 */
	public void updateStatus () {
		
		// Panel i is redrawn from bcdList[i], so both lists must keep the same side order.
		for ( int i=0; i<2; ++i ) {
			statusList[i].updateStatus( b_mger.bcdList[i] );
		}
	}

	/**ボタンの表示を更新 */
	public void updateActionBtn () {
		// Only side 0's ability state drives the button's brightness.
		actionBtn.updateDraw( 0 );
	}



	/** メッセージの更新*/
	public void updateMessage () {
		// Each message hides itself after about one second of accumulated frame time.
		foreach ( Message msg in messageList ) {
			msg.update();
		}
	}

	/** タイマーの表示を更新 */
	public void updateTimmer ( float time ) {
		timmerSprite.drawTime( time );
	}


	/**アビリティ掲示板の更新 */
	public void updateAbilitySprite ( bool isStop = false ) {
		
		// isStop is passed to each item window's setStayMove.
		foreach ( AbilitySprite abilitySprite in abilitySpriteList ) {
            abilitySprite.update(isStop);
        }
	}


	/**========================================================================================
	 * 敵キャラの画像管理のクラス
	 * Enemyクラス
	 */
	public class Enemy {

		/// <summary>
		/// Loads the enemy image from its sprite data and records head and leg offsets from the
		/// image centre. An entry whose ID is 10 also builds a group of child figures under the
		/// main sprite.
		/// </summary>
		public BattleLayer layer;
		private UserData userData;

		public GameSprite sprite;
		public SpriteData spriteData;

		/// <summary>
		/// Offsets from the sprite centre, already scaled, with y flipped so that up is positive.
		/// </summary>
		private Vector2 headPos = new Vector2( 0, 0 );
		private Vector2 legPos = new Vector2( 0 , 0 );

		/** 生成 */
		public Enemy () {}

		/// <summary>
		/// The layer and user data must be set before init, because createChara reads both.
		/// </summary>
		public static Enemy create ( BattleLayer layer , UserData ud , string spriteName ) {
			

			Enemy enemy = new Enemy ();

			enemy.layer = layer;
			enemy.userData = ud;

			enemy.init( spriteName );

			return enemy;
		}


		/**初期化処理*/
		private void init ( string spriteName ) {

			// createChara returns the root sprite. spriteData, headPos and legPos describe this
			// root sprite even when child figures are built.
			sprite = createChara( spriteName, layer );
		}


		/**キャラ画像を作る*/
		private GameSprite createChara ( string spriteName , BaseSprite parent ) {


			// Looks up the sprite data by name. Its FileName selects the image under "chara/".
			SpriteData data = userData.getSpriteDataByName( spriteName );

			
			GameSprite sprite = GameSprite.create( "chara/" + data.FileName );
			sprite.name = data.FileName;
			// Starts hidden and with alpha 0. setVisChara and setColorChara together bring it into
			// view.
			sprite.setPosition( 320f , 620f, 300f );
			sprite.setScale( data.ScaleX , data.ScaleY  );
			sprite.setColor( 1f, 1f, 1f, 0f );
			// "nomove" holds frame "0" as a still pose for startStunAnime, while "wait" loops the
			// frames in data.Puttern at data.PutternTime.
			sprite.addAnime( "nomove" ).setAnimeParam(  true, 1, "0", ':'  );
			sprite.addAnime( "wait").setAnimeParam( true , data.PutternTime , data.Puttern, ':' );
			sprite.useAnime( "wait" );
			sprite.setVisible( false );

			parent.addChild( sprite );


			// 頭と足の位置
			float hx = ( (float)data.HeadX - (float)data.SizeW*0.5f )*(float)data.ScaleX;
			// Example: SizeW 100, HeadX 70 and ScaleX 2 give hx = (70 - 50) * 2 = 40. SizeH 100,
			// HeadY 20 and ScaleY 2 give hy = (20 - 50) * -1 * 2 = 60. A head above the centre
			// therefore gets a positive y.
			float hy = ( (float)data.HeadY - (float)data.SizeH*0.5f )*(float)(-1)*(float)data.ScaleY;
			headPos = new Vector2( hx , hy );

			float lx = ( (float)data.LegX - (float)data.SizeW*0.5f )*(float)data.ScaleX;
			float ly = ( (float)data.LegY - (float)data.SizeH*0.5f )*(float)(-1)*(float)data.ScaleY;
			legPos = new Vector2( lx , ly );


			// ID 10 gets extra figures. Each of them is built by a nested createChara call, which
			// is why the fields are reassigned afterwards.
			if ( data.ID == 10 ) {
				addLastEnemySprite( sprite );
			}


			// Set last: for ID 10 the nested createChara calls overwrite spriteData, headPos and
			// legPos with child data, and these lines put back the values for the main sprite.
			spriteData = data;
			headPos = new Vector2( hx , hy );
			legPos = new Vector2( lx , ly );

			return sprite;
		}

		/// <summary>
		/// Builds three figures, each with a base, a head and six body segments, plus one shadow,
		/// all as children of the main sprite.
		/// </summary>
		private void addLastEnemySprite ( GameSprite parent ) {

			List<Vector3> pList = new List<Vector3> ();
			// Local offsets of the three figures relative to the main sprite, all pushed one unit
			// back in z.
			pList.Add( new Vector3( 100, -24 , -1  ) );
			pList.Add( new Vector3( 220, -68 , -1  ) );
			pList.Add( new Vector3( -140, -44 , -1  ) );

			for ( int i=0; i<3; ++i ) {

				bool flipFlag = false;
				// Only the third figure, the one on the left at x -140, is mirrored.
				if ( i == 2 ) flipFlag = true;


				// The name lookups go through getSpriteDataByName, so these names must exist in
				// the user data.
				GameSprite hito = createChara( "chara_016-base", parent );
				hito.setVisible( true );
				hito.setFlipX( flipFlag );
				hito.setPosition(pList[i] );
				hito.setScale( 1, 1 );
				hito.setParentCopyColor( true );
				hito.setParentCopyScale( true );

				parent.updateAllForced();

				// The head sits 176 units above its figure's base and is scaled to 0.7.
				GameSprite head = createChara( "chara_016-head", hito );
				head.setVisible( true );
				head.setFlipX( flipFlag );
				head.setPosition( 0, 176 , -8 );
				head.setScale( 0.7f, 0.7f );
				head.setParentCopyColor( true );
				head.setParentCopyScale( true );



				// The six segments run from y -16 to 144 in steps of 32. Their z goes from -1 to
				// -6, so each segment is one unit further forward than the one before.
				for ( int j=0; j<6; j++ ) {

					GameSprite body = createChara( "chara_016-body", hito );
					body.setVisible( true );
					body.setFlipX( flipFlag );
					body.setPosition( 0, -16+32*j, -1*(j+1) );
					body.setScale( 0.6f , 0.6f );
					body.setParentCopyColor(true);
					body.setParentCopyScale(true);


				}


			}


			// A single shadow for the whole group, 240 units below the main sprite's origin.
			GameSprite shadow = createChara( "chara_017", parent );
			shadow.setVisible( true );
			shadow.setPosition( 0 , -240 , 1  );
			shadow.setScale( 1 , 1 );
			shadow.setParentCopyColor(true);
			shadow.setParentCopyScale(true);


			parent.updateAllForced();

		}



		/** キャラの画像表示設定 */
		public void setVisChara ( int index , bool flag ) {
			sprite.setVisible( flag );
		}

		public void setColorChara ( int r , int g , int b , float a, int time  ) {
			// r, g and b are on a 0–255 scale and a is 0–1. time is passed to setMoveColorToParam
			// as the length of the colour change. Calling again replaces the "color" move.
			sprite.addMove( "color" ).setMoveColorToParam( time , ColorUtil.colorRGB255( r, g, b , a )  );
			sprite.useMove( "color" );
		}




		public void startStunAnime () {
			// Switches to the one-frame "nomove" pose.
			sprite.useAnime( "nomove" );
		}

		public void startWaitAnime () {
			// Switches back to the looping "wait" animation.
			sprite.useAnime( "wait" );
		}
		/** 頭位置を取得*/
		public Vector2 getHeadPos () {
			// The value is fixed when the sprite is created and does not follow later moves of the
			// sprite.
			return headPos;
		}

		/** 足位置を取得 */
		public Vector2 getLegPos() {
			return legPos;
		}

	}


	/**========================================================================================
	 * ステータス用のスプライト郡を管理するクラス
	 * Statusクラス
	 */
	public class Status{

		public BattleLayer layer;
		public BattleManager b_mger;
		/// <summary>
		/// 0 or 1. It picks the bcdList entry and the layout. Any other value builds nothing and
		/// leaves back null.
		/// </summary>
		public int target;                              // ターゲットのナンバー
		
		public GameWindow back;                         // 背景のウィンドウス
		
		/// <summary>
		/// Ten icon slots that start hidden. updateStatus shows one for each active status, in
		/// order.
		/// </summary>
		public List<GameSprite> status = new List<GameSprite>();                 // ステータスの状態
		
		public GameLabel hp_label;                      // HP　ラベル
		public GameLabel hp_label_val;                  // HP　値
		public GameSprite hp_bar;                       // ケージ
		
		public GameLabel sp_label;                      // SP　ラベル
		public GameLabel sp_label_val;                  // SP　値
		public GameSprite sp_bar;                       // ケージ
		
		public GameSprite kao;	                        // プレイヤー用の顔のスプライト

		/** 生成 */
		public Status(){}

		
		/// <summary>
		/// init reads b_mger.bcdList[target], so the manager and the target must be set first.
		/// </summary>
		public static Status create ( BattleLayer layer , int target, BattleManager mger ) {

			Status status = new Status();

			status.layer = layer;
			status.b_mger = mger;
			status.target = target;

			status.init();
			
			return status;
		}
		
		public void init () {
		
			CharaData cData = b_mger.bcdList[target].charaData;
		
			
			// The target 1 panel is 520 wide at (60, 940) and has no face. All of its contents
			// start 8 units from the panel's left edge.
			if ( target == 1 ) {
				float offset_x = 60;
				float offset_y = 940f;
			
				GameWindow back = GameWindow.create( new Vector2( 520 ,112 ) , "system/window_set_4" );
				back.name = "status_back";
				back.setScale( 1,1 );
				back.setColor( ColorUtil.colorRGB255( 255, 255 , 255 , 0.5f ) );
				back.setPosition( offset_x , offset_y , -10f );
				layer.addChild( back );
				this.back = back;
			
		
				// 状態
				status.Clear();
				for ( int i=0; i<10; i++ ) {
					GameSprite sprite = GameSprite.create( "system/status_set" );
					sprite.setPattern( 0 );
					sprite.setScale( 2  ,2  );
					sprite.setVisible( false );
				
					// At scale 2 each slot is 32 units apart, so the slots sit at x 8, 40, … 296.
					sprite.setPosition( 8 + i*16*sprite.getScaleX() , -10 , -10 );
				
					back.addChild( sprite );
					status.Add( sprite );
				}
			
				// HPラベル
				GameLabel hp_label = GameLabel.create( "defult", 32 , false , "HP");
				hp_label.name = "status_l_hp";
				hp_label.setAnchor( TextAnchor.MiddleLeft  );
				hp_label.setColor( ComColor.TEXT_WHITE );
				hp_label.setPosition( 8 , -40, -10 );
				back.addChild( hp_label );
				this.hp_label = hp_label;
				
				// HPバーの器
				GameSprite hp_bar = GameSprite.create( "system/box_1"  );
				hp_bar.name = "status_bar_hp";
				hp_bar.setPosition( 48 , -50 , -10 );

				// HP is capped at 2000 and max HP at 999 before the width is computed. Example: HP
				// 500 and MAX_HP 999 give 500 / 999 * 400 = 200.2, which is truncated to 200.
				int hpValNow = cData.HP <= 2000 ? cData.HP : 2000;
				int hpValMax = cData.MAX_HP <= 999 ? cData.MAX_HP: 999;

				hp_bar.setScale(  (int)((float)hpValNow/ (float)hpValMax *400f) , 16 );

				hp_bar.setColor( ColorUtil.colorRGB255( 255, 0, 0 ,1f )  );
				back.addChild( hp_bar );
				this.hp_bar = hp_bar;
			
				// HP量の数値
				GameLabel hp_label_val = GameLabel.create( "defult" , 32 , false , string.Empty + cData.HP );
				hp_label_val.name = "status_hp_val";
				hp_label_val.setAnchor( TextAnchor.MiddleRight   );
				hp_label_val.setColor( ComColor.TEXT_WHITE );
				hp_label_val.setPosition( back.getSize().x - 8 , -40f , -10 );
				back.addChild( hp_label_val );
				this.hp_label_val = hp_label_val;
			
			
				// SPラベル
				GameLabel sp_label = GameLabel.create("defult" , 32 ,false , "SP" );
				sp_label.name = "status_l_sp";
				sp_label.setAnchor( TextAnchor.MiddleLeft );
				sp_label.setColor( ComColor.TEXT_WHITE );
				sp_label.setPosition( 8 , -72 , -10 );
				back.addChild( sp_label );
				this.sp_label = sp_label;
			
			
				// SPバーの器
				GameSprite sp_bar = GameSprite.create( "system/box_1"  );
				sp_bar.name = "status_bar_sp";
				sp_bar.setPosition( 48 , -82 , -10 );
				// Integer math: SP 30 and MAX_SP 120 give 12000 / 120 = 100. A MAX_SP of 0 throws
				// DivideByZeroException.
				sp_bar.setScale(  cData.SP*400/cData.MAX_SP , 16 );
				sp_bar.setColor( ColorUtil.colorRGB255( 0, 0, 255 ,1f )  );
				back.addChild( sp_bar );
				this.sp_bar = sp_bar;
				
				// SPの量
				GameLabel sp_label_val = GameLabel.create( "defult" , 32 , false , string.Empty+cData.SP );
				sp_label_val.name = "status_l_sp_val";
				sp_label_val.setAnchor( TextAnchor.MiddleRight   );
				sp_label_val.setColor( ComColor.TEXT_WHITE );
				sp_label_val.setPosition( back.getSize().x - 8 , -72f , -10 );
				back.addChild( sp_label_val );
				this.sp_label_val = sp_label_val;
			
			}
			
		

			// The target 0 panel is 620 wide at (10, 462). A face sprite takes its left side, so
			// every element starts 104 units further right than on the target 1 panel.
			if ( target == 0 ) {
				float offset_x = 10;
				float offset_y = 462f;
			
				GameWindow back = GameWindow.create( new Vector2( 620 ,112 ) , "system/window_set_4" );
				back.name = "status_back";
				back.setScale( 1,1 );
				back.setColor( ColorUtil.colorRGB255( 255, 255 , 255 , 0.5f ) );
				back.setPosition( offset_x , offset_y , -10f );
				layer.addChild( back );
				this.back = back;
			
				// プレイヤーの顔
				kao = GameSprite.create( "chara/"+b_mger.bcdList[0].charaData.FilePath );
				kao.name = "status_kao";
				kao.setPattern( b_mger.bcdList[0].charaData.SpriteNum );
				kao.setPosition( 8 , -8 , -10 );
				kao.setScale( 4 , 4 );
				back.addChild( kao );
			
				// 状態
				status.Clear();
				for ( int i=0; i<10; i++ ) {
					GameSprite sprite = GameSprite.create( "system/status_set" );
					sprite.setPattern( 0 );
					sprite.setScale( 2  ,2  );
					sprite.setVisible( false );
				
					// Slots sit at x 112, 144, … 400.
					sprite.setPosition( 112 + i*16*sprite.getScaleX() , -10 , -10 );
					back.addChild( sprite );
					status.Add( sprite );
				}
			
				// HPラベル
				GameLabel hp_label = GameLabel.create( "defult", 32 , false , "HP");
				hp_label.name = "status_l_hp";
				hp_label.setAnchor( TextAnchor.MiddleLeft  );
				hp_label.setColor( ComColor.TEXT_WHITE );
				hp_label.setPosition( 112 , -40, -10 );
				back.addChild( hp_label );
				this.hp_label = hp_label;
				
				// HPバーの器
				GameSprite hp_bar = GameSprite.create( "system/box_1"  );
				hp_bar.name = "status_bar_hp";
				hp_bar.setPosition( 152 , -50 , -10 );
				// Multiplying before dividing keeps integer precision. HP 75 and MAX_HP 300 give
				// 30000 / 300 = 100.
				hp_bar.setScale( cData.HP*400/cData.MAX_HP , 16 );
				hp_bar.setColor( ColorUtil.colorRGB255( 255, 0, 0 ,1f )  );
				back.addChild( hp_bar );
				this.hp_bar = hp_bar;
			
				// HP量の数値
				GameLabel hp_label_val = GameLabel.create( "defult" , 32 , false , string.Empty + cData.HP );
				hp_label_val.name = "status_hp_val";
				hp_label_val.setAnchor( TextAnchor.MiddleRight   );
				hp_label_val.setColor( ComColor.TEXT_WHITE );
				hp_label_val.setPosition( back.getSize().x - 8f , -40f , -10 );
				back.addChild( hp_label_val );
				this.hp_label_val = hp_label_val;
			
			
				// SPラベル
				GameLabel sp_label = GameLabel.create("defult" , 32 ,false , "SP" );
				sp_label.name = "status_l_sp";
				sp_label.setAnchor( TextAnchor.MiddleLeft );
				sp_label.setColor( ComColor.TEXT_WHITE );
				sp_label.setPosition( 112 , -72 , -10 );
				back.addChild( sp_label );
				this.sp_label = sp_label;
			
			
				
				// SPバーの器
				GameSprite sp_bar = GameSprite.create( "system/box_1"  );
				sp_bar.name = "status_bar_sp";
				sp_bar.setPosition( 152 , -82 , -10 );
				sp_bar.setScale( cData.SP*400/cData.MAX_SP , 16 );
				sp_bar.setColor( ColorUtil.colorRGB255( 0, 0, 255 ,1f )  );
				back.addChild( sp_bar );
				this.sp_bar = sp_bar;
				
				// SPの量
				GameLabel sp_label_val = GameLabel.create( "defult" , 32 , false , string.Empty+cData.SP );
				sp_label_val.name = "status_l_sp_val";
				sp_label_val.setAnchor( TextAnchor.MiddleRight  );
				sp_label_val.setColor( ComColor.TEXT_WHITE );
				sp_label_val.setPosition( back.getSize().x - 8 , -72 , -10 );
				back.addChild( sp_label_val );
				this.sp_label_val = sp_label_val;
			
			}
			
		}
		
		/** SPの値を変動させる */
		public void updateValueSP ( int sp) {
			// Changes only the number. updateBarSP moves the bar separately.
			sp_label_val.setText( string.Empty + sp );
		}
		
		/** HPの値を変動させる */
		public void updateValueHP ( CharaData cd) {
			

			// HP above 1400 shows an empty label instead of the number.
			if ( cd.HP > 1400 ) {
				hp_label_val.setText( string.Empty );
			
			} else {
				hp_label_val.setText( string.Empty + cd.HP );
			
			}
		
		
		}
		
		/** SPバーを変動させる */
		public void updateBarSP ( int time , CharaData cd) {
			// A time of 0 or less becomes 1, so the move always lasts at least one step.
			time = time >= 1 ? time : 1;
		

			// Only the x scale moves to the new width, using the same integer formula as init; the
			// bar's height is kept.
			sp_bar.addMove( "update" ).setMoveToParam( time , SpriteMove.MOVE_NONE ,  new Vector3( cd.SP*400/cd.MAX_SP , sp_bar.getScale().y , 1 ) , SpriteMove.MOVE_NONE );
			sp_bar.useMove( "update" );
		}
		
		/** HPバーを変動させる */	
		public void updateBarHP ( int time , CharaData cd) {
			time = time >= 1 ? time : 1;
		
			// Both panels use this capped formula here. Target 0's init used the uncapped one, and
			// the two give the same width while HP is at most 2000 and MAX_HP is at most 999.
			int hpValNow = cd.HP <= 2000 ? cd.HP : 2000;
			int hpValMax = cd.MAX_HP <= 999 ? cd.MAX_HP: 999;

			hp_bar.addMove( "update" ).setMoveToParam( time , SpriteMove.MOVE_NONE ,  new Vector3( (int)((float)hpValNow/ (float)hpValMax *400f) , hp_bar.getScale().y , 1 ) , SpriteMove.MOVE_NONE );
			hp_bar.useMove( "update" );
		}
		
		
		
		
	
		/** ステータスの状態を更新 */
		public void updateStatus ( BattleCharaData bcd ) {
			
			// 表示物を消去
			foreach ( GameSprite s in status ) {
				// Hides every slot first, so statuses that have ended disappear before the active
				// ones are placed again.
				if ( s.isVisible()) s.setVisible( false );
			}

			// Index i of bcd.statusList is the status kind and the icon frame. Example: [0, 3, 0,
			// 1] fills slot 0 with frame 1 and slot 1 with frame 3. After ten active statuses, the
			// rest find no hidden slot and are not shown.
			for ( int i=0; i<bcd.statusList.Count; i++ ) {

				int statusVal = bcd.statusList[i];
				if ( statusVal > 0 ) {
					foreach( GameSprite s in status ) {
						if ( s.isVisible() == false ) {
							s.setVisible( true );
							s.setPattern( i );
							break;
						}
					}
				}				
			}


		}


		/** ステータスをフェードアウト*/
		public void fadeOut ( int time ) {
			Debug.Log( "fadeout!!!!" );
			GameWindow back = this.back;

			Color color = back.getColor();
			// Fades the window's alpha to 0 over time while keeping its colour.
			back.addMove( "fadeout" ).setMoveColorToParam( time, new Color( color.r, color.g, color.b, 0 ) );
			back.useMove( "fadeout" );


			// Children are faded by the type getObjectType reports. A child of any other type is
			// left unchanged.
			foreach ( BaseSprite spr in back.getChildAll() ) {
				if( spr.getObjectType() == typeof( GameWindow ) ) {
					GameWindow win = (GameWindow)spr;

					Color col = win.getColor();
					win.addMove( "fadeout" ).setMoveColorToParam( time, new Color( col.r, col.g, col.b, 0 ) );
					win.useMove( "fadeout" );

				} else if ( spr.getObjectType() == typeof( GameSprite ) ) {
					GameSprite spri = (GameSprite)spr;

					Color col = spri.getColor();
					spri.addMove( "fadeout" ).setMoveColorToParam( time, new Color( col.r, col.g, col.b, 0 ) );
					spri.useMove( "fadeout" );

				} else if ( spr.getObjectType() == typeof( GameLabel ) ) {
					GameLabel label = (GameLabel)spr;

					Color col = label.getColor();
					label.addMove( "fadeout" ).setMoveColorToParam( time, new Color( col.r, col.g, col.b, 0 ) );
					label.useMove( "fadeout" );
				
				}


			}



		}

	}



	/**========================================================================================
	 * スキルアイコンクラス
	 * SkillIconクラス
	 */
	public class SkillIcon {

		private BattleLayer layer;
		private BattleManager b_mger;

		/// <summary>
		/// Four icon sprites that stay in place. Changing page swaps their skill data instead of
		/// creating new icons.
		/// </summary>
		public List<SkillIconSprite> skillIconList = new List<SkillIconSprite>();		// スキルアイコン
		
		public List<GameSprite> changeSprites = new List<GameSprite>();                // 押せるボタン
		public List<GameButton> changeBtns = new List<GameButton>();
		/// <summary>
		/// Page index: page p shows SKILL_LIST[p*4] to SKILL_LIST[p*4+3].
		/// </summary>
		public int selectIndex = 0;                                                     // 選択中のアイコンリスト
		
		// ユーザーデータ
		private UserData userData;

		/** 生成*/
		public SkillIcon () {}

		public static SkillIcon create ( BattleManager mger , Camera camera , UserData ud ) {

			SkillIcon icon = new SkillIcon();

			icon.b_mger = mger;
			icon.layer = mger.layer;
			icon.userData = ud;

			icon.init();

			return icon;
		}


		private void init () {
			// Only the first four skills of bcdList[0] are shown at first, so SKILL_LIST must hold
			// at least four entries.
			CharaData cData = b_mger.bcdList[0].charaData;

			// The buttons use the camera found under the object name "Main Camera".
			Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();

			float offset_x = 20f;
			float offset_y = 340f;

			// A transparent anchor at (20, 340). The icons are its children, so moving it moves
			// the whole row.
			GameSprite panel = GameSprite.create( "system/box_1" );
			panel.setColor( 0 , 0 , 0 ,0 );
			panel.setPosition( offset_x , offset_y , -10 );
			layer.addChild( panel );
		
			offset_x = 0;
			offset_y = 0;

			skillIconList.Clear();
			for ( int i=0; i<4; i++ ) {

				int skillId = cData.SKILL_LIST[i];

				SkillIconSprite iconSprite = SkillIconSprite.create( userData.getSkillDataById( skillId ) );
				iconSprite.setPosition( offset_x , offset_y , -10 );
				iconSprite.name = "SkillIcon_" + i;
				panel.addChild( iconSprite );
				skillIconList.Add( iconSprite );

				// The battle code reads presses through the names "skill0" to "skill3" in
				// inputList[0].
				b_mger.inputList[0].addInput( "skill" + i , iconSprite.btn  );

			
				// With four icons the row resets only after the last one. Icons sit at x 0, 150,
				// 300 and 450.
				if ( i % 4 == 3 ) {
					offset_x = 0;
				
				} else {
					offset_x += 150f;
				}
			}
		
		
			//変更待つんマーク
			GameSprite changePow0 = GameSprite.create( "system/change_icon" );
			changePow0.setScale( 2 , 2 );
			changePow0.setPosition( 10 , 114 , -500 );
			changePow0.setPattern( 0 );
			layer.addChild( changePow0 );
		
			// At scale 2 the hit area is 140 by 84 (34 * 2 + 16).
			GameButton pow0_button = GameButton.create( camera , new Vector2( 70*changePow0.getScaleX() ,34*changePow0.getScaleY() + 16 ) );
			pow0_button.setPosition( 0 , 0 );
			pow0_button.setActionType( GameButton.ACTION_TYPE.UP );
			changePow0.addChild( pow0_button );
			
			changeSprites.Add( changePow0 );
			changeBtns.Add( pow0_button );
			
			b_mger.inputList[0].addInput( "change0" , pow0_button );

		
			GameSprite changePow1 = GameSprite.create( "system/change_icon" );
			changePow1.setScale( 2 , 2 );
			// Right-aligned with a 10-unit margin: 640 - 140 - 10 = 490.
			changePow1.setPosition( 640 - 70*changePow1.getScaleX() - 10 , 114 , -500 );
			changePow1.setPattern( 1);
			layer.addChild( changePow1 );
		
			GameButton pow1_button = GameButton.create( camera , new Vector2( 70*changePow1.getScaleX(), 34*changePow1.getScaleY() + 16 ) );
			pow1_button.setPosition( 0 , 0  );
			pow1_button.setActionType( GameButton.ACTION_TYPE.UP );
			changePow1.addChild( pow1_button );
			
			changeSprites.Add( changePow1 );
			changeBtns.Add( pow1_button );
			b_mger.inputList[0].addInput( "change1" , pow1_button );

		
		}
		
		/** 変更ボタンを使って変更するように*/
		public void updateChangeBtn () {
			

			for ( int i=0; i<changeBtns.Count; i++ ) {

				// "change0" moves to the previous page and "change1" to the next one.
				if ( b_mger.inputList[0].isAction("change"+i) ) {
					
					if ( i == 0 ) selectIndex--;
					if ( i == 1 ) selectIndex++;

					SoundUtil.playSE("enter");

					// スキル変更
					CharaData cd = b_mger.bcdList[0].charaData;
					// Wraps in both directions. With 8 skills, going forward from page 1 gives 2 *
					// 4 + 4 = 12 > 8, so the page returns to 0. Going back from page 0 gives -1,
					// which becomes 8 / 4 - 1 = 1.
					if ( selectIndex*4 + 4 > cd.SKILL_LIST.Count  ) {
						selectIndex = 0;
					}


					if ( selectIndex < 0 ) {
						selectIndex = cd.SKILL_LIST.Count / 4 - 1;
					
					}

					updateDrawIcons(  );
				}
			
			}
			
		
		}
		
		/** アイコンリストの表示を修正*/
		public void updateDrawIcons () {
			
			CharaData cd = b_mger.bcdList[0].charaData;
			
			int index = 0; 
			// Reads four consecutive entries from SKILL_LIST, so the page must lie fully inside
			// the list.
			for ( int i=selectIndex*4; i<selectIndex*4+4; i++ ) {
				
				SkillIconSprite icon = skillIconList[index];
				int skillId = cd.SKILL_LIST[i];
				icon.changeSkillData( userData.getSkillDataById( skillId ) );	
				
				index++;
			}
			
			
			
		}
		
		
		
		/** スキル一覧の選択しているインデックスのゲッター*/
		public int getNowSelectIndex () {
			return selectIndex;
		}

		/** スキル一覧の選択しているインデックスのセッター */
		public void setNowSelectIndex ( int index ) {
			// Only stores the page. updateDrawIcons must be called to show it.
			selectIndex = index;
		}
		
		
	}

	/**========================================================================================
	 * アクションボタンクラス
	 * ActionButtonクラス
	 */
	public class ActionButton {

		private BattleLayer layer;
		private BattleManager b_mger;

		private Camera camera;

		public GameWindow back;
		public GameSprite icon;
		public GameLabel label;
		public GameButton btn;
	
		/** 生成 */
		public ActionButton (){}

		public static ActionButton create ( BattleManager mger , Camera camera ) {
		
			ActionButton abtn = new ActionButton();
			abtn.layer = mger.layer;
			abtn.b_mger = mger;
			abtn.camera = camera;

			abtn.init();
			return abtn;
		}

		private void init () {


			// 背景
			GameWindow back = GameWindow.create( new Vector2( 320, 80 ) , "system/window_set_2" );

			// Centred horizontally: 320 - 320 / 2 = 160.
			back.setPosition( ( 320 - back.getSize().x/2 ) , 120 ,  -10 );  
			layer.addChild( back );
			this.back = back;

			// アイコン
			GameSprite icon = GameSprite.create( "system/icon" );
			icon.setScale( 2  , 2 );
			icon.setPosition( 40f , -(back.getSize().y/2) + 24 , -10 );
			icon.setPattern( 1 );
			back.addChild( icon );
			this.icon = icon;

			// ラベル
			GameLabel label = GameLabel.create( "defult", 36 , false , "GUARD" );
			label.setAnchor( TextAnchor.MiddleCenter );
			label.setColor( ComColor.TEXT_WHITE );
			label.setPosition( back.getSize().x/2 + 10 , -(back.getSize().y/2) , -10 );
			back.addChild( label );
			this.label = label;

			// The hit area covers the whole window plus 16 units of height. Its colours have alpha
			// 0, so it never shows.
			GameButton btn = GameButton.create( camera , new Vector2( back.getSize().x , back.getSize().y+16 ) );
			btn.setPosition( 0 , 0 , -20f );
			btn.setActionType( GameButton.ACTION_TYPE.DOWN );
			btn.setNormalColor(  ColorUtil.colorRGB255( 0 , 0, 255, 0 )  );
			btn.setTouchColor( ColorUtil.colorRGB255( 255 , 0, 0, 0 )  );
			back.addChild( btn );
			this.btn = btn;

			// isButtonAction reads the press back through this name.
			b_mger.inputList[0].addInput( "action", btn );

		}

		/** ユーザーのターンかの描画を行う*/
		public void updateDraw ( int user ) {

			// The button is at full brightness while the side can use its ability, and greyed to
			// half brightness otherwise.
			if ( b_mger.bcdList[ user ].isAbility() ) {

				back.setColor( 1,1,1, 1 );
				icon.setColor( 1,1,1,1 );
				label.setColor( ComColor.TEXT_WHITE );
				
			} else {
				
				back.setColor( 0.5f , 0.5f , 0.5f , 1 );
				icon.setColor( 0.5f , 0.5f , 0.5f , 1 );
				label.setColor( 0.5f , 0.5f , 0.5f , 1 );
			}
		}

		/** ボタンが押されているか */
		public bool isButtonAction () {
			return b_mger.inputList[0].isAction( "action"  );
		}
	}

	/**========================================================================================
	 * 振動させるためのクラス
	 * Shakeクラス
	 */
	public class Shake {
		
		/// <summary>
		/// 45 steps at 60 steps a second last about 0.75 seconds.
		/// </summary>
		public const int max_time = 45;                             // 振動させるのをループ
		
		/// <summary>
		/// This value is stored but not read in this class; callers pick a shake by its list index.
		/// </summary>
		public int target;                                         // 0 base , 1 enemy
		public BaseSprite sprite;
		public bool useFlag;                                       // 使用フラグ
		/// <summary>
		/// The shake offsets are added to this position, and the sprite is put back here when the
		/// shake ends.
		/// </summary>
		public Vector3 pos_bk = Vector3.zero;					   // もとの位置に戻す
		
		public int time;
		
		private float realTime = 0;
		
		public Shake () {}
		
		public static Shake create ( int target , BaseSprite sprite , Vector3 pos_bk ) {
			Shake shake = new Shake();
			shake.target = target;
			shake.sprite = sprite;
			shake.pos_bk = pos_bk;
			
			return shake;
		}
		
		
		/** アニメの初期化 */
		public void init () {
			// Resets the counters and puts the sprite back at rest, so a shake already running
			// starts again.
			time = 0;
			realTime = 0;
			useFlag = true;

			sprite.setPosition( this.pos_bk );
		}
		
		
		
		
		/** 表示更新*/
		public bool update () {
			
			if ( useFlag == false ) {
				return false;
			}
			
			// Frame time builds up so that the shake runs at 60 steps a second whatever the frame
			// rate.
			realTime += Time.deltaTime;
			
			bool flag = false;
			if ( realTime >= 1.0f/60.0f ) {
				flag = true;
				
			}
			
			// Catches up on missed steps. A 50 ms frame holds three 1/60 s steps, so three steps
			// run in one call and the sprite ends on the third offset.
			while ( flag ) {

				
				// At 45 steps the sprite returns to rest and the shake stops.
				if ( time >= max_time ) {
					sprite.setPosition( this.pos_bk );
					useFlag = false;
					return true;
				}
			
				
				float val_x = 1f;
				float val_y = 1f;
				
				Vector3 result = Vector3.zero;
				
				
				// A five-step cycle: up-left, up-right, down-left, down-right, then centre, each
				// offset by 1 unit.
				if ( time == 0 || time % 5 == 0  ) {
					result = new Vector3( -val_x , val_y , 0 );
				} else if ( time % 5 == 1 ) {
					result = new Vector3( val_x , val_y , 0 );
				} else if ( time % 5 == 2 ) {
					result = new Vector3( -val_x , -val_y , 0 );
				} else if ( time % 5 == 3 ) {
					result = new Vector3(val_x , -val_y , 0 );
				} else if ( time % 5 == 4 ) {
					result = new Vector3( 0 , 0 , 0 );
				} else {
					result = new Vector3( 0 , 0, 0 );
				}
				
				
				sprite.setPosition( pos_bk + result );
				
				time++;
				realTime -= 1.0f/60.0f;
				if ( !( realTime >= 1.0f/60.0f ) ) {
					break;
				}
			}
			
			
			// Returns true only on the call that finishes the shake.
			return false;
			
		}
		
	}

	/**========================================================================================
	 * メッセージクラス
	 * Messageクラス
	 */
	public class Message {

		public  int target;											// target=0 player , target=1 enemy
		public BattleLayer layer;
		public Vector3 basePos;
		public MessageWindow window;
		public GameSprite icon;

		private float cnt;
		/// <summary>
		/// 60 * 0.0166667 ≈ 1.0, so a message stays about one second of frame time.
		/// </summary>
		private const float cnt_max = 60 * 0.0166667f;  					// 次の表示まで

		/** 生成 */
		public Message () { }

		public static Message create ( BattleLayer layer , int target , Vector3 pos ) {

			Message data = new Message ();

			data.target = target;
			data.layer = layer;
			data.basePos = pos;

			data.init();
			return data;
		}
	


		/** 初期化 */
		private void init () {

			// The window starts empty and hidden until drawText is called.
			window = MessageWindow.create( new Vector2( 120 , 40 ) );
			window.setPosition( basePos.x , basePos.y , -500 );
			window.setText( string.Empty );
			window.setVisible( false );
			window.getLabel().setAnchor( TextAnchor.MiddleCenter );
			window.setMessageUpper( false );
			window.setMessageVisible( true );
			// Only the side-0 message sets a target position of (66, 0, 0).
			if ( target == 0 ) {
				window.setTargetPositionFlag( true );
				window.setTargetPosition( new Vector3( 66 , 0 , 0 ) );
			}

			layer.addChild( window );

			// The icon sits at the window's top-left and stays hidden unless drawText gets an icon
			// index above 0.
			icon = GameSprite.create("system/icon" );
			icon.setScale( 2 , 2 );
			icon.setPosition( 4 , -4 , -10 );
			icon.setPattern( 0 );
			icon.setParentCopyColor( false );
			icon.setVisible( false );
			window.addChild( icon );

		}

		/** テキスト変更 */
		public void drawText ( string text , int iconIndex ) {

			if ( iconIndex > 0 ) {
				// A full-width space and a normal space make room at the front of the text for the
				// icon.
				text = "　 " + text;
				icon.setPattern( iconIndex );
				icon.setVisible( true );
			} else {
				icon.setPattern( 0 );
				icon.setVisible( false );
			}

			// The variable named height is the text width. Example: length 5 and text size 32 give
			// a window of 5 * 32 + 24 = 184 by 32 + 24 = 56, with the label at (92, -28).
			float sl = StringUtil.getStringLength( text );
		
			// 文字一つあたりの大きさを取得
			float textSize = window.getLabel().getTextSize();
			Vector2 padding = new Vector2( 12f , -12f );

			float height = (float)(sl * textSize);

			window.setSize( height+padding.x*2, textSize-padding.y*2  );
			window.getLabel().setPosition( height/2+padding.x , -textSize/2+padding.y );

			// For the enemy side, the window is shifted so that it is centred on basePos: 92 left
			// and 28 down in the example above.
			if ( target == 1 ) {
				window.setPosition( basePos.x -( height/2+padding.x) , basePos.y +( -textSize/2 + padding.y ) );
			}


			window.setText( text );
			window.setVisible( true );

			// Restarts the one-second timer, so a new text gets its full display time.
			cnt = 0;
		}
	


		/** 表示更新処理 */
		public void update () {

			if ( window.isVisible() == false ) {
				return ;
			}

			// Once about one second has built up, the message clears and hides itself.
			if ( cnt >= cnt_max ) {
				window.setText( string.Empty );
				window.setVisible( false );
				cnt = 0;
				return ;
			}

			cnt += Time.deltaTime;
		}

	}


	/**========================================================================================
	 * 共通メッセージクラス
	 * ComMessageクラス
	 */
	public class ComMessage {

		public BattleLayer layer;
		public Vector3 basePos;
		public MessageWindow window;
		/// <summary>
		/// An invisible full-screen button, used to detect a tap anywhere while the message is
		/// shown.
		/// </summary>
		public GameButton btn;
		
		/** 生成*/
		public ComMessage () {}

		public static ComMessage create ( BattleLayer layer, Vector3 pos ) {

			ComMessage data = new ComMessage();

			data.layer = layer;
			data.basePos = pos;

			data.init();

			return data;
		}


		/** 初期化処理*/
		private void init () {
			window = MessageWindow.create( new Vector2( 120 , 40 ) );
			window.setPosition( basePos.x , basePos.y , -500 );
			window.setText( string.Empty );
			window.setVisible( false );
			window.getLabel().setAnchor( TextAnchor.MiddleCenter );
			window.setMessageUpper( false );
			window.setMessageVisible( true );

			layer.addChild( window );

			// A 640 by 960 area placed at (0, 960) covers the screen. Both of its colours have
			// alpha 0.
			btn = GameButton.create( GameObject.Find("Main Camera").GetComponent<Camera>() , new Vector2( 640, 960 ) );
			btn.setPosition( 0 , 960 , window.getPositionZ()  );
			btn.setActionType( GameButton.ACTION_TYPE.UP );
			btn.setTouchColor( ColorUtil.colorRGB255( 0 , 0,0, 0 )  );
			btn.setNormalColor( ColorUtil.colorRGB255( 0 , 0 , 0 , 0 )  );
			btn.setVisible( false );
			layer.addChild( btn );
		}


		/** テキスト */
		public void drawText ( string text, int target , bool message ) {
			// Uses ComColor.TEXT_DEFULT as the text colour.
			drawText( text , target , message , ComColor.TEXT_DEFULT );
		}
		/** テキスト */
		public void drawText ( string text, int target  , bool message , Color textcol ) {

		
			float sl = StringUtil.getStringLength( text );
		
			// 文字一つあたりの大きさを取得
			float textSize = window.getLabel().getTextSize();
			Vector2 padding = new Vector2( 12f , -12f );

			float height = (float)(sl * textSize);

			// Same sizing as Message.drawText: width = length * text size + 24 and height = text
			// size + 24.
			window.setSize( height+padding.x*2, textSize-padding.y*2  );
			window.getLabel().setPosition( height/2+padding.x , -textSize/2+padding.y );

			if ( target == 1 ) {
				// Target 1 centres the window on (320, 480), and target -1 centres it 140 units
				// higher.
				window.setPosition( 320 - ( height/2+padding.x) , 480 + ( -textSize/2 + padding.y ) );
			}
			if ( target == 0 ) {
				// Target 0 turns the target-position flag on, and nothing in this class turns it
				// off.
				window.setTargetPositionFlag( true );
				window.setTargetPosition( new Vector3( 66 , 0, 0 ) );
			} else if ( target == -1 ) {
				window.setPosition( 320 - ( height/2+padding.x) , 480 + ( -textSize/2 + padding.y ) + 140);
			}

			// message is passed to the window's setMessageVisible.
			window.setMessageVisible( message );

			window.setText( text );
			window.setVisible( true );

			window.getLabel().setColor( textcol );		
		}


		/** 表示切り替えを行う*/
		public void setVisible ( bool flag ) {
			// The window and the tap button are shown and hidden together.
			window.setVisible( flag );
			btn.setVisible( flag );
		}

		/** 内部のボタンが押されているか*/
		public bool isButtonAction () {
			return btn.isButtonAction();
		}

	}

	/**========================================================================================
	 * システム系の処理
	 * SystemSpriteクラス
	 */
	public class SystemSprite {

		public BattleLayer layer;

		public GameSprite speedIcon;
		public GameSprite stopIcon;
		
		public GameButton speedIconBtn;
		public GameButton stopIconBtn;
		
		public SystemSprite () {}

		public static SystemSprite create( BattleLayer layer ) {

			SystemSprite sys = new SystemSprite();

			sys.layer = layer;

			sys.init();

			return sys;
		}

		private void init () {
			
			Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();

			// スピードアイコン
			speedIcon = GameSprite.create( "system/speed" );
			speedIcon.setScale( 2, 2 );
			// Right-aligned: 640 - 70 * 2 - 10 = 490, near the top at y 820.
			speedIcon.setPosition( 640 - 70*speedIcon.getScaleX() - 10 , 820 , -500  );
			speedIcon.setPattern( 0 );
			layer.addChild( speedIcon );

			// The speed button is 140 by 68 and the stop button 68 by 68 (34 * 2), matching their
			// icons at scale 2.
			speedIconBtn = GameButton.create( camera , new Vector2( 70 * speedIcon.getScaleX() , 34*speedIcon.getScaleY() ) );
			speedIconBtn.setPosition( 0 , 0 );
			speedIconBtn.setActionType( GameButton.ACTION_TYPE.UP );
			speedIcon.addChild( speedIconBtn );


			// ストップアイコン
			stopIcon = GameSprite.create( "system/stop" );
			stopIcon.setScale( 2, 2 );
			stopIcon.setPosition( 10 , 820 , -500  );
			stopIcon.setPattern( 0 );
			layer.addChild( stopIcon );

			stopIconBtn = GameButton.create( camera , new Vector2( 34 * stopIcon.getScaleX() , 34*stopIcon.getScaleY() ) );
			stopIconBtn.setPosition( 0 , 0 );
			stopIconBtn.setActionType( GameButton.ACTION_TYPE.UP );
			stopIcon.addChild( stopIconBtn );

		}

		/** 表示切り替え*/
		public void setActive ( bool flag ) {
			// Toggles the icons with setActive. Each button is a child of its icon.
			speedIcon.setActive( flag );
			stopIcon.setActive( flag );

		}

		/** 速度切り替えボタンが押されたか*/
		public bool isActionSpeed () {

			if ( speedIconBtn.isButtonAction() ) {
				return true;
			}
			return false;
		}

		/** ストップボタンが押されたか*/
		public bool isActionStop () {

			if ( stopIconBtn.isButtonAction() ) {
				return true;
			}

			return false;
		}

		/** アプデ*/
		public void drawUpdate ( float speed , bool stop ) {

			// Frame 0 is shown at a speed of 2 or more and frame 1 below that. The stop icon shows
			// frame 1 while stopped.
			if ( speed >= 2 ) {
				speedIcon.setPattern( 0 );
			} else {
				speedIcon.setPattern( 1 );
			}

			if ( stop ) {
				stopIcon.setPattern( 1 );	
			} else {
				stopIcon.setPattern( 0 );
			}


		}



	}

	/**========================================================================================
	 * タイマー処理
	 * TimmerSpriteクラス
	 */
	public class TimmerSprite {
		
		/// <summary>
		/// The full bar width, used at the start and when time equals maxTime.
		/// </summary>
		private const float MAX_BAR_SIZE = 120f;           				// 最大のケージサイズ
		
		public BattleLayer layer;

		public GameSprite icon;         								// タイム記号
		public GameLabel label;            						        // ラベル
		public GameSprite bar;             								// タイムバー
		public GameSprite bar_back;                                     // タイムバー背景
		public GameWindow back;

		/// <summary>
		/// Kept in the same units as drawTime's time; both are divided by 60 before display.
		/// </summary>
		private float maxTime;
		

		/** 生成 */
		public TimmerSprite(){}

		public static TimmerSprite create ( BattleLayer layer , float maxTime ) {

			TimmerSprite tsp = new TimmerSprite();

			tsp.layer = layer;
			tsp.maxTime = maxTime;

			tsp.init();

			return tsp;
		}


		/** 初期化 */
		private void init () {
			
			// A 140 by 52 window at (492, 522) holds the icon, the label and both bars.
			back = GameWindow.create( new Vector2( 140, 52 ) , "system/window_set_2" );
			back.setPosition( 492 , 522 , -500 );
			back.setColor( 1, 1, 1 , 1  );
			
			layer.addChild( back );
			
			
			// 背景
			bar = GameSprite.create( "system/box_1" );
			bar.name = "Timebar";
			bar.setPosition( 8 , -40 , -11  );
			bar.setScale( MAX_BAR_SIZE , 4f );
			bar.setColor( ColorUtil.colorRGB255( 255, 255 , 0 , 1f ) );
			
			back.addChild( bar );
			
			bar_back = GameSprite.create( "system/box_1" );
			bar_back.name = "TimebarBack";
			bar_back.setPosition( 8 , -40 , -10  );
			bar_back.setScale( MAX_BAR_SIZE , 4f );
			bar_back.setColor( ColorUtil.colorRGB255( 255, 0 , 0 , 1f ) );
			
			back.addChild( bar_back );
			
			
			// 記号
			icon = GameSprite.create( "system/time" );
			icon.setPosition( 8 , -4 , -12   );
			icon.setScale( 1, 1  );
			
			back.addChild( icon );
			
			// ラベル
			label = GameLabel.create( "font/PixelMplus12-Regular" , 32 , true , string.Empty + (maxTime/60) );
			label.setPosition( 134, -4 , -12  );
			label.setColor( new Color( 1 , 1 , 1 , 1 ) );
			label.setShadowColor( new Color( 0.5f , 0.5f , 0.5f , 1 )  );
			label.setAnchor( TextAnchor.MiddleRight  );
			
			back.addChild( label );
		}


		/** バーの表示などを適切に変更 */
		public void drawTime ( float time ) {
			 
			// Example: maxTime 3600 and time 1800 give t = 30 and maxT = 60. The label shows "30"
			// and the bar is 120 * 30 / 60 = 60 wide.
			float t = time/60;
			float maxT = maxTime/60;

			label.setText( string.Format("{0:0}",t) );
			bar.setScale( (int)(MAX_BAR_SIZE*t/maxT),4 );

			// The label turns red once fewer than 10 display units remain.
			if ( t < 10 ) {
				label.setColor( new Color( 1 , 0.2f , 0.2f , 1 ) );
			}
		}

	}

	/**========================================================================================
	 * アビリティ掲示板用のクラス
	 * AbilitySpriteクラス
	 */
	public class AbilitySprite {
	
		private const float MAX_BAR_SIZE = 120f;							  // 最大のケージサイズ
		
		public BattleLayer layer;
	
		/// <summary>
		/// The side whose ITEM_LIST and item use counts drive the board.
		/// </summary>
		public BattleCharaData bcd;

		/// <summary>
		/// One window for each non-negative entry in ITEM_LIST, in list order. update walks the
		/// list the same way, so the non-negative entries must not change after init.
		/// </summary>
		public List<ItemWindow> items = new List<ItemWindow>();
		public int user;

		public class ItemWindow {

			public GameSprite icon;
			public GameLabel label;
			public GameWindow back;

			/// <summary>
			/// activePos is where the window slides in to, and waitPos where it rests mostly
			/// off-screen.
			/// </summary>
			public Vector3 activePos;
			public Vector3 waitPos;

			public float life;
			/// <summary>
			/// Makes the slide-in play only on the first update that finds the item used.
			/// </summary>
			public bool isFirstView;


			/** 生成 */
			public ItemWindow () { }

			/** 動きの開始処理 */
			public void startMove () {

				// Slides to activePos over 20 steps, waits 120 steps (about two seconds at 60 a
				// second), then slides back to waitPos over 20 steps.
				SpriteMove move_1 = back.getMove("toactive");
				move_1.setMoveToParam( 20 , activePos , SpriteMove.MOVE_NONE , SpriteMove.MOVE_NONE );
				back.useMove( "toactive" );

				SpriteMove move_2 = back.getMove("wait");
				move_2.setMoveParam( 60 * 2 , SpriteMove.MOVE_NONE , SpriteMove.MOVE_NONE , SpriteMove.MOVE_NONE );

				back.addNextMove( "wait" );

				SpriteMove move_3 = back.getMove( "towait" );
				back.setPosition( activePos );
				move_3.setMoveToParam( 20 , waitPos , SpriteMove.MOVE_NONE , SpriteMove.MOVE_NONE );

				back.addNextMove( "towait" );

				back.setPosition( waitPos );

			}

			/** 動きを追加*/
			public void addMove () {
				// Registers the three named moves that startMove later fetches with getMove, so
				// this must run first.
				SpriteMove move_1 = back.addMove("toactive");
				SpriteMove move_2 = back.addMove("wait");
				SpriteMove move_3 = back.addMove("towait");

			}
			
			public void setStayMove ( bool flag ) {
				back.setStayMove( flag );
			}
		}



		/** 生成*/
		public AbilitySprite(){}


		/// <summary>
		/// init reads bcd.charaData.ITEM_LIST, so the layer and bcd must be set first.
		/// </summary>
		public static AbilitySprite create ( BattleLayer layer , BattleCharaData bcd, int user ) {

			AbilitySprite sprite = new AbilitySprite();

			sprite.layer = layer;
			sprite.user = user;
			sprite.bcd = bcd;

			sprite.init();

			return sprite;
		}

		/** 初期化 */
		private void init () {
		
			// Each window is placed 34 units below the one before, starting at y 746.
			float offsetY = 0f;
			
			// アビリティを表示していく
			for ( int i=0; i<bcd.charaData.ITEM_LIST.Count; i++ ) {
		
				int itemId = bcd.charaData.ITEM_LIST[i];
		
				// Negative IDs are skipped and get no window.
				if ( itemId < 0 ) continue;
		
				// アビリティ詳細を作る
				ItemWindow item = new ItemWindow();
		
		
		
				GameWindow back = GameWindow.create( new Vector2( 242, 32 ) , "system/window_set_4" );
				
				// Side 0 slides in from the left (x -210 to -6) and side 1 from the right (x 608
				// to 404).
				if ( user == 0 ) {
					item.activePos = new Vector3( -6, 746 + offsetY, -500 );
					item.waitPos = new Vector3( 0 - 210 , 746+ offsetY , -500 );
				} else {
					item.activePos = new Vector3( 404, 746 + offsetY, -500 );
					item.waitPos = new Vector3( 608 , 746+ offsetY , -500 );
					
				}
			
				back.setColor( 0 , 0 , 0 , 0.2f );
			
				layer.addChild( back );
				item.back = back;
			

				// アイテム詳細を作る
				ItemData itemData = layer.eventExecute.userData.getItemDataById( itemId );

				GameSprite icon = GameSprite.create( "system/icon" );
				icon.setColor( 0 , 0 , 0 , 1 );
				icon.setScale( 1 , 1 );
				icon.setPattern( itemData.Icon );
				back.addChild( icon );
				item.icon = icon;
		
				GameLabel label = GameLabel.create( "font/PixelMplus12-Regular" , 22 , false , "" + itemData.Name );
				label.setColor(  new Color( 1 ,1 , 1 , 1 )  );

				back.addChild( label );
				item.label = label;
				

				// Side 0 right-aligns the label and puts the icon on the right edge; side 1
				// mirrors this.
				if ( user == 0 ) {
					icon.setPosition( 216 , -4 , -12 );
					label.setPosition( 204, -4 , -12 );
					label.setAnchor( TextAnchor.MiddleRight );
				} else {
					icon.setPosition( 2 , -4 , -12 );
					label.setPosition( 38, -4 , -12);
					label.setAnchor( TextAnchor.MiddleLeft );
					
				}
				
				
				// Each window starts at its resting position and has its moves registered before
				// its first startMove.
				back.setPosition( item.waitPos );
				item.addMove();

				items.Add( item );
		
				
				
				offsetY -= 34;
		
		
			}
		
		
			
		}
		
		
		/** 表示更新 */
		public void update ( bool isStop = false ) {
		
			// Counts only non-negative IDs, in the same way as init, so items[itemIndex] matches
			// the ID.
			int itemIndex = 0;
			// アビリティを表示していく
			for ( int i=0; i<bcd.charaData.ITEM_LIST.Count; i++ ) {
				
				int itemId = bcd.charaData.ITEM_LIST[i];
				
				if ( itemId < 0 ) continue;

				ItemWindow item = items[itemIndex];

				// A value above 0 means the item has been used. The icon and label then turn
				// white; otherwise the icon goes black.
				int value = bcd.getUseItemByID( itemId );

				if ( value > 0 ) {
					if( item.isFirstView == false ) {
						// アドバイスを表示
						item.startMove();
						item.isFirstView = true;

					}

					item.icon.setColor( new Color( 1 , 1 , 1 , 1  ) );
					item.label.setColor( new Color( 1 , 1 , 1 , 1  ) );

				} else {
				
					item.icon.setColor( new Color( 0 , 0 , 0 , 1  ) );
				
				}

				// Updated on every call, so pausing and resuming reaches every window at once.
				item.setStayMove( isStop );
				
				itemIndex++;
			}
			
			
			

			
		}
		
	
	}


}
