/*
 * Keeps the battle log list as JSON text in a save slot 10000 above the current data ID, under the
 * game-data keys system, chara, battlelog, string. Each method loads that slot, parses the stored
 * text, or starts an empty list when the text is empty. addLog and setResultLog then write the
 * list back and return the SaveData to their callers. setResultLog fills in the Result of the
 * entry that addLog appended last.
 */
using System.Collections.Generic;
using System;
using LitJson;

    public class SaveLogData{
    public List<CharaDataLog> logList = new List<CharaDataLog>();

    public SaveLogData() {

    }

    public static SaveData addLog(int nowdataId, CharaDataLog data) {
        // For nowdataId 3 this is slot 10003.
        SaveData save = SaveData.load(nowdataId + 10000);
        
        string jsoncharaLogData = save.getGameData("system", "chara", "battlelog", "string").getValueString();
        SaveLogData toSaveData = null;
        if (!string.Empty.Equals(jsoncharaLogData)) {
            toSaveData = JsonMapper.ToObject<SaveLogData>(jsoncharaLogData);
        } else {
            toSaveData = new SaveLogData();
        }
        toSaveData.logList.Add(data);

        save.setGameData("system", "chara", "battlelog", "string", JsonMapper.ToJson(toSaveData));
       
        return save;
    }

    public static SaveData setResultLog(int nowdataId, int result) {
        SaveData save = SaveData.load(nowdataId + 10000);

        string jsoncharaLogData = save.getGameData("system", "chara", "battlelog", "string").getValueString();
        SaveLogData toSaveData = null;
        if (!string.Empty.Equals(jsoncharaLogData)) {
            toSaveData = JsonMapper.ToObject<SaveLogData>(jsoncharaLogData);
        } else {
            toSaveData = new SaveLogData();
        }
        // Uses the newest entry, so addLog must run first; on an empty log the index is -1 and
        // this throws.
        toSaveData.logList[toSaveData.logList.Count - 1].Result = result;

        save.setGameData("system", "chara", "battlelog", "string", JsonMapper.ToJson(toSaveData));
        
        return save;
    }

    public static SaveLogData loadSaveLogData(int nowdataId) {
        SaveData save = SaveData.load(nowdataId + 10000);
        string jsoncharaLogData = save.getGameData("system", "chara", "battlelog", "string").getValueString();
        SaveLogData toSaveLogData = null;
        if (!string.Empty.Equals(jsoncharaLogData)) {
            toSaveLogData = JsonMapper.ToObject<SaveLogData>(jsoncharaLogData);
        } else {
            toSaveLogData = new SaveLogData();
        }
        return toSaveLogData;
    }
}
