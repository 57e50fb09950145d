using UnityEngine;
using System.Collections.Generic;

public class QuartMapLayer : BaseLayer {
    public enum Phase {
        MAIN,
        MOVE_START,
        MOVE,
        EVENT_CHECK,
        EVENT,
        END,
        ADS_INIT,
        ADS,
    }
    
    public EventExcute eventExecute;	//システム管理クラス参照
    public QuartMapEventExecute quartEventExecute;
    public GameSprite back;				//背景クラス参照
    public GameScrollArea backScrollArea;
    public QuartControlWindow contorlWindow;
    public QuartStatusWindow statusWindow;

    public QuartMapMessage mapMessage;
    public HelpWindow helpWindow;
    public List<GameSprite> mapSpriteList = new List<GameSprite>();
    private Vector3 scrollTargetPos_old = new Vector3(0, 0, 0);
    private QuartMapData mapData;
    private QuartMapLayer.Phase phase;
	
    // スクロールエリアのサイズ
    private const float SCROLL_AREA_W = 640.0f;
    private const float SCROLL_AREA_H = 458.0f;
    private const string HELP_MAIN = "移動したい方向を押してください。";

    public Vector2 mapScale = new Vector2( 2, 2 );
    public int oldPlayerMoveWay = -1;

	public static QuartMapLayer create(EventExcute eventexecute) {
		//自身のオブジェクト作成.
		GameObject text = new GameObject("QuartMapLayer");
		//自身のクラスをアタッチ.
		QuartMapLayer qml = text.AddComponent<QuartMapLayer>();
		qml.setObjectType(qml.GetType ());

		//パラメータの初期化処理.
		qml.eventExecute = eventexecute;
		
		//クラス参照を返す
		return qml;
	}
    
	void Start() {
		baseStart ();
	}
	
	void Update() {
		baseUpdate ();
	}
	
