/*
 * Runs scripted game events one frame at a time and holds the shared game state that those events
 * act on. create() builds the instance, and init() loads settings, finds scene objects, creates
 * each display layer with a back-reference to this object, and loads save data.
 * createExecuteEventData turns parsed script entries into per-kind queues of proc objects, and
 * updateEvent advances every queued object once per frame, dropping those whose update returns
 * true. Each proc type shown here clears readScriptFlag on any frame it is not finished, so
 * checkReadScript tells the script reader whether it may move on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EventExcute
{
	/// <summary>
	/// Active save slot; load() replaces it and rebuilds dao from it, so the two are always
	/// replaced together.
	/// </summary>
	public SaveData saveData;
	public GameDataAccess dao;
	public SystemSaveDataAccess sdao;
	public SystemValidateDataAccess validatedao;

	public TitleLayer titleLayer;
	public MapLayer mapLayer;
	public EventLayer eventLayer;
	public BattleLayer battleLayer;
	public MessageLayer messageLayer;
	public SelectLayer selectLayer;
	public SystemLayer systemLayer;
	public SystemTabLayer tabLayer;
	public UnityAdsScript adsystem;
	public PhotonSystem psys;
	public MBSystem mbSystem;
	public UserData userData;
	public SoundManager s_mger;

	/// <summary>
	/// True means nothing queued is still running; it is cleared by unfinished proc objects and set
	/// back to true by checkReadScript.
	/// </summary>
	private bool readScriptFlag = true;

	/// <summary>
	/// One queue per script command name; items in the same queue are updated side by side in the
	/// same frame, not one after another.
	/// </summary>
	private List< WaitData > pWaitDataList = new List< WaitData >();
	private List< KeyWaitData > pKeyWaitDataList = new List< KeyWaitData >();
	private List< SEProcData > pSEProcDataList = new List< SEProcData >();
	private List< BGMProcData > pBGMProcDataList = new List< BGMProcData >();
	private List< TitleProcData > pTitleDataList = new List< TitleProcData >();
	private List< MapProcData > pMapDataList = new List< MapProcData >();
	private List< EventProcData > pEventDataList = new List< EventProcData >();
	private List< BattleProcData > pBattleProcDataList = new List< BattleProcData >();
	private List< MessageData > pMessageDataList = new List< MessageData >();
	private List< DispProcData > pDispProcDataList = new List< DispProcData >();
	private List< SelectProcData > pSelectProcDataList = new List< SelectProcData >();
	private List< TabProcData > pTabProcDataList = new List< TabProcData >();

	public EventExcute()
	{
	}
	
	public static EventExcute create()
	{
		EventExcute eventexcute = new EventExcute();
		eventexcute.init();
		return eventexcute;
	}

	/// <summary>
	/// Order matters: sdao must exist before the frame rate and volumes are read from it, and the
	/// layers are created after the scene lookups so they can reach them through this object.
	/// </summary>
	public void init()
	{
		// Frame rate and both volumes come from the system save and are applied before any sound
		// plays.
		sdao = SystemSaveDataAccess.create();
		Application.targetFrameRate = sdao.getFPSSettingValue();
		SoundSetting.setBGMVolume(sdao.getBGMVolume());
		SoundSetting.setSEVolume(sdao.getSEVolume());
		SoundUtil.updateBGMVolume();
    	validatedao = SystemValidateDataAccess.create();
    	// GameObject.Find returns null when no object has that name, and GetComponent would then
    	// throw, so these scene objects must exist before init runs.
    	adsystem = GameObject.Find("UnityAds").GetComponent<UnityAdsScript>();
    	mbSystem = GameObject.Find("MBSystem").GetComponent<MBSystem>();
    	// The comma-separated list names the data sets that UserData.create receives.
    	userData = UserData.create("SpriteData,CharaData,BattleData,SkillData,ItemData,BattleResultData,ParamUpData,MapData,MapEventData,MapMoveData,QuartMapCreateEnemyData");
    	s_mger = SoundManager.create();
		// Z positions set the draw order of the layers: title 9000 is furthest back, system -900
		// nearest.
		titleLayer = TitleLayer.create(this);
		// Title and map share the same depth of 9000.
		titleLayer.setPositionZ(9000);
		mapLayer = MapLayer.create(this);
		mapLayer.setPositionZ(9000);
		eventLayer = EventLayer.create(this);
		eventLayer.setPositionZ(8000);
		battleLayer = BattleLayer.create(this);
		battleLayer.setPositionZ(7000);
		messageLayer = MessageLayer.create(this);
		messageLayer.setPositionZ(2000);
		selectLayer = SelectLayer.create(this);
		selectLayer.setPositionZ(1000);
		tabLayer = SystemTabLayer.create(this);
		tabLayer.setPositionZ(-800);
		systemLayer = SystemLayer.create(this);
		systemLayer.setPositionZ(-900);
		// No Photon system exists until createPhotonSystem is called.
		psys = null;
		
		// The loaded slot is written straight back before dao is built on it.
		saveData = SaveData.load(-1);
		saveData.save();
		dao = GameDataAccess.create(saveData);
	}

	public void initSystemSprite()
	{
	}

	/// <summary>
	/// Each "method" entry is routed by NAME into its own queue; unknown names and other kinds are
	/// dropped silently. "wait" goes to WaitData and "keyWait" to KeyWaitData.
	/// </summary>
	public void createExecuteEventData( List< EventEngine.EventData > eventDataList )
	{
		foreach ( EventEngine.EventData eventData in eventDataList ){
			if ( "method".Equals( eventData.EVENT_KIND ) ) {
				if ( "wait".Equals( eventData.NAME ) ) {
					pWaitDataList.Add( WaitData.create( this , eventData.args ) );
				}
				if ( "keyWait".Equals( eventData.NAME ) ) {
					pKeyWaitDataList.Add( KeyWaitData.create( this , eventData.args ) );
				}
				if ( "se".Equals( eventData.NAME ) ) {
					pSEProcDataList.Add( SEProcData.create( this , eventData.args ) );
				}
				if ( "bgm".Equals( eventData.NAME ) ) {
					pBGMProcDataList.Add( BGMProcData.create( this , eventData.args ) );
				}
				if ( "title".Equals( eventData.NAME ) ) {
					pTitleDataList.Add( TitleProcData.create( this , eventData.args ) );
				}
				if ( "map".Equals( eventData.NAME ) ) {
					pMapDataList.Add( MapProcData.create( this , eventData.args ) );
				}
				if ( "event".Equals( eventData.NAME ) ) {
					pEventDataList.Add( EventProcData.create( this , eventData.args ) );
				}
				if ( "battle".Equals( eventData.NAME ) ) {
					pBattleProcDataList.Add( BattleProcData.create( this , eventData.args ) );
				}
				if ( "message".Equals( eventData.NAME ) ) {
					pMessageDataList.Add( MessageData.create( this , eventData.args ) );
				}
				if ( "select".Equals( eventData.NAME ) ) {
					pSelectProcDataList.Add( SelectProcData.create( this , eventData.args ) );
				}
				if ( "disp".Equals( eventData.NAME ) ) {
					pDispProcDataList.Add( DispProcData.create( this , eventData.args ) );
				}
				if ( "tab".Equals( eventData.NAME ) ) {
					pTabProcDataList.Add( TabProcData.create( this , eventData.args ) );
				}
			}
		}
	}

	/// <summary>
	/// Returns the flag as left by the last updateEvent and then resets it to true. Example: while
	/// a wait of 30 is pending, every updateEvent clears the flag, so this returns false on each
	/// frame until the wait finishes.
	/// </summary>
	public bool checkReadScript()
	{
		bool result = isReadScriptFlag();
		setReadScriptFlag( true );
		return result;
	}

	/** イベント全体の更新*/
	public void updateEvent()
	{
		{
			// Finished items are collected first and removed afterwards, because removing from a
			// List inside its own foreach throws InvalidOperationException.
			List< WaitData > removeList = new List< WaitData >();

			foreach ( WaitData data in pWaitDataList ) {
				if ( data.update() ) {
					removeList.Add( data );
				}
			}

			foreach ( WaitData data in removeList ) {
				pWaitDataList.Remove( data );
			}
		}
		// RemoveAll calls update once per item and removes those that return true, which has the
		// same effect as the two-loop pattern used for the other queues.
		pKeyWaitDataList.RemoveAll( data => data.update() );

		{
			List< SEProcData > removeList = new List< SEProcData >();

			foreach ( SEProcData data in pSEProcDataList ) {
				if ( data.update() ) {
					removeList.Add( data );
				}
			}

			foreach ( SEProcData data in removeList ) {
				pSEProcDataList.Remove( data );
			}
		}

		{
			List< BGMProcData > removeList = new List< BGMProcData >();

			foreach ( BGMProcData data in pBGMProcDataList ) {
				if ( data.update() ) {
					removeList.Add( data );
				}
			}

			foreach ( BGMProcData data in removeList ) {
				pBGMProcDataList.Remove( data );
			}
		}

		{
			List< TitleProcData > removeList = new List< TitleProcData >();

			foreach ( TitleProcData data in pTitleDataList ) {
				if ( data.update() ) {
					removeList.Add( data );
				}
			}

			foreach ( TitleProcData data in removeList ) {
				pTitleDataList.Remove( data );
			}
		}

		{
			List< MapProcData > removeList = new List< MapProcData >();

			foreach ( MapProcData data in pMapDataList ) {
				if ( data.update() ) {
					removeList.Add( data );
				}
			}

			foreach ( MapProcData data in removeList ) {
				pMapDataList.Remove( data );
			}
		}

		{
			List< EventProcData > removeList = new List< EventProcData >();

			foreach ( EventProcData data in pEventDataList ) {
				if ( data.update() ) {
					removeList.Add( data );
				}
			}

			foreach ( EventProcData data in removeList ) {
				pEventDataList.Remove( data );
			}
		}

		{
			List< BattleProcData > removeList = new List< BattleProcData >();

			foreach ( BattleProcData data in pBattleProcDataList ) {
				if ( data.update() ) {
					removeList.Add( data );
				}
			}

			foreach ( BattleProcData data in removeList ) {
				pBattleProcDataList.Remove( data );
			}
		}

		{
			List< MessageData > removeList = new List< MessageData >();

			foreach ( MessageData data in pMessageDataList ) {
				if ( data.update() ) {
					removeList.Add( data );
				}
			}

			foreach ( MessageData data in removeList ) {
				pMessageDataList.Remove( data );
			}
		}

		{
			List< SelectProcData > removeList = new List< SelectProcData >();

			foreach ( SelectProcData data in pSelectProcDataList ) {
				if ( data.update() ) {
					removeList.Add( data );
				}
			}

			foreach ( SelectProcData data in removeList ) {
				pSelectProcDataList.Remove( data );
			}
		}

		{
			List< DispProcData > removeList = new List< DispProcData >();

			foreach ( DispProcData data in pDispProcDataList ) {
				if ( data.update() ) {
					removeList.Add( data );
				}
			}

			foreach ( DispProcData data in removeList ) {
				pDispProcDataList.Remove( data );
			}
		}

		{
			List< TabProcData > removeList = new List< TabProcData >();

			foreach ( TabProcData data in pTabProcDataList ) {
				if ( data.update() ) {
					removeList.Add( data );
				}
			}

			foreach ( TabProcData data in removeList ) {
				pTabProcDataList.Remove( data );
			}
		}
		
		// The sound manager is advanced after every queue, so sound changes made by this frame's
		// items are seen in the same frame.
		s_mger.update();		
	}
	
	/** 読み込みフラグの入出力 */
	public void setReadScriptFlag( bool flag )
	{
		this.readScriptFlag = flag;
	}
	public bool isReadScriptFlag()
	{
		return this.readScriptFlag;
	}
    
	/** データアクセス関連 */
	public GameData getGameData( string datatype , string dataName , string valueName , string valueType	)
	{
		return this.saveData.getGameData( datatype , dataName , valueName , valueType );
	}

	public bool existGameData( string datatype , string dataName , string valueName , string valueType )
	{
		return this.saveData.isGameData( datatype , dataName , valueName , valueType ); 
	}

	public void setGameData( string datatype , string dataName , string valueName , string valueType , string value	 )
	{
		this.saveData.setGameData( datatype , dataName , valueName , valueType , value );
	}
    
	public void clearGameData( string datatype , string dataName , string valueName )
	{
		this.saveData.clearGameData( datatype , dataName , valueName );
	}
	
	public CharaData createCharaData()
	{
		return dao.createCharaData();
	}

	/// <summary>
	/// Starts from a fresh CharaData, sets SP to 50, and lets updateAddData and, optionally, the
	/// param-up list fill the ADD_ fields. Those fields are then added onto the base stats. HP is
	/// filled only after MAX_HP has been raised. Example: MAX_HP 100 and ADD_HP 20 give MAX_HP 120
	/// and HP 120.
	/// </summary>
	public CharaData createCharaDataForBattle( bool paramUpFlag )
	{
		CharaData charaData = createCharaData();
		charaData.SP = 50;
		charaData.updateAddData( userData );
		if ( paramUpFlag ) {
			// The param-up list is stored as a string separated by ':' and turned into a list of
			// ints here.
			charaData.updateAddDataByParamUp( StringUtil.toIntList( dao.getParamUpList() , new char[] { ':' } ) );
		}
		charaData.MAX_HP += charaData.ADD_HP;
		charaData.ATK += charaData.ADD_ATK;
		charaData.DEF += charaData.ADD_DEF;
		charaData.HIT += charaData.ADD_HIT;
		charaData.KAIHI += charaData.ADD_KAIHI;
		charaData.SP_KAIHUKU += charaData.ADD_SP_KAIHUKU;
		charaData.CRITICAL += charaData.ADD_CRITICAL;
		charaData.HP = charaData.MAX_HP;
		return charaData;
	}

	public void setCharaData( CharaData cd )
	{
		dao.setCharaData( cd );
	}

	/// <summary>
	/// Picks a map BGM name from the date, the date rate and several event status flags, and the
	/// first branch that matches wins. The three date checks below 1 are tried in order, then the
	/// one-time result case, then the date split at 11.
	/// </summary>
	public void setPlayMapBGM( bool isResult )
	{
		int sub = dao.getDateRate();
		string bgmName = string.Empty;
		int day = dao.getDate();
		
		// This branch and the next three only apply while the date is below 1, and they are tried
		// in the order written.
		if ( day < 1 && dao.getBattleModeCntById( 3 ) >= 1 && dao.getEventStatusById( 0 ) == 1 ) {
			bgmName = "online";
		} else if ( day < 1 && dao.getEventStatusById( 13 ) == 1 ) {
			bgmName = "bgm_map_024";
			if ( dao.getEventStatusById( 2 ) == 1 ) {
				bgmName = "bgm_map_025";
			}
		} else if ( day < 1 && dao.getEventStatusById( 16 ) != 1 ) {
			bgmName = "bgm_map_023";
		} else if ( day < 1 && dao.getEventStatusById( 9 ) == 1 ) {
			bgmName = "online";
		} else if ( day - sub < 11 && isResult != false && dao.getEventStatusById( 15 ) != 1 ) {
			bgmName = string.Empty;
			dao.setEventStatusById( 15 , 1 );
		} else if ( day < 11 ) {
			bgmName = "bgm_map_001";
		} else {
			bgmName = "bgm_map_000";
		}
		dao.setMapBGM( bgmName );
	}
	
	public void saveSystem()
	{
		sdao.save();
	}

	/// <summary>
	/// useFlag is set before writing, so the written slot is marked as in use.
	/// </summary>
	public void save()
	{
		this.saveData.useFlag = true;
		this.saveData.save();
	}

	/// <summary>
	/// Replaces saveData and rebuilds dao on the new slot. A slot whose useFlag is false is saved
	/// at once, which marks it as used.
	/// </summary>
	public void load( int id )
	{
		this.saveData = SaveData.load( id );
		this.dao = GameDataAccess.create( this.saveData );
		if ( !this.saveData.useFlag ) {
			this.save();
		}
	}
	
	/// <summary>
	/// Any existing Photon system is destroyed first, so this object holds at most one.
	/// </summary>
	public PhotonSystem createPhotonSystem( string name )
	{
		deletePhotonSysytem();
		this.psys = PhotonSystem.create( name );
		return psys;
	}
	public void deletePhotonSysytem()
	{
		if ( this.psys != null ) {
			// Unity's Object.Destroy takes effect at the end of the frame, but psys is cleared at
			// once so nothing here uses the old system again.
			UnityEngine.Object.Destroy( this.psys.gameObject );
			this.psys = null;
		}
	}
	public void showAds()
	{
		this.adsystem.ShowAd();
	}
}

