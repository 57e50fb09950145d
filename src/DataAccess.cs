/*
 * Generic loader and saver for table files. The field list, given directly or read from a CSV
 * header row, becomes a name-to-name map that configures a CSVReader or CSVWriter for one file.
 * Reading resolves className by reflection and calls that type's static parameterless create once
 * per row, and the reader fills each new object. The read steps (init, per-line read, key check,
 * close) are public, so a caller can drive the same sequence one step at a time. Writing runs in a
 * fixed order: header, every item, writeChash, writeHeadersKey, then close. getDataMap and
 * getDataMapKeyInt index the loaded list by a named property.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;


/// <summary>
/// 各データテーブルクラスの土台
/// </summary>
[Serializable]
public class DataAccess<T>
{
	/// <summary>
	/// Passed to FileUtil.readCSV and to the reader and writer init calls; the three-argument
	/// header constructor always sets it to false.
	/// </summary>
	public bool quartdelete;
	/// <summary>
	/// Type name resolved with Type.GetType in getDataInit; it must name a type that has a public
	/// static parameterless create method.
	/// </summary>
	public string className = string.Empty;
	/// <summary>
	/// Comma-separated field names; getMap turns each one into a key mapped to itself.
	/// </summary>
	public string dataFieldStr = string.Empty;
	public string dataFilePath = string.Empty;
	/// <summary>
	/// Chooses ReaderType.Resource over ReaderType.Data for reading only; the writer path never
	/// reads it.
	/// </summary>
	public bool useResource = true;

	/// <summary>
	/// コンストラクタ：フィールドを文字列で指定
	/// </summary>
	/// <param name="filed">Filed.</param>
	public DataAccess(string classname, string filed, string filepath, bool useResource)
	{
		this.className = classname;
		this.dataFieldStr = filed;
		this.dataFilePath = filepath;
		this.quartdelete = false;
		this.useResource = useResource;
	}

	/// <summary>
	/// コンストラクタ：フィールドをヘッダーから取得
	/// </summary>
	/// <param name="filepath">Filepath.</param>
	public DataAccess(string classname,string filepath, bool useResource)
	{
		this.className = classname;
		this.dataFieldStr = string.Empty;
		this.quartdelete = false;
		this.useResource = useResource;
		
		// Row 0 of the CSV is taken as the header, and empty cells are skipped, e.g. cells a, b,
		// (empty), c give "a,b,c".
		string[]  headers = FileUtil.readCSV(filepath,false)[0];
		for (int i = 0;i < headers.Length;i++){
			string data = headers[i];
			if (data.Length > 0) {
				if (i>=1){
					this.dataFieldStr += ",";
				}
				this.dataFieldStr += data;
			}
		}
		this.dataFilePath = filepath;	
	}
	
	/// <summary>
	/// コンストラクタ：フィールドをヘッダーから取得　暗号化ファイル対応
	/// </summary>
	/// <param name="filepath">Filepath.</param>
	public DataAccess(string classname,string filepath,bool quartdelete,  bool useResource)
	{
		this.className = classname;
		this.dataFieldStr = string.Empty;
		this.quartdelete = quartdelete;
		this.useResource = useResource;
		
		// Same header parsing as the constructor above, except readCSV and all later reads and
		// writes use the caller's quartdelete value.
		string[]  headers = FileUtil.readCSV(filepath, quartdelete)[0];
		for (int i = 0;i < headers.Length;i++){
			string data = headers[i];
			if (data.Length > 0) {
				if (i>=1){
					this.dataFieldStr += ",";
				}
				this.dataFieldStr += data;
			}
		}
		this.dataFilePath = filepath;	
	}
	
	/// <summary>
	/// データ取得
	/// </summary>
	/// <returns>The data.</returns>
	public List<T> getData(){
		Dictionary<string,string> map = null;
		CSVReader<T> reader = null;
		List<T> dataList = null;
		MethodInfo miCreate = null;
		int lineCnt = 0;
		getDataInit(ref reader,ref dataList,ref map,ref miCreate, ref lineCnt);

		// 1行ずつデータ取得
		for (int i = 0; i < lineCnt - 1; i++) {
			getDataLeadLine(ref reader,ref dataList,ref miCreate, i);
		}
		
		return dataList;
	}

	/// <summary>
	/// リーダー初期化
	/// </summary>
	/// <param name="reader">Reader.</param>
	/// <param name="dataList">Data list.</param>
	/// <param name="map">Map.</param>
	/// <param name="mi">Mi.</param>
	/// <param name="lineCnt">Line count.</param>
	public void getDataInit(ref CSVReader<T> reader,ref List<T> dataList,ref Dictionary<string,string> map,ref MethodInfo mi, ref int lineCnt)
	{
		map = this.getMap(this.dataFieldStr);
		reader = new CSVReader<T>(useResource?CSVReader<T>.ReaderType.Resource:CSVReader<T>.ReaderType.Data);
                reader.init(map, this.dataFilePath, quartdelete);
		dataList = new List<T>();
		// Type.GetType returns null for a name it cannot resolve, and the GetMethod call then
		// throws.
		mi = Type.GetType(this.className).GetMethod("create");
		lineCnt = reader.getLineCount();
	}
	
	/// <summary>
	/// 1行取得し、リストに登録
	/// </summary>
	/// <returns>The data lead line.</returns>
	/// <param name="reader">Reader.</param>
	/// <param name="dataList">Data list.</param>
	/// <param name="mi">Mi.</param>
	public T getDataLeadLine(ref CSVReader<T> reader,ref List<T> dataList,ref MethodInfo mi,int cnt)
	{
		
		// create is static, so Invoke gets a null target and an empty argument array; each row
		// gets a fresh object for readLine to fill.
		T data = (T)mi.Invoke(null,new System.Object[]{});
		
		reader.readLine(data,cnt);
		dataList.Add(data);
		return data;
	}
	
	/// <summary>
	/// キー項目がノーマルかのチェック
	/// </summary>
	public bool getDataCheckNormal(ref CSVReader<T> reader)
	{
		return reader.checkHeadersKey();
	}
	
	/// <summary>
	/// 最後に必ずクローズ
	/// </summary>
	public void getDataClose(ref CSVReader<T> reader)
	{
		reader.close();
	}

	/// <summary>
	/// 書き込み
	/// </summary>
	/// <param name="dataList">Data list.</param>
	public void setData(List<T> dataList)
	{
		Dictionary<string,string> map = null;
		CSVWriter<T> writer = null;
		
		// The order matters: the header first, then one line per item, then writeChash and
		// writeHeadersKey, with close last.
		setDataInit(ref writer,ref map);
		setDataWriteHeader(ref writer);
		
		for (int i = 0; i < dataList.Count; i++) {
			setDataWriteLine(ref writer,dataList[i]);
		}
		
		setDataWriteChash(ref writer);
		setDataWriteKey(ref writer);
		setDataClose(ref writer);
	}
	
	public void setDataInit(ref CSVWriter<T> writer,ref Dictionary<string,string> map)
	{
		map = this.getMap(this.dataFieldStr);
		writer  = new CSVWriter<T>();
		writer.init(map,this.dataFilePath,quartdelete);
	}
	
	public void setDataWriteHeader(ref CSVWriter<T> writer)
	{
		writer.writeHeader();
	}
	
	public void setDataWriteLine(ref CSVWriter<T> writer,T data)
	{
		
		writer.writeLine(data);
	}
	
	public void setDataWriteChash(ref CSVWriter<T> writer)
	{
		writer.writeChash();
	}
	
	public void setDataWriteKey(ref CSVWriter<T> writer)
	{
		writer.writeHeadersKey();
	}
	
	public void setDataClose(ref CSVWriter<T> writer)
	{
		writer.close();
	}
	
	/// <summary>
	/// データ取得 Map stringキー
	/// </summary>
	/// <returns>The data map.</returns>
	public Dictionary<string,T> getDataMap(string keyField){
		Dictionary<string,T> map = new Dictionary<string,T>();
		List<T> dataList = this.getData();
		foreach(T data in dataList){
			// The property is looked up on each item's runtime type, and its value must be a
			// string; a repeated key makes Add throw.
			PropertyInfo pi = data.GetType().GetProperty(keyField);
			string key = (string)pi.GetValue(data,null);
			
			map.Add(key,data);
		}
		return map;
	}
	/// <summary>
	/// データ取得 Mapintキー
	/// </summary>
	/// <returns>The data map.</returns>
	public Dictionary<int,T> getDataMapKeyInt(string keyField){
		Dictionary<int,T> map = new Dictionary<int,T>();
		List<T> dataList = this.getData();
		foreach(T data in dataList){
			PropertyInfo pi = data.GetType().GetProperty(keyField);
			// The value is unboxed to int, so the property must be exactly int; duplicate keys
			// also make Add throw.
			int key = (int)pi.GetValue(data,null);
			
			map.Add(key,data);
		}
		return map;
	}

	
	/// <summary>
	/// フィールドの文字列データ(カンマ区切り)を引き渡してMAPを生成する
	/// </summary>
	/// <returns>The map.</returns>
	/// <param name="str">String.</param>
	private Dictionary<string,string> getMap(string str){
		
		string[] keyList = str.Split(',');
		Dictionary<string,string> map = new Dictionary<string,string>();
		
		for (int i = 0; i < keyList.Length; i++) {
			string tKey = keyList[i];
			string tData = tKey;
		
			
			// Each name maps to itself; a repeated field name makes Add throw ArgumentException.
			map.Add(keyList[i],tData);
		}
		return map;
		
	}


}