    public void init() {
        this.phase = QuartMapLayer.Phase.MAIN;
        this.eventExecute.dao.setQuartUseFlag( true );

        //マップを取得
        string mapname = this.eventExecute.dao.getQuartMapName();
        mapname = mapname.Length >= 1 ? mapname : "map_000";

        QuartMapCreateEnemyData enemyData = this.eventExecute.userData.getQuartMapCreateEnemyDataByName( mapname );
        string bgm = enemyData.BGM;

        //現在のBGMを設定する
        SoundUtil.playBGM( bgm, true, 0 );
        this.eventExecute.dao.setMapBGM( bgm );

        bool isContinue = this.eventExecute.dao.isQuartEventFlag();//初回の移動でなければTrueを返す
        if( string.Empty.Equals( this.eventExecute.dao.getQuartCheckPoint() ) ) {
            this.eventExecute.dao.setQuartCheckPoint( "5,17,0" );
            this.eventExecute.dao.setQuartCheckPointMapName( "map_001" );
        }

        // スクロールエリアの設定
        Camera camera = GameObject.Find ("Main Camera").GetComponent<Camera>();
        this.mapData = QuartMapData.create( mapname );
        //マップチップの画像サイズぶんを足す
        float scrollAreaW = (this.mapData.TileX * this.mapData.TileW * this.mapScale.x) + (this.mapData.TileImageSize.x * this.mapScale.x);
        scrollAreaW += SCROLL_AREA_W;
        float scrollAreaH = (this.mapData.TileY * ( this.mapData.TileH * this.mapScale.y )/2) + (this.mapData.TileImageSize.y * this.mapScale.y);
        scrollAreaH += SCROLL_AREA_H;
        
        this.backScrollArea = GameScrollArea.create( camera, new Vector2( scrollAreaW, scrollAreaH) );
        this.backScrollArea.name = "scrollArea_map";
        this.backScrollArea.setPosition( 0.0f, 960.0f, -1.0f );
        this.backScrollArea.setMaxScroll( new Vector2( 0, 0 ) );
        this.backScrollArea.setMinScroll( new Vector2( -(scrollAreaW - SCROLL_AREA_W) , -(scrollAreaH - SCROLL_AREA_H) ) );
        this.backScrollArea.setEnableRect ( 0.0f, 960.0f, SCROLL_AREA_W, SCROLL_AREA_H );
        this.backScrollArea.setFlickFlag( false );
        this.backScrollArea.setScrollFlag( true );
        this.addChild( this.backScrollArea );

        //背景
        float winX = 320.0f;
        float winY = 229.0f;//ウインドウの背景
        this.back = GameSprite.create( "system/box_1" );
        this.back.setPosition( winX, -winY, 0.0f );
        this.back.setColor (0.0f, 0.0f, 0.0f, 0.0f);
        this.back.setScale( 1.0f, 1.0f );
        this.backScrollArea.addChild( this.back );

        QuartMapSprite qms = QuartMapSprite.create( "quartmap/sprites", this.mapData, this.mapScale );
        qms.name = "quartMapSprite";
        qms.setPosition(0.0f, 0.0f, 0.0f );
        this.back.addChild( qms );

        QuartMapEventData ed = null;
        //イベントスプライトの作成
        ed = QuartMapEventData.create();
        ed.EventName = "timeup";
        ed.ID = 1000;
        ed.MapPosition = new Vector3( 0, 0, 0 );
        this.mapData.getEventDataList().Add( ed );

        ed = QuartMapEventData.create();
        ed.EventName = "randomevent";
        ed.ID = 1001;
        ed.MapPosition = new Vector3( 0, 0, 0 );
        this.mapData.getEventDataList().Add( ed );

        List<QuartMapEventData> eventList = mapData.getEventDataList();
        QuartMapEventData bossED = null;
        for( int idx = 0; idx < eventList.Count; idx ++ ) {
            ed = eventList[ idx ];
            if( "boss".Equals( ed.EventName ) ) {
                int charaId = int.Parse( ed.args[0] );
                ed.optionID = charaId;
                ed.setEventName("boss");
                ed.ID = 300 + idx;
                if( this.eventExecute.dao.getBossDeleteById( int.Parse( ed.args[1] ) ) > 0 ) {
                    //討伐済み
                    ed.isActive = false;
                }
            }
        }

        ed = QuartMapEventData.create();
        this.createChara( this.eventExecute.createCharaData().FilePath_Chara, ed );//主人公
        ed.sprite.setParentCopyScale( false );

        ed.sprite.name = "event_999";
        ed.EventName = "player";
        ed.ID = 999;
        ed.MapPosition = this.getStartPosition( isContinue );
        Vector3 playerWorldPos = this.mapPositionToWorldPosition( ed.MapPosition );

        float tileHalfW = this.mapData.TileH * 2 * this.mapScale.y * 0.01f;
        Vector3 playerSpritePos = new Vector3( (playerWorldPos.x + ed.spriteOffset.x),
                                               (playerWorldPos.y - ed.spriteOffset.y),
                                               (playerWorldPos.z - tileHalfW - 0.002f) );
        ed.sprite.setPosition( playerSpritePos );
        ed.shadow.setPosition( playerWorldPos.x + 37 * this.mapScale.x, playerWorldPos.y - 20 * this.mapScale.y, playerWorldPos.z - 0.001f );
        this.setMapPosition( 0, ed.sprite.getPosition() );
        this.scrollTargetPos_old = ed.sprite.getPosition();
        this.mapData.getEventDataList().Add( ed );

        //ヘルプ
        this.helpWindow = HelpWindow.create();
        this.helpWindow.setPosition( 0.0f, 160.0f, -500.0f );
        this.helpWindow.setText( HELP_MAIN );
        this.addChild ( this.helpWindow );

        //操作ウィンドウ
        this.contorlWindow = QuartControlWindow.create();
        this.contorlWindow.setPosition( 10, 496, -500 );
        this.addChild( this.contorlWindow  );

        //ステータスウィンドウ
        this.statusWindow = QuartStatusWindow.create( this.eventExecute );
        this.statusWindow.setPosition( 10, 950, -500 );
        this.addChild( this.statusWindow );

        //マップイベント処理実行クラス
        this.quartEventExecute = QuartMapEventExecute.create( this.mapData, this.mapScale, this.eventExecute, this );

        if( !isContinue ) {
            this.quartEventExecute.clearMapData();
        }

        this.createRandomEnemyData(isContinue);
        this.createRandomItemData(isContinue);

        if( isContinue ) {
            this.quartEventExecute.loadMapData();
            foreach( QuartMapEventData eventdata in this.mapData.getEventDataList() ) {
                if( !eventdata.isActive ) {
                    //イベントの削除
                    if( eventdata.sprite != null ) {
                        eventdata.sprite.setActive( false );
                    }
                    if( eventdata.shadow != null ) {
                        eventdata.shadow.setActive( false );
                    }
                    continue;
                }
                
                playerWorldPos = this.mapPositionToWorldPosition( eventdata.MapPosition );
                tileHalfW = this.mapData.TileH * 2 * this.mapScale.y * 0.01f;
                playerSpritePos = new Vector3( (playerWorldPos.x + eventdata.spriteOffset.x),
                                               (playerWorldPos.y - eventdata.spriteOffset.y),
                                               (playerWorldPos.z - tileHalfW - 0.002f) );
                if( eventdata.sprite != null ) {
                    eventdata.sprite.setPosition( playerSpritePos );
                }
                if( eventdata.shadow != null ) {
                    eventdata.shadow.setPosition( playerWorldPos.x + 37 * this.mapScale.x, playerWorldPos.y - 20 * this.mapScale.y, playerWorldPos.z - 0.001f );
                }
                //プレイヤーの位置を再設定
                if( "player".Equals( eventdata.EventName ) ) {
                    this.setMapPosition( 0, eventdata.sprite.getPositionVector3() );
                    this.scrollTargetPos_old = eventdata.sprite.getPositionVector3();
                }
            }
        }

        List<QuartMapEventData> eventDataList = this.mapData.getEventDataList();
        foreach( QuartMapEventData eventdata in eventDataList ) {
            if( "enemy".Equals( eventdata.EventName ) || "boss".Equals( eventdata.EventName ) ) {
                this.drawEnemySprite( eventdata, eventdata.optionID );
            } else if( "item".Equals( eventdata.EventName ) ) {//アイテム
                int type = eventdata.optionID / 100000;

                //スプライト設定
                if( type == 0 ) {
                    this.drawSprite( eventdata, "item_blue" );
                } else if( type == 1 ) {
                    this.drawSprite( eventdata, "item_green" );
                } else if( type == 2 ) {
                    this.drawSprite( eventdata, "item_red" );
                } else if( type == 3 ) {
                    this.drawSprite( eventdata, "item_purple" );
                }
                if( eventdata.sprite != null ) {
                    eventdata.sprite.setPattern( type * 2 );
                }
                if( eventdata.shadow != null ) {
                    eventdata.shadow.setColor(0f, 0f, 0f, 0f);
                }
            } else if( "move".Equals( eventdata.EventName ) ) {
                if( "exit".Equals( eventdata.args[0] ) ) {
                    this.drawSprite( eventdata, "exit" );
                } else if( "check".Equals( eventdata.args[0] ) ) {
                    this.drawSprite( eventdata, "check" );
                } else {
                    this.drawSprite( eventdata, "move" );
                }
            } else if( "mapevent".Equals( eventdata.EventName ) && !string.Empty.Equals( eventdata.args[0] ) ) {
                this.drawSprite( eventdata, eventdata.args[0] );
            }
        }

        //マップメッセージ
        this.mapMessage = QuartMapMessage.create( this );

        //マップをセーブしておく
        this.eventExecute.dao.setQuartEventFlag( true );
        this.eventExecute.dao.setQuartMapStartPos( string.Empty );
        
        this.quartEventExecute.saveMapData();
        this.eventExecute.save();

        #if UNITY_IPHONE || UNITY_ANDROID
        //広告を表示するか
        if( this.eventExecute.dao.isAdsEnableFlag() ) {
            this.phase = QuartMapLayer.Phase.ADS_INIT;
            this.eventExecute.dao.setAdsEnableFlag( false );
            this.eventExecute.systemLayer.frontColor( 0, 0, 0, 1.0f, 0, 0 );
            this.eventExecute.systemLayer.updateAllForced();
        }
        #endif

        updateAllForced();
    }