/** ゲーム内データ格納クラス */
public class EventExecuteData
{
	/// <summary>
	/// Every subclass sets this in its create before init runs, because init and update reach the
	/// layers and the read flag through it.
	/// </summary>
	protected EventExcute eventExecute;

	/// <summary>
	/// life counts update calls that did not finish, and lifeReal adds up Time.deltaTime over those
	/// same calls in seconds; both start at 0.
	/// </summary>
	protected int life;
	protected float lifeReal;

	public EventExecuteData()
	{
	}

	/// <summary>
	/// Subclasses call this only on frames where they are still unfinished, so the counters measure
	/// how long the item has been waiting.
	/// </summary>
	protected void updateEventExecute()
	{
		this.life++;
		this.lifeReal += Time.deltaTime;
	}
}

public class WaitData : EventExecuteData
{
	/// <summary>
	/// Wait length in 60ths of a second, measured against real elapsed time.
	/// </summary>
	public int time;

	public WaitData()
	{
	}

	public static WaitData create( EventExcute eventexecute , List< string > args )
	{
		WaitData waitData = new WaitData();
		waitData.eventExecute = eventexecute;
		waitData.init( args );
		return waitData;
	}

	private void init( List< string > args )
	{
		// args[0] must be an integer; otherwise int.Parse throws while the item is being queued.
		this.time = int.Parse( args[ 0 ] );
	}
	
