using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.IO;

public class FileUtil {

	/// <summary>
	/// ファイルを読み込んで文字列で返す.
	/// </summary>
	/// <returns>The text.</returns>
	/// <param name="filePath">File path.</param>
	public static string readText(string filePath) {
		// テキストファイルを読み込む
		TextAsset textAsset = Resources.Load(filePath) as TextAsset;
		// Resources.Load takes a path relative to a Resources folder with no extension. If no
		// TextAsset is found there, the "as" cast yields null and this line throws.
		return textAsset.text;
	}

	public static void writeText(string filePath, string inputText) {
		FileStream fs = new FileStream (filePath,
		                               FileMode.Create,
		                               FileAccess.Write);
		BinaryWriter br = new BinaryWriter(fs);
		// BinaryWriter.Write(string) puts a length prefix before the UTF-8 bytes, which is what
		// SaveData.load and JsonDataAccess.load read back with BinaryReader.ReadString.
		br.Write(inputText);

		fs.Close();
		br.Close();
	}


	/// <summary>
	/// CSVファイルを読み込んで行単位の配列に格納して返す.
	/// </summary>
	/// <returns>The CS.</returns>
	/// <param name="filePath">File path.</param>
	public static List<string[]> readCSV(string filePath, bool quartdelete) {
		List<string[]> csvDatas = new List<string[]>();
		string csv = FileUtil.readText (filePath);

		// Turns CRLF into LF before splitting, so Windows-saved files give no trailing '\r' in the
		// last field. Empty lines are skipped, including the one after a final newline.
		string[] lines = csv.Replace("\r\n","\n").Split('\n');

		foreach(string line in lines) {
			if(line.Length < 1) {
				continue;
			}

			// This is a plain comma split, so a quoted field that contains a comma is cut into two
			// fields.
			string[] word = line.Split(',');

			if(quartdelete) {
				// クオートを削除する処理
				string[] quartRow = new string[word.Length];
				for(int i = 0; i < word.Length; i++) {
					string setword = word[i];
					// Drops the first and last character of each field, e.g. "\"abc\"" becomes
					// "abc". A field shorter than two characters makes Substring throw.
					quartRow[i] = setword.Substring (1, setword.Length - 2);
				}
				word = quartRow;
			}
			csvDatas.Add (word);
		}
		return csvDatas;
	}

	/// <summary>
	/// CSVファイルを読み込んで行単位の配列に格納して返す.
	/// </summary>
	/// <returns>The CS.</returns>
	/// <param name="filePath">File path.</param>
	public static List<string[]> readCSV(string filePath) {
		return readCSV (filePath, false);
	}

	/// <summary>
	/// スクリプトファイル(CSVの特殊版)を読み込んで返す.
	/// </summary>
	/// <returns>The script.</returns>
	/// <param name="filePath">File path.</param>
	public static Dictionary<string, ScriptSet> loadScript(string filePath) {
		Dictionary<string, ScriptSet> scriptMap = new Dictionary<string, ScriptSet> ();
		ScriptSet scriptSet = null;
		// scriptSet goes in as null, and only scriptMap is returned to the caller.
		ScriptReader reader = ScriptReader.create ();
		reader.loadScript (filePath, scriptMap, scriptSet);
		return scriptMap;
	}


	/// <summary>
	/// XMLファイルを読み込む.
	/// </summary>
	/// <returns>The xml file.</returns>
	/// <param name="filePath">File path.</param>
	public static XmlDocument loadXmlFile(string filePath) {
		XmlDocument xmlDoc = new XmlDocument ();
		// A null resolver means no external DTDs or entities are fetched while the XML is parsed.
		xmlDoc.XmlResolver = null;
		xmlDoc.Load (new StringReader (FileUtil.readText (filePath)));
		return xmlDoc;
	}

	/// <summary>
	/// ファイルを削除する.<br/>
	/// 辞書データの再構築の前に使う.
	/// </summary>
	/// <param name="filePath">File path.</param>
	public static void deleteFile(string filePath) {
		if (File.Exists(filePath)) {
			File.Delete (filePath);
		}
	}

	/// <summary>
	/// ファイルが存在するかどうか.
	/// </summary>
	/// <returns><c>true</c> if exists the file; otherwise, <c>false</c>.</returns>
	/// <param name="filePath">File path.</param>
	public static bool existsFile(string filePath) {
		return File.Exists (filePath);
	}

	/// <summary>
	/// ファイルのパスを生成して返す.
	/// </summary>
	/// <returns>The data path.</returns>
	/// <param name="filePath">File path.</param>
	public static string getDataPath(string filePath){
		return Application.dataPath + "/"  + filePath;
	}

	/// <summary>
	/// ファイルのパスを生成して返す.
	/// </summary>
	/// <returns>The data path.</returns>
	/// <param name="filePath">File path.</param>
	public static string getSaveDataPath(string filePath){
		// Files go under a "save" subfolder of persistentDataPath. This only builds the path; it
		// does not create the folder.
		return Application.persistentDataPath + "/save/"  + filePath;
	}
}
