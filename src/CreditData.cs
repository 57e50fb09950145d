/// <summary>
/// Holds one credits entry (ID, name, type and URL), and create returns an empty one.
/// </summary>
public class CreditData : BaseData {

    public CreditData() {
    }
    public int ID { get; set; }
    public string Name { get; set; }
    public string TYPE { get; set; }
    public string URL{ get; set; }

    public static CreditData create() {
        CreditData data = new CreditData();
        return data;
    }
}