	public bool update( )
	{
		// The check runs before the counters advance, so the item finishes on the first call after
		// enough time has built up. Example: time 60 is 1.0 s, which at 30 fps takes about 31
		// calls. With time 0 it finishes on its first call and never clears the read flag.
		if ( this.lifeReal >= this.time * ( 1.0f / 60.0f ) ) {
			return true;
		}
		this.eventExecute.setReadScriptFlag( false );
		updateEventExecute();
		return false;
	}
}

public class KeyWaitData : EventExecuteData
{
	/// <summary>
	/// Length in update calls, not seconds, so the real wait changes with the frame rate.
	/// </summary>
	public int time;

	public KeyWaitData()
	{
	}
	
	public static KeyWaitData create( EventExcute eventexecute , List< string > args )
	{
		KeyWaitData keywaitData = new KeyWaitData();
		keywaitData.eventExecute = eventexecute;
		keywaitData.init( args );
		return keywaitData;
	}
	
	private void init( List< string > args )
	{
		this.time = int.Parse( args[ 0 ] );
	}
	
	public bool update( )
	{
		// Example: time 30 returns false on the first 30 calls, which raise life from 0 to 30, and
		// true on the 31st.
		if ( this.life >= this.time ) {
			return true;
		}
		this.eventExecute.setReadScriptFlag( false );
		updateEventExecute();
		return false;
	}
}

