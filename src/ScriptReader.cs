/*
 * Parses a script text file into ScriptSets and stores them in a shared dictionary under dotted
 * keys such as "main.1_if2". On each line that is neither blank nor a comment, the first token
 * picks the kind, the second gives the name and the rest become arguments. set and endset open and
 * close named sets. if, elseif and else each put a judge line in the enclosing set and open a
 * branch set for the body; endif closes the branch and adds an endjudge line. A load line parses
 * another file from the same folder into the same dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;

public class ScriptReader {

	public ScriptReader(){}

    /// <summary>
    /// Matches a leading run of word characters, '-' or '.', together with the single delimiter
    /// after it. A token at the end of a line with no delimiter after it does not match and is
    /// dropped.
    /// </summary>
    private static Regex FIRST_REGEX = new Regex ("^(\\w|-|\\.)*[\\(\\)\\=\\;, ]", RegexOptions.IgnoreCase);
    /// <summary>
    /// At each position the two-character operators are tried before '!', '&lt;' and '&gt;', so "a
    /// != b" yields "!=" and not "!".
    /// </summary>
    private static Regex OPE_REGEX = new Regex ("(==|!=|!|>=|<=|=>|=<|<|>)", RegexOptions.IgnoreCase);

    private ScriptSet rootSet;



    public static ScriptReader create(){
        ScriptReader self = new ScriptReader ();

        return self;
    }

    public void loadScript(string filePath,Dictionary<string, ScriptSet> scriptSetMap, ScriptSet scSet){

        // A top-level set that closes falls back to rootSet, so sets in a loaded file return to
        // the set that was current at the load line.
        rootSet = scSet;

        int index = filePath.LastIndexOf ("/");
        string filePathWithoutName = filePath.Substring (0, index);

        string text = FileUtil.readText (filePath);

        // Tabs become spaces, so they act as token delimiters and show up as spaces in quoted
        // text.
        string [] lines = text.Replace ("\r\n", "\n").Replace("\t","    ").Split ('\n');
        string prefix = string.Empty;
        Match m = null;


        for (int i = 0; i < lines.Length; i++) {

            string line = lines [i];
            line = line.Trim ();

            //空文字スキップ
            if (line.Length < 1) {
                continue;
            }

            //コメント行スキップ
            if ('#'.Equals (line [0])) {
                continue;
            }


            // A line yields at most one ScriptData, and it is kept only if both its kind and its
            // name end up non-empty.
            ScriptData sc = ScriptData.create ();
            sc.EVENT_KIND = string.Empty;
            sc.NAME = string.Empty;
            sc.args = new List<string> ();

            while (true) {
                if (line.Length < 1) {
                    break;
                }

                // Trace for "call bar;": "call " sets the kind; " bar;" matches an empty token, so
                // one character is dropped; "bar;" gives the name; and ";" is dropped in the same
                // way.
                m = FIRST_REGEX.Match (line);
                if (!m.Success) {

                    char ch = line [0];
                    //引用符の中身を引数に抜き出して終了

                    if ('"'.Equals (ch) || '\''.Equals (ch)) {
                        string str = string.Empty;
                        line = line.Substring (1, line.Length - 1);

                        while (true) {

                            if (line.Length < 1) {
                                i++;
                                if (i >= lines.Length) {
                                    break;
                                }
                                line = lines [i];
                                str += "\n";
                                continue;
                            }

                            char ch2 = line [0];
                            line = line.Substring (1, line.Length - 1);
                            if (ch.Equals (ch2)) {
                                break;
                            }
                            str += ch2;
                        }
                        sc.args.Add (str);
                        continue;
                    }
                    break;
                }


                string firstKey = m.Value.Substring (0, m.Value.Length - 1);

                //空文字スキップ
                if (firstKey.Length < 1) {
                    line = line.Substring (1, line.Length - 1);
                    continue;
                }


                // Only the token is removed. Its delimiter stays and is dropped on the next pass
                // as an empty token.
                line = line.Substring (firstKey.Length, line.Length - firstKey.Length);

                if (sc.EVENT_KIND == null || sc.EVENT_KIND.Length < 1) {
                    //イベント
                    if ("int".Equals (firstKey) || "string".Equals (firstKey) || "var".Equals (firstKey)) {
                        sc.EVENT_KIND = firstKey;
                        continue;
                    } else if ("load".Equals (firstKey)) {
                        sc.EVENT_KIND = firstKey;
                        continue;
                    } else if ("call".Equals (firstKey)) {
                        sc.EVENT_KIND = firstKey;
                        continue;
                    } else if ("set".Equals (firstKey)) {
                        sc.EVENT_KIND = firstKey;
                        continue;
                    } else if ("endset".Equals (firstKey)) {
                        sc.EVENT_KIND = firstKey;
                        // endset takes the current set's name so that the kind-and-name check
                        // below accepts it.
                        sc.NAME = scSet.NAME;//endの後に名前を記入することはできないのでここで書く
                        continue;
                    } else if ("if".Equals(firstKey)){
                        scSet.ifCount++;

                        sc.EVENT_KIND = firstKey;
                        // Example: the second if in a set that already holds 5 lines is named
                        // "2_if5". Its judge line goes into the current set before set() switches
                        // to the branch set, and break hands the condition to createJudge without
                        // tokenizing it.
                        sc.NAME = string.Empty + scSet.ifCount + "_if" + scSet.script.Count;
                        scSet.script.Add (this.createJudge(line,scSet.ifCount,sc.NAME));
                        break;
                    }else if("endif".Equals(firstKey)){
                        sc.EVENT_KIND = firstKey;
                        sc.NAME = scSet.NAME;

                    }else if("elseif".Equals(firstKey)){
                        // Closing the previous branch first puts this judge line in the enclosing
                        // set. It reuses that set's ifCount, so every judge in one chain shares an
                        // id.
                        prefix = endSet(prefix,ref scriptSetMap,ref scSet);

                        sc.EVENT_KIND = firstKey;
                        sc.NAME = string.Empty + scSet.ifCount + "_elseif" + scSet.script.Count;
                        scSet.script.Add (this.createJudge(line,scSet.ifCount,sc.NAME));
                        break;
                    }else if ("else".Equals(firstKey)){
                        prefix = endSet(prefix,ref scriptSetMap,ref scSet);

                        sc.EVENT_KIND = firstKey;
                        sc.NAME = string.Empty + scSet.ifCount + "_else" + scSet.script.Count;
                        // else becomes a judge whose condition "(true)" has no operator, which
                        // gives op "true" with left operand "true".
                        scSet.script.Add (this.createJudge("(true)",scSet.ifCount,sc.NAME));
                        break;
                    } else {
                        sc.EVENT_KIND = "method";
                        sc.NAME = firstKey;
                    }

                }else if (sc.NAME == null || sc.NAME.Length < 1) {
                    sc.NAME = firstKey;
                }
                else {
                    //引数
                    sc.args.Add (firstKey);
                }
            }

            if (sc.EVENT_KIND.Length > 0 && sc.NAME.Length > 0) {
                if ("set".Equals(sc.EVENT_KIND)) {
                    prefix = this.set (prefix,ref scriptSetMap,ref scSet,ref sc);
                } else if ("endset".Equals(sc.EVENT_KIND)) {
                    prefix = endSet (prefix,ref scriptSetMap,ref scSet);
                } else if ("load".Equals(sc.EVENT_KIND)){
                    ScriptReader reader = ScriptReader.create();
                    // The loaded file is parsed with the current set as its root. Its top-level
                    // lines are appended to that set, and its sets go into the same dictionary
                    // with keys built from an empty prefix. This reader's prefix and scSet stay
                    // unchanged.
                    reader.loadScript(filePathWithoutName + "/" + sc.NAME, scriptSetMap, scSet);
                }else if ("if".Equals(sc.EVENT_KIND)){
                    prefix = this.set (prefix,ref scriptSetMap,ref scSet,ref sc);
                } else if ("endif".Equals(sc.EVENT_KIND)){

                    // The branch set is closed, returning to its parent, and the endjudge line
                    // marks where the if chain ends in that parent.
                    prefix = endSet (prefix,ref scriptSetMap,ref scSet);
                    scSet.script.Add (this.createEndJudge());

                } else if ("elseif".Equals(sc.EVENT_KIND)){
                    prefix = this.set (prefix,ref scriptSetMap,ref scSet,ref sc);
                } else if ("else".Equals(sc.EVENT_KIND)){
                    prefix = this.set (prefix,ref scriptSetMap,ref scSet,ref sc);
                } else {
                    scSet.script.Add (sc);
                }
            }

        }


    }

    /// <summary>
    /// Stores the current set under its full key if the key is absent, then replaces scSet through
    /// ref with a child of prefix. Example: with prefix "main" and name "1_if2", the new set gets
    /// PREFIX "main" and "main.1_if2" is returned. Line arguments become parameter names with empty
    /// values, so a repeated argument name makes Dictionary.Add throw.
    /// </summary>
    protected string set(string prefix,ref Dictionary<string, ScriptSet> scriptSetMap, ref ScriptSet scSet, ref ScriptData sc){

        string key;
        ScriptSet scSetTmp;

        if (scSet != null) {
            key = scSet.PREFIX + (scSet.PREFIX.Length <= 0 ? string.Empty : ".") +  scSet.NAME;

            //スクリプトを保存
            if (!scriptSetMap.TryGetValue (key, out scSetTmp)) {
                scriptSetMap.Add (key, scSet);
            }
        }


        scSet = ScriptSet.create ();
        scSet.PREFIX = prefix;//prefixは親の名前
        scSet.NAME = sc.NAME;

        prefix = prefix + (prefix.Length <= 0 ? string.Empty : ".")  + scSet.NAME;


        //引数を登録
        foreach (string val in sc.args) {
            scSet.args.Add (val);
            scSet.argsMap.Add (val, string.Empty);
        }



        return prefix;
    }


    /// <summary>
    /// Stores the closing set if its key is absent. It then moves scSet to the parent found under
    /// PREFIX, or to rootSet when there is no prefix; a parent missing from the dictionary leaves
    /// scSet null. The last dotted segment is cut from prefix, so "main.1_if2" becomes "main".
    /// </summary>
    protected string endSet(string prefix,ref Dictionary<string, ScriptSet> scriptSetMap,ref ScriptSet scSet){

        string key = scSet.PREFIX + (scSet.PREFIX.Length <= 0 ? string.Empty : ".") +  scSet.NAME;

        ScriptSet scSetTmp;

        //スクリプトを保存
        if (!scriptSetMap.TryGetValue (key, out scSetTmp)) {
            scriptSetMap.Add (key, scSet);
        }

        if (scSet.PREFIX.Length > 0) {
            //親の名前を取得
            if (!scriptSetMap.TryGetValue (scSet.PREFIX, out scSet)) {
                scSet = null;
            }
        } else {
            scSet = rootSet;
        }


        //prefixからスクリプトの区切りを削除
        int index = prefix.LastIndexOf(".");
        if(index > -1){
            prefix = prefix.Substring(0,index);
        }else{
            prefix = string.Empty;
        }


        return prefix;
    }




    protected ScriptData createJudge(string str, int id, string ifName){


        ScriptData sc = ScriptData.create ();
        sc.args = new List<string> ();


        // Takes the text between the first "(" and the first ")", or the whole text when they are
        // absent. Example: "(a == 1)" has "(" at 0 and ")" at 7, so start is 1, length is 6 and
        // the result is "a == 1".
        int startIndex = str.IndexOf ("(");
        startIndex = startIndex >= 0 ? startIndex + 1 : 0;
        int endIndex = str.IndexOf (")");
        endIndex = endIndex >= 0 ? endIndex - 1 : str.Length - 1;
        str = str.Substring (startIndex , endIndex - startIndex  + 1);



        Match m = null;
        string strL = string.Empty;
        string strR = string.Empty;
        string strOp = string.Empty;
        bool normalFlg = false;


        m = OPE_REGEX.Match (str);
        if (m.Success) {
            // A lone "!" means negation: op "false" with the operand as left, so "!flag" gives
            // ("false", "flag", ""). With no operator at all, op is "true" and the whole text is
            // the left operand. "=<" and "=>" are rewritten as "<=" and ">=".
            if ("!".Equals (m.Value)) {
                //否定
                strOp = "false";
                normalFlg = true;
            } else if ("=<".Equals (m.Value)) {
                strOp = "<=";
            } else if ("=>".Equals (m.Value)) {
                strOp = ">=";
            } else {
                strOp = m.Value;
            }
        } else {
            strOp = "true";
            normalFlg = true;
        }

        if (normalFlg) {
            strL = str.Replace ("!", string.Empty).Trim ();
        } else {
            // The operator is swapped for '@' before splitting, and only the first two parts are
            // kept, so "hp >= 10" gives "hp" and "10".
            string[] sps = str.Replace (m.Value, "@").Split ('@');
            strL = sps[0].Trim ();
            strR = sps[1].Trim ();
        }

        // The args are branch set name, operator, left operand and right operand; NAME carries the
        // chain's if id.
        sc.EVENT_KIND = "judge";
        sc.NAME = id.ToString();
        sc.args.Add (ifName);
        sc.args.Add (strOp);
        sc.args.Add (strL);
        sc.args.Add (strR);

        return sc;
    }



    protected ScriptData createEndJudge(){

        ScriptData sc = ScriptData.create ();
        sc.args = new List<string> ();

        sc.EVENT_KIND = "endjudge";

        return sc;
    }

}
