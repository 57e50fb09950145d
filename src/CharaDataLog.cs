/// <summary>
/// Holds one battle log entry for a character: who fought, the mode and round, and the rank, date
/// and level at that time. create fills every property except Result, which
/// SaveLogData.setResultLog later sets on the newest entry. The list of entries is stored as JSON
/// by SaveLogData.
/// </summary>
public class CharaDataLog {

    public CharaDataLog( ) {
    }
    public bool isLocal { get; set; }
    public string ID { get; set; }
    public string Name { get; set; }
    public string UserId { get; set; }
    public string FilePath_Chara { get; set; }
    public int Result { get; set; }
    public int Rank { get; set; }
    public int Date { get; set; }

    public int Mode { get; set; }
    public int ROUND { get; set; }
    public int LV { get; set; }

    public static CharaDataLog create(bool islocal, string id,string name,string userid,string filepath,int mode,int round ,int rank,int date ,int lv) {
        CharaDataLog data = new CharaDataLog();
        data.isLocal= islocal;
        data.ID = id;
        data.Name = name;
        data.UserId = userid;
        data.FilePath_Chara = filepath;
        data.Mode = mode;
        data.ROUND = round;
        data.Rank = rank;
        data.Date = date;
        data.LV= lv;
        return data;
    }

}