public class BGMProcData : EventExecuteData
{
	public string proc = string.Empty;
	public string name = string.Empty;
	public bool loop;
	public float fadeTime;

	public BGMProcData()
	{
	}

	public static BGMProcData create( EventExcute eventexecute , List< string > args )
	{
		BGMProcData bgmprocData = new BGMProcData();
		bgmprocData.eventExecute = eventexecute;
		bgmprocData.init( args );
		return bgmprocData;
	}
	
	/// <summary>
	/// Needs four arguments: proc, BGM name, loop and fade time. bool.Parse and float.Parse throw
	/// on text they cannot read.
	/// </summary>
	private void init( List< string > args )
	{
		this.proc = args[ 0 ];
		this.name = args[ 1 ];
		
		this.loop = bool.Parse( args[ 2 ] );
		this.fadeTime = float.Parse( args[ 3 ] );
	}
	
	public bool update( )
	{
		// start and stop both act and finish in the same frame. Any other proc returns false on
		// every call, so the item stays queued and keeps the read flag false.
		if ( "start".Equals( this.proc ) ) {
			SoundUtil.playBGM( name , this.loop , this.fadeTime );
			return true;
		}
		if ( "stop".Equals( this.proc ) ) {
			SoundUtil.stopBGM( this.fadeTime );
			return true;
		}
		this.eventExecute.setReadScriptFlag( false );
		updateEventExecute();
		return false;
	}
}

