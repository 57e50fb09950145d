/// <summary>
/// ハッシュ系の定数定義クラス.
/// </summary>
public class HashConst {
	//================================
	// データの完全性系
	//================================
	/// <summary>
	/// CSVの完全性を検証するためのシード値.
	/// </summary>
	public const string CSV_DATA_SALT = "CSV_DATA_SALT_PLACEHOLDER";
}