    private void createRandomEnemyData( bool isContinue ) {
        //敵が配置されていなかったら、敵表をロードする。
        QuartMapCreateEnemyData enemyData = this.eventExecute.userData.getQuartMapCreateEnemyDataByName( this.mapData.Name );
        int count = Random.Range( enemyData.EnemySizeMin, enemyData.EnemySizeMax +1 );
        enemyData.EnemyList = StringUtil.toIntListAddHyphen( enemyData.EnemyStr, new char[] { ':' } );
        Debug.Log( "isContinue:" + isContinue );
        if( isContinue ) {
            count = this.eventExecute.dao.getQuartRandomEnemySize();
        } else {
            this.eventExecute.dao.setQuartRandomEnemySize( count );
        }

        List<QuartMapEventData> eventDataList = this.mapData.getEventDataList();

        for( int loop = 0; loop < count; loop++ ) {
            if( enemyData.EnemyList.Count < 1 ) {
                break;
            }
            int t_idx = Random.Range( 0, enemyData.EnemyList.Count );
            int charaId = enemyData.EnemyList[ t_idx ];

            QuartMapEventData ed = QuartMapEventData.create();
            ed.optionID = charaId;
            ed.setEventName( "enemy" );
            ed.ID = 100 + loop;
            ed.MapPosition = this.getRandomMapPosition();
            ed.optionID = charaId;

            this.mapData.getEventDataList().Add( ed );
        }
    }

