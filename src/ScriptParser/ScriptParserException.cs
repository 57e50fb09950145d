/*
 * An exception carrying only a message, for script parse and run errors.
 */
using System;

namespace ScriptParser
{
	/// <summary>
	/// スクリプト解析・実行エラー
	/// </summary>
	public class ScriptParserException : Exception
	{
		public ScriptParserException(string message) : base(message)
		{
		}
	}
}
