/*
 * Puts one of two readers behind a single API, chosen once in the constructor by ReaderType:
 * Resource goes to CSVResourceReader and Data to CSVDataReader. Each method forwards to whichever
 * reader was created, and the other reader field stays null. For Resource files getHeadersKey
 * gives an empty string and checkHeadersKey returns true, since only the Data reader keeps a hash.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSVReader<T> {
    private CSVResourceReader<T> rReader;
    private CSVDataReader<T> dReader;


    /// <summary>
    /// Creates only the matching reader; readerType is set here and nothing in the class changes it
    /// afterwards.
    /// </summary>
    public CSVReader(ReaderType type) {
        this.readerType = type;
        if (this.readerType == ReaderType.Resource) {
            rReader = new CSVResourceReader<T>();
        } else if (readerType == ReaderType.Data) {
            dReader = new CSVDataReader<T>();
        }
    }

    public enum ReaderType {
        Resource,
        Data
    };
    private CSVReader<T>.ReaderType readerType;

    public void init(Dictionary<string, string> map, string filePath,bool quartdelete) {
        if (this.readerType == ReaderType.Resource) {
            rReader.init(map, filePath,quartdelete);
        } else if (readerType == ReaderType.Data) {
            dReader.init(map, filePath,quartdelete);
        }
    }

    public void readLine(T target, int lineNum) {
        if (this.readerType == ReaderType.Resource) {
            rReader.readLine(target, lineNum);
        } else if (readerType == ReaderType.Data) {
            dReader.readLine(target, lineNum);
        }
    }

    public void readLineAll(List<T> targets) {
        if (this.readerType == ReaderType.Resource) {
            rReader.readLineAll(targets);
        }
        else if (readerType == ReaderType.Data) {
            dReader.readLineAll(targets);
        }
    }

    /// <summary>
    /// The count includes the header row, so the number of data rows is one less.
    /// </summary>
    public int getLineCount() {
        if(this.readerType == ReaderType.Resource) {
            return rReader.getLineCount();
        }else if(readerType == ReaderType.Data) {
            return dReader.getLineCount();
        }
        // Reached only when readerType holds a value outside the two enum members.
        return 0;
    }

    public string getHeadersKey() {
        if (this.readerType == ReaderType.Resource) {
            return string.Empty;
        }
        else if (readerType == ReaderType.Data) {
            return dReader.getHeadersKey();
        }
        return string.Empty;
    }

    /// <summary>
    /// Resource files carry no stored hash, so callers get true, which they can treat as a passed
    /// check.
    /// </summary>
    public bool checkHeadersKey() {
        if (this.readerType == ReaderType.Resource) {
            return true;
        }
        else if (readerType == ReaderType.Data) {
            return dReader.checkHeadersKey();
        }
        return true;
    }

    public void close() {
        if (this.readerType == ReaderType.Resource) {
            rReader.close();
        }else if (readerType == ReaderType.Data) {
            dReader.close();
        }
    }
}