    private void createRandomItemData( bool isContinue ) {
        QuartMapCreateEnemyData enemyData = this.eventExecute.userData.getQuartMapCreateEnemyDataByName( this.mapData.Name );
        int count = Random.Range( enemyData.ItemSizeMin, enemyData.ItemSizeMax + 1);
        if( isContinue ) {
            count = this.eventExecute.dao.getQuartRandomItemSize();
        } else {
            this.eventExecute.dao.setQuartRandomItemSize( count );
        }

        for( int loop = 0; loop < count; loop++ ) {
            int val = Random.Range( 1, 101 );
            string targetItemId = string.Empty;
            int type = 0;
            if( val <= 40 ) {
                targetItemId = enemyData.ItemStr_0;
                type = 0;
            } else if( val <= 100 ) {
                targetItemId = "10000";//宝を追加
                type = 0;
            } else if( val <= 75 ) {
                targetItemId = enemyData.ItemStr_1;
                type = 1;
            } else if( val <= 92 ) {
                targetItemId = enemyData.ItemStr_2;
                type = 2;
            } else {
                targetItemId = enemyData.ItemStr_3;
                type = 3;
            }

            enemyData.ItemList = StringUtil.toIntListAddHyphen( targetItemId, new char[] { ':' } );

            if( enemyData.ItemList.Count < 1 ) {
                break;
            }
            int t_idx = Random.Range( 0, enemyData.ItemList.Count );
            int itemId = enemyData.ItemList[ t_idx ];

            QuartMapEventData ed = QuartMapEventData.create();
            ed.optionID = itemId;
            ed.setEventName( "item" );
            ed.ID = 200 + loop;
            ed.MapPosition = this.getRandomMapPosition();
            ed.optionID = itemId + type * 100000;

            this.mapData.getEventDataList().Add( ed );
        }
    }

    private void drawEnemySprite( QuartMapEventData ed, int enemyId ) {
        CharaData charaData = this.eventExecute.userData.getCharaDataById( enemyId );
        if( charaData == null ) {
            return;
        }
        string spriteName = string.Empty;
        if( "boss".Equals( ed.EventName ) ) {
            spriteName = "chara_014";//ボス
        } else {
            spriteName = "chara_013";//通常エネミー
        }

        if( enemyId < 100 ) {
            spriteName = charaData.FilePath;//パーティーメンバーの一人で、死んでしまったキャラ
        }
        this.drawSprite( ed, spriteName );
    }

    private void drawSprite( QuartMapEventData ed, string spriteName ) {
        this.createChara( spriteName, ed );
        ed.sprite.setParentCopyScale( false );

        Vector3 charaWorldPos = this.mapPositionToWorldPosition( ed.MapPosition );
        float tileHalfW = this.mapData.TileH * 2 * this.mapScale.y * 0.01f;
        Vector3 charaSpritePos = new Vector3( (charaWorldPos.x + ed.spriteOffset.x),
                                                (charaWorldPos.y - ed.spriteOffset.y),
                                                (charaWorldPos.z - tileHalfW - 0.002f) );
        ed.sprite.setPosition( charaSpritePos );
        ed.shadow.setPosition( charaWorldPos.x + 37 * this.mapScale.x, charaWorldPos.y - 20 * this.mapScale.y, charaWorldPos.z - 0.001f );

        if( !ed.isActive ) {
            if( ed.sprite != null ) {
                ed.sprite.setActive( false );
            }
            if( ed.shadow != null ) {
                ed.shadow.setActive( false );
            }
        }
    }

