using UnityEngine;
using System.Collections.Generic;

public class MathUtil {
	
	public static int getDistance(Vector2 pos, Vector2 pos2) {
		return getDistance (pos.x, pos.y, pos2.x, pos2.y);
	}
	
	/// <summary>
	/// 座標間の距離を返す.
	/// </summary>
	/// <returns>The distance.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="x2">X2.</param>
	/// <param name="y2">Y2.</param>
	public static int getDistance(float x, float y, float x2, float y2) {
		// The result is cut toward zero, not rounded; for example, a distance of 2.9 returns 2.
		float f = Mathf.Sqrt( (x2-x)*(x2-x) + (y2-y)*(y2-y) );
		return (int) f;
	}

	
	/// <summary>
	/// 2点から、角度を求める.
	/// </summary>
	/// <returns>The degree.</returns>
	/// <param name="pos">Position.</param>
	/// <param name="pos2">Position2.</param>
	public static float getDegree(Vector2 pos, Vector2 pos2) {
		return getDegree (pos.x, pos.y, pos2.x, pos2.y);
	}
	
	/// <summary>
	/// 2点から、角度を求める.
	/// </summary>
	/// <returns>The degree.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="x2">X2.</param>
	/// <param name="y2">Y2.</param>
	public static float getDegree(float x, float y, float x2, float y2) {
		
		// The arguments are (dx, dy), not (dy, dx), so 0° points along +y and angles grow toward
		// +x. For example, (1,0) gives 90. The range is -180 to 180.
		float tangent = Mathf.Atan2( x2-x, y2-y );
		float degree = tangent * 180 / Mathf.PI;
		return degree;
	}

	/// <summary>
	/// ビット整数をBool型のリストへ変換する.
	/// </summary>
	/// <returns>The list by bit int.</returns>
	/// <param name="value">Value.</param>
	/// <param name="size">Size.</param>
	public static List<bool> toBoolListByBitInt(int value, int size) {
		List<bool> list = new List<bool> ();
		for (int i = 0; i < size; ++i) {
			
			// Bit i maps to list[i], lowest bit first. For example, value 5 with size 3 gives
			// [true, false, true].
			if ((value & (int) Mathf.Pow(2, i)) != 0) {
				list.Add(true);
			} else {
				list.Add(false);
			}
		}
		return list;
	}

	/// <summary>
	/// Boolリストをビット整数へ変換する
	/// </summary>
	/// <returns>The bit int by list.</returns>
	/// <param name="list">List.</param>
	public static int toBitIntByBoolList(List<bool> list) {
		int value = 0;
		for (int i = 0; i < list.Count; ++i) {
			
			bool isTrue = list[i];
			if (isTrue) {
				// The reverse of toBoolListByBitInt. For example, [true, false, true] gives 5.
				// Lists longer than 31 entries run past the range of int.
				value += (int) Mathf.Pow(2, i);
			}
		}
		return value;
	}
}