public class TitleProcData : EventExecuteData
{
	public string proc = string.Empty;
	public TitleLayer layer;

	public TitleProcData()
	{
	}

	public static TitleProcData create( EventExcute eventexecute , List< string > args )
	{
		TitleProcData titleprocData = new TitleProcData();
		titleprocData.eventExecute = eventexecute;
		// The layer is captured when the item is created, so the item keeps using that instance.
		titleprocData.layer = titleprocData.eventExecute.titleLayer;
		titleprocData.init( args );
		return titleprocData;
	}
	
	private void init( List< string > args )
	{
		this.proc = args[ 0 ];
	}
	
	public bool update( )
	{
		// init and delete are checked before the else-if chain and act and finish in one frame.
		if ( "init".Equals( this.proc ) ) {
			this.layer.init();
			return true;
		}
		if ( "delete".Equals( this.proc ) ) {
			this.layer.delete();
			return true;
		}
		// update keeps the item queued, and the read flag cleared, until the title layer's own
		// update returns true.
		if (  "update".Equals( this.proc ) ) {
			if ( this.layer.update() ) {
				return true;
			}
		} else if ( "inactive".Equals( this.proc ) ) {
			this.layer.setActive( false );
			return true;
		} else if ( "active".Equals( this.proc ) ) {
			this.layer.setActive( true );
			return true;
		}
		this.eventExecute.setReadScriptFlag( false );
		updateEventExecute();
		return false;
	}
}

public class MapProcData : EventExecuteData
{
	public string proc = string.Empty;
	public MapLayer layer;

	public MapProcData()
	{
	}
	
	public static MapProcData create( EventExcute eventexecute , List< string > args )
	{
		MapProcData mapProcData = new MapProcData();
		mapProcData.eventExecute = eventexecute;
		mapProcData.layer = mapProcData.eventExecute.mapLayer;
		mapProcData.init( args );
		return mapProcData;
	}
	
	private void init( List< string > args )
	{
		this.proc = args[ 0 ];
	}
	
