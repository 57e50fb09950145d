using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 文字列操作
/// </summary>
public class StringUtil
{
	/// <summary>
	/// 区切り文字列を数値リストへ（空の要素は飛ばす）
	/// </summary>
	public static List<int> toIntList(string str, char separator)
	{
		return toIntList(str, new char[] { separator });
	}

	/// <summary>
	/// 区切り文字列を数値リストへ（空の要素は飛ばす）
	/// </summary>
	public static List<int> toIntList(string str, char[] separators)
	{
		List<int> list = new List<int>();
		foreach (string s in str.Split(separators, StringSplitOptions.RemoveEmptyEntries)) {
			list.Add(int.Parse(s));
		}
		return list;
	}

	/// <summary>
	/// 区切り文字列を数値リストへ。"a-b" は a から b までの数値に広げる
	/// </summary>
	public static List<int> toIntListAddHyphen(string str, char[] separators)
	{
		List<int> list = new List<int>();
		foreach (string s in str.Split(separators, StringSplitOptions.RemoveEmptyEntries)) {
			// The search starts at 1 so that a leading '-' stays a minus sign.
			int hyphen = s.IndexOf('-', 1);
			if (hyphen < 0) {
				list.Add(int.Parse(s));
				continue;
			}
			int end = int.Parse(s.Substring(hyphen + 1));
			for (int i = int.Parse(s.Substring(0, hyphen)); i <= end; i++) {
				list.Add(i);
			}
		}
		return list;
	}

	/// <summary>
	/// 固定桁ごとに区切って数値リストへ（"0105" を 2 桁で 1, 5）
	/// </summary>
	public static List<int> toIntListBySize(string str, int size)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < str.Length; i += size) {
			list.Add(int.Parse(str.Substring(i, size)));
		}
		return list;
	}

	/// <summary>
	/// 区切り文字列を文字列リストへ。空文字は空リスト、途中の空の要素は残す
	/// </summary>
	public static List<string> toStringList(string str, char[] separators)
	{
		if (str.Length == 0) {
			return new List<string>();
		}
		return new List<string>(str.Split(separators));
	}

	/// <summary>
	/// リストを区切り文字列へ
	/// </summary>
	public static string toListString<T>(List<T> list, string separator)
	{
		return string.Join(separator, list);
	}

	/// <summary>
	/// マップを "key=value:key=value" 形式の文字列へ
	/// </summary>
	public static string toMapString(Dictionary<int, int> map, string separator, string keyValueSeparator)
	{
		List<string> list = new List<string>();
		foreach (KeyValuePair<int, int> pair in map) {
			list.Add(pair.Key + keyValueSeparator + pair.Value);
		}
		return string.Join(separator, list);
	}

	/// <summary>
	/// 文字列の幅（全角1、半角0.5）
	/// </summary>
	public static float getStringLength(string str)
	{
		float length = 0;
		foreach (char c in str) {
			// ASCII and half-width katakana (U+FF61-U+FF9F) take half a full-width cell.
			length += (c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F)) ? 0.5f : 1f;
		}
		return length;
	}

	/// <summary>
	/// start と end に挟まれた文字列（最初の start の後の最初の end まで）
	/// </summary>
	public static string getBetween(string start, string end, string str)
	{
		int begin = str.IndexOf(start) + start.Length;
		return str.Substring(begin, str.IndexOf(end, begin) - begin);
	}

	/// <summary>
	/// "name(3)" を外側 "name" と内側 "3" に分ける。括弧が無ければ false
	/// </summary>
	public static bool getBetweenAndDelete(string str, string start, string end, ref string outside, ref string inside)
	{
		int begin = str.IndexOf(start);
		if (begin < 0) {
			return false;
		}
		int close = str.IndexOf(end, begin + start.Length);
		if (close < 0) {
			return false;
		}
		inside = str.Substring(begin + start.Length, close - begin - start.Length);
		outside = str.Remove(begin, close + end.Length - begin);
		return true;
	}

	/// <summary>
	/// 表示できない文字（制御文字、サロゲートペア＝絵文字など）の位置リスト
	/// </summary>
	public static List<int> checkDrawLabel(string str)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < str.Length; i++) {
			if (char.IsControl(str[i]) || char.IsSurrogate(str[i])) {
				list.Add(i);
			}
		}
		return list;
	}

	/// <summary>
	/// 指定位置の文字を取り除く
	/// </summary>
	public static string deleteNGStrByIndex(string str, List<int> indexList)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < str.Length; i++) {
			if (!indexList.Contains(i)) {
				sb.Append(str[i]);
			}
		}
		return sb.ToString();
	}
}
