/*
 * Holds the name, instance and overloads, keyed by function name, of a class that scripts can
 * call. getFuctionList fetches the overloads for a name, and sortList puts the ones with the most
 * parameters first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ScriptParser
{
	/// <summary>
	/// スクリプトから呼べるクラスの情報（名前ごとの関数リスト）
	/// </summary>
	public class ScriptClassInfo<T>
	{
		public string className;
		public string instanceName;
		public T instance;
		public Regex FUNCTION_REGEX;
		public Dictionary<string, List<ScriptFunction<T>>> functionMap = new Dictionary<string, List<ScriptFunction<T>>>();

		/// <summary>
		/// 名前の関数リスト（未登録の名前は新しい空のリスト）
		/// </summary>
		public List<ScriptFunction<U>> getFuctionList<U>(string name)
		{
			List<ScriptFunction<T>> list = null;
			if (!functionMap.TryGetValue(name, out list)) {
				// The new empty list is not stored in functionMap.
				list = new List<ScriptFunction<T>>();
			}
			// The double cast through object works only when U is T; any other U throws
			// InvalidCastException.
			return (List<ScriptFunction<U>>)(object)list;
		}

		/// <summary>
		/// 引数の多い順に並べる（同数は登録順）。executeRPN は最初に合った関数を呼ぶので、
		/// message(1, "x") が message(string) に取られないようにする
		/// </summary>
		public void sortList(ref List<ScriptFunction<T>> list)
		{
			list = list.OrderByDescending(func => func.argsTypeList.Count).ToList();
		}
	}
}
