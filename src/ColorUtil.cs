/*
 * Static helpers for Unity Colors that build a color from 0–255 integer channels and take a
 * channel-wise difference.
 */
using UnityEngine;

public class ColorUtil {

	public static Color colorRGB255(int r,int g,int b,float a){
		return new Color( (float)(r)/255f, (float)(g)/255f, (float)(b)/255f, a );
	}

	/// <summary>
	/// 0–255 channels with alpha 1.
	/// </summary>
	public static Color colorRGB255(int r,int g,int b){
		return colorRGB255( r, g, b, 1f );
	}


	/// <summary>
	/// Subtracts every channel including alpha, without clamping, and logs the result.
	/// </summary>
	public static Color diff(Color target, Color curCol){
		Color ret = new Color( target.r - curCol.r, target.g - curCol.g, target.b - curCol.b, target.a - curCol.a );
		Debug.Log("diff:" + ret);
		return ret;
	}

}
