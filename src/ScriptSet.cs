/*
 * Holds one parsed block: its lines, read position and caller key, plus its declared parameters
 * and the current values of its variables. init prepares a set for a fresh call.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ScriptSet {

    public string PREFIX{ get; set;}
    public string NAME { get; set;}

    public List<string> args = new List<string>();
    public Dictionary<string,string> argsMap = new Dictionary<string, string>();
    public string parentName = string.Empty;

    public int ifCount;

    //スクリプトの配列
    public List<ScriptData> script = new List<ScriptData>();

    public int nowIndex;//現在のスクリプトのインデックス

    //Setの作成関数
    public static ScriptSet create(){
        var self = new ScriptSet();
        return self;
    }

    //Setの初期化
    public void init(){
        this.nowIndex = 0;
        this.parentName = string.Empty;
        // The keys are copied first so that values can be reset without changing the dictionary
        // during enumeration. Keys stay, and values become empty.
        List<string> keyList = new List<string> (this.argsMap.Keys);
        foreach (string key in keyList) {
            this.argsMap [key] = string.Empty;
        }
    }

    //終了判定
    public bool isEnd(){
        // A set with no lines counts as finished at once.
        return this.nowIndex >= this.script.Count;
    }

}
