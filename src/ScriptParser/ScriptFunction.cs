/*
 * Pairs one reflected method with its instance, name and parameter types; ScriptClassInfo sorts
 * overloads by the number of those types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ScriptParser
{
	/// <summary>
	/// スクリプトから呼べる関数（インスタンスのメソッド1つ）
	/// </summary>
	public class ScriptFunction<T>
	{
		public T instance;
		public string name;
		public MethodInfo method;
		public List<Type> argsTypeList = new List<Type>();
	}
}