	/// <summary>
	/// Same flow as TitleProcData: one-frame init, delete, active and inactive, while update polls
	/// the map layer until it reports done.
	/// </summary>
	public bool update( )
	{
		if ( "init".Equals( this.proc ) ) {
			this.layer.init();
			return true;
		}
		if ( "delete".Equals( this.proc ) ) {
			this.layer.delete();
			return true;
		}
		if (  "update".Equals( this.proc ) ) {
			if ( this.layer.update() ) {
				return true;
			}
		} else if ( "inactive".Equals( this.proc ) ) {
			this.layer.setActive( false );
			return true;
		} else if ( "active".Equals( this.proc ) ) {
			this.layer.setActive( true );
			return true;
		}
		this.eventExecute.setReadScriptFlag( false );
		updateEventExecute();
		return false;
	}
}

public class EventProcData  : EventExecuteData
{
	public string proc = string.Empty;
	public string subProc = string.Empty;
	public EventLayer layer;

	public EventProcData()
	{
	}

	public static EventProcData create( EventExcute eventexecute , List< string > args )
	{
		EventProcData eventprocData = new EventProcData();
		eventprocData.eventExecute = eventexecute;
		eventprocData.layer = eventprocData.eventExecute.eventLayer;
		eventprocData.init( args );
		return eventprocData;
	}
	
	/// <summary>
	/// For chara, startBackLoop, stopBackLoop, roulette init and delete, first, opening, ending and
	/// effect, the layer call happens here at queue time, and update only retires the item.
	/// Arguments after args[1] depend on the subProc. Example: chara col reads six values from
	/// args[2] to args[7].
	/// </summary>
	private void init( List< string > args )
	{
		this.proc = args[ 0 ];
		if ( "chara".Equals( this.proc ) ) {
			this.subProc = args[ 1 ];
			if ( "create".Equals( this.subProc ) ) {
				this.layer.createChara( args[ 2 ] );
			} else if ( "createEventChara".Equals( this.subProc ) ) {
				this.layer.createEventChara( args[ 2 ] );
			} else if ( "anime".Equals( this.subProc ) ) {
				this.layer.setAnime( int.Parse( args[ 2 ] ) , args[ 3 ] );
			} else if ( "remove".Equals( this.subProc ) ) {
				this.layer.removeChara( int.Parse( args[ 2 ] ) );
			} else if ( "vis".Equals( this.subProc ) ) {
				this.layer.setVisChara( int.Parse( args[ 2 ] ) , bool.Parse( args[ 3 ] ) );
			} else if ( "col".Equals( this.subProc ) ) {
				this.layer.setColorChara( int.Parse( args[ 2 ] ) , int.Parse( args[ 3 ] ) , int.Parse( args[ 4 ] ) , int.Parse( args[ 5 ] ) , float.Parse( args[ 6 ] ) , int.Parse( args[ 7 ] ) );
			}
		} else if ( "startBackLoop".Equals( this.proc ) ) {
			this.layer.startBackLoop();
		} else if ( "stopBackLoop".Equals( this.proc ) ) {
			this.layer.stopBackLoop();
		} else if ( "roulette".Equals( this.proc ) ) {
			this.subProc = args[ 1 ];
			if ( "init".Equals( this.subProc ) ) {
				// The roulette entries arrive as one string separated by newlines. Example:
				// "A\nB\nC" gives three entries.
				this.layer.initRoulette( args[ 2 ].Split( new char[] { '\n' } ) );
			} else if ( "update".Equals( this.subProc ) ) {
			} else if ( "delete".Equals( this.subProc ) ) {
				this.layer.deleteRolette();
			}
		} else if ( "first".Equals( this.proc ) ) {
			this.subProc = args[ 1 ];
			if ( "init".Equals( this.subProc ) ) {
				this.layer.initFirstEvent();
			} else if ( "update".Equals( this.subProc ) ) {
			} else if ( "delete".Equals( this.subProc ) ) {
				this.layer.deleteFirstEvent();
			}
		} else if ( "opening".Equals( this.proc ) ) {
			this.subProc = args[ 1 ];
			if ( "init".Equals( this.subProc ) ) {
				this.layer.initOpening();
			} else if ( "initwait".Equals( this.subProc ) ) {
			} else if ( "update".Equals( this.subProc ) ) {
			} else if ( "delete".Equals( this.subProc ) ) {
				this.layer.deleteOpening();
			}
		} else if ( "ending".Equals( this.proc ) ) {
			this.subProc = args[ 1 ];
			if ( "init".Equals( this.subProc ) ) {
				this.layer.initEnding();
			} else if ( "update".Equals( this.subProc ) ) {
			} else if ( "delete".Equals( this.subProc ) ) {
				this.layer.deleteEnding();
			}
		} else if ( "effect".Equals( this.proc ) ) {
			this.subProc = args[ 1 ];
			if ( "start".Equals( this.subProc ) ) {
				this.layer.startEffect( args[ 2 ] );
			} else if ( "delete".Equals( this.subProc ) ) {
				this.layer.deleteEffect();
			}
		}
	}
	
