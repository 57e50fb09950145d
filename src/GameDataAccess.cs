/*
 * Reads and writes single game-state values held in one SaveData object. Each value is addressed
 * by a tag, a key, a field name and a type name, and is converted between stored text and int,
 * bool or string. Most values sit under the "system" tag. The character record sits under
 * "user"/"charadata" and is copied field by field by createCharaData and setCharaData. Many fields
 * hold colon-separated int lists that are changed by read-modify-write helpers which parse, edit
 * and re-join the whole string, while the event battle status packs eight-field records with '='
 * inside each record and ':' between records. outputData serializes the whole SaveData to a JSON
 * file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build instances through create. The parameterless constructor leaves saveData null, and every
/// accessor dereferences saveData, so calling any accessor on such an instance throws
/// NullReferenceException.
/// </summary>
public class GameDataAccess
{
    /// <summary>
    /// This is the single store behind every accessor. Reads and writes go straight through to it
    /// with no caching, so two GameDataAccess objects made from the same SaveData see each other's
    /// changes at once.
    /// </summary>
    private SaveData saveData = null;
    public GameDataAccess()
    {
    }
    /// <summary>
    /// Binds the accessor to the given SaveData reference without copying it. Passing null produces
    /// an accessor on which every later call throws.
    /// </summary>
    public static GameDataAccess create(SaveData saveData) {
        GameDataAccess gda = new GameDataAccess();
        gda.saveData = saveData;
        return gda;
    }

    /// <summary>
    /// Serializes the entire SaveData, including entries never touched through this class, not just
    /// the values handled here.
    /// </summary>
    public void outputData()
    {
        string export = JsonMapper.ToJson(saveData);
        // The file name embeds the save's ID, so a save whose ID is 3 is written to
        // gamedata_3.json under Unity's persistent data path.
        FileUtil.writeText(Application.persistentDataPath + "/gamedata_" + saveData.ID + ".json", export);
    }

    /// <summary>
    /// Int values follow one pattern throughout the class: the setter stores decimal text with type
    /// name "int", and the getter reads it back with getValueInt. Only the tag, key and field name
    /// differ between the pairs.
    /// </summary>
    public int getSystemRandomSeed() { 

        return  saveData.getGameData("system", "usersystem", "RandomSeed", "int").getValueInt();
    }
    public void setSystemRandomSeed(int seed)
    {
        // string.Empty + seed turns the int into decimal text, so a seed of -15 is stored as
        // "-15".
        saveData.setGameData("system", "usersystem", "RandomSeed", "int", string.Empty + seed);
    }
    public string getLocalTutorialStatus() {

        return saveData.getGameData("system", "localtutorial", "status", "string").getValueString();
    }
    /// <summary>
    /// Tutorial status is a colon-separated int list indexed by id.
    /// </summary>
    public int getLocalTutorialStatusById(int id)
    {
        string str = getLocalTutorialStatus();
        List<int> listStatus = StringUtil.toIntList(str, new char[] { ':' });
        // An id at or past the end returns 0, so slots that were never written read as 0; stored
        // "1:0:2" gives 2 for id 2 and 0 for id 5. id must not be negative: a negative id passes
        // this check, and the List indexer then throws ArgumentOutOfRangeException.
        if (id < listStatus.Count)
        {
            return listStatus[id];
        }
        return 0;
    }
    public void setLocalTutorialStatus(string liststr)
    {
        saveData.setGameData("system", "localtutorial", "status", "string", liststr);
    }
    /// <summary>
    /// Updates one slot by read-modify-write: parse the whole list, grow it with zeros if id is
    /// past the end, set the slot, then store the re-joined string. With stored "1:2", id 4 and val
    /// 9, the list is padded to 1,2,0,0,0 and "1:2:0:0:9" is saved.
    /// </summary>
    public void setLocalTutorialStatusById(int id, int val)
    {
        string str = getLocalTutorialStatus();
        List<int> listStatus = StringUtil.toIntList(str, new char[] { ':' });
        if (id < listStatus.Count)
        {
            listStatus[id] = val;
        }
        else
        {
            // The loop runs from the current Count up to and including id, so afterwards Count is
            // id + 1 and list[id] is a valid index for the assignment below.
            for (int i = listStatus.Count; i <= id; i++)
            {
                listStatus.Add(0);
            }
            listStatus[id] = val;
        }
        // The whole list is written back, so every other slot is re-saved with the value just
        // parsed from it.
        setLocalTutorialStatus(StringUtil.toListString(listStatus, ":"));
    }
    /// <summary>
    /// Bool flags are stored under type name "string" as the text of the bool, "True" or "False",
    /// and getValueBool turns that text back into a bool.
    /// </summary>
    public bool isSkipTutorial()
    {

        return saveData.getGameData("system", "localtutorial", "SkipTutorial", "string").getValueBool();
    }
    public void setSkipTutorial(bool flag)
    {
        // Concatenating a bool with an empty string yields "True" or "False". Every bool setter in
        // this class builds its stored text this way.
        saveData.setGameData("system", "localtutorial", "SkipTutorial", "string", flag + string.Empty);
    }
    public string getMasterMBCharaId()
    {

        return saveData.getGameData("system", "user", "masterMBId", "string").getValueString();
    }
    public void setMasterMBCharaId(string id)
    {
        // Concatenating with string.Empty turns a null id into an empty string before it is
        // stored. setMBCharaId below does not do this.
        saveData.setGameData("system", "user", "masterMBId", "string", string.Empty + id);
    }
    public string getMBCharaId()
    {

        return saveData.getGameData("system", "MB", "CharaObjectId", "string").getValueString();
    }
    public void setMBCharaId(string id)
    {
        // The argument is passed through unchanged, so a null id reaches setGameData as null
        // rather than as an empty string.
        saveData.setGameData("system", "MB", "CharaObjectId", "string",  id);
    }
    public int getMBSendCharaDataDate()
    {

        // The send date is kept as plain int text. Nothing here checks or converts its format, so
        // callers must agree on how it is encoded.
        return saveData.getGameData("system", "MB", "SendCharaDataDate", "int").getValueInt();
    }
    public void setMBSendCharaDataDate(int date)
    {
        saveData.setGameData("system", "MB", "SendCharaDataDate", "int", string.Empty + date);
    }
    public string getMBCreateCharaDate()
    {

        return saveData.getGameData("system", "MB", "CreateCharaDate", "string").getValueString();
    }
    public void setMBCreateCharaDate(string datetime)
    {
        // The creation date is stored verbatim as a string, unlike the int send and load dates in
        // the same "MB" key.
        saveData.setGameData("system", "MB", "CreateCharaDate", "string", datetime);
    }
    /// <summary>
    /// ローカルからのキャラデータ取得フラグ
    /// </summary>
    /// <returns></returns>
    public bool isMBLocalDataChash()
    {
        // Reads the "isLocalLoad" flag. The tournament and legend variants below are separate
        // entries under the same key, so setting one leaves the others unchanged.
        return saveData.getGameData("system", "MB", "isLocalLoad", "string").getValueBool();
    }
    /// <summary>
    /// ローカルからのキャラデータ取得フラグ
    /// </summary>
    /// <returns></returns>
    public void setMBLocalDataChash( bool flag )
    {
        saveData.setGameData("system", "MB", "isLocalLoad", "string", flag+string.Empty );
    }
    /// <summary>
    /// ローカルからのトーナメント用キャラデータ取得フラグ
    /// </summary>
    /// <returns></returns>
    public bool isMBLocalDataChashTournament()
    {
        return saveData.getGameData("system", "MB", "isLocalLoadTournament", "string").getValueBool();
    }
    /// <summary>
    /// ローカルからのトーナメント用キャラデータ取得フラグ
    /// </summary>
    /// <returns></returns>
    public void setMBLocalDataChashTournament(bool flag)
    {
        saveData.setGameData("system", "MB", "isLocalLoadTournament", "string", flag + string.Empty);
    }
    /// <summary>
    /// ローカルからのレジェンド用キャラデータ取得フラグ
    /// </summary>
    /// <returns></returns>
    public bool isMBLocalDataChashLegend()
    {
        return saveData.getGameData("system", "MB", "isLocalLoadLegend", "string").getValueBool();
    }
    /// <summary>
    /// ローカルからのレジェンド用キャラデータ取得フラグ
    /// </summary>
    /// <returns></returns>
    public void setMBLocalDataChashLegend(bool flag)
    {
        saveData.setGameData("system", "MB", "isLocalLoadLegend", "string", flag + string.Empty);
    }
    /// <summary>
    /// ローカルからの自分以外のトーナメントキャラデータ生成フラグ
    /// </summary>
    /// <returns></returns>
    public bool isMBCreateTournamentData()
    {
        // This flag lives next to the local-load flags under "system"/"MB" but is stored and
        // cleared independently of them.
        return saveData.getGameData("system", "MB", "isCreateTournamentData", "string").getValueBool();
    }
    /// <summary>
    /// ローカルからの自分以外のトーナメントキャラデータ生成フラグ
    /// </summary>
    /// <returns></returns>
    public void setMBCreateTournamentData(bool flag)
    {
        saveData.setGameData("system", "MB", "isCreateTournamentData", "string", flag + string.Empty);
    }

    public int getMBLoadCharaDataDate()
    {

        // Stored as int text in the same way as the send date, in a separate field.
        return saveData.getGameData("system", "MB", "LoadCharaDataDate", "int").getValueInt();
    }
    public void setMBLoadCharaDataDate(int date)
    {
        saveData.setGameData("system", "MB", "LoadCharaDataDate", "int", string.Empty + date);
    }
    public string getMBSendSkill()
    {

        return saveData.getGameData("system", "MB", "sendSkill", "string").getValueString();
    }
    /// <summary>
    /// Splits the stored send-skill text on ':' into ints. Changing the returned list does not
    /// alter storage: join it and pass it to setMBSendSkill to keep the change.
    /// </summary>
    public List<int> getMBSendSkillToList()
    {
        string res = getMBSendSkill();
        return StringUtil.toIntList( res, new char[] {':'});
    }
    
    public void setMBSendSkill(string liststr)
    {
        // string.Empty + liststr stores an empty string instead of null when liststr is null.
        saveData.setGameData("system", "MB", "sendSkill", "string", string.Empty+ liststr);
    }


    public bool isAdsEnableFlag()
    {

        // The ads flag is read with getValueBool, so its stored text must be the "True"/"False"
        // form that setAdsEnableFlag writes.
        return saveData.getGameData("system", "ads", "enable", "string").getValueBool();
    }
    public void setAdsEnableFlag(bool flag)
    {
        saveData.setGameData("system", "ads", "enable", "string", flag + string.Empty );
    }
    public int getExpAdsDate()
    {

        // The ads expiry date is stored as an int beside the enable flag. This class does not
        // compare it against anything.
        return saveData.getGameData("system", "ads", "expdate", "int").getValueInt();
    }
    public void setExpAdsDate(int date)
    {
        saveData.setGameData("system", "ads", "expdate", "int", string.Empty + date);
    }

    

    public string getBattleModeCnt()
    {

        // Battle mode counts form a colon-separated int list indexed by mode id. It is read and
        // updated with the same slot helpers as the tutorial status.
        return saveData.getGameData("system", "main", "BattleModeCntList", "string").getValueString();
    }
    public int getBattleModeCntById(int id)
    {
        string str = getBattleModeCnt();
        List<int> list = StringUtil.toIntList(str, new char[] { ':' });
        // An out-of-range id returns 0 rather than throwing, but a negative id still reaches the
        // List indexer and throws.
        if (id < list.Count)
        {
            return list[id];
        }
        return 0;
    }
    public void setBattleModeCnt(string liststr)
    {
        saveData.setGameData("system", "main", "BattleModeCntList", "string", liststr);
    }
    /// <summary>
    /// Same pad-and-set update as setLocalTutorialStatusById. Stored "4" with id 2 and val 1
    /// becomes "4:0:1".
    /// </summary>
    public void setBattleModeCntById(int id, int val)
    {
        string str = getBattleModeCnt();
        List<int> list = StringUtil.toIntList(str, new char[] { ':' });
        if (id < list.Count)
        {
            list[id] = val;
        }
        else
        {
            for (int i = list.Count; i <= id; i++)
            {
                list.Add(0);
            }
            list[id] = val;
        }
        setBattleModeCnt( StringUtil.toListString(list, ":") );
    }
    public bool isMBActive()
    {

        // The "active" flag under "mainbattle" is a different entry from the "active" flag under
        // "battleResult" below, even though the field names match.
        return saveData.getGameData("system", "mainbattle", "active", "string").getValueBool();
    }
    public void setMBActive(bool flag)
    {
        saveData.setGameData("system", "mainbattle", "active", "string", flag + string.Empty);
    }

    // BattleResult
    public bool isBattleResultActive() {

        return saveData.getGameData("system", "battleResult", "active", "string").getValueBool();
    }
    public void setBattleResultActive(bool flag) {
        // Marks whether the stored battle result values are in use. The result fields below are
        // stored separately and are not cleared by this call.
        saveData.setGameData( "system", "battleResult", "active", "string", flag+ string.Empty );
    }
    public int getBattleResult()
    {

        // The result code is stored as an int. This class attaches no meaning to particular
        // values.
        return saveData.getGameData( "system", "battleResult", "result", "int").getValueInt() ;
    }
    public void setBattleResult( int result ) {
        saveData.setGameData( "system", "battleResult", "result", "int", string.Empty + result );
    }


    public int getResultCharaRank()
    {

        return saveData.getGameData("system", "battleResult", "charaRank", "int").getValueInt();
    }
    public void setResultCharaRank(int rank)
    {
        saveData.setGameData("system", "battleResult", "charaRank", "int", string.Empty + rank);
    }

    public string getResultAbility()
    {

        return saveData.getGameData("system", "battleResult", "ability", "string").getValueString();
    }
    /// <summary>
    /// Parses the stored ability list into ints. The returned list does not change storage until it
    /// is re-joined and saved.
    /// </summary>
    public List<int> getResultAbilityToList()
    {
        string res = getResultAbility();
        return StringUtil.toIntList( res, new char[] {':'});
    }
    
    public void setResultAbility(string liststr)
    {
        saveData.setGameData("system", "battleResult", "ability", "string", string.Empty+ liststr);
    }
    /// <summary>
    /// Appends to the list rather than replacing it, and duplicates are kept: adding 5 twice to
    /// stored "2" gives "2:5:5".
    /// </summary>
    public void addResultAbility( int id ) {
        List<int> list = getResultAbilityToList();
        list.Add(id);
        setResultAbility( StringUtil.toListString(list, ":") );
    }
    /// <summary>
    /// 対戦相手
    /// </summary>
    /// <returns></returns>
    public string getBattleOpponent()
    {

        return saveData.getGameData("system", "battleResult", "opponent", "string").getValueString();
    }
    /// <summary>
    /// Opponent entries are kept as strings and split by StringUtil.toStringList on ':'. An
    /// opponent ID that itself contains ':' would come back as two entries.
    /// </summary>
    public List<string> getBattleOpponentToList()
    {
        string res = getBattleOpponent();
        return StringUtil.toStringList(res, new char[] { ':' });
    }

    public void setBattleOpponent(string liststr)
    {
        saveData.setGameData("system", "battleResult", "opponent", "string", string.Empty + liststr);
    }
    /// <summary>
    /// Read-append-write on the string list. The new ID goes to the end, and no check for an
    /// existing entry is made.
    /// </summary>
    public void addBattleOpponent(string oppID)
    {
        List<string> list = getBattleOpponentToList();
        list.Add(oppID);
        setBattleOpponent(StringUtil.toListString(list, ":"));
    }
    public string getResultData()
    {

        return saveData.getGameData("system", "battleResult", "datalist", "string").getValueString();
    }
    /// <summary>
    /// Reads one slot of the result data list, returning 0 for any index past the end.
    /// </summary>
    public int getResultDataById(int id) {
        string str = getResultData();
        List<int> list = StringUtil.toIntList(str, new char[] { ':' });
        if (id < list.Count)
        {
            return list[id];
        }
        return 0;

    }
    public void setResultData(string liststr)
    {
        saveData.setGameData("system", "battleResult", "datalist", "string", liststr);
    }
    /// <summary>
    /// Pads with zeros up to id before assigning. Stored "7" with id 3 and val 2 becomes "7:0:0:2".
    /// </summary>
    public void setResultDataById(int id, int val)
    {
        string str = getResultData();
        List<int> list = StringUtil.toIntList(str, new char[] { ':' });
        if (id < list.Count)
        {
            list[id] = val;
        }
        else
        {
            for (int i = list.Count; i <= id; i++)
            {
                list.Add(0);
            }
            list[id] = val;
        }

        setResultData(StringUtil.toListString(list, ":"));
    }

    public string getResultTicket()
    {

        return saveData.getGameData("system", "battleResult", "ticket", "string").getValueString();
    }
    public List<int> getResultTicketToList()
    {
        string res = getResultTicket();
        return StringUtil.toIntList(res, new char[] { ':' });
    }

    public void setResultTicket(string liststr)
    {
        saveData.setGameData("system", "battleResult", "ticket", "string", string.Empty + liststr);
    }
    /// <summary>
    /// Appends a ticket id in the same way as addResultAbility. Calling it twice with the same id
    /// stores that id twice.
    /// </summary>
    public void addResultTicket(int id)
    {
        List<int> list = getResultTicketToList();
        list.Add(id);
        setResultTicket(StringUtil.toListString(list, ":"));
    }
    public string getResultBackupSkillLv()
    {

        return saveData.getGameData("system", "battleResult", "ResultBackupSkillLv", "string").getValueString();
    }
    /// <summary>
    /// Backup skill levels use the same indexed-slot scheme, so a missing index reads as 0.
    /// </summary>
    public int getResultBackupSkillLvById(int id)
    {
        string str = getResultBackupSkillLv();
        List<int> list = StringUtil.toIntList(str, new char[] { ':' });
        if (id < list.Count)
        {
            return list[id];
        }
        return 0;

    }
    public void setResultBackupSkillLv(string liststr)
    {
        saveData.setGameData("system", "battleResult", "ResultBackupSkillLv", "string", liststr);
    }
    /// <summary>
    /// Writing a high id grows the stored list: with stored "1", id 2 and val 5, the saved text is
    /// "1:0:5".
    /// </summary>
    public void setResultBackupSkillLvById(int id, int val)
    {
        string str = getResultBackupSkillLv();
        List<int> list = StringUtil.toIntList(str, new char[] { ':' });
        if (id < list.Count)
        {
            list[id] = val;
        }
        else
        {
            for (int i = list.Count; i <= id; i++)
            {
                list.Add(0);
            }
            list[id] = val;
        }

        setResultBackupSkillLv(StringUtil.toListString(list, ":"));
    }
    public int getResultExp()
    {

        return saveData.getGameData("system", "battleResult", "exp", "int").getValueInt();
    }
    public void setResultExp(int exp)
    {
        // string.Empty + exp stores the decimal text of the experience value, negative values
        // included.
        saveData.setGameData("system", "battleResult", "exp", "int", string.Empty + exp);
    }
    public int getResultGold()
    {
        return saveData.getGameData("system", "battleResult", "gold", "int").getValueInt();
    }
    public void setResultGold(int gold)
    {
        saveData.setGameData("system", "battleResult", "gold", "int", string.Empty + gold);
    }
    public int getResultAddDate()
    {

        // The stored addDate is taken as is here. getDateRate below clamps it before use.
        return saveData.getGameData("system", "battleResult", "addDate", "int").getValueInt();
    }
    public void setResultAddDate(int add )
    {
        saveData.setGameData("system", "battleResult", "addDate", "int", string.Empty + add);
    }
    /// <summary>
    /// Clamps the stored addDate into the range 0..2 and adds 1, so the rate is always 1, 2 or 3.
    /// </summary>
    public int getDateRate() {
        int rate = getResultAddDate();
        rate = rate >= 0 ? rate : 0;
        rate = rate <= 2 ? rate : 2;
        // Worked values: a stored -4 becomes 0 and then 1; a stored 1 becomes 2; a stored 7
        // becomes 2 and then 3.
        rate = 1 + rate;
        return rate;
    }
    public int getResultDamege()
    {
        // The damage sum is kept as one int under "battleResult" beside exp and gold.
        return saveData.getGameData( "system", "battleResult", "damegesum", "int").getValueInt();
    }
    public void setResultDamege(int damege) {
        saveData.setGameData("system", "battleResult", "damegesum", "int", string.Empty + damege);
    }

    public int getBossId() {
        // The boss id is stored under the "event" key together with the date and the event status
        // list.
        return saveData.getGameData( "system", "event" ,"BossId", "int").getValueInt();
    }
    public void setBossId(int id) {
        saveData.setGameData("system", "event", "BossId", "int", string.Empty + id );
    }
    public string getBossDelete( ) {
        return saveData.getGameData( "system", "event" ,"BossDelete", "string").getValueString() ;
    }
    /// <summary>
    /// Reads one slot of the colon-separated BossDelete list. Indexes past the end read as 0.
    /// </summary>
    public int getBossDeleteById(int id)
    {
        string str = getBossDelete();
        List<int> list = StringUtil.toIntList(str, new char[] { ':' });
        if (id < list.Count)
        {
            return list[id];
        }
        return 0;

    }
    public void setBossDelete( string liststr) {
        saveData.setGameData("system", "event", "BossDelete", "string", liststr );
    }
    /// <summary>
    /// Pad-and-set update of the BossDelete list. The whole list is re-joined with ':' and saved.
    /// </summary>
    public void setBossDeleteById(int id, int val)
    {
        string str = getBossDelete();
        List<int> list = StringUtil.toIntList(str, new char[] { ':' });
        if (id < list.Count)
        {
            list[id] = val;
        }
        else
        {
            for (int i = list.Count; i <= id; i++)
            {
                list.Add(0);
            }
            list[id] = val;
        }

        setBossDelete(StringUtil.toListString(list, ":"));
    }


    public string getMapEnable()
    {
        return saveData.getGameData("system", "map", "MapEnable", "string").getValueString();
    }
    /// <summary>
    /// Map enable flags are kept as ints in an indexed list rather than as bools, so any slot never
    /// written reads as 0.
    /// </summary>
    public int getMapEnableById(int id)
    {
        string str = getMapEnable();
        List<int> list = StringUtil.toIntList(str, new char[] { ':' });
        if (id < list.Count)
        {
            return list[id];
        }
        return 0;

    }
    public void setMapEnable(string liststr)
    {
        saveData.setGameData("system", "map", "MapEnable", "string", liststr);
    }
    /// <summary>
    /// Writing map id 3 on stored "1" saves "1:0:0:v", where v is the value given.
    /// </summary>
    public void setMapEnableById(int id, int val)
    {
        string str = getMapEnable();
        List<int> list = StringUtil.toIntList(str, new char[] { ':' });
        if (id < list.Count)
        {
            list[id] = val;
        }
        else
        {
            for (int i = list.Count; i <= id; i++)
            {
                list.Add(0);
            }
            list[id] = val;
        }

        setMapEnable(StringUtil.toListString(list, ":"));
    }

    public string getEventBattleStatus()
    {
        // Returns the raw packed event battle status text. getEventBattleStatusMap parses it.
        return saveData.getGameData("system", "eventbattle", "status", "string").getValueString();
    }
    /// <summary>
    /// Parses the whole status string on every call and then looks up id. Null means no record with
    /// that ID was parsed, which includes records dropped for having too few fields.
    /// </summary>
    public EventBattleDataStatus getEventBattleStatusById(int id)
    {
        Dictionary<int, EventBattleDataStatus>  map = getEventBattleStatusMap();
        EventBattleDataStatus data = null;
        if ( map.TryGetValue( id , out data ) )
        {
            return data;
        }
        // 戦闘してない
        return null;
    }
    /// <summary>
    /// Records are separated by ':' and fields by '=', in the order ID, StartDate, Cnt, WinCnt,
    /// LoseCnt, IsActive, EventValueString, ScriptId. For example, "2=100=3=2=1=1=x=s1" yields ID
    /// 2, StartDate 100, Cnt 3, WinCnt 2, LoseCnt 1, IsActive 1.
    /// </summary>
    public Dictionary<int, EventBattleDataStatus> getEventBattleStatusMap()
    {
        Dictionary<int, EventBattleDataStatus>  dataList = new Dictionary<int, EventBattleDataStatus>();
        string str = getEventBattleStatus();
        // string.Split keeps empty pieces, so an empty status or a doubled ':' produces an empty
        // record. That record goes through the same field-count check as the others.
        string[] statusArray = str.Split(new char[] { ':' });
        foreach (string onedToStr in statusArray )
        { 
            EventBattleDataStatus data = EventBattleDataStatus.create();
            List<string> status = StringUtil.toStringList(onedToStr, new char[] { '=' });
            // Records with fewer than eight fields are skipped silently. Fields past the eighth
            // are ignored, so EventValueString and ScriptId must not contain '=' or ':', or later
            // fields shift into the wrong slots.
            if (status.Count < 8)
            {
                continue;
            }

            // int.Parse throws FormatException on a non-numeric field, or OverflowException when
            // the value is out of int range. Either one aborts the whole parse, not just that
            // record.
            data.ID = int.Parse(status[0]);
            data.StartDate = int.Parse(status[1]);
            data.Cnt = int.Parse(status[2]);
            data.WinCnt = int.Parse(status[3]);
            data.LoseCnt = int.Parse(status[4]);
            data.IsActive = int.Parse(status[5]);
            data.EventValueString = status[6];
            data.ScriptId = status[7];
            // Dictionary.Add throws ArgumentException if two records share an ID, so the stored
            // string must hold each ID only once.
            dataList.Add(data.ID , data );

        }
        return dataList;
    }
    public void setEventBattleStatus(string liststr)
    {
        saveData.setGameData("system", "eventbattle", "status", "string", liststr);
    }
    /// <summary>
    /// Merges one record into the parsed map, replacing any record with the same ID and otherwise
    /// adding it, then re-serializes all records. data must not be null, because data.ID is read
    /// first.
    /// </summary>
    public void setEventBattleStatusById(EventBattleDataStatus data)
    {
        Dictionary<int, EventBattleDataStatus> dataList = getEventBattleStatusMap();

        if (dataList.ContainsKey(data.ID) )
        {
            dataList[data.ID] = data;
        }
        else
        {
            dataList.Add(data.ID, data);
        }

        // The full status string is rewritten here. Records skipped during parsing for having too
        // few fields are therefore dropped from storage by this write.
        setEventBattleStatus(getEventBattleStatusStringbyMap(dataList));
    }
    /// <summary>
    /// This is the inverse of getEventBattleStatusMap, using the same eight-field order. Each
    /// record is written from its own data.ID rather than from its dictionary key, and records
    /// appear in the order the dictionary enumerates its keys.
    /// </summary>
    public string getEventBattleStatusStringbyMap(Dictionary<int, EventBattleDataStatus> map)
    {
        string str = string.Empty;
        int cnt = 0;

        foreach (int key in map.Keys)
        { 
            EventBattleDataStatus data = map[key];

            // cnt only records whether a record has already been written. This puts ':' between
            // records but never before the first one; an empty map gives an empty string.
            if (cnt != 0)
            {
                str += ":";
            }
            str += data.ID + "="
                + data.StartDate + "="
                + data.Cnt + "="
                + data.WinCnt + "="
                + data.LoseCnt + "="
                + data.IsActive + "="
                + data.EventValueString + "="
                + data.ScriptId;
            cnt++;
        }
        // Logs the whole serialized status to the Unity console each time it is built, including
        // on every setEventBattleStatusById.
        Debug.Log("EventBattleStatus=\n" + str);

        return str;
    }

    public int getEventBattleId()
    {
        // The event battle data id is a single int, separate from the packed per-record status
        // list above.
        return saveData.getGameData("system", "eventbattle", "dataid", "int").getValueInt();
    }
    public void setEventBattleId(int id)
    {
        saveData.setGameData("system", "eventbattle", "dataid", "int", string.Empty + id);
    }
    public string getEventStatus()
    {
        return saveData.getGameData("system", "event", "status", "string").getValueString();
    }
    /// <summary>
    /// Event status is another indexed int list, and unwritten slots read as 0.
    /// </summary>
    public int getEventStatusById(int id)
    {
        string str = getEventStatus() ;
        List< int> list = StringUtil.toIntList(str, new char[] { ':' });
        if (id < list.Count)
        {
            return list[id] ;
        }
        return 0;

    }
    public void setEventStatus(string liststr)
    {
        saveData.setGameData("system", "event", "status", "string", liststr );
    }
    /// <summary>
    /// Pad-and-set update: stored "0:1" with id 3 and val 4 saves "0:1:0:4".
    /// </summary>
    public void setEventStatusById(int id, int val)
    {
        string str = getEventStatus() ;
        List< int> list = StringUtil.toIntList(str, new char[] { ':' });
        if (id < list.Count)
        {
            list[id] = val ;
        }
        else {
            for (int i = list.Count; i <= id; i++) {
                list.Add(0);
            }
            list[id] = val;
        }

        setEventStatus(StringUtil.toListString(list, ":"));
    }

    public int getEventCheckDate()
    {
        // The event check date is stored as int text under "event" beside the date and the
        // roulette fields.
        return saveData.getGameData("system", "event", "eventCheckDate", "int").getValueInt();
    }
    public void setEventCheckDate(int date)
    {
        saveData.setGameData("system", "event", "eventCheckDate", "int", string.Empty + date);
    }
    public int getRouletteNumber()
    {
        return saveData.getGameData("system", "event", "rouletteNumber", "int").getValueInt();
    }
    public void setRouletteNumber(int number)
    {
        // The roulette number and text are separate entries. Setting one leaves the other as it
        // was.
        saveData.setGameData("system", "event", "rouletteNumber", "int", string.Empty + number);
    }
    public string getRouletteText()
    {
        return saveData.getGameData("system", "event", "rouletteText", "string").getValueString();
    }
    public void setRouletteText(string text)
    {
        // string.Empty + text stores an empty string in place of null.
        saveData.setGameData("system", "event", "rouletteText", "string", string.Empty + text);
    }
    
    public int getBattleCount() {
        // These overall battle and win counters live under "system"/"user". They are distinct from
        // the tournament counters stored under "tournament".
        return saveData.getGameData("system", "user", "battleCount", "int").getValueInt();
    }
    public void setBattleCount( int cnt) {
        saveData.setGameData( "system", "user", "battleCount", "int", string.Empty + cnt);
    }
    public int getBattleWinCount() {
        return saveData.getGameData("system", "user", "battleWinCount", "int").getValueInt();
    }
    public void setBattleWinCount(int cnt) {
        saveData.setGameData( "system", "user", "battleWinCount", "int", string.Empty + cnt);
    }

    public int getGold() {
        return saveData.getGameData("system", "user", "gold", "int").getValueInt();
    }
    public void setGold(int gold)
    {
        // Overwrites the stored gold with no range check.
        saveData.setGameData("system", "user", "gold", "int", string.Empty + gold);
    }
    /// <summary>
    /// Read-add-write with no bounds: a negative add lowers gold and can take it below zero, so 30
    /// with add -50 stores "-20".
    /// </summary>
    public void addGold(int add)
    {
        int gold = getGold();
        gold += add;
        saveData.setGameData("system", "user", "gold", "int", string.Empty + gold);
    }

    public int getDate() {
        // This date is stored under the "event" key as int text, apart from the MB and ads dates.
        return saveData.getGameData("system", "event", "date", "int").getValueInt();
    }
    public void setDate(int date){
        saveData.setGameData( "system" , "event" , "date" , "int", string.Empty + date );
    }

    public string getEvent() {
         // The event name to load is stored under the "map" key as a plain string.
         return saveData.getGameData( "system", "map" , "loadEvent" , "string").getValueString();
    }
    public void setEvent( string eventName){
        saveData.setGameData( "system", "map", "loadEvent" , "string", eventName);
    }

    /// <summary>
    /// クワットマップ再開用マップ名
    /// </summary>
    /// <returns></returns>
    public string getQuartCheckPointMapName()
    {
        // The checkpoint map name and the checkpoint value below are separate strings under
        // "quartmap". Each setter stores its text verbatim.
        return saveData.getGameData("system", "quartmap", "checkpointMapName", "string").getValueString();
    }
    /// <summary>
    /// クワットマップ再開用マップ名
    /// </summary>
    /// <returns></returns>
    public void setQuartCheckPointMapName(string mapName)
    {
        saveData.setGameData("system", "quartmap", "checkpointMapName", "string", mapName);
    }
    /// <summary>
    /// クワットマップ再開用
    /// </summary>
    /// <returns></returns>
    public string getQuartCheckPoint()
    {
        return saveData.getGameData("system", "quartmap", "checkpoint", "string").getValueString();
    }
    /// <summary>
    /// クワットマップ再開用
    /// </summary>
    /// <returns></returns>
    public void setQuartCheckPoint(string pos)
    {
        saveData.setGameData("system", "quartmap", "checkpoint", "string", pos);
    }
    public bool isQuartUseFlag() {
        // Read through getValueBool, so the stored text must be the "True"/"False" form written by
        // setQuartUseFlag.
        return saveData.getGameData( "system" , "quartmap" , "QuartUseFlag" , "string").getValueBool() ;
    }
    public void setQuartUseFlag(bool flag ) {
        saveData.setGameData( "system" , "quartmap" , "QuartUseFlag" , "string" , flag + string.Empty );
    }
    public string getQuartMapName() {
        return saveData.getGameData( "system", "quartmap" , "MapName" , "string").getValueString();
    }
    public void setQuartMapName(  string mappos) {
        // Despite the parameter name, the value is saved to the MapName field as is.
        saveData.setGameData( "system", "quartmap" , "MapName" , "string" , mappos);
    }

    public string getQuartMapStartPos()
    {
        // The start position is stored as an opaque string. Nothing here parses it.
        return saveData.getGameData("system", "quartmap", "QuartMapStartPos", "string").getValueString();
    }
    public void setQuartMapStartPos(string mappos)
    {
        saveData.setGameData("system", "quartmap", "QuartMapStartPos", "string", mappos);
    }
    public bool isQuartEventFlag() {
        return saveData.getGameData( "system", "quartmap" , "QuartEventFlag" , "string").getValueBool();
    }
    public void setQuartEventFlag(  bool flag ) {
        saveData.setGameData( "system" , "quartmap" , "QuartEventFlag" , "string" , flag + string.Empty );
    }
    public int getQuartRandomEnemySize() {
        // The random enemy and item sizes are independent int entries under "quartmap".
        return saveData.getGameData( "system", "quartmap" , "randomEnemySize" , "int").getValueInt();
    }
    public void setQuartRandomEnemySize(  int size) {
        saveData.setGameData( "system", "quartmap" , "randomEnemySize" , "int" , string.Empty + size);
    }
    public int getQuartRandomItemSize() {
        return saveData.getGameData( "system", "quartmap" , "randomItemSize" , "int").getValueInt();
    }
    public void setQuartRandomItemSize(  int size) {
        saveData.setGameData( "system", "quartmap" , "randomItemSize" , "int" , string.Empty + size);
    }
    public int getQuartMapTime()
    {
        // The current time and MaxTime are stored separately. No relation between them is enforced
        // here.
        return saveData.getGameData("system", "quartmap", "time", "int").getValueInt();
    }
    public void setQuartMapTime(int time)
    {
        saveData.setGameData("system", "quartmap", "time", "int", string.Empty + time);
    }
    public int getQuartMapMaxTime()
    {

        return saveData.getGameData("system", "quartmap", "MaxTime", "int").getValueInt();
    }
    public void setQuartMapMaxTime(int time)
    {
        saveData.setGameData("system", "quartmap", "MaxTime", "int", string.Empty + time);
    }

    /// <summary>
    /// エネミーID
    /// </summary>
    /// <returns></returns>
    public int getBattleEnemyId() {
        // The battle setup values (enemy id, bgm, back sprite, online state) share the
        // "system"/"battle" key.
        return saveData.getGameData( "system", "battle" , "enemyId" , "int").getValueInt();
    }
    public void setBattleEnemyId(  int id) {
        saveData.setGameData( "system", "battle", "enemyId" , "int", string.Empty + id);
    }

    public string getBattleBGM() {
        return saveData.getGameData( "system", "battle" , "bgm" , "string").getValueString();
    }
    public void setBattleBGM(  string bgm ) {
        // string.Empty + bgm keeps a null bgm from being stored as null.
        saveData.setGameData( "system", "battle", "bgm" , "string", string.Empty + bgm);
    }

    public string getBattleBackSprite() {
        return saveData.getGameData( "system", "battle" , "backSprite" , "string").getValueString();
    }
    public void setBattleBackSprite(  string spriteName){
        saveData.setGameData( "system", "battle", "backSprite" , "string", string.Empty + spriteName);
    }

    /// <summary>
    /// The online state is stored as an int rather than a bool, so callers compare the number
    /// themselves.
    /// </summary>
    public int getBattleOnline() {
        return saveData.getGameData( "system", "battle" , "isOnline" , "int").getValueInt();
    }
    public void setBattleOnline(  int flag) {
        saveData.setGameData( "system", "battle", "isOnline" , "int", string.Empty + flag);
    }



    
    public string getMapBGM() {
        return saveData.getGameData( "system", "map" , "bgm" , "string").getValueString();
    }
    public void setMapBGM(  string bgm) {
        // The map bgm is passed through unchanged, unlike setBattleBGM, which concatenates with
        // string.Empty.
        saveData.setGameData( "system", "map", "bgm" , "string", bgm);
    }

    public int getBarDrinkCnt() {
        
        // The four bar counters are independent int entries under "system"/"bar", each with its
        // own get/set pair.
        return saveData.getGameData( "system" , "bar" , "drinkCnt" , "int").getValueInt();
    }
    public void setBarDrinkCnt(  int val) {
        saveData.setGameData( "system" , "bar" , "drinkCnt" , "int" , string.Empty + val);
    }
    public int getBarEatCnt() {
        
        return saveData.getGameData( "system" , "bar" , "eatCnt" , "int").getValueInt();
    }
    public void setBarEatCnt(  int val) {
        saveData.setGameData( "system" , "bar" , "eatCnt" , "int" , string.Empty + val);
    }
    public int getBarDekinCnt() {
        
        return saveData.getGameData( "system" , "bar" , "dekinCnt" , "int").getValueInt();
    }
    public void setBarDekinCnt(  int val) {
        saveData.setGameData( "system" , "bar" , "dekinCnt" , "int" , string.Empty + val);
    }
    public int getBarHukigen() {
        
        return saveData.getGameData( "system" , "bar" , "hukigen" , "int").getValueInt();
    }
    public void setBarHukigen(  int val) {
        saveData.setGameData( "system" , "bar" , "hukigen" , "int" , string.Empty + val);
    }
    public int getExpUp() {
        
        // expup is stored under the "battle" key, not under "bar" like the counters just above.
        return saveData.getGameData( "system" , "battle" , "expup" , "int").getValueInt();
    }
    public void setExpUp(  int val) {
        saveData.setGameData( "system" , "battle" , "expup" , "int" , string.Empty + val);
    }

    /// <summary>
    /// パラメータ補正リスト
    /// </summary>
    /// <returns></returns>
    public string getParamUpList()
    {
        // The raw stored list is parsed here and then padded before it is returned.
        string str = saveData.getGameData("system", "battle", "ParamUpList", "string").getValueString();
        List<int> list = StringUtil.toIntList(str, new char[] { ':' });

        // Pads with zeros to at least seven entries, so stored "2:1" is returned as
        // "2:1:0:0:0:0:0". The padding is only returned and is not written back.
        for (int i = list.Count; i < 7; i++)
        {
            list.Add(0);
        }
        str = StringUtil.toListString(list, ":");

        return str;
    }
    public int getParamUpListById(int id)
    {
        // Reads through the padded list, so any id from 0 to 6 is always in range. ids of 7 or
        // more return 0 unless the stored list is longer.
        string str = getParamUpList();
        List<int> list = StringUtil.toIntList(str, new char[] { ':' });
        if (id < list.Count)
        {
            return list[id];
        }
        return 0;

    }
    public void setParamUpList(string liststr)
    {
        saveData.setGameData("system", "battle", "ParamUpList", "string", liststr);
    }
    public void setParamUpListById(int id, int val)
    {
        // Starts from the padded list, so a write saves at least seven entries: stored "5" with id
        // 1 and val 3 saves "5:3:0:0:0:0:0".
        string str = getParamUpList();
        List<int> list = StringUtil.toIntList(str, new char[] { ':' });
        if (id < list.Count)
        {
            list[id] = val;
        }
        else
        {
            for (int i = list.Count; i <= id; i++)
            {
                list.Add(0);
            }
            list[id] = val;
        }

        setParamUpList(StringUtil.toListString(list, ":"));
    }

    /// <summary>
    /// 勝敗記録
    /// </summary>
    /// <returns></returns>
    public string getTournamentResult() {
        return saveData.getGameData( "system", "tournament" , "result" , "string").getValueString() ;
    }
    /// <summary>
    /// Parses the tournament result record into ints, one entry per appended result.
    /// </summary>
    public List< int> getTournamentResultToList() {
        string res = getTournamentResult();
        return StringUtil.toIntList( res , new char[] {':'});
    }
    public void setTournamentResult(  string liststr ) {
        saveData.setGameData( "system", "tournament" , "result" , "string", string.Empty + liststr);
    }
    /// <summary>
    /// Appends one result to the end of the stored list without checking for duplicates or limiting
    /// the length.
    /// </summary>
    public void addTournamentResult(  int result ) {
        List<int> list = getTournamentResultToList();
        list.Add( result );
        setTournamentResult( StringUtil.toListString( list , ":") );
    }

    /// <summary>
    /// プレイヤー左右
    /// </summary>
    /// <returns></returns>
    public int getTournamentPlayerLeftORRight() {
        // The player index is stored as an int. This class does not restrict its range.
        return saveData.getGameData( "system" , "tournament" , "playerindex" , "int").getValueInt();
    }
    public void setTournamentPlayerLeftORRight( int val) {
        saveData.setGameData( "system" , "tournament" , "playerindex" , "int", string.Empty + val);
    }
    /// <summary>
    /// プレイヤー勝敗
    /// </summary>
    /// <returns></returns>
    public int getTournamentBattleResult() {
        return saveData.getGameData( "system" , "tournament" , "playerresult" , "int").getValueInt();
    }
    public void setTournamentBattleResult( int val) {
        saveData.setGameData( "system" , "tournament" , "playerresult" , "int", string.Empty + val);
    }
    /// <summary>
    /// エネミー勝敗
    /// </summary>
    /// <returns></returns>
    public int getTournamentEnemyBattleResult() {
        return saveData.getGameData( "system" , "tournament" , "enemyresult" , "int").getValueInt();
    }
    public void setTournamentEnemyBattleResult(  int val) {
        saveData.setGameData( "system" , "tournament" , "enemyresult" , "int", string.Empty + val);
    }
    /// <summary>
    /// ラウンド
    /// </summary>
    /// <returns></returns>
    public int getTournamentRound() {
        return saveData.getGameData( "system" , "tournament" , "round" , "int").getValueInt();
    }
    public void setTournamentRound( int val) {
        saveData.setGameData( "system" , "tournament" , "round" , "int", string.Empty + val);
    }
    /// <summary>
    /// ナンバー
    /// </summary>
    /// <returns></returns>
    public int getTournamentNumber() {
        return saveData.getGameData( "system" , "tournament" , "number" , "int").getValueInt();
    }
    public void setTournamentNumber( int val) {
        saveData.setGameData( "system" , "tournament" , "number" , "int", string.Empty + val);
    }
    public int getTournamentDrawRound() {
        // The draw round, scroll round and scroll number are plain int entries under "tournament".
        // Nothing here relates them to getTournamentRound.
        return saveData.getGameData( "system" , "tournament" , "drawround" , "int").getValueInt();
    }
    public void setTournamentDrawRound( int val) {
        saveData.setGameData( "system" , "tournament" , "drawround" , "int", string.Empty + val);
    }
    public int getTournamentScrollRound() {
        return saveData.getGameData( "system" , "tournament" , "scrollround" , "int").getValueInt();
    }
    public void setTournamentScrollRound( int val) {
        saveData.setGameData( "system" , "tournament" , "scrollround" , "int", string.Empty + val);
    }
    public int getTournamentScrollNumber() {
        return saveData.getGameData( "system" , "tournament" , "scrollnumber" , "int").getValueInt();
    }
    public void setTournamentScrollNumber( int val) {
        saveData.setGameData( "system" , "tournament" , "scrollnumber" , "int", string.Empty + val);
    }
    public bool isTournamentBattlePlayerEnd() {
        // These tournament flags use the "True"/"False" text convention, written via string.Empty
        // + flag.
        return saveData.getGameData( "system" , "tournament" , "isBattleEnd" , "string").getValueBool();
    }
    public void setTournamentBattlePlayerEnd( bool flag) {
        saveData.setGameData( "system" , "tournament" , "isBattleEnd" , "string", string.Empty + flag);
    }
    public bool isTournamentStartEnd () {
        return saveData.getGameData( "system" , "tournament" , "isStartEnd" , "string").getValueBool();
    }
    public void setTournamentStartEnd(  bool flag ) {
        saveData.setGameData( "system" , "tournament" , "isStartEnd" , "string", string.Empty + flag);
    }
    /// <summary>
    /// 対戦状況
    /// </summary>
    /// <returns></returns>
    public int getTournamentMatchPhase () {
        // The match phase is stored as an int. The meaning of each value is decided by callers.
        return saveData.getGameData( "system" , "tournament" , "matchphase" , "int").getValueInt();
    }
    public void setTournamentMatchPhase( int val ) {
        saveData.setGameData( "system" , "tournament" , "matchphase" , "int", string.Empty + val);
    }
    /// <summary>
    /// 戦闘回数
    /// </summary>
    /// <returns></returns>
    public int getTournamentPlayerBattleCnt() {
        return saveData.getGameData( "system" , "tournament" , "playerbattlecnt" , "int").getValueInt();
    }
    public void setTournamentPlayerBattleCnt( int val ) {
        saveData.setGameData( "system" , "tournament" , "playerbattlecnt" , "int", string.Empty + val);
    }
    public int getTournamentPlayerBattleWinCnt() {
        return saveData.getGameData( "system" , "tournament" , "playerbattlewincnt" , "int").getValueInt();
    }
    public void setTournamentPlayerBattleWinCnt(  int val ) {
        saveData.setGameData( "system" , "tournament" , "playerbattlewincnt" , "int", string.Empty + val);
    }
    public int getTournamentPlayerBattleEXP () {
        // The tournament EXP is kept under the field name "battlewinexp", which differs from the
        // method name.
        return saveData.getGameData( "system" , "tournament" , "battlewinexp" , "int").getValueInt();
    }
    public void setTournamentPlayerBattleEXP( int val ) {
        saveData.setGameData( "system" , "tournament" , "battlewinexp" , "int", string.Empty + val);
    }

    /// <summary>
    /// 乱数種
    /// </summary>
    /// <returns></returns>
    public int getTournamentRandomSeed()
    {
        // This seed is kept under the tournament key, separate from the system RandomSeed, so
        // setting one leaves the other unchanged.
        return saveData.getGameData("system", "tournament", "RandomSeed", "int").getValueInt();
    }
    public void setTournamentRandomSeed(int seed)
    {
        saveData.setGameData("system", "tournament", "RandomSeed", "int", string.Empty +seed);
    }
    public string getTournamentWinnerName()
    {
        return saveData.getGameData("system", "tournament", "winnerName", "string").getValueString();
    }
    public void setTournamentWinnerName(string str)
    {
        // string.Empty + str stores an empty string when the name is null.
        saveData.setGameData("system", "tournament", "winnerName", "string", string.Empty + str);
    }

    public bool isClear()
    {
        // The clear flag sits in its own "clear" key and is read with getValueBool.
        return saveData.getGameData("system", "clear", "isClear", "string").getValueBool();
    }
    public void setClear(bool flag)
    {
        saveData.setGameData("system", "clear", "isClear", "string", string.Empty + flag);
    }

    public int getSendBossBattleDataDamege() {
        // The "lastbattle" entries hold a damage int and two strings, and are stored under their
        // own key.
        return saveData.getGameData( "system" , "lastbattle" , "Damege" , "int").getValueInt();
    }
    public void setSendBossBattleDataDamege(  int val) {
        saveData.setGameData( "system" , "lastbattle" , "Damege" , "int", string.Empty + val);
    }
    public string getSendBossBattleDataSkill() {
        // The field name "LEANIG_SKILL_LIST_STR" must match exactly between this getter and its
        // setter, because it is the lookup key.
        return saveData.getGameData( "system" , "lastbattle" , "LEANIG_SKILL_LIST_STR" , "string").getValueString();
    }
    public void setSendBossBattleDataSkill(  string val) {
        saveData.setGameData( "system" , "lastbattle" , "LEANIG_SKILL_LIST_STR" , "string"  , string.Empty + val);
    }
    public string getSendBossBattleDataParam() {
        return saveData.getGameData( "system", "lastbattle" , "PARAM_STR" , "string").getValueString();
    }
    public void setSendBossBattleDataParam(  string val) {
        saveData.setGameData( "system" , "lastbattle" , "PARAM_STR" , "string" , string.Empty + val);
    }

    /// <summary>
    /// キャラデータ
    /// </summary>
    /// <returns></returns>
    public CharaData createCharaData() {
        // Builds a fresh CharaData from the "user"/"charadata" entries, reading each scalar field
        // and rebuilding the parsed lists from their stored strings.
        CharaData charaData = CharaData.create();
        // The character record uses tag "user" rather than "system", so its field names cannot
        // collide with the system values above.
        string tag = "user";
        string key = "charadata";
        charaData.Name = saveData.getGameData( tag , key , "Name" , "string").getValueString();
        charaData.FilePath = saveData.getGameData( tag , key , "FilePath" , "string").getValueString();
        charaData.FilePath_Chara = saveData.getGameData( tag , key , "FilePath_Chara" , "string").getValueString();
        charaData.SpriteNum = saveData.getGameData( tag , key , "SpriteNum" , "int").getValueInt();
        charaData.MAX_HP = saveData.getGameData( tag , key , "MAX_HP" , "int").getValueInt();
        charaData.MAX_SP = saveData.getGameData( tag , key , "MAX_SP" , "int").getValueInt();
        charaData.HP = saveData.getGameData( tag , key , "HP" , "int").getValueInt();
        charaData.SP = saveData.getGameData( tag , key , "SP" , "int").getValueInt();
        charaData.ATK = saveData.getGameData( tag , key , "ATK" , "int").getValueInt();
        charaData.DEF = saveData.getGameData( tag , key , "DEF" , "int").getValueInt();
        charaData.SP_KAIHUKU = saveData.getGameData( tag , key , "SP_KAIHUKU" , "int").getValueInt();
        charaData.KAIHI= saveData.getGameData( tag , key , "KAIHI" , "int").getValueInt();
        charaData.HIT = saveData.getGameData( tag , key , "HIT" , "int").getValueInt();
        charaData.CRITICAL = saveData.getGameData( tag , key , "CRITICAL" , "int").getValueInt();
        charaData.EXP = saveData.getGameData( tag , key , "EXP" , "int").getValueInt();
        charaData.SKILL_LIST_STRING = saveData.getGameData( tag , key ,"SKILL_LIST_STRING" , "string").getValueString();
        // Each list is cleared before it is filled, so it holds only values parsed from the stored
        // string.
        charaData.SKILL_LIST.Clear() ;
        // Splitting on ':' and skipping empty pieces means "3::7" and a trailing ':' both still
        // give 3 and 7.
        foreach (string buf in charaData.SKILL_LIST_STRING.Split( new char[] { ':' })) {
            if (buf.Length > 0) {
                // int.Parse throws FormatException on a non-numeric piece, which aborts the whole
                // character load.
                charaData.SKILL_LIST.Add(int.Parse(buf));
            }
        }
        charaData.GET_SKILL_LIST_STRING = saveData.getGameData( tag , key , "GET_SKILL_LIST_STRING" , "string").getValueString();
        charaData.GET_SKILL_LIST.Clear() ;
        foreach (string buf in charaData.GET_SKILL_LIST_STRING.Split( new char[] { ':' })) {
            if (buf.Length > 0) {
                charaData.GET_SKILL_LIST.Add(int.Parse(buf));
            }
        }
        charaData.ITEM_LIST_STRING = saveData.getGameData( tag , key , "ITEM_LIST_STRING" , "string").getValueString();
        charaData.ITEM_LIST.Clear() ;
        foreach (string buf in charaData.ITEM_LIST_STRING.Split( new char[] { ':' })) {
            if (buf.Length > 0) {
                charaData.ITEM_LIST.Add(int.Parse(buf));
            }
        }
        charaData.GET_ITEM_LIST_STRING = saveData.getGameData( tag , key , "GET_ITEM_LIST_STRING" , "string").getValueString();
        charaData.GET_ITEM_LIST.Clear() ;
        foreach (string buf in charaData.GET_ITEM_LIST_STRING.Split( new char[] { ':' })) {
            if (buf.Length > 0) {
                charaData.GET_ITEM_LIST.Add(int.Parse(buf));
            }
        }
        charaData.LV_OF_SKILL_LIST_STRING = saveData.getGameData( tag , key , "LV_OF_SKILL_LIST_STRING" , "string").getValueString();
        charaData.LV_OF_SKILL_LIST.Clear() ;
        foreach (string buf in charaData.LV_OF_SKILL_LIST_STRING.Split( new char[] { ':' })) {
            if (buf.Length > 0) {
                charaData.LV_OF_SKILL_LIST.Add(int.Parse(buf));
            }
        }
        charaData.LV_OF_SKILL_EXP_LIST_STRING = saveData.getGameData( tag , key , "LV_OF_SKILL_EXP_LIST_STRING" , "string").getValueString();
        charaData.LV_OF_SKILL_EXP_LIST.Clear() ;
        foreach (string buf in charaData.LV_OF_SKILL_EXP_LIST_STRING.Split( new char[] { ':' })) {
            if (buf.Length > 0) {
                charaData.LV_OF_SKILL_EXP_LIST.Add(int.Parse(buf));
            }
        }
        charaData.CNT_TOTAL_USED_SP = saveData.getGameData( tag , key , "CNT_TOTAL_USED_SP" , "int").getValueInt();
        charaData.CNT_MAX_USED_SP = saveData.getGameData( tag , key , "CNT_MAX_USED_SP" , "int").getValueInt();
        charaData.CNT_TOTAL_DAMEGE = saveData.getGameData( tag , key , "CNT_TOTAL_DAMEGE" , "int").getValueInt();
        charaData.CNT_MAX_DAMEGE = saveData.getGameData( tag , key , "CNT_MAX_DAMEGE" , "int").getValueInt();
        charaData.CNT_TOTAL_DAMEGE_SP = saveData.getGameData( tag , key , "CNT_TOTAL_DAMEGE_SP" , "int").getValueInt();
        charaData.CNT_MAX_DAMEGE_SP = saveData.getGameData( tag , key , "CNT_MAX_DAMEGE_SP" , "int").getValueInt();
        charaData.CNT_HIT_FEINT = saveData.getGameData( tag , key , "CNT_HIT_FEINT" , "int").getValueInt();
        charaData.CNT_FEINT_KAIHI = saveData.getGameData( tag , key , "CNT_FEINT_KAIHI" , "int").getValueInt();
        charaData.CNT_HIT = saveData.getGameData( tag , key , "CNT_HIT" , "int").getValueInt();
        charaData.CNT_DIFENSE = saveData.getGameData( tag , key , "CNT_DIFENSE" , "int").getValueInt();
        charaData.CNT_DIFENSE_SPEED = saveData.getGameData( tag , key , "CNT_DIFENSE_SPEED" , "int").getValueInt();
        charaData.CNT_ATK = saveData.getGameData( tag , key , "CNT_ATK" , "int").getValueInt();
        charaData.CNT_ATK_FEINT = saveData.getGameData( tag , key , "CNT_ATK_FEINT" , "int").getValueInt();
        charaData.CNT_ATK_FEINT_SUCCESS = saveData.getGameData( tag , key , "CNT_ATK_FEINT_SUCCESS" , "int").getValueInt();
        charaData.CNT_ATK_TOTAL_DAMEGE = saveData.getGameData( tag , key , "CNT_ATK_TOTAL_DAMEGE" , "int").getValueInt();
        charaData.CNT_ATK_MAX_DAMEGE = saveData.getGameData( tag , key , "CNT_ATK_MAX_DAMEGE" , "int").getValueInt();
        charaData.CNT_ATK_TOTAL_DAMEGE_SP = saveData.getGameData( tag , key , "CNT_ATK_TOTAL_DAMEGE_SP" , "int").getValueInt();
        charaData.CNT_ATK_MAX_DAMEGE_SP = saveData.getGameData( tag , key , "CNT_ATK_MAX_DAMEGE_SP" , "int").getValueInt();
        charaData.CNT_HIT_BYSPEED_STRING = saveData.getGameData( tag , key , "CNT_HIT_BYSPEED_STRING" , "string").getValueString();
        // The by-speed counts are parsed by StringUtil.toIntList rather than the inline loop
        // above, and the list it returns is assigned directly.
        charaData.CNT_HIT_BYSPEED = StringUtil.toIntList( charaData.CNT_HIT_BYSPEED_STRING , new char[] { ':'});
        charaData.CNT_DIFENSE_BYSPEED_STRING = saveData.getGameData( tag , key , "CNT_DIFENSE_BYSPEED_STRING" , "string").getValueString();
        charaData.CNT_DIFENSE_BYSPEED = StringUtil.toIntList( charaData.CNT_DIFENSE_BYSPEED_STRING, new char[] { ':' });
        charaData.CNT_HIT_FEINT_BYSPEED_STRING = saveData.getGameData( tag , key , "CNT_HIT_FEINT_BYSPEED_STRING" , "string").getValueString();
        charaData.CNT_HIT_FEINT_BYSPEED = StringUtil.toIntList( charaData.CNT_HIT_FEINT_BYSPEED_STRING, new char[] { ':' });
        charaData.CNT_FEINT_KAIHI_BYSPEED_STRING = saveData.getGameData( tag , key , "CNT_FEINT_KAIHI_BYSPEED_STRING" , "string").getValueString();
        charaData.CNT_FEINT_KAIHI_BYSPEED = StringUtil.toIntList( charaData.CNT_FEINT_KAIHI_BYSPEED_STRING, new char[] { ':' });
        // AI_ANALYSIS_STRING and, below, Growth_OF_SKILL_LIST_STRING are kept only as text.
        // Nothing here parses them.
        charaData.AI_ANALYSIS_STRING = saveData.getGameData( tag , key , "AI_ANALYSIS_STRING" , "string").getValueString();
        charaData.Growth_HP = saveData.getGameData( tag , key , "Growth_HP" , "int").getValueInt();
        charaData.Growth_ATK = saveData.getGameData( tag , key , "Growth_ATK" , "int").getValueInt();
        charaData.Growth_DEF = saveData.getGameData( tag , key , "Growth_DEF" , "int").getValueInt();
        charaData.Growth_HIT = saveData.getGameData( tag , key , "Growth_HIT" , "int").getValueInt();
        charaData.Growth_KAIHI = saveData.getGameData( tag , key , "Growth_KAIHI" , "int").getValueInt();
        charaData.Growth_SP_KAIHUKU = saveData.getGameData( tag , key , "Growth_SP_KAIHUKU" , "int").getValueInt();
        charaData.Growth_CRITICAL = saveData.getGameData( tag , key , "Growth_CRITICAL" , "int").getValueInt();
        charaData.Growth_OF_SKILL_LIST_STRING = saveData.getGameData( tag , key , "Growth_OF_SKILL_LIST_STRING" , "string").getValueString();
        charaData.Rank = saveData.getGameData(tag, key, "Rank" , "int").getValueInt();
        charaData.RankPoint = saveData.getGameData(tag, key, "RankPoint" , "int").getValueInt();
        // Legend is stored as "True"/"False" text under type name "string" and read with
        // getValueBool, like the system flags.
        charaData.Legend = saveData.getGameData(tag, key, "Legend" , "string").getValueBool();

        return charaData;
    }
    public void setCharaData(CharaData cd) {
        // Writes every field that createCharaData reads, under the same tag and key, so the two
        // round-trip a character. For the lists, only the *_STRING members are written, so what
        // gets saved is whatever those members hold at the time of the call.
        string tag = "user";
        string key = "charadata";
        // String fields such as Name and the file paths are passed through without concatenation,
        // so a null value reaches setGameData as null.
        saveData.setGameData( tag , key , "Name" , "string", cd.Name) ;
        saveData.setGameData( tag , key , "FilePath" , "string", cd.FilePath) ;
        saveData.setGameData( tag , key , "FilePath_Chara" , "string", cd.FilePath_Chara) ;
        saveData.setGameData( tag , key , "SpriteNum" , "int", cd.SpriteNum + string.Empty) ;
        saveData.setGameData( tag , key , "MAX_HP" , "int", cd.MAX_HP + string.Empty) ;
        saveData.setGameData( tag , key , "MAX_SP" , "int", cd.MAX_SP + string.Empty) ;
        saveData.setGameData( tag , key , "HP" , "int", cd.HP + string.Empty) ;
        saveData.setGameData( tag , key , "SP" , "int", cd.SP + string.Empty) ;
        saveData.setGameData( tag , key , "ATK" , "int", cd.ATK + string.Empty) ;
        saveData.setGameData( tag , key , "DEF" , "int", cd.DEF + string.Empty) ;
        saveData.setGameData( tag , key , "SP_KAIHUKU" , "int", cd.SP_KAIHUKU + string.Empty) ;
        saveData.setGameData( tag , key , "KAIHI" , "int", cd.KAIHI + string.Empty) ;
        saveData.setGameData( tag , key , "HIT" , "int", cd.HIT + string.Empty) ;
        saveData.setGameData( tag , key , "CRITICAL" , "int", cd.CRITICAL + string.Empty) ;
        saveData.setGameData( tag , key , "EXP" , "int", cd.EXP + string.Empty) ;
        saveData.setGameData( tag , key , "SKILL_LIST_STRING" , "string", cd.SKILL_LIST_STRING) ;
        saveData.setGameData( tag , key , "GET_SKILL_LIST_STRING" , "string", cd.GET_SKILL_LIST_STRING) ;
        saveData.setGameData( tag , key , "ITEM_LIST_STRING" , "string", cd.ITEM_LIST_STRING) ;
        saveData.setGameData( tag , key , "GET_ITEM_LIST_STRING" , "string", cd.GET_ITEM_LIST_STRING) ;
        saveData.setGameData( tag , key , "LV_OF_SKILL_LIST_STRING" , "string", cd.LV_OF_SKILL_LIST_STRING) ;
        saveData.setGameData( tag , key , "LV_OF_SKILL_EXP_LIST_STRING" , "string", cd.LV_OF_SKILL_EXP_LIST_STRING) ;
        saveData.setGameData( tag , key , "CNT_TOTAL_USED_SP" , "int", cd.CNT_TOTAL_USED_SP + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_MAX_USED_SP" , "int", cd.CNT_MAX_USED_SP + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_TOTAL_DAMEGE" , "int", cd.CNT_TOTAL_DAMEGE + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_MAX_DAMEGE" , "int", cd.CNT_MAX_DAMEGE + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_TOTAL_DAMEGE_SP" , "int", cd.CNT_TOTAL_DAMEGE_SP + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_MAX_DAMEGE_SP" , "int", cd.CNT_MAX_DAMEGE_SP + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_HIT_FEINT" , "int", cd.CNT_HIT_FEINT + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_FEINT_KAIHI" , "int", cd.CNT_FEINT_KAIHI + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_HIT" , "int", cd.CNT_HIT + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_DIFENSE" , "int", cd.CNT_DIFENSE + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_DIFENSE_SPEED" , "int", cd.CNT_DIFENSE_SPEED + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_ATK" , "int", cd.CNT_ATK + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_ATK_FEINT" , "int", cd.CNT_ATK_FEINT + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_ATK_FEINT_SUCCESS" , "int", cd.CNT_ATK_FEINT_SUCCESS + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_ATK_TOTAL_DAMEGE" , "int", cd.CNT_ATK_TOTAL_DAMEGE + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_ATK_MAX_DAMEGE" , "int", cd.CNT_ATK_MAX_DAMEGE + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_ATK_TOTAL_DAMEGE_SP" , "int", cd.CNT_ATK_TOTAL_DAMEGE_SP + string.Empty) ;
        saveData.setGameData( tag , key , "CNT_ATK_MAX_DAMEGE_SP" , "int", cd.CNT_ATK_MAX_DAMEGE_SP + string.Empty) ;
        // ToString() on a string returns the same text. Unlike string.Empty + value, it throws
        // NullReferenceException on null, so these members must be set before saving.
        saveData.setGameData( tag , key , "CNT_HIT_BYSPEED_STRING" , "string", cd.CNT_HIT_BYSPEED_STRING.ToString()) ;
        saveData.setGameData( tag , key , "CNT_DIFENSE_BYSPEED_STRING" , "string", cd.CNT_DIFENSE_BYSPEED_STRING.ToString()) ;
        saveData.setGameData( tag , key , "CNT_HIT_FEINT_BYSPEED_STRING" , "string", cd.CNT_HIT_FEINT_BYSPEED_STRING.ToString()) ;
        saveData.setGameData( tag , key , "CNT_FEINT_KAIHI_BYSPEED_STRING" , "string", cd.CNT_FEINT_KAIHI_BYSPEED_STRING.ToString()) ;
        saveData.setGameData( tag , key , "AI_ANALYSIS_STRING" , "string", cd.AI_ANALYSIS_STRING.ToString()) ;
        saveData.setGameData( tag , key , "Growth_HP" , "int", cd.Growth_HP + string.Empty) ;
        saveData.setGameData( tag , key , "Growth_ATK" , "int", cd.Growth_ATK + string.Empty) ;
        saveData.setGameData( tag , key , "Growth_DEF" , "int", cd.Growth_DEF + string.Empty) ;
        saveData.setGameData( tag , key , "Growth_HIT" , "int", cd.Growth_HIT + string.Empty) ;
        saveData.setGameData( tag , key , "Growth_KAIHI" , "int", cd.Growth_KAIHI + string.Empty) ;
        saveData.setGameData( tag , key , "Growth_SP_KAIHUKU" , "int", cd.Growth_SP_KAIHUKU + string.Empty) ;
        saveData.setGameData( tag , key , "Growth_CRITICAL" , "int", cd.Growth_CRITICAL + string.Empty) ;
        saveData.setGameData( tag , key , "Growth_OF_SKILL_LIST_STRING" , "string", cd.Growth_OF_SKILL_LIST_STRING) ;
        saveData.setGameData(tag, key, "Rank", "int", cd.Rank+string.Empty );
        saveData.setGameData(tag, key, "RankPoint", "int", cd.RankPoint + string.Empty);
        // Legend goes through flag + string.Empty, storing "True" or "False" for createCharaData
        // to read back with getValueBool.
        saveData.setGameData(tag, key, "Legend", "string", cd.Legend+string.Empty );
    }

    
}
