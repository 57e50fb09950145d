/*
 * Save slot kept as encrypted JSON in a file named data_<id> under persistentDataPath/save, with
 * GameData values in a three-level dictionary keyed by data type, data name and value name. load
 * decrypts and parses an existing file; when there is none it builds defaults that depend on the
 * id and saves them. For ids 0 to 9999 it then adds any InitData entries the slot lacks.
 * getGameData and setGameData create missing levels on demand, isGameData checks without creating
 * anything, and clearGameData removes one value or a whole level with "*".
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using LitJson;


/// <summary>
/// セーブデータ
/// </summary>
[Serializable]
public class SaveData
{
	/// <summary>
	/// Slot number; save() builds the file name from it, so it must be set before saving.
	/// </summary>
	public int ID;

	public bool useFlag = false;

	public Dictionary<string,Dictionary<string,Dictionary<string,GameData>>> gameData = new Dictionary<string, Dictionary<string, Dictionary<string, GameData>>>(); 

	/// <summary>
	/// セーブデータをID指定で取得
	/// </summary>
	/// <returns>The save data.</returns>
	/// <param name="id">Id.</param>
	public static SaveData load(int id){

		string filePathStr = getFilePath ("data_" + id);
		FileStream fileStream = null;
		BinaryReader reader = null;
		
		// Starts as an empty object with the ID set, and this object is returned if the read fails
		// with an IOException.
		SaveData data = new SaveData ();
		data.ID = id;
		try{
			// ロード
			if (File.Exists (filePathStr)) {
				fileStream = new FileStream (filePathStr, FileMode.Open, FileAccess.Read);
				reader = new BinaryReader (fileStream);

				if(reader!=null)
				{
					// The file holds one length-prefixed string, which is decrypted with the
					// default salt before LitJson parses it.
					string data_str = DataEncryptionUtil.DecryptString(reader.ReadString());

					
					// The parsed object replaces data, so on this path ID comes from the file's
					// JSON rather than from the id argument.
					data = LitJson.JsonMapper.ToObject<SaveData>(data_str);
				}
			}else{
				// Ids other than -999 below 10000, negative ones included, get a copy of InitData;
				// ids of 10000 and up start with only an empty system/chara/battlelog string.
				if(id!=-999)
				{
					if(id<10000){
						data = data.createInitData();
					}else{
						data.setGameData("system","chara","battlelog","string",string.Empty);
					}

				}

				// Slot -999 gets option defaults: battleActionWait is stored as the string "True"
				// from bool.ToString, and GameTimeSpeed as int 0 after parsing "0".
				if(id==-999){
					data.setGameData("system","option","battleActionWait","string",(true).ToString());
					data.setGameData("system","option","GameTimeSpeed","int",string.Empty+0);


				}
				// ID is set again because createInitData returns a newly parsed object; the save
				// then writes the encrypted file, so the next load reads it.
				data.ID = id;
				data.save();
			}
		} catch(IOException e) {
			Debug.Log("load error:" + e.Message);
			return data;	
		} finally {
			if( reader != null ) {
				reader.Close();
			}
			if(fileStream != null){
				fileStream.Close();
			}

		}
		// Only ids 0 to 9999 are merged with InitData; e.g. 42 is merged, while 10000 and -999 are
		// not.
		if (id >= 0 && id < 10000) {
			data.checkUpdateInitData ();
		}
		return data;
	}

	/// <summary>
	/// セーブ
	/// </summary>
	public void save(){
		
		if (!Directory.Exists(getFilePath(string.Empty))) {
			Directory.CreateDirectory(getFilePath(string.Empty));
		}
		
		// The whole object, ID and useFlag included, is serialized and then encrypted with the
		// default salt, which matches what load decrypts.
		string jsonStr = LitJson.JsonMapper.ToJson(this);
		
		string path = getFilePath("data_" + ID);
		
		FileUtil.writeText(path, DataEncryptionUtil.EncryptString(jsonStr));
	}

	/// <summary>
	/// セーブデータ消去
	/// </summary>
	public static void delete(int id){
		string filePathStr = getFilePath ("data_" + id);
		if (File.Exists (filePathStr)) {
			File.Delete(filePathStr);
		}

	}
	
	/// <summary>
	/// フルパスの取得
	/// </summary>
	/// <returns>The file path.</returns>
	/// <param name="fileName">File name.</param>
	private static string getFilePath(string fileName){
		// All slots share one folder; e.g. id 3 maps to persistentDataPath/save/data_3.
		return Application.persistentDataPath + "/save/" + fileName;
	}
	
	/// <summary>
	/// Writes the InitData text to the slot file without encryption, then parses it; the save()
	/// call that follows in load overwrites the file with the encrypted form.
	/// </summary>
	private SaveData createInitData(){
		
		
		if (!Directory.Exists (getFilePath(string.Empty))) {
			Directory.CreateDirectory (getFilePath(string.Empty));
		}
		
		string data = FileUtil.readText ("data/InitData");
		
		string path = getFilePath("data_" + ID);
		
		FileUtil.writeText (path,data);
		return LitJson.JsonMapper.ToObject<SaveData>(data);
		
	}
	
	/// <summary>
	/// Parses InitData without touching disk; checkUpdateInitData uses it as the reference set.
	/// </summary>
	private SaveData loadInitData(){
		string data = FileUtil.readText ("data/InitData");
		return LitJson.JsonMapper.ToObject<SaveData>(data);
		
		
	}
	
	/// <summary>
	/// ゲームデータを値の名前指定で取得
	/// </summary>
	/// <returns>The game data.</returns>
	/// <param name="datatype">Data type.</param>
	public GameData getGameData(string datatype,string dataName,string valueName,string valueType)
	{
		GameData data = null;
		Dictionary<string,Dictionary<string,GameData>> table = null;
		// Reading also writes: each missing level is created, and a missing value is added with an
		// empty string or 0 by type, while other type names get no value set.
		if(!gameData.TryGetValue(datatype,out table)){
			table = new Dictionary<string, Dictionary<string, GameData>>();
			gameData.Add(datatype,table);
		}
		Dictionary<string,GameData> valueTable = null;
		if(!table.TryGetValue(dataName,out valueTable)){
			valueTable = new Dictionary<string, GameData>();
			table.Add(dataName,valueTable);
		}
		if(!valueTable.TryGetValue(valueName,out data)){
			data = new GameData();
			data.type = valueType;
			data.name = valueName;
			if("string".Equals(data.type)){
				data.setValueString(string.Empty);
			}else if("int".Equals(data.type)){
				data.setValueInt(0);
			}
			valueTable.Add(data.name,data);
			Debug.Log("value not found... created:" + data.name + "," + data.type);
		}
		return data;
	}
	
	/// <summary>
	/// Returns true only when all three keys exist and the stored type equals valueType; it never
	/// creates entries.
	/// </summary>
	public bool isGameData(string datatype,string dataName,string valueName,string valueType)
	{
		GameData data = null;
		Dictionary<string,Dictionary<string,GameData>> table = null;
		if(!gameData.TryGetValue(datatype,out table)){
			return false;
		}
		Dictionary<string,GameData> valueTable = null;
		if(!table.TryGetValue(dataName,out valueTable)){
			return false;
		}
		if(!valueTable.TryGetValue(valueName,out data)){
			return false;
		}
		
		if(!valueType.Equals(data.type)){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// ゲームデータを設定
	/// </summary>
	public void setGameData(string datatype,string dataName,string valueName,string valueType,string value)
	{
		GameData data = null;
		Dictionary<string,Dictionary<string,GameData>> table = null;
		if(!gameData.TryGetValue(datatype,out table)){
			table = new Dictionary<string, Dictionary<string, GameData>>();
			gameData.Add(datatype,table);
		}
		Dictionary<string,GameData> valueTable = null;
		if(!table.TryGetValue(dataName,out valueTable)){
			valueTable = new Dictionary<string, GameData>();
			table.Add(dataName,valueTable);
		}
		if(!valueTable.TryGetValue(valueName,out data)){
			data = new GameData();
			data.type = valueType;
			data.name = valueName;
			valueTable.Add(data.name,data);
		}
		// An existing entry is retyped to valueType. For "int", the value must pass int.Parse or a
		// FormatException is thrown; other type names store no value.
		data.type = valueType;
		data.name = valueName;
		if("string".Equals(data.type)){
			data.setValueString(value);
		}else if("int".Equals(data.type)){
			data.setValueInt(int.Parse(value));
		}
		
	}
	
	/// <summary>
	/// ゲームデータを消去
	/// </summary>
	public void clearGameData(string datatype,string dataName,string valueName)
	{
		GameData data = null;
		Dictionary<string,Dictionary<string,GameData>> table = null;
		if(!gameData.TryGetValue(datatype,out table)){
			return;
		}
		// "*" as dataName drops the whole data type, and "*" as valueName drops the whole data
		// name; otherwise one value is removed, and a missing key just returns.
		if("*".Equals(dataName)){
			table.Clear();
			gameData.Remove(datatype);
			return;
		}
		Dictionary<string,GameData> valueTable = null;
		if(!table.TryGetValue(dataName,out valueTable)){
			return;
		}
		if("*".Equals(valueName)){
			valueTable.Clear();
			table.Remove(dataName);
			return;
		}
		if(!valueTable.TryGetValue(valueName,out data)){
			return;
		}
		valueTable.Remove(valueName);
	}
	
	/// <summary>
	/// Adds every InitData entry that is missing here or stored under a different type, copying its
	/// type and value; entries already present with the same type keep their saved value. The
	/// changes stay in memory until save() is called.
	/// </summary>
	private void checkUpdateInitData(){
		SaveData initData = this.loadInitData();
		
		foreach(string key in initData.gameData.Keys){
			Dictionary<string,Dictionary<string,GameData>> dictionary1 = initData.gameData[key];
			foreach(string key2 in dictionary1.Keys){
				Dictionary<string,GameData> dictionary2 = dictionary1[key2];
				foreach(string key3 in dictionary2.Keys){
					GameData data = dictionary2[key3];
					string type = data.type;
					if(! this.isGameData(key,key2,key3,type)){
						this.setGameData(key,key2,key3,type,data.value);
					}
				}
			}
		}
		
	}
}
