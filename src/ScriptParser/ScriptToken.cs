
namespace ScriptParser
{
	/// <summary>
	/// 字句（値と種類：IDENTIFER, FUNCTION, int, float, bool, string, 括弧, 演算子）
	/// </summary>
	public class ScriptToken
	{
		public string value;
		public string type;

		public ScriptToken()
		{
		}

		public ScriptToken(string value, string type)
		{
			this.value = value;
			this.type = type;
		}
	}
}
