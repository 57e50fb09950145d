
namespace ScriptParser
{
	/// <summary>
	/// 変数（type が空なら未代入）
	/// </summary>
	public class ScriptValue
	{
		public string name;
		public string type;
		public string value;
	}
}
