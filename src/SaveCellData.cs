/*
 * Holds one save slot's display data: zero-based slot ID, occupied flag, remaining days and
 * character data.
 */
using UnityEngine;

public class SaveCellData : BaseData {

    public int ID { get; set; }
    public bool UseFlag { get; set; }
    public int Date { get; set; }
    
    public CharaData cd { get; set; }

    public static SaveCellData create() {
        SaveCellData ret = new SaveCellData();

        return ret;
    }

}