    private Vector3 getRandomMapPosition() {
        Vector3 cp = new Vector3( 0.0f, 0.0f, 0.0f );
        List<QuartMapLayerData> layerDataList = this.mapData.getLayerDataList();

        for( ; ; ) {
            int z = Random.Range( 0, layerDataList.Count );
            int x = Random.Range( 0, this.mapData.TileX );
            int y = Random.Range( 0, this.mapData.TileY );

            cp = new Vector3( x, y, z );
            if ( !this.quartEventExecute.checkWall ( cp ) ) {
                break;
            }
        }
        return cp;
    }

    public bool update() {
        switch( this.phase ) {
            case QuartMapLayer.Phase.ADS_INIT:
                if( this.updateInitAds() ){
                    this.phase = QuartMapLayer.Phase.ADS;
                }
                break;
            case QuartMapLayer.Phase.ADS:
                if( this.updateAds() ){
                    this.phase = QuartMapLayer.Phase.MAIN;
                }
                break;
            case QuartMapLayer.Phase.MAIN:
                int retDir = this.updateControl();
                if( -1 != retDir ) {
                    this.addPlayerMoveData( retDir );                    
                    this.updateEnemyMove();                    
                    this.phase = QuartMapLayer.Phase.MOVE_START;
                }
                break;
                
            case QuartMapLayer.Phase.MOVE_START:
                this.updateControl();//モーション中でもコントロールを更新しないとカーソルが消える
                this.updateStartMove();
                break;
            case QuartMapLayer.Phase.MOVE:
                this.updateControl();
                if( this.updateMove() ){
                    this.phase = QuartMapLayer.Phase.EVENT_CHECK;
                }
                break;
            case QuartMapLayer.Phase.EVENT_CHECK :
                this.updateCheckEvent();
                this.phase = QuartMapLayer.Phase.EVENT;
                break;
            case QuartMapLayer.Phase.EVENT:
                if( this.updateEvent() ) {
                    this.updateTime();
                    if(!string.Empty.Equals( eventExecute.dao.getEvent() ) ) {
                        this.phase = QuartMapLayer.Phase.END;
                    } else {
                        this.phase = QuartMapLayer.Phase.MAIN;
                    }
                }
                break;
        }

        if( this.phase == QuartMapLayer.Phase.END ) {
            return true;
        }
        
        this.updateScroll();
        this.updateMask();
#if UNITY_EDITOR
#else
        this.quartEventExecute.s_mger.update();//他端末操作
#endif
        return false;
    }

    public bool updateInitAds() {
        
        bool networkFlag = false;
        switch( Application.internetReachability ) {
            case NetworkReachability.NotReachable:
                Debug.Log( "ネットワークには到達不可" );
                networkFlag = false;
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                Debug.Log( "キャリアデータネットワーク経由で到達可能" );
                networkFlag = true;
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                Debug.Log( "Wifiまたはケーブル経由で到達可能" );
                networkFlag = true;
                break;
        }
        
        if( networkFlag && this.eventExecute.adsystem.ShowAd() ) {
            return true;
        }
        
        this.adsDrawEnd();
        this.phase = QuartMapLayer.Phase.MAIN;
        return false;
    }

    public bool updateAds() {
#if UNITY_EDITOR
        this.adsDrawEnd();
        return true;
#else
        if( !this.eventExecute.adsystem.isShowing() ) {
            this.adsDrawEnd();
            return true;
        }
        return false;
#endif
    }

    private void adsDrawEnd() {
        this.eventExecute.systemLayer.frontColor( 0, 0, 0, 0.0f, 0, 0 );
    }

