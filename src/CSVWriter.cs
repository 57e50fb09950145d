/*
 * Writes objects as CSV in which every written line is encrypted, and ends the file with an
 * encrypted hash that CSVDataReader.checkHeadersKey checks. Calls must go init, writeHeader,
 * writeLineAll, close, because the reader decrypts the first line as the header. Rows are buffered
 * and encrypted 50 at a time as a single line. Each line's key is lineHeaders.Length plus the file
 * name, and lineHeaders then grows by the first five characters of the encrypted line, so the key
 * changes from line to line.
 */
using System.Collections.Generic;
using System;
using System.Reflection;
using System.IO;
using System.Text;
using UnityEngine;

public class CSVWriter<T>{
    public string filePath;
    public string fileName;
    private StreamWriter writer= null;
    /// <summary>
    /// Keys become the header row; the value for each key names the property whose value fills that
    /// column.
    /// </summary>
    public Dictionary<string, string> headMap = new Dictionary<string, string>();
    private List<string> headers;

    /// <summary>
    /// Pending rows, each ending in a newline, that are not yet encrypted.
    /// </summary>
    private string writechash = string.Empty;
    private int writechashcnt = 0;
    private const int CHASH_CNT = 50;

    private string lineHeaders = string.Empty;

    public void init(Dictionary<string, string> map, string filePath,bool quartdelete) {
        this.headMap = map;
        this.fileName = filePath.Replace("/", "\\").Split('\\')[filePath.Replace("/", "\\").Split('\\').Length - 1];
        // Opened with append set to false, so an existing file is overwritten.
        this.writer = new StreamWriter(filePath, false,Encoding.GetEncoding("utf-8"));
        this.headers = new List<string>(this.headMap.Keys);
        this.writechash = string.Empty;
        this.writechashcnt = 0;
        this.lineHeaders = string.Empty;
    }

    public void writeHeader() {
        string line = string.Empty;
        for(int i = 0; i < this.headers.Count; i++) {
            line += headers[i];
            if (i < this.headers.Count-1) { line += ",";}
        }
        // lineHeaders is still empty here, so the key is "0" plus the file name, e.g.
        // "0chara.csv".
        string enc = DataEncryptionUtil.EncryptString(line, string.Empty+this.lineHeaders.Length + this.fileName);
        if (enc.Length > 5) {
            string tmphoh = this.lineHeaders;
            this.lineHeaders = tmphoh+string.Empty + enc[0] + enc[1] + enc[2] + enc[3] + enc[4];
        }
        this.writer.WriteLine(enc);
    }

    public void writeLine(T target) {

        string line = string.Empty;
        for (int i = 0; i < this.headers.Count; i++) {
            string headerName = this.headMap[headers[i]];
            PropertyInfo property = target.GetType().GetProperty(headerName);
            // A skipped property still adds its comma, so later columns keep their positions.
            if (property == null) { UnityEngine.Debug.Log("error:" + target.GetType().Name + " : " + headerName); if (i < this.headers.Count - 1) { line += ","; } continue; }
            Type type = property.PropertyType;
            // Values are written with ToString, so a bool becomes True or False, which bool.Parse
            // accepts when the file is read back.
            line += property.GetValue(target,null).ToString();
            if (i < this.headers.Count - 1) { line += ",";}
        }
        this.writechash = this.writechash + line + "\n";
        this.writechashcnt++;
        if (this.writechashcnt >= CHASH_CNT) { this.writeChash(); }

    }

    public void writeChash() {
        if (this.writechash.Length > 0) {
            // Example: after the header the key is "5chara.csv" and after one chunk it is
            // "10chara.csv", when each encrypted line is longer than five characters.
            string resultenc = DataEncryptionUtil.EncryptString(this.writechash, string.Empty+this.lineHeaders.Length + this.fileName);
            this.writer.WriteLine(resultenc);
            if (resultenc.Length > 5) {
                string tmphoh = this.lineHeaders;
                this.lineHeaders = tmphoh+string.Empty + resultenc[0] + resultenc[1] + resultenc[2] + resultenc[3] + resultenc[4];
            }
            this.writechash = string.Empty;
            this.writechashcnt = 0;
        }
    }

    public void writeHeadersKey() {
        string key = this.getHeadersKey();
        key = HashUtil.toHash256(key, "HASH_SALT_PLACEHOLDER");
        // This line's prefix is not added to lineHeaders; CSVDataReader trims its last five
        // characters to match.
        string keyenc = DataEncryptionUtil.EncryptString(key, (this.lineHeaders.Length + this.fileName));
        this.writer.WriteLine(keyenc);
    }

    public void writeLineAll(List<T> targets) {
        for (int i = 0; i < (targets.Count); i++) {
            this.writeLine(targets[i]);
        }
        // Records still buffered below 50 are flushed here so they are in both the file and the hash.
        this.writeChash();
        this.writeHeadersKey();
    }

    public string getHeadersKey() {
        return this.lineHeaders;
    }

    public void close() {
        if (this.writer != null) {
            this.writer.Close();
        }
    }

}