	/// <summary>
	/// Finishes at once for commands already carried out in init. init, delete, active, inactive
	/// and updateStatus act here at update time. The update subcommands poll their layer method
	/// until it returns true.
	/// </summary>
	public bool update( )
	{
		if ( "init".Equals( this.proc ) ) {
			this.layer.init();
			return true;
		}
		if ( "delete".Equals( this.proc ) ) {
			this.layer.delete();
			return true;
		}
		// The proc update polls the layer's general update; roulette, first, opening and ending
		// update poll their own methods further down.
		if ( "update".Equals( this.proc ) ) {
			if ( this.layer.update() ) {
				return true;
			}
		} else if ( "chara".Equals( this.proc ) ) {
			if ( "create".Equals( this.subProc ) ) {
				return true;
			} else if ( "createEventChara".Equals( this.subProc ) ) {
				return true;
			} else if ( "anime".Equals( this.subProc ) ) {
				return true;
			} else if ( "remove".Equals( this.subProc ) ) {
				return true;
			} else if ( "vis".Equals( this.subProc ) ) {
				return true;
			} else if ( "col".Equals( this.subProc ) ) {
				return true;
			}
		} else if ( "inactive".Equals( this.proc ) ) {
			this.layer.setActive( false );
			return true;
		} else if ( "active".Equals( this.proc ) ) {
			this.layer.setActive( true );
			return true;
		} else if ( "updateStatus".Equals( this.proc ) ) {
			this.layer.updateStatus();
			return true;
		} else if ( "startBackLoop".Equals( this.proc ) ) {
			return true;
		} else if ( "stopBackLoop".Equals( this.proc ) ) {
			return true;
		} else if ( "roulette".Equals( this.proc ) ) {
			if ( "init".Equals( this.subProc ) ) {
				return true;
			} else if ( "update".Equals( this.subProc ) ) {
				if ( this.layer.updateRoulette() ) {
					return true;
				}
			} else if ( "delete".Equals( this.subProc ) ) {
				return true;
			}
		} else if ( "first".Equals( this.proc ) ) {
			if ( "init".Equals( this.subProc ) ) {
				return true;
			} else if ( "update".Equals( this.subProc ) ) {
				if ( this.layer.updateFirstEvent() ) {
					return true;
				}
			} else if ( "delete".Equals( this.subProc ) ) {
				return true;
			}
		} else if ( "opening".Equals( this.proc ) ) {
			if ( "init".Equals( this.subProc ) ) {
				return true;
			} else if ( "initwait".Equals( this.subProc ) ) {
				if ( this.layer.initWaitOpening() ) {
					return true;
				}
			} else if ( "update".Equals( this.subProc ) ) {
				if ( this.layer.updateOpening() ) {
					return true;
				}
			} else if ( "delete".Equals( this.subProc ) ) {
				return true;
			}
		} else if ( "ending".Equals( this.proc ) ) {
			if ( "init".Equals( this.subProc ) ) {
				return true;
			} else if ( "update".Equals( this.subProc ) ) {
				if ( this.layer.updateEnding() ) {
					return true;
				}
			} else if ( "delete".Equals( this.subProc ) ) {
				return true;
			}
		} else if ( "effect".Equals( this.proc ) ) {
			if ( "start".Equals( this.subProc ) ) {
				return true;
			} else if ( "delete".Equals( this.subProc ) ) {
				return true;
			}
		}
		// Reached by every case that did not finish this frame, including a poll that returned
		// false.
		this.eventExecute.setReadScriptFlag( false );
		updateEventExecute();
		return false;
	}
}

public class BattleProcData : EventExecuteData
{
	public string proc = string.Empty;
	public BattleLayer layer;

	public BattleProcData()
	{
	}
	
	public static BattleProcData create( EventExcute eventexecute , List< string > args )
	{
		BattleProcData battleprocData = new BattleProcData();
		battleprocData.eventExecute = eventexecute;
		battleprocData.layer = battleprocData.eventExecute.battleLayer;
		battleprocData.init( args );
		return battleprocData;
	}
	
	private void init( List< string > args )
	{
		this.proc = args[ 0 ];
	}
	