    public int updateControl() {
        int id = this.contorlWindow.updateButtonAction();
        Vector3 nowMapPos = this.quartEventExecute.player.MapPosition;
        if( 5 == id ) { 
            //左下
            if( this.oldPlayerMoveWay == 0 ) { //右上
                return this.checkPlayerMoveByWay( nowMapPos, new int[]{1,0} );
            }
            return this.checkPlayerMoveByWay( nowMapPos, new int[]{0,1} );
        } else if( 6 == id ) { 
            //右下
            if( this.oldPlayerMoveWay == 2 ) { //左上
                return this.checkPlayerMoveByWay( nowMapPos, new int[]{3,2} );
            }
            return this.checkPlayerMoveByWay( nowMapPos, new int[]{2,3} );
        } else if( 7 == id ) { 
            //左上
            if( this.oldPlayerMoveWay == 0 ) { //右上
                return this.checkPlayerMoveByWay( nowMapPos, new int[]{2,0} );
            }
            return this.checkPlayerMoveByWay( nowMapPos, new int[]{0,2} );
        } else if( 8 == id ) {
            //右上
            if( this.oldPlayerMoveWay == 3 ) { //左下
                return this.checkPlayerMoveByWay( nowMapPos, new int[]{1,3} );
            }
            return this.checkPlayerMoveByWay( nowMapPos, new int[]{3,1} );
        }
        
        if( !this.quartEventExecute.checkMoveByWay( nowMapPos, id) ) {
            return -1;
        }
        return id;
    }

    private int checkPlayerMoveByWay( Vector3 nowMapPos, int[] checkways ) {
        foreach( int ckey in checkways ) {
            if( this.quartEventExecute.checkMoveByWay( nowMapPos, ckey ) ) {
                return ckey;
            }
        }
        return -1;
    }

    private void addPlayerMoveData( int id ) {
        //前回移動した方向を保存
        this.oldPlayerMoveWay = id;

        Vector3 nowMapPos = this.quartEventExecute.player.MapPosition;
        Vector3 targetMapPos = this.quartEventExecute.getNextPositionByWay( nowMapPos, id );
        this.quartEventExecute.addMoveData( this.quartEventExecute.player, nowMapPos, targetMapPos, id != 4 ? 10 : 0 );
    }

    private void updateEnemyMove() {
        this.quartEventExecute.updateEnemyMove();
    }

    public void updateStartMove() {
        this.quartEventExecute.saveMapData();
        this.quartEventExecute.startMove();
        this.phase = QuartMapLayer.Phase.MOVE;
    }

    public void updateTime() {
        int time = this.eventExecute.dao.getQuartMapTime();
        time --;
        time = time >= 0 ? time : 0;
        if( time < 1 ) {

            int date = this.eventExecute.dao.getDate();
            date --;
            date = date >= 0 ? date : 0;
            if( date == 0 ) {
                time = 0;
            } else {
                time = this.eventExecute.dao.getQuartMapMaxTime();
            }
            this.eventExecute.dao.setDate( date );
        }
        this.eventExecute.dao.setQuartMapTime( time );
        //ステータスウィンドウの更新処理
        this.statusWindow.update();
    }

    public bool updateMove() {
        if( this.quartEventExecute.updateMove() ) {
            return true;
        }
        return false;
    }
    
    public void updateCheckEvent() {
        this.quartEventExecute.updateCheckEvent();
    }

    public bool updateEvent() {
        if( this.quartEventExecute.updateEvent() ) {
            return true;
        }
        return false;
    }

    public void updateScroll() {

        Vector3 tmp = (this.scrollTargetPos_old * 9.0f + this.quartEventExecute.player.sprite.getPositionVector3() * 1.0f ) * 0.1f;
        this.setMapPosition ( 1, tmp );
        this.scrollTargetPos_old = tmp;
    }
    
