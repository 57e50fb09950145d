/*
 * Loads a CSV file whose lines are each encrypted, decrypts them into rows of fields, and copies
 * chosen rows into objects by reflection. init opens the file, runs allRead and closes it at once,
 * so every other method works on the in-memory lineList and needs init to have run first. Each
 * line's key is the length of lineHeaders plus the file name, and lineHeaders grows by the first
 * five characters of each encrypted line, so lines must be read in the order CSVWriter wrote them.
 * checkHeadersKey compares a hash of those prefixes with the hash on the file's last line.
 */
using System.Collections.Generic;
using System;
using System.Reflection;
using System.IO;
using System.Text;
using UnityEngine;

public class CSVDataReader<T>
{
    public string filePath;
    public string fileName;
    private StreamReader reader = null;
    private FileStream fs;
    /// <summary>
    /// Only the values are used here: the i-th value, in the dictionary's enumeration order, names
    /// the property filled from column i.
    /// </summary>
    public Dictionary<string, string> headMap = new Dictionary<string, string>();
    public List<string[]> lineList = new List<string[]>();

    /// <summary>
    /// Concatenation of the first five characters of every encrypted line read so far; its length
    /// feeds the key for the next line.
    /// </summary>
    private string lineHeaders = string.Empty;
    private string readkey = string.Empty;

    public void init(Dictionary<string, string> map, string filePath,bool quartdelete) {
        this.headMap = map;
        try{
            fs = File.OpenRead(filePath);
            // The last path segment after turning '/' into '\\', e.g. "Data/save/chara.csv" gives
            // "chara.csv"; it is part of every key, so renaming the file changes all of them.
            this.fileName = filePath.Replace("/", "\\").Split('\\')[filePath.Replace("/", "\\").Split('\\').Length - 1];
            reader = new StreamReader(fs, Encoding.GetEncoding("utf-8"));
            this.allRead();
            this.close();
        }catch(Exception e){
            this.close();
            // Any failure is reported as readInitError after the streams are closed, including an
            // empty file, where allRead's Substring gets a negative length.
            throw new System.Exception("readInitError : "+filePath);
        }
    }

    public void readLine(T target,int lineNum) {
        List<string> headerList = new List<string>(this.headMap.Values);
        // Row 0 is the header, so data row n is lineList[n + 1].
        string[] lineData = this.lineList[lineNum + 1];
        for (int i = 0; i < headerList.Count;i++) {
            //管理レイヤーはスキップ
            if (headerList[i] == null || headerList[i].StartsWith("#")) { continue; }
            //プロパティを取得
            PropertyInfo property = target.GetType().GetProperty(headerList[i]);
            if (property == null) { Debug.Log("error:" + target.GetType().Name + " : " + headerList[i]); continue; }
            //プロパティにあった型変換
            Type type = property.PropertyType;
            // Only string, int, float and bool properties are set; any other property type is left
            // unchanged, and Parse throws on an empty or malformed field.
            if (type == typeof(string)) {
                property.SetValue(target, lineData[i], null);
            } else if (type == typeof(int)) {
                int parml = int.Parse(lineData[i]);
                property.SetValue(target, parml, null);
            } else if (type == typeof(float)) {
                float parml = float.Parse(lineData[i]);
                property.SetValue(target, parml, null);
            } else if (type == typeof(bool)) {
                bool parml = bool.Parse(lineData[i]);
                property.SetValue(target, parml, null);
            }
        }
    }

    public void readLineAll(List<T> targets) {
        // The list decides how many rows are read: target i gets data row i, so the targets must
        // already exist and must not outnumber the data rows.
        for (int i = 0; i < (targets.Count); i++) {
            this.readLine(targets[i], i);
        }
    }

    private void allRead() {
        //読み込む前にclear
        this.lineList.Clear();
        this.lineHeaders = string.Empty;

        int i = 0;
        while (reader.Peek()> -1) {
            string line = reader.ReadLine();
            if (i == 0) {
                // With nothing read yet the key is "0" plus the file name, e.g. "0chara.csv".
                this.lineList.Add(DataEncryptionUtil.DecryptString(line, string.Empty+this.lineHeaders.Length + this.fileName).Split(','));
                if (line.Length > 5) {
                    string tmphoh = this.lineHeaders;
                    this.lineHeaders = tmphoh+string.Empty + line[0] + line[1] + line[2] + line[3] + line[4];
                }
            }else if (line.Length > 0) {
                // One line can hold a whole chunk of rows joined by newlines; empty parts, such as
                // the one after a trailing newline, are dropped.
                string[] lines = DataEncryptionUtil.DecryptString(line, string.Empty + this.lineHeaders.Length + this.fileName).Split('\n');
                foreach(string l in lines) {
                    if (l.Length > 0) {
                        this.lineList.Add(l.Split(','));
                    }
                }
                if (line.Length > 5) {
                    string tmphoh = this.lineHeaders;
                    this.lineHeaders = tmphoh + string.Empty + line[0] + line[1] + line[2] + line[3] + line[4];
                    // Data chunks from CSVWriter end in a newline and split into at least two
                    // parts; a single part marks the hash line, which is kept still encrypted in
                    // readkey.
                    if (lines.Length == 1) {
                        this.readkey = line;
                    }
                }
            }
            i++;
        }
        // The writer did not add the hash line's prefix, so it is trimmed here, and the hash
        // line's decrypted text is dropped from lineList next.
        this.lineHeaders = this.lineHeaders.Substring(0, this.lineHeaders.Length - 5);
        this.lineList.RemoveAt(this.lineList.Count - 1);
    }

    public int getLineCount() {
        return this.lineList.Count;
    }

    public string getHeadersKey() {
        return this.lineHeaders;
    }

    public bool checkHeadersKey() {
        // Decrypted with the same length-plus-name key the writer had when it wrote this line.
        string key = DataEncryptionUtil.DecryptString(this.readkey, string.Empty + this.lineHeaders.Length + this.fileName);
        string newkey = this.getHeadersKey();
        newkey = HashUtil.toHash256(newkey, "HASH_SALT_PLACEHOLDER");
        if (key.Equals(newkey)) { return true; }
        return false;
    }

    public void close() {
        if (fs != null) {
            this.fs.Close();
        }
        if (reader != null) {
            this.reader.Close();
        }
    }


}