	public bool update( )
	{
		if ( "init".Equals( this.proc ) ) {
			this.layer.init();
			return true;
		}
		if ( "delete".Equals( this.proc ) ) {
			this.layer.delete();
			return true;
		}
		if ( "update".Equals( this.proc ) ) {
			if ( this.layer.update() ) {
				return true;
			}
		} else if ( "initOnlineFree".Equals( this.proc ) ) {
			// Passes the current psys, which is set by createPhotonSystem, together with the free
			// online mode constant.
			this.layer.init( this.eventExecute.psys , ComConst.ONLINE_BATTLE_MODE_FREE );
			return true;
		} else if ( "initOnlineNormal".Equals( this.proc ) ) {
			// Same as above but with the normal online mode constant.
			this.layer.init( this.eventExecute.psys , ComConst.ONLINE_BATTLE_MODE_NORMAL );
			return true;
		} else if ( "updateSettingOnline".Equals( this.proc ) ) {
		} else if ( "inactive".Equals( this.proc ) ) {
			this.layer.setActive( false );
			return true;
		} else if ( "active".Equals( this.proc ) ) {
			this.layer.setActive( true );
			return true;
		}
		this.eventExecute.setReadScriptFlag( false );
		updateEventExecute();
		return false;
	}
}

public class MessageData  : EventExecuteData
{
	public string proc = string.Empty;
	public string text = string.Empty;
	public int index = 1;
	public float addY = 0;
	public MessageLayer layer;

	public MessageData()
	{
	}
	
	public static MessageData create( EventExcute eventexecute , List< string > args )
	{
		MessageData messagedata = new MessageData();
		messagedata.eventExecute = eventexecute;
		messagedata.layer = messagedata.eventExecute.messageLayer;
		messagedata.init( args );
		return messagedata;
	}
	
	/// <summary>
	/// At least three arguments are required: proc, text and index. The optional fourth sets addY,
	/// which otherwise stays 0. The default index of 1 is always replaced by args[2].
	/// </summary>
	private void init( List< string > args )
	{
		this.proc = args[ 0 ];
		this.text = args[ 1 ];
		this.index = int.Parse( args[ 2 ] );
		if ( args.Count >= 4 ) {
			this.addY = float.Parse( args[ 3 ] );
		}
	}
	
	public bool update( )
	{
		if ( "init".Equals( this.proc ) ) {
			this.layer.init( this.index );
			return true;
		} else if  ( "text".Equals( this.proc ) ) {
			// Draws the text into the given message slot, shifted vertically by addY, and finishes
			// in the same frame.
			this.layer.text( this.index , this.text , this.addY );
			return true;
		} else if ( "delete".Equals( this.proc ) ) {
			this.layer.delete();
			return true;
		} else if (  "update".Equals( this.proc ) ) {
			// Waits until the message layer's update returns true, then the item is dropped from
			// the queue.
			if ( this.layer.update() ) {
				return true;
			}
		} else if ( "inactive".Equals( this.proc ) ) {
			this.layer.setActive( false );
			return true;
		} else if ( "active".Equals( this.proc ) ) {
			this.layer.setActive( true );
			return true;
		}
		this.eventExecute.setReadScriptFlag( false );
		updateEventExecute();
		return false;
	}
}

public class SelectProcData : EventExecuteData
{
	public string proc = string.Empty;
	public string[] texts;
	public SelectLayer layer;

	public SelectProcData()
	{
	}
	
	public static SelectProcData create( EventExcute eventexecute , List< string > args )
	{
		SelectProcData selectprocData = new SelectProcData();
		selectprocData.eventExecute = eventexecute;
		selectprocData.layer = selectprocData.eventExecute.selectLayer;
		selectprocData.init( args );
		return selectprocData;
	}
	
	private void init( List< string > args )
	{
		this.proc = args[ 0 ];
		if ( "init".Equals( this.proc ) ) {
			// Only init reads args[1], which holds the choices separated by newlines. Example:
			// "Yes\nNo" gives two choices. For other procs texts stays null.
			this.texts = args[ 1 ].Split( new char[] { '\n' } );
		}
	}
	
	public bool update( )
	{
		if ( "init".Equals( this.proc ) ) {
			this.layer.init( this.texts );
			return true;
		} else if ( "delete".Equals( this.proc ) ) {
			this.layer.delete();
			return true;
		} else if (  "update".Equals( this.proc ) ) {
			// Keeps the item queued, and the read flag cleared, until the select layer's update
			// returns true.
			if ( this.layer.update() ) {
				return true;
			}
		} else if ( "inactive".Equals( this.proc ) ) {
			this.layer.setActive( false );
			return true;
		} else if ( "active".Equals( this.proc ) ) {
			this.layer.setActive( true );
			return true;
		}
		this.eventExecute.setReadScriptFlag( false );
		updateEventExecute();
		return false;
	}
}