    /**
        キャラスプライトの取得
    */
    private void createChara( string spriteName, QuartMapEventData ed ) {
        SpriteData charaSpriteData = this.eventExecute.userData.getSpriteDataByName( spriteName );
        GameSprite sprite = GameSprite.create( "chara/" + charaSpriteData.FileName );

        float charaW = ( (float)charaSpriteData.SizeW * (float)charaSpriteData.ScaleX ) * 0.5f;
        float charaH = ( (float)charaSpriteData.SizeH * (float)charaSpriteData.ScaleY ) * 0.5f;
        sprite.setPosition( charaW / 2.0f, charaH / 2.0f, -10.0f );
        sprite.setScale( ( charaSpriteData.ScaleX * 0.25f ) * this.mapScale.x, ( charaSpriteData.ScaleY * 0.25f ) * this.mapScale.y );
        sprite.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        sprite.addAnime( "nomove" ).setAnimeParam( true, 1, "0", new char[] { ':' } );
        sprite.addAnime( "wait" ).setAnimeParam( true, charaSpriteData.PutternTime, charaSpriteData.Puttern, new char[] { ':' } );
        sprite.useAnime( "wait" );

        sprite.setVisible( true );
        this.back.addChild( sprite );
        ed.spriteOffset = new Vector2( 37 * this.mapScale.x, 0 );

        GameSprite shadow = GameSprite.create ("chara/chara_shadow");
        shadow.setColor(1.0f, 1.0f, 1.0f, 0.3f);
        this.back.addChild ( shadow );

        ed.sprite = sprite;
        ed.shadow = shadow;
    }

    private Vector3 getStartPosition( bool isContinue ) {
        
        Vector3 cp = new Vector3( 0.0f, 0.0f, 0.0f );
        bool isGetSavePlayerStartMapPos = false;

        if( !isContinue ) {
            string startMapPosByFlag = this.eventExecute.dao.getQuartMapStartPos();
            if( startMapPosByFlag.Length > 0 ) {
                List<int> list = StringUtil.toIntList( startMapPosByFlag, new char[] { ',' } );
                if( list.Count == 3 ) {
                    cp = new Vector3( list[ 0 ], list[ 1 ], list[ 2 ] );
                    isGetSavePlayerStartMapPos = true;
                }
            }
        }

        foreach( QuartMapEventData ed in this.mapData.getEventDataList() ) {
            if( "start".Equals( ed.EventName ) ) {
                //スタート地点を非表示
                ed.isActive = false;
                if ( !isGetSavePlayerStartMapPos ) {
                    cp = ed.MapPosition;
                }
            } 
        }
        return cp;
    }

    private QuartMapEventData getCreateEnemyEvent() {
        foreach ( QuartMapEventData ed in this.mapData.getEventDataList() ) {
            if ( "createEnemy".Equals( ed.EventName ) ) {
                return ed;
            }
        }
        return null;
    }

    private Vector3 mapPositionToWorldPosition( Vector3 mappos ) {
        QuartMapLayerData layerData = this.mapData.getLayerDataList()[(int)mappos.z];
        float x = (mappos.x * this.mapData.TileW ) * this.mapScale.x + layerData.getOffset().x * this.mapScale.x;
        float y = -(mappos.y * ( this.mapData.TileH / 2.0f ) ) * this.mapScale.x - layerData.getOffset().y * this.mapScale.y;
        float z = ( y - (int)mappos.z * this.mapData.TileH * 3 * this.mapScale.y ) * 0.01f;
        z = z - 100;
        if( mappos.y != 0 && mappos.y % 2 == 1 ) {
            x += (this.mapData.TileW / 2.0f) * this.mapScale.x;
        }
        return new Vector3( x, y, z );
    }

    protected void setMapPosition( int time, Vector3 s_pos ) {
        
        Vector2 tmap = new Vector2( 0, 0 );
        Vector2 pos = new Vector2( tmap.x - s_pos.x, tmap.y - s_pos.y );
        
        this.backScrollArea.setAutoScroll( time, pos );
        if( time == 0 ) {
            this.backScrollArea.updateForced();
            this.backScrollArea.updateAllForced();
        }
    }

    private void updateMask() {
        Vector3 scrollArea = this.backScrollArea.getPositionVector3();
        Vector3 backPos = this.back.getPositionVector3();

        foreach( GameSprite chip in this.mapSpriteList ) {
            Vector3 charaPos = chip.getPositionVector3() + backPos + scrollArea;
            if( (charaPos.x >= 0 - 320 && charaPos.x <= 640 + 320) &&
                (charaPos.y >= 0 - 480 && charaPos.y <= 960 + 480) ) {
                
                chip.setActive( true );
            } else {
                chip.setActive( false );
            }
        }
    }

    public bool isTabChangeEnable() {
        if( this.phase == QuartMapLayer.Phase.MAIN ) {
            return true;
        }
        return false;
    }

    public void delete() {
        this.mapData = null;
        this.quartEventExecute = null;
        this.removeChildAll();
    }
}
