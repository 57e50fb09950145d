/*
 * Loads and saves one object of type T as JSON under Application.dataPath. load first builds a
 * default through the named class's static create, then replaces it with the JSON read from the
 * file if that file exists. save creates the parent folder if needed and writes the JSON text
 * through FileUtil.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using LitJson;


/// <summary>
/// JSON形式でデータ保持
/// </summary>
[Serializable]
public class JsonDataAccess<T>
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public JsonDataAccess(){
	}
	
	/// <summary>
	/// データをJSON形式でロード
	/// </summary>
	/// <param name="filepath">Filepath.</param>
	public T load(string className,string filepath){
		
		string filePathStr = this.getFilePath(filepath);
		FileStream fileStream = null;
		BinaryReader reader = null;
		
		
		// create is resolved and called before the try, so an unresolved className throws out of
		// load, while a missing file or an IOException returns this blank object.
		MethodInfo miCreate = Type.GetType(className).GetMethod("create");
		T data = (T)miCreate.Invoke(null,new System.Object[]{});
		
		try
		{
			// ロード
			if (File.Exists(filePathStr))
			{
				fileStream = new FileStream(filePathStr, FileMode.Open, FileAccess.Read);
				reader = new BinaryReader(fileStream);
				
				if (reader != null) {
					// BinaryReader.ReadString reads one length-prefixed string, not plain text
					// lines.
					string line = reader.ReadString();
					
					
					data = LitJson.JsonMapper.ToObject<T>(line);
					
				}
			}
			else
			{
				return data;
			}
		}
		catch (IOException e)
		{
			Debug.Log("load error:" + e.Message);
			return data;
		}
		finally
		{
			if (reader != null)
			{
				reader.Close();
			}
		}
		return data;
	}
	
	/// <summary>
	/// データをセットし、JSON形式でセーブ
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="filepath">Filepath.</param>
	public void save(T data,string filepath){
		
		
		
		// フォルダが無い場合は作る
		string dirPath = string.Empty;
		// The folder part keeps its trailing slash, e.g. "a/b/c.json" gives "a/b/"; a path with no
		// slash leaves it empty, so the dataPath root itself is checked.
		if(-1 < filepath.LastIndexOf("/")){
			dirPath = filepath.Substring(0,filepath.LastIndexOf("/")+1);
		}
		if(!Directory.Exists(this.getFilePath(dirPath))){
			Directory.CreateDirectory(this.getFilePath(dirPath));
		}
		
		string jsonStr = LitJson.JsonMapper.ToJson(data);
		string txtPath = this.getFilePath(filepath);
		
		Debug.Log(txtPath + " : " +jsonStr);
		FileUtil.writeText(txtPath,jsonStr);
	}
		
	/// <summary>
	/// フルパスの取得
	/// </summary>
	/// <returns>The file path.</returns>
	/// <param name="filePath">File path.</param>
	private string getFilePath(string filePath){
		// Joins with a forward slash onto Application.dataPath; load and save both build their
		// full paths here.
		return Application.dataPath + "/" + filePath;
	}
}
