/*
 * Runs parsed scripts held as named ScriptSets, one line at a time, using parent names as a call
 * stack. loadScript fills scriptSetMap and init starts the "main" set. A caller then alternates
 * endCheck and readScript. call switches to another set and records the caller's key, so endCheck
 * can resume the caller there. Each set keeps its own read position and variable values;
 * replaceValue puts those values into a line's arguments and setValue writes them.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ScriptManager {

    public List<ScriptData> script;
    public Dictionary<string, ScriptSet> scriptSetMap;
    public ScriptSet nowScSet;
    public string nowReadKey = string.Empty;

    public static ScriptManager create(){
        var self = new ScriptManager ();
        return self;
    }

    public void loadScript(string filePath){

        scriptSetMap = FileUtil.loadScript (filePath);

        debug ();
    }


    public void init(){
        this.nowReadKey = string.Empty;

        //mainのスクリプトを呼び出す
        call ("main",null);

    }

    //スクリプト名を返す
    public string getNowReadKey(){
        return this.nowReadKey;
    }

    //スクリプトインデックスを返す
    public int getNowReadIndex(){
        return this.nowScSet.nowIndex;
    }

    //スクリプトを読む
    public ScriptData readScript(){

        // Call endCheck first, because a finished set has nowIndex equal to its line count and the
        // indexer throws. nowScSet is looked up again from nowReadKey because endCheck may have
        // moved the key to a parent.
        this.nowScSet = this.scriptSetMap [this.nowReadKey];
        ScriptData sc = this.nowScSet.script [this.nowScSet.nowIndex];

        this.nowScSet.nowIndex ++;

        return sc;
    }

    //引数の置換
    public List<string> replaceValue(ScriptData sc){

        ScriptSet scSet = this.nowScSet;

        //可変引数が存在しない場合はそのまま返す
        if (scSet.argsMap.Count < 1) {
            // The caller gets the original list, not a copy.
            return sc.args;
        }


        List<string> copyList = new List<string> ();

        for (int i = 0; i < sc.args.Count; i++) {
            string key = sc.args [i];
            string val = string.Empty;

            // An argument that matches a variable name is replaced by that variable's value, and
            // any other argument is kept: with {"x":"5"}, ["x","y"] becomes ["5","y"].
            if (scSet.argsMap.TryGetValue(key,out val)) {
                copyList.Add (val);
            } else {
                copyList.Add (key);
            }

        }

        return copyList;
    }

    public bool endCheck(){

        // Climbs through parentName past every finished set. It returns false with nowReadKey on
        // the first set that still has lines, and true when a finished set has no parent.
        while(endCheck(this.nowReadKey)){

            //メソッドの終了判定
            this.nowScSet = this.scriptSetMap [this.nowReadKey];

            if (this.nowScSet.parentName.Length < 1) {
                return true;
            }
            this.nowReadKey = this.nowScSet.parentName;
        }
        return false;
    }

    protected bool endCheck(string key){
        ScriptSet scSet = this.scriptSetMap[key];
        return scSet.isEnd();
    }

    //メソッドを呼び出す
    public void call(string name, List<string> args){

        string methodName = name;
        if (this.nowScSet != null) {
            //クラス名を付加してメソッド名を作る
            methodName = methodName.Replace ("this.", this.nowScSet.PREFIX + (this.nowScSet.PREFIX.Length <= 0 ? string.Empty : ".") +  this.nowScSet.NAME + ".");
        }

        //シーンを切り替える
        this.nowScSet = this.scriptSetMap [methodName];
        this.nowScSet.init ();
        // This is set after init, which clears parentName, so a return through endCheck resumes
        // the caller at the index it had saved.
        this.nowScSet.parentName = this.nowReadKey;
        this.nowReadKey = methodName;

        //引数を登録
        if (args != null) {
            // Values are bound to the declared parameter names by position, so args needs at least
            // as many entries as the set declares.
            for(int i = 0;i < this.nowScSet.args.Count;i++){
                this.nowScSet.argsMap[this.nowScSet.args[i]] = args[i];
            }
        }

    }

    /// 変数をセット
    public void setValue(string name,string value){

        ScriptSet scSet = this.nowScSet;

        string val;
        if (!scSet.argsMap.TryGetValue (name, out val)) {
            //キーが存在しなかったら新たに追加
            scSet.argsMap.Add (name, value);
        }
  
        //値を保存
        scSet.argsMap [name] = value;
    }

    //デバッグ出力
    public void debug(){
        Debug.Log ("scriptDebug==============");

        foreach (string key in scriptSetMap.Keys) {
            ScriptSet scSet = scriptSetMap[key];
            Debug.Log ("scSet = " + scSet.PREFIX + ":" + scSet.NAME);

            int i = 0;
            foreach (ScriptData sc in scSet.script) {
                Debug.Log ("    " + i + ":" +  sc.EVENT_KIND + ":" + sc.NAME);
                i++;
            }
        }
    }
}
