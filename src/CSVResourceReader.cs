/*
 * Reads a plain CSV through FileUtil.readCSV and fills objects from its rows by reflection, the
 * same way CSVDataReader does. init must run before readLine, which maps row lineNum + 1 (row 0 is
 * the header) column by column onto the properties named by headMap's values.
 */
using System.Collections.Generic;
using System;
using System.Reflection;

public class CSVResourceReader<T> {
    public string filePath;
    public Dictionary<string, string> headMap = new Dictionary<string, string>();
    public List<string[]> lineList = new List<string[]>();

    public void init(Dictionary<string, string> map, string filePath,bool quartdelete) {
        this.headMap = map;
        // Replaces lineList entirely; quartdelete is passed straight to FileUtil.readCSV.
        lineList = FileUtil.readCSV(filePath,quartdelete);
    }

    public void readLine(T target, int lineNum) {
        List<string> headerList = new List<string>(this.headMap.Values);
        string[] lineData = this.lineList[lineNum + 1];
        for (int i = 0; i < headerList.Count; i++) {
            //管理レイヤーはスキップ
            if (headerList[i] == null || headerList[i].StartsWith("#")) { continue; }
            //プロパティを取得
            PropertyInfo property = target.GetType().GetProperty(headerList[i]);
            if (property == null) { UnityEngine.Debug.Log("error:"+target.GetType().Name + " : " + headerList[i]); continue; }
            //プロパティにあった型変換
            Type type = property.PropertyType;
            // As in CSVDataReader, only string, int, float and bool properties are set, and a
            // field that fails to parse throws.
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
        for (int i = 0; i < (targets.Count); i++) {
            this.readLine(targets[i], i);
        }
    }

    public int getLineCount() {
        return this.lineList.Count;
    }

    /// <summary>
    /// Nothing is held open after init, so there is nothing to release.
    /// </summary>
    public void close() {
    }


}
