/*
 * Holds the game's data tables in memory, one list per record type, each filled from the resource
 * path "data/<TypeName>" through DataAccess. Callers pass a comma-separated string of type names
 * to create or loadData to fill those tables, and to removeData to drop them. Both go through
 * accessData, which picks each table by exact name match. The lookup methods scan a loaded list
 * and return the first match or null; skills also get an ID dictionary built during loading.
 * debugCharaData writes the character table to a CSV file, and two plain record classes follow the
 * container.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every table field stays null until its name is loaded and goes back to null when removed. A
/// lookup on a table that was never loaded throws, because foreach over a null list throws
/// NullReferenceException, so callers must load a table before querying it.
/// </summary>
public class UserData {
	
	public List<CharaData> CharaDataList;
	public List<EffectData> EffectDataList;
	public List<SkillData> SkillDataList;
	/// <summary>
	/// Built only inside the SkillData load branch. For duplicate IDs it keeps the first row in
	/// list order, while SkillDataList keeps every row.
	/// </summary>
	public Dictionary<int,SkillData> SkillDataMap;
	public List<ItemData> ItemDataList;
	public List<MapData> MapDataList;
	public List<MapWayData> MapWayDataList;
	public List<MapEventData> MapEventDataList;
	public List<SpriteData> SpriteDataList;
	public List<QuartMapCreateEnemyData> QuartMapCreateEnemyDataList;
	public List<MapMoveData> MapMoveDataList;
	public List<BattleData> BattleDataList;
	public List<BattleResultData> BattleResultDataList;
	public List<ParamUpData> ParamUpDataList;
	public List<SEData> SEDataList;
	public List<BGMData> BGMDataList;
	public List<SelectCharaData> SelectCharaDataList;
	public List<WorldEventData> WorldEventDataList;
	public List<BossBattleData> BossBattleDataList;
	public List<EventSpriteData> EventSpriteDataList;
	public List<OpeningData> OpeningDataList;
	public List<EventBattleData> EventBattleDataList;
	
	public UserData() {
	}
	
	/// <summary>
	/// Runs the parameterless constructor and then loadData. With an empty string every table stays
	/// null.
	/// </summary>
	public static UserData create( string useObjects ) {
		UserData result = new UserData();
		result.loadData( useObjects );
		return result;
	}
	
	public void loadData( string useObjects ) {
		accessData( useObjects, true );
	}
	
	/// <summary>
	/// Most branches call Clear without a null check, so those names must be loaded before removal.
	/// Only WorldEventData, BossBattleData, EventSpriteData, OpeningData and EventBattleData
	/// tolerate removal of a table that was never loaded.
	/// </summary>
	public void removeData( string removeObjects ) {
		accessData( removeObjects, false );
	}
	
	protected void accessData( string objects, bool isLoad ) {

		// Names are compared exactly and case-sensitively, with no trimming. "CharaData,SkillData"
		// loads two tables, but in "CharaData, SkillData" the second entry is " SkillData" and
		// matches nothing. Unknown names are skipped silently, and a name listed twice is
		// processed twice.
		string[] list = objects.Split(',');
		foreach( string name in list ) {
			// These are reset for each name. The path is "data/" plus the type name, so "MapData"
			// reads from "data/MapData".
			string className = string.Empty;
			string filePath = string.Empty;
			if( name == "CharaData" ) {
				className = "CharaData";
				filePath = "data/" + className;
				if( isLoad ) {
					// Loading replaces the field with the new list and does not clear the old one.
					// Any code still holding the previous list keeps its rows, and loading the
					// same name again reads the data again.
					DataAccess<CharaData> data = new DataAccess<CharaData>( className, filePath, true );
					CharaDataList = data.getData();
				} else {

					// Clear empties the list object itself, so code that kept a reference to it
					// sees an empty list, not the old rows.
					CharaDataList.Clear();
					CharaDataList = null;
				}
			}
			if( name == "EffectData" ) {
				className = "EffectData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<EffectData> data = new DataAccess<EffectData>( className, filePath, true );
					EffectDataList = data.getData();
				} else {
					EffectDataList.Clear();
					EffectDataList = null;
				}
			}
			if( name == "SkillData" ) {
				className = "SkillData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<SkillData> data = new DataAccess<SkillData>( className, filePath, true );
					SkillDataList = data.getData();
					
					// A new dictionary is made on every load, so stale IDs from an earlier load
					// never survive. The Clear right after creation has nothing to remove.
					SkillDataMap = new Dictionary<int,SkillData>();
					SkillDataMap.Clear();
					
					// Example: rows with IDs 3, 5, 3 give a map with keys 3 and 5, where 3 points
					// to the first of the two rows. The ContainsKey check keeps Add from throwing
					// on the repeated key.
					foreach(  SkillData skillData in SkillDataList ) {
						if( !SkillDataMap.ContainsKey( skillData.ID ) ) {
							SkillDataMap.Add( skillData.ID, skillData );
						}
					}
					
				} else {
					// The list and the map are dropped together, so getSkillDataById and
					// getSkillDataByName both stop working after removal.
					SkillDataList.Clear();
					SkillDataList = null;
					
					SkillDataMap.Clear();
					SkillDataMap = null;
				}
			}
			if( name == "ItemData" ) {
				className = "ItemData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<ItemData> data = new DataAccess<ItemData>( className, filePath, true );
					ItemDataList = data.getData();
				} else {
					ItemDataList.Clear();
					ItemDataList = null;
				}
			}
			if( name == "MapData" ) {
				className = "MapData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<MapData> data = new DataAccess<MapData>( className, filePath, true );
					MapDataList = data.getData();
				} else {
					MapDataList.Clear();
					MapDataList = null;
				}
			}
			if( name == "MapWayData" ) {
				className = "MapWayData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<MapWayData> data = new DataAccess<MapWayData>( className, filePath, true );
					MapWayDataList = data.getData();
				} else {
					MapWayDataList.Clear();
					MapWayDataList = null;
				}
			}
			if( name == "MapEventData" ) {
				className = "MapEventData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<MapEventData> data = new DataAccess<MapEventData>( className, filePath, true );
					MapEventDataList = data.getData();
				} else {
					MapEventDataList.Clear();
					MapEventDataList = null;
				}
			}
			if( name == "SpriteData" ) {
				className = "SpriteData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<SpriteData> data = new DataAccess<SpriteData>( className, filePath, true );
					SpriteDataList = data.getData();
				} else {
					SpriteDataList.Clear();
					SpriteDataList = null;
				}
			}
			if( name == "QuartMapCreateEnemyData" ) {
				className = "QuartMapCreateEnemyData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<QuartMapCreateEnemyData> data = new DataAccess<QuartMapCreateEnemyData>( className, filePath, true );
					QuartMapCreateEnemyDataList = data.getData();
				} else {
					QuartMapCreateEnemyDataList.Clear();
					QuartMapCreateEnemyDataList = null;
				}
			}
			if( name == "MapMoveData" ) {
				className = "MapMoveData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<MapMoveData> data = new DataAccess<MapMoveData>( className, filePath, true );
					MapMoveDataList = data.getData();
				} else {
					MapMoveDataList.Clear();
					MapMoveDataList = null;
				}
			}
			if( name == "BattleData" ) {
				className = "BattleData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<BattleData> data = new DataAccess<BattleData>( className, filePath, true );
					BattleDataList = data.getData();
				} else {
					BattleDataList.Clear();
					BattleDataList = null;
				}
			}
			if( name == "BattleResultData" ) {
				className = "BattleResultData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<BattleResultData> data = new DataAccess<BattleResultData>( className, filePath, true );
					BattleResultDataList = data.getData();
				} else {
					BattleResultDataList.Clear();
					BattleResultDataList = null;
				}
			}
			if( name == "ParamUpData" ) {
				className = "ParamUpData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<ParamUpData> data = new DataAccess<ParamUpData>( className, filePath, true );
					ParamUpDataList = data.getData();
				} else {
					ParamUpDataList.Clear();
					ParamUpDataList = null;
				}
			}
			if( name == "SEData" ) {
				className = "SEData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<SEData> data = new DataAccess<SEData>( className, filePath, true );
					SEDataList = data.getData();
				} else {
					SEDataList.Clear();
					SEDataList = null;
				}
			}
			if( name == "BGMData" ) {
				className = "BGMData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<BGMData> data = new DataAccess<BGMData>( className, filePath, true );
					BGMDataList = data.getData();
				} else {
					BGMDataList.Clear();
					BGMDataList = null;
				}
			}
			if( name == "SelectCharaData" ) {
				className = "SelectCharaData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<SelectCharaData> data = new DataAccess<SelectCharaData>( className, filePath, true );
					SelectCharaDataList = data.getData();
				} else {
					SelectCharaDataList.Clear();
					SelectCharaDataList = null;
				}
			}
			if( name == "WorldEventData" ) {
				className = "WorldEventData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<WorldEventData> data = new DataAccess<WorldEventData>( className, filePath, true );
					WorldEventDataList = data.getData();
				} else {
					// This guard lets removal run even when the table was never loaded; the field
					// ends up null either way.
					if( WorldEventDataList != null ) {
						WorldEventDataList.Clear();
					}
					WorldEventDataList = null;
				}
			}
			if( name == "BossBattleData" ) {
				className = "BossBattleData";
				filePath = "data/" + className;
				if( isLoad ) {
					// This branch does not read any resource; it only sets an empty list. After
					// loading, the boss lookups find nothing unless rows are added to this list.
					BossBattleDataList = new List<BossBattleData>();
				} else {
					if( BossBattleDataList != null ) {
						BossBattleDataList.Clear();
					}
					BossBattleDataList = null;
				}
			}
			if( name == "EventSpriteData" ) {
				className = "EventSpriteData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<EventSpriteData> data = new DataAccess<EventSpriteData>( className, filePath, true );
					EventSpriteDataList = data.getData();
				} else {
					if( EventSpriteDataList != null ) {
						EventSpriteDataList.Clear();
					}
					EventSpriteDataList = null;
				}
			}
			if( name == "OpeningData" ) {
				className = "OpeningData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<OpeningData> data = new DataAccess<OpeningData>( className, filePath, true );
					OpeningDataList = data.getData();
				} else {
					if( OpeningDataList != null ) {
						OpeningDataList.Clear();
					}
					OpeningDataList = null;
				}
			}
			if( name == "EventBattleData" ) {
				className = "EventBattleData";
				filePath = "data/" + className;
				if( isLoad ) {
					DataAccess<EventBattleData> data = new DataAccess<EventBattleData>( className, filePath, true );
					EventBattleDataList = data.getData();
				} else {
					if( EventBattleDataList != null ) {
						EventBattleDataList.Clear();
					}
					EventBattleDataList = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Every by-name lookup works this way: a linear scan using string ==, which is ordinal and
	/// case-sensitive. It returns the first row in file order and null when nothing matches. A null
	/// name matches a row whose Name is null.
	/// </summary>
	public CharaData getCharaDataByName( string name ) {
		foreach ( CharaData csv in this.CharaDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Every by-ID lookup is a linear scan that returns the first row with that ID, so later rows
	/// with a duplicate ID are never returned.
	/// </summary>
	public CharaData getCharaDataById( int id ) {
		foreach ( CharaData csv in this.CharaDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public EffectData getEffectDataByName( string name ) {
		foreach ( EffectData csv in this.EffectDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public EffectData getEffectDataById( int id ) {
		foreach ( EffectData csv in this.EffectDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public SkillData getSkillDataByName( string name ) {
		foreach ( SkillData csv in this.SkillDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Unlike the other tables, this lookup uses SkillDataMap, so it takes constant time instead of
	/// a scan. It needs SkillData to be loaded, since calling TryGetValue on a null map throws. A
	/// missing ID leaves data null, and the method returns null.
	/// </summary>
	public SkillData getSkillDataById( int id ) {

		SkillData data = null;
		
		if( SkillDataMap.TryGetValue( id, out data ) ) {
				return data;
		}
		return null;
	}
	
	public ItemData getItemDataByName( string name ) {
		foreach ( ItemData csv in this.ItemDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public ItemData getItemDataById( int id ) {
		foreach ( ItemData csv in this.ItemDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public MapData getMapDataByName( string name ) {
		foreach ( MapData csv in this.MapDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public MapData getMapDataById( int id ) {
		foreach ( MapData csv in this.MapDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public MapWayData getMapWayDataByName( string name ) {
		foreach ( MapWayData csv in this.MapWayDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public MapWayData getMapWayDataById( int id ) {
		foreach ( MapWayData csv in this.MapWayDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public MapEventData getMapEventDataByName( string name ) {
		foreach ( MapEventData csv in this.MapEventDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public MapEventData getMapEventDataById( int id ) {
		foreach ( MapEventData csv in this.MapEventDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public SpriteData getSpriteDataByName( string name ) {
		foreach ( SpriteData csv in this.SpriteDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public SpriteData getSpriteDataById( int id ) {
		foreach ( SpriteData csv in this.SpriteDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public QuartMapCreateEnemyData getQuartMapCreateEnemyDataByName( string name ) {
		foreach ( QuartMapCreateEnemyData csv in this.QuartMapCreateEnemyDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public QuartMapCreateEnemyData getQuartMapCreateEnemyDataById( int id ) {
		foreach ( QuartMapCreateEnemyData csv in this.QuartMapCreateEnemyDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public MapMoveData getMapMoveDataByName( string name ) {
		foreach ( MapMoveData csv in this.MapMoveDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public MapMoveData getMapMoveDataById( int id ) {
		foreach ( MapMoveData csv in this.MapMoveDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	/// <summary>
	/// This matches on MapID rather than ID, so it returns the first move record for a map even
	/// when several rows share that MapID.
	/// </summary>
	public MapMoveData getMapMoveDataByMapId( int id ) {
		foreach ( MapMoveData csv in this.MapMoveDataList ){
			if( csv.MapID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public BattleData getBattleDataByName( string name ) {
		foreach ( BattleData csv in this.BattleDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public BattleData getBattleDataById( int id ) {
		foreach ( BattleData csv in this.BattleDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public BattleResultData getBattleResultDataByName( string name ) {
		foreach ( BattleResultData csv in this.BattleResultDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public BattleResultData getBattleResultDataById( int id ) {
		foreach ( BattleResultData csv in this.BattleResultDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public ParamUpData getParamUpDataByName( string name ) {
		foreach ( ParamUpData csv in this.ParamUpDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public ParamUpData getParamUpDataById( int id ) {
		foreach ( ParamUpData csv in this.ParamUpDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public SEData getSEDataByName( string name ) {
		foreach ( SEData csv in this.SEDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public SEData getSEDataById( int id ) {
		foreach ( SEData csv in this.SEDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public BGMData getBGMDataByName( string name ) {
		foreach ( BGMData csv in this.BGMDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public BGMData getBGMDataById( int id ) {
		foreach ( BGMData csv in this.BGMDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	
	public SelectCharaData getSelectCharaDataByName( string name ) {
		foreach ( SelectCharaData csv in this.SelectCharaDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public SelectCharaData getSelectCharaDataById( int id ) {
		foreach ( SelectCharaData csv in this.SelectCharaDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public WorldEventData getWorldEventDataByName( string name ) {
		foreach ( WorldEventData csv in this.WorldEventDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public WorldEventData getWorldEventDataById( int id ) {
		foreach ( WorldEventData csv in this.WorldEventDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	//======================================
	//BossBattleData#getBossBattleDataByName
	//======================================
	public BossBattleData getBossBattleDataByName( string name ) {
		// Same first-match scan as the other tables. Because the load branch sets an empty list,
		// this returns null unless rows have been put into the list.
		foreach ( BossBattleData csv in this.BossBattleDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}

	//=======================================
	//BossBattleData#getBossBattleDataById
	//=======================================
	public BossBattleData getBossBattleDataById( int id ) {
		foreach ( BossBattleData csv in this.BossBattleDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public EventSpriteData getEventSpriteDataByName( string name ) {
		foreach ( EventSpriteData csv in this.EventSpriteDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	public EventSpriteData getEventSpriteDataById( int id ) {
		foreach ( EventSpriteData csv in this.EventSpriteDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Unlike the single-row lookups, this returns every matching row in list order. It always
	/// returns a new list, which is empty when nothing matches and never null. Changing the
	/// returned list does not change EventSpriteDataList.
	/// </summary>
	public List<EventSpriteData> getEventSpriteDataByParentId( int parentid ) {
		
		List<EventSpriteData> result = new List<EventSpriteData>();
		foreach ( EventSpriteData csv in this.EventSpriteDataList ){
			if( csv.ParentID == parentid ) {
				result.Add( csv );
			}
		}
		return result;
	}
	
	/// <summary>
	/// OpeningData only has a lookup by ID; there is none by name.
	/// </summary>
	public OpeningData getOpeningDataById( int id ) {
		foreach ( OpeningData csv in this.OpeningDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public EventBattleData getEventBattleDataById( int id ) {
		foreach ( EventBattleData csv in this.EventBattleDataList ){
			if( csv.ID == id ) {
				return csv;
			}
		}
		return null;
	}
	
	public EventBattleData getEventBattleDataByName( string name ) {
		foreach ( EventBattleData csv in this.EventBattleDataList ){
			if( csv.Name == name ) {
				return csv;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Requires CharaData to be loaded. The header has 27 names, so each row gets the value for
	/// each of those names in header order, every value followed by a comma. The header line also
	/// ends with a comma, which keeps its column count in step with the rows.
	/// </summary>
	public void debugCharaData() {

		string contents = string.Empty;

		string COLUMN_HEAD = "ID,MBObjectId,MBUpdateDate,Name,MAX_HP,MAX_SP,ATK,DEF,SP_KAIHUKU,KAIHI,HIT,CRITICAL,FilePath,FilePath_Chara,SpriteNum,AITYPE,SKILL_LIST_STRING,ITEM_LIST_STRING,LV_OF_SKILL_LIST_STRING,RankPoint,Rank,Date,CharaName,Legend,AI_ANALYSIS_STRING,UserId,Ver";
		contents = COLUMN_HEAD + ",\n";

		foreach( CharaData data in CharaDataList ) {
			
			// The header is split again for every row; the resulting columns are the same each
			// time.
			string[] columns = COLUMN_HEAD.Split(',');
			for( int i = 0; i < columns.Length; ++i ) {
				
				// This skips empty names, so a stray double comma in the header would not add an
				// empty column to the rows.
				if( columns[i].Length > 0 ) {
					
					// The value is fetched by column name and written without quoting. A value
					// that itself contains a comma or newline therefore spreads across more than
					// one cell in the output.
					string temp = data.get( columns[i] );
					contents += temp + ",";
					
				}
			}
			contents += "\n";
		}

		// The whole text is built in memory first and written once to charadatalist.csv under
		// Application.persistentDataPath.
		FileUtil.writeText( Application.persistentDataPath + "/" + "charadatalist.csv", contents );
	}
}

/// <summary>
/// POJO
/// </summary>
public class WeponAnchorData : BaseData {
	
	/// <summary>
	/// Properties start at 0 until the loader or the caller sets them.
	/// </summary>
	public WeponAnchorData() {
	}

	public int ID { get; set; }
	public int PUTTERN { get; set; }
	public float X { get; set; }
	public float Y { get; set; }
	public float Z { get; set; }

	/// <summary>
	/// Returns a new instance with every property at its default of 0.
	/// </summary>
	public static WeponAnchorData create() {
		WeponAnchorData result = new WeponAnchorData();
		return result;
	}
}

/// <summary>
/// Record type for the WorldEventData table. The ID and Name properties are what
/// getWorldEventDataById and getWorldEventDataByName match on.
/// </summary>
public class WorldEventData : BaseData {

	public WorldEventData(){
	}

	public int ID { get; set; }
	public string Name { get; set; }
	public int SpriteNum { get; set; }
	public string Text { get; set; }
	public float X { get; set; }
	public float Y { get; set; }
	public float Z { get; set; }
	/// <summary>
	/// StartDate and EndDate are stored as plain ints; nothing in this class reads or checks them.
	/// </summary>
	public int StartDate { get; set; }
	public int EndDate { get; set; }
	
	public static WorldEventData create()
	{
		// Same as calling the constructor: string properties start as null and numeric ones as 0.
		WorldEventData result = new WorldEventData();
		return result;
	}
}
